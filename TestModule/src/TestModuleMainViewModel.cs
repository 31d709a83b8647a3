/*
 * Main plugin view model: imports the window service and editor resolver, and creates from them
 * the dialogs view model and the node list test view model.
 */
using System;
using System.ComponentModel.Composition;
using Controls.Services;
using Infrastructure.Plugin;
using Contracts.Editors;
using TestModule.ViewModels;
using Microsoft.Practices.Prism.Events;



namespace TestModule
{
    /// <summary>
    /// Also exported plainly, so TestModuleMainView's importing constructor can receive it by type.
    /// </summary>
    [PluginExport(ContractName), Export]
    class TestModuleMainViewModel : PluginBase
    {
        public const string ContractName = "TestModule";
        #region Properties

        public IWindowService WindowService { get; private set; }
        public TestDialogsViewModel TestDialogsVm { get; private set; }

        /// <summary>
        /// VM для списка.
        /// </summary>
        public ViewModels.NodeListTestViewModel NodeListTest { get; protected set; }


        #endregion

        #region Constructors
        [ImportingConstructor]
        public TestModuleMainViewModel(IWindowService windowService, IEditorResolver editorResolver)
            :
            base(ContractName)
        {
            // Created before WindowService is set; this works because the dialogs read
            // WindowService only when a command runs.
            TestDialogsVm = new TestDialogsViewModel(this);

            if (windowService == null)
                throw new ArgumentNullException("WindowService");
            WindowService = windowService;

            if (editorResolver == null)
                throw new ArgumentNullException("EditorResolver");
            // The resolver is passed on, not stored here.
            NodeListTest = new ViewModels.NodeListTestViewModel(editorResolver);
        }
        #endregion
    }
}
