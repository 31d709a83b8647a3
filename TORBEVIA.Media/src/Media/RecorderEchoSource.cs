/*
 * Extends the record-side mix source with optional echo cancellation. ResetEchoProcessor rebuilds
 * an EchoProcessor, and optionally a three-channel WAV writer, from a ConfigAEC. The
 * ProcessMediaSample override then feeds each rec_smpl/pl_smpl pair through the processor into a
 * new buffer. When AEC is disabled, both helpers stay null and rec_smpl is simply mixed into a
 * fresh buffer.
 */
using System;
using System.IO;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal class RecorderEchoSource : RecorderIOMixSource
    {
        EchoProcessor _echoProcessor;
        MultiWavFileWriter _wavWriter;
        readonly IMediaSystem _mediaSystem;

        public RecorderEchoSource(IDebugLog debug_log, IMediaSystem media_system, IMediaSink echo_sink, IAudioPackNode pack_node, IMediaInOutMixer in_out_mixer)
            : base(debug_log, media_system, echo_sink, pack_node, in_out_mixer)
        {
            _mediaSystem = media_system;
        }

        void Clear()
        {
            if (_echoProcessor != null)
            {
                _echoProcessor.Dispose();
                _echoProcessor = null;
            }
            if (_wavWriter != null)
            {
                _wavWriter.Dispose();
                _wavWriter = null;
            }
        }

        public void ResetEchoProcessor(ConfigAEC config_aec)
        {
            // Any previous processor and writer are disposed first, so a disabled config leaves
            // both null.
            Clear();

            if (config_aec.EnableAEC)
            {
                var config_str = (config_aec.PresetObject == null) ? "" : config_aec.PresetObject.ToString();
                // A null preset, or one whose text is empty, falls back to the built-in option
                // string.
                if (string.IsNullOrEmpty(config_str))
                    config_str = "-wb -fpSin -fpRin -fpSout";
                _echoProcessor = new EchoProcessor(config_str);
                if (config_aec.RecordAECVectors)
                {
                    var vectors_dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "aec_vectors");
                    // CreateDirectory does nothing if the folder already exists.
                    Directory.CreateDirectory(vectors_dir);
                    _wavWriter = new MultiWavFileWriter(_mediaSystem, vectors_dir, Name, true, new[] { "sin", "rin", "out" });
                    _wavWriter.Init(Streams);
                }
            }
        }

        protected override MediaSample ProcessMediaSample(MediaSample rec_smpl, MediaSample pl_smpl)
        {
            // Without both inputs there is nothing to cancel against, so rec_smpl passes through
            // unchanged.
            if (!rec_smpl.IsValid() || !pl_smpl.IsValid())
                return rec_smpl;

            var out_smp = new MediaSample(rec_smpl.Stream, _mediaBufferCache.ObtainMediaBuffer(rec_smpl.Buffer.DataSize),
                rec_smpl.TimeStamp, rec_smpl.Duration);

            if (_echoProcessor == null)
            {
                out_smp.MixAudioSamples(rec_smpl);
            }
            else
            {
                _echoProcessor.Process(rec_smpl.Buffer.Data, pl_smpl.Buffer.Data, out_smp.Buffer.Data);
                if (_wavWriter != null)
                {
                    // Channel indexes 0, 1 and 2 match the "sin", "rin" and "out" names given to
                    // the writer.
                    _wavWriter.WriteSample(rec_smpl, 0);
                    _wavWriter.WriteSample(pl_smpl, 1);
                    _wavWriter.WriteSample(out_smp, 2);
                }
            }

            return out_smp;
        }

        public override void Dispose()
        {
            // The processor and writer are released before the base class disposes its own
            // resources.
            Clear();

            base.Dispose();
        }
    }
}
