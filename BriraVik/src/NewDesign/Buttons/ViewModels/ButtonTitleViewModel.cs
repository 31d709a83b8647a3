/*
 * Holds the text and font settings that a button title binds to. Each setter stores the value and
 * raises a change notification with the property name. It does not compare against the old value,
 * so assigning an unchanged value still notifies.
 */
using System.Windows;
using System.Windows.Media;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    /// <summary>
    /// ViewModel для текстового поля кнопки
    /// </summary>
    public class ButtonTitleViewModel : BaseNotifier
    {
        private Brush _buttonTextForeground;

        private FontWeight _buttonTextFontWeight;

        private FontStyle _buttonTextFontStyle;

        /// <summary>
        /// Starts at 0 until a caller assigns a size.
        /// </summary>
        private double _buttonTextFontSize;

        private string _buttonTextFontFamily;

        private string _titleText;

        /// <summary>
        /// Starts as Left, the enum's zero value, until assigned.
        /// </summary>
        private HorizontalAlignment _horizontalAlignment;

        public Brush ButtonTextForeground
        {
            get { return _buttonTextForeground; }
            set
            {
                _buttonTextForeground = value;
                // The name string must match the property exactly, or bound views keep showing the
                // old value.
                OnPropertyChanged("ButtonTextForeground");
            }
        }

        public FontWeight ButtonTextFontWeight
        {
            get { return _buttonTextFontWeight; }
            set
            {
                _buttonTextFontWeight = value;
                OnPropertyChanged("ButtonTextFontWeight");
            }
        }

        public FontStyle ButtonTextFontStyle
        {
            get { return _buttonTextFontStyle; }
            set
            {
                _buttonTextFontStyle = value;
                OnPropertyChanged("ButtonTextFontStyle");
            }
        }

        public double ButtonTextFontSize
        {
            get { return _buttonTextFontSize; }
            set
            {
                _buttonTextFontSize = value;
                OnPropertyChanged("ButtonTextFontSize");
            }
        }

        /// <summary>
        /// The family is kept as a name string rather than a FontFamily object.
        /// </summary>
        public string ButtonTextFontFamily
        {
            get { return _buttonTextFontFamily; }
            set
            {
                _buttonTextFontFamily = value;
                OnPropertyChanged("ButtonTextFontFamily");
            }
        }

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value; 
                OnPropertyChanged("TitleText");
            }
        }
        /// <summary>
        /// The property shares its name with the WPF enum type it returns.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                _horizontalAlignment = value; 
                OnPropertyChanged("HorizontalAlignment");
            }
        }
    }
}
