/*
 * A WPF user control exported through MEF as an IView named "PlayerTest", with a new instance per
 * import, which takes its view model by constructor injection and exposes it as its DataContext.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

using Contracts;

using Player.ViewModels;

namespace Player.Views
{
    [ExportMetadata("Name", "PlayerTest")]
    [Export(typeof(IView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class PlayerView : UserControl, IView
    {
        /// <summary>
        /// MEF supplies the PlayerViewModel when it creates this view.
        /// </summary>
        [ImportingConstructor]
        public PlayerView(PlayerViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        public object ViewModel
        {
            get
            {
                // Reads DataContext live, so reassigning DataContext changes what ViewModel
                // returns.
                return DataContext;
            }
        }
        
        public IDisposable LifeTimeContext { get; set; }
        public bool CanDestroyWindow()
        {
            // Always allows the hosting window to close.
            return true;
        }
    }
}
