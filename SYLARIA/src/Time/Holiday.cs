/*
 * Computes Easter Sunday for a year and from it tells whether a date is one of a fixed set of
 * named holidays, returning the name or an empty string. Workday checks rule out Sundays,
 * Saturdays unless allowed, and any date that has a holiday name.
 */
using System;

namespace SYLARIA.Time
{
	public static class Holiday
	{
		/// <summary>Returns the state of the given date: holiday or not</summary>
		public static bool IsNorthernGermanHoliday(DateTime date)
		{
			return GetHolidayName(date).Length > 0;
		}

		public static bool IsNorthernGermanWorkday(DateTime date)
		{
			return IsNorthernGermanWorkday(date, false);
		}

		public static bool IsNorthernGermanWorkday(DateTime date, bool saturdayAsWorkday)
		{
			if ((!saturdayAsWorkday && date.DayOfWeek == DayOfWeek.Saturday))
			{
				return false;
			}

			if (date.DayOfWeek == DayOfWeek.Sunday)
			{
				return false;
			}

			return !IsNorthernGermanHoliday(date);
		}

		/// <summary>Returns the Easter date for the given year.</summary>
		public static DateTime GetEasterForYear(int year)
		{
			int n;

			int i = year % 19;
			int j = year % 4;
			int l = year % 7;

			int a = ((8 * (year / 100)) + 13) / 25 - 2;
			int b = ((year / 100) - (year / 400) - 2);
			int m = ((15 + b - a) % 30);
			int d = (6 + b) % 7;
			int e = (m + 19 * i) % 30;
			int f = e;

			if (e == 29)
			{
				f = 28;
			}
			else if ((e == 28) && (i >= 11))
			{
				f = 27;
			}

			n = (2 * j + 4 * l + 6 * f + d) % 7;

			// Adds f + n + 1 days to 21 March; with f at most 28 and n at most 6, results run from
			// 22 March to 25 April.
			return new DateTime(year, 3, 21).AddDays((double)(f + n + 1));
		}

		public static string GetHolidayName(DateTime date)
		{
			// Drops the time of day, so comparisons with the computed Easter date, which is at
			// midnight, can match.
			date = date.Date;
			if ((date.Day == 1) && (date.Month == 1))
			{
				return "Neujahr";
			}

			if ((date.Day == 1) && (date.Month == 5))
			{
				return "Tag der Arbeit";
			}
			if ((date.Day == 3) && (date.Month == 10))
			{
				return "Tag der Einheit";
			}
			if ((date.Day == 25) && (date.Month == 12))
			{
				return "1. Weihnachtsfeiertag";
			}
			if ((date.Day == 26) && (date.Month == 12))
			{
				return "2. Weihnachtsfeiertag";
			}

			DateTime e = GetEasterForYear(date.Year);

			if (date == e)
			{
				return "Ostersonntag";
			}
			// Offsets are counted from Easter Sunday: two days before, one day after, and 39, 49
			// and 50 days after.
			if (date.AddDays(2.0) == e)
			{
				return "Karfreitag";
			}
			if (date.AddDays(-1.0) == e)
			{
				return "Ostermontag";
			}
			if (date.AddDays(-39.0) == e)
			{
				return "Himmelfahrt";
			}
			if (date.AddDays(-49.0) == e)
			{
				return "Pfingstsonntag";
			}
			if (date.AddDays(-50.0) == e)
			{
				return "Pfingstmontag";
			}

			return string.Empty;
		}
	}
}
