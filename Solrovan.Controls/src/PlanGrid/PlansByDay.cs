/*
 * Hosts a menu bar over a tab control in which each tab page holds one PlanDay. A page is either a
 * day type or a day of the month, keyed and ordered by its DayID. Adding a day builds a PlanDay,
 * inserts its page, copies the shared view settings into it, wires its events back to this control
 * and fills it with lines from LinesNames. Zoom, step, row height, splitter positions and scroll
 * position are held here and pushed to every page, so all days look alike. A copy buffer holds
 * either a whole plan or one line, and a paste applies it to the selected day. Plan and interval
 * events are forwarded to the host through this control's own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid
{
	/// <summary>
	/// Every tab page's Tag holds its PlanDay, and most methods below cast Tag straight to PlanDay,
	/// so a page must never be added to tabDays any other way than through AppendDayPlan.
	/// </summary>
	public class PlansByDay : UserControl
	{

		/// <summary>
		/// Carries the PlanDay involved when DayAdded or DayRemoved is raised.
		/// </summary>
		public class DayEventArgs : EventArgs
		{
			public PlanDay DayControl = null;

			public DayEventArgs(PlanDay day_control)
			{
				this.DayControl = day_control;
			}
		}
		public delegate void DayEventHandler(object sender, DayEventArgs e);

		public event DayEventHandler DayAdded;

		public event DayEventHandler DayRemoved;

		public event PlanGridLine.PeriodEventHandler IntervalAdding;

		public event PlanGridLine.PeriodEventHandler IntervalRemoving;

		public event PlanGridLine.PeriodChangeEventHandler IntervalChanging;

		public event PlanGridLine.SetIntervalEventHandler SetIntervalOperation;

		public event PlanGridLine.AddIntervalEventHandler AddIntervalOperation;

		public event PlanGridLine.DragStateEventHandler DragState;


		/// <summary>
		/// Compares two intervals; the stored method is handed to every line built in
		/// ResetLinesToPlan.
		/// </summary>
		public delegate bool EqualIntervalToTag(LineIntervalData left, LineIntervalData right);

		/// <summary>
		/// Must be assigned before any day is added, because ResetLinesToPlan throws when it is
		/// null.
		/// </summary>
		public EqualIntervalToTag EqualIntervalToTagMethod = null;


		/// <summary>
		/// Line definitions, keyed by name, that ResetLinesToPlan turns into lines of each new day;
		/// changing it later does not rebuild pages already shown.
		/// </summary>
		private Dictionary<string, LineTypeData> _LinesNames = null;
		private AxisData[] _LineAxis = null;
		/// <summary>
		/// Shared view settings, copied into each PlanDay when its page is appended and pushed
		/// again to all pages when they change.
		/// </summary>
		private int _RowHeigth = 29;
		private TimeSpan _Step = new TimeSpan(0, 0, 1);
		private int _Zoom = 24;
		private int _Splitter = 80;
		private int _EditorsSplitter = 200;
		/// <summary>
		/// Set by BeginUpdate and Clear, and checked by Days_Click so that menu changes made from
		/// code do not add days.
		/// </summary>
		private bool _IsUpdating = false;
        /// <summary>
        /// Last scroll position reported by any plan; it is applied to a day when its tab becomes
        /// selected.
        /// </summary>
        private Point scrollPlanePositions = new Point(0, 0);
		/// <summary>
		/// Copy buffer. Every path that sets one of these two fields to an object clears the other,
		/// so at most one is set at a time.
		/// </summary>
		private PlanDay ToCopyPlan = null;
		private PlanGridLine ToCopyLine = null;

        private IDrawInterval _DrawIntervalObject = null;
		#region Init

		private System.ComponentModel.IContainer components=null;

		public PlansByDay()
		{
			InitializeComponent();

			// Day-type menu items are built from the enum, leaving out the types that cannot be
			// picked from the menu.
			Array values = Enum.GetValues(typeof(DayType));
			mnuDays.Text = Localization.Getting.EO("Days", "День");
			mnuDayOfTheMonth.Text = Localization.Getting.EO("By day of the month...", "По дню месяца...");

			mnuView.Text = Localization.Getting.EO("View", "Вид");
			mnuViewStep.Text = Localization.Getting.EO("Step", "Шаг");
			mnuViewZoom.Text = Localization.Getting.EO("Zoom", "Масштаб");
			mnuViewTreeEditor.Text = Localization.Getting.EO("Tree editor", "Древовидный редактор");
			mnuViewVisualEditor.Text = Localization.Getting.EO("Visual editor", "Визуальный редактор"); 

			mnuSettings.Text = Localization.Getting.EO("Settings", "Настройки");
			mnuSettingsRowHeight.Text = Localization.Getting.EO("RowHeight...", "Высота строки...");

			cmnuDayTabCopy.Text = Localization.Getting.EO("Copy all", "Копировать все");
			cmnuDayTabLineCopy.Text = Localization.Getting.EO("Copy line", "Копировать строку");
			cmnuDayTabPast.Text = Localization.Getting.EO("Past", "Вставить");

			ToolStripMenuItem menu = null;
			string day_name = null;
			foreach (DayType day_type in values)
			{
				if (day_type != DayType.Other && 
					day_type != DayType.Preview &&
					day_type != DayType.ToSavingTime25H &&
					day_type != DayType.ToWinterTime23H ) 
				{
					day_name = GetEnumDayTypeDescription(day_type);
					menu = new ToolStripMenuItem(day_name);
					// Each item is inserted at the index equal to its enum value, ahead of the
					// separator and the day-of-month item. Clear, AppendDayPlan and RemoveDayPlan
					// later read mnuDays.DropDownItems by that same number, so the position of
					// each item must match its value.
					mnuDays.DropDownItems.Insert((short)day_type, menu);
					menu.Tag = day_type;
					menu.Click += new EventHandler(Days_Click);
				}
			}

			ToolStripMenuItem ToolStripMenuItem = null;
			// The order of these labels must match the cases of GetStepValue, because each item's
			// Tag comes from GetStepValue at its index; for example, the third label, "5 minutes",
			// gets index 2 and so a five-minute TimeSpan.
			string[] steps = { 	Localization.Getting.EO("1 second", "1 секунда"),
								 Localization.Getting.EO("1 minute", "1 минута"),
								 Localization.Getting.EO("5 minutes", "5 минут"),
								 Localization.Getting.EO("10 minutes", "10 минут"),
								 Localization.Getting.EO("15 minutes", "15 минут"),
							     Localization.Getting.EO("20 minutes", "20 минут"),
								 Localization.Getting.EO("30 minutes", "30 минут"),
								 Localization.Getting.EO("1 hour", "1 час")
							   };

			// Each zoom item's Tag holds its hour count as an int, which the Zoom setter and
			// ResetZoom compare against and cast.
			this.mnu24.Text = Localization.Getting.EO("24 hour", "24 часа");
			this.mnu24.Tag = 24;
			this.mnu12.Text = Localization.Getting.EO("12 hour", "12 часов");
			this.mnu12.Tag = 12;
			this.mnu8.Text = Localization.Getting.EO("8 hour", "8 часов");
			this.mnu8.Tag = 8;
			this.mnu6.Text = Localization.Getting.EO("6 hour", "6 часов");
			this.mnu6.Tag = 6;
			this.mnu4.Text = Localization.Getting.EO("4 hour", "4 часа");
			this.mnu4.Tag = 4;
			this.mnu3.Text = Localization.Getting.EO("3 hour", "3 часа");
			this.mnu3.Tag = 3;
			this.mnu2.Text = Localization.Getting.EO("2 hour", "2 часа");
			this.mnu2.Tag = 2;
			this.mnu1.Text = Localization.Getting.EO("1 hour", "1 час");
			this.mnu1.Tag = 1;

			// The first step item (one second) starts checked, matching the initial _Step value.
			int index = 0;
			foreach (string step in steps)
			{
				ToolStripMenuItem = (ToolStripMenuItem) mnuViewStep.DropDownItems.Add(step);
				if (index == 0)
				{
					ToolStripMenuItem.CheckState = CheckState.Checked;
				}
				ToolStripMenuItem.CheckOnClick = true;
				ToolStripMenuItem.CheckedChanged += new EventHandler(StepCheckedChanged);
				ToolStripMenuItem.Tag = GetStepValue(index++);
			}
			// No page exists yet, so this pass over the pages has nothing to update.
			ResetSplitter(null);
		}

		/// <summary>
		/// Maps a step-menu position to its time step; any index outside 0..7 falls back to one
		/// second.
		/// </summary>
		public static TimeSpan GetStepValue(int index)
		{
			switch (index)
			{
				case 0:
					return new TimeSpan(0, 0, 1);
				case 1:
					return new TimeSpan(0, 1, 0);
				case 2:
					return new TimeSpan(0, 5, 0);
				case 3:
					return new TimeSpan(0, 10, 0);
				case 4:
					return new TimeSpan(0, 15, 0);
				case 5:
					return new TimeSpan(0, 20, 0);
				case 6:
					return new TimeSpan(0, 30, 0);
				case 7:
					return new TimeSpan(1, 0, 0);
				default:
					return new TimeSpan(0, 0, 1);
			}
		}

		protected MenuStrip mnuMain;
		private TabControl tabDays;
		private ToolStripMenuItem mnuDays;
		private ToolStripSeparator mnuSeparator1;
		private ToolStripMenuItem mnuDayOfTheMonth;
		private ToolStripMenuItem mnuView;
		private ToolStripMenuItem mnuViewZoom;
		private ToolStripMenuItem mnuViewStep;
		private ContextMenuStrip cmnuDayTab;
		private ToolStripMenuItem cmnuDayTabRemove;
		private ToolStripMenuItem cmnuDayTabCopy;
		private ToolStripMenuItem cmnuDayTabPast;
		private ToolStripMenuItem mnu24;
		private ToolStripMenuItem mnu12;
		private ToolStripMenuItem mnu8;
		private ToolStripMenuItem mnu6;
		private ToolStripMenuItem mnu4;
		private ToolStripMenuItem mnu3;
		private ToolStripMenuItem mnu2;
		private ToolStripMenuItem mnu1;
		private Panel panPages;
		private ToolStripMenuItem mnuSettings;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem mnuViewTreeEditor;
		private ToolStripMenuItem mnuViewVisualEditor;
		private ToolStripMenuItem mnuSettingsRowHeight;
		private ToolStripMenuItem cmnuDayTabLineCopy;

		/// <summary>
		/// Returns the tab caption for a plan: the day-type text, or for DayType.Other the day and
		/// month formatted as "dd, MMMM", such as "05, March" for day 5, month 3, with the month
		/// name in the current culture. Returns null when day and month do not form a valid date,
		/// which AppendDayPlan treats as a rejected day.
		/// </summary>
		static public string GetPlanDayName(PlanDay plan)
		{
			string day_name = null;
			if (plan.Type != DayType.Other)
			{
				day_name = PlansByDay.GetEnumDayTypeDescription(plan.Type);
			}
			else
			{
				try
				{
					// Year 2000 is a leap year, so 29 February is accepted; an impossible date
					// such as 31 April makes the constructor throw, and the result is null.
					DateTime dt = new DateTime(2000, plan.Month, plan.Day);
					day_name = dt.ToString("dd, MMMM");
				}
				catch (Exception)
				{
					return null;
				}
			}
			return day_name;
		}
		static public string GetEnumDayTypeDescription(DayType day_type)
		{
			switch (day_type)
			{
				case DayType.Preview:
					return Localization.Getting.EO("Preview", "Просмотр");
			    case DayType.AllDays:
				    return Localization.Getting.EO("All days", "Все дни");
			    case DayType.Working:
				    return Localization.Getting.EO("Working days", "Рабочие дни");
			    case DayType.Weekend:
				    return Localization.Getting.EO("Weekend days", "Выходные дни");
			    case DayType.Monday:
				    return Localization.Getting.EO("Monday", "Понедельник");
			    case DayType.Tuesday:
				    return Localization.Getting.EO("Tuesday", "Вторник");
			    case DayType.Wednesday:
				    return Localization.Getting.EO("Wednesday", "Среда");
			    case DayType.Thursday:
				    return Localization.Getting.EO("Thursday", "Четверг");
			    case DayType.Friday:
				    return Localization.Getting.EO("Friday", "Пятница");
			    case DayType.Saturday:
				    return Localization.Getting.EO("Saturday", "Суббота");
			    case DayType.Sunday:
				    return Localization.Getting.EO("Sunday", "Воскресенье");
                case DayType.ToWinterTime23H:
                    return Localization.Getting.EO("Day of the transition to winter time", "День перевода часов на зимнее время");
                case DayType.ToSavingTime25H:
					return Localization.Getting.EO("Day of daylight saving time", "День перевода часов на летнее время");
				// Types without their own text, such as Other, show their enum name.
				default:
					return day_type.ToString();
			}
		}
		#endregion


		#region Methods and Events

		/// <summary>
		/// Lets the host append its own items to the main menu; null is ignored.
		/// </summary>
		internal void AddMenuItem(ToolStripItem menu)
		{
			if(menu!=null)
				mnuMain.Items.Add(menu);
		}

		/// <summary>
		/// Hides the page panel during bulk changes; EndUpdate shows it again. Calls are not
		/// counted, so one EndUpdate ends any number of BeginUpdate calls.
		/// </summary>
		internal void BeginUpdate()
		{
			_IsUpdating = true;
			panPages.Visible = false;
		}

		internal void EndUpdate()
		{
			_IsUpdating = false;
			panPages.Visible = true;
		}

		/// <summary>
		/// Records only the axis that moved, keeping the last value of the other one.
		/// </summary>
		private void OnPlanScroll(object sender, ScrollEventArgs e)
		{
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				scrollPlanePositions.X = e.NewValue;
			}
			if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
			{
				scrollPlanePositions.Y = e.NewValue;
			}
		}
		/// <summary>
		/// The On... methods below forward plan events to this control's subscribers, passing on
		/// the original sender, which is usually the PlanDay.
		/// </summary>
		private void OnDayAdded(object sender, DayEventArgs ea)
		{
			if (DayAdded != null)
			{
				DayAdded(sender, ea);
			}
		}
		private void OnDayRemoved(object sender, DayEventArgs ea)
		{
			if (DayRemoved != null)
			{
				DayRemoved(sender, ea);
			}
		}
		private void OnIntervalAdding(object sender, PlanGridLine.IntervalEventArgs ea)
		{
			if (IntervalAdding != null)
			{
				IntervalAdding(sender, ea);
			}
		}
		private void OnIntervalRemoving(object sender, PlanGridLine.IntervalEventArgs ea)
		{
			if (IntervalRemoving != null)
			{
				IntervalRemoving(sender, ea);
			}
		}
		private void OnIntervalChanging(object sender, PlanGridLine.IntervalChangeEventArgs ea)
		{
			if (IntervalChanging != null)
			{
				IntervalChanging(sender, ea);
			}
		}
		private void OnSetIntervalOperation(object sender, PlanGridLine.SetIntervalEventArgs ea)
		{
			if (SetIntervalOperation != null)
			{
				SetIntervalOperation(sender, ea);
			}
		}
		private void OnAddIntervalOperation(object sender, PlanGridLine.IntervalEventArgs ea)
		{
			if (AddIntervalOperation != null)
			{
				AddIntervalOperation(sender, ea);
			}
		}

		/// <summary>
		/// Unlike the other forwarders, this one reports this control as the sender.
		/// </summary>
		private void OnDragState(object sender, PlanGridLine.DragStateEventArgs ea)
		{
			if (DragState != null)
			{
				DragState(this, ea);
			}
		}

		/// <summary>
		/// Keeps a reference to the line, not a snapshot, so a later paste copies whatever the line
		/// holds at paste time.
		/// </summary>
		private void OnLineCopy(PlanGridLine line)
		{
			ToCopyLine = line;
			ToCopyPlan = null;
		}

		/// <summary>
		/// Copies the buffered plan or line into the selected day; a null Tag returns without
		/// change.
		/// </summary>
		public void Past()
		{
			TabPage page = tabDays.SelectedTab;
			PlanDay plan = (PlanDay)page.Tag;
			if (plan == null)
			{
				return;
			}
			if (ToCopyPlan != null)
			{
				plan.CopyDataFrom(ToCopyPlan);
			}
			if (ToCopyLine != null)
			{
				plan.CopyLineDataFrom(ToCopyLine);
			}
		}
		
		/// <summary>
		/// Empties the control: clears the copy buffer and scroll position, clears and disposes
		/// each plan, removes all pages and unchecks each day-type menu item. DayRemoved is not
		/// raised for the removed days.
		/// </summary>
		public new void Clear()
		{
			ToCopyPlan = null;
			ToCopyLine = null;

			this.scrollPlanePositions = new Point(0, 0);
			PlanDay plan = null;
			foreach (TabPage tab_page in tabDays.TabPages)
			{
				plan = (PlanDay)tab_page.Tag;
				plan.Clear();
				plan.Dispose();
			}
			tabDays.TabPages.Clear();

			// Uses the same enum filter as the constructor, so each index read here is a day-type
			// item inserted there.
			Array values = Enum.GetValues(typeof(DayType));
			ToolStripMenuItem menu = null;
			foreach (DayType day_type in values)
			{
				if (day_type != DayType.Other &&
					day_type != DayType.Preview &&
					day_type != DayType.ToSavingTime25H &&
					day_type != DayType.ToWinterTime23H)
				{
					// _IsUpdating is raised around each uncheck and reset in the finally block; it
					// ends up false even if BeginUpdate was in effect before.
					menu = (ToolStripMenuItem)mnuDays.DropDownItems[(short)day_type];
					try
					{
						_IsUpdating = true;

						if (menu.Checked)
						{
							menu.Checked = false;
						}
					}
					finally
					{
						_IsUpdating = false;
					}					
				}
			}
		}

		/// <summary>
		/// Asks each line of each day to recompute the colour of each of its axes.
		/// </summary>
		public void ResetAxisesColors()
		{
			PlanDay plan = null;
            foreach (TabPage tab_page in tabDays.TabPages)
			{
				plan = (PlanDay)tab_page.Tag;
				foreach (PlanGridLine line in plan.Lines.Values)
				{
					foreach (AxisData axis in line.Axis)
					{
                        line.ResetAxisColor(axis);
					}
				}
			}
		}
		/// <summary>
		/// Callback used by ResetIntervalsColorByTag; its bool result is ignored there.
		/// </summary>
		public delegate bool ResetIntervalColor(LineIntervalData interval, object tag, Color color);
		/// <summary>
		/// Passes every interval of every interval list of every line on every day to the callback,
		/// together with the tag and colour; the callback decides what to change. With a null
		/// callback nothing is done.
		/// </summary>
		public void ResetIntervalsColorByTag(object tag, Color color, ResetIntervalColor reset_interval_color)
		{
		    if (reset_interval_color == null)
		    {
		        return;
		    }
            PlanDay plan = null;
            foreach (TabPage tab_page in tabDays.TabPages)
		    {
				plan = (PlanDay)tab_page.Tag;
				foreach (PlanGridLine line in plan.Lines.Values)
				{
                    foreach (SortedList<TimeSpan, LineIntervalData> intervals in line.IntervalsList.Values)
                    {
                        foreach (LineIntervalData interval in intervals.Values)
                        {
                            reset_interval_color(interval, tag, color);
                        }
                    }
				}
		    }
		}

		public void SetDrawIntervalObject(IDrawInterval obj)
		{
			_DrawIntervalObject = obj;
		}

		#endregion
		#region Properties

        [Browsable(false)]
        public IDrawInterval DrawIntervalObject
        {
            get
            {
                return _DrawIntervalObject;
            }
        }

        /// <summary>
        /// Assignment only stores the reference; it takes effect for days added afterwards.
        /// </summary>
        [Browsable(true), Category("Planes")] 
        public Dictionary<string, LineTypeData> LinesNames
		{
			get
			{
				return _LinesNames;
			}
			set
			{
				if ((_LinesNames == value))
				{
					return;
				}
				_LinesNames = value;
			}
		}
		[Browsable(true), Category("Planes")]
		public AxisData[] LineAxis
		{
			get
			{
				return _LineAxis;
			}
			set
			{
				if (_LineAxis == value)
				{
					return;
				}
				_LineAxis = value;
			}
		}
		/// <summary>
		/// A changed height is pushed to each plan while that plan is hidden, and the finally block
		/// shows it again even if the setter throws.
		/// </summary>
		[Browsable(true), Category("Planes")]
		public int RowHeigth
		{
			get
			{
				return _RowHeigth;
			}
			set
			{
				if (_RowHeigth == value)
				{
					return;
				}
				_RowHeigth = value;
				foreach (TabPage tab_page in tabDays.TabPages)
				{
					PlanDay plan = (PlanDay)tab_page.Tag;
					try
					{
						plan.Visible = false;
						plan.RowHeigth = this.RowHeigth;
					}
					finally
					{
						plan.Visible = true;
					}
				}
			}
		}
		/// <summary>
		/// Values outside 1..24 throw. A value in range that matches the Tag of a zoom item goes
		/// through ResetZoom, which checks that item and updates all pages. A value no item
		/// carries, such as 5, is stored but reaches no page.
		/// </summary>
		[Browsable(true), Category("Planes")]
		public int Zoom
		{
			get
			{
				return _Zoom;
			}
			set
			{
				if (value > 24 || value < 1)
				{
					throw new Exception("The value must be between 1 to 24");
				}
				if (_Zoom == value)
				{
					return;
				}
				_Zoom = value;
				foreach (ToolStripMenuItem menu in mnuViewZoom.DropDownItems)
				{
					if (menu.Tag.Equals(_Zoom))
					{
						ResetZoom(menu);
						break;
					}
				}
			}
		}
		/// <summary>
		/// A step equal to one of the menu steps is applied through ResetStep. Any other TimeSpan,
		/// such as two minutes, is stored but reaches no page.
		/// </summary>
		[Browsable(true), Category("Planes")]
		public TimeSpan Step
		{
			get
			{
				return _Step;
			}
			set
			{
				if (_Step == value)
				{
					return;
				}
				_Step = value;
				foreach (ToolStripMenuItem menu in mnuViewStep.DropDownItems)
				{
					if (menu.Tag.Equals(_Step))
					{
						ResetStep(menu);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Pushed to all pages at once; the same path is used when a user drags the splitter on one
		/// day.
		/// </summary>
		[Browsable(true), Category("Planes")]
		public int Splitter
		{
			get
			{
				return _Splitter;
			}
			set
			{
				if (_Splitter == value)
				{
					return;
				}
				_Splitter = value;
				ResetSplitter(null);
			}
		}
		[Browsable(true), Category("Planes")]
		public int EditorsSplitter
		{
			get
			{
				return _EditorsSplitter;
			}
			set
			{
				if (_EditorsSplitter == value)
				{
					return;
				}
				_EditorsSplitter = value;
				ResetEditorsSplitter(null);
			}
		}
		/// <summary>
		/// Whatever value is assigned, the setter hides the tree-editor item, the separator and the
		/// visual-editor item, and unchecks the tree editor.
		/// </summary>
		[Browsable(true), Category("Planes")]
		public bool ViewTreeEditor
		{
			get
			{
				return mnuViewTreeEditor.Checked;
			}
			set
			{
				mnuViewTreeEditor.Visible = false;
				toolStripMenuItem1.Visible = false;
				mnuViewVisualEditor.Visible = false;
				mnuViewTreeEditor.Checked = false;
			}
		}
		[Browsable(true), Category("Planes")]
		public bool ViewVisualEditor
		{
			get
			{
				return mnuViewVisualEditor.Checked;
			}
			set
			{
				mnuViewVisualEditor.Checked = value;
			}
		}
		/// <summary>
		/// True after BeginUpdate and during Clear's menu reset.
		/// </summary>
		[Browsable(false)]
		public bool IsUpdating
		{
			get
			{
				return _IsUpdating;
			}
		}
		#endregion


		#region PlanDay

        /// <summary>
        /// Adds, or selects if already present, the page for a day type and returns its plan. Other
        /// returns null, because those days are added by day and month. For a duplicate, the new
        /// plan is disposed and the plan already on the page is returned.
        /// </summary>
        public PlanDay AddDayByType(DayType type)
		{
			if (type == DayType.Other)
			{
				return null;
			}
			PlanDay plan = new PlanDay(type, this);

			// The day changing to winter time is one hour shorter, and the day changing to saving
			// time is one hour longer, than the duration a new PlanDay starts with.
			if (type == DayType.ToWinterTime23H)
			{
				plan.Duration = plan.Duration.Subtract(new TimeSpan(1, 0, 0));
			}
			if (type == DayType.ToSavingTime25H)
			{
				plan.Duration = plan.Duration.Add(new TimeSpan(1, 0, 0));
			}

			// The tab control is hidden while the page is inserted and filled, and shown again in
			// the finally block.
			tabDays.Visible = false;
			TabPage page;
			try
			{
				page = null;
				if (!AppendDayPlan(plan, out page) && page != null)
				{
					plan.Dispose();
					plan = (PlanDay)page.Tag;
				}
				if (page != null)
				{
					tabDays.SelectedTab = page;
				}
			}
			finally
			{
				tabDays.Visible = true;
			}
			return plan;
		}

        /// <summary>
        /// Adds a day-of-month page. It returns null when the date is invalid or already present;
        /// in the second case page is set to the existing page, so callers can select it.
        /// </summary>
        public PlanDay AddDayOfMonth(byte day, byte month, out TabPage page)
        {
            PlanDay plan = new PlanDay(day, month, this);
            tabDays.Visible = false;
            try
            {
                if (!AppendDayPlan(plan, out page))
                {
                    return null;
                }
            }
            finally
            {
                tabDays.Visible = true;
            }
            return plan;
        }

		/// <summary>
		/// Inserts the plan's page in DayID order and wires it up. It returns false with page null
		/// for an invalid date, which also shows a warning. It returns false with page set to the
		/// existing page when the DayID is already present.
		/// </summary>
		bool AppendDayPlan(PlanDay plan, out TabPage page)
		{
			// The DayID text is the page key, which makes one page per DayID and lets ContainsKey
			// find duplicates.
			string key = plan.DayID.ToString();
			page = null;

			string day_name = PlansByDay.GetPlanDayName(plan);
			if (day_name == null)
			{
				MessageBox.Show
					(
					Localization.Getting.EO(
                    string.Format("Day of month {0:D2}.{1:D2} not correct.", plan.Day, plan.Month),
                    string.Format("День месяца {0:D2}.{1:D2} не может быть установлен.", plan.Day, plan.Month)),
					Localization.Getting.EO("Warning", "Внимание"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
				return false;
			}
			if (tabDays.TabPages.ContainsKey(key))
			{
				page = tabDays.TabPages[key];
				return false;
			}
			// Finds the first page with a larger DayID and inserts before it; with pages whose IDs
			// are 1, 4 and 9, a new ID 5 gets index 2.
			int index = 0;
			PlanDay item;
			foreach (TabPage tab_page in tabDays.TabPages)
			{
				item = (PlanDay)tab_page.Tag;
				if (item.DayID > plan.DayID)
				{
					break;
				}
				index++;
			}
			tabDays.TabPages.Insert(index, key, day_name);
			page = tabDays.TabPages[key];
			page.ContextMenuStrip = cmnuDayTab;
            page.Tag = plan;
			page.Controls.Add(plan);
			plan.Margin = new Padding(1);
			plan.Dock = DockStyle.Fill;
			plan.RowHeigth = this.RowHeigth;
			plan.Step = this._Step;
			plan.Zoom = this._Zoom;
			plan.Splitter = this._Splitter;
			plan.EditorsSplitter = this._EditorsSplitter;
			// Each handler below routes a plan event to this control, either to keep settings
			// shared across pages or to re-raise it to the host.
			plan.PlanScroll += new ScrollEventHandler(OnPlanScroll);
			plan.IntervalAdding += new PlanGridLine.PeriodEventHandler(OnIntervalAdding);
			plan.IntervalChanging += new PlanGridLine.PeriodChangeEventHandler(OnIntervalChanging);
			plan.IntervalRemoving += new PlanGridLine.PeriodEventHandler(OnIntervalRemoving);

			plan.SplitterMoved += new SplitterEventHandler(PlanLinesNameColumn_SplitterMoved);
			plan.EditorsSplitterMoved += new SplitterEventHandler(PlanLinesNameColumn_EditorsSplitterMoved);
			plan.SetIntervalOperation += new PlanGridLine.SetIntervalEventHandler(OnSetIntervalOperation);
			plan.AddIntervalOperation += new PlanGridLine.AddIntervalEventHandler(OnAddIntervalOperation);
			plan.DragState += new PlanGridLine.DragStateEventHandler(OnDragState);
			plan.LineCopy += new PlanGridLine.PlanGridLineHandler(OnLineCopy);

			// A new day always starts with the visual editor only, whatever the View menu
			// currently shows.
			plan.TreeView = false;
			plan.VisualView = true;

			// Throws if EqualIntervalToTagMethod is unset; the page has already been inserted by
			// then.
			ResetLinesToPlan(plan);

			// Types below 12 have a day-type menu item at the index equal to their value, which is
			// checked to show that the day exists.
			if ((short)plan.Type < 12)
			{
				ToolStripMenuItem menu_item = (ToolStripMenuItem)mnuDays.DropDownItems[(short)plan.Type];
				if (!menu_item.Checked)
				{
					menu_item.Checked = true;
				}
			}
			// DayAdded fires only after the page is fully set up.
			OnDayAdded(this, new DayEventArgs(plan));
			return true;
		}

		/// <summary>
		/// A splitter dragged on one day becomes the shared value. The other days follow, and the
		/// sender is skipped because it already has the value.
		/// </summary>
		void PlanLinesNameColumn_SplitterMoved(object sender, SplitterEventArgs e)
		{
			this._Splitter = e.X;
			PlanDay plan = (PlanDay)sender;
			ResetSplitter(plan);
		}
		/// <summary>
		/// With a null plan, every page is updated; otherwise every page but that plan.
		/// </summary>
		void ResetSplitter(PlanDay plan)
		{
			foreach (TabPage page in tabDays.TabPages)
			{
				PlanDay empl = (PlanDay)page.Tag;
				if (plan != empl)
				{
					empl.Splitter = this._Splitter;
				}
			}
		}

		void PlanLinesNameColumn_EditorsSplitterMoved(object sender, SplitterEventArgs e)
		{
			_EditorsSplitter = e.X;
			PlanDay plan = (PlanDay)sender;
			ResetEditorsSplitter(plan);
		}
		void ResetEditorsSplitter(PlanDay plan)
		{
            foreach (TabPage page in tabDays.TabPages)
			{
				PlanDay empl = (PlanDay)page.Tag;
				if (plan != empl)
				{
					empl.EditorsSplitter = _EditorsSplitter;
				}
			}
		}

		/// <summary>
		/// Rebuilds the plan's lines from LinesNames, skipping entries whose value or AxisData is
		/// null. Each new line receives EqualIntervalToTagMethod.
		/// </summary>
		void ResetLinesToPlan(PlanDay plan)
		{
			if (EqualIntervalToTagMethod == null)
			{
				throw new Exception("PlansByDay, EqualIntervalToTagMethod is null");
			}
			plan.Clear();

			if (LinesNames != null)
			{
				LineTypeData ltd = null;
				List<AxisData> ad = null;
				PlanGridLine pgl = null;
                foreach (string key in LinesNames.Keys)
				{
                    ltd = LinesNames[key];
                    if (ltd != null)
					{
                        if(ltd.AxisData != null)
                        {
                            ad = new List<AxisData>();
                            foreach (AxisData data in ltd.AxisData)
                            {
                                ad.Add(data);
                            }
                            pgl = plan.AddLine
                            (
                                ltd
                            );
                            pgl.EqualIntervalToTagMethod = EqualIntervalToTagMethod;
                        }
					}
				}
			}
		}

        /// <summary>
        /// The lookups search the pages in order for a matching DayID and return null when none is
        /// found.
        /// </summary>
        public PlanDay GetDayPlan(DayType type)
        {
            return GetDayPlan((short)type);
        }
        public PlanDay GetDayPlan(byte day, byte month)
        {
            return GetDayPlan
            (
                PlanDay.GetDayID(day, month)
            );
        }
        PlanDay GetDayPlan(short id)
        {
            foreach (TabPage page in tabDays.TabPages)
            {
                PlanDay plan = (PlanDay)page.Tag;
                if (plan.DayID == id)
                {
                    return plan;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the page for a day type or a day of the month. It returns false when no page has
        /// that DayID, and Other is refused at once.
        /// </summary>
        public bool RemoveDayPlan(DayType type)
        {
            if (type == DayType.Other)
            {
                return false;
            }
            return RemoveDayPlan((short)type);
        }
        public bool RemoveDayPlan(byte day, byte month)
        {
            return RemoveDayPlan
            (
                PlanDay.GetDayID(day, month)
            );
        }
        bool RemoveDayPlan(short id)
        {
            bool res = false;
            PlanDay plan = null;
            foreach (TabPage page in tabDays.TabPages)
            {
                plan = (PlanDay)page.Tag;
                if (plan.DayID == id)
                {
                    // The loop stops right after the removal, so the page collection is not
                    // enumerated after it has changed.
                    tabDays.TabPages.Remove(page);
                    res = true;
                    break;
                }
            }
            if (res)
            {
                // Only day-type IDs below 12 have a menu item at that index to uncheck.
                if (id < 12)
                {
                    ToolStripMenuItem menu_item = (ToolStripMenuItem)mnuDays.DropDownItems[id];
                    menu_item.Checked = false;
                }
                this.OnDayRemoved(this, new DayEventArgs(plan));
            }
            return res;
        }

		#endregion


		#region Menu.Zoom

		/// <summary>
		/// Raised while the remove command runs, so that Days_Click ignores any click from a menu
		/// item during removal.
		/// </summary>
		bool update_days_checked = false;

		/// <summary>
		/// Adds or selects the day type stored in the clicked item's Tag, unless an update or a
		/// removal is in progress.
		/// </summary>
		void Days_Click(object sender, EventArgs e)
		{
			if (!(sender is ToolStripMenuItem) || this.IsUpdating || update_days_checked)
			{
				return;
			}
			ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;
			DayType type = (DayType) menu_item.Tag;
            this.AddDayByType(type);
		}

		void Days_CheckedChanged(object sender, EventArgs e)
		{
		}
        /// <summary>
        /// Asks for a day and month; on OK the new or already existing page is selected. An invalid
        /// date shows a warning in AppendDayPlan and adds nothing.
        /// </summary>
        void mnuDayOfTheMonth_Click(object sender, EventArgs e)
        {
            frmSetDayOfTheMonth f = new frmSetDayOfTheMonth();
            if (f.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            TabPage page = null;
            this.AddDayOfMonth(f.Day, f.Month, out page);
            if (page != null)
            {
                tabDays.SelectedTab = page;
            }
        }
		void mnuExportToExcel_Click(object sender, EventArgs e)
		{
		}
		void mnuViewZoomComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			mnuView.HideDropDown();
		}

        // день/строка menu

		void cmnuDayTabRemove_Click(object sender, EventArgs e)
		{
			// Removes the selected day after a Yes/No confirmation, choosing the overload by
			// whether the plan is a day type or a day of the month.
			if (tabDays.SelectedTab == null)
			{
				return;
			}
			TabPage page = tabDays.SelectedTab;
			string title = string.Format(Localization.Getting.EO("Delete \"{0}\"", "Удаление \"{0}\""), page.Text);
            string text = string.Format(Localization.Getting.EO
            (
                "Do you really want to delete \"{0}\"?\nCancel the removal will fail.\nDelete \"{0}\"?",
                "Вы действительно хотите удалить \"{0}\"?\nОтменить удаление будет невозможно.\nУдалить \"{0}\"?"
                ),
                page.Text
            );
			if (MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			PlanDay plan = (PlanDay)page.Tag;
			try
			{
				update_days_checked = true;

				if (plan.Type != DayType.Other)
				{
					this.RemoveDayPlan(plan.Type);
				}
				else
				{
					this.RemoveDayPlan(plan.Day, plan.Month);
				}
			}
			finally
			{
				update_days_checked = false;
			}
		}		
		/// <summary>
		/// Buffers the selected plan as a whole and drops any buffered line.
		/// </summary>
		void cmnuDayTabCopy_Click(object sender, EventArgs e)
		{
			if (tabDays.SelectedTab == null)
			{
				ToCopyPlan = null;
				return;
			}
			TabPage page = tabDays.SelectedTab;
			ToCopyPlan = (PlanDay)page.Tag;
			ToCopyLine = null;
		}
		/// <summary>
		/// True only while the menu is shown from a right-click on a tab header; the menu entries
		/// shown depend on it.
		/// </summary>
		bool is_cmnuDayTab_ClickTab = false;

		/// <summary>
		/// Buffers the focused line of the selected day, or empties the line buffer when nothing is
		/// focused.
		/// </summary>
		void cmnuDayTabLineCopy_Click(object sender, EventArgs e)
		{
			if (tabDays.SelectedTab == null)
			{
				return;
			}
			TabPage page = tabDays.SelectedTab;
			PlanDay plan = (PlanDay)page.Tag;
			if (plan == null || plan.FocusedLine == null)
			{
				ToCopyLine = null;
				return;
			}
			this.OnLineCopy(plan.FocusedLine);
		}
		void cmnuDayTabPast_Click(object sender, EventArgs e)
		{
			if (tabDays.SelectedTab == null)
			{
				return;
			}
			Past();
		}

        /// <summary>
        /// Sets up a paste menu item. It is enabled when a plan is buffered that is not the
        /// selected day's own plan, or when a line is buffered. The text names the source plan, or
        /// the source day and line.
        /// </summary>
        internal void MnuSet_Past(ToolStripItem mnu_item)
        {
			TabPage page = tabDays.SelectedTab;
			if (page == null)
			{
				return;
			}
			mnu_item.Enabled = page != null && ((ToCopyPlan != null && page.Tag != ToCopyPlan) || ToCopyLine != null);
			if (mnu_item.Enabled)
			{
				if(ToCopyPlan != null)
				{
					string name = PlansByDay.GetPlanDayName(ToCopyPlan);
					if (name == null)
					{
						return;
					}
					mnu_item.Text = Localization.Getting.EO("Past data by plan", "Вставить копию плана") + " \"" + name + "\"";
				}
				else if(ToCopyLine != null)
				{
					PlanDay plan = ToCopyLine.ParentControl;
					string day_name = PlansByDay.GetPlanDayName(plan);
					if (day_name == null)
					{
						return;
					}
					mnu_item.Text = string.Format(Localization.Getting.EO("Past copy by row \"{0}\\{1}\"", "Вставить копию строки \"{0}\\{1}\""), day_name, ToCopyLine.LineOutputName);
				}
				else
				{
					mnu_item.Text = Localization.Getting.EO("Past", "Вставить");
				}
			}
		}
		/// <summary>
		/// Enables the given item when the selected day has lines. The line-copy item is shown only
		/// when the menu did not come from a tab header and a line is focused, and its text names
		/// that line.
		/// </summary>
		internal void MnuSet_CopyRow(ToolStripItem mnu_item)
		{
			TabPage page = tabDays.SelectedTab;
			if (page == null)
			{
				return;
			}
			mnu_item.Enabled = page!= null && ((PlanDay)page.Tag).Lines.Count > 0;

			PlanGridLine focused_line = ((PlanDay)page.Tag).FocusedLine;
			cmnuDayTabLineCopy.Visible = !is_cmnuDayTab_ClickTab && focused_line != null;
			if (!is_cmnuDayTab_ClickTab && focused_line != null)
			{
				cmnuDayTabLineCopy.Text = string.Format(Localization.Getting.EO("Copy row \"{0}\"", "Копировать строку \"{0}\""), focused_line.LineOutputName);
			}
			cmnuDayTabLineCopy.Enabled = page != null && ((PlanDay)page.Tag).Lines.Count > 0 && focused_line != null;
		}

		/// <summary>
		/// Updates the context menu each time it opens. Remove is offered only when the menu came
		/// from a tab header.
		/// </summary>
		void cmnuDayTab_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TabPage page = tabDays.SelectedTab;
			if (page == null)
			{
				return;
			}
			MnuSet_CopyRow(cmnuDayTabCopy);
			MnuSet_Past(cmnuDayTabPast);
			this.cmnuDayTabRemove.Visible = is_cmnuDayTab_ClickTab;
			if (is_cmnuDayTab_ClickTab)
			{
				cmnuDayTabRemove.Text = string.Format(Localization.Getting.EO("Remove \"{0}\"...", "Удалить \"{0}\"..."), tabDays.SelectedTab.Text);
			}
		}


		/// <summary>
		/// Guards against re-entry: ResetZoom changes CheckState, which raises CheckedChanged and
		/// so would call ZoomCheckedChanged again.
		/// </summary>
		bool update_zoom_checked = false;
		/// <summary>
		/// Clicking the item that is already checked unchecks it through CheckOnClick, and
		/// ResetZoom then checks it again, so exactly one zoom item stays checked.
		/// </summary>
		void ZoomCheckedChanged(object sender, EventArgs e)
		{
			if (update_zoom_checked)
			{
				return;
			}
			ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;
			ResetZoom(menu_item);
			mnuView.HideDropDown();
		}

		/// <summary>
		/// Takes the zoom from the item's Tag, checks only that item and pushes the zoom to every
		/// page; the flag is reset in finally.
		/// </summary>
		void ResetZoom(ToolStripMenuItem selected)
		{
			update_zoom_checked = true;
			try
			{
				this._Zoom = (int)selected.Tag;
				foreach (ToolStripMenuItem menu_item in mnuViewZoom.DropDownItems)
				{
					if (menu_item != selected)
					{
						menu_item.CheckState = CheckState.Unchecked;
					}
				}
				if (selected.CheckState != CheckState.Checked)
				{
					selected.CheckState = CheckState.Checked;
				}
				PlanDay tab_plan;
				foreach (TabPage page in tabDays.TabPages)
				{
					tab_plan = (PlanDay)page.Tag;
                    tab_plan.Zoom = this._Zoom;
				}
			}
			finally
			{
				update_zoom_checked = false;
			}
		}
		#endregion
		#region Menu.Step

		/// <summary>
		/// The same re-entry guard and one-checked rule as for zoom, applied to the step items and
		/// their TimeSpan tags.
		/// </summary>
		bool update_step_checked = false;
		void StepCheckedChanged(object sender, EventArgs e)
		{
			if (update_step_checked)
			{
				return;
			}
			ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;
			ResetStep(menu_item);
			mnuView.HideDropDown();
		}

		void ResetStep(ToolStripMenuItem selected)
		{
			update_step_checked = true;
			try
			{
				this._Step = (TimeSpan)selected.Tag;
				foreach (ToolStripMenuItem menu_item in mnuViewStep.DropDownItems)
				{
					if (menu_item != selected)
					{
						menu_item.CheckState = CheckState.Unchecked;
					}
				}
				if (selected.CheckState != CheckState.Checked)
				{
					selected.CheckState = CheckState.Checked;
				}
				PlanDay tab_plan;
				foreach (TabPage page in tabDays.TabPages)
				{
					tab_plan = (PlanDay)page.Tag;
					tab_plan.Step = this._Step;
				}
			}
			finally
			{
				update_step_checked = false;
			}
		}
		#endregion

		/// <summary>
		/// Returns the index of the tab whose header contains the point, in tab-control
		/// coordinates, or -1 when none does.
		/// </summary>
		int DetTab(ref Point pt)
		{
			for (int i = 0; i < tabDays.TabCount; i++)
			{
				if (tabDays.GetTabRect(i).Contains(pt))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Wired to MouseUp. A right button release over a tab header selects that tab and opens
		/// the day menu at the pointer.
		/// </summary>
		void tabDays_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
			{
				return;
			}
			TabControl tabControl = sender as TabControl;
			Point pt = new Point(e.X, e.Y);
			int index = DetTab(ref pt);
			if (index >= 0)
			{
				tabControl.SelectedIndex = index;
				pt = tabDays.PointToScreen(pt);

				// The flag is true only for the duration of Show, during which the menu's Opening
				// handler runs and reads it.
				is_cmnuDayTab_ClickTab = true;
				cmnuDayTab.Show(pt);
				is_cmnuDayTab_ClickTab = false;
			}

		}
		bool update_view_checked = false;
		/// <summary>
		/// Applies the tree-editor check to all days. If this click would leave neither editor
		/// checked, the item is checked again and nothing else changes, so at least one editor
		/// stays on.
		/// </summary>
		void mnuViewTreeEditor_Click(object sender, EventArgs e)
		{
			if (update_view_checked)
			{
				return;
			}

			update_view_checked = true;
			try
			{
				if (!mnuViewTreeEditor.Checked && !mnuViewVisualEditor.Checked)
				{
					mnuViewTreeEditor.Checked = true;
					return;
				}
				PlanDay day;
				foreach (TabPage page in tabDays.TabPages)
				{
					day = (PlanDay)page.Tag;
					day.TreeView = mnuViewTreeEditor.Checked;
				}
			}
			finally
			{
				update_view_checked = false;
			}
		}

		/// <summary>
		/// Mirror of the tree-editor handler for the visual editor, with the same rule that one
		/// editor must stay checked.
		/// </summary>
		void mnuViewGraphicEditor_Click(object sender, EventArgs e)
		{
			if (update_view_checked)
			{
				return;
			}

			update_view_checked = true;
			try
			{
				if (!mnuViewVisualEditor.Checked && !mnuViewTreeEditor.Checked)
				{
					mnuViewVisualEditor.Checked = true;
					return;
				}
				PlanDay day;
				foreach (TabPage page in tabDays.TabPages)
				{
					day = (PlanDay)page.Tag;
					day.VisualView = mnuViewVisualEditor.Checked;
				}
			}
			finally
			{
				update_view_checked = false;
			}
		}
		/// <summary>
		/// Opens the settings dialog with the current height; on OK the RowHeigth setter pushes the
		/// new value to every page.
		/// </summary>
		void mnuSettingsRowHeight_Click(object sender, EventArgs e)
		{
			frmSettings f = new frmSettings(RowHeigth);
			if (f.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			this.RowHeigth = f.RowHieght;
		}


        private void tabDays_Selected(object sender, TabControlEventArgs e)
        {
            
        }

        /// <summary>
        /// Gives the newly selected day the last scroll position reported by any day, so switching
        /// tabs keeps the same view.
        /// </summary>
        private void tabDays_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            TabPage tabPage = tabControl.SelectedTab;
            if (tabPage == null)
            {
                return;
            }
            PlanDay day = (PlanDay)tabPage.Tag;
            if (day == null)
            {
                return;
            }
            day.ScrollValue = scrollPlanePositions;
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and menus. Tab-header right-clicks come through MouseUp. mnuDays
		/// starts with only the separator and the day-of-month item, so the constructor's inserts
		/// place the day types before them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlansByDay));
			this.tabDays = new System.Windows.Forms.TabControl();
			this.cmnuDayTab = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmnuDayTabCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnuDayTabLineCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnuDayTabPast = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnuDayTabRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuDays = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDayOfTheMonth = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewZoom = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu24 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu12 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu8 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu6 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu4 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu3 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu2 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu1 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewStep = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuViewTreeEditor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuViewVisualEditor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsRowHeight = new System.Windows.Forms.ToolStripMenuItem();
			this.panPages = new System.Windows.Forms.Panel();
			this.cmnuDayTab.SuspendLayout();
			this.mnuMain.SuspendLayout();
			this.panPages.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabDays
			// 
			this.tabDays.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabDays.Location = new System.Drawing.Point(0, 0);
			this.tabDays.Name = "tabDays";
			this.tabDays.SelectedIndex = 0;
			this.tabDays.Size = new System.Drawing.Size(598, 384);
			this.tabDays.TabIndex = 0;
			this.tabDays.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabDays_Selected);
			this.tabDays.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabDays_MouseClick);
			this.tabDays.SelectedIndexChanged += new System.EventHandler(this.tabDays_SelectedIndexChanged);
			// 
			// cmnuDayTab
			// 
			this.cmnuDayTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuDayTabCopy,
            this.cmnuDayTabLineCopy,
            this.cmnuDayTabPast,
            this.cmnuDayTabRemove});
			this.cmnuDayTab.Name = "cmnuDayTab";
			this.cmnuDayTab.Size = new System.Drawing.Size(120, 92);
			this.cmnuDayTab.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuDayTab_Opening);
			// 
			// cmnuDayTabCopy
			// 
			this.cmnuDayTabCopy.Name = "cmnuDayTabCopy";
			this.cmnuDayTabCopy.Size = new System.Drawing.Size(119, 22);
			this.cmnuDayTabCopy.Text = "Copy";
			this.cmnuDayTabCopy.Click += new System.EventHandler(this.cmnuDayTabCopy_Click);
			// 
			// cmnuDayTabLineCopy
			// 
			this.cmnuDayTabLineCopy.Name = "cmnuDayTabLineCopy";
			this.cmnuDayTabLineCopy.Size = new System.Drawing.Size(119, 22);
			this.cmnuDayTabLineCopy.Text = "Line copy";
			this.cmnuDayTabLineCopy.Click += new System.EventHandler(this.cmnuDayTabLineCopy_Click);
			// 
			// cmnuDayTabPast
			// 
			this.cmnuDayTabPast.Enabled = false;
			this.cmnuDayTabPast.Name = "cmnuDayTabPast";
			this.cmnuDayTabPast.Size = new System.Drawing.Size(119, 22);
			this.cmnuDayTabPast.Text = "Past";
			this.cmnuDayTabPast.Click += new System.EventHandler(this.cmnuDayTabPast_Click);
			// 
			// cmnuDayTabRemove
			// 
			this.cmnuDayTabRemove.Image = ((System.Drawing.Image)(resources.GetObject("cmnuDayTabRemove.Image")));
			this.cmnuDayTabRemove.Name = "cmnuDayTabRemove";
			this.cmnuDayTabRemove.Size = new System.Drawing.Size(119, 22);
			this.cmnuDayTabRemove.Text = "Remove";
			this.cmnuDayTabRemove.Click += new System.EventHandler(this.cmnuDayTabRemove_Click);
			// 
			// mnuMain
			// 
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDays,
            this.mnuView,
            this.mnuSettings});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.Size = new System.Drawing.Size(598, 24);
			this.mnuMain.TabIndex = 2;
			// 
			// mnuDays
			// 
			this.mnuDays.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSeparator1,
            this.mnuDayOfTheMonth});
			this.mnuDays.Name = "mnuDays";
			this.mnuDays.Size = new System.Drawing.Size(43, 20);
			this.mnuDays.Text = "Days";
			// 
			// mnuSeparator1
			// 
			this.mnuSeparator1.Name = "mnuSeparator1";
			this.mnuSeparator1.Size = new System.Drawing.Size(155, 6);
			// 
			// mnuDayOfTheMonth
			// 
			this.mnuDayOfTheMonth.Name = "mnuDayOfTheMonth";
			this.mnuDayOfTheMonth.Size = new System.Drawing.Size(158, 22);
			this.mnuDayOfTheMonth.Text = "Day of the month";
			this.mnuDayOfTheMonth.Click += new System.EventHandler(this.mnuDayOfTheMonth_Click);
			// 
			// mnuView
			// 
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewZoom,
            this.mnuViewStep,
            this.toolStripMenuItem1,
            this.mnuViewTreeEditor,
            this.mnuViewVisualEditor});
			this.mnuView.Name = "mnuView";
			this.mnuView.Size = new System.Drawing.Size(41, 20);
			this.mnuView.Text = "View";
			// 
			// mnuViewZoom
			// 
			this.mnuViewZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu24,
            this.mnu12,
            this.mnu8,
            this.mnu6,
            this.mnu4,
            this.mnu3,
            this.mnu2,
            this.mnu1});
			this.mnuViewZoom.Name = "mnuViewZoom";
			this.mnuViewZoom.Size = new System.Drawing.Size(152, 22);
			this.mnuViewZoom.Text = "Zoom";
			// 
			// mnu24
			// 
			this.mnu24.Checked = true;
			this.mnu24.CheckOnClick = true;
			this.mnu24.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnu24.Name = "mnu24";
			this.mnu24.Size = new System.Drawing.Size(152, 22);
			this.mnu24.Text = "24 ";
			this.mnu24.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu12
			// 
			this.mnu12.CheckOnClick = true;
			this.mnu12.Name = "mnu12";
			this.mnu12.Size = new System.Drawing.Size(152, 22);
			this.mnu12.Text = "12";
			this.mnu12.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu8
			// 
			this.mnu8.CheckOnClick = true;
			this.mnu8.Name = "mnu8";
			this.mnu8.Size = new System.Drawing.Size(152, 22);
			this.mnu8.Text = "8";
			this.mnu8.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu6
			// 
			this.mnu6.CheckOnClick = true;
			this.mnu6.Name = "mnu6";
			this.mnu6.Size = new System.Drawing.Size(152, 22);
			this.mnu6.Text = "6";
			this.mnu6.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu4
			// 
			this.mnu4.CheckOnClick = true;
			this.mnu4.Name = "mnu4";
			this.mnu4.Size = new System.Drawing.Size(152, 22);
			this.mnu4.Text = "4";
			this.mnu4.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu3
			// 
			this.mnu3.CheckOnClick = true;
			this.mnu3.Name = "mnu3";
			this.mnu3.Size = new System.Drawing.Size(152, 22);
			this.mnu3.Text = "3";
			this.mnu3.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu2
			// 
			this.mnu2.CheckOnClick = true;
			this.mnu2.Name = "mnu2";
			this.mnu2.Size = new System.Drawing.Size(152, 22);
			this.mnu2.Text = "2";
			this.mnu2.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnu1
			// 
			this.mnu1.CheckOnClick = true;
			this.mnu1.Name = "mnu1";
			this.mnu1.Size = new System.Drawing.Size(152, 22);
			this.mnu1.Text = "1";
			this.mnu1.CheckedChanged += new System.EventHandler(this.ZoomCheckedChanged);
			// 
			// mnuViewStep
			// 
			this.mnuViewStep.Name = "mnuViewStep";
			this.mnuViewStep.Size = new System.Drawing.Size(152, 22);
			this.mnuViewStep.Text = "Step";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
			// 
			// mnuViewTreeEditor
			// 
			this.mnuViewTreeEditor.Checked = true;
			this.mnuViewTreeEditor.CheckOnClick = true;
			this.mnuViewTreeEditor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuViewTreeEditor.Name = "mnuViewTreeEditor";
			this.mnuViewTreeEditor.Size = new System.Drawing.Size(152, 22);
			this.mnuViewTreeEditor.Text = "Tree editor";
			this.mnuViewTreeEditor.Click += new System.EventHandler(this.mnuViewTreeEditor_Click);
			// 
			// mnuViewVisualEditor
			// 
			this.mnuViewVisualEditor.Checked = true;
			this.mnuViewVisualEditor.CheckOnClick = true;
			this.mnuViewVisualEditor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuViewVisualEditor.Name = "mnuViewVisualEditor";
			this.mnuViewVisualEditor.Size = new System.Drawing.Size(152, 22);
			this.mnuViewVisualEditor.Text = "Visual editor";
			this.mnuViewVisualEditor.Click += new System.EventHandler(this.mnuViewGraphicEditor_Click);
			// 
			// mnuSettings
			// 
			this.mnuSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSettingsRowHeight});
			this.mnuSettings.Name = "mnuSettings";
			this.mnuSettings.Size = new System.Drawing.Size(58, 20);
			this.mnuSettings.Text = "Settings";
			// 
			// mnuSettingsRowHeight
			// 
			this.mnuSettingsRowHeight.Name = "mnuSettingsRowHeight";
			this.mnuSettingsRowHeight.Size = new System.Drawing.Size(128, 22);
			this.mnuSettingsRowHeight.Text = "Row height";
			this.mnuSettingsRowHeight.Click += new System.EventHandler(this.mnuSettingsRowHeight_Click);
			// 
			// panPages
			// 
			this.panPages.Controls.Add(this.tabDays);
			this.panPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panPages.Location = new System.Drawing.Point(0, 24);
			this.panPages.Name = "panPages";
			this.panPages.Size = new System.Drawing.Size(598, 384);
			this.panPages.TabIndex = 3;
			// 
			// PlansByDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panPages);
			this.Controls.Add(this.mnuMain);
			this.Name = "PlansByDay";
			this.Size = new System.Drawing.Size(598, 408);
			this.cmnuDayTab.ResumeLayout(false);
			this.mnuMain.ResumeLayout(false);
			this.mnuMain.PerformLayout();
			this.panPages.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

	}
}
