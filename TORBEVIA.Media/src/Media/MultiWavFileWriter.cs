using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Diagnostics;
using System.IO;

namespace TORBEVIA.Media
{
	/// <summary>
	/// Writes separated streams from media sample in wav file and calculates length
	/// of wav file in milliseconds
	/// </summary>
	public class MultiWavFileWriter : IDisposable
	{
        private bool _addTimesamp;
        private string _commonFilePrefix;
		private string _folderToWrite;
        private IMediaSystem _mediaSystem;
        private List<string> _shortNames;

		private List<MediaProcessorNodePusher> _pushers = new List<MediaProcessorNodePusher>();

        /// <summary>
        /// One writer node and one file are made for each short name, and the sample index in
        /// WriteSample picks among them in the same order.
        /// </summary>
        public MultiWavFileWriter(IMediaSystem ms, string folder_to_write, string common_prefix = null, bool append_date = true, params string[] shot_file_names)
        {
            _addTimesamp = append_date;
            _commonFilePrefix = common_prefix;
            _folderToWrite = folder_to_write;
            _mediaSystem = ms;
            _shortNames = new List<string>(shot_file_names);
        }

        /// <summary>
        /// Stop writing and dispose resources
        /// </summary>
        private void Clear()
        {
            foreach (var pusher in _pushers)
            {
                pusher.ProcessorNode.Dispose();
            }
            _pushers.Clear();
        }

        /// <summary>
        /// Init recording. An exist wav files in the same folder will be overwritten
        /// </summary>
        /// <param name="streams"></param>
		public void Init(IEnumerable<IMediaStream> streams)
		{
			// Init may not be called twice without Stop in between, because that would leave
			// earlier nodes running.
			if (this._pushers.Count != 0)
			{
				throw new Exception("Stop() shoulde be called before before Init()");
			}

			foreach (var short_name in _shortNames)
			{
				var node = _mediaSystem.CreateWriterNode();
				var pusher = new MediaProcessorNodePusher(node, streams);
				// The source has to be attached before the writer is initialised and started, so
				// the first push finds it.
				pusher.SetSource();
				var file_name = (string.IsNullOrEmpty(_commonFilePrefix) ? string.Empty : _commonFilePrefix+"_") + short_name;
				// A timestamp at second resolution separates runs, but without it, or when two
				// names resolve to the same path, files are overwritten.
				var now = DateTime.Now;
				if (_addTimesamp)
				{
					file_name += now.ToString("_yyyy-MM-dd_HH-mm-ss");
				}
				file_name = Path.Combine(_folderToWrite, file_name) + ".wav";
				((IMediaFileWriterControl)node).Init(file_name, streams);
				((IMediaFileWriterControl)node).Start();
				_pushers.Add(pusher);
			}
		}

		/// <summary>
		/// Write sample using processor under specific index
		/// </summary>
		/// <param name="sample"></param>
		/// <param name="index"></param>
        public void WriteSample(MediaSample sample, int index)
		{
			// An index outside the range of short names throws ArgumentOutOfRangeException.
			_pushers[index].PushSample(sample);
		}

        /// <summary>
        /// Stop recording and reset internal state
        /// </summary>
		public void Stop()
		{
			foreach (var pusher in _pushers)
			{
				// Nodes are stopped before disposal so the files are finalised; Clear then
				// disposes them and allows Init again.
				if (pusher.ProcessorNode is IMediaFileWriterControl)
				{
					((IMediaFileWriterControl)pusher.ProcessorNode).Stop();
				}
			}
            Clear();
		}

        /// <summary>
        /// Stop and fully dispose this processor
        /// </summary>
        public void Dispose()
        {
            this.Stop();
        }
	}
}
