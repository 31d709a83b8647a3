/*
 * View models for two image dialogs that DialogFactory shows by type, with the empty base class as
 * the common type it accepts. EditImageThemesDialogViewModel lists theme keys and display names
 * from an IImageFileManager and adds or deletes themes through it, but never deletes default icon
 * themes. AddImageDialogViewModel lets the user pick an image file, loads it through the same
 * manager and builds a preview. It enables OK once path, name, theme and data are all set. Its
 * EditTheme opens the theme editor and then reloads its own theme list so that added and deleted
 * themes appear.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Controls;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.Collections;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.Extentions;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers;
using BriraVik.Properties;
using BriraVik.ViewModels.Support;

namespace BriraVik.NewDesign.Dialogs.ViewModels
{
    using Resources = BriraVik.Properties.Resources;
	public class BaseDialogViewModel : BaseNotifier
	{
		public BaseDialogViewModel()
		{

		}
	}
	
	public class EditImageThemesDialogViewModel : BaseDialogViewModel
	{
		#region fields
		private string _newThemeName;
		private ObservableKeyValuePair<string, string> _selected;
		private readonly IImageFileManager _imageFileManager;
		private readonly List<string> _defaultIconKeys;
		#endregion

		#region properties

		public EditImageThemesDialogViewModel(IImageFileManager manager)
		{
			if (manager == null)
			{
				throw new System.ArgumentNullException("manager");
			}

			AddCommand = new RelayCommand(AddClick, CanAddClick);
			DeleteCommand = new RelayCommand(DeleteClick, CanDeleteClick);

			_imageFileManager = manager;

			// Items is created and the manager stored before ReloadItems, which fills Items from
			// it. _defaultIconKeys, which CanDeleteClick checks, is read afterwards.
			Items = new ObservableCollection<ObservableKeyValuePair<string, string>>();

			ReloadItems();
			_defaultIconKeys = _imageFileManager.GetDefaultIconThemeNameMap().Keys.ToList();
		}

		public ICommand AddCommand { get; private set; }
		public ICommand DeleteCommand { get; private set; }

		public ObservableCollection<ObservableKeyValuePair<string, string>> Items { get; set; }


		public string NewThemeName
		{
			get
			{
				return _newThemeName;
			}
			// Typing a non-empty name clears the selection, while clearing the name leaves it.
			set
			{
				_newThemeName = value;
				if (!string.IsNullOrEmpty(value))
				{
					Selected = null;
				}

				OnPropertyChanged("NewThemeName");
			}
		}

		public ObservableKeyValuePair<string, string> Selected
		{
			get
			{
				return _selected;
			}
			// Also raises OkButtonIsEnabled and DeleteCommand, because both depend on the
			// selection.
			set
			{
				_selected = value;

				OnPropertyChanged("Selected");
				OnPropertyChanged("OkButtonIsEnabled");
				OnPropertyChanged("DeleteCommand");
			}
		}

		public bool OkButtonIsEnabled
		{
			get
			{
				var ret = !(Selected == null);
				
				return ret;
			}
		}

		#endregion

		#region private methods

		private void AddClick(object o)
		{
			// A name equal to any key or any display name is rejected, so with an entry A→Alpha
			// both A and Alpha are refused.
			if (Items.Any(x => x.Key == NewThemeName || x.Value == NewThemeName))
			{
				MessageBox.Show(Resources.mbImageThemeAlreadyExist, Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			// A new theme gets the same string as key and display name and becomes the selection.
			// The name box is then emptied, which keeps the selection because the NewThemeName
			// setter clears it only for non-empty text.
			if (_imageFileManager.AddTheme(NewThemeName))
			{
				var item = new ObservableKeyValuePair<string, string>(NewThemeName, NewThemeName);
				Items.Add(item);
				Selected = item;
				NewThemeName = string.Empty;
				return;
			}

			MessageBox.Show(Resources.mbAddImageThemeError, Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		private bool CanAddClick(object obj)
		{
			return !string.IsNullOrEmpty(NewThemeName);
		}

		private void DeleteClick(object o)
		{
			// Also returns when nothing is selected.
			if (!Items.Contains(Selected))
			{
				return;
			}

			if (_imageFileManager.DeleteTheme(Selected.Key))
			{
				Items.Remove(Selected);
				return;
			}

			MessageBox.Show(Resources.mbDeleteImageThemeError, Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		private bool CanDeleteClick(object obj)
		{
			// Themes from the default icon map cannot be deleted.
			var ret = Selected != null && !_defaultIconKeys.Contains(Selected.Key);
			return ret;
		}

		/// <summary>
		/// Merges the default themes (key to display name) with the manager's theme names, adding
		/// each name that is not a default with itself as display name, then drops the background
		/// theme. Example: defaults {A: Alpha}, names [A, B, Bg] with Bg the background theme give
		/// A→Alpha and B→B.
		/// </summary>
		private void ReloadItems()
		{
			Items.Clear();

			var defaults = _imageFileManager.GetDefaultIconThemeNameMap();
			var themes = _imageFileManager.GetThemeNames();
			if (themes != null)
			{
				foreach (var item in themes)
				{
					if (!defaults.ContainsKey(item))
					{
						defaults.Add(item, item);
					}
				}
			}

			if (defaults.ContainsKey(_imageFileManager.BackgroundThemeName))
			{
				defaults.Remove(_imageFileManager.BackgroundThemeName);
			}

			foreach (var item in defaults)
			{
				Items.Add(new ObservableKeyValuePair<string, string>(item.Key, item.Value));
			}
		}

		#endregion
	}

	public class AddImageDialogViewModel : BaseDialogViewModel
	{
		#region fields
		private readonly string _defaultExt;
		private readonly string _supportedFormates;
		private string _imagePath;
		private ObservableKeyValuePair<string, string> _selectedTheme;
		private string _imageName;
		private readonly ImageFactory.ImageItemsType _type;
		private bool _canSelectTheme;
		private BitmapImage _imagePreview;
		/// <summary>
		/// Packed selection colour of the current theme, used to colour SVG previews.
		/// </summary>
		private readonly uint _defaultColorUint;

		#endregion

		#region properties
		public byte[] ImageData { get; private set; }
		public IImageFileManager ImageFileManager { get; private set; }
		public ICommand OpenImageCommand { get; set; }

		public AddImageDialogViewModel(IImageFileManager manager, ImageFactory.ImageItemsType type, string default_ext, string supported_formates)
		{
			_defaultExt = default_ext;
			_supportedFormates = supported_formates;
			ImageFileManager = manager;
			_type = type;

			OpenImageCommand = new RelayCommand(OpenImageClick);

			Themes = new ObservableCollection<ObservableKeyValuePair<string, string>>();
			ReloadItems();

			// In Images mode ReloadItems lists only the background theme, and theme choice is
			// turned off.
			CanSelectTheme = !(type == ImageFactory.ImageItemsType.Images);

			var selectionColor = Controls.ThemeManager.Default.SelectionColor;
			_defaultColorUint = UintToBrushConverter.CreateColorUint(selectionColor);
		}

		public ObservableCollection<ObservableKeyValuePair<string, string>> Themes { get; set; }

		private void OpenImageClick(object obj)
		{
			var dlg = new Microsoft.Win32.OpenFileDialog
			{
				DefaultExt = _defaultExt,
				Filter = _supportedFormates
			};

			// Cancelling changes nothing except the OK state refresh at the end.
			var ret = dlg.ShowDialog();
			if (ret == true)
			{
				ImagePath = dlg.FileName;
				ImageName = Path.GetFileName(ImagePath);
				byte[] data;
				ImageFormat format;
				// Path and name are set before the load, so they stay set if loading fails.
				if (!ImageFileManager.LoadExternalImage(ImagePath, out data, out format))
				{
					MessageBox.Show(Resources.mbLoadImageError, Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				// Jpeg and Png are decoded to a bitmap, and Svg is rendered from its XML with
				// _defaultColorUint.
				if (format == ImageFormat.Jpeg || format == ImageFormat.Png)
				{
					ImagePreview = data.ToBitmap().ToBitmapImage(format.ToSystemImageFormat());
				}
				else if (format == ImageFormat.Svg)
				{
					ImagePreview = ImageFactory.Instance.CreateBitmapFromSvgTemplate(data.ToXmlDocument(), _defaultColorUint);
				}

				if (ImagePreview == null)
				{
					MessageBox.Show(Resources.mbLoadImageError, Resources.mbTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				// ImageData is set only once a preview exists, and OkButtonIsEnabled requires it.
				ImageData = data;

			}

			OnPropertyChanged("OkButtonIsEnabled");
		}

		/// <summary>
		/// Themes are reloaded whatever the dialog returned, since the editor may have added or
		/// deleted themes. Reloading selects the first theme; an OK result with a selection then
		/// picks the matching key, or null if Themes lacks it.
		/// </summary>
		public void EditTheme(Window current_view)
		{
			var model = new EditImageThemesDialogViewModel(ImageFileManager);
			var ret = DialogFactory.ShowDialog(model, current_view);
			ReloadItems();

			if (ret == true && model.Selected != null)
			{
				SelectedTheme = Themes.FirstOrDefault(x => x.Key == model.Selected.Key);
			}
		}

		public string ImagePath
		{
			get
			{
				return _imagePath;
			}
			set
			{
				_imagePath = value;
				OnPropertyChanged("ImagePath");
			}
		}

		public ObservableKeyValuePair<string, string> SelectedTheme
		{
			get
			{
				return _selectedTheme;
			}
			set
			{
				_selectedTheme = value;
				OnPropertyChanged("SelectedTheme");
				OnPropertyChanged("OkButtonIsEnabled");
			}
		}

		public string ImageName
		{
			get
			{
				return _imageName;
			}
			set
			{
				_imageName = value;
				OnPropertyChanged("ImageName");
			}
		}

		public bool CanSelectTheme
		{
			get
			{
				return _canSelectTheme;
			}
			set
			{
				_canSelectTheme = value;
				OnPropertyChanged("CanSelectTheme");
			}
		}

		public BitmapImage ImagePreview
		{
			get
			{
				return _imagePreview;
			}
			set
			{
				_imagePreview = value;
				OnPropertyChanged("ImagePreview");
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// In Images mode the only entry is the background theme, shown with the resource string
		/// named by its key, or the key itself when no such string exists. Other types use the same
		/// merge as the theme editor. The first entry, or null for an empty list, becomes
		/// SelectedTheme.
		/// </summary>
		private void ReloadItems()
		{
			Themes.Clear();
			if (_type == ImageFactory.ImageItemsType.Images)
			{
				Themes.Add(new ObservableKeyValuePair<string, string>(ImageFileManager.BackgroundThemeName,
				                                                      Resources.ResourceManager.GetString(ImageFileManager.BackgroundThemeName) ??
				                                                      ImageFileManager.BackgroundThemeName));
			}
			else
			{
				var defaults = ImageFileManager.GetDefaultIconThemeNameMap();
				var themes = ImageFileManager.GetThemeNames();
				if (themes != null)
				{
					foreach (var item in themes)
					{
						if (!defaults.ContainsKey(item))
						{
							defaults.Add(item, item);
						}
					}
				}

				if (defaults.ContainsKey(ImageFileManager.BackgroundThemeName))
				{
					defaults.Remove(ImageFileManager.BackgroundThemeName);
				}

				foreach (var item in defaults)
				{
					Themes.Add(new ObservableKeyValuePair<string, string>(item.Key, item.Value));
				}
			}

			SelectedTheme = Themes.FirstOrDefault();
		}

		public bool OkButtonIsEnabled
		{
			get
			{
				var ret = !string.IsNullOrEmpty(ImagePath)
				          && SelectedTheme != null
				          && !string.IsNullOrEmpty(SelectedTheme.Key)
				          && !string.IsNullOrEmpty(ImageName)
				          && ImageData != null;
				
				return ret;
			}
		}
		#endregion
	}
}
