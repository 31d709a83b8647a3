using System.Windows;
using System.Windows.Controls;

namespace BriraVik.CustomEditors
{
    /// <summary>
    /// Класс возвращает шаблон редактора цвета для отображения данных.
    /// </summary>
    public class ColorEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ColorEditorTemplate { get; set; }

        /// <summary>
        /// Returns ColorEditorTemplate whatever the item is, so every item gets the same colour
        /// template, or null if none is set.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return ColorEditorTemplate;
        }
    }
}
