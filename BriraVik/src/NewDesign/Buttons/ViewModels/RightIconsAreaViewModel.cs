using System;
using System.Windows;
using System.Windows.Media.Imaging;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    public class RightIconsAreaViewModel : BaseNotifier
    {
        /// <summary>
        /// The loop and air-channel icons start hidden; each of their images needs its visibility
        /// set as well.
        /// </summary>
        private Visibility _loopImageVisibility = Visibility.Collapsed;

        private BitmapSource _loopImage;

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment without checking whether the
        /// value changed.
        /// </summary>
        private TimeSpan _duratation;

        private FontWeight _buttonCounterFontWeight;

        private FontStyle _buttonCounterFontStyle;

        private double _buttonCounterFontSize;

        private string _buttonCounterFontFamily;

        private System.Windows.Media.Brush _buttonTextForeground;

        private bool _timeStretch;

        private Visibility _airChannelImageVisibility = Visibility.Collapsed;

        private System.Windows.Media.Imaging.BitmapSource _airChannelImageSource;

        #region Properties

        /// <summary>
        /// Видимость (виден или не виден) иконку циклического проигрывания
        /// </summary>
        public Visibility LoopImageVisibility
        {
            get
            {
                return _loopImageVisibility;
            }
            set
            {
                _loopImageVisibility = value;
                OnPropertyChanged("LoopImageVisibility");
            }
        }

        /// <summary>
        /// Иконка циклического проигрывания
        /// </summary>
        public BitmapSource LoopImage
        {
            get
            {
                return _loopImage;
            }
            set
            {
                _loopImage = value; 
                OnPropertyChanged("LoopImage");
            }
        }

        /// <summary>
        /// Состояние чекбокса в меню редактора, который определяет будет ли кнопка растягиваться по размерам ролика
        /// </summary>
        public bool TimeStretch
        {
            get
            {
                return _timeStretch;
            }
            set
            {
                _timeStretch = value; 
                OnPropertyChanged("TimeStretch");
            }
        }

        /// <summary>
        /// Длительность ролика
        /// </summary>
        public TimeSpan Duratation
        {
            get
            {
                return _duratation;
            }
            set
            {
                _duratation = value;
                OnPropertyChanged("Duratation");
            }
        }

        /// <summary>
        /// Жирность шрифта в окошке отображения времени
        /// </summary>
        public FontWeight ButtonCounterFontWeight
        {
            get { return _buttonCounterFontWeight; }
            set
            {
                _buttonCounterFontWeight = value;
                OnPropertyChanged("ButtonCounterFontWeight");
            }
        }

        /// <summary>
        /// Скошенность шрифта в окошке отображения времени
        /// </summary>
        public FontStyle ButtonCounterFontStyle
        {
            get { return _buttonCounterFontStyle; }
            set
            {
                _buttonCounterFontStyle = value;
                OnPropertyChanged("ButtonCounterFontStyle");
            }
        }

        /// <summary>
        /// Размер шрифта в окошке отображения времени
        /// </summary>
        public double ButtonCounterFontSize
        {
            get { return _buttonCounterFontSize; }
            set
            {
                _buttonCounterFontSize = value;
                OnPropertyChanged("ButtonCounterFontSize");
            }
        }

        /// <summary>
        /// Семейство шрифта в окошке отображения времени
        /// </summary>
        public string ButtonCounterFontFamily
        {
            get { return _buttonCounterFontFamily; }
            set
            {
                _buttonCounterFontFamily = value;
                OnPropertyChanged("ButtonCounterFontFamily");
            }
        }

        /// <summary>
        /// Цвет текста в окошках отображающих время ролика и время таймера обратного отсчета
        /// </summary>
        public System.Windows.Media.Brush ButtonTextForeground
        {
            get
            {
                return _buttonTextForeground;
            }
            set
            {
                _buttonTextForeground = value;
                OnPropertyChanged("ButtonTextForeground");
            }
        }

        /// <summary>
        /// Видимость (виден или не виден) иконку проигрывания в эфир
        /// </summary>
        public Visibility AirChannelImageVisibility
        {
            get
            {
                return _airChannelImageVisibility;
            }
            set
            {
                _airChannelImageVisibility = value;
                OnPropertyChanged("AirChannelImageVisibility");
            }
        }

        /// <summary>
        /// Иконка проигрывания в эфир
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource AirChannelImageSource
        {
            get
            {
                return _airChannelImageSource;
            }
            set
            {
                _airChannelImageSource = value; 
                OnPropertyChanged("AirChannelImageSource");
            }
        }

        #endregion
    }
}
