/*
 * Represents one media element of a schedule as a data contract. It composes file, info, marks,
 * text, description and remote-command parts, a command flag word, and a property storage for
 * attribute values. Interface-typed setters cast to the concrete class, so assigning another
 * implementation throws InvalidCastException. MdbAttributes converts between the storage's
 * attribute values and ValueSet lists grouped by property id. Clone returns a copy whose parts and
 * stored property values are cloned rather than shared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CommonAttributes;
using PropertyEditor = CommonAttributes.PropertyEditor;
using TORBEVIA.Schedule.Types;
using PlayerContract;
using TORBEVIA.Administration.Base;

namespace TORBEVIA.Schedule.TypesFactory
{
	[DataContract(Namespace = "http://solrovan.ru")]
	[KnownType(typeof(Hyperlink))]
    public class MediaItem : IMediaItem, ICloneable
    {
        /// <summary>
        /// The concrete part fields are the data members. The interface properties over them are
        /// not, so serialization goes through these fields.
        /// </summary>
        [DataMember]
        MediaFile mediaFile;
        [DataMember]
        MediaInfo mediaInfo;
        [DataMember]
        MediaMarks mediaMarks;
        [DataMember]
        MediaText mediaText;
        [DataMember]
        MediaDescription mediaDescription;
        
        [DataMember]
        PropertyStorageImpl propertyStorageImpl = new PropertyStorageImpl();
        /// <summary>
        /// Serialized through the IsStoppedAfter property rather than the field.
        /// </summary>
        bool isStoppedAfter;

        [DataMember]
        Rmt rmt;

        /// <summary>
        /// cmd and cmd2 are serialized through the Cmd and Cmd2 properties, which also carry their
        /// store paths.
        /// </summary>
        CmdFlags cmd;
        int cmd2;

        public IMediaFile File
        {
            get { return mediaFile; }
            set { mediaFile = (MediaFile)value; }
        }

        public IMediaInfo MediaInfo
        {
            get { return mediaInfo; }
            set { mediaInfo = (MediaInfo)value; }
        }

        public IMediaMarks Marks
        {
            get { return mediaMarks; }
            set { mediaMarks = (MediaMarks)value; }
        }

        public IMediaText Text
        {
            get { return mediaText; }
            set { mediaText = (MediaText)value; }
        }

        public IMediaDescription Description
        {
            get { return mediaDescription; }
            set { mediaDescription = (MediaDescription)value; }
        }

        [DataMember]
        public bool IsStoppedAfter
        {
            get { return isStoppedAfter; }
            set { isStoppedAfter = value; }
        }

        public IRmt RemoteCommand
        {
            get { return rmt; }
            set { rmt = (Rmt)value; }
        }
        [DataMember]
        [D2StorePath("ELEM/Cmd")]
        public CmdFlags Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/Cmd2")]
        public int Cmd2
        {
            get { return cmd2; }
            set { cmd2 = value; }
        }

        public bool Skip
        {
            // Skip reads and writes only the ToEteriaIgnore bit of Cmd, and IsVoiceTrack does the
            // same with the VoiceTrack bit.
            get { return Cmd.HasFlag(CmdFlags.ToEteriaIgnore); }
            set { SetCmdFlag(CmdFlags.ToEteriaIgnore, value); }
        }

        public bool IsVoiceTrack
        {
            get { return Cmd.HasFlag(CmdFlags.VoiceTrack); }
            set { SetCmdFlag(CmdFlags.VoiceTrack, value); }
        }

        /// <summary>
        /// Two store-path mappings, one for each property implementation type, both map the same
        /// storage as containers.
        /// </summary>
        [D2StorePath("ELEM/UserAttribs", typeof(MdbAttributePropertyImpl), D2StoreStoreType.Container)]
        [D2StorePath("ELEM/ValStorage", typeof(MediaItemPropertyImpl), D2StoreStoreType.Container)]
        public IPropertyStorage PropertyStorage
        {
            get { return propertyStorageImpl; }
            set { propertyStorageImpl = (PropertyStorageImpl)value; }
        }
        
        public List<UserAttribute> UserAttributes
        {
            get { return UserAttributeHelpers.GetUserAttributes(PropertyStorage); }
        }

        [PropertyEditor.PropertyItem(
            fieldName: "Attributes",
            resourceType: typeof(TORBEVIA.Schedule.Types.Properties.Resources),            
            UsageContext = PropertyEditor.UsageContextEnum.scheduleMdbAttribute)]
        public List<ValueSet> MdbAttributes
        {
            get 
            {
                // Builds one ValueSet per attribute property id and adds a ValueOf for each value
                // of the attribute; values of other types are skipped. For example, two values
                // under property id 7, holding attributes with 2 and 1 values, give one set with
                // Identity 7 and three values. Without a storage the result is an empty list.
                if (PropertyStorage != null && PropertyStorage.PropertyValues != null)
                {
                    List<ValueSet> sets = new List<ValueSet>();
                    ValueSet set = new ValueSet();
                    foreach (IPropertyValue val in PropertyStorage.PropertyValues)
                    {
                        MdbAttributePropertyValueImpl val_impl = val as MdbAttributePropertyValueImpl;
                        if (val_impl != null)
                        {
                            MdbAttributePropertyImpl mdb_prop = val_impl.Property as MdbAttributePropertyImpl;
                            // Looks up an existing set for this property id with a linear search,
                            // so repeated ids fold into one set.
                            set = sets.FirstOrDefault(x => x.Identity == mdb_prop.Id);
                            if (set == null)
                            {
                                set = new ValueSet();
                                set.Identity = mdb_prop.Id;
								set.Values = new List<ValueOf>();
                                sets.Add(set);
                            }
                            // A value that is not an IMdbAttribute still creates its set, which
                            // then stays empty.
                            if (val_impl.Value != null && val_impl.Value is Administration.Base.Interfaces.IMdbAttribute)
                            {
                                Administration.Base.Interfaces.IMdbAttribute attrib_src = val_impl.Value as Administration.Base.Interfaces.IMdbAttribute;
                                foreach( Administration.Base.Interfaces.IMdbAttributeValue mdb_attr_val in attrib_src.Values)
                                {
                                    ValueOf val_of = new ValueOf();
                                    val_of.Value = mdb_attr_val.AttributeValue;
                                    set.Values.Add(val_of);
                                }
                            }


                        }
                    }
                    return sets;
                }
                else
                {
                    return new List<ValueSet>();
                }
            }
            set 
            {
                // First deletes every attribute property whose id is absent from the incoming
                // sets, then writes each value through AddOrUpdateStorage. Assigning null deletes
                // all attribute properties.
                if (PropertyStorage != null && PropertyStorage.PropertyValues != null)
                {
                    IEnumerable<ValueSet> src = value;

                    if (src == null)
                    {
                        src = Enumerable.Empty<ValueSet>();
                    }
                    //delete value sets
                    IProperty[] props_for_delete = 
                        PropertyStorage.PropertyValues.Where(
                        x => (x is MdbAttributePropertyValueImpl) &&
                            !src.Any(y => y.Identity == x.Property.Id)).Select(x =>x.Property ).Distinct().ToArray();
                    foreach (var p in props_for_delete)
                    {
                        PropertyStorage.DelProperty(p);
                    }

                    //attrib sets
                    if (src.Any())
                    {
                        foreach (ValueSet set in src)
                        {
                            foreach (ValueOf val in set.Values)
                            {
                                // Identity must parse as an unsigned integer, or uint.Parse
                                // throws. Each value is written with an empty second argument and
                                // the value's ToString text.
                                PropertyStorage.AddOrUpdateStorage(uint.Parse(set.Identity), "", val.Value.ToString());
                            }
                        }
                    }


                }
                else
                {
                    // With no storage the assignment is dropped, and Debug.Fail reports it.
                    Diagnostics.Debug.Fail("PropertyStorage is null");
                }
            }
        }

        /// <summary>
        /// DataBaseItem is not a data member, and Clone copies only its reference.
        /// </summary>
        public IDataBaseItem DataBaseItem { get; set; }
        
        public void SetCmdFlag(CmdFlags flag, bool on)
        {
            // Setting ORs the flag in, and clearing ANDs with its complement. For example, cmd
            // 0101 with flag 0100 cleared gives 0001.
            cmd = on ? cmd |= flag : cmd &= ~flag;
        }

        public object Clone()
        {
            // MemberwiseClone copies the flags, Cmd2 and IsStoppedAfter as is. Each non-null part
            // is then replaced with its own clone. Every part type must implement ICloneable, or
            // the cast throws.
            MediaItem cloned = (MediaItem)this.MemberwiseClone();
            if (File != null)
                cloned.File = (IMediaFile)((ICloneable)File).Clone();
            if (MediaInfo != null)
                cloned.MediaInfo = (IMediaInfo)((ICloneable)MediaInfo).Clone();
            if (Marks != null)
                cloned.Marks = (IMediaMarks)((ICloneable)Marks).Clone();
            if (Text != null)
                cloned.Text = (IMediaText)((ICloneable)Text).Clone();
            if (Description != null)
                cloned.Description = (IMediaDescription)((ICloneable)Description).Clone();
            if (RemoteCommand != null)
                cloned.RemoteCommand = (IRmt)((ICloneable)RemoteCommand).Clone();

            // A fresh storage keeps the copy from sharing the source's storage, and each property
            // value is cloned into it.
            cloned.PropertyStorage = new PropertyStorageImpl();
            foreach (IPropertyValue val in PropertyStorage.PropertyValues)
            {
                cloned.PropertyStorage.AddPropertyValue((IPropertyValue)((ICloneable)val).Clone());
            }
            return cloned;
        }
        public override string ToString()
        {
            // Falls back to the type name when there is no description or title.
            if (this.Description != null && this.Description.Title != null)
                return this.Description.Title;
            return base.ToString();
        }
    }
}
