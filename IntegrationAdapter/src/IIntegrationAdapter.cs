/*
 * Declares the contract a station integration adapter exposes: finding stations, fields, field
 * values, categories and partitions; setting field mappings; reading, adding or updating, deleting
 * and restoring database items by partition; and reading and editing a station's schedule by
 * schedule position. Most members take a station identifier string as their first argument. Three
 * read-only flags sit beside these calls, one for delete support, one for restore support and one
 * for human-readable use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Integration.Base.Adapter;
using D23API.Fields;
using TORBEVIA.Schedule.Types.Interfaces;
using TORBEVIA.Schedule.Types;

namespace IntegrationAdapter
{
    public interface IIntegrationAdapter
    {
        IEnumerable<StationInfo> GetAvailableStations();
        IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose);
        IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field);
        Dictionary<string, string> GetCategoriesWithType(string station_id, string type);
        void SetFieldMapping(string station_id, IEnumerable<IFieldMapping> mapping);
        /// <summary>
        /// The cache maps each partition to a dictionary from integer keys to strings, and unlike
        /// most members it takes no station identifier.
        /// </summary>
        void SetDbAttributesCache(Dictionary<PartitionEnum, Dictionary<int, string>> cache);
        List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids);
        bool AddOrUpdateDbItems(string station_id, IEnumerable<MediaItemInfo> items);
        void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition);
        void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition);
        IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix);
        void ReconcileItem(string station_id, string schedule_pos, DateTime air_time, TimeSpan air_runtime);
        string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number, PartitionEnum partition);
        void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, PartitionEnum partition);
        void DeleteScheduleItem(string station_id, string schedule_pos);
        /// <summary>
        /// The filter is a list of field operations and max_count is a plain int bound passed
        /// alongside the station, schedule position and time.
        /// </summary>
        IEnumerable<MediaItemInfo> GetVariants(string station_id, string schedule_pos, DateTime datetime, int max_count, List<FieldOperation> filter, string postfix);
        IEnumerable<PartitionInfo> GetPartitions();
        Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id);
        /// <summary>
        /// Delete and restore of database items each have a matching flag here.
        /// </summary>
        bool IsDeleteSupported { get; }
        bool IsRestoreSupported { get; }
        bool IsHumanReadableUsed { get; }
    }
}
