/*
 * Supplies the editor for a ThemesViewModel setting, together with the view model that backs it.
 * ThemeManagerDataContextConverter turns the bound IPeProperty into a ThemeManagerViewModel. That
 * view model reads the theme list and the current theme from the ThemesViewModel held in the
 * property's RealProperty. Choosing a theme calls ApplyTheme on it and raises CurrentTheme
 * changed, and the getter then reads whatever ThemesViewModel reports as current. The converter
 * works one way only, because ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Contracts.Settings;
using Controls;
using Controls.ViewModels;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
    [Export(typeof(IPropertyEditorFactory))]
    public partial class ThemeManagerEditor : ResourceDictionary, IPropertyEditorFactory
    {
        private readonly HashSet<String> _editorIds = new HashSet<string>() { "ThemeManagerEditor" };

        private readonly HashSet<Type> _types = new HashSet<Type>()
        {
            typeof (ThemesViewModel)
        };

        public ThemeManagerEditor()
        {
            InitializeComponent();
        }

        #region Implementation of IPropertyEditorFactory

        public bool CanEditType(Type t)
        {
            return _types.Contains(t);
        }

        public int Priority
        {
            get { return 100; }
        }

        public object CreateEditor(string editorId, object parameter)
        {
            if (this.Contains("EditorSelector"))
                return (this["EditorSelector"]);
            return null;
        }

        public IEnumerable<string> EditorIds
        {
            get { return _editorIds; }
        }
        #endregion
    }

    public class ThemeManagerEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return EditorTemplate;
        }
    }

    internal class ThemeManagerDataContextConverter : IValueConverter
    {


        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When the value is not an IPeProperty, no view model is created and null is returned.
            var prop = value as IPeProperty;
            if (prop == null)
                return null;
            // A new view model is built on each conversion, wrapping the same property each time.
            return new ThemeManagerViewModel(prop);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
    internal class ThemeManagerViewModel : INotifyPropertyChanged
    {
        private readonly ThemesViewModel _tvm;
        private ThemeInfo _currentTheme;

        public IEnumerable<ThemeInfo> AllThemes { get { return _tvm.AllThemes; } }

        public IPeProperty Prop { get; private set; }

        /// <summary>
        /// Nothing is stored here. The getter defers to ThemesViewModel, so the value read after a
        /// set is whatever that object reports as current once ApplyTheme has run.
        /// </summary>
        public ThemeInfo CurrentTheme
        {
            get { return _tvm.CurrentTheme; }
            set
            {
                // The theme is applied before the change is raised, so listeners that re-read
                // CurrentTheme do so after ApplyTheme has run.
                value.ApplyTheme();
                OnPropertyChanged("CurrentTheme");
            }
        }
        #region Реализация INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public ThemeManagerViewModel(IPeProperty prop)
        {
            Prop = prop;
           // _tvm is null when RealProperty is not a ThemesViewModel.
           _tvm = prop.RealProperty as ThemesViewModel;
        }

        protected void OnPropertyChanged(String p)
        {
            // Checks for subscribers first, because invoking a null event would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(p));
        }

        #endregion
    }
}
