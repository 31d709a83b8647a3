/*
 * Edits one media plan in a form. The constructor checks its arguments, stores the plan and the
 * controlling component, and records the status the plan was loaded in; InitForm then fills the
 * controls from the plan and builds the planning grid's context menu from the configured shortcuts
 * plus copy and paste entries. It also takes an edit lock and starts a 50 ms UI timer. The form
 * becomes read-only when the plan's status is configured as read-only, when the lock cannot be
 * taken, when a later lock error arrives, or when view-only mode was requested. Metadata changes
 * on the spot list rerun the content check, and copying hands the sorted selected cells to a
 * shared buffer.
 */
#region Using Directives

using Solrovan.Sys;
using D23API.Broadcasts.Models;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using storm.controls;
using storm.controls.planningGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace MediaPlanner.Forms
{
	public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
	{
		#region Fields
		
		private const string SettingsPath = "MediaPlanMainForm";
		private MediaGridView mediaGridView;
		private DecrementTrailers decrementTrailes;
		///<summary>
		///Коллекция роликов рекламной кампании
		///</summary>
		private BindingSet<Phonogram> phonograms;

		///<summary>
		/// Компонент, который отображает форму
		///</summary>
		private MediaPlannerControl component;

		///<summary>
		/// РК, который редактируется
		///</summary>
		private MediaPlan mediaPlan;

		///<summary>
		///Статус, в котором был загружен РК
		///</summary>
		private MediaPlanStatus initialStatus;

		///<summary>
		///Актуальный статус РК
		///</summary>
		private MediaPlanStatus currentStatus;

		///<summary>
		/// Настройки отображения РК.
		///</summary>
		private GridSettings gridSettings;

		private ArrangeLostPhonogramsForm phonogramArrangeForm;
		/// <summary>The plan's tariffication, one per schedule of the plan.</summary>
		private TarifficationBySchedules tariffication;
		/// <summary>Whether the plan's tariff scale holds any values (prices are worked out only then).</summary>
		private bool TariffScaleValuesContains;
		/// <summary>The number of bonus spots when the plan was loaded.</summary>
		private int OldBonusedSpotsCount;
		/// <summary>Set while the block type check boxes are being filled, so their handlers do nothing.</summary>
		private bool _ignoreBlockTypeCheckBoxes;
		private bool objectsDisposed;
		private System.Windows.Forms.ToolStripMenuItem CopySpots;
		private System.Windows.Forms.ToolStripMenuItem PasteWithAppend;
		private System.Windows.Forms.ToolStripMenuItem PasteWithRewrite;
		///<summary>
		///Объект, блокирующий изменение РК другими пользователями, пока
		///он открыт этим.
		///</summary>
		private LockEditor lockEditor;

		///<summary>
		///Объект, который проверяет соответствие контента и рекламных блоков
		///</summary>
		private ContentChecker contentChecker;

		///<summary>
		///Таймер. С ним функция обновления интерфейса не выполняется слишком часто.
		///</summary>
		private Timer updateUITimer = new Timer();

		///<summary>
		///Обработчики событий
		///</summary>
		private UpdateUIEvents uiEvents = new UpdateUIEvents();
		private CellLocation SelectionStart = CellLocation.Empty;

		/// <summary>
		/// Флаг, хранящий режим просмотра или редактирования заявки
		/// </summary>
		private bool viewonlyFlag;

		private bool IsMediaPlanLoading;

		///<summary>
		/// Состояние формы
		///</summary>
		private FormState formState;

		///<summary>
		/// Словарь кнопок, отвечающих за смену статусов
		///</summary>
		private readonly Dictionary<MediaPlanStatus, IProgressButton> statusButtons = new Dictionary<MediaPlanStatus, IProgressButton>();
		/// <summary>
		/// Added to the grid context menu after all shortcut-built items and before the copy and
		/// paste entries.
		/// </summary>
		private ToolStripMenuItem DiscountMenuItem = new ToolStripMenuItem("Спотовые скидки");
		/// <summary>
		/// тултип формы заявки
		/// </summary>
		private readonly ToolTip CommentTooltip = new ToolTip();

		/// <summary>
		/// Id пользовательских шорткатов.
		/// </summary>
		private readonly Guid ShortcutId = Guid.NewGuid();
		private DateTime _defaultMediaplanPeriaodBeginDate;
		private DateTime _defaultMediaplanPeriaodEndDate;

		#endregion

		#region Constructor

		///<summary>
		/// Конструктор класса по умолчанию
		///</summary>
		///<param name="control"> Компонент, который управляет формой</param>
		///<param name="media_plan">Обрабатываемый РК</param>
		///<param name="viewonly">В форме ли только просмотр</param>
		public MediaPlanForm(MediaPlannerControl control, MediaPlan media_plan, bool viewonly)
		{
			InitializeComponent();

			if (control == null)
			{
				throw new ArgumentNullException("component");
			}

			if (media_plan == null)
			{
				throw new ArgumentNullException("mediaPlan");
			}

			mediaPlan = media_plan;
			component = control;
			// The form follows later changes to the component's settings through Settings_Changed.
			component.Settings.Changed += new EventHandler(this.Settings_Changed);

			initialStatus = mediaPlan.Status;

			// Under the simplified state check, Approved and Reserved are recorded as ToAir, but
			// only in initialStatus. For example, a Reserved plan gets initialStatus ToAir, while
			// InitForm still sets currentStatus to Reserved.
			if (component.Settings.SimplifiedMediaPlanStateCheck)
			{
				if (initialStatus == MediaPlanStatus.Approved || initialStatus == MediaPlanStatus.Reserved)
				{
					initialStatus = MediaPlanStatus.ToAir;
				}
			}
			InitForm(viewonly);

			// Registered after InitForm, so UpdateCost is not yet in uiEvents while the form is
			// being filled.
			uiEvents.RegisterFunction(UiEvents.UpdateCost, UpdateCost);
		}

		#endregion

		#region Properties

		///<summary>
		/// Закрыта ли форма
		///</summary>
		public bool IsFormClosed
		{
			get { return formState == FormState.Closed; }
		}

		#endregion

		#region Methods

		private void InitForm(bool viewonly)
		{
			// Any metadata change on the spot binding reruns the content check through CheckSpots.
			trailersSource.CurrencyManager.MetaDataChanged += new EventHandler(TrailersSource_MetaDataChanged);
			CreateTariffication();
			// A plan without a creator is given the current user as its creator.
			if (mediaPlan.UserCreator == null)
				mediaPlan.UserCreator = component.GetCurrentUser();

			FillLocalizeVersionTypes();
			RefreshGridColors();
			RefreshCovenantee();
			beginPeriodPicker.Value = mediaPlan.BeginDate;
			endPeriodPicker.Value = mediaPlan.EndDate;
			// The BindingSet wraps the plan's own Phonograms collection and becomes the data
			// source of trailersSource below.
			phonograms = new BindingSet<Phonogram>(mediaPlan.Phonograms);
			planningGrid.TrailerIndex = -1;
			planningGrid.UpdateGridSize(component.Settings.HorizontalGridScaleValue);
			trailersSource.DataSource = phonograms;
			// A generated name is used only for a plan whose Id is -1 while auto-generation is on.
			// The text box stays disabled whenever auto-generation is on, even for saved plans.
			mediaplanNameTextBox.Text = component.Settings.MediaplanNameAutoGenerate && mediaPlan.Id == -1 ? component.DataAccessor.GetNextMediaplanName() : mediaPlan.Name;
			mediaplanNameTextBox.Enabled = !component.Settings.MediaplanNameAutoGenerate;
			// Enabled by permission here, but SetReadOnlyState(true) later disables it regardless
			// of the permission.
			bonusCheckBox.Enabled = component.CheckPermission(RIGHTS.ACC_MP_BONUS_SPOT_PERMISSION, true);
			commentEdit.Text = mediaPlan.Description;
			commentEdit.ReadOnly = true;
			CommentTooltip.SetToolTip(commentEdit, mediaPlan.Description);

			FillLocalizePaymentWay();
			// Selects the first payment type whose Name equals the plan's payment name. If the
			// plan has no payment, or no name matches, the selection is left as data binding set
			// it.
			for (int i = 0; i < paymentWay.Items.Count; ++i)
			{
				PaymentType type = (PaymentType)paymentWay.Items[i];
				if (mediaPlan.Payment != null
					&& type.Name == mediaPlan.Payment.Name)
				{
					paymentWay.SelectedIndex = i;
					break;
				}
			}

			// Unlike initialStatus, this is the plan's raw status without the simplified-check
			// mapping.
			this.currentStatus = mediaPlan.Status;

			InitStatuses();
			InitScrollBar();
			ApplyNewStatus();

			// Existing items are cleared so the menu holds only the entries built below.
			planningGrid.ContextMenu.Items.Clear();
			var shortCuts = new List<MpShortcut>(component.Settings.ShortCuts.ToArray());

			foreach (var bind in shortCuts)
			{
				// A delimiter entry adds a separator and then still gets its own menu item.
				if (bind.ShortCutType == ShortCutType.DelimiterLine)
				{
					planningGrid.ContextMenu.Items.Add(new ToolStripSeparator());
				}
				var menuItem = new ToolStripMenuItem(bind.Description);
				menuItem.Name = bind.ShortCutType.ToString();
				menuItem.ShortcutKeyDisplayString = bind.ShortCut;
				// The Tag holds a copy stamped with this form's ShortcutId, so the settings entry
				// itself is left unchanged.
				MpShortcut copy = bind.CreateCopy();
				copy.ShortCutObjectId = ShortcutId;
				menuItem.Tag = copy;
				menuItem.Click += new EventHandler(this.CallEvent);
				// Relies on enum order: types from MoveToFirst to MoveToThird inclusive go into
				// the "Position" submenu, and all others go at top level.
				if (bind.ShortCutType < ShortCutType.MoveToFirst || bind.ShortCutType > ShortCutType.MoveToThird)
				{
					planningGrid.ContextMenu.Items.Add(menuItem);
				}
				else
				{
					// Позиционирование ролика
					const string boundKey = "Position";
					// The string indexer returns null when no item has that name, so the submenu
					// is created once, at the position of the first positioning shortcut.
					var topElement = (ToolStripMenuItem)planningGrid.ContextMenu.Items[boundKey];
					if (topElement == null)
					{
						topElement = new ToolStripMenuItem(Resources.Str_SpotPositioning);
						topElement.Name = boundKey;
						planningGrid.ContextMenu.Items.Add(topElement);
					}
					topElement.DropDownItems.Add(menuItem);
				}
			}

			planningGrid.ContextMenu.Items.Add(DiscountMenuItem);
			planningGrid.ContextMenu.Items.Add(new ToolStripSeparator());

			// Копирование..
			CopySpots = new ToolStripMenuItem(Resources.Str_Context_CopySpots);
			// The display string only shows the key text in the menu; it does not bind the keys.
			CopySpots.ShortcutKeyDisplayString = "Ctrl + C, Ctrl + Insert";
			CopySpots.Click += new EventHandler(this.CopySpots_Click);
			planningGrid.ContextMenu.Items.Add(CopySpots);
			// Вставить
			ToolStripMenuItem PasteSpots = new ToolStripMenuItem(Resources.Str_Context_PasteSpots);
			// С дополнением
			PasteWithAppend = new ToolStripMenuItem(Resources.Str_Context_PasteSpotsWithAppend);
			// Append has no shortcut text, while rewrite shows Ctrl + V and Shift + Insert.
			PasteWithAppend.Click += new EventHandler(this.PasteWithAppend_Click);
			// С заменой
			PasteWithRewrite = new ToolStripMenuItem(Resources.Str_Context_PasteSpotsWithRewrite);
			PasteWithRewrite.ShortcutKeyDisplayString = "Ctrl + V, Shift + Insert";
			PasteWithRewrite.Click += new EventHandler(this.PasteWithRewrite_Click);

			PasteSpots.Name = "Paste";
			PasteSpots.DropDownItems.AddRange(new ToolStripItem[] { PasteWithRewrite, PasteWithAppend });

			planningGrid.ContextMenu.Items.Add(PasteSpots);

			// The lock key is the plan name and Id joined by an underscore, for example "Plan_42".
			lockEditor = new LockEditor(component, string.Format("{0}_{1}", mediaPlan.Name, mediaPlan.Id));
			lockEditor.OnError += new EventHandler(this.lockEditor_OnError);

			// The status's read-only flag from settings wins over everything else and forces
			// view-only mode.
			if (!component.Settings.MediaPlanReadOnlyStatuses[MediaPlan.Status])
			{
				// Если РК сохранен, то запрашивается блокировка на его
				// редактирование
				if (!MediaPlan.IsNew() && !lockEditor.Lock())
				{
					viewonly = true;
				}
				viewonlyFlag = viewonly;

				if (viewonly)
				{
					this.SetReadOnlyState(true);
				}

				// Switching into edit mode is offered only when the form opened view-only.
				SetEditModeButton.Enabled = viewonly;
			}
			else // При установленной настройке в конфиге РК открывается только для просмотра
			{
				// The chained assignment sets the button's Enabled, viewonlyFlag and the local
				// viewonly all to true.
				SetEditModeButton.Enabled = viewonlyFlag = viewonly = true;
				this.SetReadOnlyState(true);
			}

			// Timer ticks come every 50 ms for the form's lifetime once started here.
			updateUITimer.Interval = 50;
			updateUITimer.Tick += new EventHandler(updateUITimer_Tick);
			updateUITimer.Start();
			this.RegisterShortcutEvents(component);

			// Блокировка кнопки SaveChanges при открытие заявки
			this.SetApplyButtonState(false);

			// The first entry is empty with Color.Empty, ahead of the four in-block position
			// colors.
			PositionLinkColorComboBox.AddColor("", Color.Empty, null);
			PositionLinkColorComboBox.AddColor(Properties.Resources.Str_FirstInBlockEx,
										component.Settings.FirstInBlockCellColor, null);
			PositionLinkColorComboBox.AddColor(Properties.Resources.Str_SecondInBlockEx,
										component.Settings.SecondInBlockCellColor, null);
			PositionLinkColorComboBox.AddColor(Properties.Resources.Str_ThirdInBlockEx,
										component.Settings.ThirdInBlockkCellColor, null);
			PositionLinkColorComboBox.AddColor(Properties.Resources.Str_LastInBlockEx,
										component.Settings.LastInBlockCellColor, null);

			PositionLinkColorComboBox.OnValueChanged += new EventHandler(this.OnComboBoxColorSelectedValueChanged);

			FillPayersList();
			// A payer is preselected only when the plan has an organization.
			if (mediaPlan.Organization != null)
				payersList.SelectedItem = mediaPlan.Organization;
			InitViewInterval();
			InitBroadCasts();
		}

		private void TrailersSource_MetaDataChanged(object sender, EventArgs e)
		{
			CheckSpots();
		}

		private void CheckSpots()
		{
			// The checker is created on first use and then reused for every later check.
			if (contentChecker == null)
			{
				contentChecker = new ContentChecker(trailersGrid, uiEvents);
			}
			// A new list is passed, so later edits to the BindingSet do not change the list being
			// checked.
			contentChecker.StartCheck(new List<Phonogram>(phonograms));
		}

		private void FillLocalizeVersionTypes()
		{
			showVersions.Items.Add(Resources.Str_ManagerVersion);
			showVersions.Items.Add(Resources.Str_TrafficManagerVersion);
			showVersions.Items.Add(Resources.Str_BothVersion);
			// The first version type is selected by default.
			showVersions.SelectedIndex = 0;
		}

		private void FillLocalizePaymentWay()
		{
			paymentWay.DisplayMember = "Name";
			paymentWay.ValueMember = "Id";
			// The data accessor may return null; sorting by name happens only for a non-null list,
			// and a null becomes the data source as is.
			List<PaymentType> paymentTypes = component.DataAccessor.GetPaymentTypes();
			if (paymentTypes != null)
				paymentTypes = paymentTypes.OrderBy(x => x.Name).ToList();
			paymentWay.DataSource = paymentTypes;
		}

		private void SetReadOnlyState(bool readOnly)
		{
			this.schedulesComboBox.Enabled = !readOnly;

			this.mediaplanNameTextBox.Enabled = !readOnly;
			this.changeTariffScaleButton.Enabled = !readOnly;
			this.discountsGrid.ReadOnly = readOnly;
			this.progressControl.Enabled = !readOnly;
			this.bonusCheckBox.Enabled = !readOnly;
			this.okButton.Enabled = !readOnly;
			// Apply is disabled in both modes; it is not tied to readOnly.
			this.applyButton.Enabled = false;
			this.trailersToolStrip.Enabled = !readOnly;
			this.trailersGrid.ReadOnly = readOnly;
			this.paymentWay.Enabled = !readOnly;
			this.payersList.Enabled = !readOnly;

			this.planningGrid.ReadOnly = readOnly;
			this.editCommentMediaPlanMenuItem.Enabled = !readOnly;
			this.arrangePhonogramsMenuItem.Enabled = !readOnly;
			this.verticalViewGrid.ReadOnlyState = readOnly;
		}

		/// <summary>
		/// On a lock error the form drops to view-only mode and releases its lock.
		/// </summary>
		void lockEditor_OnError(Object sender, EventArgs e)
		{
			viewonlyFlag = true;
			this.SetReadOnlyState(true);
			lockEditor.Unlock();
		}

		private void SpotsCopy()
		{
			// Without an active cell nothing is copied and the buffer is left unchanged.
			if (planningGrid.ActiveCell == CellLocation.Empty)
				return;

			// Выборка ячеек
			List<CellLocationTwice> selectedCells = new List<CellLocationTwice>();
			foreach (CellLocation cell in this.GetSelectionOrActiveCells())
			{
				// Each selected cell is paired with its location translated through the grid's
				// column and row mappings.
				int gridColumn = planningGrid.ColumnMapping[cell.Column];
				int gridRow = planningGrid.RowMapping[cell.Row];
				selectedCells.Add(new CellLocationTwice(cell, new CellLocation(gridRow, gridColumn)));
			}
			// Сортировка
			selectedCells.Sort(
				new Comparison<CellLocationTwice>(
				(cell1, cell2) =>
				{
					// Sorts by mapped column, then mapped row. For example, cells (row 5, col 2),
					// (row 1, col 3) and (row 3, col 2) come out as (3,2), (5,2), (1,3).
					if (cell1.mappingLocation.Column != cell2.mappingLocation.Column)
						return cell1.mappingLocation.Column.CompareTo(cell2.mappingLocation.Column);
					else
						return cell1.mappingLocation.Row.CompareTo(cell2.mappingLocation.Row);
				}));

			// Копирование ячеек
			GridBlocksBuffer.CopyCells(mediaGridView, selectedCells);
		}

		#endregion
	}
}
