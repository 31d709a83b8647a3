/*
 * Pairs a layer name with a flag saying whether that layer is in use.
 */
namespace Solrovan.ManCamSystem.Driver
{
	public class GraphicsClipMapState
	{
		public string layer;
		public bool use;

		public GraphicsClipMapState( string layer, bool use )
		{
			this.layer = layer;
			this.use = use;
		}
	}
}
