/*
 * Menu item that wraps an EventRecordCheckable, built from its name and tri-state check value. It
 * writes each check change back into the wrapped record, so the filter that owns the record sees
 * it.
 */
using Microsoft.Practices.Prism.Commands;
using TORBEVIA.ExpressionFilter.WPF;

namespace TORBEVIA.LogView.Models
{
    public class EventRecordCheckableMenuItem: MenuItemSelf<EventRecordCheckable>
    {
        public EventRecordCheckableMenuItem(EventRecordCheckable parameter) : base(parameter.Name, null, parameter, true, parameter.IsChecked)
        {
        }

        protected override bool TrySetIsChecked(bool? value)
        {
            // Returns false when the value is unchanged, so the record is written only on a real
            // change.
            if (_isChecked == value)
                return false;
            _isChecked = value;
            if (Parameter != null)
                Parameter.IsChecked = value;
            return true;
        }

        public void SetParent(EventRecordCheckableMenuItem parent)
        {
            this.Parent = parent;
        }
    }
}
