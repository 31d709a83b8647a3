/*
 * Hosts the task scheduler as a kernel plugin. One instance, picked by its site id in OnCreate,
 * becomes the static Manager, waits for the system's init-complete event, then gathers actions and
 * trigger factories from extension points and loads triggers and tasks from the plugin's personal
 * settings. WinForms dialogs opened from DoSetup let the user add, edit, delete and run tasks,
 * build their steps and manage triggers, and the state is written back when the main dialog
 * closes. Tasks run on a new thread or through a sequential ActionQueue; worker code reaches the
 * main thread through DoInMainThread, which queues an action and sends an event that OnEvent turns
 * into DoTasksInMainThread. Begin and end events for tasks and steps fill ProgressBatch, whose
 * ProgressItem rows back the progress window.
 */
namespace Scheduler
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    using Solrovan;
    using Solrovan.Actions;
    using Solrovan.Events;
    using Solrovan.Helpers;
    using Solrovan.Plugins;
    using Solrovan.Sys;

    using D3API.Common.Plugin;
    using D3API.Common.Generic;
    using D3API;
    using System.Threading;
    using D3API.Common.Forms;
    using D3API.Common.Window;
    using Solrovan.ValueSafe;
    using TaskProgressIndication.Helpers;
    using D3API.Common.Helpers;
    using TaskProgress;

    /// <summary>
    /// Represents task for the Auto task
    /// </summary>
    [NetHelpers.Localized.LocalizedDisplayName("ComponentName", typeof(Scheduler.Properties.Scheduler))]
    [LocalizedDescription("txt_ScheduleDescription", typeof(Scheduler.Properties.Scheduler))]
    [ResourceImage("schedule_icon", typeof(Scheduler.Properties.Scheduler))]
    [LocalizedCategory("txt_Category_Task_automation", typeof(D3API.Common.Properties.Resources))]
    [LocalizedHelpURI("url_SchedulerHelp", typeof(Scheduler.Properties.Scheduler))]
    [Extender("KernelPlugins")]
    public class TaskSchedulerManager : BasePlugin, IEventEndPoint
    {
        /// <summary>
        /// Name this object answers to as an event endpoint (EventEndPointName) and the Receiver
        /// that DoInMainThread puts on its events; the two must stay equal for the event to come
        /// back here.
        /// </summary>
        private const string MainThreadAddress = "TaskSchedulerMainThread";
        /// <summary>
        /// Event type that DoInMainThread sends and OnEvent matches in order to run
        /// DoTasksInMainThread.
        /// </summary>
        private const string Event_DoPendingTasks = "DoPendingTasks";

        /// <summary>
        /// Orders two ScheduledTask objects by Title using string.CompareTo, which compares by the
        /// current culture; an argument that is not a ScheduledTask becomes null through "as" and
        /// throws NullReferenceException.
        /// </summary>
        private class MainFormSortComparer : System.Collections.IComparer
        {
            public virtual int Compare(object x, object y)
            {
                return ((x as ScheduledTask).Title.CompareTo((y as ScheduledTask).Title));
            }
        }

        /// <summary>
        /// Debug log stream names, both registered in RunTaskScheduling; the first carries the
        /// scheduler's own entries written in this class.
        /// </summary>
        public const string DebugStream = "TaskScheduler";
        public const string DebugStream2 = "TaskScheduler+";
        /// <summary>
        /// reference to singleton instance of task scheduler manager. It must differ from 0.
        /// </summary>
        internal static TaskSchedulerManager Manager;
        
        /// <summary>
        /// Created in RunTaskScheduling under the name "scheduler.state" and removed from its saver
        /// in StopTaskScheduling, so it is null before scheduling starts.
        /// </summary>
        public SafeValueContainerRoot PersonalDataSafe;

        /// <summary>
        /// Actions gathered from the ScheduledTasks extension point by GetAvailableTasks and kept
        /// sorted by title; the add-step dialog lists them and GetActionByUid searches them.
        /// </summary>
        private SortBindingList<ActionInfo> _AvailableActions = new SortBindingList<ActionInfo>();

        /// <summary>
        /// Every trigger known to the scheduler, filled by LoadState and changed by AddTrigger and
        /// DeleteTrigger, which lock on the list itself.
        /// </summary>
        internal SortBindingList<TriggerInfo> _RunningTriggers = new SortBindingList<TriggerInfo>();
        /// <summary>
        /// The tasks shown in the main dialog; SaveState writes each one under the Tasks node.
        /// </summary>
        internal SortBindingList<ScheduledTask> _ScheduledTasks = new SortBindingList<ScheduledTask>();
        
        /// <summary>
        /// Actions waiting for the main thread, added by DoInMainThread; this list and
        /// MainThreadStarted are read and changed only while holding the lock on this list.
        /// </summary>
        private List<ActionWithResult> MainThreadQueue = new List<ActionWithResult>();
        /// <summary>
        /// Entries of MainThreadQueue already taken by DoTasksInMainThread; HashSet.Add returning
        /// false is what keeps an entry from being run twice.
        /// </summary>
        private HashSet<ActionWithResult> MainThreadStarted = new HashSet<ActionWithResult>();

        /// <summary>
        /// Settings access for the plugin, assigned in OnCreate for the manager instance; window
        /// placement and scheduler state are stored under its PluginPersonal node.
        /// </summary>
        private IPluginSitePersist PersistSite;
        /// <summary>
        /// Five-second timer for delayed trigger starts; it is non-null exactly while scheduling
        /// runs, and RunTaskScheduling and StopTaskScheduling use that as their started flag.
        /// </summary>
        private System.Windows.Forms.Timer ServiceTimer;
        /// <summary>
        /// Trigger factories built by BuildAvailableTriggerFactories; null until then, which is why
        /// LoadState has to run after it.
        /// </summary>
        private SortBindingList<TriggerFactoryInfo> _AvailableTriggerFactories;
        /// <summary>
        /// The main dialog while OpenSetupWnd shows it, null otherwise; OnAddNewTask,
        /// OnRefreshTimer and OnManageTriggers rely on it being set.
        /// </summary>
        private SelectListForm<ScheduledTask> MainForm;
        /// <summary>
        /// The trigger manager dialog while OnManageTriggers shows it; the add and edit trigger
        /// dialogs use it as their owner.
        /// </summary>
        private SelectListForm<TriggerInfo> TriggerForm;

        /// <summary>
        /// Task being edited; ValidateRenameTaskName reads it so a task may keep its own name, and
        /// the step dialogs use its title.
        /// </summary>
        private ScheduledTask CurrentlyEditingTask;
        /// <summary>
        /// Settings whose steps the step dialogs change; set only for the span of OnEditTaskSteps.
        /// </summary>
        private TaskSettings CurrentlyEditingTaskSettings;
        /// <summary>
        /// Trigger being edited, left out of the duplicate check in ValidateRenameTriggerName.
        /// </summary>
        private TriggerInfo CurrentlyEditingTrigger;
        /// <summary>
        /// Queue for non-parallel tasks, each run through TaskExecutor; created in OnCreate and
        /// stopped in StopTaskScheduling.
        /// </summary>
        private ActionQueue SequentalTasks;
        /// <summary>
        /// Connection to the MAIN_THREAD event channel, opened in OnCreate to receive
        /// SYS_INIT_COMPLETE and closed in OnShutdown.
        /// </summary>
        private IEventServerConnection MainThreadSubscription;
        /// <summary>
        /// Extender sets kept so StopTaskScheduling can shut them down.
        /// </summary>
        internal IExtenderSet TaskExtenders;
        internal IExtenderSet TriggerExtenders;

        /// <summary>
        /// The collection bound to the progress window: one ProgressItem without a step for each
        /// running task, plus one for each of its steps.
        /// </summary>
        internal class TaskProgressBatchImpl : ThreadSafeObservableCollection<ITaskProgress>, ITaskBatch
        {
            /// <summary>
            /// Returns the task row, the item with no step; First throws InvalidOperationException
            /// when the task has no row, and Cast throws if any entry is not a ProgressItem.
            /// </summary>
            public ProgressItem GetProgress(TaskInProgress task)
            {
                return this.Cast<ProgressItem>().First(t => t.Task == task && t.Step == null);
            }

            /// <summary>
            /// Returns the row for one step of the task, with the same throwing behaviour as the
            /// task-row lookup.
            /// </summary>
            public ProgressItem GetProgress(TaskInProgress task, ActionStep step)
            {
                return this.Cast<ProgressItem>().First(t => t.Task == task && t.Step == step);
            }
        }

        /// <summary>
        /// One row of the progress window. With Step null it stands for a whole task, otherwise for
        /// a single step, and the two kinds differ in State, Title and Cancellable. Numbers and
        /// text live in TaskProgress, whose change events are passed on under this row's own
        /// property names.
        /// </summary>
        internal class ProgressItem : ITaskProgress, INotifyPropertyChanged, IProgressCallback, ICancellable
        {
            internal TaskInProgress Task;
            internal ActionStep Step;

            /// <summary>
            /// A task row derives its state from whether a cancel was requested; a step row returns
            /// the value stored by the setter, which starts at Queued. Setting it also raises
            /// Status and Cancellable, since both depend on the state.
            /// </summary>
            public TaskState State
            {
                get
                {
                    if (this.Step == null)
                        return this.IsCancelRequested ? TaskState.Cancelled : TaskState.Running;
                    return StepState;
                }
                set
                {
                    // Task rows have no stored state, so assigning one is refused.
                    if (this.Step == null)
                        throw new NotSupportedException("Can't set state for task");
                    this.StepState = value;
                    this.RisePropertyChanged("Status");
                    this.RisePropertyChanged("Cancellable");
                }
            }

            private TaskState StepState;

            /// <summary>
            /// Task row: its range counts finished steps, from 0 up to the task's step count, and
            /// OnEndStepExecutionForProgress raises Position by one per step.
            /// </summary>
            public ProgressItem(TaskInProgress task)
            {
                this.Task = task;
                this.From = 0;
                this.Position = 0;
                this.To = task.StepCount;
                // Listening to its own TaskProgress is how changes made through a step's progress
                // callback reach the window.
                TaskProgress.PropertyChanged += OnPropertyChanged;
            }

            /// <summary>
            /// Step row: starts as Queued and leaves the TaskProgress range at its defaults until
            /// the step reports progress.
            /// </summary>
            public ProgressItem(TaskInProgress task, ActionStep step)
            {
                this.StepState = TaskState.Queued;
                this.Task = task;
                this.Step = step;
                TaskProgress.PropertyChanged += OnPropertyChanged;
            }

            private void RisePropertyChanged(string name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

            /// <summary>
            /// Renames TaskProgress notifications to the properties bound here: Position, From and
            /// To become Progress, Title becomes Text, and any other name passes through as it is.
            /// For example, a step setting Position to 40 raises "Progress" on this row.
            /// </summary>
            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                string name = e.PropertyName;
                switch (name)
                {
                    case "Position":
                    case "From":
                    case "To":
                        name = "Progress";
                        break;
                    case "Title":
                    case "Text":
                        name = "Text";
                        break;
                }
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Idle and Queued show an empty status; every other state shows the description
            /// GetDescription gives for the enum value. The setter throws, because status changes
            /// go through State.
            /// </summary>
            public string Status 
            {
                get
                {
                    switch (State)
                    {
                        case TaskState.Idle:
                        case TaskState.Queued:
                            return string.Empty;
                        default:
                            return State.GetDescription();
                    }
                }
                set
                {
                    throw new NotSupportedException("Set status by State");
                }
            }

            public double Position
            {
                get
                {
                    return TaskProgress.Position;
                }
                set
                {
                    TaskProgress.Position = value;
                }
            }

            /// <summary>
            /// Computed by TaskProgress.Percent, so it changes whenever Position, From or To
            /// change, as passed on by OnPropertyChanged.
            /// </summary>
            public double Progress
            {
                get
                {
                    return this.TaskProgress.Percent();
                }
            }


            public double From
            {
                get
                {
                    return TaskProgress.From;
                }
                set
                {
                    TaskProgress.From = value;
                }
            }

            public double To
            {
                get
                {
                    return TaskProgress.To;
                }
                set
                {
                    TaskProgress.To = value;
                }
            }

            /// <summary>
            /// A task row shows the task title; a step row shows the step title indented by four
            /// spaces so it reads as nested under its task. The setter writes TaskProgress.Title,
            /// which this getter does not read; that value shows up in Text instead.
            /// </summary>
            public string Title
            {
                get
                {
                    if (this.Step == null)
                        return Task.SourceTask.Title;
                    return "    " + Step.Title;
                }
                set
                {
                    TaskProgress.Title = value;
                }
            }

            /// <summary>
            /// Joins the TaskProgress title and text on two lines, or returns whichever one is
            /// non-empty. For example, Title "Copy" and Text "3 files" give "Copy\n3 files".
            /// </summary>
            public string Text
            {
                get
                {
                    if (string.IsNullOrEmpty(this.TaskProgress.Title))
                        return this.TaskProgress.Text;
                    if (string.IsNullOrEmpty(this.TaskProgress.Text))
                        return this.TaskProgress.Title;
                    return this.TaskProgress.Title + "\n" + this.TaskProgress.Text;
                }
                set
                {
                    this.TaskProgress.Text = value;
                }
            }

            /// <summary>
            /// A task row can always be cancelled through itself. A step row offers cancelling only
            /// while Running or Cancelled and only once the step has registered a cancellable with
            /// TaskProgress; Queued and Done steps return null.
            /// </summary>
            public ICancellable Cancellable
            {
                get
                {
                    if (this.Step == null)
                        return this;
                    if (!(this.State == TaskState.Running || this.State == TaskState.Cancelled))
                        return null;
                    if (this.TaskProgress.Cancellable != null)
                        return this;
                    return null;
                }
                // Task rows refuse a cancellable. When a cancel was requested before the step
                // registered its cancellable, the new one is cancelled at once, so a late
                // registration still stops.
                set
                {
                    if (this.Step == null)
                        throw new NotSupportedException("Step == null");
                    this.TaskProgress.Cancellable = value;
                    if (this.IsCancelRequested && value != null)
                    {
                        value.Cancel();
                    }
                }
            }

            private TaskProgressImpl _TaskProgress = new TaskProgressImpl();

            public TaskProgressImpl TaskProgress
            {
                get
                {
                    return this._TaskProgress;
                }
            }

            /// <summary>
            /// Cancels the whole task, even from a step row, then raises Status and Cancellable so
            /// the window redraws both.
            /// </summary>
            public void Cancel()
            {
                this.Task.Cancel();
                this.RisePropertyChanged("Status");
                this.RisePropertyChanged("Cancellable");
            }

            public bool IsCancelRequested
            {
                get { return this.Task.IsCancelRequested; }
            }
        }

        /// <summary>
        /// Shared by the progress window and the begin and end handlers;
        /// OnBeginTaskExecutionForProgress fills it and OnEndTaskExecutionForProgress empties it
        /// task by task.
        /// </summary>
        internal TaskProgressBatchImpl ProgressBatch = new TaskProgressBatchImpl();

        public TaskSchedulerManager()
        {
        }

        /// <summary>
        /// Registers this assembly's resource manager for the localized attributes, then makes this
        /// instance the manager only when no manager exists yet and the site id matches the kernel
        /// scheduler entry; any other instance stays passive. The manager creates the sequential
        /// queue and subscribes to SYS_INIT_COMPLETE, whose arrival in OnEvent starts
        /// RunTaskScheduling.
        /// </summary>
        protected override void OnCreate()
        {
            NetHelpers.Localized.LocalizedDisplayNameAttribute.SetResourceManager("Scheduler", Scheduler.Properties.Scheduler.ResourceManager);
            D3API.PropertyGrid.LocalizedDescriptionAttribute.SetResourceManager("Scheduler", Scheduler.Properties.Scheduler.ResourceManager);
            D3API.PropertyGrid.LocalizedCategoryAttribute.SetResourceManager("Scheduler", Scheduler.Properties.Scheduler.ResourceManager);

            if (Manager == null)
            {
                if (this.Site.UniqueId == "KernelPlugins.Kernel-Scheduler.TaskSchedulerManager")
                {
                    // Non-parallel tasks queued here are handed to TaskExecutor one at a time.
                    SequentalTasks = new ActionQueue("SequentalTasks", this.TaskExecutor);
                    // Store reference to manager
                    Manager = this;
                    // subscribe to main thread for executing core tasks.
                    MainThreadSubscription = EventManager.Connect(this, "MAIN_THREAD");
                    MainThreadSubscription.Subscribe("SYS_INIT_COMPLETE", null, null);
                    PersistSite = this.Site as IPluginSitePersist;
                }
            }
        }

        /// <summary>
        /// Only the instance that became Manager stops scheduling and disconnects; the static
        /// reference is cleared so a later OnCreate can claim it again.
        /// </summary>
        protected override void OnShutdown()
        {
            // Needed for empty menu if no task manager in dll
            _AvailableActions.Clear();
            // Has task manager been started
            if (Manager == this)
            {
                Manager.StopTaskScheduling();
                Manager = null;
                MainThreadSubscription.Disconnect();
                MainThreadSubscription = null;
            }
        }

        /// <summary>
        /// Goes through the static Manager, so the setup window runs on the manager instance
        /// whichever plugin object receives the call.
        /// </summary>
        public void DoSetup(IAction act, object obj, object param)
        {
            Manager.OpenSetupWnd();
        }

        /// <summary>
        /// Shows the task list as a modal dialog. While it is open a one-second timer refreshes the
        /// list; after it closes, window placement is stored, the timer is disposed and all
        /// triggers and tasks are saved. MainForm is cleared in finally, also when the dialog
        /// throws.
        /// </summary>
        private void OpenSetupWnd()
        {
            SelectListForm<ScheduledTask> form = null;
            try
            {
                form = new SelectListForm<ScheduledTask>();
                using (form)
                {
                    // This timer drives OnRefreshTimer, which redraws the list only when tasks
                    // report changes.
                    System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer() { Interval = 1000 };
                    _ScheduledTasks.Sort(delegate(ScheduledTask x) { return x.Title; });
                    form.Text = Scheduler.Properties.Scheduler.title_OpenSetupWnd;
                    form.Source = _ScheduledTasks;
                    this.MainForm = form;

                    // Each dialog here keeps its placement under a WndStates path in the personal
                    // settings node, loaded before ShowDialog and saved after it.
                    WindowStateData.LoadWndState(form, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\MainForm");

                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_Add, DialogResult.None, this.OnAddNewTask, true, false);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_Edit, DialogResult.None, this.OnEditTask, true, true);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_TaskComposition, DialogResult.None, this.OnEditTaskSteps, true, true);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_Delete, DialogResult.None, this.OnDeleteTask, true, false);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_DoNow, DialogResult.None, this.OnDoTaskNow, true, false);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_ShowProgress, DialogResult.None, this.OnShowLog, true, false);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_AssignTriggers, DialogResult.None, this.OnAssignTriggers, false, false);
                    this.MainForm.AddButton(Scheduler.Properties.Scheduler.txt_ManageTriggers, DialogResult.None, this.OnManageTriggers, false, false);
                    tmr.Tick += OnRefreshTimer;
                    tmr.Start();

                    this.MainForm.ShowDialog();

                    WindowStateData.SaveWndState(form, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\MainForm");

                    tmr.Stop();
                    tmr.Dispose();
                    // Edits made through this dialog and the dialogs it opens reach the settings
                    // store here.
                    Manager.SaveState();
                }
            }
            finally
            {
                this.MainForm = null;
            }
        }

        /// <summary>
        /// Edits a new task's settings. Only on OK do the title and edited settings go onto the
        /// task and the task join the list, so a cancel leaves nothing behind. The list is then
        /// resorted and the new task selected in MainForm, which must be open.
        /// </summary>
        private void OnAddNewTask(object sender, EventArgs e)
        {
            ScheduledTask task = new ScheduledTask();

            using (var editor = new EditProp(task.TunableSettings))
            {
                editor.Text = Scheduler.Properties.Scheduler.txt_NewTask;
                editor.TitleText = Scheduler.Properties.Scheduler.txt_NewTask;
                editor.PropBoxTitle = Scheduler.Properties.Scheduler.txt_NewTaskProperties;
                editor.NameValidator = ValidateNewTaskName;
                // The extra button opens the notification settings for the TaskSettings being
                // edited, owned by the editor.
                editor.ExternalBtnHandler = delegate(object o, EventArgs args)
                                              {
                                                  NotifySettingsWnd wnd = new NotifySettingsWnd(editor.EditingObject as TaskSettings);
                                                  wnd.ShowDialog(editor);
                                              };

                editor.ExternalBtnText = Scheduler.Properties.Scheduler.btn_SetUpMail;

                WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskForm");

                DialogResult res = editor.ShowDialog();

                WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskForm");

                if (res != DialogResult.OK)
                    return;
                task.Title = editor.TitleValue;
                task.TunableSettings = editor.EditingObject;
            }
            _ScheduledTasks.Add(task);
            _ScheduledTasks.Sort(delegate(ScheduledTask x) { return x.Title; });
            this.MainForm.SelectSingle(task);
        }

        /// <summary>
        /// Rejects a blank or whitespace-only name with a message, then rejects a name equal to an
        /// existing task title. The blank check uses the trimmed name while the duplicate check
        /// compares the name as entered.
        /// </summary>
        private bool ValidateNewTaskName(string name, out string message)
        {
            message = string.Empty;
            string title = name;
            title = title?.Trim();
            if (string.IsNullOrEmpty(title))
            {
                message = Scheduler.Properties.Scheduler.msg_NameOfTaskNotSet;
                return false;
            }
            bool valid = (_ScheduledTasks.FirstOrDefault(x => x.Title == name) == null);
            if (!valid)
                message = Scheduler.Properties.Scheduler.msg_NameOfTaskIsUse;
            return valid;
        }

        /// <summary>
        /// Works like ValidateNewTaskName but skips the task being edited, so keeping the title
        /// "Backup" on the task called "Backup" passes. A blank name returns false with an empty
        /// message.
        /// </summary>
        private bool ValidateRenameTaskName(string name, out string message)
        {
            message = string.Empty;
            string title = name;
            title = title?.Trim();
            if (string.IsNullOrEmpty(title))
                return false;

            bool valid = (_ScheduledTasks.FirstOrDefault(x => x.Title == name && x != this.CurrentlyEditingTask) == null);
            if (!valid)
            {
                message = Scheduler.Properties.Scheduler.msg_NameOfTaskIsUse;
            }
            return valid;
        }

        /// <summary>
        /// Handler for the Select button, which carries DialogResult.None: the dialog closes with
        /// OK only when an action is selected, otherwise the click does nothing.
        /// </summary>
        private void OnSelectTaskToAdd(object sender, EventArgs e)
        {
            // Do not allow closing without selecting a task
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionInfo> listform = form as SelectListForm<ActionInfo>;
            if (listform.Selected.Count == 0)
                return;

            listform.DialogResult = DialogResult.OK;
            listform.Close();
        }

        /// <summary>
        /// Edits the first selected task's settings and title. The object returned by
        /// TunableSettings is edited and assigned back only on OK. In finally the editing marker is
        /// cleared, the list resorted and the task reselected, on cancel as well.
        /// </summary>
        private void OnEditTask(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ScheduledTask> listform = form as SelectListForm<ScheduledTask>;
            ScheduledTask sel = listform.Selected.FirstOrDefault();
            if (sel == null)
                return;
            try
            {
                // Set before the editor opens because ValidateRenameTaskName reads it while the
                // user types.
                this.CurrentlyEditingTask = sel;
                object clone_tunable_settings = (this.CurrentlyEditingTask as ITunable)?.TunableSettings;

                using (var editor = new EditProp(clone_tunable_settings))
                {
                    editor.Text = string.Format(Properties.Scheduler.msg_EditPropertyOfTaskFormat, sel.Title); ;
                    editor.TitleText = Properties.Scheduler.msg_NameOfTask;
                    editor.TitleValue = sel.Title;
                    editor.PropBoxTitle = string.Format(Properties.Scheduler.txt_PropertiesOfFormat, sel.Title);
                    editor.NameValidator = ValidateRenameTaskName;
                    editor.ExternalBtnHandler = delegate(object o, EventArgs args)
                          {
                              NotifySettingsWnd wnd = new NotifySettingsWnd(editor.EditingObject as TaskSettings);
                              wnd.ShowDialog(editor);
                          };
                    editor.ExternalBtnText = Scheduler.Properties.Scheduler.btn_SetUpMail;

                    WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskForm");

                    DialogResult res = editor.ShowDialog();

                    WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskForm");

                    if (res != DialogResult.OK)
                        return;
                    // The local named trigger holds the task itself cast to ITunable; the edited
                    // settings object is assigned back through it.
                    ITunable trigger = this.CurrentlyEditingTask as ITunable;
                    if (trigger != null)
                        trigger.TunableSettings = clone_tunable_settings;
                    sel.Title = editor.TitleValue;
                }
            }
            finally
            {
                CurrentlyEditingTask = null;
                _ScheduledTasks.Sort(delegate(ScheduledTask x) { return x.Title; });
                listform.SelectSingle(sel);
            }
        }

        /// <summary>
        /// Asks once, then unbinds and removes every selected task, not only the first one.
        /// </summary>
        private void OnDeleteTask(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ScheduledTask> listform = form as SelectListForm<ScheduledTask>;
            ScheduledTask sel = listform.Selected.FirstOrDefault();
            if (sel == null)
                return;

            if (MessageBox.Show(Scheduler.Properties.Scheduler.question_AreYouReallyWantToDeleteSelectedTasks, Scheduler.Properties.Scheduler.txt_DeleteTasks, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // Just set the task with its triggers to idle state
            foreach (ScheduledTask t in listform.Selected)
            {
                t.Unbind();
                _ScheduledTasks.Remove(t);
            }
            listform.RefreshList();
        }

        private void OnShowLog(object sender, EventArgs e)
        {
            ShowProgress();
        }

        /// <summary>
        /// Opens the progress window on the manager's batch with its own settings node for window
        /// placement.
        /// </summary>
        private void ShowProgress()
        {
            TaskProgressHelper.ShowProgressWindow(Manager.ProgressBatch, PersistSite.GetSettingsNode(SettingsScope.PluginPersonal).CreateNode("TaskProgressWnd", ""));
        }

        private void HideProgress()
        {
            TaskProgressHelper.CloseProgressWindow();
        }

        /// <summary>
        /// Runs the first selected task at once, through a TriggerInfo with no trigger or factory
        /// and the UID "DirectTaskRun". A disabled task runs only after the user agrees. The
        /// progress window opens first; a failure to show it is logged and the task still runs.
        /// </summary>
        private void OnDoTaskNow(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ScheduledTask> listform = form as SelectListForm<ScheduledTask>;
            ScheduledTask sel = listform.Selected.FirstOrDefault();
            if (sel == null)
                return;
            TriggerInfo ti = new TriggerInfo(null, null, "DirectTaskRun", Scheduler.Properties.Scheduler.msg_TaskStartedDirectlyFromTaskManager);

            if (!sel.Enabled
                &&
                MessageBox.Show(Scheduler.Properties.Scheduler.question_ActIsNotEnabled_DoIt, Scheduler.Properties.Scheduler.cap_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            try
            {
                TaskProgressHelper.ShowProgressWindow(Manager.ProgressBatch, PersistSite.GetSettingsNode(SettingsScope.PluginPersonal).CreateNode("TaskProgressWnd", ""));
            }
            catch (Exception ex)
            {
                // A progress window that can't be shown (WPF under Mono) does not keep the task from running.
                DebugLog.DoDbgLog(DebugStream, "OnDoTaskNow", "Progress window not shown: " + ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
            sel.OnTrigger(ti, true);
        }

        /// <summary>
        /// Shows all running triggers with the ones already bound to the task ticked. On Apply the
        /// ticked triggers replace the task's bindings through SetTriggers; for example, with
        /// triggers A, B and C and only B bound, ticking A and clearing B leaves the task bound to
        /// A alone.
        /// </summary>
        private void OnAssignTriggers(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ScheduledTask> listform = form as SelectListForm<ScheduledTask>;
            ScheduledTask sel = listform.Selected.FirstOrDefault();
            if (sel == null)
                return;

            SelectListForm<TriggerSelector> trgform = new SelectListForm<TriggerSelector>();

            SortBindingList<TriggerSelector> src = new SortBindingList<TriggerSelector>();
            List<TriggerInfo> binded = sel.GetBindedTriggers();
            foreach (TriggerInfo tr in _RunningTriggers)
            {
                // Bound triggers are matched by UID, not by reference.
                src.Add(new TriggerSelector(tr) { Selected = (binded.FirstOrDefault(x => x.UID == tr.UID) != null) });
            }

            using (trgform)
            {
                src.Sort(delegate(TriggerSelector x) { return x.Title; });
                trgform.Text = Scheduler.Properties.Scheduler.title_AssignTriggers;
                trgform.Source = src;
                trgform.MultiSelect = true;
                trgform.AddButton(Scheduler.Properties.Scheduler.txt_Apply, DialogResult.OK, null, true, true);
                trgform.AddButton(Scheduler.Properties.Scheduler.txt_Cancel, DialogResult.Cancel, null, false, false);

                WindowStateData.LoadWndState(trgform, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerList");

                DialogResult res = trgform.ShowDialog(form);

                WindowStateData.SaveWndState(trgform, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerList");

                if (res != DialogResult.OK)
                    return;
                // Create trigger list
                List<TriggerInfo> triggers = new List<TriggerInfo>();
                foreach (TriggerSelector t in src)
                {
                    if (t.Selected)
                        triggers.Add(t.Trigger);
                }
                // Passes the full new set; clearing every tick passes an empty list.
                sel.SetTriggers(triggers);

                listform.RefreshList();
            }
        }

        private void OnSave(object sender, EventArgs e)
        {
            SaveState();
        }

        /// <summary>
        /// Interlocked.Exchange reads and zeroes ScheduledTask.ChangedCount in one step, so a
        /// change counted between the read and the reset is not lost, and the list is redrawn at
        /// most once per tick and only when the count was non-zero.
        /// </summary>
        private void OnRefreshTimer(object sender, EventArgs e)
        {
            if (Interlocked.Exchange(ref ScheduledTask.ChangedCount, 0) != 0)
                MainForm.RefreshList();
        }

        /// <summary>
        /// Returns null when no trigger has this UID.
        /// </summary>
        internal TriggerInfo FindTrigger(string uid)
        {
            return _RunningTriggers.FirstOrDefault(x => x.UID == uid);
        }

        internal BindingList<ActionInfo> AvailableActions
        {
            get { return _AvailableActions; }
        }

        internal BindingList<ScheduledTask> ScheduledTasks
        {
            get { return _ScheduledTasks; }
        }

        internal SortBindingList<TriggerFactoryInfo> AvailableTriggerFactories
        {
            get { return this._AvailableTriggerFactories; }
        }

        /// <summary>
        /// Two dialogs: pick a factory, then name and configure the trigger. The trigger is created
        /// with a new GUID as its UID before the editor opens and reaches _RunningTriggers only on
        /// OK; cancelling drops it. A trigger without tunable settings gets an editor on a null
        /// object.
        /// </summary>
        private void OnAddNewTrigger(object sender, EventArgs e)
        {
            TriggerFactoryInfo fi;

            using (SelectListForm<TriggerFactoryInfo> fact_select_form = new SelectListForm<TriggerFactoryInfo>())
            {
                fact_select_form.Text = Scheduler.Properties.Scheduler.title_SelectTriggerFactory;
                fact_select_form.Source = this._AvailableTriggerFactories;
                fact_select_form.MultiSelect = false;
                fact_select_form.AddButton(Scheduler.Properties.Scheduler.txt_Select, DialogResult.None,
                                this.OnSelectTriggerFactoryToAdd, true, true);
                fact_select_form.AddButton(Scheduler.Properties.Scheduler.txt_Cancel, DialogResult.Cancel, null, false, false);

                WindowStateData.LoadWndState(fact_select_form, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerFactoryList");

                DialogResult res = fact_select_form.ShowDialog(this.TriggerForm);

                WindowStateData.SaveWndState(fact_select_form, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerFactoryList");

                if (res != DialogResult.OK)
                    return;
                // First finds an item because OnSelectTriggerFactoryToAdd closes the dialog with
                // OK only when a factory is selected.
                fi = fact_select_form.Selected.First();
            }

            ITrigger trigger;
            string uid = Guid.NewGuid().ToString();
            trigger = fi.Factory.CreateTrigger(uid);
            ITunable tunable = trigger as ITunable;
            object clone_tunable_settings = (tunable != null) ? tunable.TunableSettings : null;
            {
                string name = "";
                using (var editor = new EditProp(clone_tunable_settings))
                {
                    editor.Text = string.Format(Scheduler.Properties.Scheduler.msg_CreateTriggerOfTypeFormat, fi.Title);
                    editor.TitleText = Scheduler.Properties.Scheduler.msg_EnterNameForNewTrigger;
                    editor.PropBoxTitle = Scheduler.Properties.Scheduler.msg_PropertiesOfTrigger;
                    editor.NameValidator = ValidateNewTriggerName;

                    WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerProp");

                    DialogResult res = editor.ShowDialog(this.TriggerForm);

                    WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerProp");

                    if (res != DialogResult.OK)
                        return;
                    name = editor.TitleValue;
                    if (tunable != null)
                        tunable.TunableSettings = clone_tunable_settings;
                }
                // The list is resorted by title and the new trigger selected in the open manager
                // dialog.
                TriggerInfo ti = AddTrigger(trigger, fi.Factory, uid, name);
                _RunningTriggers.Sort(delegate(TriggerInfo x) { return x.Title; });
                this.TriggerForm.SelectSingle(ti);
            }
        }

        /// <summary>
        /// Blank names and names equal to an existing trigger title fail, with no message in either
        /// case.
        /// </summary>
        private bool ValidateNewTriggerName(string name, out string message)
        {
            message = string.Empty;
            string title = name;
            title = title?.Trim();
            if (string.IsNullOrEmpty(title))
                return false;
            
            return _RunningTriggers.FirstOrDefault(x => x.Title == name) == null;
        }

        /// <summary>
        /// Like ValidateNewTriggerName but ignores the trigger being edited, so a trigger can keep
        /// its own name.
        /// </summary>
        private bool ValidateRenameTriggerName(string name, out string message)
        {
            message = string.Empty;
            string title = name;
            title = title?.Trim();
            if (string.IsNullOrEmpty(title))
                return false;

            return _RunningTriggers.FirstOrDefault(x => x.Title == name && x != this.CurrentlyEditingTrigger) == null;
        }

        /// <summary>
        /// Triggers without tunable settings can't be edited and get a message. Title and settings
        /// are applied only on OK. Finally resorts, reselects the edited trigger and refreshes the
        /// list, clearing CurrentlyEditingTrigger last because the select call reads it.
        /// </summary>
        private void OnEditTrigger(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<TriggerInfo> listform = form as SelectListForm<TriggerInfo>;

            TriggerInfo selected = listform.Selected.FirstOrDefault();
            if (selected == null)
                return;
            ITunable tunable = selected.Trigger as ITunable;
            if (tunable == null)
            {
                MessageBox.Show(Scheduler.Properties.Scheduler.msg_TriggerHasNotTunableParameters);
                return;
            }
            try
            {
                this.CurrentlyEditingTrigger = selected;
                object clone_tunable_settings = tunable.TunableSettings;

                using (var editor = new EditProp(clone_tunable_settings))
                {
                    editor.Text = string.Format(Properties.Scheduler.msg_EditPropertyOfTriggerFormat, selected.Title); ;
                    editor.TitleText = Properties.Scheduler.msg_NameOfTrigger;
                    editor.TitleValue = selected.Title;
                    editor.PropBoxTitle = Properties.Scheduler.msg_PropertiesOfTrigger;
                    editor.NameValidator = ValidateRenameTriggerName;

                    WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerProp");

                    DialogResult res = editor.ShowDialog(this.TriggerForm);

                    WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerProp");

                    if (res != DialogResult.OK)
                        return;
                    selected.Title = editor.TitleValue;
                    tunable.TunableSettings = clone_tunable_settings;
                }
            }
            finally
            {
                _RunningTriggers.Sort(delegate(TriggerInfo x) { return x.Title; });
                this.TriggerForm.SelectSingle(this.CurrentlyEditingTrigger);
                listform.RefreshList();
                this.CurrentlyEditingTrigger = null;
            }

        }
        
        /// <summary>
        /// Each selected trigger goes through DeleteTrigger, which disables it, takes it out of the
        /// list and unbinds it from every task.
        /// </summary>
        private void OnDeleteTrigger(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<TriggerInfo> listform = form as SelectListForm<TriggerInfo>;

            if (listform.Selected.Count <= 0)
                return;
            if (MessageBox.Show(form, Scheduler.Properties.Scheduler.question_AreYouReallyWantToDeleteSelectedTriggers, Scheduler.Properties.Scheduler.txt_DeleteTriggers, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            foreach (TriggerInfo ti in listform.Selected)
                DeleteTrigger(ti.Trigger);
        }
        
        /// <summary>
        /// Switches every selected trigger on, then redraws the list.
        /// </summary>
        private void OnEnableTrigger(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<TriggerInfo> listform = form as SelectListForm<TriggerInfo>;

            if (listform.Selected.Count <= 0)
                return;

            foreach (TriggerInfo ti in listform.Selected)
                ti.Enabled = true;
            listform.RefreshList();
        }

        /// <summary>
        /// Switches every selected trigger off, then redraws the list.
        /// </summary>
        private void OnDisableTrigger(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<TriggerInfo> listform = form as SelectListForm<TriggerInfo>;

            if (listform.Selected.Count <= 0)
                return;

            foreach (TriggerInfo ti in listform.Selected)
                ti.Enabled = false;
            listform.RefreshList();
        }

        /// <summary>
        /// Same close rule as OnSelectTaskToAdd, for the factory dialog.
        /// </summary>
        private void OnSelectTriggerFactoryToAdd(object sender, EventArgs e)
        {
            // Do not allow closing without selecting a factory
            Form form = (sender as Control).FindForm();
            SelectListForm<TriggerFactoryInfo> listform = form as SelectListForm<TriggerFactoryInfo>;
            if (listform.Selected.Count == 0)
                return;

            listform.DialogResult = DialogResult.OK;
            listform.Close();
        }

        /// <summary>
        /// TriggerForm stays in a field while the dialog is open so the add and edit handlers can
        /// use it as owner. After it closes the field is cleared and the main list refreshed.
        /// </summary>
        private void OnManageTriggers(object sender, EventArgs e)
        {
            try
            {
                TriggerForm = new SelectListForm<TriggerInfo>();
                using (TriggerForm)
                {
                    _RunningTriggers.Sort(delegate(TriggerInfo x) { return x.Title; });
                    TriggerForm.Text = Scheduler.Properties.Scheduler.title_ManageTriggers;
                    TriggerForm.Source = _RunningTriggers;
                    TriggerForm.MultiSelect = false;
                    TriggerForm.AddButton(Scheduler.Properties.Scheduler.txt_Add, DialogResult.None, this.OnAddNewTrigger, true, false);
                    TriggerForm.AddButton(Scheduler.Properties.Scheduler.txt_Edit, DialogResult.None, this.OnEditTrigger, true, true);
                    TriggerForm.AddButton(Scheduler.Properties.Scheduler.txt_Delete, DialogResult.None, this.OnDeleteTrigger, true, false);
                    TriggerForm.AddButton(Scheduler.Properties.Scheduler.txt_Close, DialogResult.Cancel, null, false, false);

                    WindowStateData.LoadWndState(TriggerForm, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerManager");

                    TriggerForm.ShowDialog();

                    WindowStateData.SaveWndState(TriggerForm, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TriggerManager");
                }
            }
            finally
            {
                TriggerForm = null;
                this.MainForm.RefreshList();
            }
        }

        /// <summary>
        /// Rebuilds the action list from the ScheduledTasks extension point and keeps the extender
        /// set in TaskExtenders for shutdown. An extender whose GetActionsFor throws is logged and
        /// skipped; a null result adds nothing.
        /// </summary>
        private void GetAvailableTasks()
        {
            // Clear action list
            _AvailableActions.Clear();
            // Find tasks provided by extensions
            IExtensionPoint pt = SolrovanEnvironment.PluginManagerImpl.DefineExtensionPoint("ScheduledTasks", typeof(IActionExtender));
            IExtenderSet extenders = TaskExtenders = pt.CreateExtenders("MainScheduler");
            foreach (IActionExtender x in extenders)
            {
                IEnumerable<IAction> list = null;
                try
                {
                    list = x.GetActionsFor(null);
                }
                catch (Exception e)
                {
                    DebugLog.DoDbgLog(DebugStream, this.GetType().ToString(), string.Format("Extender {0} failed to get actions.Exception:{1}", x.GetType(), e.ToString()), EVT_LOG_TYPE.DL_TEXT);
                    continue;
                }
                if (list != null)
                {
                    foreach (IAction act in list)
                        _AvailableActions.Add(new ActionInfo(act));
                }
                // Sorting runs after each extender, so the list ends up sorted by title.
                _AvailableActions.Sort(delegate(ActionInfo x) { return x.Title; });
            }
        }

        /// <summary>
        /// Collects factories from the TaskTriggers extension point. A factory whose UID is already
        /// present is logged and left out, so the first one with that UID wins; the
        /// ArgumentException is caught right away and serves only to reach the logging call.
        /// </summary>
        private void BuildAvailableTriggerFactories()
        {
            IExtensionPoint pt = SolrovanEnvironment.PluginManagerImpl.DefineExtensionPoint("TaskTriggers", typeof(ITriggerFactory));
            IExtenderSet extenders = TriggerExtenders = pt.CreateExtenders("MainScheduler");
            _AvailableTriggerFactories = new SortBindingList<TriggerFactoryInfo>();
            foreach (ITriggerFactory ext in extenders)
            {
                try
                {
                    if (_AvailableTriggerFactories.FirstOrDefault(x => x.UID == ext.UID) != null)
                        throw new ArgumentException("TriggerFactoryDuplicationUid");
                    _AvailableTriggerFactories.Add(new TriggerFactoryInfo(ext));
                }
                catch (ArgumentException e)
                {
                    FentetorException.AssertAndLog("Trigger factory UID duplication found UID:" + ext.UID, e);
                }
            }
        }

        /// <summary>
        /// Runs on SYS_INIT_COMPLETE; a non-null ServiceTimer means it already ran. The order
        /// matters: actions and trigger factories are gathered before LoadState, which looks up
        /// factories by UID and would throw on a null factory list.
        /// </summary>
        private void RunTaskScheduling()
        {
            if (this.ServiceTimer != null)
                return; // Already running
            // Progress handlers are attached here, so ProgressBatch gets rows only once scheduling
            // has started.
            OnBeginTaskExecution += this.OnBeginTaskExecutionForProgress;
            OnEndTaskExecution += this.OnEndTaskExecutionForProgress;
            OnBeginStepExecution += this.OnBeginStepExecutionForProgress;
            OnEndStepExecution += this.OnEndStepExecutionForProgress;

            this.PersonalDataSafe = new SafeValueContainerRoot("scheduler.state");

            DebugLog.Register(DebugStream, "Task scheduler", true);
            DebugLog.Register(DebugStream2, "Task scheduler detailed", false);
            ServiceTimer = new System.Windows.Forms.Timer() { Interval = 5000 };
            ServiceTimer.Tick += this.ServiceTimer_Tick;
            ServiceTimer.Start();
            GetAvailableTasks();
            BuildAvailableTriggerFactories();
            this.LoadState();
            DebugLog.DoDbgLog(DebugStream, "RunTaskScheduling", "Settings are loaded", EVT_LOG_TYPE.DL_TEXT);
        }

        /// <summary>
        /// Loads only when the site supports persistence and the personal node exists; otherwise
        /// the lists stay as they are.
        /// </summary>
        private void LoadState()
        {
            IPluginSitePersist pers = this.Site as IPluginSitePersist;
            if (pers != null)
            {
                IValueContainer c = pers.GetSettingsNode(SettingsScope.PluginPersonal);
                if (c != null)
                    LoadState(c);
            }
        }
        
        /// <summary>
        /// Rebuilds triggers, then tasks, from the tree SaveState writes. Each Triggers child needs
        /// a factory UID, a trigger UID that is not yet taken and a known factory; a child missing
        /// any of these is logged and skipped. Triggers are created disabled and switched on only
        /// after the tasks are loaded.
        /// </summary>
        private void LoadState(IValueContainer cont)
        {
            _RunningTriggers.Clear();
            List<TriggerInfo> enabled_triggers = new List<TriggerInfo>();
            IValueContainer trnode = cont.FindNode("Triggers");

            IValueContainer trc;
            if (trnode != null)
            {
                foreach (IValueContainer tr in trnode)
                {
                    string factory_uid = tr.GetValue("FactoryUID") as string;
                    if (String.IsNullOrEmpty(factory_uid))
                    {
                        FentetorException.AssertAndLog("Empty factory UID: " + factory_uid, null);
                        continue;
                    }
                    string trigger_title = tr.GetValue("TriggerTitle") as string;
                    string trigger_uid = tr.GetValue("TriggerUID") as string;
                    if (string.IsNullOrEmpty(trigger_uid))
                    {
                        // SaveState writes no TriggerUID value but names each node by the UID, so
                        // the node name serves as the UID.
                        trigger_uid = tr.ContainerName;
                    }
                    if (string.IsNullOrEmpty(trigger_uid))
                    {
                        FentetorException.AssertAndLog("Empty factory UID: " + factory_uid, null);
                        continue;
                    }
                    if (_RunningTriggers.FirstOrDefault(x => x.UID == trigger_uid) != null)
                    {
                        FentetorException.AssertAndLog("Trigger UID duplicated! Title:" + trigger_title + ", UID:" + trigger_uid, null);
                        continue;
                    }
                    TriggerFactoryInfo fi = _AvailableTriggerFactories.FirstOrDefault(x => x.UID == factory_uid);
                    if (fi == null)
                    {
                        FentetorException.AssertAndLog("No trigger factory with UID:" + factory_uid, null);
                        continue;
                    }
                    trc = tr.FindNode("TriggerParams");
                    ITrigger trigger = fi.Factory.CreateTrigger(trigger_uid);
                    // A new trigger has to start disabled; one that does not is switched off and
                    // reported.
                    if (trigger.Enabled)
                    {
                        trigger.Enabled = false;
                        FentetorException.AssertAndLog("Trigger should not be enabled after creation! Type:" + trigger.GetType().ToString(), null);
                    }
                    ITunable sett = trigger as ITunable;
                    IVCDeserializable deser = null;
                    if (sett != null)
                    {
                        deser = sett.TunableSettings as IVCDeserializable;
                    }
                    if ((deser != null) && (trc != null))
                    {
                        try
                        {
                            // Settings load into the object returned by TunableSettings and are
                            // assigned back; a trigger whose settings fail to load is left out
                            // entirely.
                            deser.LoadFrom(trc);
                            sett.TunableSettings = deser;
                        }
                        catch(Exception e)
                        {
                            FentetorException.AssertAndLog( "Trigger failed to deserialize", e );
                            continue;
                        }
                    }
                    // Convert.ToInt32 turns a missing value (null) into 0, and SaveState writes
                    // Enabled only for enabled triggers, so an absent value means disabled.
                    int enabled = Convert.ToInt32(tr.GetValue("Enabled"));
                    TriggerInfo ti = new TriggerInfo(trigger, fi.Factory, trigger_uid, trigger_title);
                    if (enabled != 0)
                        enabled_triggers.Add(ti);
                    // A schedule trigger paused until a future time waits: the time goes into
                    // DelayedStartTime and ServiceTimer_Tick switches the trigger on once it has
                    // passed.
                    var cronos = trigger as ScheduleChronosTrigger;
                    if (cronos != null && cronos.PauseUntilThisTime > DateTime.Now)
                    {
                        ti.DelayedStartTime = cronos.PauseUntilThisTime;
                    }
                    _RunningTriggers.Add(ti);
                }
            }
            IValueContainer tsnode = cont.FindNode("Tasks");
            if (tsnode != null)
            {
                foreach (IValueContainer ts in tsnode)
                {
                    ScheduledTask task = new ScheduledTask();
                    try
                    {
                        // A task that throws while loading is logged and not added to the list.
                        task.LoadFrom(ts);
                        _ScheduledTasks.Add(task);
                    }
                    catch (Exception e)
                    {
                        FentetorException.AssertAndLog("Can't load task from node:" + ts.ContainerName, e);
                        continue;
                    }
                }
                // Only triggers with no delayed start are enabled here; delayed ones wait for the
                // timer.
                foreach (TriggerInfo ti in enabled_triggers)
                {
                    if (ti.DelayedStartTime.Ticks == 0)
                        ti.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Writes the state into the personal node, then saves the private parameters so it reaches
        /// storage.
        /// </summary>
        private void SaveState()
        {
            IPluginSitePersist pers = this.Site as IPluginSitePersist;
            if (pers != null)
            {
                IValueContainer c = pers.GetSettingsNode(SettingsScope.PluginPersonal);
                if (c != null)
                {
                    SaveState(c);
                    SolrovanEnvironment.ConfigurationImpl.SavePrivateParameters();
                }
            }
        }

        /// <summary>
        /// Replaces the stored state: removes the old Triggers and Tasks nodes and every value at
        /// this level, then writes one node per trigger and per task, each named by its UID. For
        /// example, an enabled trigger with UID "u1" becomes Triggers/u1 with FactoryUID,
        /// TriggerTitle, Enabled = 1 and a TriggerParams child. The cast expects the node to be
        /// editable.
        /// </summary>
        private void SaveState(IValueContainer cont)
        {
            IValueContainerEditable ec = cont as IValueContainerEditable;
            ec.DeleteNode("Triggers");
            ec.DeleteNode("Tasks");
            ec.DeleteAllValues();
            IValueContainer trnode = cont.CreateNode("Triggers");
            IValueContainer trc;
            foreach (TriggerInfo ti in _RunningTriggers)
            {
                trc = trnode.CreateNode(ti.UID);
                trc.SetValue("FactoryUID", ti.Factory.UID);
                trc.SetValue("TriggerTitle", ti.Title);
                // Disabled triggers get no Enabled value, which LoadState reads back as 0.
                if (ti.Trigger.Enabled)
                    trc.SetValue("Enabled", 1);
                ITunable sett = ti.Trigger as ITunable;
                IVCSerializable ser = (sett == null) ? null : sett.TunableSettings as IVCSerializable;
                if (ser != null)
                {
                    IValueContainer x = trc.CreateNode("TriggerParams");
                    try
                    {
                        // When this throws, the trigger node keeps its values and a partly written
                        // TriggerParams child, and the loop goes on to the next trigger.
                        ser.SaveTo(x, null);
                    }
                    catch (Exception e)
                    {
                        FentetorException.AssertAndLog("Trigger failed to serialize", e);
                        continue;
                    }
                }
            }
            IValueContainer tsnode = cont.CreateNode("Tasks");
            IValueContainer tst;
            foreach (ScheduledTask task in _ScheduledTasks)
            {
                tst = tsnode.CreateNode(task.UID);
                task.SaveTo(tst, null);
            }
        }

        /// <summary>
        /// Parallel tasks get a thread of their own that copies the caller's culture and UI
        /// culture, so formatting and resource lookups match; other tasks go to the sequential
        /// queue and run one after another.
        /// </summary>
        internal void RunTask(TaskInProgress task)
        {
            task.Log("Task scheduled", EVT_LOG_TYPE.DL_TEXT);
            if (task.IsParallel)
            {
                Thread executor = new Thread(new ThreadStart(task.Do));

                executor.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                executor.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                executor.Start();
            }
            else
            {
                QueueTask(task);
            }
        }

        private void QueueTask(TaskInProgress task)
        {
            this.SequentalTasks.QueueTask(task);
        }

        /// <summary>
        /// Lets code on another thread run an action on the main thread. The action is queued under
        /// the lock, then a DoPendingTasks event addressed to this endpoint is sent. Once SendEvent
        /// returns, the entry is taken out of both the queue and the started set and its Result is
        /// handed back; a null result means no exception was recorded.
        /// </summary>
        internal void DoInMainThread(ActionWithArgs to_do, out ActionResultException res)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = Event_DoPendingTasks;
            evt.Receiver = MainThreadAddress;
            evt.Sender = "Scheduler";
            ActionWithResult ar = new ActionWithResult(to_do);
            lock (MainThreadQueue)
            {
                MainThreadQueue.Add(ar);
            }
            EventManager.SendEvent(evt);
            lock (MainThreadQueue)
            {
                // Each caller removes only its own entry, so entries from other threads stay for
                // the next run.
                if (!MainThreadQueue.Remove(ar))
                    FentetorException.AssertAndLog("Can't find own task in main thread queue", null);
                MainThreadStarted.Remove(ar);
            }
            res = ar.Result;
        }

        /// <summary>
        /// Takes every queued entry not yet started, runs each one outside the lock and stores the
        /// exception it raised, or null, as its result.
        /// </summary>
        private void DoTasksInMainThread()
        {
            // The entries not yet started are copied under the lock and run outside it, so the work
            // does not hold the lock, callers can keep adding entries, and a later event does not
            // run an entry again.
            List<ActionWithResult> queued = new List<ActionWithResult>();
            lock (MainThreadQueue)
            {
                foreach (ActionWithResult entry in MainThreadQueue)
                {
                    // HashSet.Add returns false for an entry already started, so it is not copied
                    // again.
                    if (MainThreadStarted.Add(entry))
                        queued.Add(entry);
                }
            }
            foreach (ActionWithResult task in queued)
            {
                // An entry that already carries a result was run before and is skipped.
                if (task.Result != null)
                {
                    FentetorException.AssertAndLog("Done task left in queue", null);
                    continue;
                }
                ActionResultException res = null;
                // Exceptions become the result: an ActionResultException is kept as it is, any
                // other is wrapped with its message.
                try
                {
                    task.ToDo.Do();
                }
                catch (ActionResultException ex)
                {
                    res = ex;
                }
                catch (Exception ex)
                {
                    res = new ActionResultException(ex.Message, ex);
                }
                lock (MainThreadQueue)
                {
                    // Written under the lock, which DoInMainThread also takes before reading it.
                    task.Result = res;
                }
            }
        }

        /// <summary>
        /// Callback of the sequential queue; the thread name is not used.
        /// </summary>
        private void TaskExecutor(TaskInProgress task, string thread_name)
        {
            task.Do();
        }

        /// <summary>
        /// Stops and disposes the timer, releases PersonalDataSafe, disables every trigger, stops
        /// the sequential queue and shuts down both extender sets. Called without a prior
        /// RunTaskScheduling, it only logs.
        /// </summary>
        private void StopTaskScheduling()
        {
            if (ServiceTimer == null)
            {
                FentetorException.AssertAndLog("Incorrect Task scheduler deinitialization.", null);
                return;
            }
            ServiceTimer.Stop();
            ServiceTimer.Dispose();
            ServiceTimer = null;

            this.PersonalDataSafe.RemoveFromSaver();

            foreach (TriggerInfo ti in _RunningTriggers)
                ti.Enabled = false;
            SequentalTasks.Stop();
            // The extenders shut down with the scheduler (the schedule factory leaves the state saver).
            TaskExtenders.Shutdown();
            TriggerExtenders.Shutdown();
        }

        /// <summary>
        /// Wraps and registers a trigger under the list lock; the caller sorts and selects it.
        /// </summary>
        internal TriggerInfo AddTrigger(ITrigger trigger, ITriggerFactory factory, string uid, string name)
        {
            TriggerInfo ti = new TriggerInfo(trigger, factory, uid, name);
            lock(_RunningTriggers)
            {
                _RunningTriggers.Add(ti);
            }
            return ti;
        }

        /// <summary>
        /// The trigger is disabled first, then taken out of the list under the lock, then unbound
        /// from every task. A trigger that is not in the list is still disabled and unbound.
        /// </summary>
        internal void DeleteTrigger(ITrigger trigger)
        {
            trigger.Enabled = false;
            TriggerInfo ti;
            lock (_RunningTriggers)
            {
                ti = _RunningTriggers.FirstOrDefault(x => x.Trigger == trigger);
                if(ti != null)
                    _RunningTriggers.Remove(ti);
            }
            foreach (ScheduledTask t in _ScheduledTasks)
                t.UnbindTriger(trigger);
        }

        /// <summary>
        /// Finds an action by UID; returns null when none matches.
        /// </summary>
        internal ActionInfo GetActionByUid(string uid)
        {
            if (_AvailableActions == null)
                return null;

            return
                _AvailableActions.FirstOrDefault(x => x.Action.Info.UID == uid);
        }

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get { return MainThreadAddress; }
        }

        /// <summary>
        /// Every incoming event is accepted.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Two event types do work: DoPendingTasks runs the main-thread queue and SYS_INIT_COMPLETE
        /// starts scheduling. Any other type is ignored, and no reply event is returned.
        /// </summary>
        public IEvent OnEvent(IEvent incoming)
        {
            if (incoming.Type == Event_DoPendingTasks)
            {
                DoTasksInMainThread();
            }
            else if (incoming.Type == "SYS_INIT_COMPLETE")
            {
                RunTaskScheduling();
            }
            return null;
        }
        
        #endregion
        /// <summary>
        /// Every five seconds, triggers whose delayed start has passed are enabled and their start
        /// time reset to tick 0, which means no delay, and the task display is repainted. A pause
        /// ending at time T is thus honoured on the first tick after T, up to five seconds late.
        /// </summary>
        private void ServiceTimer_Tick(object sender, EventArgs e)
        {
            foreach (TriggerInfo ti in _RunningTriggers)
            {
                if (ti.DelayedStartTime.Ticks > 0 && ti.DelayedStartTime < DateTime.Now)
                {
                    ti.Enabled = true;
                    ti.DelayedStartTime = new DateTime(0);
                    ScheduledTask.RepaintTasks();
                }
            }
        }

        #region Progress
        /// <summary>
        /// Delegates for the task and step events below; each Rise method invokes its event only
        /// when a handler is attached.
        /// </summary>
        internal delegate void TaskExecutionEventHandler(TaskInProgress task);
        internal delegate void StepBeginEventHandler(TaskInProgress task, ActionStep step);
        internal delegate void StepEndEventHandler(TaskInProgress task, ActionStep step, ActionResultException res);

        internal event TaskExecutionEventHandler OnBeginTaskExecution;
        internal event TaskExecutionEventHandler OnEndTaskExecution;
        internal event StepBeginEventHandler OnBeginStepExecution;
        internal event StepEndEventHandler OnEndStepExecution;

        internal void RiseOnBeginTaskExecution(TaskInProgress task)
        {
            if (this.OnBeginTaskExecution != null)
                this.OnBeginTaskExecution(task);
        }

        internal void RiseOnEndTaskExecution(TaskInProgress task)
        {
            if (this.OnEndTaskExecution != null)
                this.OnEndTaskExecution(task);
        }

        internal void RiseOnBeginStepExecution(TaskInProgress task, ActionStep step)
        {
            if (this.OnBeginStepExecution != null)
                this.OnBeginStepExecution(task, step);
        }

        internal void RiseOnEndStepExecution(TaskInProgress task, ActionStep step, ActionResultException result)
        {
            if (this.OnEndStepExecution != null)
                this.OnEndStepExecution(task, step, result);
        }

        /// <summary>
        /// Adds one task row and one row per step. Each step's action gets its row as progress
        /// callback; when that callback reports no cancellable, the task itself is set, so
        /// cancelling the step reaches the whole task.
        /// </summary>
        private void OnBeginTaskExecutionForProgress(TaskInProgress task)
        {
            this.ProgressBatch.Add(new ProgressItem(task));
            foreach (ActionStep step in task.GetSteps())
            {
                ProgressItem iprog = new ProgressItem(task, step);
                step.Action.ProgressCallback = iprog;
                if (step.Action.ProgressCallback.Cancellable == null)
                    step.Action.ProgressCallback.Cancellable = task;
                this.ProgressBatch.Add(iprog);
            }
        }

        /// <summary>
        /// Removes the task row and all its step rows when the task ends.
        /// </summary>
        private void OnEndTaskExecutionForProgress(TaskInProgress task)
        {
            this.ProgressBatch.RemoveAll(t => ((ProgressItem)t).Task == task);
        }

        /// <summary>
        /// Updates the task row's text with the one-based number of the starting step and the step
        /// count, then marks the step Running. With two of five steps done, Position is 2, so 3 and
        /// 5 are passed to the format.
        /// </summary>
        private void OnBeginStepExecutionForProgress(TaskInProgress task, ActionStep step)
        {
            ProgressItem tp = this.ProgressBatch.GetProgress(task);
            tp.Text = string.Format(Scheduler.Properties.Scheduler.txt_Task_of, tp.Position + 1, tp.To);

            ProgressItem sp = this.ProgressBatch.GetProgress(task, step);
            if (sp != null)
                sp.State = TaskState.Running;
        }

        /// <summary>
        /// Counts the finished step on the task row, then marks the step Done.
        /// </summary>
        private void OnEndStepExecutionForProgress(TaskInProgress task, ActionStep step, ActionResultException res)
        {
            ProgressItem tp = this.ProgressBatch.GetProgress(task);
            if (tp == null)
                return;
            tp.Position += 1;

            ProgressItem sp = this.ProgressBatch.GetProgress(task, step);
            if (sp == null)
                return;

            // A step that never set a range has From, To and Position equal; it is set to 100 on a
            // 0 to 100 range so its bar reads complete.
            if(sp.To == sp.From && sp.From == sp.Position)
            {
                sp.From = 0;
                sp.To = 100;
                sp.Position = 100;
            }
            sp.State = TaskState.Done;
        }
        #endregion

        /// <summary>
        /// Used when adding a step: an empty name, or one already used by a step of the task being
        /// edited, is rejected with a message; the name is not trimmed.
        /// </summary>
        bool ValidateStepName(string name, out string message)
        {
            message = null;
            if (string.IsNullOrEmpty(name))
            {
                message = Scheduler.Properties.Scheduler.msg_NameOfStepNotSet;
                return false;
            }
            if (CurrentlyEditingTaskSettings.Steps.FirstOrDefault(x => x.Title == name) != null)
            {
                message = Scheduler.Properties.Scheduler.msg_NameOfStepIsUsed;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lists the steps of the first selected task with buttons to add, edit, delete and move
        /// them. The settings object from TunableSettings is changed through the step handlers,
        /// which use CurrentlyEditingTaskSettings, and is assigned back to the task only on OK.
        /// Both editing fields are cleared in finally.
        /// </summary>
        private void OnEditTaskSteps(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ScheduledTask> listform = form as SelectListForm<ScheduledTask>;
            ScheduledTask sel = listform.Selected.FirstOrDefault();
            if (sel == null)
                return;
            try
            {
                CurrentlyEditingTask = sel;
                this.CurrentlyEditingTaskSettings = this.CurrentlyEditingTask.TunableSettings as TaskSettings;

                using (SelectListForm<ActionStep> steps = new SelectListForm<ActionStep>())
                {
                    steps.Text = Scheduler.Properties.Scheduler.txt_TaskConsumptionTitle + this.CurrentlyEditingTask.Title;
                    steps.MultiSelect = true;
                    // The list is bound straight to the settings' Steps, so the step handlers'
                    // changes show at once.
                    steps.Source = this.CurrentlyEditingTaskSettings.Steps;
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Add, DialogResult.None, this.OnAddNewStep, true, false);
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Edit, DialogResult.None, this.OnEditStep, true, true);
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Delete, DialogResult.None, this.OnDeleteStep, true, false);
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Above, DialogResult.None, this.OnStepUp, true, false);
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Below, DialogResult.None, this.OnStepDown, true, false);
                    steps.AddButton("OK", DialogResult.OK, null, false, false);
                    steps.AddButton(Scheduler.Properties.Scheduler.txt_Cancel, DialogResult.Cancel, null, false, false);

                    WindowStateData.LoadWndState(steps, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskSteps");

                    DialogResult res = steps.ShowDialog();

                    WindowStateData.SaveWndState(steps, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\TaskSteps");

                    if (res != DialogResult.OK)
                        return;
                }
                CurrentlyEditingTask.TunableSettings = CurrentlyEditingTaskSettings;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.CurrentlyEditingTask = null;
                this.CurrentlyEditingTaskSettings = null;
            }
        }

        /// <summary>
        /// Picks an action, then edits its argument object (null when the action takes no
        /// arguments) and a step name, and adds the step with NextStepCondition.Any, passing the
        /// selected step or null. Cancelling either dialog adds nothing.
        /// </summary>
        private void OnAddNewStep(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionStep> steps = form as SelectListForm<ActionStep>;
            ActionStep selected = steps.Selected.FirstOrDefault();

            ActionInfo ai;
            using (SelectListForm<ActionInfo> dlg = new SelectListForm<ActionInfo>())
            {
                // Form title
                dlg.Text = Scheduler.Properties.Scheduler.txt_AddStepInTheTaskTitle + this.CurrentlyEditingTask.Title;
                dlg.Source = _AvailableActions;
                dlg.MultiSelect = false;
                dlg.AddButton(Scheduler.Properties.Scheduler.txt_Select, DialogResult.None, this.OnSelectTaskToAdd, true, true);
                dlg.AddButton(Scheduler.Properties.Scheduler.txt_Cancel, DialogResult.Cancel, null, false, false);

                WindowStateData.LoadWndState(dlg, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\ActionList");

                DialogResult res = dlg.ShowDialog();

                WindowStateData.SaveWndState(dlg, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\ActionList");

                if (res != DialogResult.OK)
                    return;
                ai = dlg.Selected.First();
            }
            IAction act = ai.Action;
            IActionWithArgs actWArgs = act as IActionWithArgs;
            object obj = actWArgs?.CreateArgObject();

            string name = "";
            using (var editor = new EditProp(obj))
            {
                editor.Text = string.Format(Properties.Scheduler.msg_AddNewStepOfTypeFormat, ai.Action.Info.Title);
                editor.TitleText = Properties.Scheduler.msg_EnterNameForNewStep;
                editor.PropBoxTitle = string.Format(Properties.Scheduler.txt_PropertiesOfFormat, editor.Text);
                editor.NameValidator = ValidateStepName;

                WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\StepProp");

                DialogResult res = editor.ShowDialog(steps);

                WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\StepProp");

                if (res != DialogResult.OK)
                    return;
                name = editor.TitleValue;
            }
            // The new step is selected so it stays in view.
            ActionStep result = CurrentlyEditingTaskSettings.AddStep(selected, ai, obj, name, NextStepCondition.Any);
            steps.SelectSingle(result);
        }

        /// <summary>
        /// Copies the selection first so the loop does not enumerate the selection while steps are
        /// being deleted.
        /// </summary>
        private void OnDeleteStep(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionStep> steps = form as SelectListForm<ActionStep>;
            List<ActionStep> del_list = new List<ActionStep>();
            foreach (ActionStep step in steps.Selected)
            {
                del_list.Add(step);
            }
            foreach (ActionStep step in del_list)
            {
                CurrentlyEditingTaskSettings.DeleteStep(step);
            }
        }

        /// <summary>
        /// The arguments come from a Clone of the step's action, and the step keeps its current
        /// action until OK. On OK the step gets a new ActionWithArgs built from the original action
        /// and the edited arguments, plus the new title. The inline validator lets the step keep
        /// its own name.
        /// </summary>
        private void OnEditStep(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionStep> steps = form as SelectListForm<ActionStep>;
            ActionStep step = steps.Selected.FirstOrDefault();
            if (step == null)
                return;

            object obj = step.Action.Clone().Arguments;

            using (EditProp editor = new EditProp(obj))
            {
                editor.Text = string.Format(Scheduler.Properties.Scheduler.msg_EditPropertyOfStepFormat, step.Title); ;
                editor.TitleText = Scheduler.Properties.Scheduler.txt_StepName;
                editor.PropBoxTitle = string.Format(Scheduler.Properties.Scheduler.txt_PropertiesOfFormat, editor.Text);
                editor.NameValidator = delegate(string name, out string message)
                {
                    message = null;
                    if (string.IsNullOrEmpty(name))
                    {
                        message = Scheduler.Properties.Scheduler.msg_NameOfStepNotSet;
                        return false;
                    }
                    if (CurrentlyEditingTaskSettings.Steps.FirstOrDefault(x => x.Title == name && x != step) != null)
                    {
                        message = Scheduler.Properties.Scheduler.msg_NameOfStepIsUsed;
                        return false;
                    }
                    return true;
                };
                editor.TitleValue = step.Title;

                WindowStateData.LoadWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\StepProp");

                DialogResult resoffc = editor.ShowDialog();

                WindowStateData.SaveWndState(editor, this.PersistSite.GetSettingsNode(SettingsScope.PluginPersonal), @"WndStates\StepProp");

                if (resoffc != DialogResult.OK)
                    return;
                // Replacing the whole action object is what applies the edited arguments to the
                // step.
                step.Action = new ActionWithArgs(step.Action.Action, obj);
                step.Title = editor.TitleValue;
            }
        }

        /// <summary>
        /// Moves the first selected step one place up and keeps it selected.
        /// </summary>
        private void OnStepUp(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionStep> steps = form as SelectListForm<ActionStep>;
            ActionStep sel = steps.Selected.FirstOrDefault();
            if (sel == null)
                return;
            CurrentlyEditingTaskSettings.StepUp(sel);
            steps.SelectSingle(sel);
        }

        /// <summary>
        /// Moves the first selected step one place down and keeps it selected.
        /// </summary>
        private void OnStepDown(object sender, EventArgs e)
        {
            // Source of the event
            Form form = (sender as Control).FindForm();
            SelectListForm<ActionStep> steps = form as SelectListForm<ActionStep>;
            ActionStep sel = steps.Selected.FirstOrDefault();
            if (sel == null)
                return;
            CurrentlyEditingTaskSettings.StepDown(sel);
            steps.SelectSingle(sel);
        }
    }
}
