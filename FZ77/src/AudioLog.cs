/*
 * Finds time-stamped recording files in a log folder that holds one subfolder per day. AudioLog
 * stores only the root folder. OpenDay builds a Day whose folder is the root plus the date as
 * yyyy-MM-dd. Day.GetRecords turns matching file names into Record entries, each with a full path
 * and a time.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FZ77
{
	public class AudioLog
	{
		public string Folder { get; private set; }

		public AudioLog(string folder)
		{
			Folder = folder;
		}

		public Day OpenDay(DateTime date)
		{
			return new Day(Folder, date);
		}

		public class Record
		{
			public string Path { get; private set; }
			public DateTime Time { get; private set; }
			internal Record(string path, DateTime time)
			{
				Path = path;
				Time = time;
			}

			public override string ToString()
			{
				return System.IO.Path.GetFileName(Path);
			}
		}

		public class Day
		{
			public string DayFolder { get; private set; }
			public DateTime Date { get; private set; }

			internal Day(string logFolder, DateTime date)
			{
				// The time of day is dropped, so record times are built from midnight of this
				// date.
				Date = date.Date;
				DayFolder = System.IO.Path.Combine(logFolder, Date.ToString("yyyy-MM-dd"));
			}

			public List<Record> GetRecords()
			{
				var result = new List<Record>();
				DirectoryInfo dir = new DirectoryInfo(DayFolder);
				// A missing day folder gives an empty list.
				if (dir.Exists)
				{
					foreach (FileInfo file in dir.EnumerateFiles("??-??-??*.*"))
					{
						string name = file.Name;
						int h, m, s;
						// The hour, minute and second are read at offsets 0, 3 and 6, so
						// 14-05-30.mp3 gives 14:05:30. A file with any part that fails to parse is
						// skipped.
						if (int.TryParse(name.Substring(0, 2), out h) &&
							int.TryParse(name.Substring(3, 2), out m) &&
							int.TryParse(name.Substring(6, 2), out s))
						{
							result.Add(new Record(file.FullName, Date + new TimeSpan(h, m, s)));
						}
					}

				}
				// File enumeration order is not guaranteed, so records are sorted by their parsed
				// time.
				result.Sort((record1, record2) => record1.Time.CompareTo(record2.Time));
				return result;
			}

			public override string ToString()
			{
				return Date.ToString();
			}
		}
	}
}
