/*
 * Holds the caption items for one device. It stores DeviceId and CaptionItemsCount on the given
 * node and each item as Item_i under a "CaptionItems" child node. ToString joins the items with
 * semicolons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects
{
    public class TitrationItem
    {
        private string deviceId = string.Empty;
        private List<string> captionItems = new List<string>();

        public TitrationItem()
        {
        }

        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public List<string> CaptionItems
        {
            get { return captionItems; }
            set { captionItems = value; }
        }

        /// <summary>
        /// A null container changes nothing. When the "CaptionItems" node is missing, DeviceId is
        /// still updated but the current items are kept.
        /// </summary>
        public void LoadSettings(IValueContainer container)
        {
            if (container == null)
                return;
            this.DeviceId = Convert.ToString(container.GetValue("DeviceId"));
            int cnt = Convert.ToInt32(container.GetValue("CaptionItemsCount"));
            IValueContainer node = container.FindNode("CaptionItems");
            if (node == null)
                return;
            this.captionItems.Clear();
            for (int i = 0; i < cnt; i++)
            {
                // Convert.ToString(null) returns an empty string, so a missing Item_i still adds
                // an empty entry and the count is preserved.
                string item = Convert.ToString(node.GetValue(string.Format("Item_{0}", i)));
                this.captionItems.Add(item);
            }
        }

        /// <summary>
        /// Reuses an existing "CaptionItems" node. Older Item_i values past the new count stay
        /// there, but LoadSettings reads only CaptionItemsCount of them.
        /// </summary>
        public void SaveSettings(IValueContainer container)
        {
            if (container == null)
                return;
            container.SetValue("DeviceId", this.DeviceId);
            container.SetValue("CaptionItemsCount", this.captionItems.Count);
            IValueContainer vc = container.FindNode("CaptionItems");
            if (vc == null)
            {
                vc = container.CreateNode("CaptionItems", "");
            }

            for (int i = 0; i <  this.captionItems.Count; i++)
            {
                vc.SetValue(string.Format("Item_{0}", i), this.captionItems[i]);
            }
        }

        public override string ToString() {
            // For example, items "A" and "B" give "A;B", and an empty list gives an empty string.
            return string.Join(";",this.captionItems.ToArray());
        }
    }
}
