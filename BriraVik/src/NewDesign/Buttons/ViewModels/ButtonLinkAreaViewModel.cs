using System;
using System.Windows;
using System.Windows.Media.Imaging;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.ViewModels.Support;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    /// <summary>
    /// ViewModel для созданий связей кнопок в одной странице
    /// </summary>
    public class ButtonLinkAreaViewModel : BaseNotifier
    {
        private bool _isNextButton;
        private bool _isPreviousButton;
        private bool _linkAutoStart;
        private BitmapSource _linkAutoStartImage;
        private System.Windows.Style _selectionControlStyle;

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parrent_button">Кнопка-владелец, обязательный аргумент</param>
        /// <exception cref="ArgumentNullException">Если обязательный аргумент null</exception>
        public ButtonLinkAreaViewModel(BaseButtonViewModel parrent_button)
        {
            if (parrent_button == null)
                throw new ArgumentNullException("parrent_button");

            this.ParrentButton = parrent_button;
            InitButtonLink();
        }

        #endregion
        
        public BaseButtonViewModel ParrentButton { get; private set; }

        public System.Windows.Input.ICommand SwitchAutoStartCommand { get; private set; }

        public System.Windows.Input.ICommand CreateLinkFromThisButtonCommand { get; private set; }

        public System.Windows.Input.ICommand CreateLinkToThisButtonCommand { get; private set; }

        public System.Windows.Input.ICommand DeleteLinkFromThisButtonCommand { get; private set; }

        public System.Windows.Input.ICommand DeleteLinkToThisButtonCommand { get; private set; }

        //Данное свойство отвечает за видимость кнопок (отображать или не отображать их на экране)

        private Visibility _isNextButtonVisibility = Visibility.Collapsed;

        private Visibility _isPreviousButtonVisibility = Visibility.Collapsed;

        private void InitButtonLink()
        {
            SwitchAutoStartCommand = new RelayCommand(o => SwithAutoStartButtonLink());
            CreateLinkFromThisButtonCommand = new RelayCommand(CreateLinkFromThisButtonClick);
            CreateLinkToThisButtonCommand = new RelayCommand(CreateLinkToThisButtonClick);
            DeleteLinkFromThisButtonCommand = new RelayCommand(DeleteLinkFromThisButtonClick);
            DeleteLinkToThisButtonCommand = new RelayCommand(DeleteLinkToThisButtonClick);
        }

        private void CreateLinkFromThisButtonClick(object obj)
        {
            // Sets the layout to choosing-next mode; the conditional that follows only writes
            // false when the flag is already false.
            ParrentButton.Layout.ChoosingNextButtonsMode = true;
            if (!ParrentButton.Layout.ChoosingPreviousButtonsMode)
                ParrentButton.Layout.ChoosingPreviousButtonsMode = false;
        }

        private void CreateLinkToThisButtonClick(object obj)
        {
            // Sets the layout to choosing-previous mode; the conditional that follows only writes
            // false when the flag is already false.
            ParrentButton.Layout.ChoosingPreviousButtonsMode = true;
            if (!ParrentButton.Layout.ChoosingNextButtonsMode)
                ParrentButton.Layout.ChoosingNextButtonsMode = false;
        }

        /// <summary>
        /// Обрабатывает клик на кнопку удаления связи данной кнопки
        /// </summary>
        private void DeleteLinkFromThisButtonClick(object o)
        {
            // Removes the link that starts at this button and ends at the button currently
            // selected in the layout.
            var selected_start = ParrentButton;
            var end_id = ParrentButton.Layout.GetSelectedButton().OriginalButton.Id;
            ParrentButton.Layout.DeleteButtonLink(selected_start, end_id);
            ParrentButton.Layout.UpdateButtonsLinksView();
        }

        /// <summary>
        /// Обрабатывает клик на кнопку удаления связи данной кнопки
        /// </summary>
        private void DeleteLinkToThisButtonClick(object o)
        {
            // Removes the link that starts at the selected button and ends at this one.
            var selected_start = ParrentButton.Layout.GetSelectedButton();
            var end_id = ParrentButton.OriginalButton.Id;
            ParrentButton.Layout.DeleteButtonLink(selected_start, end_id);
            ParrentButton.Layout.UpdateButtonsLinksView();
        }

        /// <summary>
        /// Данное свойство определяет что кнопку нужно отображать как следующую кнопку
        /// </summary>
        public bool IsNextButton
        {
            get { return _isNextButton; }
            set
            {
                _isNextButton = value; 
                OnPropertyChanged("IsNextButton");

                // The marker is never shown on a page that has a MasterId, whatever the flag says.
                IsNextButtonVisibility = _isNextButton && !ParrentButton.OriginalPage.MasterId.HasValue ? Visibility.Visible : Visibility.Collapsed;

                // Only before any icon has been loaded, this sets LinkAutoStart to false, which
                // also loads the "off" icon.
                if (LinkAutoStartImage == null)
                    this.LinkAutoStart = false;

                ParrentButton.InvokeUpdateViewInteractiveContent();
            }
        }

        /// <summary>
        /// Данное свойство определяет что кнопку нужно отображать как предыдущую кнопку
        /// </summary>
        public bool IsPreviousButton
        {
            get { return _isPreviousButton; }
            set
            {
                _isPreviousButton = value; 
                OnPropertyChanged("IsPreviousButton");

                // Follows the same MasterId rule as IsNextButtonVisibility.
                IsPreviousButtonVisibility = _isPreviousButton && !ParrentButton.OriginalPage.MasterId.HasValue ? Visibility.Visible : Visibility.Collapsed;
                ParrentButton.InvokeUpdateViewInteractiveContent();
            }
        }

        /// <summary>
        /// Данное свойство в видимых кнопках отвечает за видимость кнопки следующей (отображать или не отображать на экране)
        /// </summary>
        public Visibility IsNextButtonVisibility
        {
            get { return _isNextButtonVisibility; }
            set
            {
                _isNextButtonVisibility = value; 
                OnPropertyChanged("IsNextButtonVisibility");
            }
        }

        /// <summary>
        /// Данное свойство в видимых кнопках отвечает за видимость кнопки предыдущей (отображать или не отображать на экране)
        /// </summary>
        public Visibility IsPreviousButtonVisibility
        {
            get { return _isPreviousButtonVisibility; }
            set
            {
                _isPreviousButtonVisibility = value; 
                OnPropertyChanged("IsPreviousButtonVisibility");
            }
        }

        /// <summary>
        /// Данное свойстро определяет, включен ли автоматичный запуск следующей кнопки
        /// </summary>
        public bool LinkAutoStart 
        {
            get { return _linkAutoStart; }
            set
            {
                _linkAutoStart = value;

                // The icon is swapped before the change notification, so bindings read a matching
                // image.
                LinkAutoStartImage = ImageFactory.Instance.GetBitmapImage(_linkAutoStart ? "vIcon_NJM_AutoStartOn" : "vIcon_NJM_AutoStartOff");

                OnPropertyChanged("LinkAutoStart");
            }
        }

        /// <summary>
        /// Данный метод меняет состояние автоматичности запуска следующей кнопки на противоположное
        /// </summary>
        public void SwithAutoStartButtonLink()
        {
            // The toggled value is written to the link from the selected button to this button.
            LinkAutoStart = !LinkAutoStart;

            var selected_start = ParrentButton.Layout.GetSelectedButton();
            var end_id = ParrentButton.OriginalButton.Id;
            ParrentButton.Layout.SetButtonLinkAutoStart(selected_start, end_id, LinkAutoStart);
        }

        /// <summary>
        /// Картинка автоматичного запуска следующей кнопки
        /// </summary>
        public BitmapSource LinkAutoStartImage 
        {
            get { return _linkAutoStartImage; }
            set
            {
                _linkAutoStartImage = value; 
                OnPropertyChanged("LinkAutoStartImage");
            }
        }

        public System.Windows.Style SelectionControlStyle
        {
            get { return _selectionControlStyle; }
            set
            {
                // Compares references and skips notification when the same style is set again.
                if (value == _selectionControlStyle) 
                    return;

                _selectionControlStyle = value; 
                OnPropertyChanged("SelectionControlStyle");
            }
        }
    }
}
