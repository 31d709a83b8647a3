using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    public static class MediaSystemExtensions
    {
        #region Nodes

        /// <summary>
        /// Prefers the FFmpeg audio encoder and falls back to any registered one; only audio output
        /// formats are accepted.
        /// </summary>
        public static IStreamProcessorNode CreateEncoderNode(this IMediaSystem mediaSystem, IMediaFormat outFormat,
            IMediaSource source = null)
        {
            if (outFormat.FormatType != EMediaFormatType.Audio)
            {
                throw new Exception("Sorry, currently audio only is supported");
            }
            var infos = mediaSystem.GetItemsInfo<IMediaEncoderInfo>();
            var info = infos.FirstOrDefault(o => o.Id == "EncoderAudioFfmpeg") ?? infos.FirstOrDefault();
            if (info == null)
            {
                throw new Exception("Failed to find encoder");
            }
            var encoder = mediaSystem.CreateItem<IMediaEncoderInfo, IMediaEncoder>(info);
            if (encoder == null)
            {
                throw new Exception("Failed to create encoder");
            }
            var node = mediaSystem.CreateEncoderNode(encoder, outFormat);
            if (node == null)
            {
                // The encoder is disposed here only because no node took ownership of it.
                encoder.Dispose();
                throw new Exception("Failed to create encoder node");
            }
            if (source != null)
            {
                node.SetMediaSource(source);
                // Binds the first source stream whose type matches the output; with none it throws
                // after the source is already attached.
                node.InStream = source.Streams.FirstOrDefault(x => x.Format.FormatType == outFormat.FormatType);
                if (node.InStream == null)
                {
                    throw new Exception("Can not find source stream of required format type");
                }
            }
            return node;
        }

        public static IMediaFileWriterNode CreateWriterNode(this IMediaSystem media_system, IMediaSource source = null, string file_path = null, string writer_id = null, ICreatingParams cre_params = null)
        {
            // Получить информацию о доступных врайтерах
            var infos = media_system.GetItemsInfo<IMediaFileWriterInfo>();
            // Взять либо указанный, либо произвольный врайтер
            var info = writer_id == null
                           ? infos.FirstOrDefault()
                           : infos.FirstOrDefault(x => x.Id == writer_id);
            if (info == null)
            {
                throw new Exception("Failed to find writer");
            }
            // Создать ноду врайтера
            IMediaFileWriterNode writer = media_system.CreateMediaFileWriterNode(info, cre_params);
            // Подключить ноду и задать ей поток, если указан источник
            if (source != null)
            {
                // Init runs only when a source is given; otherwise the caller must initialise the
                // writer.
                writer.SetMediaSource(source);
                writer.Init(file_path);
            }
            return writer;
        }

        /// <summary>
        /// Creates source reader with attached audio gain, marks, buffer, pack leading nodes. Requires sample format to be an 32bit float little endian pcm format
        /// </summary>
        /// <param name="mediaItem">D3 media item</param>
        /// <param name="freq">Output frequency</param>
        /// <param name="channels">Output channels</param>
        /// <returns>Producing reader source</returns>
        public static IMediaSource CreateCompleteSource(this IMediaSystem mediaSystem, IMediaItem mediaItem, UInt32 freq, UInt32 channels)
        {
            if (mediaSystem == null || mediaItem == null)
            {
                throw new ArgumentNullException();
            }

            // Every node below relies on 32-bit float little-endian PCM at the requested rate and
            // channel count.
            IAudioFormat format = new AudioFormat(freq, channels, "pcm.float.le", 32, 0);

            // Create decoder only reader
            var reader = mediaSystem.CreateMediaReaderWithDecoder(mediaItem.File.File, MediaReaderType.FFMpeg, format, null);
            // A file that cannot be opened returns null rather than throwing.
            if (reader == null)
            {
                return null;
            }

            // Create gain node, set media gain and attach it to reader
            var gainList = mediaSystem.CreateAudioGainListNode();
            gainList.SetMediaSource(reader);
            gainList.MediaGain = mediaItem.Marks.MediaGain;

            // Create marks node, set marks and attach it to gain list
            var mark_node = mediaSystem.CreateMediaMarksNode();
            mark_node.SetMediaSource(gainList);
            mark_node.Marks = mediaItem.Marks;
            

            var buffer = mediaSystem.CreateMediaBufferNode();
            buffer.SetMediaSource(mark_node);
            // Set break up iput buffer in a 1.5 seconds
            buffer.BufferDuration = MediaTime.CreateFromSecondsInTicks(1.5); 

            var pack = mediaSystem.CreateAudioPackNode();
            pack.SetMediaSource(buffer);

            var gainControl = mediaSystem.CreateAudioGainNode();
            gainControl.SetMediaSource(pack);

            // Now we have gainControl as complete source node
            return gainControl;
        }

        #endregion

        #region Encoding

        /// <summary>
        /// Blocks until the fake render reports completion or the token is cancelled; cancellation
        /// throws OperationCanceledException after the finally block has disposed the chain.
        /// </summary>
        public static void EncodeToFormat(this IMediaSystem media_system, string source_file_path, string destination_file_path, IAudioFormat format, CancellationToken ctoken)
        {
            if (String.IsNullOrEmpty(source_file_path) || String.IsNullOrEmpty(destination_file_path))
            {
                throw new ArgumentNullException("sourceFilePath or destinationFilePath could not be a null or empty");
            }
            IMediaReader sourceReader = null;
            IMediaFileWriterNode encoderWriter = null;
            IMediaRender render = null;
            try
            {
                sourceReader = media_system.CreateMediaReaderWithDecoder(source_file_path, MediaReaderType.FFMpeg);
                if (sourceReader == null)
                {
                    // An unreadable source writes nothing and is reported as an error.
                    throw new Exception("Failed to open source file");
                }
                var ext = Path.GetExtension(destination_file_path);
                encoderWriter = media_system.CreateFFMpegEncoderWithWriterNode(format, ext);
                encoderWriter.SetMediaSource(sourceReader);
                encoderWriter.Init(destination_file_path, null);
                encoderWriter.Start();
                // The fake render only pulls data through the writer so encoding runs without an
                // audio device.
                render = media_system.CreateFakeRender(true);
                render.SetMediaSource(encoderWriter);
                using (var waitEvent = new ManualResetEventSlim(false))
                {
                    // Handler is attached before Start so a quick completion is not missed.
                    render.StateChanged +=
                        (sender, e) =>
                        {
                            if (e == MediaTransportState.Completed)
                            {
                                waitEvent.Set();
                            }
                        };
                    render.Start();
                    waitEvent.Wait(ctoken);
                }
            }
            finally
            {
                // Disposal runs from the consumer back to the reader.
                if (render != null)
                {
                    render.Dispose();
                }
                if (encoderWriter != null)
                {
                    encoderWriter.Dispose();
                }
                if (sourceReader != null)
                {
                    sourceReader.Dispose();
                }
            }
        }

        #endregion

        #region Separate based file processing functions

        /// <summary>
        /// Generates an uniq file name based on source file name for putting it to a storage folder
        /// </summary>
        /// <param name="src_file_path">Source file path</param>
        /// <param name="dst_folder">Storage folder path, used to check collision of file names</param>
        /// <param name="target_format">Return file extension depends on this arg</param>
        public static string GenerateStorageFileName(this IMediaSystem media_system, string src_file_path, string dst_folder, IAudioFormat target_format)
        {
            if (string.IsNullOrEmpty(src_file_path) || string.IsNullOrEmpty(dst_folder) || target_format == null)
            {
                throw new ArgumentNullException();
            }
            var ext = Path.GetExtension(src_file_path);
            if (String.IsNullOrEmpty(ext))
            {
                throw new ArgumentException("srcFilePath does not contains file extension");
            }
            // Получить расширение
            ext = ext.Substring(1);
            ext = ext.ToLower();
            // Рассчитать расширение назначения
            string dst_ext;
            // WAV sources keep .wav; others get their original extension plus the target one, e.g.
            // song.flac with a non-mp3 target becomes song.flac.wav.
            if (ext == "wav")
            {
                dst_ext = "." + "wav";
            }
            else if (target_format.Encoding != "mp3")
            {
                dst_ext = "." + ext + "." + "wav";
            }
            else
            {
                dst_ext = ext == "mp3" ? "." + "mp3" : "." + ext + "." + "mp3";
            }
            var nameOnly = Path.GetFileNameWithoutExtension(src_file_path);
            string storageFilePath = Path.Combine(dst_folder, nameOnly + dst_ext);
            var rnd = new Random();
            // On a clash a random hex suffix is added and retried, e.g. song_(1A2B3C4D).wav; the
            // check and the later write are not atomic.
            while (File.Exists(storageFilePath))
            {
                UInt32 collision = (UInt32)(uint.MaxValue * rnd.NextDouble());
                storageFilePath = Path.Combine(dst_folder, string.Format("{0}_({1:X2}){2}", nameOnly, collision, dst_ext));
            }
            return storageFilePath;
        }

        /// <summary>
        /// Put media file to specified storage by its acceptable file name, encoding it to the default audio format
        /// </summary>
        /// <param name="file_name">Original file name, used to generate the storage file name</param>
        /// <param name="storage_path">path to destinated storage</param>
        /// <param name="tmp_file">Source file</param>
        public static string PutSrcToStorage(this IMediaSystem media_system, string file_name, string storage_path, string tmp_file)
        {
            // Генерировать пути
            string storage_file_path = media_system.GenerateStorageFileName(file_name, storage_path,
                media_system.DefaultAudioFormat);
            // Кодировать напрямую
            using (var src = new CancellationTokenSource())
            {
                // This token is never cancelled, so the call waits until encoding completes.
                media_system.EncodeToFormat(tmp_file, storage_file_path, media_system.DefaultAudioFormat, src.Token);
            }

            return storage_file_path;
        }

        public static string PutSrcToStorage(this IMediaSystem media_system, string file_name, string storage_path, Stream src_stream)
        {
            var tmp_dir = Path.GetTempPath();
            // The temporary copy is deleted after encoding.
            var tmp_path = CombineWithinFolder(tmp_dir, file_name);
            try
            {
                using (var src_file = System.IO.File.Create(tmp_path))
                {
                    src_stream.CopyTo(src_file);
                }
                var ret = media_system.PutSrcToStorage(file_name, storage_path, tmp_path);
                return ret;
            }
            finally
            {
                if (File.Exists(tmp_path))
                {
                    File.Delete(tmp_path);
                }
            }
        }

        public static string PutVoiceTrackToStorage(this IMediaSystem media_system, string file_name, string storage_path, Stream src_stream)
        {
            // войс трек не приводится к формату вещания, сохранияется как есть в папку SND_TMP
            string ret = Path.Combine(storage_path, "SND_TMP", DateTime.Now.ToString("yyyy-MM-dd"));
            if (!Directory.Exists(ret))
            {
                Directory.CreateDirectory(ret);
            }
            // Rejects names such as ..\x that would leave the day folder.
            ret = CombineWithinFolder(ret, file_name);
            // An existing file of the same name is overwritten.
            if (File.Exists(ret))
            {
                // На этом этапе удаление существующего файла абсолютно корректно
                // т.к. все остальные варианты (вплоть до нескольких мультиэфирных северов) разрешены выше
                File.Delete(ret);
            }
            using (var tmpFile = File.Create(ret))
            {
                src_stream.CopyTo(tmpFile);
            }
            return ret;
        }

        /// <summary>
        /// Throws unless the combined path resolves inside folder; the trailing separator keeps a
        /// sibling like folder2 from passing the prefix test.
        /// </summary>
        private static string CombineWithinFolder(string folder, string file_name)
        {
            var combined = Path.Combine(folder, file_name);
            var folder_full = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var combined_full = Path.GetFullPath(combined);
            // Comparison ignores case, as Windows paths do.
            if (!combined_full.StartsWith(folder_full, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("file_name must refer to a file inside the target folder");
            }
            return combined;
        }

        #endregion
    }
}
