/*
 * Models a scheduled task that links triggers to a list of action steps, and decides each time a
 * trigger fires whether to start a run, queue it or drop it. A trigger fires through
 * TriggerToActionBind into OnTrigger. A started run is handed to
 * TaskSchedulerManager.Manager.RunTask and reports back through OnBeginExecution, OnStepBegin,
 * OnStepDone and OnEndExecution; the last of these starts queued runs in the slots it frees. The
 * CurrentlyActive list is also the lock that guards the run counts, the pending queue and the last
 * result. Settings, steps and trigger links go through SaveTo/LoadFrom, while start time and last
 * result are kept in a separate personal data safe node keyed by the task UID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Solrovan;

using Solrovan.Sys;
using Solrovan.ValueSafe;
using Solrovan.Base;
using Solrovan.Actions;

using D3API.Common.ValueContainer;
using D3API.Common;
using System.Threading;
using NetHelpers.Localized;

namespace Scheduler
{
	internal class ScheduledTask : IVCDeserializable, IVCSerializable, IUid, IUnique, ITunable
	{
	    /// <summary>
	    /// Shared by every task and incremented atomically by RepaintTasks and NotifyCahnged; a
	    /// reader can compare it with an earlier value to see whether anything changed since it
	    /// last looked.
	    /// </summary>
	    public static int ChangedCount;
		[NetHelpers.Localized.LocalizedDisplayName("col_Title", "Scheduler")]
		public string Title { get; set; }

        /// <summary>
        /// Runs waiting for a free slot, in arrival order; read and changed only under
        /// lock(CurrentlyActive), and OnEndExecution always starts the first item next.
        /// </summary>
        private List<TaskInProgress> PendingList = new List<TaskInProgress>();
		/// <summary>
		/// LoadFrom and the TunableSettings setter replace this object outright, so a reference
		/// taken earlier does not see later changes.
		/// </summary>
		internal TaskSettings _Settings = new TaskSettings();
		internal BindingList<TriggerToActionBind> TriggerBinding
		{
			get { return _TriggerBinding; }
		}
		/// <summary>
		/// Also serves as the lock object for every method that reads or changes the bindings.
		/// </summary>
		private BindingList<TriggerToActionBind> _TriggerBinding = new BindingList<TriggerToActionBind>();

		[NetHelpers.Localized.LocalizedDisplayName("col_Enabled", "Scheduler")]
		public bool Enabled { get { return _Settings.Enabled; } set { _Settings.Enabled = value; } }

		[NetHelpers.Localized.LocalizedDisplayName("col_Status", "Scheduler")]
		public string Status
		{
			get
			{
			    int RunningCount = 0;
			    int WaitCount = 0;

				// Both counts are read under one lock so they come from the same moment; for
				// example, 3 entries in CurrentlyActive with RunCount 1 give 1 running and 2
				// waiting (handed to RunTask but not yet begun); PendingList is not counted here.
				lock(CurrentlyActive)
				{
					RunningCount = RunCount;
					WaitCount = ActiveCount - RunCount;
				}
				// Zero ticks marks a task that has never started, and such a task shows an empty
				// status.
				if(StartTime.Ticks == 0)
					return "";

				string status = "";
				// Each part keeps a trailing "; "; when neither count is positive the result is an
				// empty string.
				if(RunningCount > 0)
					status += string.Format(Properties.Scheduler.txt_PerformedFormat, RunningCount) + "; ";
				if(WaitCount > 0)
					status += string.Format(Properties.Scheduler.txt_WaitsFormat, WaitCount) + "; ";

				return status;
			}
		}
		[LocalizedDisplayName("col_TriggerDescription", "Scheduler")]
		public string TriggerDescription
		{
			get
			{
				// The checks run in a fixed order (no steps, task disabled, then triggers), and
				// the first one that matches decides the text.
				if(_Settings.Steps.Count == 0)
					return Properties.Scheduler.msg_EmptyTaskAddSteps;

				if(!Enabled)
					return Properties.Scheduler.msg_WillNotWork_TaskDisabled;
				
				string descr = "";
				lock(_TriggerBinding)
				{
					foreach(var tr in _TriggerBinding)
					{
						// A ";" goes in front of each later binding once descr is non-empty, even
						// when that binding is disabled and adds nothing, so enabled A and B
						// followed by a disabled C give "A;B;".
						if(!string.IsNullOrEmpty(descr))
							descr += ";";
						if(tr.Trigger.Enabled)
							descr += tr.Trigger.Description;
					}
					// An empty descr means no binding is enabled; if at least one binding exists
					// they are all disabled, otherwise none is bound.
					if(string.IsNullOrEmpty(descr))
					{
						var activeTrigger = _TriggerBinding.FirstOrDefault();
						return (activeTrigger != null)
							? Properties.Scheduler.msg_WillNotWork_AllTriggersAreDisabled
							: Properties.Scheduler.msg_WillNotWork_NoTriggersAssiged;
					}

				    return descr;
				}
				
			}
		}
		[NetHelpers.Localized.LocalizedDisplayName("col_LastStartTime", "Scheduler")]
		public string LastStartTime
		{
			get
			{
				// Zero ticks is the never-started marker set at construction and used as the
				// default when loading from the safe.
				if (StartTime.Ticks == 0) 
					return "";
				
				return StartTime.ToString();
			}
		}
		[LocalizedDisplayName("col_LastResult", "Scheduler")]
		public string LastResultCol
		{
			get
			{
				lock(CurrentlyActive)
				{
					// Null means no finished run has been recorded, which LoadFromSafe restores
					// from the stored value -1.
					if(LastResult == null)
						return "";
						
					// Shows the enum's description, then the message after "; " when there is one.
					string status = LastResult.Result.GetEnumDescription();
					if(!String.IsNullOrEmpty(LastResult.Message))
						status += "; " + LastResult.Message;

					return status;
				}

			}
		}
		public string ActionResult
		{
			get
			{
				// Unlike LastResultCol, this gives only the result's description and no message.
				if(LastResult == null)
					return string.Empty;

                return LastResult.Result.GetEnumDescription();
			}
		}

        /// <summary>
        /// Outcome of the most recent finished run; set in OnEndExecution from
        /// task.WholeTaskException and restored by LoadFromSafe.
        /// </summary>
        private ActionResultException LastResult;


		public void Unbind()
		{
			// Each handler is detached from its trigger event before the list is cleared, so
			// removed bindings can no longer call OnTrigger.
			lock(_TriggerBinding)
			{
				foreach(TriggerToActionBind tb in _TriggerBinding)
				{
					tb.Unbind();
				}
				_TriggerBinding.Clear();
			}
		}

        private void Log(string envt, string text)
        {
            DebugLog.DoDbgLog("TaskScheduler+", Title + ": " + envt, text, EVT_LOG_TYPE.DL_NONE);
        }

		// trigger calls

        internal void OnTrigger(TriggerInfo trig, bool forced = false)
        {
			// A forced call starts a run even when the task is disabled; a non-forced call on a
			// disabled task only logs and returns.
			Log("OnTrigger", trig.Title);
			if (!Enabled && !forced)
			{
				Log("OnTrigger", "Ignored because task disabled");
				return;
			}
			
			// The run object is built before the lock is taken, so a rejected run is still created
			// and only logged.
			var task = TaskInProgress.Create(this);

            lock (CurrentlyActive)
            {
				Int32 pending = PendingList.Count;

                // Any waiting item sends new runs to the back of the queue, which keeps arrival
                // order; with parallel runs allowed, reaching the limit does the same. For
                // example, MaxParallelCount 2 with 2 active and none pending queues or rejects the
                // third run. With parallel off, a non-empty queue is handled here, so the "No more
                // parallel tasks" text is logged.
                if (pending > 0 || (_Settings.AllowParallel && ActiveCount >= _Settings.MaxParallelCount))
                {
                    // Queue appends the run; any other policy drops it after logging.
                    if (_Settings.OvertaskAction == QueuePolicy.Queue)
                    {
                        task.Log("Task queued", EVT_LOG_TYPE.DL_NONE);

                        PendingList.Add(task);

                        NotifyCahnged("Status");
                        return;
                    }

                    task.Log("Task rejected", "No more parallel tasks", EVT_LOG_TYPE.DL_NONE);
                    return;
                }

                // With AllowParallel off, a run already in progress makes the new run wait in the
                // queue or be rejected, depending on the policy.
                if (!_Settings.AllowParallel && ActiveCount > 0)
                {
                    if (_Settings.OvertaskAction == QueuePolicy.Queue)
                    {
                        task.Log("Task queued", EVT_LOG_TYPE.DL_NONE);

                        PendingList.Add(task);

                        NotifyCahnged("Status");
                        return;
                    }

                    task.Log("Task rejected", "Sequental task already in progress", EVT_LOG_TYPE.DL_NONE);
                    return;
                }

                Log("OnTrigger", "Going to run");

                // The slot is taken in CurrentlyActive before the run is handed off, so later
                // triggers already count it.
                CurrentlyActive.Add(task);

                TaskSchedulerManager.Manager.RunTask(task);

                NotifyCahnged("Status");
            }
        }
		public void SetTriggers(List<TriggerInfo> triggers)
		{
			lock(_TriggerBinding)
			{
				// Unbind takes the same lock again, as does AddTriger; this works because Monitor
				// locks are reentrant on the same thread.
				Unbind();
				foreach(TriggerInfo tri in triggers)
				{
					AddTriger(tri);
				}
			}
		}

		public void AddTriger(TriggerInfo new_trigger)
		{
			lock(_TriggerBinding)
			{
				foreach(TriggerToActionBind tb in _TriggerBinding)
				{
					// Duplicates are found by reference, so adding the same TriggerInfo twice
					// keeps one binding and one event subscription.
					if(tb.Trigger == new_trigger)
						return;
				}
				_TriggerBinding.Add(new TriggerToActionBind(this, new_trigger));
			}
		}
        internal List<TriggerInfo> GetBindedTriggers()
        {
            lock (_TriggerBinding)
            {
                // Returns a new list, so callers can iterate it without holding the lock.
                List<TriggerInfo> TriggerList = new List<TriggerInfo>();

                foreach (TriggerToActionBind tb in _TriggerBinding)
                {
                    TriggerList.Add(tb.Trigger);
                }

                return TriggerList;
            }
        }

		public void UnbindTriger(ITrigger trigger)
		{
			lock(_TriggerBinding)
			{
				// Matches on the underlying ITrigger rather than the TriggerInfo, and iterates a
				// copy because removing from the BindingList being enumerated would throw.
				foreach(TriggerToActionBind tb in _TriggerBinding.ToList())
				{
					if(tb.Trigger.Trigger == trigger)
					{
						tb.Unbind();
						_TriggerBinding.Remove(tb);
					}
				}
			}
		}

		// Safe data
		private IValueContainer SafeDataRoot;
		private void LoadFromSafe()
		{
			// The node "Task:" plus TaskUid is created in the manager's personal data safe the
			// first time it is needed, and is reused after that.
			if(SafeDataRoot == null)
			{
				SafeValueContainer sdt = (SafeValueContainer)TaskSchedulerManager.Manager.PersonalDataSafe;
				SafeDataRoot = sdt.CreateNode("Task:" + TaskUid, "");
			}

			// The defaults give a never-started task with no result when nothing has been stored.
			StartTime = SafeDataRoot.Load("StartTime", (new DateTime(0)));
			string msg = SafeDataRoot.Load("LastResultMsg", "");
			int  result = SafeDataRoot.Load("LastResultOk", -1);
			
			// -1 means no result; any other number is cast back to the ActionResult enum, matching
			// the (int) cast in SaveToSafe.
			if(result == -1)
			{
				LastResult = null;
			}
			else
			{
                LastResult = new ActionResultException((ActionResult)result, msg, null);
			}
		}
		private void SaveToSafe()
		{
			if(SafeDataRoot == null)
			{
				SafeValueContainer sdt = (SafeValueContainer)TaskSchedulerManager.Manager.PersonalDataSafe;
				SafeDataRoot = sdt.CreateNode("Task:" + TaskUid, "");
			}
			// Runs under lock(CurrentlyActive) when called from OnBeginExecution and
			// OnEndExecution.
			SafeDataRoot.SetValue("StartTime", StartTime.Ticks);

			if(LastResult == null)
			{
				// The message is not rewritten here, but LoadFromSafe ignores it whenever the flag
				// is -1.
				SafeDataRoot.SetValue("LastResultOk", -1);
			}
			else
			{
				SafeDataRoot.SetValue("LastResultOk", (int)LastResult.Result);
				SafeDataRoot.SetValue("LastResultMsg", LastResult.Message);
			}
		}


		// serialization
        public void LoadFrom(IValueContainer task_node)
        {
			// Settings are built into a new object and assigned to _Settings only after all steps
			// have loaded.
			TaskSettings settings = new TaskSettings();
			
			// TaskUid must be set before LoadFromSafe, because the safe node name is built from
			// it.
			TaskUid = task_node.ContainerName;
			LoadFromSafe();


			Title = task_node.GetValue("TaskTitle") as string;
			// Each Load takes the current value as its default, so a missing key keeps the
			// TaskSettings default.
			settings.Enabled = task_node.Load("Enabled", settings.Enabled);
			settings.MaxParallelCount =	task_node.Load("MaxParallelCount", settings.MaxParallelCount);
			settings.AllowParallel = task_node.Load("AllowParallel", settings.AllowParallel);
			settings.OvertaskAction =	(QueuePolicy)task_node.Load("OvertaskAction", (int)settings.OvertaskAction);
			
			settings.MailSendOnSuccess = task_node.Load("MailSendOnSuccess", settings.MailSendOnSuccess);
			settings.MailSendOnWithoutEffect = task_node.Load("MailSendOnWithoutEffect", settings.MailSendOnWithoutEffect);
			settings.MailSendOnFail = task_node.Load("MailSendOnFail", settings.MailSendOnFail);
			settings.MailAddressOnSuccess = task_node.Load("MailAddressOnSuccess", settings.MailAddressOnSuccess);
			settings.MailAddressOnWithoutEffect = task_node.Load("MailAddressOnWithoutEffect", settings.MailAddressOnWithoutEffect);
			settings.MailAddressOnFail = task_node.Load("MailAddressOnFail", settings.MailAddressOnFail);
			settings.MailSubject = task_node.Load("MailSubject", settings.MailSubject);
			settings.MailBody = task_node.Load("MailBody", settings.MailBody);
			
			// load steps
			
			IValueContainer steps_node = task_node.FindNode("Steps");
			if(steps_node != null)
			{
				foreach(IValueContainer step_node in steps_node)
				{
					// Only child nodes whose names start with "Step" are read; SaveTo names them
					// Step0, Step1 and so on.
					if(!step_node.ContainerName.StartsWith("Step"))
						continue;
					var action_uid = D3API.Common.ValueContainer.VCLoader.Load(step_node, "ActionUID", "");
					var step_title = D3API.Common.ValueContainer.VCLoader.Load(step_node, "StepTitle", "");

					var MailSendOnSuccess = D3API.Common.ValueContainer.VCLoader.Load(step_node, "MailSendOnSuccess", false);
					var MailSendOnWithoutEffect = D3API.Common.ValueContainer.VCLoader.Load(step_node, "MailSendOnWithoutEffect", false);
					var MailSendOnFail = D3API.Common.ValueContainer.VCLoader.Load(step_node, "MailSendOnFail", false);
					// The condition is stored as the enum name, and Any is the default; Enum.Parse
					// throws on a name it does not know.
					var StepCondition = (NextStepCondition)Enum.Parse(typeof(NextStepCondition), D3API.Common.ValueContainer.VCLoader.Load(step_node, "NextStepCondition", NextStepCondition.Any.ToString()));
			

					var act = TaskSchedulerManager.Manager.GetActionByUid(action_uid);
					// A step whose action UID is not known is logged and skipped, and the
					// remaining steps still load.
					if(act == null)
					{
						FentetorException.AssertAndLog("Can't create object for task:" + action_uid);
						continue;
					}
					if(String.IsNullOrEmpty(step_title))
					{
						step_title = act.Action.Info.Title;
					}

					// Parameters are loaded only when the action makes an argument object that is
					// IVCDeserializable and a Parameters node exists.
					IVCDeserializable acc = act.CreateArgObject() as IVCDeserializable;
					if(acc != null)
					{
						IValueContainer prm_node = step_node.FindNode("Parameters");
						if(prm_node != null)
							acc.LoadFrom(prm_node);
					}

					var step = settings.AddStep(null, act, acc, step_title, StepCondition);
					step.MailSendOnSuccess = MailSendOnSuccess;
					step.MailSendOnWithoutEffect = MailSendOnWithoutEffect;
					step.MailSendOnFail = MailSendOnFail;
				}
			}

			_Settings = settings;

			// load triggers


		    IValueContainer triggers_node = task_node.FindNode("Triggers");
			if(triggers_node != null)
			{
				// Every value under Triggers is a trigger UID and the key names do not matter;
				// unknown UIDs are logged and skipped. Bindings already present stay, since
				// AddTriger only skips exact duplicates.
				foreach(IValue trig_uid in triggers_node.Values)
				{
					string uid = trig_uid.Value.ToString();
					TriggerInfo tri = TaskSchedulerManager.Manager.FindTrigger(uid);
					if(tri == null)
					{
						FentetorException.AssertAndLog("Can't link task to trigger:" + uid);
						continue;
					}
					AddTriger(tri);
				}
			}
			
        }

        public void SaveTo(IValueContainer task_node, ISerializeOptions options)
        {
			// Uses the same keys LoadFrom reads; the mail addresses, subject and body are written
			// only when non-empty, so on load they fall back to the defaults.
			task_node.SetValue("TaskTitle", Title);
			task_node.SetValue("Enabled", Enabled);
			task_node.SetValue("MaxParallelCount", _Settings.MaxParallelCount);
			task_node.SetValue("AllowParallel", _Settings.AllowParallel);
			task_node.SetValue("OvertaskAction", (int)_Settings.OvertaskAction);
			
			task_node.SetValue("MailSendOnSuccess", _Settings.MailSendOnSuccess);
			task_node.SetValue("MailSendOnWithoutEffect", _Settings.MailSendOnWithoutEffect);
			task_node.SetValue("MailSendOnFail", _Settings.MailSendOnFail);
			if(!String.IsNullOrEmpty(_Settings.MailAddressOnSuccess))
				task_node.SetValue("MailAddressOnSuccess", _Settings.MailAddressOnSuccess);
			if(!String.IsNullOrEmpty(_Settings.MailAddressOnWithoutEffect))
				task_node.SetValue("MailAddressOnWithoutEffect", _Settings.MailAddressOnWithoutEffect);
			if(!String.IsNullOrEmpty(_Settings.MailAddressOnFail))
				task_node.SetValue("MailAddressOnFail", _Settings.MailAddressOnFail);
			if(!String.IsNullOrEmpty(_Settings.MailSubject))
				task_node.SetValue("MailSubject", _Settings.MailSubject);
			if(!String.IsNullOrEmpty(_Settings.MailBody))
				task_node.SetValue("MailBody", _Settings.MailBody);
			
			// write steps
			int counter = 0;
			IValueContainer steps_node = task_node.CreateNode("Steps", String.Empty);
			foreach(ActionStep step in _Settings.Steps)
			{
				// The counter numbers the steps in list order: Step0, Step1 and so on.
				IValueContainer step_node = steps_node.CreateNode("Step" + counter, String.Empty);
				counter++;

				step_node.SetValue("ActionUID", step.ActionUID);
				step_node.SetValue("StepTitle", step.Title);
				
				step_node.SetValue("NextStepCondition", step.StepCondition.ToString());
				
				// The flags are stored as their ToString text.
				step_node.SetValue("MailSendOnSuccess", step.MailSendOnSuccess.ToString());
				step_node.SetValue("MailSendOnWithoutEffect", step.MailSendOnWithoutEffect.ToString());
				step_node.SetValue("MailSendOnFail", step.MailSendOnFail.ToString());
			
				// Arguments that are not IVCSerializable are only logged and get no Parameters
				// node, so they are missing after a reload.
				if(step.Action.Arguments != null)
				{
					IVCSerializable acc = step.Action.Arguments as IVCSerializable;
					if(acc != null)
					{
						acc.SaveTo(step_node.CreateNode("Parameters", String.Empty), null);
					}
					else			
						FentetorException.AssertAndLog("Can not serialize step action arguments:" + step.Action.Arguments.GetType());
				}
			}
			
			// write triggers
			
			if(TriggerBinding.Count > 0)
			{
				IValueContainer triggers_node = task_node.CreateNode("Triggers", "");
				int trig_count = 0;
				foreach(TriggerToActionBind bind in TriggerBinding)
				{
					// The three-digit format gives keys such as "TriggerId_007" for the eighth
					// binding; LoadFrom reads only the values.
					triggers_node.SetValue("TriggerId_" + trig_count.ToString("000") , bind.Trigger.UID);
					trig_count++;
				}
			}
        }

		// data handling
		internal static void RepaintTasks()
		{
		    // Does the same increment as NotifyCahnged, but can be called without an instance.
		    Interlocked.Increment(ref ChangedCount);
		}

		[Browsable(false)]
		public string UID
		{
			get { return TaskUid; }
			// The setter always throws; the UID comes only from the constructor or from the
			// container name in LoadFrom.
			set { throw new FentetorException("Task UID is constant"); }
		}
		public ScheduledTask()
		{
			// A new task gets a fresh GUID, which LoadFrom then replaces with the stored container
			// name.
			TaskUid = Guid.NewGuid().ToString();
			_taskNotify = new TaskNotify();
		}

	    private readonly TaskNotify _taskNotify;

		private string TaskUid;

		// tasks
		BindingList<TaskInProgress> CurrentlyActive = new BindingList<TaskInProgress>();
		/// <summary>
		/// Counts runs that have begun and not yet ended; it goes up in OnBeginExecution and down
		/// in OnEndExecution, both under lock(CurrentlyActive).
		/// </summary>
		private int RunCount = 0;

		private int ActiveCount
		{
			get
			{
				int result;
				// Callers that already hold this lock take it again, which Monitor allows on the
				// same thread.
				lock(CurrentlyActive)
				{
					result = CurrentlyActive.Count;
				}
				return result;
			}
		}
		public void OnBeginExecution(TaskInProgress task)
		{
			lock(CurrentlyActive)
			{
				// Start time is recorded and saved before the run is counted; the event and change
				// notice come after the lock is released.
				StartTime = DateTime.Now;
				SaveToSafe();
				RunCount++;
			}
			TaskSchedulerManager.Manager.RiseOnBeginTaskExecution(task);
			NotifyCahnged("Status");
		}
		private DateTime StartTime = new DateTime(0);
		
    	public void OnStepDone(TaskInProgress task, ActionStep step, ActionResultException result)
		{
			lock(CurrentlyActive)
			{
				// The result goes both on the running step and on its SourceStep, along with the
				// done time, and the step's mail notification is sent while the lock is held.
				step.LastResult = result;
			    step.SourceStep.LastResult = result;
			    step.SourceStep.LastDoneTime = DateTime.Now;
			    _taskNotify.SendOnEnd(step, _Settings);
			}
			TaskSchedulerManager.Manager.RiseOnEndStepExecution(task, step, result);

		}
		public void OnStepBegin(TaskInProgress task, ActionStep step)
		{
			TaskSchedulerManager.Manager.RiseOnBeginStepExecution(task, step);
		}
		public void OnEndExecution(TaskInProgress task)
		{
			lock(CurrentlyActive)
			{
				// The order matters: the result is recorded, the slot is released with Remove, and
				// only then is ActiveCount read to start queued runs.
				LastResult = task.WholeTaskException;

				RunCount--;
				SaveToSafe();
				// Remove one from currently processing
				CurrentlyActive.Remove(task);

				// Fill free slots with pending tasks
                if (_Settings.AllowParallel)
                {
                    // Free slots are the limit minus the remaining active runs; for example, a
                    // limit of 3 with 1 still active and 4 pending starts 2 runs and leaves 2
                    // waiting.
                    for (int freeThreads = _Settings.MaxParallelCount - ActiveCount; freeThreads > 0 && PendingList.Count > 0; freeThreads--) // fill as much as possible
                    {
                        TaskInProgress pendignTask = PendingList.First();

                        PendingList.RemoveAt(0); // First removes pending

                        TaskSchedulerManager.Manager.RunTask(pendignTask);

                        CurrentlyActive.Add(pendignTask);
                    }
                }
                else
                {
                    // Only one run may be active, so the head of the queue starts once nothing
                    // else is active.
                    if (ActiveCount == 0 && PendingList.Count > 0)
                    {
                        TaskInProgress pendignTask = PendingList.First();

                        PendingList.RemoveAt(0);

                        CurrentlyActive.Add(pendignTask);

                        TaskSchedulerManager.Manager.RunTask(pendignTask);
                    }
                }
			}

			// The task-level notification and end event run outside the lock.
			_taskNotify.SendOnEnd(task, _Settings);
			TaskSchedulerManager.Manager.RiseOnEndTaskExecution(task);
			NotifyCahnged("Status");
		}

		
		// tunable
		[Browsable(false)]
		public object TunableSettings
		{
			get
			{
				// Returns a copy, so edits do not touch the live settings until the copy is
				// assigned back.
				return _Settings.Clone();
			}
			set
			{
				// The setter clones again so the caller's object stays separate; a value that is
				// not a TaskSettings throws InvalidCastException.
				_Settings = (TaskSettings)((TaskSettings)value).Clone();
			}
		}

	    private void NotifyCahnged(string propname)
	    {
		    Interlocked.Increment(ref ChangedCount);
	    }
	}

	// helpers
	class SortBindingList<T> : BindingList<T>
	{
		/// <summary>
		/// Copies the items, sorts them by the selected key, then refills the list with change
		/// events switched off. Afterwards it restores the flag and calls ResetBindings, so bound
		/// controls get a single reset. List.Sort is not stable, so items with equal keys may
		/// change order.
		/// </summary>
		public void Sort(Func<T, IComparable> keySelector)
		{
			var itemsList = new List<T>();
			itemsList.AddRange(this);

			itemsList.Sort(new Comparison<T>(new Comper(keySelector).Compare));

			var listChanged = RaiseListChangedEvents;
			RaiseListChangedEvents = false;
			try
			{
				ClearItems();
				itemsList.ForEach(item =>
					{
						Add(item);
					});
			}
			finally
			{
				RaiseListChangedEvents = listChanged;
				ResetBindings();
			}
		}

		class Comper
		{
			public Func<T, IComparable> Comp;

			public Comper(Func<T, IComparable> x)
			{
				Comp = x;
			}

			public int Compare(T a, T b)
			{
				// Compares the two keys with CompareTo; a null key for a throws
				// NullReferenceException.
				return Comp(a).CompareTo(Comp(b));
			}
		}
	}

	/// <summary>
	/// Subscribes to the trigger's OnHappend event in the constructor; Unbind must be called to
	/// detach it, or the trigger keeps calling the task.
	/// </summary>
	class TriggerToActionBind
	{
		public ScheduledTask Task { get; set; }
		public TriggerInfo Trigger { get; set; }

		public TriggerToActionBind(ScheduledTask a, TriggerInfo tr)
		{
			Task = a;
			Trigger = tr;
			Trigger.Trigger.OnHappend += OnTrigger;
		}

		private void OnTrigger()
		{
			// Trigger firings always go through as non-forced, so a disabled task ignores them.
			Task.OnTrigger(Trigger);
		}
		public void Unbind()
		{
			Trigger.Trigger.OnHappend -= OnTrigger;
		}
	}

	class TriggerInfo
	{
		internal string UID { get; set; }
		internal ITrigger Trigger { get; set; }
		internal ITriggerFactory Factory { get; set; }

		internal DateTime DelayedStartTime = new DateTime(0);

		[NetHelpers.Localized.LocalizedDisplayName("col_Enabled", "Scheduler")]
		public bool Enabled
		{
			get
			{
				// A trigger counts as enabled while a delayed start is pending, even if the
				// trigger itself is off.
				return Trigger.Enabled || DelayedStartTime.Ticks > 0;
			}
			set
			{
				Trigger.Enabled = value;
				// Setting the flag in either direction also clears any delayed start.
				DelayedStartTime = new DateTime(0);
			}
		}

		[NetHelpers.Localized.LocalizedDisplayName("col_Title", "Scheduler")]
		public string Title { get; set; }

		[NetHelpers.Localized.LocalizedDisplayName("col_TriggerType", "Scheduler")]
		public string TriggerType { get { return Factory.Title; } }
		[NetHelpers.Localized.LocalizedDisplayName("col_Description", "Scheduler")]
		public string Description
		{
			get {
				string descr = Trigger.Description;
				if (DelayedStartTime.Ticks > 0)
				{
				    // When a delayed start is pending, its time is put in front of the trigger's
				    // own description.
				    descr = string.Format(Properties.Scheduler.fmt_DelayedTriggerTime, DelayedStartTime.ToLongTimeString()) + " " + descr;
				}
				return descr;
			}
		}

		public TriggerInfo(ITrigger tr, ITriggerFactory fc, string uid, string title)
		{
			// The uid is also pushed into the trigger when the trigger implements IUid.
			IUid asIUid = tr as IUid;
			if(asIUid != null)
				asIUid.UID = uid;

			Trigger = tr;
			Factory = fc;
			UID = uid;
			Title = title;
		}
	}
	/// <summary>
	/// Wraps a TriggerInfo as a row that can be checked; Selected is only row state and does not
	/// change the trigger.
	/// </summary>
	class TriggerSelector
	{
		private TriggerInfo _Info;

		public TriggerSelector(TriggerInfo tr)
		{
			_Info = tr;
		}

		[NetHelpers.Localized.LocalizedDisplayName("col_Selected", "Scheduler")]
		public bool Selected { get; set; }

		[NetHelpers.Localized.LocalizedDisplayName("col_Title", "Scheduler")]
		public string Title { get { return _Info.Title; } }

		[NetHelpers.Localized.LocalizedDisplayName("col_TriggerType", "Scheduler")]
		public string TriggerType { get { return _Info.TriggerType; } }

		[NetHelpers.Localized.LocalizedDisplayName("col_Description", "Scheduler")]
		public string Description { get { return _Info.Description; } }

		internal TriggerInfo Trigger { get { return _Info; } }
	}

	// Action info
	class ActionInfo
	{
	    internal IAction Action;
		public ActionInfo()
		{
		}
		public ActionInfo(IAction act)
			: this()
		{
			Action = act;
			// The thread requirement is taken first from a Requirement attribute named "Thread" on
			// the action's Do method, and then from IRequirementSource. GetMethod returns null
			// when there is no public Do, which makes this line throw.
			var info = Action.GetType().GetMethod("Do").GetCustomAttributes(typeof(Requirement), true).FirstOrDefault(x => ((Requirement)x).Name == "Thread");
			if (info != null)
			{
				_PredefinedThread = ((Requirement)info).Value.ToString();
			}
			else
			{
				var asThreadSource = act as IRequirementSource;
				if (asThreadSource != null && asThreadSource.Requirements != null)
				{
					var tr = asThreadSource.Requirements.FirstOrDefault(x => x.Name == "Thread");
					if (tr != null)
					{
						_PredefinedThread = tr.Value.ToString();
					}
				}
			}
			// An action with no thread requirement gets its own UID as its thread name, so each
			// such action gets a distinct target thread.
			if(!IsThreadPredeined)
				TargetThread = Action.Info.UID;
		}

		internal string _PredefinedThread = "";
		internal string _AssignedThread = "";

		internal string PredefinedThread
		{
			get
			{
				return _PredefinedThread;
			}
		}
		internal bool IsThreadPredeined
		{
			get
			{
				return !String.IsNullOrEmpty(_PredefinedThread);
			}
		}
		
		internal string TargetThread
		{
			get
			{
				// A predefined thread always wins; the setter logs and refuses any assignment when
				// one exists.
				if (!String.IsNullOrEmpty(_PredefinedThread))
					return _PredefinedThread;
				return _AssignedThread;
			}
			set
			{
				if (!String.IsNullOrEmpty(_PredefinedThread))
				{
				    FentetorException.AssertAndLog("Do not assign thread to tasks with predefined thread");
					return;
				}
				_AssignedThread = value;
			}
		}

		[NetHelpers.Localized.LocalizedDisplayName("col_IsMainThread", "Scheduler")]
		internal Boolean IsMainThread
		{
			get
			{
				// The comparison with "main" ignores case.
				return String.Compare(TargetThread, "main", true) == 0;
			}
		}
		internal string UID
		{
			get
			{
				return Action.Info.UID;
			}
		}
		[NetHelpers.Localized.LocalizedDisplayName("col_Title", "Scheduler")]
		public string Title
		{
			get
			{
				return Action.Info.Title;
			}
		}
		[NetHelpers.Localized.LocalizedDisplayName("col_Description", "Scheduler")]
		public string Description
		{
			get
			{
				return Action.Info.Description;
			}
		}

		internal object CreateArgObject()
		{
			// Returns null when there is no action or the action does not take arguments.
			if (Action == null)
				return null;
			IActionWithArgs asActionWithArgs = Action as IActionWithArgs;
			if (asActionWithArgs == null)
				return null;
			
			return asActionWithArgs.CreateArgObject();
		}
  
	}


}
