/*
 * Describes one action: its id, name, target device id, command text and an ordered list of
 * key/value parameters. Load and Save use the same layout. It stores the scalar values plus
 * ParamsCount, then child nodes param_0, param_1 and so on, each holding Key and Value. Clone
 * copies every field and puts the parameters into a separate list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects
{
    public class SimpleTitrationAction : ICloneable
    {
        private string actionId = string.Empty;
        private string name = string.Empty;
        private string deviceId = string.Empty;
        private string cmd = string.Empty;
        /// <summary>
        /// A list of pairs keeps the parameter order and allows the same key more than once.
        /// </summary>
        private List<KeyValuePair<string, string>> actionParams = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Prefix of the child node names; Load and Save both append "_" and the index to it.
        /// </summary>
        private string paramNodeName = "param";

        public SimpleTitrationAction()
        {
        }

        public SimpleTitrationAction(string id)
        {
            this.actionId = id;
        }
        public string Id
        {
            get { return actionId; }
            set { actionId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public string Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        public List<KeyValuePair<string, string>> Params
        {
            get { return actionParams; }
            set { actionParams = value; }
        }

        /// <summary>
        /// A null container leaves the object unchanged. Parameters are appended to the current
        /// list. A missing param_i node is skipped, so a ParamsCount of 3 with param_1 missing
        /// yields 2 pairs.
        /// </summary>
        public void Load(IValueContainer container)
        {
            if (container == null)
                return;
            this.actionId = Convert.ToString(container.GetValue("Id"));
            this.name = Convert.ToString(container.GetValue("Name"));
            this.deviceId = Convert.ToString(container.GetValue("DeviceId"));
            this.cmd = Convert.ToString(container.GetValue("Cmd"));
            // A missing count converts to 0, so no parameters are read.
            int cnt = Convert.ToInt32(container.GetValue("ParamsCount"));
            for (int i = 0; i < cnt; i++)
            {
                IValueContainer parmasNode = container.FindNode(string.Format("{0}_{1}", paramNodeName, i));
                if (parmasNode != null)
                {
                    string paramKey = Convert.ToString(parmasNode.GetValue(string.Format("Key")));
                    string paramVal = Convert.ToString(parmasNode.GetValue(string.Format("Value")));
                    this.actionParams.Add(new KeyValuePair<string, string>(paramKey, paramVal));
                }
            }
        }

        /// <summary>
        /// Writes ParamsCount before the nodes, and names the nodes so that Load finds them by
        /// index.
        /// </summary>
        public void Save(IValueContainer container)
        {
            if (container == null)
                return;
            container.SetValue("Id", actionId);
            container.SetValue("Name", name);
            container.SetValue("DeviceId", this.deviceId);
            container.SetValue("Cmd", this.cmd);
            container.SetValue("ParamsCount", actionParams.Count);
            for (int i = 0; i < actionParams.Count; i++)
            {
                KeyValuePair<string, string> param = actionParams[i];
                IValueContainer parmasNode = container.CreateNode(string.Format("{0}_{1}", paramNodeName, i), "");
                parmasNode.SetValue("Key", param.Key);
                parmasNode.SetValue("Value", param.Value);
            }
        }

        public object Clone()
        {
            SimpleTitrationAction action = new SimpleTitrationAction(this.actionId);
            action.Name = this.Name;
            action.DeviceId = this.DeviceId;
            action.Cmd = this.Cmd;
            // KeyValuePair is a struct, so AddRange copies the pairs into the clone's own list,
            // and later changes to either list do not affect the other.
            action.Params.AddRange(this.actionParams);
            return action;
        }
    }
}
