/*
 * Adds two context-menu actions to schedules: one inserts a numbered placeholder announce into the
 * selected schedule block, and the other writes the schedule's placeholder recorded-material
 * elements into an Excel sheet built from an embedded template. AnnounceComposerIntegrationMenu
 * creates both actions on the first request and keeps them in a static list. Each action takes an
 * IMediaScheduleContext target. The add action picks a number by scanning every block, creates the
 * element, then checks again that the block and the selected element still exist before inserting.
 * The export action stores the last save directory for each schedule folder name in the plugin's
 * personal settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using D3API.Common.Action;
using D3API.Common.UICommand;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Actions;
using Solrovan.Plugins.AnnounceComposerIntegration.Properties;
using Solrovan.Sys;
using Solrovan.UICommands;

namespace Solrovan.Plugins.AnnounceComposerIntegration.Extenders
{
	/// <summary>
	/// Creates a placeholder announce and inserts it into the block of the current schedule
	/// context, before the selected element when there is one.
	/// </summary>
	internal class OpenAddAnnounceAction : ActionWithDescription
	{
		public OpenAddAnnounceAction()
			: base("OpenAddAnnounceAction",
					Properties.Resources.AddAnnounce,
					Properties.Resources.DescAddAnnounce)
		{ }

		/// <summary>
		/// The action is available only when the target carries both a schedule and a block. Do
		/// repeats this check, so a call to Do with any other target does nothing.
		/// </summary>
		public override bool CanDo(object target, object arguments)
		{
			return target is IMediaScheduleContext
				&& ((IMediaScheduleContext)target).ContextSchedule != null
				&& ((IMediaScheduleContext)target).ContextBlock != null;
		}

		public override void Do(object target, object arguments)
		{
			if (!CanDo(target, arguments))
				return;

			try
			{
				// The schedule is disposed when the using block ends, including on every early
				// return below.
				using (ISchedule schedule = GetSchedule(target))
				{
					// Получаем блок, в котором находится выделенный файл.
					IScheduleBlock cur_block = GetBlock(target);
					if (cur_block == null) return;

					// The block's file name serves as its identity, so the block can be found
					// again after the announce is created; the comparison ignores case.
					string block_uid = cur_block.FileName;
					IScheduleBlockEditable right_block = (IScheduleBlockEditable)cur_block;
					// Zero means the target is not an element. A non-zero id sets the insertion
					// position and also turns on the element existence check below.
					uint id_in_schedule_block = target is IMediaElem ? ((IMediaElem)target).IdInScheduleBlock : 0;

					// Создаем новый анонс
					IMediaElem new_announce = GetNewAnnounce(GetSequenceNumber(schedule));
					// A null result means the property edit for the new element was not accepted,
					// so nothing is inserted.
					if (new_announce == null) return; // Не создался анонс.

					// Проверяем, не удален ли блок, в котором находился выделенный элемент.
					right_block = schedule.Blocks.Cast<IScheduleBlockEditable>()
										 .FirstOrDefault(x => ((IScheduleBlock)x).FileName.Equals(block_uid, StringComparison.InvariantCultureIgnoreCase));

					// The block is looked up again in schedule.Blocks by its saved file name; when
					// nothing matches, the user is warned and the new announce is not inserted.
					if (right_block == null)
					{
						MessageBox.Show(Properties.Resources.BlockDeleted, Properties.Resources.Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
						return;
					}

					// Проверяем, не удален ли выбранный целевой контекст.
					if (id_in_schedule_block != 0)
					{
						// The block just found is used so that the element search runs on its
						// current element list.
						cur_block = (IScheduleBlock)right_block;

						// If no element in the block still has the saved id, the insertion
						// position no longer exists and the announce is dropped with a warning.
						if (!cur_block.Elements.Cast<IMediaElem>().Any(x => x.IdInScheduleBlock == id_in_schedule_block))
						{
							MessageBox.Show(Properties.Resources.ElementDeleted, Properties.Resources.Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
							return;
						}
					}
					InsertAnnounce(new_announce, id_in_schedule_block, right_block);
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged; this action shows the user no error message.
				DebugLog.DoDbgLog("MAIN", "OpenAddAnnounceAction", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
		}

		/// <summary>
		/// Returns one more than the highest N among placeholder recorded-material elements named
		/// "Промо N" in all blocks, or 1 if there are none. Example: "Промо 3" and "Промо 7" give
		/// 8, while "Промо x" and "Промо 2 a" are skipped.
		/// </summary>
		private static int GetSequenceNumber(ISchedule schedule)
		{
			int max_d = 0;

			foreach (IScheduleBlock block in schedule.Blocks)
			{
				foreach (IMediaElem elem in block.Elements)
				{
					if (!((elem.PhonoType == PhonoTypes.PTYPE_PLACEHOLDER)
						&& (elem.Type == MediaType.MT_RECORDED_MATERIAL)))
						continue;

					// Split with no arguments splits on whitespace and keeps empty parts, so
					// "Промо  3" with two spaces yields three parts and is skipped.
					string[] name = elem.Name.Split();

					if (name.Length != 2 || name[0] != "Промо")
						continue;

					int d;

					if (!Int32.TryParse(name[1], out d))
						continue;

					max_d = d > max_d ? d : max_d;
				}
			}

			return ++max_d;
		}

		/// <summary>
		/// Builds a placeholder recorded-material element named from the AnnounceText format and
		/// the sequence number. It returns the element only when EditMediaElemProp returns true,
		/// and otherwise returns null.
		/// </summary>
		private static IMediaElem GetNewAnnounce(int sequence_number)
		{
			IMediaElem announce = SolrovanEnvironment.MdbEngineImpl.CreateNewMediaElem();
			announce.PhonoType = PhonoTypes.PTYPE_PLACEHOLDER;
			announce.Type = MediaType.MT_RECORDED_MATERIAL;
			announce.Name = String.Format(Properties.Resources.AnnounceText, sequence_number);

			if (SolrovanEnvironment.MdbEngineImpl.EditMediaElemProp(0, announce))
				return announce;

			return null;
		}

		/// <summary>
		/// The insert is wrapped in BeginEdit and EndEdit. If BeginEdit fails, a message is shown
		/// and the block is left unchanged.
		/// </summary>
		private static void InsertAnnounce(IMediaElem new_announce, uint position, IScheduleBlockEditable schedule_block_editable)
		{
			// Сообщаем редактируемому блоку о начале его редактирования.
			if (!schedule_block_editable.BeginEdit(new FileEditInfo() { Operation = "Add announce", Reason = "Manual" }))
			{
				MessageBox.Show(@"Произошла ошибка при добавлении анонса. Попробуйте еще раз.", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				return;
			}
			schedule_block_editable.InsertElement(new_announce, position, 0u);
			schedule_block_editable.EndEdit();
		}

		private static ISchedule GetSchedule(object target)
		{
			var iMediaScheduleContext = (IMediaScheduleContext)target;
			return iMediaScheduleContext.ContextSchedule;
		}

		private static IScheduleBlock GetBlock(object target)
		{
			var iMediaScheduleContext = (IMediaScheduleContext)target;
			return iMediaScheduleContext.ContextBlock;
		}
	}

	/// <summary>
	/// Exports a schedule's placeholder recorded-material elements to an .xls file through Excel
	/// automation, starting from a template copy.
	/// </summary>
	internal class OpenComposerXlsExportAction : ActionWithDescription
	{
		/// <summary>
		/// Settings node that maps a schedule folder name to the directory last used for its
		/// export.
		/// </summary>
		private readonly IValueContainer _valueContainer;

		public OpenComposerXlsExportAction(IValueContainer value_container)
			: base("OpenComposerXlsExportAction",
					Properties.Resources.ExportToComposer,
					Properties.Resources.DescExportToComposer)
		{
			_valueContainer = value_container;
		}

		/// <summary>
		/// Requires both a schedule and a schedule folder; Do itself does not repeat this check.
		/// </summary>
		public override bool CanDo(object target, object arguments)
		{
			return target is IMediaScheduleContext
				&& ((IMediaScheduleContext)target).ContextSchedule != null
				&& ((IMediaScheduleContext)target).ContextScheduleFolder != null;
		}

		public override void Do(object target, object arguments)
		{
			try
			{
				// The template lives under a fixed name in the temp directory and is reused on
				// later runs.
				string temp_template_path = Path.Combine(Path.GetTempPath(), "ComposerTemplate.xls");
				PrepareTemplate(temp_template_path); // Обеспечиваем наличие шаблона 

				// Получаем сетку, для которой вызвано действие, и расписание, которое в ней выделено
				IScheduleFolder folder = GetScheduleFolder(target);
				using (ISchedule schedule = GetSchedule(target))
				{
					// Выбираем, куда будет сохранен экспортируемый файл
					object initial_dir = _valueContainer.GetValue(folder.Name);
					// When no directory is stored, the dialog starts with an empty initial
					// directory.
					string full_filename = (initial_dir == null ? string.Empty : initial_dir.ToString());
					// Имя файла по дате пл, расширение xls
					full_filename = SelectPath(full_filename, schedule.Date.ToString("yyyyMMdd"));

					// A cancelled dialog returns an empty string, which ends the export before
					// Excel is started.
					if (String.IsNullOrEmpty(full_filename)) return;

					// Открываем приложение MS Excel
					Microsoft.Office.Interop.Excel.Application excel_app = new Microsoft.Office.Interop.Excel.Application()
					{
						Visible = false,
						SheetsInNewWorkbook = 1,
						DisplayAlerts = false
					};

					// Each COM object gets its own variable so that it can be released explicitly
					// after saving.
					Workbooks excel_workbooks = excel_app.Workbooks;
					Workbook workbook = excel_workbooks.Open(temp_template_path);
					Sheets excel_sheets = workbook.Sheets;
					Worksheet excel_worksheet = excel_sheets[1];

					Range excel_cells = excel_worksheet.Cells;

					// Теперь, после того как мы нашли ячейки, заполняем их
					excel_cells[1, 1] = "РАСПИСАНИЕ ЗА ПЕРИОД";
					excel_cells[3, 1] = folder.Name;
					excel_cells[4, 1] = schedule.Date;

					// Ставим для поля Date формат ячейки
					Range date_range = excel_cells[4, 1];
					// Sets the display format of the date cell to day/month/year.
					date_range.NumberFormat = @" DD\/MM\/YYYY";
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(date_range);
					date_range = null;

					// Сетка вывода элементов
					int row = 5;
					// Starting at row 5, each matching element gets one row, in block order and
					// then element order.
					foreach (IScheduleBlock block in schedule.Blocks)
					{
						foreach (IMediaElem elem in block.Elements)
						{
							if (elem.PhonoType == PhonoTypes.PTYPE_PLACEHOLDER && elem.Type == MediaType.MT_RECORDED_MATERIAL)
							{
								Range temp_range = excel_cells[row, 2]; //B
								// StartTime is taken as milliseconds and added to a fixed base
								// DateTime to give the time written to column B.
								temp_range.Value2 = new DateTime(1999, 11, 30) + TimeSpan.FromMilliseconds(elem.StartTime);
								System.Runtime.InteropServices.Marshal.FinalReleaseComObject(temp_range);
								temp_range = null;

								excel_cells[row, 3] = elem.Name; //С                                                            
								// Column D always receives 1.
								excel_cells[row, 4] = 1; //D

								// PlanSize is milliseconds shown as hh:mm:ss. ts.Hours drops whole
								// days, so 90,061,000 ms (1 day 1 h 1 min 1 s) shows as 01:01:01.
								TimeSpan ts = TimeSpan.FromMilliseconds(elem.PlanSize);
								excel_cells[row, 5] = String.Format(" {0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds); //E

								row++;
							}
						}
					}

					// Saves in the xlExcel8 format, which matches the .xls filter of the save
					// dialog.
					workbook.SaveAs(full_filename, XlFileFormat.xlExcel8, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, XlSaveAsAccessMode.xlNoChange, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
					workbook.Close();
					excel_app.Quit();
					excel_workbooks.Close();

					// Every COM reference taken above is released explicitly, and GC.Collect then
					// runs a collection.
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excel_cells);
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excel_worksheet);
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(workbook);
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excel_sheets);
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excel_workbooks);
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(excel_app);

					// обнуляем ссылки
					excel_cells = null;
					excel_sheets = null;
					excel_worksheet = null;
					excel_workbooks = null;
					excel_app = null;
					workbook = null;

					GC.Collect();

					// The directory is stored only after the save has succeeded, under the folder
					// name.
					_valueContainer.SetValue(folder.Name, Path.GetDirectoryName(full_filename));
				}
			}
			catch(Exception ex)
			{
				// Any failure shows a message to the user and is also written to the debug log.
				MessageBox.Show(@"Произошла ошибка при экспорте в компоновщик. Попробуйте еще раз.", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				DebugLog.DoDbgLog("MAIN", "OpenComposerXlsExportAction", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
		}

		/// <summary>
		/// Writes the embedded template only when no file exists at the path; a file already there
		/// is used unchanged.
		/// </summary>
		private void PrepareTemplate(string template_path)
		{
			if (File.Exists(template_path))
				return;

			File.WriteAllBytes(template_path, Properties.Resources.ComposerTemplate);
		}

		/// <summary>
		/// Returns the chosen file path, or an empty string when the dialog is not confirmed with
		/// OK.
		/// </summary>
		private string SelectPath(string initial_path, string initial_file_name)
		{
			SaveFileDialog fb_exportToComposer = new SaveFileDialog()
			{
				Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*",
				InitialDirectory = initial_path,
				FileName = initial_file_name
			};
			if (fb_exportToComposer.ShowDialog() == DialogResult.OK)
			{
				return fb_exportToComposer.FileName;
			}
			return String.Empty;
		}

		private static ISchedule GetSchedule(object target)
		{
			var iMediaScheduleContext = (IMediaScheduleContext)target;
			return iMediaScheduleContext.ContextSchedule;
		}

		private static IScheduleFolder GetScheduleFolder(object target)
		{
			var iMediaScheduleContext = (IMediaScheduleContext)target;
			return iMediaScheduleContext.ContextScheduleFolder;
		}
	}

	/// <summary>
	/// Menu command that wraps an action and shows that action's title as its display name.
	/// </summary>
	internal class OpenAnnounceComposerIntegrationUiCommand : UICommand
	{
		private readonly IAction _action;
		public IAction Action { get { return _action; } }

		public OpenAnnounceComposerIntegrationUiCommand(IAction action, string group) 
			:base(group)
		{
			_action = action;
		}

		public override string GetDisplayNameForActionTarget(object target, object arguments)
		{
			return Action.Info.Title;
		}
	}
	
	/// <summary>
	/// Registered for both the schedule and the media database item context menus.
	/// </summary>
	[Extender("Schedule.ItemContextMenu")]
	[Extender("Mdb.ItemContextMenu")]
	public class AnnounceComposerIntegrationMenu : D3API.Common.Plugin.BasePlugin, IUICommandExtender, IActionExtender
	{
		/// <summary>
		/// Static, so every instance of the plugin shares the list built on the first call,
		/// including the settings node taken from the Site of the instance that built it.
		/// </summary>
		private static List<IAction> _actions;

		public IEnumerable<IAction> GetActionsFor(object any_object)
		{
			// Returns the same two actions whatever object is passed in.
			return _actions ?? (_actions = new List<IAction>
			                                                             {
			                                                             	new OpenAddAnnounceAction(),
			                                                             	new OpenComposerXlsExportAction(((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.PluginPersonal))
			                                                             });
		}

		public IUICommand GetUICommandForAction(IAction action)
		{
			// Only this plugin's two actions get a command, with a null group; any other action
			// gets null.
			if (action is OpenComposerXlsExportAction || action is OpenAddAnnounceAction)
			{
				return new OpenAnnounceComposerIntegrationUiCommand(action, null);
			}
			return null;
		}
	}
}
