/*
 * Stores the journal filter (schedule, stream, time range, state flags and selected ids) in a
 * child node named by JOURNAL_SETTINGS_PROP, under the plugin's personal settings node, through a
 * VCSerializer. Load deserializes that node when it exists and falls back to a fresh instance
 * otherwise. Save creates the node or empties it before writing. The two picker properties fill an
 * unset time bound with a default the first time they are read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Serialization;
using static LoudnessComponent.Models.Journal;

namespace LoudnessComponent.Browser
{
	[DataContract(Namespace = "solrovan.ru/JournalSettings")]
	public class JournalSettings
	{
		public JournalSettings()
		{
			// Both collections start empty, so a new instance never exposes null lists.
			Types = new Dictionary<ControlState, bool>();
			SelectedIds = new List<string>();
		}

		private const string JOURNAL_SETTINGS_PROP = "JournalSettings";

		[DataMember]
		public int ScheduleId { get; set; }

		[DataMember]
		public int StreamId { get; set; }

		[DataMember]
		public DateTime TimeFrom { get; set; }

		/// <summary>
		/// Reads and writes TimeFrom, not a separate field; an unset TimeFrom (MinValue) becomes
		/// one day before now on first read, and that value is stored.
		/// </summary>
		public DateTime EndPicker
		{
			get
			{
				if (TimeFrom == DateTime.MinValue)
					TimeFrom = DateTime.Now.AddDays(-1);
				return TimeFrom;
			}
			set { TimeFrom = value; }
		}

		/// <summary>
		/// Backed by TimeTo; an unset TimeTo becomes the current time on first read, and that value
		/// is stored.
		/// </summary>
		public DateTime BeginPicker
		{
			get
			{
				if (TimeTo == DateTime.MinValue)
					TimeTo = DateTime.Now;
				return TimeTo;
			}
			set { TimeTo = value; }
		}

		[DataMember]
		public DateTime TimeTo { get; set; }

		[DataMember]
		public Dictionary<ControlState, bool> Types { get; set; }

		[DataMember]
		public List<string> SelectedIds { get; set; }

		private static IValueContainerEditable GetContainer(IPluginSite site)
		{
			// The direct cast throws if the site does not implement IPluginSitePersist.
			var site_persist = (IPluginSitePersist)site;
			return site_persist.GetSettingsNode(SettingsScope.PluginPersonal) as IValueContainerEditable;
		}

		public static IValueContainerEditable GetJournalContainer(IPluginSite plugin_site)
		{
			var container = GetContainer(plugin_site);
			var journal_container = (IValueContainerEditable)container.FindNode(JOURNAL_SETTINGS_PROP);
			return journal_container;
		}

		public static JournalSettings Load(VCSerializer vc_serializer, IPluginSite plugin_site)
		{
			JournalSettings settings = null;
			IValueContainerEditable container = GetJournalContainer(plugin_site);

			if (container != null)
			{
				settings = vc_serializer.Deserialize<JournalSettings>(container);
			}

			if (settings == null)
				settings = new JournalSettings();

			// A deserialized instance may carry a null list, so it is replaced to keep the
			// non-null rule the constructor sets up.
			if (settings.SelectedIds == null)
				settings.SelectedIds = new List<string>();

			return settings;
		}

		public static void Save(JournalSettings settings, VCSerializer vc_serializer, IPluginSite plugin_site)
		{
			var container = GetContainer(plugin_site);
			var journal_container = (IValueContainerEditable)container.FindNode(JOURNAL_SETTINGS_PROP);

			if (journal_container == null)
				journal_container = (IValueContainerEditable)container.CreateNode(JOURNAL_SETTINGS_PROP, null);
			else
				journal_container.DeleteAllValues();
			vc_serializer.Serialize(settings, journal_container);
		}
	}
}
