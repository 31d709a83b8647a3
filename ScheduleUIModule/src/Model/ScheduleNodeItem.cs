/*
 * List node for a schedule item that tracks its preview: the channel's meter events update
 * PFLProgress, and ProgressCommand seeks the channel to a fraction of the media's duration.
 */
using Controls.ViewModels;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using Microsoft.Practices.Prism.Commands;

namespace ScheduleUIModule.Model
{
	public class ScheduleNodeItem : NodeItem
	{
		public ScheduleNodeItem(IScheduleItem schItem)
		{
			// Taken once from the media item's marks; later changes to the item do not update it.
			Duration = schItem.MediaItem.Marks.Duration;
		}

		private MediaTime _pFLProgress = default(MediaTime);

		public MediaTime PFLProgress
		{
			get { return _pFLProgress; }
			set { SetProperty(ref _pFLProgress, value); }
		}

		private MediaTime _duration = default(MediaTime);
		public MediaTime Duration
		{
			get { return _duration; }
			set { SetProperty(ref _duration, value); }
		}

		private IPreviewChannel _previewChannel;

		public IPreviewChannel PreviewChannel
		{
			get { return _previewChannel; }
			set
			{
				// Moves the meter subscription from the old channel to the new one, so only the
				// current channel drives PFLProgress.
				if (_previewChannel == value) return;

				if (_previewChannel != null)
					_previewChannel.MeterValueEvent -= prevChannelMeterValueEventHandler;

				if ((_previewChannel = value) != null)
					_previewChannel.MeterValueEvent += prevChannelMeterValueEventHandler;

				// The command is created lazily; once it exists, its enabled state follows whether
				// a channel is set.
				if (_progressCommand != null)
					_progressCommand.RaiseCanExecuteChanged();
			}
		}

		private void prevChannelMeterValueEventHandler(object sender, AudioMeterEventArgs e)
		{
			PFLProgress = e.MeterValue.Position;
		}

		private DelegateCommand<double?> _progressCommand;
		public DelegateCommand<double?> ProgressCommand
		{
			get
			{
				return _progressCommand ?? (_progressCommand 
					= new DelegateCommand<double?>(ProgressCommandExecute, ProgressCommandCanExecute));
			}
		}

		private void ProgressCommandExecute(double? o)
		{
			IPreviewChannel previewChannel = PreviewChannel;
			IMediaSeek mediaSeek = previewChannel.GetSeeker();
			if (mediaSeek == null) return;
			MediaTime mediaTime = mediaSeek.Duration;
			// The fraction scales the duration's sample count: 0.25 with a duration of 48000
			// samples seeks to sample 12000.
			mediaTime.SamplePosition = (long) (o.Value*mediaTime.SamplePosition);
			mediaSeek.Position = mediaTime;
		}

		private bool ProgressCommandCanExecute(double? o)
		{
			// Requires both a channel and a value, which Execute relies on when it dereferences
			// them.
			return this.PreviewChannel != null && o.HasValue;
		}
	}
}
