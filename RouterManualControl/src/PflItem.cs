using D3API.Common.ValueContainer;
using MatrixTypes;
using Solrovan;

namespace RouterManualControl
{
    /// <summary>
    /// A prelisten (PFL) route: the source pin heard on the destination (the PFL output). It is
    /// kept as a "pfl" node, in the router settings and in the matrix requests and notices.
    /// </summary>
    public class PflItem : IPflItem
    {
        private MatrixPin srcPin = new MatrixPin();
        private MatrixPin dstPin = new MatrixPin();

        /// <summary>
        /// A PFL route is known by its destination.
        /// </summary>
        public string Id
        {
            get { return dstPin != null ? dstPin.Id : string.Empty; }
            set { }
        }

        public string UserName
        {
            get { return dstPin != null ? dstPin.UserName : string.Empty; }
            set { }
        }

        public bool Deleted { get; set; }

        public MatrixPin SrcPin
        {
            get { return srcPin; }
            set { srcPin = value; }
        }

        public MatrixPin DstPin
        {
            get { return dstPin; }
            set { dstPin = value; }
        }

        public void Load(IValueContainer container)
        {
            srcPin = new MatrixPin();
            srcPin.Id = VCLoader.Load(container, "SrcPinId", "");
            dstPin = new MatrixPin();
            dstPin.Id = VCLoader.Load(container, "DstPinId", "");
            Deleted = VCLoader.Load(container, "Deleted", false);
        }

        public void Save(IValueContainer container)
        {
            IValueContainer node = container.FindNode("pfl") ?? container.CreateNode("pfl", "");
            node.SetValue("SrcPinId", srcPin != null ? srcPin.Id : "");
            node.SetValue("DstPinId", dstPin != null ? dstPin.Id : "");
        }
    }
}
