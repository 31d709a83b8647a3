/*
 * An MEF-exported property editor factory whose XAML resources supply the editor, plus button
 * handlers that pick or clear a background image for the edited setting. CreateEditor hands out
 * the resource keyed "EditorSelector". The select button opens a modal image dialog and, on
 * confirmation, stores the chosen item's UID in the button's DataContext container. The delete
 * button writes null to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Contracts.Settings;
using BriraVik.NewDesign.Dialogs;
using BriraVik.NewDesign.Dialogs.ViewModels;
using BriraVik.NewDesign.Utils.ImageUtils;

namespace BriraVik.CustomEditors.VectorIconsEditor
{
    [Export(typeof(IPropertyEditorFactory))]
    public partial class BackgroundEditor : IPropertyEditorFactory
    {
        /// <summary>
        /// Set just before the modal dialog opens and cleared after it returns, so repeated clicks
        /// cannot open a second dialog.
        /// </summary>
        private bool _dialogOpened;

        public BackgroundEditor()
        {
            InitializeComponent();
        }

        #region IPropertyEditorFactory Members

        /// <summary>
        /// Any type is accepted.
        /// </summary>
        public bool CanEditType(Type t)
        {
            return true;
        }

        public int Priority { get { return 100; } }

        /// <summary>
        /// editor_id and parameter are ignored. The result comes from this object's own resources,
        /// and it is null when the "EditorSelector" key is absent.
        /// </summary>
        public object CreateEditor(string editor_id, object parameter)
        {
            if (!Contains("EditorSelector"))
                return null;
            return this["EditorSelector"];
        }

        /// <summary>
        /// The single id this factory reports through EditorIds.
        /// </summary>
        private readonly HashSet<string> _editorIds = new HashSet<string> { "BriraVikBackgroundEditorFactory" };

        private readonly HashSet<Type> _types = new HashSet<Type>
                                                    {
                                                        typeof(Color),
                                                        typeof(uint)
                                                    };

        public IEnumerable<string> EditorIds { get { return _editorIds; } }

        #endregion

        #region resources events

        private void SelectIcon_OnClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var image_editor = button.DataContext as IEditorPropertyContainer;
            if (image_editor == null || _dialogOpened)
            {
                return;
            }

            _dialogOpened = true;
            var dialog_vm = new ImageSelectionDialogViewModel(ImageFactory.ImageItemsType.Images);

            // The result is a nullable bool, and only true counts, so a cancelled or closed dialog
            // leaves Property unchanged.
            var res = DialogFactory.ShowDialogModal(dialog_vm, button);
            if (res == true)
            {
                // A confirmed dialog with nothing selected clears the property to null.
                image_editor.Property = dialog_vm.Selected == null ? null : dialog_vm.Selected.UID;
            }
            _dialogOpened = false;
        }

        private void DeleteIcon_OnClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var image_editor = button.DataContext as IEditorPropertyContainer;
            if (image_editor == null)
            {
                return;
            }

            // Clearing writes null whatever type the Property currently holds.
            image_editor.Property = null;
        }

        #endregion

    }
}
