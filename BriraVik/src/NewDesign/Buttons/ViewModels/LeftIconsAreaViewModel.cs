/*
 * Holds three left-side icon slots, drop, over and fader, each an image paired with a visibility
 * that a view can bind to. Visibilities start Collapsed and images start null, so no icon shows
 * until a caller supplies both. Setters notify on every assignment, even of an unchanged value.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    /// <summary>
    /// ViewModel для Иконок слева
    /// </summary>
    public class LeftIconsAreaViewModel : BaseNotifier
    {
        /// <summary>
        /// Collapsed rather than Hidden, so an icon that is not shown takes no layout space in the
        /// view.
        /// </summary>
        private Visibility _dropImageVisibility = Visibility.Collapsed;

        private Visibility _overImageVisibility = Visibility.Collapsed;

        private Visibility _faderImageVisibility = Visibility.Collapsed;

        /// <summary>
        /// The images are independent of the visibility flags; setting one does not change the
        /// other.
        /// </summary>
        private BitmapSource _dropImage;

        private BitmapSource _overImage;

        private BitmapSource _faderImage;

        public BitmapSource DropImage
        {
            get
            {
                return _dropImage;
            }
            set
            {
                _dropImage = value; 
                // Each setter names its own property in the notification; copying a setter without
                // updating this string would refresh the wrong binding.
                OnPropertyChanged("DropImage");
            }
        }

        public BitmapSource OverImage
        {
            get
            {
                return _overImage;
            }
            set
            {
                _overImage = value; 
                OnPropertyChanged("OverImage");
            }
        }

        public BitmapSource FaderImage
        {
            get
            {
                return _faderImage;
            }
            set
            {
                _faderImage = value; 
                OnPropertyChanged("FaderImage");
            }
        }

        public Visibility DropImageVisibility
        {
            get
            {
                return _dropImageVisibility;
            }
            set
            {
                _dropImageVisibility = value; 
                OnPropertyChanged("DropImageVisibility");
            }
        }

        public Visibility OverImageVisibility
        {
            get
            {
                return _overImageVisibility;
            }
            set
            {
                _overImageVisibility = value; 
                OnPropertyChanged("OverImageVisibility");
            }
        }

        public Visibility FaderImageVisibility
        {
            get
            {
                return _faderImageVisibility;
            }
            set
            {
                _faderImageVisibility = value; 
                OnPropertyChanged("FaderImageVisibility");
            }
        }
    }
}
