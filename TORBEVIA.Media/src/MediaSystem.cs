/*
 * Builds the shared media system from all imported factories and reads its default audio format
 * from settings. MEF creates one shared instance exported as IMediaSystem and passes every
 * imported factory collection, plus a true flag, to the base class. InitDefaultAudioFormat fills
 * the default format and the HTTP stream format from the settings tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Media.Primitives;

namespace TORBEVIA.Media
{
    [PartCreationPolicy(CreationPolicy.Shared), Export(typeof(IMediaSystem))]
    public class MediaSystem : MediaSystemBase
    {
        /// <summary>
        /// Each ImportMany collection may be empty when no part exports that factory type.
        /// </summary>
        [ImportingConstructor]
        public MediaSystem(IDebugLog debug_log, SettingsManager set_manager,
                           [ImportMany]
                           IEnumerable<IMediaFileFactory> mediaFileFactory,
                           [ImportMany]
                           IEnumerable<IMediaRenderFactory> mediaRenderFactory,
                           [ImportMany]
                           IEnumerable<IMediaFileWriterFactory> mediaWriterFactory,
                           [ImportMany]
                           IEnumerable<IMediaEncoderFactory> mediaEncoderFactory,
                           [ImportMany]
                           IEnumerable<IAudioResamplerFactory> audioResamplerFactory,
                           [ImportMany]
                           IEnumerable<IMediaDecoderFactory> mediaDecoderFactory,
                           [ImportMany]
                           IEnumerable<IMediaCaptureFactory> mediaCaptureFactory)
            : base(debug_log, set_manager, mediaFileFactory, mediaRenderFactory,
                   mediaWriterFactory, mediaEncoderFactory, audioResamplerFactory,
                   mediaDecoderFactory, mediaCaptureFactory, true)
        {
        }

        protected override void InitDefaultAudioFormat()
        {
            // The path resolves to "D2Settings/FORMAT".
            string xPath = string.Format("{0}/FORMAT", "D2Settings");

            IValueContainer formatContainer = _setManager.D2RootNode.GetContainerByXPath(xPath);

            // With no format container, both formats keep whatever values they already had.
            if (formatContainer == null)
                return;

            ushort waveFormatTag = formatContainer.GetValue<ushort>("DefFormat wFormatTag");

            // The tag must be a defined WaveFormatExTag before it is cast, so an unknown value
            // throws.
            if (!Enum.IsDefined(typeof(WaveFormatExTag), waveFormatTag))
                throw new InvalidOperationException(
                    string.Format("Unknown waveFormatTag value = {0}", waveFormatTag));

            string encoding;
            // A defined tag with no entry in the encoding map also throws.
            if (!AudioFormatHelper.WaveFormatExToEncoding.TryGetValue((WaveFormatExTag) waveFormatTag, out encoding))
                throw new InvalidOperationException(
                    string.Format("Could not found encoding for waveFormatTag value = {0}", waveFormatTag));

            uint channelsCount = formatContainer.GetValue<uint>("DefFormat nChannels");
            uint sampleRate = formatContainer.GetValue<uint>("DefFormat nSamplesPerSec");
            uint bitsPerSample = formatContainer.GetValue<uint>("DefFormat wBitsPerSample");
            ulong bitrate = formatContainer.GetValue<ulong>("DefFormat dwHeadBitrate");

            _defaultAudioFormat = new AudioFormat(sampleRate, channelsCount, encoding, bitsPerSample, bitrate);
            // The stream format copies only the sample rate and channel count; for example, 48000
            // Hz stereo in the settings gives a 48000 Hz, 2-channel, 16-bit mp3 format at 256000.
            _httpStreamAudioFormat = new AudioFormat(sampleRate, channelsCount, "mp3", 16, 256000);
        }
    }
}
