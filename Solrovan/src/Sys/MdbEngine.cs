/*
 * Exposes the media database engine as static members that each forward their arguments unchanged
 * to the single IMdbEngine held in Implementation, and return that instance's results as they are.
 * No member checks Implementation for null, so every call made before it is assigned fails on
 * dereference. Alongside the facade sit DbAttributeInfo, an Attribute that adds media type, owner,
 * id and timestamp fields and a readable ToString, and MdbComponentInfo, a name paired with a
 * version number.
 */
using System.Collections.Generic;
using Solrovan.Helpers;

namespace Solrovan.Sys
{
    /// <summary>
    /// The constructor sets Name to null when no name is given; ToString then prints "&lt;no
    /// name&gt;".
    /// </summary>
    public class DbAttributeInfo : Attribute
    {
        /// <summary>
        /// ToString shows this field through EnumDescription.GetDescription rather than its raw
        /// enum name.
        /// </summary>
        public MediaType Type;
        public string DdbOwner;
        public uint DdbId;
        public ulong Timestamp;

        public DbAttributeInfo(uint id, string name = null)
            : base(id)
        {
            Name = name;
        }

        public override string ToString()
        {
            // Example: with no name and DbId 7 the result starts "<no name>, id = 7, type = " and
            // ends with the description of Type; DbId here is the inherited member, not DdbId.
            return (Name ?? "<no name>") + ", id = " + DbId + ", type = " + EnumDescription.GetDescription(Type);
        }
    }

    public class MdbComponentInfo
    {
        public string Name;

        public int VerI;
    }

    /// <summary>
    /// Static facade over the media database engine, needing SolrovanEnvironment.Init first. The
    /// hwnd arguments are owner windows for the dialogs it opens.
    /// </summary>
    public static class MdbEngine
    {
        /// <summary>
        /// Internal, so only code inside this assembly can assign it; reassigning it redirects
        /// every later call of the facade.
        /// </summary>
        internal static IMdbEngine Implementation;

        public static bool PlayDbItem(int gui_owner_hwnd, int db_id)
        {
            return Implementation.PlayDbItem(gui_owner_hwnd, db_id);
        }

        public static bool EditDbItem(int gui_owner_hwnd, int db_id)
        {
            return Implementation.EditDbItem(gui_owner_hwnd, db_id);
        }

        /// <summary>
        /// dst_array is passed by reference, so the implementation may replace the array.
        /// </summary>
        public static bool BrowseForDbItems(int gui_owner_hwnd, MediaType type, ref int[] dst_array)
        {
            return Implementation.BrowseForDbItems(gui_owner_hwnd, type, ref dst_array);
        }

        public static bool BrowseForDbCategories(int gui_owner_hwnd, MediaType type, 
            ref MediaType selected_type, ref string[] dst_array)
        {
            // Both selected_type and dst_array are by reference, so one call can hand back the
            // chosen media type together with the category array.
            return Implementation.BrowseForDbCategories(gui_owner_hwnd, type, ref selected_type, ref dst_array);
        }

        public static string GetDbConnectionString(DB_STR_TYPE db_str_type)
        {
            return Implementation.GetDbConnectionString(db_str_type);
        }

        /// <summary>
        /// Private, and unused by the shown members.
        /// </summary>
        static bool TurnedOn
        {
            get { return Implementation.TurnedOn; }
        }

        static bool IsConnected
        {
            get { return Implementation.IsConnected; }
        }


        /// <summary>
        /// Returns whatever element the implementation builds; nothing here inserts it, which takes
        /// a separate MdbInsert call.
        /// </summary>
        public static IMediaElem CreateNewMediaElem()
        {
            return Implementation.CreateNewMediaElem();
        }
        public static bool EditMediaElemProp(int gui_owner_hwnd, IMediaElem elem)
        {
            return Implementation.EditMediaElemProp(gui_owner_hwnd, elem);
        }
        public static IMediaElem CreateMediaElemFromFile(string file_name)
        {
            return Implementation.CreateMediaElemFromFile(file_name);
        }
        public static IMediaElem MdbGetById(uint id)
        {
            return Implementation.MdbGetById(id);
        }
        public static IMediaElem MdbInsert(IMediaElem source)
        {
            return Implementation.MdbInsert(source);
        }
        public static IMediaElem FindElemByDbId(uint db_id)
        {
            return Implementation.FindElemByDbId(db_id);
        }

        /// <summary>
        /// A null version is passed through as null.
        /// </summary>
        public static uint FindElemIdByIdNumber(string ib_number, uint? version, MediaType type)
        {
            return Implementation.FindElemIdByIdNumber(ib_number, version, type);
        }

        /// <summary>
        /// Returns only ids; GetMediaElemsByRequest below also takes a request string but returns
        /// elements.
        /// </summary>
        public static List<uint> GetIdsByRequest(string req)
        {
            return Implementation.GetIdsByRequest(req);
        }
        public static List<IMediaElem> GetMediaElemsByRequest(string req)
        {
            return Implementation.GetMediaElemsByRequest(req);
        }
        public static IDataTreeTable GetDataTreeTable()
        {
            return Implementation.GetDataTreeTable();
        }
    }
}
