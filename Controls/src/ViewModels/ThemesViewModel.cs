/*
 * Lists the themes found under the theme manager's path, applies the theme remembered in settings
 * or a default one at construction, and follows later theme changes from the default theme
 * manager. Each change deselects every other theme, updates CurrentTheme and, when a settings
 * manager was supplied, stores the theme id. The subscription to the default manager lasts until
 * Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using TORBEVIA.Core;

namespace Controls.ViewModels
{
    /// <summary>
    /// View model for the themes window
    /// </summary>
    public class ThemesViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Key under which the chosen theme id is stored in this view model's settings container.
        /// </summary>
        private const string LAST_THEME_KEY = "SelectedTheme_ContainerKey";

        private readonly ObservableCollection<ThemeInfo> _allThemes;
        private readonly SettingsManager _settingsManager;
        
        /// <summary>
        /// The current theme
        /// </summary>
        private ThemeInfo _currentTheme;
        public ThemeInfo CurrentTheme
        {
            get
            {
                return _currentTheme;
            }
            set
            {
                // Reference comparison: a separate ThemeInfo instance with the same id still
                // counts as a change.
                if (ReferenceEquals(_currentTheme, value)) return;

                _currentTheme = value;
                OnPropertyChanged("CurrentTheme");
            }
        }

        /// <summary>
        /// A collection of all available themes
        /// </summary>
        public ObservableCollection<ThemeInfo> AllThemes
        {
            get
            {
                return _allThemes;
            }
        }

        /// <summary>
        /// Without a settings manager nothing is stored or restored, so the default theme is
        /// applied each time.
        /// </summary>
        public ThemesViewModel()
            : this(null)
        {
        }

        public ThemesViewModel(SettingsManager settingsManager)
        {
            // get the themes manually from the theme manager
            List<ThemeInfo> themeInfoList = ThemeManager.GetThemesInfo(ThemeManager.ThemesPath);

            _allThemes = new ObservableCollection<ThemeInfo>(themeInfoList);
            _settingsManager = settingsManager;

            // The theme is applied before the handler is attached, so a change event raised by
            // that first apply is not handled by this instance.
            ApplyLastOrDefaultTheme();
            ThemeManager.Default.ThemeChangedEvent += OnThemeChangedEvent;
        }

        #region - EventArgs -

        private void OnThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            // Themes are matched by ThemeId, so the theme whose id matches the event keeps its
            // selection state.
            foreach (ThemeInfo themeInfo in _allThemes.Where(themeInfo => themeInfo.ThemeId != e.Theme.ThemeId))
            {
                themeInfo.IsSelected = false;
            }

            CurrentTheme = e.Theme;

            if (_settingsManager != null)
            {
                // The container is named after the runtime type, so a derived class keeps its own
                // stored theme.
                ISettingsContainer ownerIdContainer = _settingsManager.GetContainer(GetType().Name, string.Empty);
                ownerIdContainer.SetValue(LAST_THEME_KEY, e.Theme.ThemeId);
            }
        }

        #endregion


        public void ApplyLastOrDefaultTheme()
        {
            string idTheme = null;

            if (_settingsManager != null)
            {
                ISettingsContainer container = _settingsManager.GetContainer(GetType().Name, string.Empty);
                idTheme = container.GetValue<string>(LAST_THEME_KEY);
            }

            // A missing or empty stored id both fall back to the default.
            if(String.IsNullOrEmpty(idTheme))
            {
                idTheme = "Theme_Black";    // default theme will be loaded
            }

            // When no theme has that id, nothing is applied and CurrentTheme keeps its value.
            ThemeInfo theme = _allThemes.FirstOrDefault(c => c.ThemeId == idTheme);
            if(theme!=null)
            {
                theme.ApplyTheme();
                // The field is set directly, so no PropertyChanged is raised for CurrentTheme
                // here.
                _currentTheme = theme;
            }
        }


        #region - INotifyPropertyChanged -

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        public void Dispose()
        {
            // Detaches from the default manager, whose event otherwise keeps this instance
            // reachable and handling changes.
            ThemeManager.Default.ThemeChangedEvent -= OnThemeChangedEvent;
        }
    }
}
