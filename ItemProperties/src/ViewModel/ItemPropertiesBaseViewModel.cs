/*
 * Supplies the editor model for one object. The editable object is held as given, and the editor
 * view model is built on first request from a property layout and then cached. Subclasses reset
 * the protected cache fields to force a rebuild.
 */
using Contracts.Settings;
using Infrastructure.Prism;
using System;

namespace ItemProperties.ViewModel
{
    public class ItemPropertiesBaseViewModel : NotificationObjectEx
    {
        #region Fields
        private readonly IPropertyLayoutHelper _layoutHelper;
        private readonly IPropertyEditorWpfHelper _propEditorWpfHelper;

        protected object _editableObject;
        protected IEditorViewModel _editorViewModel;
        #endregion

        #region Ctors

        public ItemPropertiesBaseViewModel(IPropertyLayoutHelper layoutHelper, IPropertyEditorWpfHelper propEditorWpfHelper)
            : this(null, layoutHelper, propEditorWpfHelper)
        { }

        public ItemPropertiesBaseViewModel(object editableObj, IPropertyLayoutHelper layoutHelper, IPropertyEditorWpfHelper propEditorWpfHelper)
        {
            // Each helper is stored and null-checked in one step, and a null one throws. A null
            // editable object is allowed.
            if ((_layoutHelper = layoutHelper) == null)
                throw new ArgumentNullException();

            if ((_propEditorWpfHelper = propEditorWpfHelper) == null)
                throw new ArgumentNullException();

            _editableObject = editableObj;
        }
        #endregion

        #region Properties
        public object EditableObject
        {
            get { return _editableObject; }
        }

        public virtual IEditorViewModel EditorViewModel
        {
            get
            {
                // With no object there is nothing to lay out, so the editor is null rather than
                // built from nothing.
                if (_editableObject == null)
                    return null;

                if (_editorViewModel == null)
                {
                    var layout = _layoutHelper.TryBuildPropertyLayout(_editableObject);
                    _editorViewModel = _propEditorWpfHelper.GenerateViewModel(layout, string.Empty);
                }
                return _editorViewModel;
            }
        }
        #endregion
    }
}
