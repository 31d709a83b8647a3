// Stand-in for the native engine's media database (behind IMdbEngine). The native engine and its
// SQL database are not in the tree: the media elements are read from the sample engine file and
// kept in memory; its dialogs are not there, and of its requests only the element filter of the plug-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Sys;

namespace SolrovanEngine
{
    public class MediaBase : IMdbEngine
    {
        readonly Dictionary<uint, MediaElem> _elems;
        readonly List<DbAttributeInfo> _attributes = new List<DbAttributeInfo> { new DbAttributeInfo(Solrovan.Attribute.CategoryDbId, "Category"), new DbAttributeInfo(Solrovan.Attribute.ArtistDbId, "Artist"), new DbAttributeInfo(Solrovan.Attribute.AuthorDbId, "Author") };

        /// <summary>The ids of the attributes of the catalogue by name, for the values of an element asked for by name.</summary>
        internal static readonly Dictionary<string, uint> AttributeIds = new Dictionary<string, uint>();

        /// <summary>
        /// The attribute catalogue: Category, Artist, Author and the ATTRIBUTE elements (ID, NAME, TYPE: a MediaType name) of the engine file.
        /// </summary>
        public MediaBase(IEnumerable<MediaElem> elems, IEnumerable<System.Xml.Linq.XElement> attributes = null)
        {
            _elems = elems.ToDictionary(e => e.DbId);
            foreach (var a in attributes ?? Enumerable.Empty<System.Xml.Linq.XElement>())
                _attributes.Add(new DbAttributeInfo((uint)a.Attribute("ID"), (string)a.Attribute("NAME")) { Type = (MediaType)Enum.Parse(typeof(MediaType), (string)a.Attribute("TYPE") ?? "MID_MEDIATYPE_ANY") });
            lock (AttributeIds)
                foreach (var a in _attributes)
                    AttributeIds[a.Name] = a.DbId;
        }

        public bool TurnedOn { get { return true; } }
        public bool IsConnected { get { return true; } }

        // The media base dialogs belong to the native engine: they answer as cancelled.
        public bool PlayDbItem(int gui_owner_hwnd, int db_id) { return false; }
        public bool EditDbItem(int gui_owner_hwnd, int db_id) { return false; }
        public bool BrowseForDbItems(int gui_owner_hwnd, MediaType type, ref int[] dst_array) { return false; }
        public bool BrowseForDbCategories(int gui_owner_hwnd, MediaType default_type, ref MediaType selected_type, ref string[] dst_array) { return false; }
        public bool BrowseForDbCategories(int gui_owner_hwnd, BrowseDbFlags flags, MediaType default_type, ref MediaType selected_type, string[] default_array, ref string[] dst_array) { return false; }
        // The element properties dialog takes the element as it is, as when the user presses OK without changes.
        public bool EditMediaElemProp(int gui_owner_hwnd, IMediaElem elem) { return true; }

        /// <summary>There is no database, so no connection string.</summary>
        public string GetDbConnectionString(DB_STR_TYPE db_str_type) { return ""; }

        public IMediaElem CreateNewMediaElem() { return new MediaElem { Name = "", FileName = "", IdNumber = "" }; }

        /// <summary>
        /// The element of an audio file: its sampling frequency and number of samples are read from
        /// the header of a WAV file (other files get an empty markup).
        /// </summary>
        public IMediaElem CreateMediaElemFromFile(string file_name)
        {
            var markup = new Markup();
            using (var reader = new System.IO.BinaryReader(System.IO.File.OpenRead(file_name)))
                if (reader.BaseStream.Length >= 12 && new string(reader.ReadChars(4)) == "RIFF" && reader.ReadInt32() > 0 && new string(reader.ReadChars(4)) == "WAVE")
                {
                    int block_align = 0;
                    while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                    {
                        string id = new string(reader.ReadChars(4));
                        int size = reader.ReadInt32();
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ")
                        {
                            reader.ReadInt16();
                            reader.ReadInt16();
                            markup.SamplingFrequency = reader.ReadInt32();
                            reader.ReadInt32();
                            block_align = reader.ReadInt16();
                        }
                        else if (id == "data" && block_align > 0)
                            markup.SmplTotalSize = size / block_align;
                        reader.BaseStream.Position = next;
                    }
                }
            int size_ms = markup.SamplingFrequency > 0 ? (int)(markup.SmplTotalSize * 1000L / markup.SamplingFrequency) : 0;
            return new MediaElem { Name = System.IO.Path.GetFileNameWithoutExtension(file_name), FileName = file_name, IdNumber = "", CurrentMarkup = markup, PlanSize = size_ms };
        }

        public IMediaElem MdbGetById(uint id) { return FindElemByDbId(id); }

        /// <summary>
        /// A copy of the source goes into the base under a new id; an element of the base (its id is
        /// there) is written back under its id.
        /// </summary>
        public IMediaElem MdbInsert(IMediaElem source)
        {
            var copy = (MediaElem)source.Clone();
            lock (_elems)
            {
                if (copy.DbId == 0 || !_elems.ContainsKey(copy.DbId))
                    copy.DbId = _elems.Count == 0 ? 1 : _elems.Keys.Max() + 1;
                _elems[copy.DbId] = copy;
            }
            return (IMediaElem)copy.Clone();
        }

        public IMediaElem FindElemByDbId(uint db_id)
        {
            MediaElem e;
            lock (_elems)
                return _elems.TryGetValue(db_id, out e) ? (IMediaElem)e.Clone() : null;
        }

        /// <summary>0 when no element has the id number (and the version and type when given).</summary>
        public uint FindElemIdByIdNumber(string ib_number, uint? version, MediaType type)
        {
            lock (_elems)
                return _elems.Values.Where(e => e.IdNumber == ib_number && (version == null || e.Version == (int)version.Value)
                    && (type == MediaType.MID_MEDIATYPE_ANY || e.Type == type)).Select(e => e.DbId).FirstOrDefault();
        }

        public List<uint> GetIdsByRequest(string req) { throw new NotSupportedException("SQL requests need the media database, which is not in this build"); }
        /// <summary>
        /// The engine's element filter as plug-ins write it: "where " and clauses joined by " or ",
        /// each a list of "[[PH]].Field=value" and "[[ATTRIB_VALS]].Field=value" joined by " and ".
        /// Fields: PH RemoteCmd, Type, DbId; ATTRIB_VALS Name (a category value), Type (the media type).
        /// </summary>
        public List<IMediaElem> GetMediaElemsByRequest(string req)
        {
            var cond = new System.Text.RegularExpressions.Regex(@"\[\[(PH|ATTRIB_VALS)\]\]\.(\w+)\s*=\s*('(?:[^']|'')*'|-?\d+)");
            string body = req.Trim();
            if (body.StartsWith("where ", StringComparison.OrdinalIgnoreCase)) body = body.Substring(6);
            var clauses = System.Text.RegularExpressions.Regex.Split(body, @"\)\s+or\s+\(", System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                .Select(c => cond.Matches(c).Cast<System.Text.RegularExpressions.Match>().Select(m => new[] { m.Groups[1].Value + "." + m.Groups[2].Value, m.Groups[3].Value.Trim('\'').Replace("''", "'") }).ToList()).ToList();
            Func<MediaElem, string[], bool> holds = (e, c) =>
            {
                switch (c[0])
                {
                    case "PH.RemoteCmd": return e.RemoteCmd == uint.Parse(c[1]);
                    case "PH.DbId": return e.DbId == uint.Parse(c[1]);
                    case "PH.Type": case "ATTRIB_VALS.Type": return (int)e.Type == int.Parse(c[1]);
                    case "ATTRIB_VALS.Name": return e.Category != null && e.Category.Any(v => v.Name == c[1]);
                    default: throw new NotSupportedException("No field " + c[0] + " in the engine's requests");
                }
            };
            lock (_elems)
                return _elems.Values.Where(e => clauses.Any(c => c.Count > 0 && c.All(x => holds(e, x)))).Select(e => (IMediaElem)e.Clone()).ToList();
        }

        public IList<DbAttributeInfo> GetAttributes()
        {
            return _attributes.ToList();
        }

        public IDataTreeTable GetDataTreeTable() { return null; }
        public IEnumerable<MdbComponentInfo> GetMdbComponents() { return new MdbComponentInfo[0]; }
        public void DoCategoryAutodelete() { }
    }
}
