/*
 * Hosts a WPF image pane inside a WinForms Control so the host can embed it as a child window and
 * use it as a property page for media elements. CreateChildWnd builds the view model and the
 * hosted control and parents them to the given window. SetWindowPosSize positions the control, and
 * DestroyWindow drops both. ObjectToGui passes a validated media element into the view model, and
 * GuiToObject asks the view model to save and close. A settings node under the plugin-shared
 * settings is found or created once and handed to each new view model.
 */
using System;
using System.ComponentModel;
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Sys;
using System.Windows;
using D3API.Common.Helpers;
using ImagePane.Plugin.Properties;
using ImagePane.Plugin.ViewModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using D3Model;
using Solrovan.Helpers;
using ImagePane.Plugin.Helper;
using Microsoft.Practices.Prism.Mvvm;
using NetHelpers.Localized;
using Button = System.Windows.Controls.Button;
using DataGrid = System.Windows.Controls.DataGrid;
using TextBox = System.Windows.Controls.TextBox;

namespace ImagePane.Plugin
{
	[LocalizedDescriptionAttribute("Description", typeof(Resources))]
	[ResourceImageAttribute("image", typeof(Resources))]
	[LocalizedDisplayNameAttribute("ComponentTitle", typeof(Resources))]
	[LocalizedHelpURI("url_Help", typeof(Resources))]
	[Extender("ElemProperties")]
	public class ImagePanePlugin : BasePlugin, IPropertyWnd, IWindow
	{
		/// <summary>
		/// Shared key: the DebugLog category here and in the save plugin, and the name of the
		/// settings node.
		/// </summary>
		internal const string ImagePaneProperty = "ImagePane";

		private const string _createChildWndProp = "CreateChildWnd";

		private ImagePaneViewModel _wpfControlViewModel;
		private Control _winformsControl;

		private IValueContainer _configurationContainer;

		#region Constructor

		public ImagePanePlugin()
		{
			DebugLog.Register(ImagePaneProperty, Resources.ComponentTitle, true);
		}

		#endregion // Constructor

		#region IPropertyWnd implementation

		/// <summary>
		/// Falls back to a fixed id while no Site is attached.
		/// </summary>
		public string PageId => Site != null ? Site.UniqueId : "ImagePaneID";

		public string PageName => Resources.PageName;

		/// <summary>
		/// Always returns true; when no window exists, either not yet created or already destroyed,
		/// it only logs a warning.
		/// </summary>
		public bool GuiToObject(object object_to_edit)
		{
			if (_wpfControlViewModel != null)
			{
				_wpfControlViewModel.SaveChangesAndClose();
			}
			else
			{
				var msg = $"{ImagePaneProperty}: wpfControlViewModel not be a null when called method GuiToObject";
				DebugLog.DoDbgLog(ImagePaneProperty, @"GuiToObject", msg, EVT_LOG_TYPE.DL_WARN);
			}

			return true;
		}

		public void ObjectToGui(object object_to_edit)
		{
			// Either failure, a target that is not a valid media item or no view model, logs an
			// error and leaves the view model's current element unchanged.
			if (!MediaElemHelper.TryValidateMediaItem(object_to_edit, out var item) || _wpfControlViewModel == null)
			{
				var msg1 = $"{ImagePaneProperty}: ViewModel or object_to_edit not be a null when called method ObjectToGui";
				DebugLog.DoDbgLog(ImagePaneProperty, @"ObjectToGui", msg1, EVT_LOG_TYPE.DL_ERROR);
				return;
			}

			_wpfControlViewModel.CurrentMediaElem = item;
		}

		/// <summary>
		/// Accepts every object.
		/// </summary>
		public bool ValidateObject(object object_to_edit)
		{
			bool is_ok = true;

			return is_ok;
		}

		#endregion // IPropertyWnd implementation

		#region Other

		/// <summary>
		/// Resolved on first access and cached; the Site must implement IPluginSitePersist with an
		/// editable settings node, because the cast to the interface is unchecked.
		/// </summary>
		protected IValueContainer ConfigurationContainer
		{
			get
			{
				if (_configurationContainer == null)
				{
					var settingsNode = ((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.PluginShared) as IValueContainerEditable;
					// Reuses an existing node so settings carry over between windows; an empty
					// node is created only when none exists.
					if ((_configurationContainer = settingsNode.FindNode(ImagePaneProperty)) == null)
					{
						_configurationContainer = settingsNode.CreateNode(ImagePaneProperty, string.Empty);
					}
				}

				return _configurationContainer;
			}
		}

		#endregion

		#region IWindow implementation

		/// <summary>
		/// Calling this again without DestroyWindow first tears down the previous control and logs
		/// a warning. parent_window is unboxed to int for the view model, so it must hold a boxed
		/// int. The method returns false only when parenting throws, and the new control and view
		/// model are kept in that case.
		/// </summary>
		public bool CreateChildWnd(object parent_window)
		{
			var is_ok = true;
			if(_winformsControl != null || _wpfControlViewModel != null)
			{
				var msg = $"{ImagePaneProperty}: winform control or view model not closed before created new wfcontrol";
				DebugLog.DoDbgLog(ImagePaneProperty, _createChildWndProp, msg, EVT_LOG_TYPE.DL_WARN);
				DestroyWindow();
			}

			var userControl = new ImagePaneUserControl();
			// Reading ConfigurationContainer here means the Site must be attached before the
			// window is created.
			_wpfControlViewModel = new ImagePaneViewModel(userControl, (int)parent_window, ConfigurationContainer);
			_winformsControl = new Control();
			// ElementHost carries the WPF control inside WinForms; Dock.Fill makes it follow the
			// size set in SetWindowPosSize.
			var elmHost = new ElementHost { 
				Dock = DockStyle.Fill,
				Child = userControl,
			};
			_winformsControl.Controls.Add(elmHost);
			
			try
			{
				Solrovan.Unisex.WindowRelator.SetParent(_winformsControl, parent_window);
			}
			catch (Exception ex)
			{
				is_ok = false;
				var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
				var msg = $"{ImagePaneProperty}: Can not set parrent to child window";
				DebugLog.DoDbgLog(ImagePaneProperty, _createChildWndProp, msg + exceptionOutput, EVT_LOG_TYPE.DL_ERROR);
			}

			return is_ok;
		}

		/// <summary>
		/// Maps x, y to the location and cx, cy to the size; before CreateChildWnd it only logs a
		/// warning.
		/// </summary>
		public void SetWindowPosSize(int x, int y, int cx, int cy)
		{
			if (_winformsControl != null)
			{
				_winformsControl.Location = new System.Drawing.Point(x, y);
				_winformsControl.Size = new System.Drawing.Size(cx, cy);
			}
			else
			{
				var msg = $"{ImagePaneProperty}: winforms control not created before set size";
				DebugLog.DoDbgLog(ImagePaneProperty, @"SetWindowPosSize", msg, EVT_LOG_TYPE.DL_WARN);
			}
		}

		/// <summary>
		/// Can be called repeatedly, since the dispose is null-conditional. Disposing the container
		/// also disposes its ElementHost child, while the view model is only released, not
		/// disposed.
		/// </summary>
		public void DestroyWindow()
		{
			_wpfControlViewModel = null;
			_winformsControl?.Dispose();
			_winformsControl = null;
		}
		#endregion // IWindow implementation
	}
}
