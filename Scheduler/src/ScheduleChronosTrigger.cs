/*
 * Turns a PeriodicTimeSettings into time marks on axis X for a requested range, and registers with
 * the environment's chronos service while Enabled. The chronos side calls GetItems to learn the
 * marks and calls Happend when one fires. Happend stores that time under LastTime in the personal
 * settings container, and the constructor reads it back so missed events can be detected later.
 * Settings is the lock object for item generation and for updating the last event time.
 */
using System;
using Solrovan.Actions;
using Solrovan;
using Solrovan.Sys;
using System.Collections.Generic;
using System.Linq;
using NetHelpers;
using D3API.Common.ValueContainer;

namespace Scheduler
{
	public class ScheduleChronosTrigger : ITrigger, ImScheduler, ITunable
	{
		public ScheduleChronosTrigger(string uid)
		{
		}
		IValueContainer PersonalSettings;
		PeriodicTimeSettings Settings=new PeriodicTimeSettings();
		public ScheduleChronosTrigger(IValueContainer personal_seetings, string uid)
		{
			this.UID=uid;
			PersonalSettings=personal_seetings;
			DebugLog.Register("ScheduleChronosTrigger", "ScheduleChronosTrigger");
			LastHappendEvent=VCLoader.Load(PersonalSettings, "LastTime", new DateTime(0));
		}
		public virtual string UID{get;set;}

		/// <summary>time before which no events should be generated</summary>
		internal DateTime PauseUntilThisTime {
			get {
				return Settings.TimeAfterProgramStart;
			}
		}

		public virtual object TunableSettings
		{
			get
			{
				// Callers get a copy, so editing it does not change the live schedule until it is
				// assigned back.
				return ((PeriodicTimeSettings)Settings.Clone());
			}
			set
			{
				// The incoming value is copied, and the scheduler is refreshed only when the
				// settings really differ and the trigger is enabled.
				var ns=(PeriodicTimeSettings)((PeriodicTimeSettings)value).Clone();
				if(!Settings.Equals(ns))
				{
					Settings=ns;
					if(Enabled)SolrovanEnvironment.FentetorChronosImpl.RefreshScheduler(this.UID);
				}
			}
		}

		public virtual List<ImScheduled> GetItems(DateTime req_from, DateTime req_to, bool prehistory)
		{
			var r=_GetItems(req_from, req_to, prehistory);
			return r;
		}
		void Log(string text)
		{
			DebugLog.DoDbgLog("ScheduleChronosTrigger", UID, text, EVT_LOG_TYPE.DL_NONE);
		}

		List<ImScheduled> _GetItems(DateTime req_from, DateTime req_to, bool prehistory)
		{
			// Monitor locks are reentrant, so the nested GetItems call made through
			// GetPreviousEventTime on the same thread does not block.
			lock(Settings)
			{
				var h= new List<ImScheduled>();
				var DAY=new TimeSpan(1,0,0,0);

				//add time of previous event if missed
				if(prehistory && Settings.CheckMissedEvents)
				{
					var prev_missed=this.GetPreviousEventTime(req_from);
					// Zero ticks means no previous mark; a found mark is added only if nothing has
					// happened yet or if it is later than the last recorded event.
					if(prev_missed.Ticks!=0)
					if(LastHappendEvent.Ticks==0 || (LastHappendEvent.Ticks!=0 && prev_missed>LastHappendEvent))
					{
						Log("Schedule missed event:"+prev_missed.ToString());
						h.Add(new TimeMark(prev_missed));
					}
				}
				
				var date_from=Settings.WorksFrom>req_from?Settings.WorksFrom:req_from;
				// WorksTo at zero ticks means no end date, so req_to is kept.
				var date_to=(Settings.WorksTo.Ticks>0 && Settings.WorksTo<req_to)?Settings.WorksTo:req_to;
				
				var D=date_from;
				while(D<date_to)
				{
					var d=D.Date;
					if(Settings.Everyday || Settings.IsValidDay(d.DayOfWeek))
					{
						// Without a daily window the day starts at D, which is date_from on the
						// first day and midnight on later days, and it ends at the next midnight.
						var s_from=Settings.PeriodFrom!=TimeSpan.Zero? d+Settings.PeriodFrom : D;
						var s_to=Settings.PeriodTo!=TimeSpan.Zero? d+Settings.PeriodTo : d + DAY;
						if(date_from>s_from)s_from=date_from;
						if(s_to>date_to)s_to=date_to;
						
						if(Settings.OnceInDay)
						{
							var t=d+Settings.StartTime;
							if(s_from<=t && t<s_to)h.Add(new TimeMark(d+Settings.StartTime));
						}
						else if(Settings.EveryCount>0)
						{
							long tt=Settings.EveryCount;
							if(Settings.EveryUnits==TimeUnits.Hours)tt=tt*3600;
							else if(Settings.EveryUnits==TimeUnits.Minutes)tt=tt*60;
							// Interval in ticks: hours and minutes are first turned into seconds,
							// while seconds go straight to the ticks-per-second factor.
							tt*=10000000;
							
							var TT=new TimeSpan(tt);

							var DD=d;

							// The first mark is the window start rounded up to a multiple of the
							// interval, counted from midnight. Example: every 15 minutes with
							// s_from 09:07 gives 547 minutes with remainder 7, so marks run 09:15,
							// 09:30 and so on while they are before s_to.
							if(s_from.TimeOfDay.Ticks%tt==0)
							{
								DD+=s_from.TimeOfDay;
							}
							else
							{
								DD+=new TimeSpan	(s_from.TimeOfDay.Ticks+tt-s_from.TimeOfDay.Ticks%tt);
							}
							
							while(DD<s_to)
							{
								h.Add(new TimeMark(DD));
								DD=DD+TT;
							}
							
						}

					}

					D=D.Date+DAY;
				}
				return h;
			}
		}

		internal DateTime GetPreviousEventTime(DateTime reftime)
		{
			// Looks back seven days and returns the latest mark before reftime, or zero ticks if
			// reftime is not after WorksFrom or no mark exists.
			if(reftime.Ticks==0)throw new FentetorAssException("Zero reference time");
			if(reftime<=Settings.WorksFrom)return new DateTime(0);
			
			var items=GetItems(reftime-new TimeSpan(7,0,0,0), reftime, false);
			
			ImScheduled last_mark=null;
			last_mark=items.LastOrDefault();
			
			if(last_mark==null)return new DateTime(0);
			return last_mark.Time;
		}

		

		class TimeMark : ImScheduled
		{
			DateTime _Time;
			public TimeMark(DateTime time)
			{
				_Time=time;
			}
			public DateTime Time{get{return _Time;}}
			public string Axis{get{return "X";}}
			internal void SetTime(DateTime time)
			{
				_Time=time;
			}
		}


		DateTime LastHappendEvent;

		public virtual void Happend(Dictionary<string, List<ImScheduled>> happend)
		{
			if(happend.Keys.Count!=1 && happend.Keys.First()!="X")throw new FentetorAssException("Axis should be single and named X");
			// Only the first mark of the first list is used, and it is expected to be a TimeMark
			// made by this class.
			var tm=(TimeMark)happend.Values.First().First();
			lock(Settings)LastHappendEvent=tm.Time;
			PersonalSettings.SetValue("LastTime", new DateTime(LastHappendEvent.Ticks));
			
			
			
			if(OnHappend!=null)
			{
				Log("Call OnHappend");
				OnHappend();
			}
			else Log("No event listeners");
		}
		
		

		bool _Enabled=false;

		public virtual bool Enabled{
			get
			{
				return _Enabled;
			}
			set
			{
				// Assigning the current value again does nothing, so the trigger is added to or
				// removed from the chronos service once per real change.
				if(_Enabled==value)return;
				if(value)
				{
					Log("Enable");
					SolrovanEnvironment.FentetorChronosImpl.AddScheduler(this);
				}
				else
				{
					Log("Disable");
					SolrovanEnvironment.FentetorChronosImpl.RemoveScheduler(this.SchedulerId);
				}
				_Enabled=value;
			}
		}

		public virtual string SchedulerId{
			get{return this.UID;}
		}

		public virtual void OnInclude(ImChronos chronos)
		{
			
		}
		public virtual void OnExclude()
		{
			
		}
		
		public virtual event Action OnHappend;
		
		public virtual string Description{
			get
			{
				return Settings.Description;
			}
		}
	}
}
