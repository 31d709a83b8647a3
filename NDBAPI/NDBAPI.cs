using System.Collections.Generic;
using D3Model;

namespace NDBAPI
{
    /// <summary>
    /// The links between media items, the search of the items they link to, and the link types.
    /// </summary>
    public interface IMdbEngine : IMdbLinkTypeOperations
    {
        IDbLink[] GetLinkedMediaItems(IDbItem source_item);
        void UpdateLinkedMediaItems(IDbItem source_item, IEnumerable<IDbLink> linked_items);
        void RemoveLinkedMediaItems(IDbItem source_item, IEnumerable<IDbItem> linked_items);
        IEnumerable<IMediaItem> GetRelatedMediaItems(IEnumerable<IDbItem> source_ids);
        int GetCountRelatedMediaItems(IEnumerable<IDbItem> source_ids);
        IEnumerable<IMediaItem> GetMediaItems(int[] mediaItemIDs);
    }

    /// <summary>
    /// The types of links.
    /// </summary>
    public interface IMdbLinkTypeOperations
    {
        ILinkTypeItem[] GetLinkTypeItems();
        bool ExistLinkTypeItem(string str_id);
        uint GetLinkTypeItemID(string str_id);
        bool UpdateLinkTypeItems(ILinkTypeItem[] linkTypeItems);
        bool RemoveLinkTypeItems(IDbItem[] items);
    }
}
