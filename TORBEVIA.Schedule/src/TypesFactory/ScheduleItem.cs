/*
 * Binds a media item to the block it is scheduled in, an optional database record and timing data,
 * and is serialized as a data contract. Start times are computed by walking the owning block's
 * items in order and adding up each item's duration net of its mark offsets, so they depend on the
 * block's list holding this exact instance. ConstructLayout builds the property-editing layout: it
 * adds one attribute property for each known attribute id the storage lacks, merges the layouts
 * built by property values, and ranks attribute groups by a fixed static sequence before sorting.
 * Clone copies the item and clones the media item, database item and timing separately.
 */
namespace TORBEVIA.Schedule.TypesFactory
{
    using TORBEVIA.Media;
    using TORBEVIA.Schedule.Types;
    using Contracts.Settings;
    using NetHelpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using Administration.Base.Interfaces;
    using Schedule.Types.Properties;
    using NetHelpers.Localized;
    using Settings;

    [DataContract(Namespace = "http://playout.example")]
    public class ScheduleItem : IScheduleItem, TORBEVIA.Core.IUnique, ICloneable, IPropertyBuilder
    {
        #region Const
        /// <summary>
        /// A group whose UID contains this prefix counts as an attribute group in ConstructLayout,
        /// and the trailing digits matched by AttrIdRegexPattern are its attribute id, so
        /// "attr_group_3" gives "3".
        /// </summary>
        public const string AttrGroupUidPrefix = "attr_group";
        public const string AttrIdRegexPattern = @"[\d]+$";
        #endregion

        #region Fields
        [DataMember]
        private MediaItem mediaItem;

        [DataMember]
        private MediaBlock mediaBlock;

        [DataMember] 
        public DataBaseItem dataBaseItem;

        /// <summary>
        /// DataContractSerializer does not run field initializers when it creates an instance, so
        /// after deserialization timing holds only what was serialized.
        /// </summary>
        [DataMember]
        private Timing timing = new Timing();
        /// <summary>
        /// inBlockId is serialized through the InBlockId property rather than this field, and it
        /// also serves as UID.
        /// </summary>
        private uint inBlockId = 1;
        #endregion

        #region Contructors
        internal ScheduleItem(IMediaItem item = null)
        {
            // The cast accepts only the concrete MediaItem class; any other IMediaItem
            // implementation throws InvalidCastException. The setters of Block, Timing and
            // DataBaseItem cast in the same way.
            if (item != null)
                mediaItem = (MediaItem)item;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleItem"/> class.
        /// </summary>
        /// <param name="data_base_item">The data_ base_ item.</param>
        public ScheduleItem(IDataBaseItem data_base_item)
        {
            // data_base_item must not be null, since its media item is read before it is stored.
            mediaItem = (MediaItem)data_base_item.MediaItem;
            DataBaseItem = data_base_item;
        }

        #endregion

        #region Properties
        #region IScheduleItem members
        public string UID
        {
            // Derived from the position id within the block, so it is unique at most within one
            // block.
            get { return InBlockId.ToString(); }
        }
        public IMediaItem MediaItem { get { return mediaItem; } }
        public IMediaBlock Block
        {
            get { return mediaBlock; }
            set { mediaBlock = (MediaBlock)value; }
        }

        [DataMember]
        [D2StorePath("ELEM/ID", null, D2StoreStoreType.Value)]
        public uint InBlockId
        {
            get { return inBlockId; }
            set { inBlockId = value; }
        }
        /// <summary>
        /// Gets the plan start time.
        /// </summary>
        /// <value>The plan start time.</value>
        public DateTime PlanStartTime
        {
            get
            {
                // With no block the result is DateTime's default value, 0001-01-01.
                if (Block == null)
                    return new DateTime();

                TimeSpan shift = TimeSpan.Zero;
                bool first_item = true;
                // Example: the block starts at 10:00, A has no defined duration and a planned
                // runtime of 5 min, B has Duration 10, StartThis 1 and StartNext 2, and this item
                // is C. A adds 5 (its offset is skipped as the first item), B subtracts 1 and then
                // adds 10-2, giving 12, and C subtracts its own StartThis before the break. If
                // this item is not in the block, the total of all items is added to the start.
                foreach (IScheduleItem item in Block.ScheduleItems)
                {
                    var marks = item.MediaItem.Marks;
                    // An item counts as timed by marks only when its duration is defined and
                    // nonzero; otherwise its planned runtime is used and its StartThis and
                    // StartNext marks are ignored.
                    var has_number = marks.Duration.IsDefined && !(marks.Duration.IsZero);
                    if (first_item)
                        first_item = false;
                    else if (has_number)
                        shift -= marks.StartThis.Time;
                    if (item == this) break;

                    if (has_number)
                    {
                        shift += marks.Duration.Time;
                        shift -= marks.StartNext.Time;
                    }
                    else
                        shift += item.MediaItem.MediaInfo.PlanRuntime;
                }
                return Block.StartTime + shift;
            }
        }

        public DateTime EstimateStartTime
        {
            get
            {
                if (Block == null)
                    return new DateTime();

                // It works like PlanStartTime, but an item with an air time restarts the running
                // time at that air time, and later items build on it. Unlike PlanStartTime, it
                // returns DateTime.MinValue when this item is not in the block.
                DateTime shift = Block.StartTime;
                bool first_item = true;
                foreach (IScheduleItem item in Block.ScheduleItems)
                {
                    var marks = item.MediaItem.Marks;
                    var has_number = (marks.Duration.IsDefined && !(marks.Duration.IsZero));

                    if (item.GetAirTime() != DateTime.MinValue)
                    {
                        shift = item.GetAirTime();
                        // An item with its own air time gets exactly that time, with no StartThis
                        // offset applied; if B airs at 11:00, then C starts from 11:00 plus B's
                        // net duration.
                        if (item == this) return shift;
                        first_item = false;
                    }
                    else if (first_item)
                        first_item = false;
                    else if (has_number)
                        shift -= marks.StartThis.Time;

                    if (item == this) return shift;

                    if (has_number)
                        shift += marks.Duration.Time - marks.StartNext.Time;                        
                    else
                        shift += item.MediaItem.MediaInfo.PlanRuntime;
                }
                return DateTime.MinValue;
            }
        }

        public ITiming Timing
        {
            get { return timing; }
            set { timing = (Timing)value; }
        }

        /// <summary>
        /// Gets or sets the data base item.
        /// </summary>
        /// <value>The data base item.</value>
        public IDataBaseItem DataBaseItem
        {
            get { return dataBaseItem; }
            set { dataBaseItem = (DataBaseItem)value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [skip].
        /// </summary>
        /// <value><c>true</c> if [skip]; otherwise, <c>false</c>.</value>
        public bool Skip
        {
            get
            {
                // Delegates to the media item, so it needs one; an item built with a null media
                // item throws here.
                return MediaItem.Skip;
            }
            set
            {
                MediaItem.Skip = value;
            }
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone shares mediaBlock and copies inBlockId, while the media item,
            // database item and timing are cloned so that edits to the copy do not reach them.
            ScheduleItem res = (ScheduleItem)MemberwiseClone();
            if (MediaItem != null)
                res.mediaItem = (MediaItem)((ICloneable)MediaItem).Clone();

            if (DataBaseItem != null)
                res.DataBaseItem = (IDataBaseItem)DataBaseItem.Clone();

            if (Timing != null)
                res.Timing = (ITiming)Timing.Clone();

            return res;
        }

        #endregion
        #endregion

        #region Other
        /// <summary>
        /// Constructs the layout.
        /// </summary>
        /// <param name="src">The SRC.</param>
        /// <param name="context">The context.</param>
        /// <param name="propertyStorage">The property storage.</param>
        /// <param name="part">The part.</param>
        /// <param name="add_attribute_to_layout">if set to <c>true</c> [add_attribute_to_layout].</param>
        public static IPropertyLayout ConstructLayout(IPropertyLayout src, object context, IPropertyStorage propertyStorage, PartitionEnum? part, bool add_attribute_to_layout = true)
        {
            // Attribute names come from a dictionary passed as context, else from the database
            // service of an IMdbProvider for the partition, else from a fixed list of three.
            // ToDictionary throws ArgumentException if the service returns duplicate ids.
            var attribs = context as Dictionary<int, string>;
            if (attribs == null)
            {
                var db_api = (context as Contracts.IMdbProvider)?.GetDbService<IDBApi>();
                if (db_api != null && part.HasValue)
                    attribs = db_api.GetAttribses(part.Value, true)
                                    .ToDictionary(c => c.Id, attrib => attrib.Name);
                else
                    attribs = new Dictionary<int, string>()
                                  {
                                      {1, "Categories"},
                                      {2, "Artists"},
                                      {3, "Authors"},
                                  };
            }

            string[] existed_attrib_ids = propertyStorage
                                                    .PropertyValues
                                                    .Where(c => c.Property != null)
                                                    .Select(c => c.Property.Id)
                                                    .ToArray();

            // Only ids not already present as property ids are added, so repeated calls add
            // nothing twice. For example, attribs {1,2,3} with "2" already stored adds properties
            // for 1 and 3, each with an empty value list.
            string[] attrib_ids = attribs.Select(c => c.Key.ToString()).Except(existed_attrib_ids).ToArray();
            foreach (string id in attrib_ids)
            {
                var mdb_attr_impl = new PlayerContract.MdbAttributeImpl();
                var attrib_id = int.Parse(id);
                mdb_attr_impl.DbId = (uint)attrib_id;
                mdb_attr_impl.AttributeName = attribs[attrib_id];
                mdb_attr_impl.Values = new List<IMdbAttributeValue>();

                IProperty prop = new PlayerContract.MdbAttributePropertyImpl(id);
                propertyStorage.AddPropertyValue(new PlayerContract.MdbAttributePropertyValueImpl(prop, mdb_attr_impl));
            }

            // The localized "Main" tab id is passed as the context of every builder's Build call.
            string tab_id = LocalizedResourceString.GetLocalizedValue("Main", typeof(Resources));

            if (add_attribute_to_layout)
                foreach (IPropertyValue pv in propertyStorage.PropertyValues)
                {
                    var pb = pv as IPropertyBuilder;
                    IPropertyLayout layout = null;
                    if (pb != null)
                        layout = pb.Build(tab_id, null);

                    if (layout != null)
                        PropertyLayoutImpl.JoinLayouts(src, layout);
                }

            // A tab appears once for each attribute group it holds; the GroupBy below keeps one of
            // each.
            var attrib_records = from tab in src.Tabs
                                 from propertyGroup in tab.Groups
                                 select new {tab, propertyGroup} into a
                                 where a.propertyGroup.UID.Contains(AttrGroupUidPrefix)
                                 select a.tab;

            foreach (var tab in attrib_records.GroupBy(c => c).Select(gr => gr.First()))
            {
                // max_order is taken before any reassignment. With group orders 0 to 4, attribute
                // ids 1, 3 and 2 get orders 5, 6 and 7 from their index in the fixed list, and
                // unlisted ids get 7, 8 and so on in enumeration order. Orders rise on each call,
                // but the relative order stays the same.
                int max_order = tab.Groups.Max(c => c.Order);
                int num_shift = _correctSortedAttribs.Count;
                foreach (var propertyGroup in tab.Groups.Where(c => c.UID.Contains(AttrGroupUidPrefix)))
                {
                    // A UID without trailing digits gives an empty string, which is not in the
                    // list and so takes the unlisted path.
                    string s = Regex.Match(propertyGroup.UID, AttrIdRegexPattern).Value;
                    int indexOf = _correctSortedAttribs.IndexOf(s);

                    if (indexOf >= 0)
                    {
                        propertyGroup.Order = max_order + indexOf + 1;
                    }
                    else
                    {
                        propertyGroup.Order = max_order + num_shift;
                        num_shift++;
                    }
                }
            }

            // The sort runs after the new orders are assigned, so they take effect in the layout.
            PropertyLayoutImpl.SortLayout(src);

            
            return src;
        }

        /// <summary>
        /// IPropertyBuilder implementation.  Constructs layout for editing sub object
        /// </summary>
        /// <param name="context">Object provide context in which this layout should be prepared</param>
        /// <param name="src">Layout of parent item on which this object should be reflected. May be null</param>
        public IPropertyLayout Build(object context, IPropertyLayout src)
        {
            // With nothing to build, src is returned unchanged; the partition comes from the
            // database item only, and null lets ConstructLayout fall back.
            if (MediaItem == null || 
                MediaItem.PropertyStorage == null || 
                MediaItem.PropertyStorage.PropertyValues == null)
                return src;

            PartitionEnum? part = DataBaseItem == null ? (PartitionEnum?)null : DataBaseItem.Partition;

            return ConstructLayout(src, context, MediaItem.PropertyStorage, part);
        }
        #endregion

        #region Static members

        // stable ordering - to allow repeated ordering
        private static readonly List<string> _correctSortedAttribs = new List<string>() { "1", "3", "2" };

        public static MetadataCache _metadataCache = new MetadataCache();
        #endregion

    }
}
