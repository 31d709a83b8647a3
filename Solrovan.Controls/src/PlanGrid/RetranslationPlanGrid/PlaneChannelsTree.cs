/*
 * A user control that lists axes and their sources as a two-level tree, with a hidden grouped list
 * view built from the same data, and lets the user drag a source out or recolor a node.
 * AddAxisInfo fills both views and records the axis in SourcesList, and Clear empties all three.
 * Drags send a LineIntervalData built from the source. The context menu acts on the tree's
 * selected node and asks the LineColor or ChannelColor event for a new color, falling back to the
 * item's own BackgroundColor when no handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    public partial class PlaneChannelsTree : UserControl
    {
        public PlaneChannelsTree()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these localized captions replace the designer's
            // menu texts.
            cmnuSettingsLineColor.Text = Localization.Getting.EO("Axis color", "Цвет оси");
            cmnuSettingsChannelColor.Text = Localization.Getting.EO("Element color", "Цвет элемента");
        }
        #region Properties

        public delegate Color AxisInfoColorHandler (AxisInfo axisinfo);
        public event AxisInfoColorHandler LineColor;

        public delegate Color SourceColorHandler(ISourceInfo metadata);
        public event SourceColorHandler ChannelColor;

        /// <summary>
        /// With several subscribers, delegate invocation returns only the last handler's color.
        /// </summary>
        Color OnLineColor(AxisInfo axisinfo)
        {
            if (LineColor != null) return LineColor(axisinfo);
            return axisinfo.BackgroundColor;
        }

        Color OnChannelColor(ISourceInfo metadata)
        {
            if (this.ChannelColor != null) return ChannelColor(metadata);
            return metadata.BackgroundColor;
        }

        #endregion

        /// <summary>
        /// Holds each axis accepted by AddAxisInfo, in insertion order.
        /// </summary>
        List<AxisInfo> SourcesList = new List<AxisInfo>();


        public void Clear()
        {
            treeChannels.Nodes.Clear();
            lstChannels.Items.Clear();
            lstChannels.Groups.Clear();

            SourcesList.Clear();
        }

        /// <summary>
        /// Returns false and changes nothing when Sources is null; otherwise adds one root node
        /// with a child per source, plus a list group with one item per source, and returns true.
        /// An empty Sources list gives a childless root and an empty group.
        /// </summary>
        public bool AddAxisInfo(AxisInfo axisinfo)
        {
            List<ISourceInfo> sources = axisinfo.Sources;
            if (sources == null) return false;

            TreeNode node = this.treeChannels.Nodes.Add(axisinfo.UserTypeName);
            node.BackColor = axisinfo.BackgroundColor;
            node.Tag = axisinfo;

            TreeNode chanelNode;
            foreach (ISourceInfo item in sources)
            {
                chanelNode = node.Nodes.Add(item.UserName);
                chanelNode.BackColor = item.BackgroundColor;
                // Foreground is derived from the background, as for list items and recolored
                // nodes.
                chanelNode.ForeColor = Solrovan.Base.StaticFunctions.ForeColorByBackColor(chanelNode.BackColor);
                chanelNode.Tag = item;
            }

            node.Expand();


            {
                // The group is keyed by axisinfo.Type, with UserTypeName as its header.
                ListViewGroup grp = this.lstChannels.Groups.Add(axisinfo.Type, axisinfo.UserTypeName);
                grp.Tag = axisinfo;

                ListViewItem itm;
                foreach (ISourceInfo item in sources)
                {
                    itm = this.lstChannels.Items.Add(item.UserName, 0);
                    itm.BackColor = item.BackgroundColor;
                    itm.ForeColor = Solrovan.Base.StaticFunctions.ForeColorByBackColor(itm.BackColor);
                    itm.Group = grp;
                    itm.Tag = item;
                }

                SourcesList.Add(axisinfo);

                return true;
            }
        }

        internal void UpdateAxisColor(AxisInfo axis)
        {
        }

        internal void UpdateChannelColor(AxisInfo parent_axis, ISourceInfo source)
        {
        }

        /// <summary>
        /// Only nodes tagged with an ISourceInfo start a drag; axis nodes are ignored.
        /// </summary>
        private void Channels_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (node.Tag != null && node.Tag is ISourceInfo)
            {
                ISourceInfo metadata = (ISourceInfo)node.Tag;
                if (metadata != null)
                {
                    // The payload carries the parent axis Type, TimeSpan.MinValue, the source's
                    // name and color, and the source itself; Copy or Move lets the drop target
                    // pick.
                    LineIntervalData data = new LineIntervalData(metadata.ParentAxis.Type, TimeSpan.MinValue, metadata.UserName, null, metadata.BackgroundColor, metadata);

                    ((Control)sender).DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        private void treeChannels_MouseDown(object sender, MouseEventArgs e)
        {
            // Selects the node under the pointer for any button, so the context menu acts on it;
            // clicking empty space gives null and the menu then cancels.
            treeChannels.SelectedNode = treeChannels.GetNodeAt(e.X, e.Y);
        }

        #region Context Menu

        private void cmnuSettings_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Level 0 is an axis node, level 1 a source node; the menu decides from the tree
            // selection even when opened on the list view.
            if (treeChannels.SelectedNode == null || treeChannels.SelectedNode.Level > 1)
            {
                e.Cancel = true;
                return;
            }

            this.cmnuSettingsLineColor.Visible = (treeChannels.SelectedNode.Level == 0);
            this.cmnuSettingsChannelColor.Visible = (treeChannels.SelectedNode.Level == 1);
        }

        private void cmnuSettingsLineColor_Click(object sender, EventArgs e)
        {
            TreeNode node = treeChannels.SelectedNode;
            if (node == null) return;

            if (node.Tag == null || false == node.Tag is AxisInfo) return;

            AxisInfo metadata = (AxisInfo)treeChannels.SelectedNode.Tag;
            // Only the tree node is recolored; the matching list view group and items keep their
            // colors.
            node.BackColor = OnLineColor(metadata);
            node.ForeColor = Solrovan.Base.StaticFunctions.ForeColorByBackColor(node.BackColor);
        }

        private void cmnuSettingsChannelColor_Click(object sender, EventArgs e)
        {
            TreeNode node = treeChannels.SelectedNode;
            if (node == null) return;
            if (node.Tag == null || false == node.Tag is ISourceInfo) return;

            ISourceInfo metadata = (ISourceInfo)treeChannels.SelectedNode.Tag;
            // Same as for axes: the event's color, or the source's BackgroundColor when nobody
            // handles it.
            node.BackColor = OnChannelColor(metadata);
            node.ForeColor = Solrovan.Base.StaticFunctions.ForeColorByBackColor(node.BackColor);
        }

        #endregion
    }
}
