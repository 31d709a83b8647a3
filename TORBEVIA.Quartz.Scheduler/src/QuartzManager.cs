/*
 * Wraps one shared, MEF-exported Quartz scheduler that keeps jobs only in memory and runs them on
 * two threads. The constructor installs a process-wide trace logger, builds the scheduler and puts
 * a debug log stream into its context; jobs run only after StartSchedulerWork. Both scheduling
 * methods go through ControlScheduler, which builds the job detail and trigger, compares them with
 * what is stored, then leaves things as they are, reschedules, or replaces the job. Lookups by
 * trigger key match trigger names across all jobs, ignoring groups. Dispose interrupts running
 * jobs and shuts the scheduler down without waiting.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

using Common.Logging;
using Common.Logging.Simple;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using Quartz.Listener;

using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Quartz.Scheduler
{
	[Export (typeof(IQuartzManager))]
	[PartCreationPolicy (System.ComponentModel.Composition.CreationPolicy.Shared)]

	public class QuartzManager : IQuartzManager
	{
		[ImportingConstructor]
		public QuartzManager( IDebugLog debug_log )
		{
			if (debug_log == null)
			{
				throw new ArgumentNullException ();
			}

			// LogManager.Adapter is static, so this replaces the logging adapter for the whole
			// process.
			SetupLogger ();
				
			Scheduler = new StdSchedulerFactory( SchedulerProperties() )
													.GetScheduler ();
			
			DebugLogDescription description =
				new DebugLogDescription() 
				{
					Id = DateTime.Now.ToShortDateString () ,
					Description = string.Format("Debug log for Quartz")
				};
			
			IDebugLogStream dbg_stream = debug_log.GetStream( "Quartz_STREAM", description);
			
			// Jobs can read the stream from the scheduler context under the key "IDebugLogStream".
			Scheduler.Context.Add("IDebugLogStream", dbg_stream);
		}

		private NameValueCollection SchedulerProperties()
		{
			var Prop = new NameValueCollection ();
			
			// Name and id both come from the application folder, so each deployment directory
			// names its scheduler differently.
			Prop["quartz.scheduler.instanceName"] = AppDomain.CurrentDomain.BaseDirectory;
			Prop["quartz.scheduler.instanceId"] = AppDomain.CurrentDomain.BaseDirectory;
			Prop["quartz.scheduler.interruptJobsOnShutdown"] = "true";
			Prop["quartz.threadPool.type"] = "Quartz.Simpl.SimpleThreadPool, Quartz";
			Prop["quartz.threadPool.threadCount"] = "2";
			Prop["quartz.threadPool.threadPriority"] = "Normal";
			// In milliseconds: a trigger more than 60 seconds late counts as misfired.
			Prop["quartz.jobStore.misfireThreshold"] = "60000";
			// Jobs and triggers live only in memory and are lost when the process ends.
			Prop["quartz.jobStore.type"] = "Quartz.Simpl.RAMJobStore, Quartz";
			Prop["quartz.plugin.shutdownHook.type"] = "Quartz.Plugin.Management.ShutdownHookPlugin";
			
			return Prop;
		}

		private void SetupLogger()
		{
			TraceLoggerFactoryAdapter log = new TraceLoggerFactoryAdapter()
			{
				DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff",
				Level = LogLevel.All,
				ShowLogName = true,
				ShowDateTime = true,
				ShowLevel = true
			};
			
			LogManager.Adapter = log;
			
			ILog logger = LogManager.GetLogger(this.GetType());
			
			logger.DebugFormat("Current Time:{0}", DateTime.Now);
		}

		public void AddJobToExecution(IAction action, string key_trigger,
		                              TimeSpan interval, DateTime start_date_time = default(DateTime), bool repeated = true)
		{
			ControlScheduler (action, key_trigger, interval, start_date_time, repeated, false);
		}

		/// <summary>
		/// The default instruction reschedules a misfired trigger to its next time after now,
		/// keeping the remaining repeat count.
		/// </summary>
		private void ControlScheduler(IAction action, string key_trigger, TimeSpan interval, 
		                              DateTime start_date_time, bool repeated, bool create_new, int misfire_instruction = MisfireInstruction.SimpleTrigger.RescheduleNextWithRemainingCount)
		{
			try
			{
				//Искать всегда новое экшна для обработки
				IActionExtender act_ex = new ActionDo () as IActionExtender;
				
				IEnumerable<IAction> actions = act_ex.GetActionsFor (action);

				if (actions == null) return;

				var infos = new List<ActionInfo>(
				actions.Select<IAction, ActionInfo> (act => {return new ActionInfo(act);} ));

				List<IJobDetail> details = infos
					.Select (info => { return info.CreateJobDetail (); })
					.ToList();

				// First throws on an empty list, for instance when action is null; the catch below
				// receives it.
				IJobDetail first_job = details.First ();

				if (details.Count > 1) {

					JobChainingJobListener job_ch_list =
						new JobChainingJobListener ("Pipeline Chain " + first_job.Key);

					// Each follow-up is linked from the job before it, so they run one after
					// another once the first job completes.
					for (int i = 1; i < details.Count; i++) {
						job_ch_list.AddJobChainLink (details [i - 1].Key, details [i].Key);
					}

					Scheduler.ListenerManager.AddJobListener (job_ch_list);
				}

				if (start_date_time == DateTime.MinValue) {
					start_date_time = DateTime.Now.AddSeconds (30);
				}

				TriggerFactory trig_factory = new TriggerFactory ();

				ITrigger new_trigger = trig_factory.CreateOwnTrigger(
					key_trigger, start_date_time, interval, repeated, misfire_instruction);

				// Stored state is looked up by the new keys: the trigger by key_trigger in the
				// default group, the job by UID and Title.
				ITrigger old_trigger = Scheduler.GetTrigger (new_trigger.Key);

				IJobDetail old_job = Scheduler.GetJobDetail (first_job.Key);

				if (old_job != null
				    && old_trigger != null)
				{

					// A changed job detail drops the old trigger and falls through to delete and
					// reschedule the job.
					if (!first_job.Compare (old_job))
					{
						Scheduler.UnscheduleJob (old_trigger.Key);

					} else
					{
						// Same job: a different trigger is swapped in, e.g. an interval going from
						// 60 s to 120 s; start time isn't compared. Identical triggers return at
						// once unless create_new forces the rebuild below.
						if (!trig_factory.CompareTwoTriggers (old_trigger, new_trigger))
						{
							Scheduler.RescheduleJob (old_trigger.Key, new_trigger);
							return;
						}
						else if (!create_new)
						{
							return;
						}
					}
				} else if (old_trigger != null)
				{
					// A trigger under this key whose job isn't stored is removed so the key is
					// free for the new trigger.
					Scheduler.UnscheduleJob (old_trigger.Key);
				}

				if (create_new && Scheduler.CheckExists (new_trigger.Key))
				{
					Scheduler.UnscheduleJob (new_trigger.Key);
				}

				// ScheduleJob stores the job and trigger together and fails on an existing job
				// key, so any stored job is deleted first with its triggers.
				if (Scheduler.CheckExists (first_job.Key))
				{
					Scheduler.DeleteJob(first_job.Key);
				}

				Scheduler.ScheduleJob (first_job, new_trigger);	


				// Chained follow-ups are stored without triggers, replacing any with the same key;
				// the chain listener starts them.
				for (int i = 1; i < details.Count; i++) {
					Scheduler.AddJob (details [i], true, true);
				}

			} catch (Exception e)
			{
				// Failures go to Debug.Fail and never reach the caller.
				Debug.Fail (e);
			}

		}

		public void ScheduledAndExecuteJob(IAction action, string key_trigger,
		                                   TimeSpan interval, bool repeated = true)
		{
			// Start is today's midnight, already past, and IgnoreMisfirePolicy makes Quartz fire
			// as soon as it can; create_new rebuilds the job even when nothing changed.
			ControlScheduler (action, key_trigger, interval, 
			                  DateTime.Now.Date, repeated, true, MisfireInstruction.IgnoreMisfirePolicy);
		}

		public bool IsSchedulerStarted{get{return Scheduler.IsStarted;}}

		public void StartSchedulerWork()
		{
			 Scheduler.Start ();
		}

		public void PauseAllJobs ()
		{
			Scheduler.PauseAll ();
		}

		/// <summary>
		/// Walks every job group and each job's triggers, returning the first trigger with this
		/// name in any group, or null.
		/// </summary>
		private ITrigger GetTriggerByName(string trigger_key_name)
		{
			ITrigger searched_trigger = null;

			var groups = Scheduler.GetJobGroupNames();
		
			foreach(string group in groups)
			{
				var groupMatcher = GroupMatcher<JobKey>.GroupContains(group);
				
				var jobKeys = Scheduler.GetJobKeys(groupMatcher);
				
				foreach(var jobKey in jobKeys)
				{
					var triggers = Scheduler.GetTriggersOfJob(jobKey);

					searched_trigger = triggers.FirstOrDefault( x => x.Key.Name == trigger_key_name );

					if (searched_trigger != null) break;
				}

				if (searched_trigger != null) break;
			}

			return searched_trigger;
		}

		public bool JobExists(string trigger_key)
		{
			// A durable job with no trigger of this name is not found.
			return (GetTriggerByName (trigger_key) != null);
		}

		public void UnscheduleJob(string trigger_key)
		{
			var trigger = GetTriggerByName (trigger_key);

			if (trigger == null) return;

			// Only this trigger goes; the job stays stored because ActionInfo builds durable jobs.
			Scheduler.UnscheduleJob (trigger.Key);
		}

		public void DeleteJob(string trigger_key)
		{
			var trigger = GetTriggerByName (trigger_key);
			
			if (trigger == null) return;
			
			// Removes the whole job this trigger fires, along with all its other triggers.
			Scheduler.DeleteJob (trigger.JobKey);
		}

		#region Dispose impl.

		~QuartzManager()
		{
			// The flag makes Dispose return at once if it already ran.
			if (!_IsDisposed) Dispose ();
		}

		public void Dispose()
		{
			if (_IsDisposed) return;

			_IsDisposed = true;

			var ex_jobs = Scheduler.GetCurrentlyExecutingJobs ()
				                   .Select (x => x.JobDetail.Key )
				                   .ToList ();
			
			foreach (var job_key in ex_jobs)
			{
				Scheduler.Interrupt (job_key);
			}

			Scheduler.ResumeAll ();
			
			// Returns without waiting for running jobs to finish.
			Scheduler.Shutdown (waitForJobsToComplete: false);

			GC.SuppressFinalize (this);
		}
		
		#endregion		

		#region Private

		/// <summary>
		/// Set once in the constructor; every scheduling, lookup and dispose call goes through it.
		/// </summary>
		private readonly IScheduler Scheduler;
		
		private bool _IsDisposed = false;
		
		#endregion Private
	}
}
