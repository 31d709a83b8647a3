using System.Collections.Generic;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
	/// <summary>
	/// Pushes media sample to the media processor and returns processed result
	/// </summary>
	public class MediaProcessorNodePusher
	{
		private PushSampleSource _source;

		private IMediaProcessor _processorNode;

		/// <summary>
		/// Returns media processor
		/// </summary>
		public IMediaProcessor ProcessorNode { get { return _processorNode; } }

		///<summary>
		///Returns enumeration of streams to wrap into PushSampleSource
		/// </summary>
		public IEnumerable<IMediaStream> Streams { get { return _source.Streams; } }

		///<summary>
		///Returns media source wrapping this node's streams
		/// </summary>
		public IMediaSource MediaSource { get { return _source; } }

		/// <summary>
		/// The same empty context is reused for every pull.
		/// </summary>
		private IMediaSampleContext _dummyContext;

		/// <summary>
		/// Create new media processor node pusher
		/// </summary>
		/// <param name="processor_node">Media processor node</param>
		/// <param name="streams">Enumeration of streams to wrap into PushSampleSource</param>
        public MediaProcessorNodePusher(IMediaProcessor processor_node, IEnumerable<IMediaStream> streams)
		{
            _dummyContext = new MediaSampleContext();
			_source = new PushSampleSource(streams);
			_processorNode = processor_node;
		}

		/// <summary>
		/// Set this media source as internal to the processor node 
		/// </summary>
		public void SetSource()
		{
			_processorNode.SetMediaSource(_source);
		}

		/// <summary>
		/// Push media sample to processor
		/// </summary>
		/// <param name="sample">Sample to be processed</param>
		/// <returns>Processed media sample</returns>
		public MediaSample PushSample(MediaSample sample)
		{
			// A push only works when the node pulls exactly one sample from this source per
			// GetMediaSample call.
			_source.SetMediaSample(sample);
		    return _processorNode.GetMediaSample(_dummyContext);
		}
	}
}
