/*
 * Code-behind for a WPF user control that exposes an EditorsAreEnabled dependency property. The
 * property's default is false, and the constructor sets it to true.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs
{
    /// <summary>
    /// Логика взаимодействия для PropertyEditor.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantArgumentName")]
    public partial class PropertyEditor : UserControl
    {
        public static readonly DependencyProperty EditorsAreEnabledProperty;
        public PropertyEditor()
        {
            // Set before InitializeComponent, so a value given in this control's XAML is applied
            // afterwards and takes precedence.
            EditorsAreEnabled = true;
            InitializeComponent();
        }

        public bool EditorsAreEnabled
        {
            get { return (bool)GetValue(EditorsAreEnabledProperty); }
            set { SetValue(EditorsAreEnabledProperty, value); }
        }

        static PropertyEditor()
        {
            // Registered without metadata, so the default is false.
            EditorsAreEnabledProperty = DependencyProperty.Register(
                "EditorsAreEnabled",
                typeof(bool),
                typeof(PropertyEditor)
                );
        }
    }
}
