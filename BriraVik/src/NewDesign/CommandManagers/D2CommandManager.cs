/*
 * Registers a fixed set of layout commands with a WPF host remote and sends the host's calls back
 * to the layout. Init registers every entry of _commandList under one group and sets _init only if
 * all of them succeed. OnKeyDown, CaptureAction and DoAction do nothing until _init is set. Key
 * presses are turned into a virtual-key code plus a modifier mask for ProcessKey, and action ids
 * are looked up in the same list and run on the stored LayoutViewModel. Host and action errors are
 * caught and written to the layout's log stream instead of reaching callers, and one shared
 * instance is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using D23Common;
using TORBEVIA.Core;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.Properties;


namespace BriraVik.NewDesign.CommandManagers
{
    using Resources = BriraVik.Properties.Resources;
	public class D2CommandManager
	{
		/// <summary>
		/// Group name passed with every registration in Init.
		/// </summary>
		private const string COMMAND_GROUP_NAME = "SJM";

		private static readonly object _instanceLock = new object();
		private static D2CommandManager _instance;

		#region public static properties
		/// <summary>
		/// Lazily created singleton with double-checked locking: the second null test inside the
		/// lock stops two threads that both saw null from each building an instance.
		/// </summary>
		public static D2CommandManager Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_instanceLock)
					{
						if (_instance == null)
						{
							_instance = new D2CommandManager();
						}
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// Each entry pairs an action id, menu title and description, which Init registers with the
		/// host, with a delegate that DoAction runs on the layout. DoAction matches ids exactly, so
		/// an id the host sends must equal one listed here.
		/// </summary>
		private readonly List<CommandItem> _commandList = new List<CommandItem>()
																	{
																		new CommandItem("Njm_Stop!",
																		                Resources.stopCmdMenu,
																		                Resources.stopCmdMenuDecs,
																		                layout =>
																		                layout.StopPlaying()),
																		new CommandItem("Njm_Stop_DevA!", // остановка девайса № 1
																		                Resources.stopDev0CmdMenu,
																		                Resources.stopDev0CmdMenuDecs,
																		                layout =>
																		                {
																			                // Device stop commands run only when the layout
																			                // reports that device as stoppable, and indices 0 to
																			                // 3 give StopPlaying the device number.
																			                if (layout.CanStopDeviceA)
																			                {
																				                layout.StopPlaying(0);
																			                }
																		                }),
																		new CommandItem("Njm_Stop_DevB!", // остановка девайса № 2
																		                Resources.stopDev1CmdMenu,
																		                Resources.stopDev1CmdMenuDecs,
																		                layout =>
																		                {
																			                if (layout.CanStopDeviceB)
																			                {
																				                layout.StopPlaying(1);
																			                }
																		                }),
																		new CommandItem("Njm_Stop_DevC!", // остановка девайса № 3
																		                Resources.stopDev2CmdMenu,
																		                Resources.stopDev2CmdMenuDecs,
																		                layout =>
																		                {
																			                if (layout.CanStopDeviceC)
																			                {
																				                layout.StopPlaying(2);
																			                }
																		                }),
																		new CommandItem("Njm_Stop_DevD!", // остановка девайса № 4
																		                Resources.stopDev3CmdMenu,
																		                Resources.stopDev3CmdMenuDecs,
																		                layout =>
																		                {
																			                if (layout.CanStopDeviceD)
																			                {
																				                layout.StopPlaying(3);
																			                }
																		                }),
																		new CommandItem("Njm_Next!", // переход к следующей кнопке в списке
																		                Resources.nextUserButtonCmdMenu,
																		                Resources.nextUserButtonCmdMenuDecs,
																		                layout =>
																		                layout.PlayNextUserButton()),
																		new CommandItem("Njm_SaveLayout", //сохранить схему
																		                Resources.saveLayoutCmdMenu,
																		                Resources.saveLayoutCmdMenuDecs,
																		                layout =>
																		                layout.SaveLayout()),
																		new CommandItem("Njm_Undo", //отменить действие
																		                Resources.undoCmdMenu,
																		                Resources.undoCmdMenuDecs,
																		                layout =>
																		                {
																			                // Undo and redo are ignored while the layout is in
																			                // player mode.
																			                if (!layout.PlayerMode)
																			                {
																				                layout.UndoRedoManager.Undo();
																			                }
																		                }),
																		new CommandItem("Njm_Redo", //повторить действие
																		                Resources.redoCmdMenu,
																		                Resources.redoCmdMenuDecs,
																		                layout =>
																		                {
																			                if (!layout.PlayerMode)
																			                {
																				                layout.UndoRedoManager.Redo();
																			                }
																		                })
																	};

		#endregion

		#region private fields

		/// <summary>
		/// Set only after every command has registered; until then the input methods return without
		/// calling the host.
		/// </summary>
		private bool _init = false;
		private IWpfHostRemote _wpfHostRemote;
		private LayoutViewModel _layout;
		private IDebugLogStream _logStream;

		#endregion

		#region constructors

		private D2CommandManager()
		{
		}

		#endregion

		#region public methods

		/// <summary>
		/// The log stream is taken from the layout before registering, so a registration failure
		/// can be logged. If a RegisterAction call throws, the loop stops there and commands
		/// registered before it stay on the host.
		/// </summary>
		public void Init(IWpfHostRemote wpf_host_remote, LayoutViewModel main_vm_layout)
		{
			if (wpf_host_remote == null)
				throw new ArgumentNullException("wpf_host_remote");
			if (main_vm_layout == null)
				throw new ArgumentNullException("main_vm_layout");

			_wpfHostRemote = wpf_host_remote;
			_layout = main_vm_layout;
			_logStream = _layout.LogStream;

			// регистрируем действия команды = в зависимости от их кол-ва
			try
			{
				foreach (CommandItem command in _commandList)
				{
					_wpfHostRemote.RegisterAction(command.ActionId, command.MenuTitle, command.Description,
					                              COMMAND_GROUP_NAME);
				}
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while registering actions", "Init");

				// Returning here skips setting _init, so no key or action is dispatched after a
				// failed registration.
				return;
			}

			_init = true;
		}

		public void OnKeyDown(KeyEventArgs e)
		{
			if (_init == false)
				return;

			// With Alt held, WPF reports Key.System and puts the real key in SystemKey, so Alt+F
			// gives F here.
			var k = e.Key == Key.System ? e.SystemKey : e.Key;

			// A modifier pressed alone is not forwarded; it only shows up in the mask sent with
			// the next non-modifier key.
			if (k == Key.LeftShift || k == Key.RightShift
				|| k == Key.LeftAlt || k == Key.RightAlt
				|| k == Key.LeftCtrl || k == Key.RightCtrl)
			{
				return;
			}

			// KeyInterop gives the Win32 virtual-key code, so S becomes 0x53 (83), and with
			// Ctrl+Shift held the host receives ProcessKey(83, 3).
			var key = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(k);

			var key_code = (uint)key;
			var key_mask = GetKeyMask();
           
			try
			{
				_wpfHostRemote.ProcessKey(key_code, key_mask);
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while processing key", "OnKeyDown");
			}
		}

		public void CaptureAction(string action_uid)
		{
			if (_init == false)
				return;

			try
			{
				_wpfHostRemote.CaptureAction(action_uid);
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while capture action", "CaptureAction");
			}
		}

		public void DoAction(string action_uid)
		{
			if (_init == false)
				return;

			// Ids not in the list are ignored, and exceptions thrown by the layout delegate are
			// logged rather than propagated.
			var command = _commandList.FirstOrDefault(x => x.ActionId == action_uid);
			if (command == null)
				return;
			try
			{
				command.Action(_layout);
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while doing action", "DoAction");
			}
		}

		/// <summary>
		/// Unlike the input methods this is not gated by _init. Any failure, including a call
		/// before Init has stored the host, is caught and reported as StationStates.Undefined.
		/// </summary>
		public StationStates GetMainStationStatus()
		{
			try
			{
				return _wpfHostRemote.GetMainStationStatus();
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while getting MainStation status", "GetMainStationStatus");
				return StationStates.Undefined;
			}
		}

		/// <summary>
		/// Host errors are logged when a log stream exists and otherwise dropped.
		/// </summary>
		public void SetMainStationStatus(StationStates state)
		{
			try
			{
				_wpfHostRemote.SetMainStationStatus(state);
			}
			catch (Exception ex)
			{
				if (_logStream != null)
					_logStream.WriteException(ex, "Error while setting MainStation status", "SetMainStationStatus");
			}
		}

		#endregion

		#region private methodss

		/// <summary>
		/// Single-bit flags so they combine with OR; GetKeyMask sets only the Ctrl, Shift and Alt
		/// bits, never the side-specific ones.
		/// </summary>
		private enum KeyMaskEnum
		{
			MaskCtrl = 1,
			MaskShift = 2,
			MaskLCtrl = 4,
			MaskRCtrl = 8,
			MaskAlt = 16,
			MaskLShift = 32,
			MaskRShift = 64,
		}

		/// <summary>
		/// Reads the current keyboard modifier state rather than the event, so Alt and Ctrl held
		/// give 16 | 1 = 17.
		/// </summary>
		private uint GetKeyMask()
		{
			var mask = 0;
			if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
			{
				mask |= (int)KeyMaskEnum.MaskAlt;
			}
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
			{
				mask |= (int)KeyMaskEnum.MaskShift;
			}
			if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				mask |= (int)KeyMaskEnum.MaskCtrl;
			}

			return (uint)mask;
		}

		#endregion
	}
}
