using System.Collections.Generic;

namespace D3Model
{
    /// <summary>An item of the media database, by its identity.</summary>
    public interface IDbItem
    {
        uint DbIdentity { get; set; }
    }

    /// <summary>A link from an item to another: the linked item, the link type's string id and its place in the order.</summary>
    public interface IDbLink
    {
        IDbItem LinkedItem { get; set; }
        string LinkType { get; set; }
        int Order { get; set; }
    }

    /// <summary>Where the file of an item is.</summary>
    public interface IFileLocation
    {
        string LocationPath { get; set; }
    }

    /// <summary>A type of link: its item, string id and name.</summary>
    public interface ILinkTypeItem
    {
        IDbItem DbItem { get; set; }
        string Str_id { get; set; }
        string Name { get; set; }
    }

    /// <summary>What is known of the media of an item beyond its file.</summary>
    public interface IMediaInfo
    {
    }

    /// <summary>A media item: its identity, its file and its media information.</summary>
    public interface IMediaItem
    {
        IDbItem DbItem { get; set; }
        IFileLocation Location { get; set; }
        IMediaInfo MediaInfo { get; }
    }
}
