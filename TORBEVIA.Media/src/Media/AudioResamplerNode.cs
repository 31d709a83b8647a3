/*
 * Wraps an audio resampler as a MEF-exported processing node. The imported resampler becomes the
 * base node's stream processor, and SampleRate reads and writes it directly through a cast.
 */
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
    /// <summary>
    /// ResamplerNode for signalogram.
    /// </summary>
    [Export(typeof(IAudioResamplerNode)), PartCreationPolicy(CreationPolicy.NonShared)]
    [Created(typeof(StreamProcessorNode))]
    [ExportMetadata("NodeTypeFull", "17F6F4AB-8692-4ddb-874C-CF489E99CB92")]
    public class AudioResamplerNode : StreamProcessorNode, IAudioResamplerNode
    {
        /// <summary>
        /// The base receives null as the output format, so the resampler's Init is called without a
        /// requested format and sets the output itself.
        /// </summary>
        [ImportingConstructor]
        public AudioResamplerNode(
            [Import("Processor", AllowDefault = false)] IAudioResampler resampler,
            [Import("DebugLog", AllowDefault = false)] IDebugLog dbgLog, 
            [Import("CreatingParams", AllowDefault = false)] ICreatingParams prms)
            : base(resampler,dbgLog,null,prms)
        {            
        }

        #region IAudioResamplerRemote interface implementation
        public int SampleRate
        {
            get { return ((IAudioResampler)_streamProc).SampleRate; }
            set
            {
                var rs = (IAudioResampler)_streamProc;
                // An unchanged rate is not written back, so setting the current value leaves the
                // resampler untouched.
                if (rs.SampleRate == value)
                {
                    return;
                }
                rs.SampleRate = value;
            }
        }
        #endregion
    }
}
