/*
 * Chooses the container style for node list rows according to the type of node item that each row
 * wraps.
 */
using Controls.ViewModels;
using PlayerUI.NodeView.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PlayerUI.NodeView.Selectors
{
    public class PlayerNodeItemStyleSelector : StyleSelector
    {
        public Style Default { get; set; }
        public Style BlockStyle { get; set; }
        public Style ScheduleItemStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var resultStyle = Default;
            var cellView = item as NodeItemView;

            if (cellView == null)
                return resultStyle;

            // Block nodes get BlockStyle and schedule nodes get ScheduleItemStyle; any other
            // source, or an item that is not a NodeItemView, keeps Default.
            if (cellView.Source is MediaBlockNodeItem)
                resultStyle = BlockStyle;
            else 
            if (cellView.Source is ScheduleNodeItem)
                resultStyle = ScheduleItemStyle;

            return resultStyle;
        }
    }
}
