namespace Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a Accordion View.
    /// </summary>
    public class AccordionControl : ItemsControl
    {
        /// <summary>
        /// ExpanderCollapsed Event
        /// </summary>
        public static readonly RoutedEvent ExpanderCollapsedEvent = Expander.CollapsedEvent.AddOwner(typeof(AccordionControl));

        /// <summary>
        /// ExpanderExpanded Event
        /// </summary>
        public static readonly RoutedEvent ExpanderExpandedEvent = Expander.ExpandedEvent.AddOwner(typeof(AccordionControl));

        /// <summary>
        /// IsExpanded DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(AccordionControl), new UIPropertyMetadata(false));

        /// <summary>
        /// ExpanderCollapsed
        /// </summary>
        public event RoutedEventHandler ExpanderCollapsed
        {
            add { this.AddHandler(ExpanderCollapsedEvent, value); }
            remove { this.RemoveHandler(ExpanderCollapsedEvent, value);}
        }

        /// <summary>
        /// ExpanderExpanded
        /// </summary>
        public event RoutedEventHandler ExpanderExpanded
        {
            add { this.AddHandler(ExpanderExpandedEvent, value);}
            remove { this.RemoveHandler(ExpanderExpandedEvent, value);}
        }

        /// <summary>
        /// IsExpanded
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// AccordionControl
        /// </summary>
        static AccordionControl()
        {
            // Ties the default style to this type, so the theme supplies a template keyed by
            // AccordionControl rather than the plain ItemsControl one.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AccordionControl), new FrameworkPropertyMetadata(typeof(AccordionControl)));
        }

        /// <summary>
        /// Определяет, является ли указанный элемент собственным контейнером. 
        /// </summary>
        /// <param name="item">Проверяемый на принадлежность собственному контейнеру элемент.</param>
        /// <returns>true, если item является собственным контейнером; в противном случае — false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items already declared as AccordionItem are used as they are; any other item gets a
            // generated AccordionItem around it.
            return (item is AccordionItem);
        }

        /// <summary>
        /// Создает или определяет элемент, используемый для отображения позиции дочернего элемента для ItemsControl.
        /// </summary>
        /// <returns>Элемент, используемый для отображения каждого элемента.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AccordionItem();
        }

        /// <summary>
        /// Init AccordionControl
        /// </summary>
        public AccordionControl()
        {
            // Expander events bubble up from the sections, so this one pair of handlers covers
            // every section.
            this.ExpanderCollapsed += this.Collapsed;
            this.ExpanderExpanded += this.Expanded;
        }

        /// <summary>
        /// Expanded AccordionItem
        /// </summary>
        private void Expanded(object sender, RoutedEventArgs e)
        {
            // Only events from the sections themselves count; an Expander nested inside a
            // section's content also bubbles here and must not collapse the siblings.
            if (!(e.OriginalSource is AccordionItem)) return;
            foreach (object item in this.Items)
            {
                var accordionItem = item as AccordionItem;
                // Data-bound items are not containers themselves, so the generated AccordionItem
                // is looked up instead.
                if (accordionItem == null) accordionItem = this.ItemContainerGenerator.ContainerFromItem(item) as AccordionItem;
                if(accordionItem != e.OriginalSource) accordionItem.IsExpanded = false;
            }
            // Set after the loop: collapsing the other sections raises Collapsed, which clears
            // IsExpanded, so setting it earlier would be undone.
            this.IsExpanded = true;
        }

        /// <summary>
        /// Collapsed AccordionItem
        /// </summary>
        private void Collapsed(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is AccordionItem)) return;
            // Any section collapsing clears the flag; with only one section open at a time this
            // means no section is open.
            this.IsExpanded = false;
        }

    }
}
