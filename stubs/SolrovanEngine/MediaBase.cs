// Stand-in for the native engine's media database (behind IMdbEngine). The native engine and its
// SQL database are not in the tree: the media elements are read from the sample engine file and
// kept in memory; its dialogs and SQL requests are not there.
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

        public MediaBase(IEnumerable<MediaElem> elems)
        {
            _elems = elems.ToDictionary(e => e.DbId);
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

        public IMediaElem CreateMediaElemFromFile(string file_name)
        {
            return new MediaElem { Name = System.IO.Path.GetFileNameWithoutExtension(file_name), FileName = file_name, IdNumber = "" };
        }

        public IMediaElem MdbGetById(uint id) { return FindElemByDbId(id); }

        /// <summary>
        /// A copy of the source goes into the base under a new id.
        /// </summary>
        public IMediaElem MdbInsert(IMediaElem source)
        {
            var copy = (MediaElem)source.Clone();
            lock (_elems)
            {
                copy.DbId = _elems.Count == 0 ? 1 : _elems.Keys.Max() + 1;
                _elems.Add(copy.DbId, copy);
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
        public List<IMediaElem> GetMediaElemsByRequest(string req) { throw new NotSupportedException("SQL requests need the media database, which is not in this build"); }

        public IList<DbAttributeInfo> GetAttributes()
        {
            return new List<DbAttributeInfo> { new DbAttributeInfo(Solrovan.Attribute.CategoryDbId, "Category"), new DbAttributeInfo(Solrovan.Attribute.ArtistDbId, "Artist"), new DbAttributeInfo(Solrovan.Attribute.AuthorDbId, "Author") };
        }

        public IDataTreeTable GetDataTreeTable() { return null; }
        public IEnumerable<MdbComponentInfo> GetMdbComponents() { return new MdbComponentInfo[0]; }
        public void DoCategoryAutodelete() { }
    }
}
