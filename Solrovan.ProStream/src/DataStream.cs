/*
 * Holds the current artist and title and renders them as a small now-playing XML document.
 * Subclasses decide when that document is sent and where.
 */
using System.Text;

namespace Solrovan
{
    public abstract class DataStream
    {
        protected string Title = "";
        protected string Artist = "";

        public StringBuilder GetMetadata()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.Append("<nowplaying>");
            // Both fields start as empty strings, so before any update the document still carries
            // both tags, each holding an empty CDATA section.
            sb.AppendFormat("<ARTIST><![CDATA[{0}]]></ARTIST>", Artist);
            sb.AppendFormat("<TITLE><![CDATA[{0}]]></TITLE>", Title);
            sb.Append("</nowplaying>");

            return sb;
        }

        public virtual void UpdateMetadata(string artist, string title)
        {
            Artist = artist;
            Title = title;
        }
    }
}
