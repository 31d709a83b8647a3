/*
 * Loads and saves one settings object of type T as XML in a SYSTEM folder under the application
 * base directory, using a data contract serializer. A read tries the main file, then a backup
 * file, then a factory the caller supplies, and every read failure is logged rather than thrown. A
 * write goes to the main file, and WriteSettingsWithBackup then copies the fresh main file over
 * the backup. The same root-element writing also produces in-memory byte arrays.
 */
using NetHelpers;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using NetHelpers.Unix;


namespace TORBEVIA.Core.Settings
{
	public class SettingsSerialize<T> where T : class
	{
		private const string _xmlnsProp = "xmlns";
		public string FullFilePath { get { return _fullFilePath; } }
		public string FileName { get { return _fileName; } }
		public string FullBackupFilePath { get { return _fullBackupFilePath; } }
		public string SystemDirectory { get { return _fullDirPath; } }

		/// <summary>
		/// One serializer per instance, shared by the file reads and writes and the memory reads
		/// and writes.
		/// </summary>
		private readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(T));

		private XmlWriterSettings _xmlWrtSettings;
		private string _fullFilePath;
		private string _fileName;
		private string _fullDirPath;
		private string _fullBackupFilePath;
		private IDebugLogStream _debugLogStream;

		public SettingsSerialize(IDebugLog debug_log)
		{
			_debugLogStream = debug_log.GetStream(GetType().Name);
			_fullDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
			// OmitDuplicates lets nested elements reuse the namespace prefixes that
			// WriteXmlForObject declares on the root.
			_xmlWrtSettings = new XmlWriterSettings() { Indent = true, NamespaceHandling = NamespaceHandling.OmitDuplicates };
			var prcName = WindowChecker.GetProcessInternalName();
			const StringComparison cmpType = StringComparison.InvariantCultureIgnoreCase;
			var idx = prcName.IndexOf("vshost", cmpType);
			// When the process name contains "vshost", cutting at idx - 1 also drops the separator
			// before it. For example, "App.vshost" gives idx 4 and leaves "App".
			if (idx != -1)
			{
				prcName = prcName.Substring(0, idx - 1);
			}
			_fileName = string.Format("{0}.xml", prcName);
			_fullFilePath = Path.Combine(_fullDirPath, _fileName);
			_fullBackupFilePath = Path.Combine(_fullDirPath, string.Format("{0}_backup.xml", prcName));
		}

		public SettingsSerialize(IDebugLog debug_log, string file_name)
		{
			_debugLogStream = debug_log.GetStream(GetType().Name);
			_fullDirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
			_xmlWrtSettings = new XmlWriterSettings() { Indent = true, NamespaceHandling = NamespaceHandling.OmitDuplicates };
			// Here the main and backup file names come from the caller rather than from the
			// process name.
			_fullFilePath = Path.Combine(_fullDirPath, string.Format("{0}.xml", file_name));
			_fullBackupFilePath = Path.Combine(_fullDirPath, string.Format("{0}_backup.xml", file_name));
		}

		/// <summary>
		/// If creating the folder fails, the error is only logged and the caller carries on, so the
		/// next file access runs into the missing folder itself.
		/// </summary>
		private void CheckDirectoryByExists()
		{
			if (Directory.Exists(_fullDirPath))
				return;
			try
			{
				Directory.CreateDirectory(_fullDirPath);
			}
			catch (Exception ex)
			{
				_debugLogStream.WriteException(ex);
			}
		}

		/// <summary>
		/// This is the second stage of ReadSettings: it uses the backup file if it exists and can
		/// be read, and otherwise builds a new object with factory. It returns null only if the
		/// factory does.
		/// </summary>
		private T ReadSettingsFromBackupOrDefault(Func<T> factory)
		{
			if (!File.Exists(_fullBackupFilePath))
			{
				_debugLogStream.WriteToConsole(LogLevelEnum.Trace,
					string.Format("{0} not exists. Create default settings.", _fullBackupFilePath));
				return factory();
			}
			var settings = SafeReadXml(_fullBackupFilePath);
			if (settings != null)
				return settings;
			_debugLogStream.WriteToConsole(LogLevelEnum.Trace,
				string.Format("Could not read the file {0}. Create default settings.", _fullBackupFilePath));
			settings = factory();
			return settings;
		}

		/// <summary>
		/// Returns null on any exception (which is logged) and when the file deserializes to null,
		/// so callers treat null as "unreadable".
		/// </summary>
		private T SafeReadXml(string file)
		{
			T settings = null;
			try
			{
				using (var reader = XmlReader.Create(file))
				{
					settings = (T)_serializer.ReadObject(reader);
				}
				if (settings == null)
					return null;
				_debugLogStream.WriteToConsole(LogLevelEnum.Trace, string.Format("Read settings from file {0}", file));
			}
			catch (Exception ex)
			{
				_debugLogStream.WriteException(ex);
			}
			return settings;
		}

		/// <summary>
		/// The order is main file, then backup, then factory. For example, with a corrupt main file
		/// and no backup, the error is logged and factory() is returned.
		/// </summary>
		public T ReadSettings(Func<T> factory)
		{
			CheckDirectoryByExists();
			if (File.Exists(_fullFilePath) == false)
			{
				_debugLogStream.WriteToConsole(LogLevelEnum.Trace, string.Format("{0} not exists.", _fullFilePath));
				return ReadSettingsFromBackupOrDefault(factory);
			}

			var settings = SafeReadXml(_fullFilePath);
			if (settings != null)
				return settings;
			_debugLogStream.WriteToConsole(LogLevelEnum.Trace,
				string.Format("Could not read the file {0}. Try to read the backup.", _fullFilePath));
			return ReadSettingsFromBackupOrDefault(factory);
		}

		public void WriteSettings(T object_to_write)
		{
			CheckDirectoryByExists();
			WriteSettings(object_to_write, _fullFilePath);
		}

		/// <summary>
		/// Does not make sure the SYSTEM folder exists; the one-argument overload does that before
		/// calling here.
		/// </summary>
		public void WriteSettings(T object_to_write, string file_name)
		{
			using (XmlWriter xw = XmlWriter.Create(file_name, _xmlWrtSettings))
			{
				WriteXmlForObject(object_to_write, xw);
			}
		}

		/// <summary>
		/// Writes the root element by hand so that the default, "x" and "arr" namespace prefixes
		/// are declared once on it before the content is serialized.
		/// </summary>
		private void WriteXmlForObject(T object_to_write, XmlWriter xml_writer)
		{
			_serializer.WriteStartObject(xml_writer, object_to_write);
			xml_writer.WriteAttributeString(_xmlnsProp, string.Empty, null, "http://solrovan.ru");
			xml_writer.WriteAttributeString(_xmlnsProp, "x", null, "http://www.w3.org/2001/XMLSchema");
			xml_writer.WriteAttributeString(_xmlnsProp, "arr", null, "http://schemas.microsoft.com/2003/10/Serialization/Arrays");
			_serializer.WriteObjectContent(xml_writer, object_to_write);
			_serializer.WriteEndObject(xml_writer);
		}

		/// <summary>
		/// The backup is overwritten only after the main file is written and found, so a write that
		/// throws leaves the previous backup untouched.
		/// </summary>
		public void WriteSettingsWithBackup(T object_to_write)
		{
			WriteSettings(object_to_write);
			if (File.Exists(_fullFilePath) == false)
				throw new FileNotFoundException(_fullFilePath);

			File.Copy(_fullFilePath, _fullBackupFilePath, true);
		}

		/// <summary>
		/// Unlike the file reads, deserialization errors here reach the caller.
		/// </summary>
		public T ReadObjectFromMemory(byte[] mem)
		{
			using (var stream = new MemoryStream(mem))
			{
				using (var reader = XmlReader.Create(stream))
				{
					return (T)_serializer.ReadObject(reader);
				}
			}
		}

		public byte[] WriteObjectToMemory(T object_to_write)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter xw = XmlWriter.Create(stream))
				{
					WriteXmlForObject(object_to_write, xw);
				}
				// Reached after the writer's using block has closed it, so all of its output is
				// already in the stream.
				return stream.ToArray();
			}
		}

		public DateTime FileTime
		{
			get
			{
				// DateTime.MinValue stands for a missing main file.
				return (File.Exists(FullFilePath)) ? File.GetLastWriteTime(FullFilePath) : DateTime.MinValue;
			}
		}
	}
}
