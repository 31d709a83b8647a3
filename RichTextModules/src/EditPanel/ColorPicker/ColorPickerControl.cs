namespace RichTextModules.EditPanel.ColorPicker
{
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// The picker that ColorDialog shows: the named colours as swatches, the chosen one in SelectedColor.
    /// </summary>
    public class ColorPickerControl : ListBox
    {
        public ColorPickerControl()
        {
            ItemsSource = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                        .Select(p => new SolidColorBrush((Color)p.GetValue(null, null)))
                                        .ToList();
            var swatch = new FrameworkElementFactory(typeof(Rectangle));
            swatch.SetValue(WidthProperty, 16.0);
            swatch.SetValue(HeightProperty, 16.0);
            swatch.SetBinding(Shape.FillProperty, new Binding());
            ItemTemplate = new DataTemplate { VisualTree = swatch };
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            Width = 300;
            Height = 200;
            SelectedIndex = 0;
        }

        public Color SelectedColor
        {
            get { return ((SolidColorBrush)SelectedItem).Color; }
        }
    }
}
