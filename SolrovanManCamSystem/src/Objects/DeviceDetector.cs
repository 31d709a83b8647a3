/*
 * Watches one audio input for signal presence and reports through two events. StartCheck creates a
 * media device, sets up two band-limiting filters per channel and registers this object as a
 * sample processor; SetMediaSample then receives the device's samples. IsStateChanged filters,
 * rectifies and averages each 16-bit value of a buffer, turns the loudest average into a dB level
 * and throttles level reports. It then applies hysteresis: a level at or above TopLevelValue sets
 * the signal at once, but only BottomLevelResponsePeriod of quiet clears it. Equality and hashing
 * go by Id.
 */
using System;
using System.Collections.Generic;
using Solrovan.Sys;
using Solrovan.SolrovanMedia;

namespace Solrovan.ManCamSystem.Objects
{
    public class DeviceDetector : ICustomItem, IDmSampleProcessor
    {
        #region Private Fields

        private string id;
        #endregion

        #region Public Fields

        public string name;

        public string DetectorId;

        public string ResDeviceId;        // Device Id to which this detector belongs

        /// <summary>
        /// True while a signal counts as present; IsStateChanged flips it just before a status
        /// change is reported.
        /// </summary>
        public bool SignalExists;

        ChangeDeviceDetectorStatus deOnChangeDeviceDetectorStatus;
        /// <summary>
        /// Add and remove are lock-free: the new delegate chain is swapped in with CompareExchange,
        /// and the loop retries when another thread changed the field between the read and the
        /// swap, so no subscription is lost.
        /// </summary>
        public event ChangeDeviceDetectorStatus OnChangeDeviceDetectorStatus
        {
            add
            {
                ChangeDeviceDetectorStatus deTmp = deOnChangeDeviceDetectorStatus;
                ChangeDeviceDetectorStatus deOld;
                do
                {
                    deOld = deTmp;
                    ChangeDeviceDetectorStatus deNew = (ChangeDeviceDetectorStatus)Delegate.Combine(deOld, value);
                    deTmp = System.Threading.Interlocked.CompareExchange<ChangeDeviceDetectorStatus>(
                        ref deOnChangeDeviceDetectorStatus, deNew, deOld);
                } while (deTmp != deOld);
            }
            remove
            {
                ChangeDeviceDetectorStatus deTmp = this.deOnChangeDeviceDetectorStatus;
                ChangeDeviceDetectorStatus deOld;
                do
                {
                    deOld = deTmp;
                    ChangeDeviceDetectorStatus deNew = (ChangeDeviceDetectorStatus)Delegate.Remove(deOld, value);
                    deTmp = System.Threading.Interlocked.CompareExchange<ChangeDeviceDetectorStatus>(
                        ref deOnChangeDeviceDetectorStatus, deNew, deOld);
                } while (deTmp != deOld);
            }
        }

        UpdateIndicatorLevel deOnUpdateIndicatorLevel;
        /// <summary>
        /// Uses the same lock-free add and remove pattern, for level indicator updates.
        /// </summary>
        public event UpdateIndicatorLevel OnUpdateIndicatorLevel
        {
            add
            {
                UpdateIndicatorLevel deTmp = deOnUpdateIndicatorLevel;
                UpdateIndicatorLevel deOld;
                do
                {
                    deOld = deTmp;
                    UpdateIndicatorLevel deNew = (UpdateIndicatorLevel)Delegate.Combine(deOld, value);
                    deTmp = System.Threading.Interlocked.CompareExchange<UpdateIndicatorLevel>(
                        ref deOnUpdateIndicatorLevel, deNew, deOld);
                } while (deTmp != deOld);
            }
            remove
            {
                UpdateIndicatorLevel deTmp = this.deOnUpdateIndicatorLevel;
                UpdateIndicatorLevel deOld;
                do
                {
                    deOld = deTmp;
                    UpdateIndicatorLevel deNew = (UpdateIndicatorLevel)Delegate.Remove(deOld, value);
                    deTmp = System.Threading.Interlocked.CompareExchange<UpdateIndicatorLevel>(
                        ref deOnUpdateIndicatorLevel, deNew, deOld);
                } while (deTmp != deOld);
            }
        }

        /// <summary>
        /// Levels are in dB as computed in IsStateChanged (0 = full scale); the band between the
        /// top value (-10) and the bottom value (-20) is the hysteresis.
        /// </summary>
        public int TopLevelValue = -10;

        public int BottomLevelValue = -20;

        /// <summary>
        /// How long the level must stay at or below BottomLevelValue before the signal counts as
        /// gone.
        /// </summary>
        public double BottomLevelResponsePeriod = 3000;     // in msec

        /// <summary>
        /// A disabled channel is still filtered and averaged, but it is left out of the maximum.
        /// </summary>
        public bool UsingLeftChannel = true;

        public bool UsingRightChannel = true;

        // Glopal Purpose Interface (GPI)
        public string GpiName=string.Empty;         // GPI name associated with device detector
        public DetectorType DetectorType;
        public bool UseGpi =false;
        /// <summary>
        /// The status event from GpiState only fires while this has a value.
        /// </summary>
        public int? GpiBit = null;
        private bool gpiState = false;          // State of GPI
        public bool TestMode = false;           // if TRUE device is running in test mode

        #endregion

        #region Private fields

        private IDmDevice PhysDevice;
        /// <summary>
        /// When the level first dropped to or below BottomLevelValue; null while no quiet period is
        /// being timed.
        /// </summary>
        private DateTime? StartDetectTime = null;
        /// <summary>
        /// There is one filter pair per channel because each filter keeps its own history: the Lf
        /// filters are the LPS at HighFreq, and the Hf filters are the HPS at LowFreq.
        /// </summary>
        private BiquadFilter filterHfL = new BiquadFilter();
        private BiquadFilter filterLfL = new BiquadFilter();
        private BiquadFilter filterHfR = new BiquadFilter();
        private BiquadFilter filterLfR = new BiquadFilter();

        /// <summary>
        /// Weight of the averaging window; Middle turns it into a count of values.
        /// </summary>
        private int middleAmpWeight = 100;
        public int lowFreq = 400;
        public int highFreq = 4000;
        /// <summary>
        /// Serves as the sample rate that normalizes LowFreq and HighFreq and sizes the averaging
        /// window; the shown code does not take it from the audio format.
        /// </summary>
        private double HardTmpFreq = 48000.0;
        /// <summary>
        /// Time of the last indicator report, used to limit reports to one per 0.1 s.
        /// </summary>
        DateTime LastSendingIndecatorValueTime = DateTime.Now;
        /// <summary>
        /// Moving-average windows and running sums per channel, kept in step by Middle.
        /// </summary>
        Queue<double> ringDataOfLeftChan = new Queue<double>();
        Queue<double> ringDataOfRightChan = new Queue<double>();
        double sumOfLeftChan;
        double sumOfRightChan;
        #endregion

        #region Constructors

        public DeviceDetector()
        {
            this.id = System.Guid.NewGuid().ToString();
        }

        public DeviceDetector(string name, string detectorId, string ResDeviceId, DetectorType type)
        {
            this.id = System.Guid.NewGuid().ToString();
            this.name = name;
            this.DetectorId = detectorId;
            this.DetectorType = type;
        }
        #endregion

        #region Public Properties

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// A microphone is shown as a microphone; every other type is shown as a player.
        /// </summary>
        public string DetectorTypeName =>
            DetectorType == DetectorType.Microphone
            ? Solrovan.ManCamSystem.Properties.Resources.Str_Microphone
            : Solrovan.ManCamSystem.Properties.Resources.Str_Player;

        public int MiddleAmpWeight
        {
            get { return middleAmpWeight; }
            set { middleAmpWeight = value; }
        }

        public int HighFreq
        {
            get { return highFreq; }
            set { highFreq = value; }
        }

        public int LowFreq
        {
            get { return lowFreq; }
            set { lowFreq = value; }
        }
        #endregion

        // Strat checking detector.
        public void StartCheck(IDmManager man, IDmDeviceInfo deviceInfo)
        {
            // On failure the message is logged and PhysDevice stays null, so a following StopCheck
            // does nothing.
            PhysDevice = man.CreateMediaDevice(deviceInfo);
            if (PhysDevice == null)
            {
                DebugLog.DoDbgLog("DeviceDetectorObject", "MSG", string.Format("Can`t create MediaDevice. Detector name:{0}", Name), EVT_LOG_TYPE.DL_TEXT);
                return;
            }

            // Averages and filter history from an earlier run are cleared, so the new check starts
            // from silence.
            sumOfLeftChan = sumOfRightChan = 0;
            ringDataOfLeftChan.Clear();
            ringDataOfRightChan.Clear();
            filterHfL.Reset();
            filterLfL.Reset();
            filterHfR.Reset();
            filterLfR.Reset();
            
            // Example: 400 / 48000 ≈ 0.0083 and 4000 / 48000 ≈ 0.083. A frequency of 24000 or more
            // gives 0.5 or above, which turns that filter into a pass-through.
            filterHfL.SetFilter(FilterType.HPS, LowFreq / HardTmpFreq, 1.0, 1.0, 0.01);
            filterLfL.SetFilter(FilterType.LPS, HighFreq / HardTmpFreq, 1.0, 1.0, 0.01);
            filterHfR.SetFilter(FilterType.HPS, LowFreq / HardTmpFreq, 1.0, 1.0, 0.01);
            filterLfR.SetFilter(FilterType.LPS, HighFreq / HardTmpFreq, 1.0, 1.0, 0.01);

            PhysDevice.AddProcessor(this);
            PhysDevice.Start();
        }

        // Stop check detector
        public void StopCheck()
        {
            if (PhysDevice == null)
                return;

            // The device is stopped, detached and disposed, then the field is cleared so a second
            // call returns early.
            PhysDevice.Stop();
            PhysDevice.DelProcessor(this);
            PhysDevice.Dispose();
            PhysDevice = null;
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// The device calls this for each media sample; only audio buffers are examined.
        /// </summary>
        public void SetMediaSample(IDmSample ms)
        {
            bool changedState = false;
            foreach (IDmBuffer buf in ms.Buffers)
            {
                if (buf.StreamInfo.Format.Type == EDmType.Audio)
                {
                    IntPtr rawAudioData = buf.GetRawData();
                    // A change from any audio buffer in the sample is kept.
                    changedState |= IsStateChanged(rawAudioData, buf.DataSize, (IDmAudioFormat)buf.StreamInfo.Format);
                }
            }
            
            // At most one status event is raised per sample, even when several audio buffers
            // changed the state.
            if(deOnChangeDeviceDetectorStatus!=null )
            {
                if(changedState)
                {
                    deOnChangeDeviceDetectorStatus(this);
                }
            }
        }

        unsafe bool IsStateChanged(IntPtr rawData, int size, IDmAudioFormat audioFormat)
        {
            // The buffer is read as interleaved signed 16-bit values. size is in bytes, so size /
            // 2 values are visited, stepping by the channel count.
            short* pRaw = (short*)rawData.ToPointer();
            
            // Offset of the right value within a frame: 1 for stereo, otherwise 0, so mono input
            // feeds the same value to both channel paths.
            int sampleSize = (audioFormat.Channels == 2) ? 1 : 0;
            double maxVal = 0;
            double valL;
            double valR;
            short currentL;
            short currentR;
            
            for (int i = 0; i < size / 2; i += audioFormat.Channels)
            {
                currentL = pRaw[i];
                currentR = pRaw[i + sampleSize];
                // Each value is scaled to -1..1 by dividing by 32768, then run through the LPS
                // filter and after that the HPS filter.
                valL = filterHfL.NextSample(filterLfL.NextSample(currentL / 32768.0));
                valR = filterHfR.NextSample(filterLfR.NextSample(currentR / 32768.0));
                
                // Full-wave rectification, so the moving average measures magnitude.
                if (valL < 0)
                {
                    valL = -valL;
                }
                if (valR < 0)
                {
                    valR = -valR;
                }
                
                valL = Middle(valL, ringDataOfLeftChan, ref sumOfLeftChan);
                valR = Middle(valR, ringDataOfRightChan, ref sumOfRightChan);

                // maxVal becomes the loudest averaged value in this buffer over the enabled
                // channels; with both channels disabled it stays 0.
                if ( (UsingLeftChannel == true) && (maxVal < valL) )
                {
                    maxVal = valL;
                }
                if ( (UsingRightChannel == true) && (maxVal < valR) )
                {
                    maxVal = valR;
                }
            }
            
            // 20*log10 truncated toward zero: 0.1 gives -20, and 0.5 gives -6.02, which becomes
            // -6. A zero maximum maps to -96 instead of negative infinity.
            int indLevel = (maxVal != 0) ? (int)(20 * Math.Log10(maxVal)) : (-96);
            if (deOnUpdateIndicatorLevel != null)
            {
                TimeSpan diff = DateTime.Now - LastSendingIndecatorValueTime;
                // The report carries only the level of the buffer at hand; levels computed between
                // reports are not sent.
                if (diff.TotalSeconds>=0.1)
                {
                    deOnUpdateIndicatorLevel(this, indLevel);
                    LastSendingIndecatorValueTime = DateTime.Now;
                }
            }
            
            // Rising edge with no delay: the first buffer at or above TopLevelValue sets
            // SignalExists and drops any running quiet timer.
            if((indLevel >= TopLevelValue) && (SignalExists == false))
            {
                StartDetectTime = null;
                SignalExists = true;
                return true;
            }
            
            // Falling edge: this check runs before the timer is started below, so the first quiet
            // buffer only starts timing. With the default 3000 ms, three seconds of buffers at -20
            // dB or lower are needed to clear the signal.
            if((indLevel <= BottomLevelValue) && (SignalExists == true) && (StartDetectTime != null))
            {
                if ((DateTime.Now - StartDetectTime.Value).TotalMilliseconds >= BottomLevelResponsePeriod)
                {
                    StartDetectTime = null;
                    SignalExists = false;
                    return true;
                }
            }
            
            // Timing starts at the first quiet buffer, even while SignalExists is false.
            if ((indLevel <= BottomLevelValue) && (StartDetectTime == null))
            {
                StartDetectTime = DateTime.Now;
            }
            
            // Any buffer above BottomLevelValue drops the timer, so the quiet period must start
            // again.
            if ((indLevel > BottomLevelValue) && (StartDetectTime != null))
            {
                StartDetectTime = null;
            }
            
            return false;
        }

        private double Middle(double val, Queue<double> ringData, ref double sum)
        {
            // The window length equals HardTmpFreq*MiddleAmpWeight/1000; with 48000 and 100 this
            // is 1920 * 2.5 = 4800 values.
            int middleArray = (int)((HardTmpFreq / 25) * ((25.0 * MiddleAmpWeight / 1000)));
            if (val < 0)
            {
                val = -val;
            }
            // A running sum avoids adding up the whole queue on each call; the oldest value leaves
            // once the queue reaches the window length.
            sum += val;
            ringData.Enqueue(val);
            if (ringData.Count >= middleArray)
            {
                sum -= ringData.Dequeue();
            }
            
            // The divisor is the full window length even before the queue fills, so after a reset
            // the average rises gradually from zero.
            return sum / middleArray;
        }
        
        public static bool operator !=(DeviceDetector item1, DeviceDetector item2)
        {
            return !(item1 == item2);
        }

        /// <summary>
        /// Identity is the Id string: two instances with the same Id are equal, two nulls are
        /// equal, and a null never equals a non-null.
        /// </summary>
        public static bool operator ==(DeviceDetector item1, DeviceDetector item2)
        {
            if (Object.ReferenceEquals(item1, item2))
            {
                return true;
            }

            if ((object)item1 == null || (object)item2 == null)
            {
                return false;
            }

            return item1.Id == item2.Id;
        }

        public override bool Equals(object obj)
        {
            if(Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, then defers to ==.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }
            return this == (DeviceDetector)obj;
        }

        public override int GetHashCode()
        {
            // Matches == because both use id; changing Id while the object is in a hashed
            // collection makes it unfindable there.
            return id.GetHashCode();
        }

        public bool GpiState
        {
            get
            {
                return gpiState;
            }
            set
            {
                // The status event fires only on an actual change, and only while GpiBit has a
                // value.
                if(gpiState != value)
                {
                    gpiState = value;
                    if((deOnChangeDeviceDetectorStatus != null) && (GpiBit != null))
                    {
                        deOnChangeDeviceDetectorStatus(this);
                    }
                }
                else
                {
                    gpiState = value;
                }
            }
        }

        public override string ToString()
        {
            // Anything that formats the detector as text gets its Name.
            return Name;
        }
    }

    
}
