/*
 * Holds the view-switching settings with defaults and persists them to an IValueContainer as
 * backslash-separated paths under one root node. Flags are stored as "0"/"1" strings and integers
 * as values. Each min-hold list is stored as a count plus one indexed sub-node per item. The
 * min-hold getters return a random element of their list on each read. LoadSettings reads the same
 * paths SaveSettings writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Events;

namespace Solrovan.ManCamSystem.Objects
{
    public class ViewLogicParam
    {
        /// <summary>
        /// Prefix of every key path, e.g. ViewLogicParamNode\ChangeView.
        /// </summary>
        private string rootNodeName = "ViewLogicParamNode";

        /// <summary>
        /// Each Is... flag is paired with an integer setting; these defaults hold until
        /// LoadSettings overwrites them.
        /// </summary>
        public bool IsChangeView = true;
        public int ChangeView = 5000;

        public bool IsChangeToActiveMic = true;
        public int ChangeToActiveMic = 10000;

        public bool IsSwitchToCmnView1 = true;
        public int SwitchToCmnView1 = 3000;

        public bool IsSwitchToCmnViewWhenSeveralActiveMics = true;
        public int SwitchToCmnViewWhenSeveralActiveMics = 3000;

        public bool IsMinHoldCmnView = true;
        /// <summary>
        /// Candidate values; MinHoldCmnView returns one of them at random.
        /// </summary>
        private List<int> minHoldCmnViewItems = new List<int> { 3000, 5000, 7000 };

        public bool IsMinHoldLargeView = true;
        private List<int> minHoldLargeViewItems = new List<int> { 3000, 5000, 7000 };

        public bool IsSwitchWithCmnView;

        public string TitrationAction = string.Empty;
        public int TitrationSwitchCount = 7;

        /// <summary>
        /// Each read may return a different item; with the default list, two reads can give 3000
        /// and then 7000. An empty list gives 0.
        /// </summary>
        public int MinHoldCmnView
        {
            get
            {
                return GetRandomValue(minHoldCmnViewItems);
            }
        }

        public int MinHoldLargeView
        {
            get
            {
                return GetRandomValue(minHoldLargeViewItems);
            }
        }

        public List<int> MinHoldCmnViewItems
        {
            get { return minHoldCmnViewItems; }
            set { minHoldCmnViewItems = value; }
        }

        public List<int> MinHoldLargeViewItems
        {
            get { return minHoldLargeViewItems; }
            set { minHoldLargeViewItems = value; }
        }

        /// <summary>
        /// The index is drawn from [0, Count), so every item can be chosen.
        /// </summary>
        private int GetRandomValue(List<int> values)
        {
            if (values.Count == 0) return 0;

            Random rnd = new Random();
            int index = rnd.Next(0, values.Count);
            return values[index];
        }

        /// <summary>
        /// Each flag goes through ToInt32 and then ToBoolean, so any nonzero stored integer reads
        /// as true. A null value from GetValue converts to 0, giving false or 0.
        /// </summary>
        public void LoadSettings(IValueContainer container)
        {
            if (container == null) return;

            IsChangeView = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsChangeView", rootNodeName))));
            ChangeView = Convert.ToInt32(container.GetValue(string.Format("{0}\\ChangeView", rootNodeName)));

            IsChangeToActiveMic = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsChangeToActiveMic", rootNodeName))));
            ChangeToActiveMic = Convert.ToInt32(container.GetValue(string.Format("{0}\\ChangeToActiveMic", rootNodeName)));

            IsSwitchToCmnView1 = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsSwitchToCmnView1", rootNodeName))));
            SwitchToCmnView1 = Convert.ToInt32(container.GetValue(string.Format("{0}\\SwitchToCmnView1", rootNodeName)));

            IsSwitchToCmnViewWhenSeveralActiveMics = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsSwitchToCmnViewWhenSeveralActiveMics", rootNodeName))));
            SwitchToCmnViewWhenSeveralActiveMics = Convert.ToInt32(container.GetValue(string.Format("{0}\\SwitchToCmnViewWhenSeveralActiveMics", rootNodeName)));
            
            IsMinHoldCmnView = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsMinHoldCmnView", rootNodeName))));
            int itemsCount = Convert.ToInt32(container.GetValue(string.Format("{0}\\MinHoldCmnViewItemsCount", rootNodeName)));
            // The list is cleared only when the stored count is positive, so a count of 0 leaves
            // the current items, such as the defaults, in place rather than emptying the list.
            if (itemsCount > 0)
            {
                MinHoldCmnViewItems.Clear();
            }
            for (int j = 0; j < itemsCount; j++)
            {
                // Items are read by index; item 2 comes from
                // ViewLogicParamNode\MinHoldCmnViewItemNode_2\MinHoldCmnView.
                string subNode = string.Format("MinHoldCmnViewItemNode_{0}", j);
                
                int value = Convert.ToInt32(container.GetValue(string.Format("{0}\\{1}\\MinHoldCmnView", rootNodeName, subNode)));
                MinHoldCmnViewItems.Add(value);
            }

            IsMinHoldLargeView = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsMinHoldLargeView", rootNodeName))));
            // Same count-then-items scheme as the common-view list, and the same rule of keeping
            // the current items when the count is 0.
            itemsCount = Convert.ToInt32(container.GetValue(string.Format("{0}\\MinHoldLargeViewItemsCount", rootNodeName)));
            if (itemsCount > 0)
            {
                MinHoldLargeViewItems.Clear();
            }
            for (int j = 0; j < itemsCount; j++)
            {
                string subNode = string.Format("MinHoldLargeViewItemNode_{0}", j);

                int value = Convert.ToInt32(container.GetValue(string.Format("{0}\\{1}\\MinHoldLargeView", rootNodeName, subNode)));
                MinHoldLargeViewItems.Add(value);
            }

            IsSwitchWithCmnView = Convert.ToBoolean(Convert.ToInt32(container.GetValue(string.Format("{0}\\IsSwitchWithCmnView", rootNodeName))));
            TitrationAction = Convert.ToString(container.GetValue(string.Format("{0}\\TitrationAction", rootNodeName)));
            TitrationSwitchCount = Convert.ToInt32(container.GetValue(string.Format("{0}\\TitrationSwitchCount", rootNodeName)));
        }

        /// <summary>
        /// Mirror of LoadSettings: flags are written as "0"/"1" strings. Each count is written next
        /// to its items so that loading knows how many sub-nodes to read.
        /// </summary>
        public void SaveSettings(IValueContainer container)
        {
            if (container == null) return;

            container.SetValue(string.Format("{0}\\IsChangeView", rootNodeName), Convert.ToInt32(IsChangeView).ToString());
            container.SetValue(string.Format("{0}\\ChangeView", rootNodeName), ChangeView);

            container.SetValue(string.Format("{0}\\IsChangeToActiveMic", rootNodeName), Convert.ToInt32(IsChangeToActiveMic).ToString());
            container.SetValue(string.Format("{0}\\ChangeToActiveMic", rootNodeName), ChangeToActiveMic);

            container.SetValue(string.Format("{0}\\IsSwitchToCmnView1", rootNodeName), Convert.ToInt32(IsSwitchToCmnView1).ToString());
            container.SetValue(string.Format("{0}\\SwitchToCmnView1", rootNodeName), SwitchToCmnView1);

            container.SetValue(string.Format("{0}\\IsSwitchToCmnViewWhenSeveralActiveMics", rootNodeName), Convert.ToInt32(IsSwitchToCmnViewWhenSeveralActiveMics).ToString());
            container.SetValue(string.Format("{0}\\SwitchToCmnViewWhenSeveralActiveMics", rootNodeName), SwitchToCmnViewWhenSeveralActiveMics);
            
            container.SetValue(string.Format("{0}\\IsMinHoldCmnView", rootNodeName), Convert.ToInt32(IsMinHoldCmnView).ToString());
            container.SetValue(string.Format("{0}\\MinHoldCmnViewItemsCount", rootNodeName), MinHoldCmnViewItems.Count);
            // Sub-node indices run from 0 to Count-1, matching the loop in LoadSettings.
            for (int j = 0; j < MinHoldCmnViewItems.Count; j++)
            {
                string subNode = string.Format("MinHoldCmnViewItemNode_{0}", j);
                container.SetValue(string.Format("{0}\\{1}\\MinHoldCmnView", rootNodeName, subNode), MinHoldCmnViewItems[j]);
            }

            container.SetValue(string.Format("{0}\\IsMinHoldLargeView", rootNodeName), Convert.ToInt32(IsMinHoldLargeView).ToString());
            container.SetValue(string.Format("{0}\\MinHoldLargeViewItemsCount", rootNodeName), MinHoldLargeViewItems.Count);
            for (int j = 0; j < MinHoldLargeViewItems.Count; j++)
            {
                string subNode = string.Format("MinHoldLargeViewItemNode_{0}", j);
                container.SetValue(string.Format("{0}\\{1}\\MinHoldLargeView", rootNodeName, subNode), MinHoldLargeViewItems[j]);
            }

            // These keys are written in a different order than they are loaded, but the paths are
            // the same.
            container.SetValue(string.Format("{0}\\IsSwitchWithCmnView", rootNodeName), Convert.ToInt32(IsSwitchWithCmnView).ToString());
            container.SetValue(string.Format("{0}\\TitrationSwitchCount", rootNodeName), TitrationSwitchCount);
            container.SetValue(string.Format("{0}\\TitrationAction", rootNodeName), TitrationAction);
        }
    }
}
