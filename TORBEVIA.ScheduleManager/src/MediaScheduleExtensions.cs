/*
 * Extension methods that load an IValueContainer from a byte array, or from a ProtectedFile's
 * content, through BELTEZO.ChunkStorage over a MemoryStream.
 */
using BELTEZO;
using TORBEVIA.Core;
using System.IO;

namespace TORBEVIA.ScheduleManager
{
	public static class MediaScheduleExtensions
	{
		public static IValueContainer ToValueContainer(this ProtectedFile pf, ref ProtectedFile.ProtectedFileInfo fi)
		{
			var content = pf.ReadContent(ref fi);
			return ToValueContainer(content);
		}

		public static IValueContainer ToValueContainer(this byte[] data)
		{
			var cs = new BELTEZO.ChunkStorage(new MemoryStream(data));
			return cs.Load();

		}
	}
}
