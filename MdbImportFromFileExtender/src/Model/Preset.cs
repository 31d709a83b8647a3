/*
 * Holds the importer's settings: column mappings, default media type, file type, separator, code
 * page and path. It saves and loads them as indented JSON through Json.NET. Serialize overwrites
 * the target file and passes errors on after tracing them. Deserialize shows an error box and
 * returns null on any failure.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Solrovan;
using MdbImportFromFileExtender.Properties;
using Newtonsoft.Json;

namespace MdbImportFromFileExtender.Model
{
	public class Preset
	{
		public ObservableCollection<AttributesMap> AttributesMapObservable { get; set; }
		public MediaType DefaultMediaTime { get; set; }
		public bool CreateNewIfNeed { get; set; }
		public bool IgnoreFirstRow { get; set; }
		public int EncodingCodepage { get; set; }
		public string DefaultFileType { get; set; }
		public string DefaultSeparator { get; set; }
		public string DefaultFilePath { get; set; }

		/// <summary>
		/// Replaces every setting at once; the mapping collection is stored by reference, not
		/// copied.
		/// </summary>
		public void SetValues(ObservableCollection<AttributesMap> attrMap, bool createNewIfNeed, bool ignoreFirstRow, MediaType defaultMediaTime, int encodingCode, string defaultFileType, string defaultSeparator, string defaultFilePath)
		{
			AttributesMapObservable = attrMap;
			CreateNewIfNeed = createNewIfNeed;
			IgnoreFirstRow = ignoreFirstRow;
			DefaultMediaTime = defaultMediaTime;
			EncodingCodepage = encodingCode;
			DefaultFileType = defaultFileType;
			DefaultSeparator = defaultSeparator;
			DefaultFilePath = defaultFilePath;
		}

		public void Serialize(string path)
		{
			try
			{
				string serialized = JsonConvert.SerializeObject(this, Formatting.Indented);
				File.WriteAllText(path, serialized);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				throw ex;
			}
		}

		public static Preset Deserialize(string path)
		{
			try
			{
				Preset deserializedObject = null;

				string serialized = File.ReadAllText(path);
				// A file that holds the JSON literal null also yields null, with no error box.
				deserializedObject = JsonConvert.DeserializeObject<Preset>(serialized);

				return deserializedObject;
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.msgPresetNotLoaded, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}
	}
}
