/*
 * Holds one schedule definition: the dates it works in, which weekdays are allowed, and either one
 * start time per day or a repeat interval with an optional daily window. GetAllowedWeekDays merges
 * the Everyday, Workdays, Weekend and single-day flags into a Monday-first array, and both
 * IsValidDay and GetDescription read that array. GetDescription turns the settings into localized
 * text and uses GetUnitsName to pick the word ending for the interval count. SaveTo and LoadFrom
 * persist every property under its own key, and Equals compares the same set so a caller can
 * detect a real change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Solrovan;
using System.Diagnostics;
using D3API.Common.ValueContainer;
using NetHelpers.Localized;

namespace Scheduler
{
	[Editor(typeof(PeriodicTimeEditor),typeof(System.Windows.Forms.UserControl))]
	public class PeriodicTimeSettings : ICloneable, IVCSerializable, IVCDeserializable, IEquatable<PeriodicTimeSettings>
	{
		/// <summary>
		/// Defaults describe a schedule that runs every day, every 1 hour, starting today; WorksTo
		/// at zero ticks is read by the trigger as having no end date.
		/// </summary>
		public PeriodicTimeSettings()
		{
			EveryUnits = TimeUnits.Hours; 
			WorksFrom=DateTime.Now.Date; 
			WorksTo=new DateTime(0);
			EveryCount=1;
			OnceInDay=false; 
			Everyday=true;
		}


		[LocalizedDisplayName("col_Description", "Scheduler")]
		public string Description{get{
			return GetDescription(this);
		}}

		public static string GetDescription(PeriodicTimeSettings periodicTimeSettings)
		{
			// The number of allowed weekdays picks the wording: none gives the never text, seven
			// days or Everyday gives the every-day prefix with no day list, one day uses the
			// singular prefix and more days use the plural one.
			var d=periodicTimeSettings.GetAllowedWeekDays();
			int count=d.Count(x=>x);
			if(count==0) return Scheduler.Properties.Scheduler.txt_Never;

			bool all=periodicTimeSettings.Everyday || count==7;
			string str="";
			if(all)str=Scheduler.Properties.Scheduler.txt_Everyday+" ";
			else if(count==1) str=Scheduler.Properties.Scheduler.txt_Every+" ";
			else str=Scheduler.Properties.Scheduler.txt_Every_m+" ";
			string str1="";
			if(!all)
			for(int i=0;i<d.Length;i++)
			if(d[i])
			{
				// Array index 0 is Monday while DayNames starts at Sunday, so shifting by one and
				// wrapping maps index 6 (Sunday) to DayNames[0].
				int day=(i+1)%7;
				// Exactly two days are joined by the localized and; three or more are separated by
				// commas.
				if(str1.Length!=0)str1+=count==2?" "+Scheduler.Properties.Scheduler.txt_And+" " :", ";
				str1+=CultureInfo.CurrentCulture.DateTimeFormat.DayNames[day];
			}
			str+=str1;
			
			
			if(periodicTimeSettings.OnceInDay)str+=" "+ Scheduler.Properties.Scheduler.txt_In+ " "+periodicTimeSettings.StartTime.ToString();
			else 
			{
				str+=" "
				+Scheduler.Properties.Scheduler.txt_Every_m.ToLower()
					+" "
					+periodicTimeSettings.EveryCount.ToString()
					+" "
					+GetUnitsName(periodicTimeSettings.EveryUnits, periodicTimeSettings.EveryCount, Padez.Accusative);
				// A zero PeriodTo means there is no daily window, so the window is mentioned only
				// when PeriodTo is set.
				if(periodicTimeSettings.PeriodTo.TotalHours!=0)str+=", "+string.Format(Scheduler.Properties.Scheduler.txt_PeriodFormat, periodicTimeSettings.PeriodFrom, periodicTimeSettings.PeriodTo);
				
			}
			
			return str;
		}
		[LocalizedDisplayName("txt_WorksFrom", "Scheduler")]
		public DateTime WorksFrom{get;set;}
		[LocalizedDisplayName("txt_WorksTo", "Scheduler")]
		public DateTime WorksTo{get;set;}

		[LocalizedDisplayName("txt_Everyday", "Scheduler")]
		public bool Everyday{get;set;}
		[LocalizedDisplayName("txt_Monday", "Scheduler")]
		public bool Monday{get;set;}
		[LocalizedDisplayName("txt_Tuesday", "Scheduler")]
		public bool Tuesday{get;set;}
		[LocalizedDisplayName("txt_Wednesday", "Scheduler")]
		public bool Wednesday{get;set;}
		[LocalizedDisplayName("txt_Thursday", "Scheduler")]
		public bool Thursday{get;set;}
		[LocalizedDisplayName("txt_Friday", "Scheduler")]
		public bool Friday{get;set;}
		[LocalizedDisplayName("txt_Saturday", "Scheduler")]
		public bool Saturday{get;set;}
		[LocalizedDisplayName("txt_Sunday", "Scheduler")]
		public bool Sunday{get;set;}
		
		[LocalizedDisplayName("txt_Workdays", "Scheduler")]
		public bool Workdays{get;set;}
		[LocalizedDisplayName("txt_Weekend", "Scheduler")]
		public bool Weekend{get;set;}
		
		public TimeSpan PeriodFrom{get;set;}
		public TimeSpan PeriodTo{get;set;}
		[LocalizedDisplayName("txt_OnceInDay", "Scheduler")]
		public bool OnceInDay{get;set;}
		
		[LocalizedDisplayName("txt_StartTime", "Scheduler")]
		public TimeSpan StartTime{get;set;}
		[LocalizedDisplayName("txt_EveryCount", "Scheduler")]
		public int EveryCount{get;set;}
		[LocalizedDisplayName("txt_EveryUnits", "Scheduler")]
		public TimeUnits EveryUnits{get;set;}
		[LocalizedDisplayName("txt_CheckMissedEvents", "Scheduler")]
		public bool CheckMissedEvents{get;set;}

		[LocalizedDisplayName("txt_PauseAfterProgramStart", "Scheduler")]
		public TimeSpan PauseAfterProgramStart { get; set; }

		/// <summary>
		/// Process start time plus PauseAfterProgramStart; with the default zero pause this is the
		/// moment the process started.
		/// </summary>
		internal DateTime TimeAfterProgramStart {
			get {
				var PauseFromTime = Process.GetCurrentProcess().StartTime;
				var time = PauseFromTime + PauseAfterProgramStart;
				return time;
			}
		}

		bool[] GetAllowedWeekDays()
		{
			// Order is Monday to Sunday; Workdays enables the first five entries and Weekend the
			// last two, in addition to each day's own flag.
			bool[] d={Everyday || Monday || Workdays,
				Everyday || Tuesday  || Workdays,
				Everyday ||Wednesday  || Workdays,
				Everyday ||Thursday || Workdays,
				Everyday ||Friday || Workdays,
				Everyday ||Saturday || Weekend,
				Everyday ||Sunday  || Weekend,
			};
			return d;
		}

		static string GetUnitsName(TimeUnits units, int value, Padez padez)
		{
			// Endings are indexed by the last digit of the count, and counts 10 to 20 are forced
			// to 9 so they take the same ending as 9. For example 21 uses index 1 and 15 uses
			// index 9. Each comma-separated resource list therefore needs at least ten entries.
			if(value>=10 && value<=20)value=9;
			string[] h=Scheduler.Properties.Scheduler.h_edings.Split(',');
			string[] ms=null;
			// Padez.Accusative selects ms_edings_accusative for minutes and seconds, and any other
			// value uses ms_edings; hours always use h_edings.
			switch(padez)
			{
				case Padez.Accusative:ms=Scheduler.Properties.Scheduler.ms_edings_accusative.Split(',');break;
				default: ms=Scheduler.Properties.Scheduler.ms_edings.Split(',');break;
			}
				
			switch(units)
			{
				case TimeUnits.Hours: return string.Format(Scheduler.Properties.Scheduler.txt_Hour_pFormat, h[value%10]);
				case TimeUnits.Minutes: return string.Format(Scheduler.Properties.Scheduler.txt_Minute_pFormat, ms[value%10]);
				case TimeUnits.Seconds: return string.Format(Scheduler.Properties.Scheduler.txt_Second_pFormat, ms[value%10]);
			}
			// Units other than hours, minutes and seconds produce an empty name.
			return "";
		}

		internal bool Valid
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Compares every persisted property; Description is derived from them and is not compared.
		/// </summary>
		public virtual bool Equals(PeriodicTimeSettings other)
		{
			if (other == null) return false;
			return
				Everyday == other.Everyday
				&& Workdays == other.Workdays
				&& Weekend == other.Weekend
				&& Monday == other.Monday
				&& Tuesday == other.Tuesday
				&& Wednesday == other.Wednesday
				&& Thursday == other.Thursday
				&& Friday == other.Friday
				&& Saturday == other.Saturday
				&& Sunday == other.Sunday
				&& OnceInDay == other.OnceInDay
				&& StartTime == other.StartTime
				&& EveryCount == other.EveryCount
				&& EveryUnits == other.EveryUnits
				&& WorksFrom == other.WorksFrom
				&& WorksTo == other.WorksTo
				&& PeriodFrom == other.PeriodFrom
				&& PeriodTo == other.PeriodTo
				&& CheckMissedEvents == other.CheckMissedEvents
				&& PauseAfterProgramStart == other.PauseAfterProgramStart
				;
		}

		/// <summary>Check is actual day mark set</summary>
		public bool IsValidDay(DayOfWeek day)
		{
			int n=(int)day;
			// DayOfWeek numbers Sunday as 0, so adding 6 and wrapping gives the Monday-first
			// index: Sunday 0 becomes 6 and Monday 1 becomes 0.
			n=(n+7-1)%7;
			return GetAllowedWeekDays()[n];
		}

		public virtual object Clone()
		{
			// All properties are value types, so the shallow copy does not share any state with
			// the source.
			return this.MemberwiseClone();
		}

		public virtual void SaveTo(IValueContainer dst, ISerializeOptions opt)
		{
			dst.SetValue("Everyday", Everyday);
			dst.SetValue("Workdays", Workdays);
			dst.SetValue("Weekend", Weekend);
			dst.SetValue("Monday", Monday);
			dst.SetValue("Tuesday", Tuesday);
			dst.SetValue("Wednesday", Wednesday);
			dst.SetValue("Thursday", Thursday);
			dst.SetValue("Friday", Friday);
			dst.SetValue("Saturday", Saturday);
			dst.SetValue("Sunday", Sunday);
			dst.SetValue("OnceInDay", OnceInDay);
			// Time values are written as tick counts, not as DateTime or TimeSpan objects.
			dst.SetValue("StartTime", StartTime.Ticks);
			dst.SetValue("EveryCount", EveryCount);
			dst.SetValue("EveryUnits", (int)EveryUnits);
			dst.SetValue("WorksFrom", WorksFrom.Ticks);
			dst.SetValue("WorksTo", WorksTo.Ticks);
			dst.SetValue("CheckMissedEvents", CheckMissedEvents);
			dst.SetValue("PeriodFrom", PeriodFrom.Ticks);
			dst.SetValue("PeriodTo", PeriodTo.Ticks);
			dst.SetValue("PauseAfterProgramStart", PauseAfterProgramStart.Ticks);
		}

		public virtual void LoadFrom(IValueContainer src)
		{
			// Missing keys fall back to defaults that differ from the constructor's: with Everyday
			// false and EveryCount 0, a container holding none of these keys gives a schedule with
			// no allowed days, described as never.
			this.WorksFrom = VCLoader.Load(src, "WorksFrom", DateTime.Now.Date);
			this.WorksTo = VCLoader.Load(src, "WorksTo", new DateTime(0));
			this.Everyday = VCLoader.Load(src, "Everyday", false);
			this.Workdays = VCLoader.Load(src, "Workdays", false);
			this.Weekend = VCLoader.Load(src, "Weekend", false);
			this.Monday = VCLoader.Load(src, "Monday", false);
			this.Tuesday = VCLoader.Load(src, "Tuesday", false);
			this.Wednesday = VCLoader.Load(src, "Wednesday", false);
			this.Thursday = VCLoader.Load(src, "Thursday", false);
			this.Friday = VCLoader.Load(src, "Friday", false);
			this.Saturday = VCLoader.Load(src, "Saturday", false);
			this.Sunday = VCLoader.Load(src, "Sunday", false);
			this.OnceInDay = VCLoader.Load(src, "OnceInDay", false);
			this.StartTime = VCLoader.Load(src, "StartTime", TimeSpan.Zero);
			this.EveryCount = VCLoader.Load(src, "EveryCount", 0);
			this.EveryUnits=(TimeUnits)VCLoader.Load(src, "EveryUnits", 3);
			this.CheckMissedEvents = VCLoader.Load(src, "CheckMissedEvents", false);
			this.PeriodFrom = VCLoader.Load(src, "PeriodFrom", TimeSpan.Zero);
			this.PeriodTo = VCLoader.Load(src, "PeriodTo", TimeSpan.Zero);
			this.PauseAfterProgramStart = VCLoader.Load(src, "PauseAfterProgramStart", TimeSpan.Zero);
		}
	}

}
