/*
 * Holds the capture and render device descriptions for an emulated device, plus an optional file
 * path (null by default) passed on as the file to loop; all values are fixed at construction.
 */
using TORBEVIA.Media;

namespace Intercom.Common.Data
{
    public class IntercomDeviceAudioInfo
    {
        public IMediaCaptureInfo DevSourceInfo { get; private set; }
        public IMediaRenderInfo DevRenderInfo { get; private set; }

        public string FileToLoop { get; private set; }

        public IntercomDeviceAudioInfo(IMediaCaptureInfo dev_source_info, IMediaRenderInfo dev_render_info, string file_to_loop = null)
        {
            DevRenderInfo = dev_render_info;
            DevSourceInfo = dev_source_info;
            FileToLoop = file_to_loop;
        }
    }
}
