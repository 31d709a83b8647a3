// Stand-in for the native media engine's devices and media files (behind IDmManager). There is no sound
// card: the devices of the engine file run on the clock, a player taking the samples its processors fill
// and dropping them, a recorder giving silence; media files are PCM WAV files, read and written here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Solrovan.SolrovanMedia;

namespace SolrovanEngine
{
    public class DmAudioFormat : IDmAudioFormat
    {
        public int SamplesPerSec { get; set; }
        public int Channels { get; set; }
        public int BitsPerSample { get; set; }
        public AudioSampleTypes SampleType { get; set; }
        public EDmType Type { get { return EDmType.Audio; } }
        public object FormatId { get { return "PCM"; } }
        public string FormatDescription { get { return string.Format("PCM {0} Hz, {1} bit, {2} channels", SamplesPerSec, BitsPerSample, Channels); } }
        internal int BlockAlign { get { return Channels * BitsPerSample / 8; } }
        public void Dispose() { }

        /// <summary>The format of the devices and of a new file: 44.1 kHz, 16 bit, stereo.</summary>
        internal static DmAudioFormat Default()
        {
            return new DmAudioFormat { SamplesPerSec = 44100, Channels = 2, BitsPerSample = 16, SampleType = AudioSampleTypes.Int };
        }
    }

    public class DmStreamInfo : IDmStreamInfo
    {
        public DmStreamInfo(IDmFormat format) { Format = format; }
        public IDmFormat Format { get; private set; }
        public IDmInfo Info { get { return null; } }
    }

    /// <summary>
    /// A tenth of a second of one stream, in memory that stays pinned while the buffer lives.
    /// </summary>
    public class DmBuffer : IDmBuffer
    {
        internal readonly byte[] Data;
        readonly GCHandle _pin;

        public DmBuffer(IDmStreamInfo stream)
        {
            StreamInfo = stream;
            var format = stream.Format as DmAudioFormat ?? DmAudioFormat.Default();
            Data = new byte[format.SamplesPerSec / 10 * format.BlockAlign];
            _pin = GCHandle.Alloc(Data, GCHandleType.Pinned);
        }

        ~DmBuffer() { _pin.Free(); }

        public IDmStreamInfo StreamInfo { get; private set; }
        public int DataSize { get; internal set; }
        public IntPtr GetRawData() { return _pin.AddrOfPinnedObject(); }
    }

    public class DmSample : IDmSample
    {
        public DmSample(IEnumerable<IDmStreamInfo> streams)
        {
            Buffers = streams.Select(s => (IDmBuffer)new DmBuffer(s)).ToList();
        }

        public DmTime AudioPosition { get; set; }
        public DmTime AudioDuration { get; set; }
        public List<IDmBuffer> Buffers { get; private set; }
    }

    /// <summary>
    /// A PCM WAV file read a sample at a time.
    /// </summary>
    public class WaveSource : IDmSampleSrc
    {
        readonly FileStream _file;
        readonly DmAudioFormat _format;
        readonly long _dataStart, _dataEnd;
        long _frames;
        DmTime _givenPosition, _givenDuration;

        WaveSource(FileStream file, DmAudioFormat format, long data_length)
        {
            _file = file;
            _format = format;
            _dataStart = file.Position;
            _dataEnd = file.Position + data_length;
            Streams = new List<IDmStreamInfo> { new DmStreamInfo(format) };
            Duration = new DmTime(data_length / format.BlockAlign, new DmFractional(1, format.SamplesPerSec));
        }

        /// <summary>Null when the file is not there or is no PCM WAV file.</summary>
        public static WaveSource Open(string path)
        {
            if (!File.Exists(path)) return null;
            var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            var reader = new BinaryReader(file);
            DmAudioFormat format = null;
            if (file.Length >= 12 && Encoding.ASCII.GetString(reader.ReadBytes(4)) == "RIFF" && reader.ReadInt32() > 0 && Encoding.ASCII.GetString(reader.ReadBytes(4)) == "WAVE")
                while (file.Position + 8 <= file.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        short tag = reader.ReadInt16();
                        format = new DmAudioFormat { Channels = reader.ReadInt16(), SamplesPerSec = reader.ReadInt32() };
                        reader.ReadInt32();
                        reader.ReadInt16();
                        format.BitsPerSample = reader.ReadInt16();
                        format.SampleType = tag == 3 ? AudioSampleTypes.Float : AudioSampleTypes.Int;
                        file.Position += size - 16;
                    }
                    else if (id == "data" && format != null)
                        return new WaveSource(file, format, Math.Min(size, file.Length - file.Position));
                    else
                        file.Position += size + (size & 1);
                }
            file.Dispose();
            return null;
        }

        public DmTime Duration { get; private set; }
        public List<IDmStreamInfo> Streams { get; private set; }

        long Frames(DmTime time)
        {
            return time.Ticks.Den == 0 ? 0 : time.Value * time.Ticks.Num * _format.SamplesPerSec / time.Ticks.Den;
        }

        static bool Same(DmTime a, DmTime b)
        {
            return a.Value == b.Value && a.Ticks.Num == b.Ticks.Num && a.Ticks.Den == b.Ticks.Den;
        }

        /// <summary>
        /// The samples that follow the last ones read; a position that the caller set in the sample
        /// (not the one this source gave it) is read from, and a duration that the caller set is the
        /// most that is read (at most a buffer).
        /// </summary>
        public bool GetMediaSample(IDmSample ms)
        {
            var buffer = (DmBuffer)ms.Buffers[0];
            if (!Same(ms.AudioPosition, _givenPosition))
                _frames = Math.Max(0, Frames(ms.AudioPosition));
            long frames = buffer.Data.Length / _format.BlockAlign;
            if (!Same(ms.AudioDuration, _givenDuration) && Frames(ms.AudioDuration) > 0)
                frames = Math.Min(frames, Frames(ms.AudioDuration));
            _file.Position = Math.Min(_dataEnd, _dataStart + _frames * _format.BlockAlign);
            int count = (int)Math.Min(frames * _format.BlockAlign, _dataEnd - _file.Position);
            buffer.DataSize = count <= 0 ? 0 : _file.Read(buffer.Data, 0, count);
            var ticks = new DmFractional(1, _format.SamplesPerSec);
            ms.AudioPosition = _givenPosition = new DmTime(_frames, ticks);
            ms.AudioDuration = _givenDuration = new DmTime(buffer.DataSize / _format.BlockAlign, ticks);
            _frames += buffer.DataSize / _format.BlockAlign;
            return buffer.DataSize > 0;
        }

        public void Dispose() { _file.Dispose(); }
    }

    /// <summary>
    /// A PCM WAV file written from the first buffer of each sample; the sizes go into the header
    /// when it stops.
    /// </summary>
    public class WaveDestination : IDmSampleDst
    {
        readonly string _path;
        FileStream _file;

        public WaveDestination(string path)
        {
            _path = path;
            Streams = new List<IDmStreamInfo>();
        }

        public List<IDmStreamInfo> Streams { get; private set; }

        /// <summary>The stream takes the format given (the devices' format when none is).</summary>
        public bool AddStream(IDmStreamInfo in_stream_info, IDmStreamInfo out_stream_info)
        {
            IDmStreamInfo stream = out_stream_info ?? in_stream_info;
            Streams.Add(stream != null && stream.Format is DmAudioFormat ? stream : new DmStreamInfo(DmAudioFormat.Default()));
            return true;
        }

        public bool Start()
        {
            if (Streams.Count == 0 || _file != null) return false;
            _file = new FileStream(_path, FileMode.Create, FileAccess.ReadWrite);
            WriteHeader(0);
            return true;
        }

        public bool SetMediaSample(IDmSample ms)
        {
            if (_file == null) return false;
            var buffer = (DmBuffer)ms.Buffers[0];
            _file.Write(buffer.Data, 0, buffer.DataSize);
            return true;
        }

        void WriteHeader(int data_length)
        {
            var format = (DmAudioFormat)Streams[0].Format;
            _file.Position = 0;
            var writer = new BinaryWriter(_file);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + data_length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)(format.SampleType == AudioSampleTypes.Float ? 3 : 1));
            writer.Write((short)format.Channels);
            writer.Write(format.SamplesPerSec);
            writer.Write(format.SamplesPerSec * format.BlockAlign);
            writer.Write((short)format.BlockAlign);
            writer.Write((short)format.BitsPerSample);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(data_length);
            writer.Flush();
        }

        public bool Stop()
        {
            if (_file == null) return false;
            WriteHeader((int)_file.Length - 44);
            _file.Dispose();
            _file = null;
            return true;
        }

        public void Dispose() { Stop(); }
    }

    public class DmDeviceInfo : IDmDeviceInfo
    {
        public string Id { get; set; }
        public bool IsRecorder { get; set; }
        public List<EDmType> MediaTypes { get { return new List<EDmType> { EDmType.Audio }; } }

        /// <summary>DEVICE element: ID, and RECORDER="1" for an input.</summary>
        public static DmDeviceInfo FromXml(XElement e)
        {
            return new DmDeviceInfo { Id = (string)e.Attribute("ID"), IsRecorder = (int?)e.Attribute("RECORDER") == 1 };
        }
    }

    /// <summary>
    /// A device that hands its processors a sample each tenth of a second while started: the
    /// processors fill a player's samples, which go nowhere; a recorder's samples are silence.
    /// </summary>
    public class ClockedDevice : IDmDevice
    {
        readonly DmDeviceInfo _info;
        readonly List<IDmSampleProcessor> _processors = new List<IDmSampleProcessor>();
        Thread _clock;
        volatile bool _running;

        public ClockedDevice(DmDeviceInfo info)
        {
            _info = info;
            Streams = new List<IDmStreamInfo> { new DmStreamInfo(DmAudioFormat.Default()) };
        }

        public List<IDmStreamInfo> Streams { get; private set; }

        public bool SetStreamFormat(int stream_index, IDmFormat format)
        {
            if (IsStarted || stream_index != 0 || !(format is DmAudioFormat)) return false;
            Streams[0] = new DmStreamInfo(format);
            return true;
        }

        public bool IsStarted { get { return _running; } }

        public bool Start()
        {
            if (_running) return false;
            _running = true;
            _clock = new Thread(Run) { IsBackground = true, Name = "Device " + _info.Id };
            _clock.Start();
            return true;
        }

        void Run()
        {
            var format = (DmAudioFormat)Streams[0].Format;
            long frames = 0;
            DateTime next = DateTime.UtcNow;
            while (_running)
            {
                var sample = new DmSample(Streams);
                var buffer = (DmBuffer)sample.Buffers[0];
                if (_info.IsRecorder) buffer.DataSize = buffer.Data.Length;
                var ticks = new DmFractional(1, format.SamplesPerSec);
                sample.AudioPosition = new DmTime(frames, ticks);
                sample.AudioDuration = new DmTime(format.SamplesPerSec / 10, ticks);
                frames += format.SamplesPerSec / 10;
                IDmSampleProcessor[] processors;
                lock (_processors) processors = _processors.ToArray();
                foreach (IDmSampleProcessor p in processors)
                    p.SetMediaSample(sample);
                next = next.AddMilliseconds(100);
                TimeSpan wait = next - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            }
        }

        public bool Stop()
        {
            if (!_running) return false;
            _running = false;
            if (_clock != Thread.CurrentThread) _clock.Join();
            return true;
        }

        public void AddProcessor(IDmSampleProcessor processor) { lock (_processors) _processors.Add(processor); }
        public void DelProcessor(IDmSampleProcessor processor) { lock (_processors) _processors.Remove(processor); }
        public void Dispose() { Stop(); }
    }
}
