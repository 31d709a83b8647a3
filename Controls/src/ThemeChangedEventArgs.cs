using System;

namespace Controls
{
    /// <summary>
    /// Event args для события смены темы
    /// </summary>
    public class ThemeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The theme that was just applied, carried to ThemeChangedEvent handlers.
        /// </summary>
        public ThemeInfo Theme { get; private set; }

        public ThemeChangedEventArgs(ThemeInfo theme)
        {
            Theme = theme;
        }
    }
}
