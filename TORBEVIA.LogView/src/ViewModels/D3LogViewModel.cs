/*
 * Opens log files as tabs and keeps them updated. Files come from the open dialog or from the
 * "cmd" plugin command, and each file becomes a tab that is handed to the reader service. The
 * reader reports packets through AddDataPacketHandler, which applies them on the UI thread. While
 * monitored, a one-shot timer rereads every tab and re-arms itself after each pass. TabsCollection
 * is shared by the UI thread and the timer thread, so both take the lock obtained for it.
 */
using Controls.Services;
using TORBEVIA.Core;
using TORBEVIA.LogView.Models;
using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.IO;
using System.Timers;

namespace TORBEVIA.LogView.ViewModels
{
	/// <summary>
	/// NonShared creation gives each import its own instance, with its own tabs, timer and reader
	/// service.
	/// </summary>
	[Export]
	[PluginExport(D3LogViewProp)]
	[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
	public class D3LogViewModel : PluginBase
	{
		public const string D3LogViewProp = "D3LogView";

		/// <summary> ID лога отладки (DbgLocks, IDebugLog)</summary>
		private IDebugLogStream _debugLogStream;

		/// <summary>Сервис Окон</summary>
		private IWindowService _windowService;

		/// <summary>Таймер перечитывания лог-файлов в состоянии <see cref="_isMonitoredState"/></summary>
		private System.Timers.Timer _monitoredStateTimer;

		[ImportingConstructor]
		public D3LogViewModel(IWindowService windowService, IDebugLog debugLog)
			: base(D3LogViewProp)
		{
			// The assignment inside the test stores the window service while checking it; if
			// either argument is null, the exception carries no parameter name.
			if ((_windowService = windowService) == null
				|| debugLog == null)
				throw new ArgumentNullException();
			_debugLogStream = debugLog.GetStream(this.GetType().Name);
			OpenFileCommand = new DelegateCommand(OpenFilesHandler);
			OpenCategoryCommand = new DelegateCommand(OpenCategoryHandler);
			CloseAllTabsCommand = new DelegateCommand(CloseAllTabsHandler);
			TabsCollection = new ObservableCollection<TabItemViewModel>();
			// The reader service gets a callback instead of a reference to this view model, so
			// every read result comes back through AddDataPacketHandler.
			_readerServices = new LogReaderService(AddDataPacketHandler);
			// With AutoReset off, the timer fires once per Start; the Elapsed handler restarts it,
			// so a new pass begins one second after the previous pass ends and passes never
			// overlap.
			_monitoredStateTimer = new System.Timers.Timer(1000)
			{
				AutoReset = false
			};
			_monitoredStateTimer.Elapsed += monitoredStateTimerHandler;
		}

		/// <summary>Закладки с контролами просмотра DataView</summary>
		public ObservableCollection<TabItemViewModel> TabsCollection { get; private set; }

		private TabItemViewModel _selectedTab;

		/// <summary>Выделенная закладка с контролом просмотра </summary>
		public TabItemViewModel SelectedTab
		{
			get { return _selectedTab; }
			set { SetProperty(ref _selectedTab, value); }
		}

		private void OpenFilesHandler()
		{
			OpenFileDialog dlg = new OpenFileDialog
			{
				Multiselect = true,
				Filter = "DJin log filesList|*.txt"
			};
			var result = dlg.ShowDialog();
			// Only an explicit false (cancel) stops here.
			if (result == false)
				return;
			OpenFilesBase(dlg.FileNames);
		}

		public DelegateCommand OpenFileCommand { get; private set; }

		private void OpenCategoryHandler()
		{
		}

		/// <summary>
		/// Missing paths are skipped silently. Only the first tab opened while nothing is selected
		/// gets selected.
		/// </summary>
		private void OpenFilesBase(string[] paths)
		{
			foreach (string path in paths)
			{
				if (File.Exists(path) == false)
					continue;
				LogFileInfo logFileInfo = new LogFileInfo(path);
				// Passing IsAutoScrollGetter lets the tab read the current auto-scroll flag each
				// time instead of a copied value.
				TabItemViewModel tabItemViewModel = new TabItemViewModel(logFileInfo, _windowService, IsAutoScrollGetter);
				tabItemViewModel.CloseTabItem += CloseTabItemHandler;
				TabsCollection.Add(tabItemViewModel);
				if (SelectedTab == null)
					SelectedTab = tabItemViewModel;
				_readerServices.ReadFiles(tabItemViewModel);
			}
		}

		private void CloseTabItemHandler(object sender, EventArgs e)
		{
			// A sender of another type makes the cast throw; the null check covers only a null
			// sender.
			TabItemViewModel model = (TabItemViewModel)sender;
			if (model == null)
				return;
			using (DbgLock.GetLock(TabsCollection))
				TabsCollection.Remove(model);
		}

		public DelegateCommand OpenCategoryCommand { get; private set; }

		public DelegateCommand CloseAllTabsCommand { get; private set; }

		private void CloseAllTabsHandler()
		{
			// This only disposes the tabs and removes none itself. Going from the last index to
			// the first keeps the loop valid if a tab leaves the collection during its Dispose.
			using (DbgLock.GetLock(TabsCollection))
				for (int idx = TabsCollection.Count - 1; idx >= 0; idx--)
					TabsCollection[idx].Dispose();
		}

		private void AddDataPacketHandler(LogItemDataPacket packet)
		{
			// Packets can come from any thread, so records are added through the dispatcher. A
			// failure is written to the debug log instead of escaping into the dispatcher.
			Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				try
				{
					TabItemViewModel viewModel = packet.Target;
					viewModel.AddRecords(packet.ScrData, packet.FiltData);
					// With auto-scroll on, selecting the last view item keeps the newest record in
					// view.
					if (IsAutoScroll
						&& viewModel.ViewCollection != null
						&& viewModel.ViewCollection.Count > 0)
						viewModel.ViewSelectedItem = viewModel.ViewCollection.Last();
				}
				catch (Exception ex)
				{
					_debugLogStream.WriteException(ex, null, "AddDataPacketHandler");
				}
			}));
		}

		/// <summary>Состояние наблюдения лог-файлов (пока выделен TabsControl)</summary>
		public bool IsMonitoredState
		{
			get { return _isMonitoredState; }
			set
			{
				// SetProperty returns false when the value did not change, so the timer is only
				// started or stopped on a real change.
				if (SetProperty(ref _isMonitoredState, value) == false)
					return;
				if (_isMonitoredState)
					_monitoredStateTimer.Start();
				else
					_monitoredStateTimer.Stop();
			}
		}

		private bool _isMonitoredState;

		/// <summary>Таймер перечитывания лог-файлов в состоянии наблюдения</summary>
		private void monitoredStateTimerHandler(object sender, ElapsedEventArgs e)
		{
			// Elapsed runs on a thread-pool thread. The flag is checked before the pass and again
			// before re-arming, so turning monitoring off during a pass stops the cycle.
			if (_isMonitoredState == false)
				return;
			List<TabItemViewModel> models;
			// Copying under the lock lets the slow ReadFiles calls run without holding it.
			using (DbgLock.GetLock(TabsCollection))
				models = TabsCollection.ToList();
			foreach (TabItemViewModel model in models)
				_readerServices.ReadFiles(model);
			if (_isMonitoredState == false)
				return;
			_monitoredStateTimer.Start();
		}

		/// <summary>Состояние автоскроллинга отображения сообщений лога</summary>
		public bool IsAutoScroll
		{
			get { return _isAutoScroll; }
			set { if (SetProperty(ref _isAutoScroll, value)) IsAutoScrollHandler(); }
		}

		/// <summary>Геттер состояния автоскроллинга отображения лога </summary>
		private bool IsAutoScrollGetter()
		{
			return _isAutoScroll;
		}

		private void IsAutoScrollHandler()
		{
		}

		private bool _isAutoScroll;

		public override void ExecuteCommand(string name, object param)
		{
			// Only the "cmd" command is handled, with a string array as its parameter. Entries
			// whose extension is not .txt, in any letter case, are ignored, and each accepted path
			// is opened on its own.
			if (!string.Equals("cmd", name, StringComparison.InvariantCultureIgnoreCase)) return;
			string[] commands = param as string[];
			if (commands == null) return;
			foreach (string command in commands)
			{
				string ext = Path.GetExtension(command);
				if (!string.Equals(ext, ".txt", StringComparison.InvariantCultureIgnoreCase)) continue;
				OpenFilesBase(new string[] { command });
			}
		}

		private LogReaderService _readerServices;
	}
}
