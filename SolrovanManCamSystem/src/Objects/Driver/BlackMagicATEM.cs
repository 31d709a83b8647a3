/*
 * Drives a video switcher through the BMDSwitcherAPI COM interfaces. It connects by IP, lists
 * inputs, switches program or preview on the first mix effect block, and raises events when the
 * program input changes or the device drops. The constructor creates the discovery object and the
 * private monitor objects and wires their events once. A successful Connect then registers those
 * monitors as SDK callbacks in SwitcherConnected. The monitors turn SDK property-change callbacks
 * into SwitcherEventHandler events handled here, and OnSwitcherDisconnected unregisters every
 * callback and drops the switcher and block, after which switching does nothing until Connect
 * succeeds again.
 */
using BMDSwitcherAPI;
using Solrovan.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    #region Switcher Monitor

    public class BlackMagicATEM
    {
        /// <summary>
        /// Set true only after a successful Connect; it is false after construction and after a
        /// disconnect.
        /// </summary>
        private bool ConnectedState;
        /// <summary>
        /// Filled from the product name property in SwitcherConnected; null until a connection
        /// succeeds.
        /// </summary>
        private string DeviceName;
        private IBMDSwitcher Switcher;
        private IBMDSwitcherDiscovery SwitcherDiscovery;
        /// <summary>
        /// Only the first mix effect block is held. It is null before connecting, when the switcher
        /// offers no block, and after a disconnect.
        /// </summary>
        public IBMDSwitcherMixEffectBlock MixEffectBlock;
        private SwitcherMonitor SwitcherMon;
        private MixEffectBlockMonitor MixEffectMonitor;
        /// <summary>
        /// One monitor per input, kept so a disconnect can remove every input callback; cleared on
        /// disconnect.
        /// </summary>
        private List<InputMonitor> InputMonitors = new List<InputMonitor>();

        /// <summary>
        /// Raised with the text returned by GetActiveDeviceId, which is the decimal program input
        /// id or "-1".
        /// </summary>
        public event ProgramChangedEventHandler OnProgramChanged;
        public event DeviceDisconnectedEventHandler OnDeviceDisconnected;

        public BlackMagicATEM()
        {
            // The result is not checked. If the calling thread's apartment is already fixed, the
            // call leaves it unchanged (Mono refuses any change on a running thread: it throws).
            try
            {
                System.Threading.Thread.CurrentThread.TrySetApartmentState(System.Threading.ApartmentState.MTA);
            }
            catch (System.Threading.ThreadStateException)
            {
            }

            SwitcherDiscovery = new CBMDSwitcherDiscoveryClass();
            // The monitors are created once per instance and reused across reconnects, so their
            // events are wired below only once.
            SwitcherMon = new SwitcherMonitor();
            MixEffectMonitor = new MixEffectBlockMonitor();

            if (SwitcherDiscovery == null)
            {
                DebugLog.DoDbgLog("BlackMagicATEM Driver", "CBMDSwitcherDiscovery", "Could not create Switcher Discovery Instance. ATEM Switcher Software may not be installed.", EVT_LOG_TYPE.DL_TEXT);
            }

            // Handlers are attached before SwitcherConnected registers the monitors with the SDK,
            // so callbacks have somewhere to go from their first delivery.
            SwitcherMon.SwitcherDisconnected += new SwitcherEventHandler(OnSwitcherDisconnected);
            MixEffectMonitor.InTransitionChanged += new SwitcherEventHandler(OnInTransitionChanged);
            MixEffectMonitor.PreviewInputChanged += new SwitcherEventHandler(OnPreviewInputChanged);
            MixEffectMonitor.ProgramInputChanged += new SwitcherEventHandler(OnProgramInputChanged);
            MixEffectMonitor.TransitionFramesRemainingChanged += new SwitcherEventHandler(OnTransitionFramesRemainingChanged);
            MixEffectMonitor.TransitionPositionChanged += new SwitcherEventHandler(OnTransitionPositionChanged);
            ConnectedState = false;
        }

        /// <summary>
        /// ConnectTo signals failure by throwing COMException. The switch reads whatever failure
        /// code the out parameter holds at that point, and any code other than the two known ones,
        /// including the default value, logs a generic message. A failed attempt returns false and
        /// leaves ConnectedState unchanged.
        /// </summary>
        public bool Connect(string ipAddr)
        {
            _BMDSwitcherConnectToFailure cConnectResult = default(_BMDSwitcherConnectToFailure);

            try
            {
                SwitcherDiscovery.ConnectTo(ipAddr, out Switcher, out cConnectResult);
            }
            catch (COMException)
            {
                switch (cConnectResult)
                {
                    case _BMDSwitcherConnectToFailure.bmdSwitcherConnectToFailureIncompatibleFirmware:
                        DebugLog.DoDbgLog("BlackMagicATEM Driver", "Connect", "Switcher has incompatible firmware", EVT_LOG_TYPE.DL_TEXT);
                        break;
                    case _BMDSwitcherConnectToFailure.bmdSwitcherConnectToFailureNoResponse:
                        DebugLog.DoDbgLog("BlackMagicATEM Driver", "Connect", "No response from Switcher", EVT_LOG_TYPE.DL_TEXT);
                        break;
                    default:
                        DebugLog.DoDbgLog("BlackMagicATEM Driver", "Connect", "Connection failed for unknown reason", EVT_LOG_TYPE.DL_TEXT);
                        break;
                }

                return false;
            }

            // SwitcherConnected can return early when no mix effect block is found, and Connect
            // still returns true with ConnectedState set; SwitchDevice then does nothing because
            // MixEffectBlock is null.
            SwitcherConnected();
            ConnectedState = true;
            return true;
        }

        public bool IsConnected()
        {
            return this.ConnectedState;
        }

        #region Event handler

        /// <summary>
        /// Runs after each successful connection. It reads the product name, registers the switcher
        /// monitor, attaches an InputMonitor to every input, then registers the block monitor on
        /// the first mix effect block.
        /// </summary>
        private void SwitcherConnected()
        {
            Switcher.GetString(_BMDSwitcherPropertyId.bmdSwitcherPropertyIdProductName, ref DeviceName);

            // Register for switcher change notifications
            Switcher.AddCallback(SwitcherMon);

            // Get all inputs (sources)
            IBMDSwitcherInputIterator mInputIter;
            IBMDSwitcherInput mInput;
            InputMonitor mInputMon;
            // CreateIterator returns false only when the switcher interface has no matching
            // CreateIterator method; inputs are then left unmonitored.
            if (SwitcherAPIHelper.CreateIterator(Switcher, out mInputIter))
            {
                mInputIter.Next(out mInput);
                // Next yields null after the last input, which ends the loop; a switcher with no
                // inputs leaves InputMonitors empty.
                while (mInput != null)
                {
                    mInputMon = new InputMonitor(mInput);
                    mInput.AddCallback(mInputMon);
                    mInputMon.LongNameChanged += new SwitcherEventHandler(OnInputLongNameChanged);

                    InputMonitors.Add(mInputMon);
                    mInputIter.Next(out mInput);
                }
            }

            // Get the first mix effect block
            MixEffectBlock = null;
            IBMDSwitcherMixEffectBlockIterator mixEffectBlockIterator;
            // The bool result is not used here; when no matching method exists the out value is
            // null, which the check below catches.
            SwitcherAPIHelper.CreateIterator(Switcher, out mixEffectBlockIterator);
            if (mixEffectBlockIterator != null)
            {
                // Only the first block is taken, so any further blocks are never monitored or
                // switched.
                mixEffectBlockIterator.Next(out MixEffectBlock);
            }

            if (MixEffectBlock == null)
            {
                DebugLog.DoDbgLog("BlackMagicATEM Driver", "SwitcherConnected", "Unexpected: Could not get first mix effect block", EVT_LOG_TYPE.DL_TEXT);
                return;
            }

            // Listen for when program input changes
            MixEffectBlock.AddCallback(MixEffectMonitor);

            // Get current program input id on mix effect block
            Int64 progInputId;
            MixEffectBlock.GetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdProgramInput, out progInputId);
        }

        public string GetDeviceName()
        {
            return this.DeviceName;
        }

        /// <summary>
        /// deviceId must be the decimal input id as GetDevicesList produces it, for example "2000"
        /// becomes 2000. Text that is not a valid Int64 is logged and ignored, while a null id
        /// converts to 0 without an exception. SwitchType values other than Program and Preview are
        /// ignored.
        /// </summary>
        public void SwitchDevice(string deviceId, SwitchType switchType)
        {
            Int64 activeDeviceId = -1;
            try
            {
                activeDeviceId = Convert.ToInt64(deviceId);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("BlackMagicATEM Driver", "SwitchDevice", ex.Message, EVT_LOG_TYPE.DL_TEXT);
                return;
            }

            if (MixEffectBlock != null)
            {
                switch (switchType)
                {
                    case SwitchType.Program:
                        MixEffectBlock.SetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdProgramInput, activeDeviceId);
                        break;
                    case SwitchType.Preview:
                        MixEffectBlock.SetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdPreviewInput, activeDeviceId);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns each input as a PhysDevice whose Id is the input id in decimal and whose Name is
        /// its long name. The list is empty when not connected or when no iterator can be created.
        /// </summary>
        public List<PhysDevice> GetDevicesList()
        {
            List<PhysDevice> devList = new List<PhysDevice>();

            IBMDSwitcherInputIterator mInputIter;
            IBMDSwitcherInput mInput;

            if (Switcher == null || !SwitcherAPIHelper.CreateIterator(Switcher, out mInputIter))
            {
                return devList;
            }

            mInputIter.Next(out mInput);
            string name = null;
            while (mInput != null)
            {
                Int64 inputId;
                mInput.GetInputId(out inputId);
                mInput.GetString(_BMDSwitcherInputPropertyId.bmdSwitcherInputPropertyIdLongName, ref name);

                PhysDevice item = new PhysDevice();
                item.Id = inputId.ToString();
                item.Name = name;
                devList.Add(item);

                mInputIter.Next(out mInput);
            }

            return devList;
        }

        /// <summary>
        /// Reads the program input on each call rather than caching it. Any failure, including a
        /// null MixEffectBlock after a disconnect, is swallowed and yields "-1".
        /// </summary>
        public string GetActiveDeviceId()
        {
            Int64 id = -1;
            try
            {
                MixEffectBlock.GetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdProgramInput, out id);
            }
            catch (Exception ex)
            { 
            }

            return id.ToString();
        }

        /// <summary>
        /// Reached from the SDK's Disconnected callback through SwitcherMonitor. It undoes
        /// SwitcherConnected in turn: input callbacks, then the block callback, then the switcher
        /// callback. It nulls the references so SwitchDevice and GetDevicesList do nothing, and
        /// raises OnDeviceDisconnected last.
        /// </summary>
        private void OnSwitcherDisconnected(object sender, object args)
        {
            this.ConnectedState = false;

            foreach (InputMonitor mInputMon in InputMonitors)
            {
                // A newly built delegate still removes the one added earlier, because delegates
                // compare equal by target and method.
                mInputMon.LongNameChanged -= new SwitcherEventHandler(OnInputLongNameChanged);
                mInputMon.Input.RemoveCallback((IBMDSwitcherInputCallback)mInputMon);
            }
            InputMonitors.Clear();

            if (MixEffectBlock != null)
            {
                MixEffectBlock.RemoveCallback(this.MixEffectMonitor);
                MixEffectBlock = null;
            }

            if (Switcher != null)
            {
                Switcher.RemoveCallback(this.SwitcherMon);
                Switcher = null;
            }

            if (this.OnDeviceDisconnected != null)
            {
                this.OnDeviceDisconnected();
            }
        }

        // Handling changes to the input
        private void OnInputLongNameChanged(object sender, object args)
        {
        }

        private void OnTransitionPositionChanged(object sender, object args)
        {
            try
            {
                double transitionPostion;
                MixEffectBlock.GetFloat(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdTransitionPosition, out transitionPostion);
            }
            catch (Exception ex)
            {
            }
        }

        private void OnTransitionFramesRemainingChanged(object sender, object args)
        {
            try
            {
                Int64 transitionFramesRemaining;
                MixEffectBlock.GetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdTransitionFramesRemaining, out transitionFramesRemaining);
            }
            catch (Exception ex)
            { 
            }
        }

        private void OnInTransitionChanged(object sender, object args)
        {
            try
            {
                int inTransition;
                MixEffectBlock.GetFlag(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdInTransition, out inTransition);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The args from MixEffectBlockMonitor are always null, so the new program input is read
        /// back from the block before OnProgramChanged is raised.
        /// </summary>
        private void OnProgramInputChanged(object sender, object args)
        {
            string activeId = GetActiveDeviceId();
            if (OnProgramChanged != null)
            {
                OnProgramChanged(activeId);
            }
        }

        private void OnPreviewInputChanged(object sender, object args)
        {
            try
            {
                Int64 previewInputId;
                MixEffectBlock.GetInt(_BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdPreviewInput, out previewInputId);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Sub-classes

        /// <summary>
        /// Forwards only the Disconnected callback; switcher property changes are ignored.
        /// </summary>
        private class SwitcherMonitor : IBMDSwitcherCallback
        {
            public event SwitcherEventHandler SwitcherDisconnected;

            public SwitcherMonitor() : base()
            {
            }

            #region IBMDSwitcherCallback Members

            void IBMDSwitcherCallback.PropertyChanged(_BMDSwitcherPropertyId propId)
            {
            }

            void IBMDSwitcherCallback.Disconnected()
            {
                if (SwitcherDisconnected != null)
                    SwitcherDisconnected(this, null);
            }

            #endregion
        }

        /// <summary>
        /// Turns each of five block property ids into its own event, with itself as sender and null
        /// args; other property ids are dropped.
        /// </summary>
        private class MixEffectBlockMonitor : IBMDSwitcherMixEffectBlockCallback
        {
            public event SwitcherEventHandler ProgramInputChanged;
            public event SwitcherEventHandler PreviewInputChanged;
            public event SwitcherEventHandler TransitionFramesRemainingChanged;
            public event SwitcherEventHandler TransitionPositionChanged;
            public event SwitcherEventHandler InTransitionChanged;

            public MixEffectBlockMonitor()
            {
            }
            #region IBMDSwitcherMixEffectBlockCallback Members

            void IBMDSwitcherMixEffectBlockCallback.PropertyChanged(_BMDSwitcherMixEffectBlockPropertyId propId)
            {
                switch (propId)
                {
                    case _BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdProgramInput:
                        if (ProgramInputChanged != null)
                            ProgramInputChanged(this, null);
                        break;
                    case _BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdPreviewInput:
                        if (PreviewInputChanged != null)
                            PreviewInputChanged(this, null);
                        break;
                    case _BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdTransitionFramesRemaining:
                        if (TransitionFramesRemainingChanged != null)
                            TransitionFramesRemainingChanged(this, null);
                        break;
                    case _BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdTransitionPosition:
                        if (TransitionPositionChanged != null)
                            TransitionPositionChanged(this, null);
                        break;
                    case _BMDSwitcherMixEffectBlockPropertyId.bmdSwitcherMixEffectBlockPropertyIdInTransition:
                        if (InTransitionChanged != null)
                            InTransitionChanged(this, null);
                        break;
                }
            }

            #endregion
        }

        private class SwitcherAPIHelper
        {
            /// <summary>
            /// Calls CreateIterator(ref Guid, out IntPtr) on interface A through reflection, so one
            /// helper serves both the input and the mix effect block iterators. B's interface GUID
            /// names the iterator wanted. Invoke writes the out pointer back into args[1], which is
            /// wrapped as a COM object and cast to B. An error inside the call surfaces as
            /// TargetInvocationException.
            /// </summary>
            public static bool CreateIterator<A, B>(A baseClass, out B output)
            {
                Guid refIidIterator = typeof(B).GUID;
                System.Reflection.MethodInfo method = typeof(A).GetMethod("CreateIterator", new Type[] { typeof(Guid).MakeByRefType(), typeof(IntPtr).MakeByRefType() });

                if (method == null)
                {
                    output = default(B);
                    return false;
                }

                object[] args = new object[] { refIidIterator, null };
                method.Invoke(baseClass, args);
                output = (B)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown((IntPtr)args[1]);
                return true;
            }
        }

        /// <summary>
        /// Keeps its input so OnSwitcherDisconnected can unregister this monitor from that same
        /// input; only long-name changes are forwarded.
        /// </summary>
        private class InputMonitor : IBMDSwitcherInputCallback
        {
            public event SwitcherEventHandler LongNameChanged;

            private IBMDSwitcherInput input;

            public InputMonitor(IBMDSwitcherInput input)
            {
                this.input = input;
            }

            #region IBMDSwitcherInputCallback Members

            public IBMDSwitcherInput Input
            {
                get { return this.input; }
            }

            void IBMDSwitcherInputCallback.PropertyChanged(_BMDSwitcherInputPropertyId propId)
            {
                switch (propId)
                {
                    case _BMDSwitcherInputPropertyId.bmdSwitcherInputPropertyIdLongName:
                        if (LongNameChanged != null)
                            LongNameChanged(this, null);
                        break;
                }
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
