/*
 * Declares the property-editor contracts, together with the display-name enums they use. A helper
 * turns an IPropertyLayout and a title into an IEditorViewModel that exposes properties, tabs and
 * a tabs view mode. Each IPeProperty points back to its container, and the container can search
 * its properties by predicate. A validation context pairs that container with a candidate value.
 * Editor factories report which types they can edit, a priority and their editor ids.
 */
namespace Contracts.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Resources;

    using NetHelpers;
    using NetHelpers.Localized;

    using TORBEVIA.Core;

    public interface ITabPanelModel
    {
        IEnumerable<ITabPanelMenuItem> MenuItemsCollection { get; }
        IEnumerable<ITabPanelMenuItem> TabsCollection { get; }
        ITabPanelMenuItem CurrentTabPanelItem { get; set; }
        TabsPanelViewMode CurrentTabsPanelViewMode { get; set; }
    }

    public interface IPropertyEditorWpfHelper
    {
        /// <summary>
        /// The title passed here becomes the Title the returned view model reports.
        /// </summary>
        IEditorViewModel GenerateViewModel(IPropertyLayout layout, string title);
    }

    public interface IEditorPropertyContainer
    {
        object Property { get; set; }
        IPeProperty ParentItem { get; }
        /// <summary>
        /// Both finders take the same predicate; this one returns every match, and FindProperty
        /// returns a single property.
        /// </summary>
        IEnumerable<IPeProperty> FindProperties(Predicate<IPeProperty> condition);
        IPeProperty FindProperty(Predicate<IPeProperty> condition);
    }
    
    public interface IEditorPropertyValidationContext
    {
        IEditorPropertyContainer EditorPropertyContainer { get; }
        object ValueNew { get; }
    }

    public interface IPeProperty : IPropertyEdit, IUnique, ITreeItem, IOrdered
    {
        IEditorPropertyContainer EditorPropertyContainer { get; }
        bool IsReadOnly { get; set; }
        bool IsVisible { get; }
    }

    public interface IEditorViewModel : IPropertyLayout, ITreeItemsContainer, ITreeItem
    {
        bool IsReadonly { get; set; }

        IPropertyTab CurrentTab { get; set; }

        TabsPanelViewMode CurrentTabsPanelViewMode { get; set; }
        
        IEnumerable<IPeProperty> AllProperties { get; }

        string Title { get; }
    }

    public interface IPropertyEditorFactory
    {
        /// <summary>
        /// CanEditType, Priority and EditorIds describe the factory; CreateEditor builds an editor
        /// from one of the ids and an untyped parameter.
        /// </summary>
        bool CanEditType(Type t);

        int Priority { get; }

        object CreateEditor(string editorId, object parameter);

        IEnumerable<string> EditorIds { get; }
    }

    /// <summary>
    /// Numbering starts at 1, so default(MediTimeEditorType), which is 0, matches no named member.
    /// </summary>
    public enum MediTimeEditorType
    {
        Time = 1,
        Samples = 2,
        Internal = 3
    }

    public enum TabsPanelViewMode
    {
        /// <summary>
        /// Each member's display name comes from the Resources key given in its attribute.
        /// </summary>
        [EnumDisplayNameAttribute("SingleLineTabs", typeof(TORBEVIA.Core.Properties.Resources))]
        SingleLineTabs,

        [EnumDisplayNameAttribute("MultilineTabs", typeof(TORBEVIA.Core.Properties.Resources))]
        MultilineTabs
    }
}
namespace TORBEVIA.Core
{
    using System;
    using System.Resources;

    using NetHelpers;
    using NetHelpers.Localized;

    using Contracts;

    /// <summary>
    /// Тип лицензии
    /// </summary>
    public enum LicenceType
    {
        /// <summary>
        /// Deny is 0, so an unassigned LicenceType reads as Deny.
        /// </summary>
        [LocalizedDisplayName("LICENCE_TYPE_DENY", typeof (Properties.Resources))]
        Deny = 0,
        [LocalizedDisplayName("LICENCE_TYPE_ALLOW", typeof(Properties.Resources))]
        Allow = 1,
        [LocalizedDisplayName("LICENCE_TYPE_ALLOW_WITH_RESTICTION", typeof(Properties.Resources))]
        AllowWithRestriction = 2
    }

    /// <summary>
    /// Values are implicit, from None = 0 to WebHttpBinding = 4, so reordering members changes any
    /// stored numbers.
    /// </summary>
    public enum BindingTypeEnum
    {
        None,
        NetTcpBinding,
        BasicHttpBinding,
        BasicHttpsBinding,
        WebHttpBinding
    }
}
