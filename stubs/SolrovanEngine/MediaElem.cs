// Stand-in for the native engine's media element (P_ELEM, which 099's MediaPElem wraps): one element
// of the media base or of a schedule block, kept in memory and read from / written to XML. Like the
// native element it is a value container (its nodes, such as DbReflection, are kept in memory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Solrovan;
using Solrovan.ExtProperty;

namespace SolrovanEngine
{
    public class MediaElem : IMediaElem, IValueContainer
    {
        class ExtProperties : IExtPropertyContainer
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public object GetProperty(string index) { object v; Values.TryGetValue(index, out v); return v; }
            public void SetProperty(string index, object value) { Values[index] = value; }
        }

        Dictionary<uint, List<AttributeValue>> _attributes = new Dictionary<uint, List<AttributeValue>>();
        ExtProperties _dynamicData = new ExtProperties();
        ParamTree _values = new ParamTree("ELEM");

        public string ContainerName { get { return _values.ContainerName; } }
        public void SetValue(string path, object value) { _values.SetValue(path, value); }
        public object GetValue(string path) { return _values.GetValue(path); }
        public IValueContainer CreateNode(string path, string name_for_user) { return _values.CreateNode(path, name_for_user); }
        public IValueContainer FindNode(string path) { return _values.FindNode(path); }
        public IEnumerable Values { get { return _values.Values; } }
        public IEnumerator GetEnumerator() { return _values.GetEnumerator(); }

        public MediaType Type { get; set; }
        public uint DbId { get; set; }
        public long ModifyFT { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        /// <summary>The engine records new elements at 44.1 kHz.</summary>
        public uint SamplingFrequency { get; set; } = 44100;
        public string IdNumber { get; set; }
        /// <summary>Given by the block that holds the element.</summary>
        public uint IdInScheduleBlock { get; set; }
        public PhonoTypes PhonoType { get; set; }
        public uint RemoteCmd { get; set; }
        public TypeCmd Cmd { get; set; }
        public TypeCmd2 Cmd2 { get; set; }
        public Mood Mood { get; set; }
        public Tempo TempoStart { get; set; }
        public Tempo TempoEnd { get; set; }
        public int StartTime { get; set; }
        public int PlanStartTime { get; set; }
        public int PlanSize { get; set; }
        public int? Version { get; set; }
        public Markup CurrentMarkup { get; set; }
        public bool[][] DayTimeRestriction { get; set; }
        public IExtPropertyContainer DynamicData { get { return _dynamicData; } }
        public bool IsVideo { get; set; }

        public List<AttributeValue> Category { get { return GetAttibuteValues(new Solrovan.Attribute(Solrovan.Attribute.CategoryDbId)); } set { _attributes[Solrovan.Attribute.CategoryDbId] = value; } }
        public List<AttributeValue> Artist { get { return GetAttibuteValues(new Solrovan.Attribute(Solrovan.Attribute.ArtistDbId)); } set { _attributes[Solrovan.Attribute.ArtistDbId] = value; } }
        public List<AttributeValue> Author { get { return GetAttibuteValues(new Solrovan.Attribute(Solrovan.Attribute.AuthorDbId)); } set { _attributes[Solrovan.Attribute.AuthorDbId] = value; } }

        /// <summary>
        /// An attribute given by name (no id) is the one of that name in the media base's catalogue.
        /// </summary>
        static uint IdOf(Solrovan.Attribute attrib)
        {
            uint id = attrib.DbId;
            if (id == 0 && attrib.Name != null)
                lock (MediaBase.AttributeIds)
                    MediaBase.AttributeIds.TryGetValue(attrib.Name, out id);
            return id;
        }

        /// <summary>
        /// Null when the element has no values of the attribute, as the engine answers.
        /// </summary>
        public List<AttributeValue> GetAttibuteValues(Solrovan.Attribute attrib)
        {
            List<AttributeValue> values;
            return _attributes.TryGetValue(IdOf(attrib), out values) && values != null && values.Count > 0 ? values : null;
        }

        public void SetAttibuteValues(Solrovan.Attribute attribute, List<AttributeValue> attib_values)
        {
            _attributes[IdOf(attribute)] = attib_values;
        }

        public void ImportFrom(IMediaElem mediaElem, bool audio_marks)
        {
            MediaElem src = (MediaElem)mediaElem;
            Type = src.Type; Name = src.Name; FileName = src.FileName; IdNumber = src.IdNumber; PlanSize = src.PlanSize;
            PhonoType = src.PhonoType; Mood = src.Mood; TempoStart = src.TempoStart; TempoEnd = src.TempoEnd;
            _attributes = new Dictionary<uint, List<AttributeValue>>(src._attributes);
            if (audio_marks) CurrentMarkup = src.CurrentMarkup;
        }

        public object Clone()
        {
            var copy = (MediaElem)MemberwiseClone();
            copy._attributes = new Dictionary<uint, List<AttributeValue>>(_attributes);
            copy._dynamicData = new ExtProperties();
            copy._values = new ParamTree("ELEM");
            copy._values.FromXml(_values.ToXml());
            foreach (var p in _dynamicData.Values) copy._dynamicData.Values.Add(p.Key, p.Value);
            return copy;
        }

        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
            var opt = options as ScheduleSerializeOptions;
            if (opt == null || opt.PElemSaveID) dst.SetValue("DBID", DbId);
            dst.SetValue("TYPE", (int)Type);
            dst.SetValue("NAME", Name);
            dst.SetValue("FILE", FileName);
            dst.SetValue("IDNUMBER", IdNumber);
            dst.SetValue("SIZE", PlanSize);
        }

        /// <summary>
        /// ELEM element: DBID, TYPE (a MediaType name), NAME, FILE, IDNUMBER, SIZE (ms), ARTIST,
        /// VIDEO (true for a video clip).
        /// </summary>
        public static MediaElem FromXml(XElement e)
        {
            var elem = new MediaElem
            {
                DbId = (uint?)e.Attribute("DBID") ?? 0,
                Type = (MediaType)Enum.Parse(typeof(MediaType), (string)e.Attribute("TYPE") ?? "MT_UNDEFINED"),
                Name = (string)e.Attribute("NAME") ?? "",
                FileName = (string)e.Attribute("FILE") ?? "",
                IdNumber = (string)e.Attribute("IDNUMBER") ?? "",
                PlanSize = (int?)e.Attribute("SIZE") ?? 0,
                PhonoType = PhonoTypes.PTYPE_PHONOGRAM,
                IsVideo = (bool?)e.Attribute("VIDEO") ?? false,
            };
            if (e.Attribute("ARTIST") != null)
                elem.Artist = new List<AttributeValue> { new AttributeValue((string)e.Attribute("ARTIST")) };
            return elem;
        }

        public XElement ToXml()
        {
            var e = new XElement("ELEM", new XAttribute("DBID", DbId), new XAttribute("TYPE", Type), new XAttribute("NAME", Name ?? ""),
                new XAttribute("FILE", FileName ?? ""), new XAttribute("IDNUMBER", IdNumber ?? ""), new XAttribute("SIZE", PlanSize));
            if (Artist != null)
                e.Add(new XAttribute("ARTIST", Artist[0].Name));
            if (IsVideo)
                e.Add(new XAttribute("VIDEO", true));
            return e;
        }
    }
}
