/*
 * Connects the integration base class to a remote song-database and scheduling server by building
 * XML request bodies in StringBuilders, sending them through one shared client and reading the XML
 * that comes back. Replies are checked the same way each time: the reply node is located, and its
 * status attribute must be "ok". When the status is "error", the server's messageId is kept so the
 * next exception can carry it. Song lists become MediaItemInfo objects by walking each song's
 * field nodes and routing category, edit date and mapped fields separately, while station
 * partitions and import categories decide which songs are kept. Soft deletion writes either a
 * dedicated trash field or the category attribute, chosen per station from its field mapping, and
 * the nested TimeParts class parses and formats hh:mm:ss and mm:ss durations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Instrumentation;
using System.Security;
using System.Text;
using System.Xml;
using Contracts.Settings;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.ScheduleManager;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;

namespace IntegrationAdapter
{
    [Licence("Services.Integation.MusicMasterAdapter")]
    public partial class MusicMasterAdapter : AdapterBase
    {
        #region Constants

        /// <summary>
        /// Values written into a dedicated trash field: "1" marks a song deleted and "0" restores
        /// it. MMPartition returns the same two strings as category-type values.
        /// </summary>
        private const string MARK_DELETED = "1";
        private const string MARK_RESTORE = "0";

        /// <summary>
        /// Категория, к которой привязываются треки при удалении их из БД 
        /// (в MusicMaster невзможно удалить трек из БД)
        /// </summary>
        public const string EXT_DEL_CAT = "DEL";

        /// <summary>
        /// ID атрибута, отвечающего за категории
        /// </summary>
        private const string MM_CAT_SELECTOR = "3";

        #endregion

        #region Fields

        /// <summary>
        /// Single client for every server call, built once in the constructor from the data
        /// source's connection string. IsReplyOk reads its LastRequest when it logs a failed reply.
        /// </summary>
        private readonly NexusServerClient _nexusServerClient;

        /// <summary>
        /// Holds the messageId of the last reply whose status was "error", and an "ok" reply resets
        /// it to null. GetSongListFromResponse reads it straight after IsReplyOk, so no other reply
        /// may be checked between those two calls, or the id would be overwritten.
        /// </summary>
        private string _lastMMErrorId;

        #endregion

        #region Overrides of AdapterIsReady

        public override bool IsHumanReadableUsed { get { return false; } }

        #endregion

        #region Private methods

        /// <summary>
        /// Finds the external field that holds the deleted flag for a station: the first mapping
        /// whose SolrovanFieldId is "Deleted". With no such mapping it returns empty, and then
        /// GetTrashMark and RestoreMark are empty too. A mapping bound to EXT_DEL_CAT means
        /// deletion works by moving the song into the DEL category, so the category attribute id is
        /// returned instead. For example, ExternalFieldId "DEL" yields "3", while "45" is returned
        /// unchanged.
        /// </summary>
        private string GetExtFieldTrashID(string station_uid)
		{
			var trash_mapping = FieldMappingInfo[station_uid].
					FirstOrDefault(mapping => mapping.SolrovanFieldId == "Deleted");

			if (trash_mapping == null)
			{
				return string.Empty;
			}

			var id = trash_mapping.ExternalFieldId;

			//so if you have available external field without binding (or empty). It`s our key
			if (id == EXT_DEL_CAT)
			{
				id = MM_CAT_SELECTOR;
			}

			return id;
		}

	    /// <summary>
	    /// Value written into the trash field on delete. It is "1" for a dedicated flag field, or
	    /// the DEL category code when the category attribute serves as the trash field. It is empty
	    /// when the station has no "Deleted" mapping.
	    /// </summary>
	    private string GetTrashMark(string station_uid)
	    {
		    var ext_field_id = GetExtFieldTrashID(station_uid);

		    if (string.IsNullOrEmpty(ext_field_id))
		    {
			    return ext_field_id;
		    }

			return ext_field_id != MM_CAT_SELECTOR ? 
				MARK_DELETED : 
				EXT_DEL_CAT;
	    }

		/// <summary>
		/// Value that undoes GetTrashMark. It is "0" for a flag field. In category mode the song
		/// goes back to the station's import category for the given partition, or to "?" when no
		/// category is configured for that partition.
		/// </summary>
		private string RestoreMark(string station_uid, PartitionEnum partition)
		{
			var ext_field_id = GetExtFieldTrashID(station_uid);

			if (string.IsNullOrEmpty(ext_field_id))
			{
				return ext_field_id;
			}

			if (ext_field_id != MM_CAT_SELECTOR)
			{
				return MARK_RESTORE;
			}

			string import_category;

			// TryGetValue leaves import_category null when the partition has no entry, which falls
			// through to "?".
			GetImportCategories(station_uid).TryGetValue(partition, out import_category);

			return !string.IsNullOrEmpty(import_category) ? 
				import_category : 
				"?";
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Registers the two partitions the adapter exposes (ids 0 and 1) and builds the server
		/// client from the data source's connection string. All other dependencies go to the base
		/// class.
		/// </summary>
		public MusicMasterAdapter(IDataSource data_source, IPropertyLayoutHelper layout_helper, 
			IScheduleTypesFactory sch_type_factory, IDebugLog debug_log, 
			Contracts.IMdbProvider mdb_provider, IMediaBlockTemplates block_templates) 
			: base(debug_log, mdb_provider, sch_type_factory, layout_helper, block_templates)
        {
			TypeInfos.Add(new PartitionInfo { ID = 0, Name = "Music" });
			TypeInfos.Add(new PartitionInfo { ID = 1, Name = "Non Music" });

            _nexusServerClient = new NexusServerClient
            {
                ConnectionString = data_source.ConnectionString
            };
        }
        #endregion

		#region XML Parse methods

		/// <summary>
		/// Parses the field text with DateTime.TryParse under the current culture. On failure it
		/// logs a warning and returns null, so callers can skip the field instead of failing the
		/// whole song.
		/// </summary>
		private DateTime? GetLastEditDateTimeFromXmlNode(XmlNode field_node)
		{
			DateTime last_edit_date_time;
			if (DateTime.TryParse(field_node.InnerText, out last_edit_date_time))
			{
				return last_edit_date_time;
			}

			DebugLog.Write(LogLevelEnum.Warning, 
				"GetLastEditDateTimeFromXmlNode. Can`t parse date time");

			return null;
		}

		/// <summary>
		/// Вытаскиваем из ответа <songList> ноду
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		private XmlNode GetSongListFromResponse(string response)
		{
			// Returns null only when no reply node is found. A bad status, a missing contents node
			// or a missing songList node each throw.
			var reply_node = _nexusServerClient.FindReplyXmlNode(response);

			if (reply_node == null)
			{
				return null;
			}

			if (!IsReplyOk(reply_node))
			{
				// IsReplyOk has just stored the server's messageId for an "error" status. Passing
				// it in the exception lets callers such as GetVariants react to one particular
				// error id.
				if (_lastMMErrorId != null)
				{
					throw new MusicMasterException(
						"Nexus server: Reply xml with error status", _lastMMErrorId);
				}

				throw new Exception("Nexus server: Reply xml with error status");
			}

			var content_node = reply_node.SelectSingleNode("contents");
			if (content_node == null)
			{
				throw new Exception("Nexus server: Can`t find content node");
			}

			var song_list_node = content_node.SelectSingleNode("songList");
			if (song_list_node == null)
			{
				throw new Exception("Nexus server : Can`t find song list node");
			}

			return song_list_node;
		}

		/// <summary>
		/// Sends a command whose reply carries no data the caller needs. It throws when the reply
		/// node is missing or its status is not "ok", and the second exception argument records
		/// which check failed along with the raw reply.
		/// </summary>
		private void Execute(string station_id, object request, 
			NexusServerCommands nexus_server_commands)
		{
			var response = _nexusServerClient.ExecuteCommand(nexus_server_commands, station_id,
				request);
			var reply_node = _nexusServerClient.FindReplyXmlNode(response);

			if (reply_node == null)
			{
				throw new MusicMasterException(
					string.Format("Station: {0}; Request failed {1}", station_id, request),
					string.Format("_nexusServerClient.FindReplyXmlNode({0})", response));
			}

			if (!IsReplyOk(reply_node))
			{
				throw new MusicMasterException(
					string.Format("Station: {0}; Request failed {1}", station_id, request),
					string.Format("!IsReplyOk({0})", reply_node));
			}
		}

		/// <summary>
		/// Sends a command and returns the child of the reply's contents element named node_name,
		/// for example "stations", "fields" or "categories". A missing reply, contents node or
		/// named node each throws ArgumentNullException with the searched node in the message; a
		/// non-ok status throws the adapter's server exception instead.
		/// </summary>
		private XmlNode NexusRequest(string station_id, 
			NexusServerCommands commands,
			string node_name,
			object content = null)
		{
			var res = _nexusServerClient.ExecuteCommand(commands, station_id, content);
		    var node = _nexusServerClient.FindReplyXmlNode(res);

		    if (node == null)
		    {
				throw new ArgumentNullException("node",
					String.Format("_nexusServerClient.FindReplyXmlNode({0})", res));
		    }

			if (!IsReplyOk(node))
			{
				throw new MusicMasterException(
					"Reply is not ok",
					string.Format("IsReplyOk({0})", node));
			}

			var content_node = FindContent(node);

		    if (content_node == null)
		    {
				throw new ArgumentNullException("content_node",
					String.Format("NexusRequest. Can`t find content: FindContent({0})", node));
		    }
			var fields_node = FindNodeByName(content_node, node_name);

			if (fields_node == null)
			{
				throw new ArgumentNullException("xml_node",
					String.Format("NexusRequest. Can`t find fields: FindNodeByName({0}, '{1}')", 
					content_node, node_name));
			}

			return fields_node;
		}

		// ReSharper disable once OptionalParameterHierarchyMismatch
		private bool IsReplyOk(XmlNode node, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
		{
			// Reads the status attribute case-insensitively. "ok" clears _lastMMErrorId and
			// returns true, and "error" stores messageId first. Any other value, including a
			// missing attribute, lands in the catch, which logs the message with the caller's
			// member name appended, the whole response document and the client's last request,
			// then returns false. Each caller decides whether false becomes an exception.
			var res = node.Attributes.GetNamedItem("status");

			// The exceptions thrown in this try only route each failure to one logging path; none
			// of them leaves the method.
			try
			{
				if (res == null)
				{
					throw new Exception("Reply xml with without status");
				}

				var value = res.Value.ToLower();

				if (value == "ok")
				{
					_lastMMErrorId = null;
					return true;
				}
				
				if (value == "error")
				{
					_lastMMErrorId = node.Attributes.GetNamedItem("messageId").Value;
					throw new Exception("Reply xml error status");
				}

				throw new Exception("Reply xml unknown status");
			}
			catch (Exception ex)
			{
				DebugLog.LogError(ex.Message + caller,
					"Response:\n{0}\nRequest:\n{1}", node.OwnerDocument.InnerXml,
					_nexusServerClient.LastRequest);
			}

			return false;
		}

		/// <summary>
		/// Relative XPath lookup from root_node; returns null when nothing matches.
		/// </summary>
		private XmlNode FindNodeByName(XmlNode root_node, string find_node_name)
		{
			return root_node.SelectSingleNode(find_node_name);
		}

		/// <summary>
		/// /nexus/response/contents
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private XmlNode FindContent(XmlNode node)
		{
			return FindNodeByName(node, "contents");
		}

		/// <summary>
		/// Returns null instead of throwing when the node is absent, so callers can test for null
		/// directly.
		/// </summary>
		private string FindNodeValue(XmlNode root_node, string find_node_name)
		{
			var node = FindNodeByName(root_node, find_node_name);

			return node == null ? null : node.InnerText;
		}

		/// <summary>
		/// Returns null for a missing attribute. Convert.ToInt32 turns that null into 0 where
		/// callers convert it.
		/// </summary>
		private string FindNodeAttributeValue(XmlNode root_node, string find_attr_name)
		{
			var node = root_node.Attributes.GetNamedItem(find_attr_name);

			return node == null ? null : node.Value;
		}
		#endregion

		#region mapping

		/// <summary>
		/// Разбор ответа от сервера
		/// </summary>
		/// <param name="station_id"></param>
		/// <param name="response"></param>
		/// <returns></returns>
		private List<MediaItemInfo> GetMediaItemsFromResponse(string station_id,string response)
		{
			// Builds a full MediaItemInfo per song. Each song starts as its own clone of one empty
			// database item and gets its songId as ID_Number. Its field nodes are then routed in
			// document order to the category, the edit date, or the mappings that sync to the
			// local database. Songs with an unknown category are dropped. A field that throws is
			// logged and skipped, and the song is still kept.
			var result = new List<MediaItemInfo>();
			var song_list_node = GetSongListFromResponse(response);
            var mapping_fileds = FieldMappingInfo[station_id];

			//чистый
			var empty_item = CreateEmptyDataBaseItem();

			// Created once and shared by all songs through ConfigAttrVals calls.
			var unexisiting_attr_ids = new Dictionary<string, int>();

			var stationPartitions = GetStationPartitions(station_id);
			var importCategories = GetImportCategories(station_id);

			foreach (XmlNode song_node in song_list_node.ChildNodes)   
				//по всем трекам из ответа с сервера
			{
				var external_id = FindNodeAttributeValue(song_node, "songId");
				var cur_item = (IDataBaseItem)empty_item.Clone();
				cur_item.MediaItem.MediaInfo.ID_Number = external_id;
				var property_layout = CreatePropertyLayout(cur_item, false);

				// Stays music until a category field is read. Fields are handled in document
				// order, so attribute fields that come before the category field are configured
				// with this default partition.
				var track_partition = PartitionEnum.MT_MUSIC;
				var edit_date = default(DateTime);

				var is_unknown_category = false;

				foreach (XmlNode field_node in song_node.ChildNodes)    
					//выцепляем нужные нам атрибуты
				{
					try
					{
						var xml_attr_id = FindNodeAttributeValue(field_node, "id");

						//находим категорию
						if (xml_attr_id == NexusServerSongFields.CategoryType.ToString("d"))
						{
							// A non-numeric category throws here, is logged by the catch below,
							// and the song keeps its current partition.
							var partition_id = Convert.ToInt32(field_node.InnerText);
							
							// A category id missing from stationPartitions, or whose partition has
							// no import category, sets the flag and stops reading this song's
							// fields. The song is then left out of the result; for example,
							// category 7 with no station entry drops the song.
							if (!stationPartitions.TryGetValue(partition_id, out track_partition) || 
								!importCategories.ContainsKey(track_partition))
							{
								is_unknown_category = true;
								break;
							}
							continue;
						}

						//ищем дату
						if (xml_attr_id == NexusServerSongFields.EditDate.ToString("d"))
						{
							var last_edit_date_time = GetLastEditDateTimeFromXmlNode(field_node);

							// An unparsable date leaves edit_date at its default, so the item's
							// timestamp becomes 0 ticks.
							if (last_edit_date_time == null)
							{
								continue;
							}

							edit_date = last_edit_date_time.Value;
							continue;
						}
							// Ищем в маппинге
						var mapping = mapping_fileds.
							FirstOrDefault(x => x.ExternalFieldId == xml_attr_id &&
									x.SyncToMdb && x.SolrovanFieldId != "Deleted");

							// Only the first mapping for this field id that syncs to the local
							// database and is not the deleted flag is applied, and unmapped fields
							// are ignored. Plain fields are written directly, while attribute
							// fields go through ConfigAttrVals with the partition known so far.
							if (mapping == null) continue;
							if (!mapping.IsAttribute)
							{
								SetSimpleField(property_layout, mapping, field_node.InnerText);
							}
							else
							{
								ConfigAttrVals(mapping,
											unexisiting_attr_ids, track_partition,
											field_node.InnerText, importCategories,
											property_layout);
							}
						}
						catch (Exception ex)
						{
							DebugLog.WriteException(ex, "Read field node", "GetDbItem");
						}
					}

				if (!is_unknown_category)
				{
					// Stores the partition as the enum's integer value on the database item.
					cur_item.PartitionType = (int)track_partition;

					var item = new MediaItemInfo(external_id,
									null, edit_date.Ticks, false,
									track_partition, cur_item);
				
					result.Add(item);
				}
			}
			return result;
		}
		#endregion

		#region AdapterIsReady Members

        public override IEnumerable<StationInfo> GetAvailableStations()
                {
			// The station list is requested with an empty station id. UID and Title are both read
			// from each station's id child.
			var nodes = NexusRequest("", NexusServerCommands.GetStations, "stations");

			var result = new List<StationInfo>();

			foreach (XmlNode node in nodes.ChildNodes)
			{
				var station_info = new StationInfo
					{
						UID = FindNodeValue(node, "id"),
						Title = FindNodeValue(node, "id")
					};

				result.Add(station_info);
			}

			return result;
		}

		/// <summary>
		/// For Filtering, a field is offered only if its type code is handled in the switch. Text
		/// and boolean fields get Contains/IsEmpty and enumerable values. Code 13 gets comparison
		/// operators. Code 99 gets category operations only when it is the category attribute. The
		/// default case's continue applies to the foreach, so other types are skipped. For any
		/// other purpose, every field is returned without operations.
		/// </summary>
		public override IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose)
		{
			List<FieldOperationDescription> text_operations = null;
			List<FieldOperationDescription> number_operations = null;

			if (purpose == FieldPurposes.Filtering)
			{
				text_operations = new List<FieldOperationDescription>
					{
						new FieldOperationDescription{ UID = "Contains", Title = "Contains", ArgumentType = typeof(string)},
						new FieldOperationDescription{ UID = "IsEmpty", Title = "Is empty"},
					};

				number_operations = new List<FieldOperationDescription>
					{
						new FieldOperationDescription{UID="Equals", Title="=", ArgumentType = typeof (string)},
						new FieldOperationDescription{UID = ">", Title=">", ArgumentType = typeof (string)},
						new FieldOperationDescription{UID= ">=", Title=">=", ArgumentType = typeof (string)},
						new FieldOperationDescription{UID= "<", Title="<", ArgumentType = typeof (string)},
						new FieldOperationDescription{UID= "<=", Title="<=", ArgumentType = typeof (string)}
					};
			}

			// Both operation lists are built before the request, and the same list instances are
			// shared by every field of one type.
			var fields_node = NexusRequest(station_id, NexusServerCommands.GetFieldList,
					"fields");

		    var result = new List<FieldDescription>();

			//Чекаем в котором лежат ноды с атрибутами набора response/contents/fields
		    foreach (XmlNode field_node in fields_node.ChildNodes)
		    {
			    var f = new FieldDescription
				    {
					    UID = FindNodeAttributeValue(field_node, "id"),
					    Type = FindNodeAttributeValue(field_node, "type"),
					    Length = Convert.ToInt32(FindNodeAttributeValue(field_node, "len")),
					    Title = FindNodeAttributeValue(field_node, "name")
				    };

				if (purpose == FieldPurposes.Filtering)
				{
					switch (f.Type)
					{
						case "21":  //TEXT
						case "22":  //BOOLEAN
							f.AvailableOperations = text_operations;
							f.Options = FieldOptions.EnumerableValues;
							break;
						case "13":
							f.AvailableOperations = number_operations;
							break;
						// A type-99 field that is not the category attribute is still added, only
						// without operations or options.
						case "99":
							if (f.UID == MM_CAT_SELECTOR)
							{
								f.Options = FieldOptions.EnumerableValues;
								f.AvailableOperations = CategoryOperations;
							}
							break;
						default:
							continue;
					}
				}

				result.Add(f);
		    }

			return result;
		}

	    public override Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id)
	    {
			//<contents>
			//	<query/>
			//	<fields>
			//		<field id='27'/>
			//		<field id='10'/>
			//	</fields>
			//</contents>

			var request = new StringBuilder();

			// Requests every song with only the edit date, category and trash field, producing
			// lightweight items keyed by songId.
			request.Append("<contents>");

			request.Append("<query>");
			request.Append("</query>");

			request.AppendFormat("<fields><field id='{0}'/></fields>",
				(int)NexusServerSongFields.EditDate);

			request.AppendFormat("<fields><field id='{0}'/></fields>",
				(int)NexusServerSongFields.CategoryType);

			request.AppendFormat("<fields><field id='{0}'/></fields>",
				GetExtFieldTrashID(station_id));

			request.Append("</contents>");

			var result = new Dictionary<string, MediaItemInfo>();

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.GetSongsByQuery,
				station_id, request);

			var song_list_node = GetSongListFromResponse(response);

			var stationPartitions = GetStationPartitions(station_id);
			var importCategories = GetImportCategories(station_id);

			foreach (XmlNode song_node in song_list_node.ChildNodes)   
				//по всем трекам из ответа с сервера
			{
				var is_unknown_category = false;
				var system_time = default(long);
				var del_mark = string.Empty;
				var track_partition = default(PartitionEnum); 
				
				foreach (XmlNode field_node in song_node.ChildNodes)   
					//выцепляем нужные нам атрибуты
				{
					try
					{
						// A non-numeric id throws at the conversion and is logged by the catch;
						// the song's remaining fields are still read.
						var xml_attr_id = FindNodeAttributeValue(field_node, "id");
						var attr_id = Convert.ToInt32(xml_attr_id);

						// Обработка атрибута "Последняя редакция"
						if (attr_id == (int)NexusServerSongFields.EditDate)
						{
							var last_edit_date_time = GetLastEditDateTimeFromXmlNode(field_node);

							if (last_edit_date_time == null) //Не можем разобрать время
							{
								DebugLog.Write(LogLevelEnum.Warning,
									"GetChangedItemIds. Can`t parse date time");
								// A bad edit date stops reading this song's remaining fields. The
								// song is still added with timestamp 0 unless its category was
								// already found unknown.
								break;
							}

							system_time = last_edit_date_time.Value.Ticks;
						}
						else if (xml_attr_id == GetExtFieldTrashID(station_id)) //удаление
						{
							//MM_CAT_SELECTOR
							del_mark = field_node.InnerText;
						}
						else if (attr_id == (int)NexusServerSongFields.CategoryType)
						{
							// Same category rule as in GetMediaItemsFromResponse: an unknown
							// category flags the song and stops the field loop.
							var partition_id = Convert.ToInt32(field_node.InnerText);
							PartitionEnum partition;

							if (!stationPartitions.TryGetValue(partition_id, out partition) ||
								!importCategories.ContainsKey(partition))
							{
								is_unknown_category = true;
								break;
							}

							track_partition = partition;
						}
					}
					catch (Exception exc)
					{
						DebugLog.WriteException(exc, "Read field node", "GetChangedItemIds");
					}
			    }

				// The song counts as deleted when the trash value is either the DEL code or "1",
				// so both trash modes are recognised. For example, "DEL" or "1" gives true, while
				// "0" or a restored category code gives false. track_partition keeps its default
				// when no category field was read.
				var item = new MediaItemInfo(FindNodeAttributeValue(song_node, "songId"), 
					null, system_time, EXT_DEL_CAT.Equals(del_mark) || MARK_DELETED.Equals(del_mark), track_partition);
				if (!is_unknown_category)
				{
					// Dictionary.Add throws on a duplicate songId in the reply.
					result.Add(item.UID, item);
				}
		    }

			return result;
	    }

		public override List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids)
		{
			// Requests full data for the given ids, asking for category, edit date and every field
			// whose mapping syncs to the local database. The reply is parsed by
			// GetMediaItemsFromResponse, which takes each item's partition from its category
			// field.
			var mapping_fileds = FieldMappingInfo[station_id];

			var request = new StringBuilder();

			request.Append("<contents>");

			request.Append("<songList>");

            foreach (string id in ids)
			{
				request.AppendFormat("<song songId='{0}'/>", id);
			}

			request.Append("</songList>");

            request.Append("<fields>");

            request.AppendFormat("<field id='{0}'/>", (int)NexusServerSongFields.CategoryType);
            request.AppendFormat("<field id='{0}'/>", (int)NexusServerSongFields.EditDate);

            foreach (var fieldMapping in mapping_fileds)
            {
                if (fieldMapping.SyncToMdb)
                {
                    request.AppendFormat("<field id='{0}'/>", 
						fieldMapping.ExternalFieldId);
                }
            }

            request.Append("</fields>");

            request.Append("</contents>");

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.GetSongsInfo,
				station_id, request);

			return GetMediaItemsFromResponse(station_id, response);
		}

		protected override bool AddOrUpdateDbItems(string station_id, List<MediaItemInfo> add_items, 
			List<MediaItemInfo> update_items, Dictionary<PartitionEnum, string> import_categories,
			IFieldMapping[] field_maping)
		{	
			// Sends adds before updates, each as one batched request and only when its list is
			// non-empty. Failures surface as exceptions from the helpers, so a normal return is
			// always true.
			var add_cnt = add_items.Count;
			var upd_cnt = update_items.Count;

			if (add_cnt > 0)
			{
				AddMediaItemsInfo(station_id, import_categories, field_maping, add_items);
			}

			if (upd_cnt > 0)
			{
				UpdateMediaItemsInfo(station_id, update_items, import_categories, 
					field_maping);
			}

			return true;
		}

		public override void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
		{
			// Soft-deletes by writing the station's trash mark into its trash field for every id
			// in one update request.
			if (!DeleteRestore(station_id, ids, GetExtFieldTrashID(station_id), GetTrashMark(station_id)))
			{
				DebugLog.Write(LogLevelEnum.Warning, 
					"DeleteDbItems. Reply xml with error status");
			}
		}

		public override void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
		{
			// RestoreMark is given the partition argument, so in category mode every item goes
			// back to the import category of its own partition.
			if (!DeleteRestore(station_id, ids, GetExtFieldTrashID(station_id), RestoreMark(station_id, partition)))
			{
				DebugLog.Write(LogLevelEnum.Warning,
					"RestoreDbItems. Reply xml with error status");
			}
		}

		public override IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix)
		{
			// Asks for the identity field as well only when a mapping syncs "Identity" to the
			// external side; otherwise the fields element is left out.
			var fld_mapping = GetFieldForMdbIdentity(station_id);

			var request = new StringBuilder();

			request.Append("<contents>");
			// Start and end times are sent as yyyy-MM-ddTHH:mm:ss with no time zone.
			request.AppendFormat("<startTime>{0:yyyy-MM-ddTHH:mm:ss}</startTime>", from);
			request.AppendFormat("<endTime>{0:yyyy-MM-ddTHH:mm:ss}</endTime>", to);
			if (fld_mapping != null)
			{
				request.Append("<fields>");
				request.AppendFormat("<field id='{0}' />", fld_mapping.ExternalFieldId);
				request.Append("</fields>");
			}
			request.Append("</contents>");

			var response_node = NexusRequest(station_id, NexusServerCommands.GetSchedule, "schedule", request);

			var schedule = new MediaScheduleIntervalInfoImpl
				{
					BeginDate = from,
					EndDate = to
				};

			//converts schedule into MediaBlocks
			var blocks = MusicMasterScheduleToBlocks(station_id, response_node, postfix);

			var external_blocks = new List<IMediaBlock>();

			schedule.Blocks = external_blocks;

			foreach (var block in blocks)
			{
				// The reply is first converted into blocks, and only blocks that IsIntersect
				// reports as overlapping from..to are kept in schedule.Blocks.
				if (block.IsIntersect(from, to))
				{
					external_blocks.Add(block);
				}
			}

			// The interval gets an empty Id and carries the station id as ScheduleId.
			schedule.Id = string.Empty;
			schedule.ScheduleId = station_id;

			return schedule;
		}

		public override void ReconcileItem(string station_id, string schedule_pos, DateTime air_time, 
			TimeSpan air_runtime)
		{
		    // Reports that the schedule element with historyId schedule_pos started playing at
		    // air_time.
		    var sb = new StringBuilder();

			sb.Append("<contents>")
				.Append("<elements>");

		    // mm\:ss formats the minutes and seconds components of the TimeSpan; for example, 3
		    // min 25 s is sent as runTime='03:25'.
		    sb.AppendFormat("<element mode='playStart' historyId='{0}' runTime='{1:mm\\:ss}' airTime='{2:yyyy-MM-ddTHH:mm:ss}'/>",
				schedule_pos, air_runtime, air_time);

			sb.Append("</elements>")
				.Append("</contents>");

			Execute(station_id, sb, NexusServerCommands.ReconcileElements);
		}

		public override string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number, PartitionEnum partition)
		{
			// Inserts song id_number before or after the element at schedule_pos. It returns the
			// historyId the server assigned to the new element, read from contents/results/result.
			var request = new StringBuilder();

			request.Append("<contents>");
			request.Append("<changes>");

			request.Append("<change>");

			request.AppendFormat("<target historyId='{0}' />", schedule_pos);

			request.AppendFormat("<action mode='add' pos='{0}' songId='{1}' />",
				before_or_after ? "before" : "after", id_number);

			request.Append("</change>");

			request.Append("</changes>");
			request.Append("</contents>");

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.ModifySchedule, station_id, request);

			var node = _nexusServerClient.FindReplyXmlNode(response);

			if (!IsReplyOk(node))
			{
				throw new Exception("Can not add item in schedule");
			}

			var result_node = (XmlElement)node.SelectSingleNode("contents/results/result");

			// ReSharper disable once PossibleNullReferenceException
			var new_schedule_pos = result_node.GetAttribute("historyId");

			return new_schedule_pos;
		}

		public override void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, 
			PartitionEnum partition)
        {
            // Replaces the song at schedule_pos with id_number, sending class='M' with every
            // change; failures throw through Execute.
            var request = new StringBuilder();

            request.Append("<contents>");
            request.Append("<changes>");

            request.Append("<change>");

            request.AppendFormat("<target historyId='{0}' />", schedule_pos);

            request.AppendFormat("<action mode='modify' songId='{0}' class='M' />", id_number);

            request.Append("</change>");

            request.Append("</changes>");
            request.Append("</contents>");

			Execute(station_id, request, NexusServerCommands.ModifySchedule);
        }

        public override void DeleteScheduleItem(string station_id, string schedule_pos)
        {
            // Drops the schedule element at schedule_pos in one ModifySchedule change; failures
            // throw through Execute.
            var request = new StringBuilder();

	        request.Append("<contents>");
            request.Append("<changes>");

            request.Append("<change>");

            request.AppendFormat("<target historyId='{0}' />", schedule_pos);

            request.Append("<action mode='drop' />");

            request.Append("</change>");

            request.Append("</changes>");
            request.Append("</contents>");

            Execute(station_id, request, NexusServerCommands.ModifySchedule);
        }

        public override IEnumerable<MediaItemInfo> GetVariants(string station_id, 
			string schedule_pos, DateTime datetime, int max_count,
			List<FieldOperation> query, string postfix)
        {
			// Asks for up to max_count replacement songs for one position. The position is
			// identified by historyId when schedule_pos is given, otherwise by air time. Filter
			// conditions from query are appended before contents is closed.
			var request = new StringBuilder();

			request.Append("<contents>");

			if (!string.IsNullOrEmpty(schedule_pos))
			{
				request.AppendFormat("<element historyId='{0}'></element>", schedule_pos);
			}
			else
			{
				request.AppendFormat("<element airTime='{0}'></element>",
					datetime.ToString("yyyy-MM-ddTHH:mm:ss"));
			}

			request.AppendFormat("<maxSongs>{0}</maxSongs>", max_count);

			BuildFilterConditions(query, request);

			request.Append("</contents>");

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.GetReplacementSongs, 
				station_id, request);

			var result = new List<MediaItemInfo>();

			XmlNode song_list_node;

			try
			{
				song_list_node = GetSongListFromResponse(response);

				foreach (XmlNode song_node in song_list_node.ChildNodes)   
					//по всем трекам из ответа с сервера
				{
					var external_id = FindNodeAttributeValue(song_node, "songId");

					// Дополнительный постфикс
					if (!string.IsNullOrEmpty(postfix))
					{
						external_id += postfix;
					}

					result.Add(new MediaItemInfo(external_id));
				}
			}
			catch (MusicMasterException mmEx)
			{
				// This error is thrown by GetSongListFromResponse before any song is added, so
				// swallowing it returns an empty list. Any other error id, or none, is rethrown
				// with its original stack.
				const string NO_SONG_AVAILABLE_ID = "10340";

				if (mmEx.MMErrorId == null || mmEx.MMErrorId != NO_SONG_AVAILABLE_ID)
				{
					throw;
				}
			}

			return result;
        }

		public override IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field)
		{
			// Values for the category attribute come from the category list. For other fields, the
			// songs whose value is not blank are queried, and the HashSet collapses duplicate
			// texts; its order is not kept.
			if (field.UID == MM_CAT_SELECTOR)
			{
				return GetAvailableCategories(station_id);
			}

			var request = new StringBuilder();

			request.Append("<contents>");
			request.Append("<query>");
			request.Append("<filters>");
			request.AppendFormat("<filter type='fieldId' target='{0}' operator='Notblank'/>", field.UID);
			request.Append("</filters>");
			request.Append("</query>");
			request.AppendFormat("<fields><field id='{0}'/></fields>", field.UID);
			request.Append("</contents>");

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.GetSongsByQuery, station_id, request);
			var song_list_node = GetSongListFromResponse(response);

			var values = new HashSet<string>();

			foreach (XmlNode song_node in song_list_node.ChildNodes)	
			{
				foreach (XmlNode pn in song_node.ChildNodes)
				{
					var value = pn.InnerText;
					values.Add(value);
				}
			}

			return values;
		}
		#endregion

		#region other function

		/// <summary>
		/// Category-type value written for a song: "0" for music and "1" for any other partition.
		/// The strings are the same as MARK_RESTORE and MARK_DELETED.
		/// </summary>
		private static string MMPartition(PartitionEnum partition)
		{
			return partition != PartitionEnum.MT_MUSIC ? 
				MARK_DELETED : 
				MARK_RESTORE;
		}

		private string GetMdbIdentityBySongId(XmlNode songs_node, string song_id, string mdb_attr_id)
		{
			// Selects the named field of the song with this songId through XPath, placing both ids
			// in single-quoted literals. It returns empty when either is missing.
			var identity_node = songs_node.SelectSingleNode(
				string.Format("song[@songId='{0}']/field[@id='{1}']", song_id, mdb_attr_id));
			return identity_node == null ? string.Empty : identity_node.InnerText;
		}

		/// <summary>
		/// Преобразует операцию D23 в операцию, поддерживаемую MM-фильтром
		/// </summary>
		/// <param name="op_code"></param>
		/// <returns></returns>
		private static string MapD3OperationToMusicMaster(string op_code)
		{
			// Maps the operation UIDs offered by GetAvailableFields to filter operator names.
			// Anything else throws, including "In", which is accepted only on the category
			// condition.
			switch (op_code)
			{
				case "Contains":
					return "contains";

				case "Equals":
					return "equals";

				case ">":
					return "greaterthan";

				case ">=":
					return "greaterorequal";

				case "<":
					return "lessthan";

				case "<=":
					return "lessorequal";

				case "IsEmpty":
					return "blank";

				default:
					throw new Exception("Operation is not supported by MM filter:" + op_code);
			}
		}

		private IFieldMapping GetFieldForMdbIdentity(string station_id)
		{
			// Returns the first mapping that syncs "Identity" to the external side, or null.
			return FieldMappingInfo[station_id].
				FirstOrDefault(x => x.SyncToExternal && x.SolrovanFieldId == "Identity");
		}
		#endregion

		#region Filter methods

		/// <summary>
		/// Appends at most one query element. A category condition becomes a categories list and
		/// the other conditions become filters, both inside that single query. Comparing against
		/// original_len shows whether anything was written, so query is opened once and closed only
		/// when content was appended. A null or empty query appends nothing.
		/// </summary>
		private static void BuildFilterConditions(List<FieldOperation> query, StringBuilder ext_builder)
		{
			if (query == null || !query.Any())
			{
				return;
			}

			var original_len = ext_builder.Length;

			// Deferred LINQ query, evaluated again by Any, Count and First.
			var only_category_queries = query.Where(x => x.FieldName == MM_CAT_SELECTOR);

			if (only_category_queries.Any())
			{
				ext_builder.Append("<query>");

				// Accepts a single category condition, and only with operation "In". Its Argument
				// is enumerated as objects.
				if (only_category_queries.Count() > 1)
				{
					throw new Exception("Only one category condition allowed");
				}

				var oper = only_category_queries.First();

				if (oper.Operation != "In")
				{
					throw new Exception("Only IN condition allowed for category");
				}

				ext_builder.Append("<categories>");

                foreach (var cat in ((IEnumerable<object>) oper.Argument))
				{
					var field = cat as IFieldValue;
					// IFieldValue items contribute their Value, and other objects their ToString.
					// For example, an IFieldValue holding "A1" and the string "B2" produce codes
					// A1 and B2.
					var category = field != null ? field.Value.ToString() : cat.ToString();
					ext_builder.AppendFormat("<category code='{0}' />",
						SecurityElement.Escape(category));
				}

				ext_builder.Append("</categories>");
			}

			var filters_queries = query.Where(x => x.FieldName != MM_CAT_SELECTOR);

			if (filters_queries.Any())
			{
				// If categories were written, query is already open; otherwise it is opened here.
				if (ext_builder.Length == original_len)
				{
					ext_builder.Append("<query>");
				}

				ext_builder.Append("<filters>");

				foreach (var q in filters_queries)
				{
					var oper = MapD3OperationToMusicMaster(q.Operation);
					var arg = String.Empty;

					// A null Argument is sent as an empty value; for example, IsEmpty becomes
					// operator='blank' value=''.
					if (q.Argument != null)
					{
						arg = q.Argument.ToString();
					}

					ext_builder.AppendFormat("<filter type='fieldId' target='{0}'  operator='{1}' value='{2}'/>",
						SecurityElement.Escape(q.FieldName), SecurityElement.Escape(oper), SecurityElement.Escape(arg));
				}

				ext_builder.Append("</filters>");
			}

			if (ext_builder.Length != original_len)
			{
				ext_builder.Append("</query>");
			}
		}
		#endregion

		#region Get/Write Items

		protected override List<FieldValueWithTitle> GetAvailableCategories(string station_id,
			string type = null)
		{
			// When type is given, only categories whose nonmx attribute equals it are kept, so a
			// missing nonmx skips the category. Title joins code and name; for example, code "A"
			// named "Current" gives "A - Current".
			var node = NexusRequest(station_id, NexusServerCommands.GetCategoryList,
				"categories");

			var result = new List<FieldValueWithTitle>();

			foreach (XmlNode cat_node in node.ChildNodes)
			{
                if (!String.IsNullOrEmpty(type))
                {
                    var non_mx = FindNodeAttributeValue(cat_node, "nonmx");

                    if (non_mx != type)
                    {
                        continue;
                    }
                }

				var cat_id = FindNodeAttributeValue(cat_node, "code");

				var cat = new FieldValueWithTitle
					{
						Value = cat_id,
						Title = cat_id + " - " + FindNodeAttributeValue(cat_node, "name")
					};

				result.Add(cat);
			}

			return result;
		}

		private StringBuilder GetAddOrUpdateRequest(Dictionary<PartitionEnum, string> import_categories, IEnumerable<IFieldMapping> field_maping,
			IEnumerable<MediaItemInfo> items,
			Dictionary<int, DBApi.intgr_SyncToAttrVals> attr_valses, bool is_need_to_set_cat = false)
		{
			// Builds one songList request shared by add and update. Each song carries its songId
			// when it has a UID, a category-type value derived from its partition, and every
			// externally synced mapping except the deleted flag. EditDate is requested back so
			// callers can read the new timestamps.
			var request = new StringBuilder();

			request.Append("<contents>");
			request.Append("<songList>");

			foreach (var mediaItemInfo in items)
			{
				var property_layout = CreatePropertyLayout(mediaItemInfo);
				
				// An empty UID produces a bare song element without songId.
				if (string.IsNullOrEmpty(mediaItemInfo.UID))
				{
					request.Append("<song>");
				}
				else
				{
					request.AppendFormat("<song songId='{0}'>", mediaItemInfo.UID);
				}

				request.AppendFormat("<field id='{0}'>'{1}'</field>",
					(int)NexusServerSongFields.CategoryType, SecurityElement.Escape(MMPartition(mediaItemInfo.PartitionType)));

				// Starts true for updates, so the fallback category is never added there. For adds
				// it turns true only when a mapping writes the category attribute.
				var is_all_syncs = !is_need_to_set_cat;    //ставим категорию

				foreach (var fieldMapping in field_maping)
				{
					if (!fieldMapping.SyncToExternal || fieldMapping.SolrovanFieldId == "Deleted")
					{
						continue;
					}

					// A null value from GetPropertyValue leaves the field out of the song
					// completely.
					var val = GetPropertyValue(fieldMapping, property_layout, mediaItemInfo, import_categories);

					if (val == null)
					{
						continue;
					}

					var value = val.ToString();

					// Values are escaped with SecurityElement.Escape before they go into the
					// element text.
					request.AppendFormat("<field id='{0}'>{1}</field>", fieldMapping.ExternalFieldId, SecurityElement.Escape(value));

					if (fieldMapping.ExternalFieldId == MM_CAT_SELECTOR)
					{
						is_all_syncs = true;
					}
				}

				DBApi.intgr_SyncToAttrVals syncting_attr;

				// For example, adding a music item with no category mapping writes the
				// ExternalCatID stored under the music partition's integer value.
				if (is_all_syncs == false && attr_valses.TryGetValue((int)mediaItemInfo.PartitionType, out syncting_attr))
				{
					request.AppendFormat("<field id='{0}'>{1}</field>", MM_CAT_SELECTOR, SecurityElement.Escape(syncting_attr.ExternalCatID));
				}

				request.Append("</song>");
			}

			request.Append("</songList>");
			request.Append("<fields>");
			request.AppendFormat("<field id='{0}'/>", (int)NexusServerSongFields.EditDate);
			request.Append("</fields>");
			request.Append("</contents>");

			return request;
		}

		private void AddItems(string station_id, object request, List<MediaItemInfo> add_items)
		{
			// Imports the songs and copies each server-assigned songId and edit date back onto
			// add_items. Matching is by position: the i-th song in the reply updates add_items[i].
			// The reply must therefore list songs in request order and no more than were sent.
			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.ImportSongs, station_id, request);
			var song_list_node = GetSongListFromResponse(response);

			var i = 0;

			foreach (XmlNode song_node in song_list_node.ChildNodes)
			{
				var external_id = FindNodeAttributeValue(song_node, "songId");
				// A missing or unparsable edit date leaves Timestamp at 0 ticks.
				var new_time = default(DateTime);

				foreach (XmlNode fieldNode in song_node.ChildNodes)
				{
					var id = FindNodeAttributeValue(fieldNode, "id");

					if (id == NexusServerSongFields.EditDate.ToString("d"))
					{
						var last_edit_date_time = GetLastEditDateTimeFromXmlNode(fieldNode);

						if (last_edit_date_time != null)
						{
							new_time = last_edit_date_time.Value;
							break;
						}
					}
				}

				var cur_info = add_items[i];
				cur_info.Timestamp = new_time.Ticks;
				cur_info.UID = external_id;
				cur_info.MediaItem.MediaInfo.ID_Number = external_id;

				i++;
			}
		}

		private void UpdateItems(string station_id, object request)
		{
			Execute(station_id, request, NexusServerCommands.UpdateSongs);
		}

		private bool DeleteRestore(string station_id, IEnumerable<string> ids, string ex_field_id, string value)
		{
			// Writes value into field ex_field_id for every id in one UpdateSongs request.
			var request = new StringBuilder();

			request.Append("<contents>");
			request.Append("<songList>");

			foreach (var song_id in ids)
			{
				request.AppendFormat("<song songId='{0}'>", song_id);
				request.AppendFormat("<field id='{0}'>{1}</field>",
					ex_field_id, value);
				request.Append("</song>");
			}

			request.Append("</songList>");
			request.Append("</contents>");

			// Execute throws on a failed reply, so reaching the return means the server accepted
			// the update.
			Execute(station_id, request, NexusServerCommands.UpdateSongs);

			return true;
		}

		private void AddMediaItemsInfo(string station_id, Dictionary<PartitionEnum, string> import_categories, IEnumerable<IFieldMapping> field_maping,
			List<MediaItemInfo> add_items)
		{
            // Builds the add request with the fallback category enabled; AddItems then writes ids
            // and timestamps back into add_items.
            var request = GetAddOrUpdateRequest(import_categories, field_maping, 
				add_items, IntgrSyncToAttrValses(station_id), true);

			AddItems(station_id, request, add_items);
		}

		private void UpdateMediaItemsInfo(string station_id, List<MediaItemInfo> update_items, Dictionary<PartitionEnum, string> import_categories, IEnumerable<IFieldMapping> field_maping)
		{
            // Sends the update first, then reuses the same builder to request only EditDate for
            // the updated ids. Each returned time is stored as that item's Timestamp.
            var request = GetAddOrUpdateRequest(import_categories, field_maping,
				update_items, IntgrSyncToAttrValses(station_id));

			UpdateItems(station_id, request);

			// The builder still holds the update that was just sent and must be emptied before the
			// second request.
			request.Clear();

			request.Append("<contents>");
			request.Append("<songList>");

			foreach (var external_id in update_items.Select(info => info.UID))
			{
				request.AppendFormat("<song songId='{0}'/>", external_id);
			}

			request.Append("</songList>");

			request.Append("<fields>");
			request.AppendFormat("<field id='{0}'/>", (int)NexusServerSongFields.EditDate);
			request.Append("</fields>");

			request.Append("</contents>");

			var response = _nexusServerClient.ExecuteCommand(NexusServerCommands.GetSongsInfo,
				station_id, request);

			var song_list_node = GetSongListFromResponse(response);

			foreach (XmlNode song_node in song_list_node.ChildNodes)
			{
				var external_id = FindNodeAttributeValue(song_node, "songId");
				var new_time = default(DateTime);

				foreach (XmlNode fieldNode in song_node.ChildNodes)
				{
					var id = FindNodeAttributeValue(fieldNode, "id");

					if (id == NexusServerSongFields.EditDate.ToString("d"))
					{
						var last_edit_date_time = GetLastEditDateTimeFromXmlNode(fieldNode);

						if (last_edit_date_time != null)
						{
							new_time = last_edit_date_time.Value;
							break;
						}
					}
				}

				// Songs are matched by songId, so reply order does not matter. A returned id that
				// is not among update_items throws InstanceNotFoundException.
				var cur_info = update_items.Find(info => info.UID == external_id);

				if (cur_info == null)
				{
					throw new InstanceNotFoundException();
				}

				cur_info.Timestamp = new_time.Ticks;
 			}
		}
		#endregion

		#region parse time and parts

		/// <summary>
		/// Holds a duration as separate hours, minutes and seconds. Duration and TotalSeconds are
		/// computed from those parts, and the Duration setter splits a TimeSpan into its
		/// components, dropping days and fractions of a second.
		/// </summary>
		public class TimeParts
		{
			public int Hours { get; set; }
			public int Minutes { get; set; }
			public int Seconds { get; set; }

			public TimeSpan Duration
			{
				get { return TimeSpan.FromSeconds(TotalSeconds); }
				set
				{
					Hours = value.Hours;
					Minutes = value.Minutes;
					Seconds = value.Seconds;
				}
			}

			public int TotalSeconds
			{
				get { return Hours*3600 + Minutes*60 + Seconds; }
			}

			/// <summary>
			/// Expects exactly eight characters and reads the digits at positions 0, 3 and 6
			/// without checking the separators; for example, "01:02:03" gives 1 h 2 min 3 s. A
			/// wrong length throws InvalidCastException, and non-digits throw from int.Parse.
			/// </summary>
			public static TimeParts ParseHMS(string data)
			{
				if (data.Length != 8)
				{
					throw new InvalidCastException("Data is not in valid format");
				}

				var result = new TimeParts
					{
						Hours = int.Parse(data.Substring(0, 2)),
						Minutes = int.Parse(data.Substring(3, 2)),
						Seconds = int.Parse(data.Substring(6, 2))
					};

				return result;
			}

			/// <summary>
			/// Expects exactly five characters, such as "04:30"; Hours stays 0.
			/// </summary>
			public static TimeParts ParseMS(string data)
			{
				if (data.Length != 5)
				{
					throw new InvalidCastException("Data is not in valid format");
				}

				var result = new TimeParts
					{
						Minutes = int.Parse(data.Substring(0, 2)),
						Seconds = int.Parse(data.Substring(3, 2))
					};

				return result;
			}

			public override string ToString()
			{
				// Hours are shown only when non-zero: 0:04:30 formats as 04:30, and 1:04:30 as
				// 01:04:30.
				if (Hours != 0)
				{
					return string.Format("{0:00}:{1:00}:{2:00}", Hours, Minutes, Seconds);
				}

				return string.Format("{0:00}:{1:00}", Minutes, Seconds);
			}

			public string ToRuntimeString()
			{
				// Formats as mm:ss with hours folded into minutes, capped at 99:59 (5999 seconds).
				// For example, 1 h 5 min 7 s is 3907 s, under the cap, so the copy gets Minutes 65
				// and Hours 0 and prints 65:07.
				var d = Duration;

				if (Duration > TimeSpan.FromSeconds(5999))
				{
					return "99:59";
				}

				var res = new TimeParts
					{
						Duration = d
					};

				res.Minutes += res.Hours*60;
				res.Hours = 0;

				return res.ToString();
			}
		} 
		#endregion
	}
}
