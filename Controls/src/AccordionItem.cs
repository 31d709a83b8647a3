namespace Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a Accordion Item.
    /// </summary>
    public class AccordionItem:Expander
    {
        /// <summary>
        /// AccordionItem
        /// </summary>
        static AccordionItem()
        {
            // Gives the item its own default style key, so it does not pick up the plain Expander
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AccordionItem), new FrameworkPropertyMetadata(typeof(AccordionItem)));
        }
    }
}
