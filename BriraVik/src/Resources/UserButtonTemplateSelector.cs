using System.Windows;
using System.Windows.Controls;
using NJM.Model;

namespace BriraVik.Resources
{
    /// <summary>
    /// Набор шаблонов для зон пользовательской панели.
    /// </summary>
    public class UserButtonTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Активный шаблон.
        /// </summary>
        public DataTemplate ActiveTemplate { get; set; }

        /// <summary>
        /// Получить шаблон объекта.
        /// </summary>
        /// <param name="item">Объект, служащий источников данных шаблона.</param>
        /// <param name="container">Контейнер зоны пользовательской панели.</param>
        /// <returns>Шаблон.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any non-null item gets ActiveTemplate; a null item gets no template, so an empty
            // zone renders nothing.
            if (item != null)
            {
                return ActiveTemplate;
            }
            return null;
        }
    }
}
