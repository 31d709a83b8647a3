/*
 * Media database access. It covers connection state, and dialogs under a window handle that play,
 * edit, or browse items and categories. It also creates, looks up and inserts media elements, runs
 * queries that return ids or elements, lists attributes and components, and runs category
 * autodelete.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Solrovan.Sys
{
    public interface IMdbEngine
    {
        bool TurnedOn { get; }
        bool IsConnected { get; }

        bool PlayDbItem(Int32 gui_owner_hwnd, Int32 db_id);
        bool EditDbItem(Int32 gui_owner_hwnd, Int32 db_id);

        /// <summary>
        /// dst_array is passed by ref so the callee can replace it with the chosen ids. The bool
        /// reports the outcome.
        /// </summary>
        bool BrowseForDbItems(Int32 gui_owner_hwnd, MediaType type, ref Int32[] dst_array);
        bool BrowseForDbCategories(Int32 gui_owner_hwnd, MediaType default_type, ref MediaType selected_type, ref String[] dst_array);
        /// <summary>
        /// This overload adds browse flags and preselected categories. selected_type is also ref,
        /// so a chosen type comes back to the caller.
        /// </summary>
        bool BrowseForDbCategories(Int32 gui_owner_hwnd, BrowseDbFlags flags, MediaType default_type, ref MediaType selected_type, String[] default_array, ref String[] dst_array);
        
        string GetDbConnectionString(DB_STR_TYPE db_str_type);

        IMediaElem CreateNewMediaElem();
        bool EditMediaElemProp(Int32 gui_owner_hwnd, IMediaElem elem);

        IMediaElem CreateMediaElemFromFile(String file_name);

        IMediaElem MdbGetById(UInt32 id);
        IMediaElem MdbInsert(IMediaElem source);

        IMediaElem FindElemByDbId(UInt32 db_id);
        /// <summary>
        /// The version may be null, which leaves it unspecified in the lookup.
        /// </summary>
        UInt32 FindElemIdByIdNumber(String ib_number, UInt32? version, MediaType type);

        List<UInt32> GetIdsByRequest(string req);
        List<IMediaElem> GetMediaElemsByRequest(string req);

        /// <summary>
        /// Returns list of mdb attributes
        /// </summary>
        IList<DbAttributeInfo> GetAttributes();

        IDataTreeTable GetDataTreeTable();

        IEnumerable<MdbComponentInfo> GetMdbComponents();

        void DoCategoryAutodelete();
    }
}
