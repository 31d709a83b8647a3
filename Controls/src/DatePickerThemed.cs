/*
 * A DatePicker that, after its template is applied, lifts the calendar popup's child out of the
 * AdornerDecorator that wraps it and makes it the popup's direct child.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Controls
{
    public class DatePickerThemed : DatePicker
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Popup popup = this.Template.FindName("PART_Popup", this) as Popup;
            if (popup != null)
            {
                AdornerDecorator adornerDecorator = VisualTreeHelper.GetParent(popup.Child) as AdornerDecorator;
                if (adornerDecorator != null)
                {
                    UIElement child = popup.Child;
                    // An element can have only one visual parent, so it must leave the decorator
                    // first. Clearing popup.Child before assigning it again makes the popup take
                    // the element as new content.
                    adornerDecorator.Child = null;
                    popup.Child = null;
                    popup.Child = child;
                }
            }
        }
    }
}
