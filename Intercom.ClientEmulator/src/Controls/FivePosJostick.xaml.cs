/*
 * User control for a five-position joystick panel; around its XAML content it exposes only a
 * bindable Title dependency property. TimeoutButton finds this control as its ancestor when it
 * builds event arguments, then searches above it for the owning Device.
 */
using System.Windows;
using System.Windows.Controls;

namespace Intercom.ClientEmulator.Controls
{
    /// <summary>
    /// Логика взаимодействия для FivePosJostick.xaml
    /// </summary>
    public partial class FivePosJostick : UserControl
    {
        #region Constants and Fields

        /// <summary>
        /// No metadata is given, so Title defaults to null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
                "Title",
                typeof(string),
                typeof(FivePosJostick));

        #endregion

        #region Public Properties

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FivePosJostick"/>.
        /// </summary>
        public FivePosJostick()
        {
            InitializeComponent();
        }

        #endregion
    }
}
