using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ImagePane.Plugin.Model;
using ImagePane.Plugin.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Solrovan;

namespace ImagePane.Plugin.ViewModel
{
    /// <summary>
    /// The pictures of the media item on the properties page: pictures are added from files (they go
    /// into the media base when the item is saved) and removed; SaveChangesAndClose hands the list to
    /// the item's "pictures" property, which ImagePaneSavePlugin writes as links.
    /// </summary>
    public class ImagePaneViewModel : BindableBase
    {
        const string LastFolderValue = "LastFolder";

        readonly int _parentWindow;
        readonly IValueContainer _settings;
        IMediaElem _currentMediaElem;
        ImagePanePropertyInfo _property;
        MediaItemWithState _selectedItem;

        public ImagePaneViewModel(ImagePaneUserControl view, int parent_window, IValueContainer settings)
        {
            _parentWindow = parent_window;
            _settings = settings;
            Items = new ObservableCollection<MediaItemWithState>();
            AddCommand = new DelegateCommand(Add, () => _property != null);
            RemoveCommand = new DelegateCommand(Remove, () => SelectedItem != null);
            view.DataContext = this;
        }

        public ObservableCollection<MediaItemWithState> Items { get; private set; }

        public DelegateCommand AddCommand { get; private set; }

        public DelegateCommand RemoveCommand { get; private set; }

        public MediaItemWithState SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); RemoveCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>The item whose pictures the page shows: the list kept in its property, else the one read from the database.</summary>
        public IMediaElem CurrentMediaElem
        {
            get { return _currentMediaElem; }
            set
            {
                _currentMediaElem = value;
                _property = value.DynamicData.GetProperty(ImagePanePropertyInfo.UIDProperty) as ImagePanePropertyInfo ?? new ImagePanePropertyInfo(value);
                Items.Clear();
                foreach (MediaItemWithState item in _property.Items.Where(i => i.State != MediaItemState.Deleted))
                    Items.Add(item);
                AddCommand.RaiseCanExecuteChanged();
            }
        }

        void Add()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog { Filter = Resources.ImageFilter, Multiselect = true, InitialDirectory = (_settings.GetValue(LastFolderValue) as string) ?? "" };
            if (dialog.ShowDialog(new Win32Window(_parentWindow)) != System.Windows.Forms.DialogResult.OK)
                return;
            foreach (string file in dialog.FileNames)
            {
                var item = new MediaItemWithState(new MediaItemLocal(file), MediaItemState.Inserted, _currentMediaElem.Category);
                _property.Items.Add(item);
                Items.Add(item);
            }
            _settings.SetValue(LastFolderValue, Path.GetDirectoryName(dialog.FileNames[0]));
        }

        void Remove()
        {
            MediaItemWithState item = SelectedItem;
            if (item.State == MediaItemState.Inserted)
                _property.Items.Remove(item);
            else
                item.State = MediaItemState.Deleted;
            Items.Remove(item);
        }

        /// <summary>Hands the edited list to the item; it is written when the item is saved.</summary>
        public void SaveChangesAndClose()
        {
            if (_currentMediaElem != null && _property != null)
                _currentMediaElem.DynamicData.SetProperty(ImagePanePropertyInfo.UIDProperty, _property);
        }

        class Win32Window : System.Windows.Forms.IWin32Window
        {
            public Win32Window(int handle) { Handle = new System.IntPtr(handle); }
            public System.IntPtr Handle { get; private set; }
        }
    }
}
