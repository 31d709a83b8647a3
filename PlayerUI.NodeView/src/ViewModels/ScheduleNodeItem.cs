/*
 * A list row for one schedule item: it fills its cells from the item, follows play status and
 * progress from player info, and runs an optional preview (PFL) channel with seek and cancel
 * commands. The PreviewChannel setter moves event handlers from the old channel to the new one and
 * refreshes both commands. When the channel reports Invalid, the row clears its preview state and
 * disposes and detaches the channel.
 */
using Controls.ViewModels;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;
using System;

namespace PlayerUI.NodeView.ViewModels
{
    class ScheduleNodeItem : PlayerBaseNodeItem
    {
        IScheduleItem _scheduleItem;
        IPreviewChannel _previewChannel;

        bool _isPFL;
        MediaTime _pflProgress;

        /// <summary>
        /// A schedule item is required. The status comes from the air-time item when one is given.
        /// </summary>
        public ScheduleNodeItem(IScheduleItem schItem, IAirTime airTimeItem)
        {
            if(schItem == null)
            {
                throw new ArgumentNullException();
            }

            // Going through the setter fills the cells right away.
            ScheduleItem = schItem;

            // Without air time information the row starts in the Ready state.
            Status = airTimeItem != null ? airTimeItem.GetAirTimeStatus() : EPlayerItemStatus.Ready;
        }

        public IScheduleItem ScheduleItem
        {
            get { return _scheduleItem; }
            private set
            {
                if (_scheduleItem != value)
                {
                    _scheduleItem = value;
                    SetScheduleItemValues(value);
                }
            }
        }

        /// <summary>
        /// Keys match the view model's column names.
        /// </summary>
        void SetScheduleItemValues(IScheduleItem schItem)
        {
            SetInnerValue("AirTime", schItem.EstimateStartTime);
            var mediaItem = schItem.MediaItem;
            SetInnerValue("Duration", mediaItem.Marks.Duration);
            SetInnerValue("Title", mediaItem.Description.Title);
            SetInnerValue("Type", mediaItem.MediaInfo.PhonoType);
        }

        /// <summary>
        /// With player info, status and position are copied. Without it, the row resets to Ready at
        /// zero; if the item has a real air time it becomes Done and shows that time, and a
        /// non-default air-time duration replaces the planned one.
        /// </summary>
        public void SetValues(IPlayerItemInfo itemInfo)
        {
            if (itemInfo != null)
            {
                Status = itemInfo.ItemStatus;
                Progress = itemInfo.PlaybackPos;
            }
            else
            {
                Status = EPlayerItemStatus.Ready;
                Progress = MediaTime.CreateFromSecondsInTicks(0.0);

                if (ScheduleItem == null)
                {
                    return;
                }
                var schInfo = ScheduleItem.GetAirTimeInfo();
                if (schInfo == null)
                {
                    return;
                }
                if (schInfo.AirTime != DateTime.MinValue)
                {
                    Status = EPlayerItemStatus.Done;
                    SetInnerValue("AirTime", schInfo.AirTime);
                }
                if (schInfo.Duration != default(MediaTime))
                {
                    SetInnerValue("Duration", schInfo.Duration);
                }
            }
        }

        public IPreviewChannel PreviewChannel
        {
            get { return _previewChannel; }
            set
            {
                if (_previewChannel == value)
                {
                    return;
                }

                if(_previewChannel != null)
                {
                    _previewChannel.StateChanged -= prevChannelStateChanged;
                    _previewChannel.MeterValueEvent -= prevChannelMeterValueEventHandler;
                }

                // The new channel is stored and checked in one step; only a non-null channel turns
                // IsPFL on and gets handlers.
                if((_previewChannel = value) != null)
                {
                    IsPFL = true;

                    _previewChannel.StateChanged += prevChannelStateChanged;
                    _previewChannel.MeterValueEvent += prevChannelMeterValueEventHandler;
                }

                // Either command may not have been created yet, hence the null checks.
                foreach(var command in new DelegateCommandBase[] { _progressCommand, _cancelCommand})
                {
                    if (command != null)
                    {
                        command.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        public bool IsPFL
        {
            get { return _isPFL; }
            set { SetProperty(ref _isPFL, value); }
        }

        public MediaTime PFLProgress
        {
            get { return _pflProgress; }
            set { SetProperty(ref _pflProgress, value); }
        }


        //Event handlers
        void prevChannelStateChanged(object sender, MediaTransportState e)
        {
            // Only Invalid (closed or at its end) ends the preview. The channel is then disposed and detached, which also
            // removes its handlers.
            if (e != MediaTransportState.Invalid)
            {
                return;
            }

            IsPFL = false;
            PFLProgress = default(MediaTime);

            if (PreviewChannel == null)
            {
                return;
            }

            PreviewChannel.Dispose();

            PreviewChannel = null;
        }

        /// <summary>
        /// Each meter event keeps IsPFL on and moves the progress to the meter's position.
        /// </summary>
        void prevChannelMeterValueEventHandler(object sender, AudioMeterEventArgs e)
        {
            IsPFL = true;
            PFLProgress = e.MeterValue.Position;
        }

        DelegateCommand<double?> _progressCommand;
        public DelegateCommand<double?> ProgressCommand
        {
            get
            {
                if (_progressCommand == null)
                {
                    _progressCommand = new DelegateCommand<double?>(ProgressCommandExecute, ProgressCommandCanExecute);
                }
                return _progressCommand;
            }
        }
        /// <summary>
        /// The argument is a fraction of the full length: 0.25 with a duration of 48000 samples
        /// seeks to sample 12000.
        /// </summary>
        void ProgressCommandExecute(double? o)
        {
            var prevChannel = PreviewChannel;
            var mediaSeek = prevChannel.GetSeeker();

            if (mediaSeek == null)
            {
                return;
            }

            var seekTime = mediaSeek.Duration;
            seekTime.SamplePosition = (long)(o.Value * seekTime.SamplePosition);

            mediaSeek.Position = seekTime;
        }
        /// <summary>
        /// Seeking needs both an open channel and a value.
        /// </summary>
        bool ProgressCommandCanExecute(double? o)
        {
            return PreviewChannel != null && o.HasValue;
        }

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(() =>
                        {
                            PreviewChannel.Close();
                        },
                        () =>
                        {
                            // Cancel is possible only while a preview channel is attached.
                            return PreviewChannel != null;
                        });
                }
                return _cancelCommand;
            }
        }
    }
}
