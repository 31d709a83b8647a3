/*
 * Holds the settings of one level-meter indicator and feeds it readings. A reading comes either
 * from a NodeMTRConnect shared through a static dictionary keyed by source address, or from one
 * static SinusSignalGen test generator. Each SettingItem subscribes its own handler, keeps only
 * readings for its own meter ID, and raises UpdateMtr. Most property setters call updateInd, which
 * pushes the peak settings into Meter and switches IndControl on or off. Settings are written with
 * ToString and read back with Parse as a semicolon-separated string. StopAll tears down the shared
 * sources for every item, while Clear and Dispose only detach this one.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using D3API.Generic;
using D3API.Common;
using System.Timers;
using System.ComponentModel;
using System.Threading;

namespace Solrovan.Plugins
{
    public class SettingItem : ISettingItem, IDisposable
    {
        /// <summary>
        /// Values are written as integers by ToString and read back with int.Parse, so the numbers
        /// matter for stored settings.
        /// </summary>
        public enum ESourceType
        {
            AxiaCommutation = 0,
            Node = 1,
            SignalAnalysis = 2,
            TestSinus = 3
        }
        private string meterID = null;
        private string valueServerAddress = null;
        private string sourceAddress = null;
        /// <summary>
        /// Display names used by SourceName; TestSinus has no entry, so SourceName returns null for
        /// it.
        /// </summary>
        Dictionary<ESourceType, string> sourceTypes = new Dictionary<ESourceType, string>();
        private ESourceType sourceType = ESourceType.AxiaCommutation;
        #region TCP
        /// <summary>
        /// Static and shared by all instances: items with the same SourceAddress reuse one
        /// connection, each adding its own Metr handler.
        /// </summary>
        private static Dictionary<string, NodeMTRConnect> _NodeConnectList;
        /// <summary>
        /// In the node path the arguments are the item, then the left and right peaks, then the
        /// left and right bars from Meter; in the test path they are the four raw values divided by
        /// 10.
        /// </summary>
        public Action<SettingItem, float, float, float, float> UpdateMtr;
        #endregion
        #region ----- Ind --------
        private float releaseMlt = 0.5f;
        private int peakHoldTime = 3;
        private float peakFallDbSec = 13.3f;
        private float rateHz = 10f;
        private float lowestDbfs = 60f;
        public LRWaveIndicator IndControl = new LRWaveIndicator();
        public MeterData Meter = new MeterData();
        public DateTime LastValue = DateTime.Now;
        public SolrovanModuleId SourceAddressMID = new SolrovanModuleId();
        public SolrovanModuleId ValueServerAddressMID = new SolrovanModuleId();
        #endregion ----- Ind --------
        #region ----- Tests --------
        /// <summary>
        /// A single generator shared by every item in TestSinus mode; it is created on first use
        /// and cleared by StopAll.
        /// </summary>
        private static SinusSignalGen _SinusSignalGen;
        #endregion -- Tests --------
        public SettingItem()
        {
            this.sourceTypes.Add(ESourceType.AxiaCommutation, "Axia commutation");
            this.sourceTypes.Add(ESourceType.Node, "Node");
            this.sourceTypes.Add(ESourceType.SignalAnalysis, "Signal analysis");

            // The dictionary is created by the first constructor call, so StopAll and NodeConnect
            // need at least one SettingItem to exist before they run.
            if (_NodeConnectList == null)
                _NodeConnectList = new Dictionary<string, NodeMTRConnect>();
        }
        #region --- Public ---
        /// <summary>
        /// Falls back to the fixed name "ValueServer" when no address is set, otherwise uses the
        /// event address of the module id parsed in the ValueServerAddress setter.
        /// </summary>
        public string GetValueServerEventAddress()
        {
            if (string.IsNullOrEmpty(this.valueServerAddress))
                return "ValueServer";
            return this.ValueServerAddressMID.EventAddress;
        }
        /// <summary>
        /// Disposes every shared connection and the generator, which stops readings for all items
        /// at once; nulling the generator lets a later StartTestSinus build a fresh one.
        /// </summary>
        public static void StopAll()
        {
            if (_NodeConnectList.Count > 0)
            {
                foreach (var item in _NodeConnectList.Values)
                {
                    if (item != null)
                        item.Dispose();
                }
                _NodeConnectList.Clear();
            }
            if (_SinusSignalGen != null)
            {
                _SinusSignalGen.Dispose();
                _SinusSignalGen = null;
            }

        }

        /// <summary>
        /// Only detaches this item's handlers, and the shared connections and generator keep
        /// running for other items. It does nothing when SourceAddress is null or has no
        /// connection.
        /// </summary>
        public void Clear()
        {
            if (_SinusSignalGen != null)
            {
                _SinusSignalGen.Metr -= SinusTest_MeterData;
            }

            if (_NodeConnectList != null && this.SourceAddress != null)
            {
                lock (_NodeConnectList)
                {
                    if (_NodeConnectList.ContainsKey(this.SourceAddress))
                        this.UnsetEvents(_NodeConnectList[this.SourceAddress]);
                }
            }
        }

        /// <summary>
        /// Reuses the connection already registered for SourceAddress, or creates one under a new
        /// GUID id and registers it. Each call adds another Metr subscription, so calling it twice
        /// without Clear delivers each reading twice.
        /// </summary>
        public void StartAxiaNodeConnection(string LogEventID)
        {
            NodeMTRConnect node = this.NodeConnect(this.SourceAddress);
            if (node == null)
            {
                var id = Guid.NewGuid().ToString();
                node = new NodeMTRConnect(id, LogEventID, this.SourceAddress);
                node.ConnectionState += NodeConnect_ConnectionState;
                node.Error += NodeConnect_Error;
                _NodeConnectList.Add(this.SourceAddress, node);
            }
            this.SetEvents(node);
        }

        /// <summary>
        /// Starts the shared generator only once; later items just add their handler to the running
        /// one.
        /// </summary>
        internal void StartTestSinus()
        {
            if (_SinusSignalGen == null)
            {
                _SinusSignalGen = new SinusSignalGen();
                _SinusSignalGen.Start();
            }
            _SinusSignalGen.Metr += SinusTest_MeterData;
        }
        #endregion --- Public ---
        #region --- Private ---
        private void SetEvents(NodeMTRConnect nodeConnect)
        {
            nodeConnect.Metr += NodeConnect_MeterData;
        }

        public void UnsetEvents(NodeMTRConnect nodeConnect)
        {
            nodeConnect.Metr -= NodeConnect_MeterData;
        }

        public NodeMTRConnect NodeConnect(string TcpConnectAddress)
        {
            NodeMTRConnect conn = null;
            if (_NodeConnectList.ContainsKey(TcpConnectAddress))
            {
                conn = _NodeConnectList[TcpConnectAddress];
            }
            return conn;
        }

        /// <summary>
        /// Generator values are tenths of a dB, so dividing by 10 gives dB: -600 becomes -60.0.
        /// These values bypass Meter and go straight to UpdateMtr.
        /// </summary>
        private void SinusTest_MeterData(int peekL, int peekR, int rmsL, int rmsR)
        {
            if (this.UpdateMtr != null)
            {
                this.UpdateMtr(this, (float)peekL / 10f, (float)peekR / 10f, (float)rmsL / 10f, (float)rmsR / 10f);
            }
        }
        /// <summary>
        /// A shared connection reports every meter, so readings are dropped unless mtr and num
        /// match the parts of MeterID. For example, MeterID "5.2" accepts only mtr "5", num 2. Only
        /// the RMS values feed Meter.NewPeaks, and the incoming peak values are not used.
        /// </summary>
        private void NodeConnect_MeterData(string mtr, int num, int peekL, int peekR, int rmsL, int rmsR)
        {
            if (this.UpdateMtr != null && this.MTR == mtr && this.Num == num)
            {
                var meter = this.Meter;

                meter.NewPeaks((float)rmsL / 10f, (float)rmsR / 10f);

                this.UpdateMtr(this, meter.LeftChannel.Peak, meter.RightChannel.Peak, meter.LeftChannel.Bar, meter.RightChannel.Bar);
            }
        }
        private void NodeConnect_ConnectionState(bool state)
        {
        }
        private void NodeConnect_Error(string message)
        {
        }

        /// <summary>
        /// Does the same as Clear; shared connections are left open for other items.
        /// </summary>
        public void Dispose()
        {
            this.Clear();
        }
        #endregion --- Private ---
        #region --- Properties ---
        /// <summary>
        /// PeakHoldTime is in seconds and is multiplied by 10,000,000 to give 100-nanosecond ticks,
        /// so 3 s becomes 30,000,000. PeakFallDbSec is passed for both fall arguments. ReleaseMlt
        /// and RateHz are not passed here, though their setters call this method.
        /// </summary>
        private void updateInd()
        {
            this.Meter.SetParams((long)(this.PeakHoldTime * 10000000), this.PeakFallDbSec, this.PeakFallDbSec, this.LowestDbfs);
            // The indicator is active only when both a meter ID and a source address are set.
            this.IndControl.Active = (!string.IsNullOrEmpty(this.MeterID) && !string.IsNullOrEmpty(this.SourceAddress));
        }
        /// <summary>
        /// Returns the part before the dot only when MeterID has exactly one dot: "5.2" gives "5",
        /// while "5" or "5.2.1" give null.
        /// </summary>
        public string MTR
        {
            get
            {
                if (this.MeterID == null)
                    return null;
                var s = this.MeterID.Split('.');
                if (s.Length != 2)
                    return null;
                return s[0];
            }
        }
        /// <summary>
        /// Returns -1 for a null MeterID, any count of dots other than one, or a part after the dot
        /// that is not an integer, so such an item matches no node reading.
        /// </summary>
        public int Num
        {
            get
            {
                if (this.MeterID == null)
                    return -1;
                var s = this.MeterID.Split('.');
                if (s.Length != 2)
                    return -1;
                int num = 0;
                if (!int.TryParse(s[1], out num))
                    return -1;
                return num;
            }
        }
       [TypeConverter(typeof(ValueNameConverter))]
        public string ValueName
        {
            get;
            set;
        }
        public string MeterID
        {
            get { return this.meterID; }
            set
            {
                // Unchanged values return early so updateInd is not run again.
                if (this.meterID == value) return;
                this.meterID = value;

                this.updateInd();
            }
        }
        [TypeConverter(typeof(ValueServerAddressConverter))]
        [Editor(typeof(ValueServerAddressEditor), typeof(UITypeEditor))]
        public string ValueServerAddress
        {
            get { return this.valueServerAddress; }
            set
            {
                if (this.valueServerAddress == value) return;
                this.valueServerAddress = value;

                // An empty or null address resets the parsed id to a default SolrovanModuleId
                // instead of parsing it.
                if (string.IsNullOrEmpty(this.valueServerAddress))
                    this.ValueServerAddressMID = new SolrovanModuleId();
                else
                    this.ValueServerAddressMID = new SolrovanModuleId(this.valueServerAddress);
            }
        }
        [TypeConverter(typeof(SourceAddressConverter))]
        [Editor(typeof(SourceAddressEditor), typeof(UITypeEditor))]
        public string SourceAddress
        {
            get { return this.sourceAddress; }
            set
            {
                if (this.sourceAddress == value) return;
                this.sourceAddress = value;

                // SourceAddress is also the key into the shared connection dictionary, so changing
                // it after StartAxiaNodeConnection leaves the handler on the old connection, and
                // Clear will then look under the new key.
                if (string.IsNullOrEmpty(this.sourceAddress))
                    this.SourceAddressMID = new SolrovanModuleId();
                else
                    this.SourceAddressMID = new SolrovanModuleId(this.sourceAddress);

                this.updateInd();
            }
        }

        public ESourceType SourceType
        {
            get { return this.sourceType; }
            set
            {
                if (this.sourceType == value) return;
                this.sourceType = value;

                this.updateInd();
            }
        }
        public string SourceName
        {
            get
            {
                if (!this.sourceTypes.ContainsKey(this.SourceType))
                    return null;
                return this.sourceTypes[this.SourceType];
            }
        }

        public bool FromVid
        {
            get;
            set;
        }

        [DefaultValue(25)]
        [Description("Release multiplier\r\n0..1"), Category("Ind")]
        public float ReleaseMlt
        {
            get { return this.releaseMlt; }
            set
            {
                if (this.releaseMlt == value) return;
                this.releaseMlt = value;

                this.updateInd();
            }
        }

        [DefaultValue(3.0f)]
        [Description("Peak hold time, seconds"), Category("Ind")]
        public int PeakHoldTime
        {
            get { return this.peakHoldTime; }
            set
            {
                if (this.peakHoldTime == value) return;
                this.peakHoldTime = value;

                this.updateInd();
            }
        }

        [DefaultValue(13.33f)]
        [Description("Peak fall, dB/sec"), Category("Ind")]
        public float PeakFallDbSec
        {
            get { return this.peakFallDbSec; }
            set
            {
                if (this.peakFallDbSec == value) return;
                this.peakFallDbSec = value;

                this.updateInd();
            }
        }
        [DefaultValue(10f)]
        [Description("Refresh rate, Hz"), Category("Ind")]
        public float RateHz
        {
            get { return this.rateHz; }
            set
            {
                if (this.rateHz == value) return;
                this.rateHz = value;

                this.updateInd();
            }
        }

        [DefaultValue(60f)]
        [Description("Lowest value, dBfs"), Category("Ind")]
        public float LowestDbfs
        {
            get { return this.lowestDbfs; }
            set
            {
                if (this.lowestDbfs == value) return;
                this.lowestDbfs = value;

                this.updateInd();
            }
        }
        #endregion Properties
        #region ISettingItem members
        /// <summary>
        /// Field order here must match the indices read by Parse. FromVid is not written. Numbers
        /// use the current culture, and so does parsing in Parse.
        /// </summary>
        public override string ToString()
        {
            return
            $"{this.MeterID}" +
            $";{this.ValueName}" +
            $";{(int)this.SourceType}" +
            $";{this.SourceAddress}" +
            $";{this.ValueServerAddress}" +
            $";{this.ReleaseMlt}" +       
            $";{this.PeakHoldTime}" +
            $";{this.PeakFallDbSec}" +
            $";{this.RateHz}" +
            $";{this.LowestDbfs}" +
            "";
        }

        /// <summary>
        /// Missing trailing fields are padded with null, so their properties keep their current
        /// values. A numeric field that is present but empty or unreadable becomes 0, because
        /// TryParse leaves v at 0.
        /// </summary>
        public void Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            try
            {
                string[] strArray = value.Split(';');
                if (strArray.Length < 10)
                    Array.Resize<string>(ref strArray, 10);

                // The field is set directly, so the MeterID setter and its updateInd call are
                // skipped for this value; later setters run updateInd only if their own value
                // changes.
                this.meterID = string.IsNullOrEmpty(strArray[0]) ? null : strArray[0];
                this.ValueName = string.IsNullOrEmpty(strArray[1]) ? null : strArray[1];
                // An empty or non-numeric value makes int.Parse throw; the empty catch swallows
                // it, and every field after this one keeps its old value.
                this.SourceType = strArray[2] == null ? ESourceType.AxiaCommutation : (ESourceType)int.Parse(strArray[2]);
                this.SourceAddress = string.IsNullOrEmpty(strArray[3]) ? null : strArray[3];
                this.ValueServerAddress = string.IsNullOrEmpty(strArray[4]) ? null : strArray[4];
                if (strArray[5] != null)
                {
                    float v = 0;
                    float.TryParse(strArray[5], out v);
                    this.ReleaseMlt = v;
                }
                if (strArray[6] != null)
                {
                    int v = 0;
                    int.TryParse(strArray[6], out v);
                    this.PeakHoldTime = v;
                }
                if (strArray[7] != null)
                {
                    float v = 0;
                    float.TryParse(strArray[7], out v);
                    this.PeakFallDbSec = v;
                }
                if (strArray[8] != null)
                {
                    float v = 0;
                    float.TryParse(strArray[8], out v);
                    this.RateHz = v;
                }
                if (strArray[9] != null)
                {
                    float v = 0;
                    float.TryParse(strArray[9], out v);
                    this.LowestDbfs = v;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies only the settable configuration through the setters; Meter state, IndControl,
        /// UpdateMtr handlers, source subscriptions and FromVid are not carried over.
        /// </summary>
        public ISettingItem Clone()
        {
            return new SettingItem()
            {
                MeterID = this.MeterID,
                ValueName = this.ValueName,
                SourceType = this.SourceType,
                SourceAddress = this.SourceAddress,
                ValueServerAddress = this.ValueServerAddress,
                ReleaseMlt = this.ReleaseMlt,
                PeakFallDbSec = this.PeakFallDbSec,
                PeakHoldTime = this.PeakHoldTime,
                RateHz = this.RateHz,
                LowestDbfs = this.LowestDbfs
            };
        }
        #endregion ISettingItem members
    }

    /// <summary>
    /// Runs a background thread that sweeps a test level down and up and raises Metr with it, for
    /// feeding indicators without a real source. Start and Stop share the thread and its stop
    /// event.
    /// </summary>
    public class SinusSignalGen : IDisposable
    {
        private Thread _ThrDo;                 // Основной поток компонента
        private ManualResetEvent _ThrDoEvent;
        public delegate void MetrDataHandler(int peekL, int peekR, int rmsL, int rmsR);
        public event MetrDataHandler Metr;

        public void Start()
        {
            // A second Start first stops the running thread, so only one worker exists per
            // generator.
            if (this._ThrDoEvent != null)
            {
                this.Stop();
            }
            this._ThrDoEvent = new ManualResetEvent(false);
            // The level starts at 0, falls by 1 each tick to -60, then climbs back to 0 and
            // repeats. That is 120 ticks of 40 ms, about 4.8 seconds per cycle. WaitOne returns
            // true once Stop sets the event, which ends the loop.
            this._ThrDo = new Thread(() =>
            {
                double val = 0;
                int sleepMs = 40;
                int dirf = 1;
                while (!this._ThrDoEvent.WaitOne(sleepMs))
                {
                    if (dirf == 1)
                    {
                        val = val - 1;
                        if (val == -60) dirf = 0;
                    }
                    else
                    {
                        val = val + 1;
                        if (val == 0) dirf = 1;
                    }
                    // The level is scaled to tenths of a dB, giving -600..0, and the same value is
                    // sent for all four channels.
                    int v = (int)val * 10;
                    int peekL = v;
                    int peekR = v;
                    int rmsL = v;
                    int rmsR = v;
                    // Metr is raised on the worker thread, so subscribers such as UpdateMtr
                    // handlers run off the caller's thread.
                    if (Metr != null)
                        Metr(peekL, peekR, rmsL, rmsR);
                }
            });
            this._ThrDo.Start();
        }

        /// <summary>
        /// Выставить признак остановки и дождаться завершения
        /// </summary>
        public void Stop()
        {
            // Returns at once if the generator was never started or the event is already set,
            // which lets repeated Stop or Dispose calls do nothing.
            if (this._ThrDoEvent == null || this._ThrDoEvent.WaitOne(0))
                return;
            this._ThrDoEvent.Set();
            // Waits up to 10 seconds for the loop to see the event before aborting the thread.
            if (!this._ThrDo.Join(10000))
                this._ThrDo.Abort();
            this._ThrDo = null;
            this._ThrDoEvent.Close();
            this._ThrDoEvent = null;
        }

        public void Dispose()
        {
            this.Stop();
        }
    }
}
