/*
 * Assembly-level attribute that names a theme by a resource id and a resource type, which
 * TryGetLocalizedValue resolves to display text.
 */
namespace Controls.Attributes
{
    using System;
    using NetHelpers.Localized;

    /// <summary>
    /// Имя темы
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public class ThemeNameAttribute : Attribute
    {
        /// <summary>
        /// Локализованное имя
        /// </summary>
        public string IdResource { get; set; }

        /// <summary>
        /// Тип ресурсов
        /// </summary>
        public Type TypeResources { get; set; }

        /// <summary>
        /// Each call builds a new LocalizedDisplayNameAttribute from IdResource and TypeResources
        /// and returns its DisplayName.
        /// </summary>
        public string TryGetLocalizedValue()
        {
            var display_name = new LocalizedDisplayNameAttribute(IdResource, TypeResources);
            return display_name.DisplayName;
        }
    }
}
