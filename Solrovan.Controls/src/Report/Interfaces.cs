using System.Drawing;

namespace Solrovan.Report
{
    /// <summary>
    /// An element of a report page (a label of the header or the footer).
    /// </summary>
    public interface IDocElement
    {
        string Text { get; set; }
    }

    /// <summary>
    /// Position on the page, in pixels.
    /// </summary>
    public interface IDocElementLocation
    {
        int PosX { get; set; }
        int PosY { get; set; }
    }

    public interface IDocElementSize
    {
        Size Size { get; set; }
    }
}
