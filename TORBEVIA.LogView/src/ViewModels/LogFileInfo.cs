using Infrastructure.Prism;
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;

namespace TORBEVIA.LogView.ViewModels
{
	/// <summary>Информация о конкретном лог-файле</summary>
	public class LogFileInfo : NotificationObjectEx
	{
		/// <summary>Конструктор объекта с другим вариантом отображения логов</summary>
		public LogFileInfo(LogFileInfo oneFile, DataViewVariant DataViewVariant)
		{
			FullPath = oneFile.FullPath;
			FileName = oneFile.FileName;
			AppName = oneFile.AppName;
			DateTime = oneFile.DateTime;
			this.DataViewVariant = DataViewVariant;
		}

		/// <summary>Конструктор объекта</summary>
		public LogFileInfo(string FullPath)
		{
			this.FullPath = FullPath;
			FileName = Path.GetFileNameWithoutExtension(FullPath);
			AppName = getAppName(FileName);
			DateTime = getDateTime(FileName);
		}

		/// <summary>Размер файла</summary>
		public long ByteFileSize { get; set; }

		private long _streamPosition;

		public long StreamPostion
		{
			get { return _streamPosition; }
			set
			{
				_streamPosition = value;
				// ProgressBarVisibility depends on the position, so both notifications are raised
				// on every set.
				foreach (var propName in new string[] { "StreamPostion", "ProgressBarVisibility" })
					RaisePropertyChanged(propName);
			}
		}

		public Visibility ProgressBarVisibility
		{
			get
			{
				// Hidden exactly when the read position equals the file size, e.g. 4096 of 4096
				// bytes; a position past the size still shows the bar.
				if (StreamPostion == ByteFileSize)
					return Visibility.Hidden;
				else
					return Visibility.Visible;
			}
		}

		/// <summary>Имя файла</summary>
		public string FileName { get; private set; }

		/// <summary>Полное имя файла</summary>
		public string FullPath { get; private set; }

		/// <summary>Дата и время файла</summary>
		public DateTime DateTime { get; private set; }

		/// <summary>Получение даты и времени из имени файла, при неудаче - текущие дата и время</summary>
		private DateTime getDateTime(string fileName)
		{
			// Expects a stamp like 2020-01-02__13_45_07: date with dashes, then two underscores
			// before the hour and one before minutes and seconds.
			Match match = Regex.Match(fileName, @"(\d{4}(-\d{2}){2}_(_\d{2}){3})");
			if (match.Success == false)
				return DateTime.Now;
			return DateTime.ParseExact(match.Value, "yyyy-MM-dd__HH_mm_ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Имя приложения, полученное из имени лог-файла</summary>
		public string AppName { get; private set; }

		private string getAppName(string fileName)
		{
			// Takes the non-space text before the first "_yyyy-MM-dd"; e.g.
			// "App_2020-01-02__13_45_07" gives "app" after lowering.
			Match match = Regex.Match(fileName, @"^(\S+)(?=(_\d{4}(-\d{2}){2}))");
			if (match.Success == false)
				return string.Empty;
			return match.Value.ToLower();
		}

		/// <summary>Вариант отображения файла в Dataview</summary>
		public DataViewVariant DataViewVariant { get; private set; }
	}
}
