/*
 * Hooks the import tool into the host application as a main-menu plugin. The host hands over a
 * site, asks for actions, and can also host a child window. When run, the action opens a modal
 * import window owned by whichever window is active at that moment. The child-window path creates
 * a WinForms host and reparents it under the host window with the Win32 SetParent call. It then
 * resizes the host on request and saves the last preset from its view model when destroyed. Both
 * paths record the host window handle in WindowsHelper.AppMainWindowIntPtr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Plugins.Meta;
using MdbImportFromFileExtender.Properties;
using MdbImportFromFileExtender.Views;
using NetHelpers.Localized;
using IWindow = Solrovan.Plugins.IWindow;
using IWindowPlugin = Solrovan.Plugins.IWindowPlugin;

namespace MdbImportFromFileExtender
{
	[LocalizedDisplayName("txt_MdbImportFromFileExtender", typeof(Resources))]
	[LocalizedDescription("txt_MdbImportFromFileExtender_descr", typeof(Resources))]
	[LocalizedHelpURI("url_Help", typeof(Resources))]
	[Extender("MainMenu")]
	public class MdbImportFromfileExtenderClass : IBasePlugin, IActionExtender, IWindowPlugin, IWindow
	{
		private readonly MdbImportFromFileExtenderAction _action = new MdbImportFromFileExtenderAction();
		private readonly WinFormHost wh = new WinFormHost();
		private IPluginSite PluginSite;

		[DllImport("user32.dll")]
		private static extern IntPtr SetParent(IntPtr child, IntPtr newParent);


		#region IBasePlugin Members

		public void SetSite(IPluginSite site) { PluginSite = site; }

		public void Shutdown() { PluginSite = null; }

		#endregion

		#region IActionExtender Members

		/// <summary>
		/// The one shared action is offered only when the host asks about an object whose text is
		/// exactly "Extenders"; null or any other object gets an empty sequence.
		/// </summary>
		public IEnumerable<IAction> GetActionsFor(object any_object)
		{
			if (any_object != null && any_object.ToString() == "Extenders")
				return new []
				{
					_action
				};
			return Enumerable.Empty<IAction>();
		}

		#endregion

        #region IWindowPlugin Members

        bool IWindowPlugin.CanDestroyWindow()
        {
            return true;
        }




        #endregion

        #region IWindow Members

        /// <summary>
        /// The host passes its window handle as a number, and zero leaves the control unparented.
        /// Any exception, including a value that cannot be converted to Int32, is reported to the
        /// host as false.
        /// </summary>
        bool IWindow.CreateChildWnd(object parent_window)
        {
            try
            {
                // CreateControl runs first so that the control has a window handle to pass to
                // SetParent.
                wh.CreateControl();
	            int i = Convert.ToInt32(parent_window);
	            if (i != 0)
	            {
		            var parentId = new IntPtr(i);
		            SetParent(wh.Handle, parentId);
		            WindowsHelper.AppMainWindowIntPtr = parentId;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by the host to destroy child window. Don't return before child window is destroyed
        /// </summary>
        void IWindow.DestroyWindow()
        {
            // The last preset is saved only when the hosted control has a view model.
            if (wh.ImportVM != null)
                wh.ImportVM.SaveLastPreset();
        }

        /// <summary>
        /// Called by the host to set child window size and position.
        /// </summary>
        void IWindow.SetWindowPosSize(int x, int y, int cx, int cy)
        {
            wh.Location = new System.Drawing.Point(x, y);
            wh.Size = new System.Drawing.Size(cx, cy);
        }

        #endregion
    }

	internal class MdbImportFromFileExtenderAction : IAction, IActionDescription
	{
		public IActionDescription Info { get { return this; } }

		public bool CanDo(object target, object arguments) { return true; }

		/// <summary>
		/// The window and its owner handle are stored in WindowsHelper before the window is shown,
		/// so the owner is the window that was active when the action ran. ShowDialog blocks until
		/// the import window closes.
		/// </summary>
		public void Do(object target, object arguments)
		{

			try
			{
				var importWindow = new MdbImportWindow();
				WindowsHelper.currentMdbImportWindow = importWindow;
				WindowsHelper.AppMainWindowIntPtr = WindowsHelper.GetActiveWindow();
				WindowsHelper.SetMainAppWindowAsOwnerFor(importWindow);
				importWindow.ShowDialog();
			}
			catch
			{

			}
		}

		#region IDescription Members

		public string Title
		{
			get { return Resources.txt_MdbImportFromFileExtender; }
		}

		public string Description { get { return Resources.txt_MdbImportFromFileExtender_descr; } }

		#endregion

		#region IUnique Members

		public string UID
		{
			get { return "MdbImportFromFile"; }
		}

		#endregion
	}
}
