/*
 * Collects converted elements into one output folder, up to a byte limit. Add moves each element's
 * file into the folder under a numbered name and adds its size to Size. Duration sums the
 * durations of the added elements.
 */
using System;
using System.Collections.Generic;

namespace FZ77
{
	public class Disk
	{
		private List<Element> elements = new List<Element>();

		public Disk(string folder, long maxSize)
		{
			Folder = folder;
			MaxSize = maxSize;
		}

		public string Folder { get; private set; }

		public long MaxSize { get; private set; }

		public long Size { get; private set; }

		public TimeSpan Duration
		{
			get
			{
				TimeSpan result = TimeSpan.Zero;
				foreach (Element el in elements)
				{
					result += el.Duration;
				}
				return result;
			}
		}

		public long FreeSize { get { return MaxSize - Size; } }

		public bool Add(ConvertedElement element)
		{
			// When the file would not fit, Add returns false and changes nothing, and Report.Add
			// then tries the next disk.
			if (element.FileSize > FreeSize)
			{
				return false;
			}

			string name = element.Name.Trim().RemoveBadSymbols();
			const int maxLengthBelorusNumber = 100;
			if (name.Length > maxLengthBelorusNumber)
			{
				name = name.Substring(0, maxLengthBelorusNumber);
			}

			if (name == "")
			{
				name = "Untitled";
			}

			System.IO.FileInfo newFile = new System.IO.FileInfo(element.FileName);
			// The target name is the position plus the cleaned title, so a third element named
			// Song gives 03 - Song.mp3.
			System.IO.FileInfo oldFile = new System.IO.FileInfo(
				System.IO.Path.Combine(Folder, (elements.Count + 1).ToString().PadLeft(2, '0') + " - " + name + ".mp3"));

			oldFile.Directory.Create();
			// If the move throws, the file is copied instead and overwrites any existing target;
			// the element then points at the target either way.
			try
			{
				newFile.MoveTo(oldFile.FullName);
			}
			catch
			{
				newFile.CopyTo(oldFile.FullName, true);
			}

			element.FileName = oldFile.FullName;

			elements.Add(element);
			Size += element.FileSize;
			return true;
		}
		public IList<Element> Elements
		{
			get
			{
				return elements.AsReadOnly();
			}
		}
	}
}
