using System.Windows;

namespace Controls.VectorIcons
{
    /// <summary>
    /// Класс-надстройко для ResourceDictionary содержающего иконки. Позволяет указать имя и использовать его для
    /// идентификации.
    /// </summary>
    public class IconsResourceDictionary: ResourceDictionary
    {
        /// <summary>
        /// ResourceDictionary has no name of its own; this one identifies the icon set.
        /// </summary>
        public string Name { get; set; }
    }
}
