/*
 * Loads the bitmap entries of one item type from the ImageFactory singleton, all tinted with one
 * gray color, and shows them through a view sorted by Name, grouped by Theme for every type except
 * Images. IconTemplates holds the entries, and UpdateCollection must run after each change to it,
 * because it builds a new view instead of refreshing the old one. AddImage opens the add dialog,
 * and on confirmation reloads the whole list and selects the new entry by name and theme. The
 * delete command removes a remote icon through the image manager, and drops it from the list only
 * if that succeeds. The derived class only fixes the item type to Icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using BriraVik.NewDesign.Utils.Converters;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.ViewModels.Support;

namespace BriraVik.NewDesign.Dialogs.ViewModels
{
  /// <summary>
  /// Реализация ViewModel, отвечающего за выбор изображений из каталога файлов на диске
  /// </summary>
  public class ImageSelectionDialogViewModel : BaseDialogViewModel
  {
    /// <summary>
    /// Replaced on every UpdateCollection call. AddImage searches its View, so the new entry is
    /// found among the rebuilt items.
    /// </summary>
    private CollectionViewSource _cvs;

    #region Public Members/Свойство коллекции стандартных шаблонов иконок

    private List<Utils.ImageUtils.Entities.BitmapIconEntity> _iconTemplates;

    public List<Utils.ImageUtils.Entities.BitmapIconEntity> IconTemplates
    {
      get { return _iconTemplates; }
      private set { _iconTemplates = value; }
    }

    private ICollectionView _iconsCollection;

    /// <summary>
    /// Коллекция иконок для выбора
    /// </summary>
    public ICollectionView IconsCollection
    {
      get
      {
        return _iconsCollection;
      }
      set
      {
        _iconsCollection = value;
        OnPropertyChanged("IconsCollection");
      }
    }

    private ICommand _deleteSelectedImageCommand;
    /// <summary>
    /// Команда удаления выбранного изображения
    /// </summary>
    public ICommand DeleteSelectedImageCommand { get { return _deleteSelectedImageCommand; } private set { _deleteSelectedImageCommand = value; } }

    private Utils.ImageUtils.Entities.BitmapIconEntity _selected;
    public Utils.ImageUtils.Entities.BitmapIconEntity Selected
    {
      get
      {
        return _selected;
      }
      set
      {
        _selected = value;
        OnPropertyChanged("Selected");
      }
    }

    #endregion

    /// <summary>
    /// Set before Initialize runs. It decides which entries are loaded and whether they are grouped
    /// by Theme.
    /// </summary>
    internal Utils.ImageUtils.ImageFactory.ImageItemsType ImageItemsType;

    public ImageSelectionDialogViewModel(Utils.ImageUtils.ImageFactory.ImageItemsType type = Utils.ImageUtils.ImageFactory.ImageItemsType.Images)
    {
      ImageItemsType = type;
      Initialize();
    }
    private uint _defaultColorUint;

    internal void Initialize()
    {
      // The packed uint is kept in a field so that the reload in AddImage uses the same tint as
      // the first load.
      var defaultColor = Color.FromRgb(191, 191, 191);
      _defaultColorUint = UintToBrushConverter.CreateColorUint(defaultColor);

      IconTemplates = ImageFactory.Instance.GetAllBitmapIcon(ImageItemsType, _defaultColorUint, 0d, 0d);
      UpdateCollection();
      // CanExecute reads Selected rather than the command parameter, so deleting is only enabled
      // while a remote icon is selected.
      DeleteSelectedImageCommand = new RelayCommand(DeleteSelectedImageClick, CanDeleteSelectedImageClick);
      // Takes the first entry in load order, not sorted order. It is null when the list is empty.
      Selected = IconTemplates.FirstOrDefault();
    }

    public void AddImage(Window current_view)
    {
      var imageManager = ImageFactory.Instance.ImageManager;
      // Returns without opening a dialog when the manager is not ready.
      if (!imageManager.Initialized)
        return;

      var addImageDialogViewModel = new AddImageDialogViewModel(imageManager, ImageItemsType, String.Empty, "Image Files (*.bmp, *.jpg, *.jpeg, *.svg)|*.bmp;*.jpg;*.jpeg;*.svg");
      var addImageDialogResult = DialogFactory.ShowDialog(addImageDialogViewModel, current_view);
      // A null or false result means the dialog saved nothing, so the list is left as it was.
      if (addImageDialogResult == null || addImageDialogResult.Value == false)
      {
        return;
      }
      // Reloads the full list from the factory instead of appending, so the image saved by the
      // dialog shows up with the same tint.
      IconTemplates = ImageFactory.Instance.GetAllBitmapIcon(ImageItemsType, _defaultColorUint, 0d, 0d);
      UpdateCollection();
      // Matches on name and theme key together. It yields null if the saved entry is absent from
      // the reload.
      Selected =
        (from x in _cvs.View.Cast<Utils.ImageUtils.Entities.BitmapIconEntity>()
         where x.Name == addImageDialogViewModel.ImageName && x.Theme == addImageDialogViewModel.SelectedTheme.Key
         select x).FirstOrDefault(); 
    }

    private void DeleteSelectedImageClick(object obj)
    {
      // Any parameter that is not a BitmapIconEntity is ignored.
      var entity = obj as Utils.ImageUtils.Entities.BitmapIconEntity;
      if (entity == null)
        return;
      var imageManager = ImageFactory.Instance.ImageManager;
      if (!imageManager.Initialized)
        return;
      // The stored image is deleted first. The in-memory list changes only when the manager
      // reports success.
      var deleteRes = imageManager.DeleteImage(entity.Theme, entity.Name);
      if (!deleteRes)
        return;
      if (!IconTemplates.Contains(entity))
        return;
      IconTemplates.Remove(entity);
      UpdateCollection();
    }

    private void UpdateCollection()
    {
      // A fresh source and view are created, so the sort and grouping must be added again.
      // Assigning IconsCollection raises the change notification that rebinds the list.
      _cvs = new CollectionViewSource { Source = IconTemplates };
      _cvs.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      if (ImageItemsType != ImageFactory.ImageItemsType.Images)
        _cvs.GroupDescriptions.Add(new PropertyGroupDescription("Theme"));
      IconsCollection = _cvs.View;
    }

    private bool CanDeleteSelectedImageClick(object obj)
    {
      if (Selected != null && Selected.IsRemoteIcon == true)
        return true;
      return false;
    }
  }

  /// <summary>
  /// Класс для реализации выбора иконок из каталога на диске
  /// </summary>
  public class IconImageSelectionDialogViewModel : ImageSelectionDialogViewModel
  {
    /// <summary>
    /// The parameterless constructor selects the Icon type, which turns on Theme grouping.
    /// </summary>
    public IconImageSelectionDialogViewModel(): base(ImageFactory.ImageItemsType.Icon) { }
  }
}
