/*
 * Declares the module's editor commands as shared static RoutedUICommand instances, each owned by
 * NjmEditorCommands. Each command's text and name are both the same string as its field name.
 * Command bindings and input gestures elsewhere match a command by its instance, not by its
 * string. So every view that raises or handles, for example, SaveLayout must refer to this one
 * static field.
 */
using System.Windows.Input;
using NjmEditorModule.Properties;

namespace NjmEditorModule.Behaviors
{
    public static class NjmEditorCommands
    {
        /// <summary>
        /// Because text and name are identical, any menu or tooltip that shows a command's text
        /// shows this identifier unless the markup gives its own label.
        /// </summary>
        public static readonly RoutedUICommand SaveLayout = new RoutedUICommand("SaveLayout", "SaveLayout", typeof(NjmEditorCommands));

        /// <summary>
        /// Export and import are separate instances, so each can have its own CanExecute handler
        /// and enabled state.
        /// </summary>
        public static readonly RoutedUICommand ExportLayouts = new RoutedUICommand("ExportLayouts", "ExportLayouts", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand ImportLayouts = new RoutedUICommand("ImportLayouts", "ImportLayouts", typeof(NjmEditorCommands));

        public static readonly RoutedUICommand CreatePage = new RoutedUICommand("CreatePage", "CreatePage", typeof(NjmEditorCommands));

        public static readonly RoutedUICommand InsertMasterPage = new RoutedUICommand("InsertMasterPage", "InsertMasterPage", typeof(NjmEditorCommands));
        /// <summary>
        /// Field names are used as they stand, including this spelling; markup that refers to a
        /// command by its static field name breaks if the field is renamed.
        /// </summary>
        public static readonly RoutedUICommand CreateCopySelectePages = new RoutedUICommand("CreateCopySelectePages", "CreateCopySelectePages", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand SaveSelectedPages = new RoutedUICommand("SaveSelectedPages", "SaveSelectedPages", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand DeleteSelectedPages = new RoutedUICommand("DeleteSelectedPages", "DeleteSelectedPages", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand ChangeZone = new RoutedUICommand("ChangeZone", "ChangeZone", typeof(NjmEditorCommands));

        public static readonly RoutedUICommand InsertRow = new RoutedUICommand("InsertRow", "InsertRow", typeof(NjmEditorCommands));


        public static readonly RoutedUICommand EditLayoutInfo = new RoutedUICommand("EditLayoutInfo", "EditLayoutInfo", typeof(NjmEditorCommands));

        /// <summary>
        /// The phonogram commands are four distinct instances, so a handler bound to
        /// ClearPhonogramms does not receive ResetPhonograms, and the reverse.
        /// </summary>
        public static readonly RoutedUICommand EditPhonogramm = new RoutedUICommand("EditPhonogramm", "EditPhonogramm", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand AddPhonogramm = new RoutedUICommand("AddPhonogramm", "AddPhonogramm", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand ClearPhonogramms = new RoutedUICommand("ClearPhonogramms", "ClearPhonogramms", typeof(NjmEditorCommands));
        public static readonly RoutedUICommand ResetPhonograms = new RoutedUICommand("ResetPhonograms", "ResetPhonograms", typeof(NjmEditorCommands));

        public static readonly RoutedUICommand SelectRow = new RoutedUICommand("SelectRow", "SelectRow", typeof(NjmEditorCommands));

    }
}
