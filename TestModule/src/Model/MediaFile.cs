/*
 * File details of a media item; only FileName is marked as a column.
 */
using Contracts.NodeListView.Attributes;

namespace TestModule.Model
{
    class MediaFile
    {
        [NodeColumn]
        public string FileName { get; set; }
    }
}
