/*
 * Describes one selectable theme by its assembly, id and display name, and exposes
 * ApplyThemeCommand for UI binding. Running the command calls ApplyTheme, which passes this object
 * to ThemeManager.Default.ChangeTheme and then marks it selected, raising PropertyChanged for
 * IsSelected.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace Controls
{
    /// <summary>
    /// Объект информации необходимых для смены темы
    /// </summary>
    public class ThemeInfo : INotifyPropertyChanged
    {
        private bool _isSelected;
        
        public string ThemeName { get; set; }
        public string ThemeId { get; set; }
        public Assembly ThemeAssembly { get; set; }
        public ICommand ApplyThemeCommand { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Raised on every assignment, even when the value does not change.
                OnPropertyChanged("IsSelected");
            }
        }

        public ThemeInfo(Assembly assembly, string themeId, string localizedName)
        {
            ThemeAssembly = assembly;
            ThemeName = localizedName;
            ThemeId = themeId;
            ApplyThemeCommand = new DelegateCommand(ApplyTheme);
        }

        public void ApplyTheme()
        {
            ThemeManager.Default.ChangeTheme(this);
            // Set only after ChangeTheme returns, so if ChangeTheme throws, IsSelected keeps its
            // old value.
            IsSelected = true;
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged members
    }
}
