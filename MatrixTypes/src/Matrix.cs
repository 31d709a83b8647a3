/*
 * Holds an audio matrix configuration as a tree of objects: a Matrix owns a list of pins, each pin
 * owns its mix and channel entries, and each mix points to a pin as its input. Matrix.Load fills
 * the tree from a value container, reading only "pin" children and, within each pin, "mix" and
 * "chan" children. It then links every mix to the pin of the same list whose Id it holds. After
 * linking, mixes share pin instances, so writing an Id through a mix renames the pin itself.
 * MatrixMixArgs and MatrixStateArgs carry one connection change or one pin state change. Most
 * classes are marked for data-contract serialization that keeps object references.
 */
using Solrovan;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ValueContainerLoader = D3API.Common.ValueContainer.VCLoader;

namespace MatrixTypes
{
    /// <summary>
    /// Serialized with IsReference so that a pin shared by several mixes is written once and comes
    /// back as one shared object; MatrixPin is a known type for the pins list.
    /// </summary>
    [KnownType(typeof(MatrixPin))]
    [DataContract(IsReference = true)]
    public class Matrix : IMatrixEntity, ICloneable
    {
        #region Member Data

        [DataMember]
        private bool status;

        [DataMember]
        private List<MatrixPin> pins = new List<MatrixPin>();

        #endregion

        #region IMatrixEntity interface properties

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        public List<MatrixPin> Items
        {
            get { return pins; }
            set { pins = value; }
        }

        #endregion

        #region IMatrixEntity interface methods

        /// <summary>
        /// Replaces the current pins with the ones in the container, and nodes with any other
        /// container name are skipped. The status is read as a number and any non-zero value means
        /// true, so a stored 2 gives Status true and 0 gives false.
        /// </summary>
        public void Load(IValueContainer container)
        {
            pins.Clear();

            var status = ValueContainerLoader.Load(container, "Status", 0);
            Status = (status != 0);

            foreach (IValueContainer node in container)
            {
                if (node.ContainerName != "pin")
                    continue;

                var pin = new MatrixPin();
                pin.Load(node);
                pins.Add(pin);
            }

            // Linking has to wait until every pin is loaded, because a mix may name a pin that
            // appears later in the container.
            LinkPins();
        }

        #endregion

        #region Public Methods and Operators

        // The method links all the pin's matrix mixers to the appropriate pin.
        private void LinkPins()
        {
            // Each pin searches the whole list, so a mix can be linked to any pin, including the
            // pin that owns it.
            foreach (var pinItem in pins)
            {
                pinItem.TryPinLink(pins);
            }
        }

        #endregion

        #region ICloneable Implementation

        public object Clone()
        {
            var matrix = new Matrix();
            matrix.Status = status;

            // Pins are cloned through their virtual Clone, so a VisibleMatrixPin stays one. Their
            // mixes are shallow copies and LinkPins is not run here, so the clone's mixes refer to
            // the same pin objects as this matrix's mixes, not to the cloned pins.
            foreach (var pin in pins) matrix.Items.Add((MatrixPin)pin.Clone());
          
            return matrix;
        }

        #endregion
    }

    [DataContract]
    public class MatrixStatus : IMatrixStatus
    {
        [DataMember]
        private bool status;

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }
    }

    /// <summary>
    /// A mix entry of a pin: the input pin it refers to, resolved by Id when the matrix links its
    /// pins, and a gain level.
    /// </summary>
    [KnownType(typeof(MatrixPin))]
    [DataContract(IsReference=true)]
    public class MatrixMix : ICloneable
    {
        #region Member Data

        /// <summary>
        /// Starts as a placeholder pin so that Load can store the raw Id in it before linking
        /// replaces it with a pin from the matrix.
        /// </summary>
        [DataMember]
        private MatrixPin inputPin = new MatrixPin();

        [DataMember]
        private double currentGainLevel;

        /// <summary>
        /// Holds the Id of the last pin dropped by setting InputPin to null. It is not a data
        /// member, so data-contract serialization does not carry it.
        /// </summary>
        private string unlinkedPinId;

        #endregion

        #region Properties

        public MatrixPin InputPin
        {
            get { return inputPin; }
            set
            {
                // Example: a mix loaded with AudioCrossId "7" whose link finds no pin with Id "7"
                // gets null here, and "7" is kept so that InputPinId can still report it.
                if (value == null && inputPin != null)
                    unlinkedPinId = inputPin.Id;
                inputPin = value;
            }
        }

        /// <summary>
        /// Reads and writes the Id of whatever InputPin currently refers to. Writing it therefore
        /// renames a shared pin, and writing throws when InputPin is null, which linking leaves when no
        /// pin has a matching Id. Reading then returns the Id held before the pin was unlinked.
        /// </summary>
        public string InputPinId
        {
            get { return inputPin != null ? inputPin.Id : unlinkedPinId; }
            set { inputPin.Id = value; }
        }

        public double CurrentGainLevel
        {
            get { return currentGainLevel; }
            set { currentGainLevel = value; }
        }

        #endregion

        #region Equality operators

        /// <summary>
        /// Two mixes are equal when their input pin Ids and gain levels match. The pin objects
        /// themselves are not compared, so two mixes linked to different pins that share an Id
        /// count as equal.
        /// </summary>
        public static bool operator ==(MatrixMix obj1, MatrixMix obj2)
        {
            if ((object) obj1 != null && (object) obj2 != null)
                return ((obj1.InputPinId == obj2.InputPinId) && (obj1.CurrentGainLevel == obj2.CurrentGainLevel));
            
            return ((object)obj1 == null) && ((object)obj2 == null);
        }

        public static bool operator !=(MatrixMix obj1, MatrixMix obj2)
        {
            return !(obj1 == obj2); 
        }

        /// <summary>
        /// Unlike the operator, this also requires both objects to have the same runtime type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            if (obj == null || GetType() != obj.GetType())
                return false;

            return (this == (MatrixMix)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        
        #region ICloneable Implementation

        /// <summary>
        /// Shallow copy: the new mix shares the same InputPin instance as this one, or keeps its Id
        /// when it is unlinked.
        /// </summary>
        public object Clone()
        {
            return new MatrixMix()
            {
                InputPin = inputPin,
                unlinkedPinId = unlinkedPinId,
                CurrentGainLevel = currentGainLevel
            };
        }

        #endregion
        
        #region IDefaultItemLoadEvent Implementation
        
        /// <summary>
        /// Writes the Id into the current InputPin object, so it expects a fresh mix whose pin is
        /// still the placeholder. On a linked mix it would rename the shared pin, and on an
        /// unlinked mix InputPin is null and the write throws.
        /// </summary>
        public void Load(IValueContainer container)
        {
            inputPin.Id            = System.Convert.ToString(container.GetValue("AudioCrossId"));
            currentGainLevel = System.Convert.ToDouble(container.GetValue("CurrentGainLevel"));
        }
        #endregion
    }

    /// <summary>
    /// A channel entry of a pin holding only a gain level; equality compares that gain alone.
    /// </summary>
    [DataContract]
    public class MatrixChan : ICloneable
    {
        #region Member Data

        [DataMember]
        private double currentGainLevel;

        #endregion

        #region Properties

        public double CurrentGainLevel
        {
            get { return currentGainLevel; }
            set { currentGainLevel = value; }
        }

        #endregion

        #region Equality operators

        public static bool operator ==(MatrixChan obj1, MatrixChan obj2)
        {
            if ((object) obj1 != null && (object)obj2 != null)
                return (obj1.CurrentGainLevel == obj2.CurrentGainLevel);
                        
            return ((object)obj1 == null) && ((object)obj2 == null);
        }

        public static bool operator !=(MatrixChan obj1, MatrixChan obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            if (obj == null || GetType() != obj.GetType())
                return false;

            return (this == (MatrixChan)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region ICloneable Implementation

        public object Clone()
        {
            return new MatrixChan()
            {
                CurrentGainLevel = currentGainLevel
            };
        }
        #endregion

        #region IDefaultItemLoadEvent Implementation

        public void Load(IValueContainer container)
        {
            currentGainLevel = System.Convert.ToDouble(container.GetValue("CurrentGainLevel"));
        }
        #endregion
    }


    /// <summary>
    /// A matrix pin with its settings, its flags and the mix and channel lists loaded under it.
    /// Reference-preserving serialization keeps the mixes' links to shared pins.
    /// </summary>
    [KnownType(typeof(MatrixChan))]
    [KnownType(typeof(MatrixMix))]
    [DataContract(IsReference=true)]
    [KnownType(typeof(InputType))]
    [KnownType(typeof(AudioPinOpState))]
    [KnownType(typeof(PinCaps))]
    [KnownType(typeof(MatrixPinState))]
    public class MatrixPin: ICustomItem, IDefaultItemLoadEvent, ICloneable
    {
        #region Member Data

        [DataMember]
        private string id = string.Empty;

        [DataMember]
        private string userName = string.Empty;

        [DataMember]
        private InputType type = InputType.Undefined;

        [DataMember]
        private int numChannels;

        [DataMember]
        private PinCaps defCapsFlags;

        [DataMember]
        private MatrixPinState stateFlags;

        [DataMember]
        private AudioPinOpState operationState;

        [DataMember]
        private List<MatrixMix> matrixMixItems = new List<MatrixMix>();

        [DataMember]
        private List<MatrixChan> matrixChanItems = new List<MatrixChan>();

        #endregion

        #region Constructors

        public MatrixPin()
        {
        }

        /// <summary>
        /// Copies the settings and clones each mix and channel entry. The cloned mixes still point
        /// to the same input pins, since MatrixMix.Clone is shallow.
        /// </summary>
        public MatrixPin(MatrixPin pin)
        {
            Id = pin.Id;
            // Reads through the getter, so an empty name on the source is stored as its Id. A
            // source with Id "A" and no name gives the copy the name "A", which then no longer
            // follows later changes to the copy's Id.
            UserName = pin.UserName;
            InputType = pin.InputType;
            NumChannels = pin.NumChannels;
            DefCapsFlags = pin.DefCapsFlags;
            StateFlags = pin.StateFlags;
            OperationState = pin.OperationState;

            foreach (var item in pin.MatrixMixItems)
                MatrixMixItems.Add((MatrixMix)item.Clone());

            foreach (var item in pin.MatrixChanItems)
                MatrixChanItems.Add((MatrixChan)item.Clone());
        }
        #endregion

        #region ICustomItem Implementation

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string UserName
        {
            get
            {
                // Falls back to the Id when the stored name is null or empty.
                if (!string.IsNullOrEmpty(userName))
                    return userName;
                return this.id;
            }
            set { userName = value; }
        }
        #endregion

        #region Other Properties

        public InputType InputType
        {
            get { return type; }
            set { type = value; }
        }


        public int NumChannels
        {
            get { return numChannels; }
            set { numChannels = value; }
        }

        public PinCaps DefCapsFlags
        {
            get { return defCapsFlags; }
            set { defCapsFlags = value; }
        }

        public MatrixPinState StateFlags
        {
            get { return stateFlags; }
            set { stateFlags = value; }
        }

        public AudioPinOpState OperationState
        {
            get { return operationState; }
            set { operationState = value; }
        }

        public List<MatrixMix> MatrixMixItems
        {
            get { return matrixMixItems; }
            set { matrixMixItems = value; }
        }

        public List<MatrixChan> MatrixChanItems
        {
            get { return matrixChanItems; }
            set { matrixChanItems = value; }
        }
        #endregion

        #region Extended properties

        public string MatrixMix
        {
            get
            {
                // Looks only at the first mix. It returns that mix's linked pin's display name,
                // the remembered Id when linking found no pin, or an empty string when this pin
                // has no mixes.
                if (matrixMixItems.Count <= 0)
                    return string.Empty;
                else
                {
                    if (matrixMixItems[0].InputPin != null)
                        return matrixMixItems[0].InputPin.UserName;
                    else
                        return matrixMixItems[0].InputPinId;
                }
            }
        }

        public string MatrixMixId
        {
            get
            {
                // Same selection as MatrixMix but returns the Id; both branches yield the first
                // mix's InputPinId.
                if (matrixMixItems.Count <= 0)
                    return string.Empty;
                else
                {
                    if (matrixMixItems[0].InputPin != null)
                        return matrixMixItems[0].InputPin.Id;
                    else
                        return matrixMixItems[0].InputPinId;
                }
            }
        }

        public bool IsMatrixMixNormal
        {
            get
            {
                // True for a pin with no mixes or whose first mix is linked; false when linking
                // found no pin for the first mix's Id. Later mixes are not checked.
                if (matrixMixItems.Count == 0)
                    return true;

                var p = matrixMixItems[0].InputPin;
                return (p != null);
            }
        }

        public bool SignalState
        {
            // Each flag test masks one bit: stateFlags 0x41 gives SignalState and PinProtected
            // true and PinDisabled false.
            get { return (stateFlags & MatrixPinState.SignalPresent) == MatrixPinState.SignalPresent; }
        }

        public bool PinProtected
        {
            get { return (stateFlags & MatrixPinState.PinProtected) == MatrixPinState.PinProtected; }
        }

        public bool PinDisabled
        {
            get
            {
                return (stateFlags & MatrixPinState.FlagPinDisabled) == MatrixPinState.FlagPinDisabled;
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Called by Matrix.Load after all pins exist. Each mix gets the first pin whose Id equals
        /// its InputPinId, or null when none matches, and in that case the mix keeps the Id through
        /// its InputPin setter. Running it again relinks each mix by its current Id and can resolve
        /// a mix that was left unlinked.
        /// </summary>
        public void TryPinLink(List<MatrixPin> pins)
        {
            foreach (var mixItem in matrixMixItems)
            {
                mixItem.InputPin = pins.Find(pinItem => mixItem.InputPinId == pinItem.Id);
            }
        }

        #region Equality operators

        /// <summary>
        /// Compares content, not identity, so two separately loaded pins with equal fields and
        /// equal entries are equal.
        /// </summary>
        public static bool operator ==(MatrixPin obj1, MatrixPin obj2)
        {
            if ((object)obj1 != null && (object)obj2 != null)
                return CompareContent(obj1, obj2);

            return ((object)obj1 == null) && ((object)obj2 == null);
        }

        public static bool operator !=(MatrixPin obj1, MatrixPin obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            // Requires the same runtime type, whereas the operator does not: a MatrixPin and a
            // VisibleMatrixPin with the same content are equal by == but not by Equals. Visible
            // itself is never compared.
            if (obj == null || GetType() != obj.GetType())
                return false;

            return (this == (MatrixPin)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Mix and channel lists are compared position by position, so the same entries in another
        /// order make the pins unequal. Mixes are compared by input pin Id and gain, not by the
        /// linked pin objects.
        /// </summary>
        private static bool CompareContent(MatrixPin pin1, MatrixPin pin2)
        {
            if (pin1.Id != pin2.Id)
                return false;

            if (pin1.UserName != pin2.UserName ||
                pin1.InputType != pin2.InputType ||
                pin1.NumChannels != pin2.NumChannels ||
                pin1.DefCapsFlags != pin2.DefCapsFlags ||
                pin1.StateFlags != pin2.StateFlags ||
                pin1.OperationState != pin2.OperationState)
            {
                return false;
            }
            
            if (pin1.MatrixMixItems.Count != pin2.MatrixMixItems.Count)
                return false;

            for (int i = 0; i < pin1.MatrixMixItems.Count; i++)
            {
                if (pin1.MatrixMixItems[i] != pin2.MatrixMixItems[i])
                    return false;
            }

            if (pin1.MatrixChanItems.Count != pin2.MatrixChanItems.Count)
                return false;

            for (int i = 0; i < pin1.MatrixChanItems.Count; i++)
            {
                if (pin1.MatrixChanItems[i] != pin2.MatrixChanItems[i])
                    return false;
            }

            return true;
        }
        #endregion 
        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// Virtual so that cloning through a MatrixPin reference keeps the subclass.
        /// </summary>
        public virtual object Clone()
        {
            return new MatrixPin(this);
        }
        #endregion

        #region IDefaultItemLoadEvent Implementation

        /// <summary>
        /// Enum fields are read as integers and cast without checking, so a stored number outside
        /// an enum is kept as it is. Mix and channel entries are appended, not replaced, so the pin
        /// should be fresh, as it is in Matrix.Load. Each mix holds only its raw Id until the
        /// matrix links the pins.
        /// </summary>
        public void Load(IValueContainer container)
        {
            id                  = System.Convert.ToString(container.GetValue("Id"));
            userName            = System.Convert.ToString(container.GetValue("UserName"));

            type                = (InputType)System.Convert.ToInt32(container.GetValue("Type"));
            numChannels         = System.Convert.ToInt32(container.GetValue("NumChannels"));
            defCapsFlags        = (PinCaps)System.Convert.ToInt32(container.GetValue("DefCapsFlags"));
            stateFlags          = (MatrixPinState)System.Convert.ToInt32(container.GetValue("StateFlags"));
            operationState      = (AudioPinOpState)System.Convert.ToInt32(container.GetValue("OperationState"));

            // Child nodes named neither "mix" nor "chan" are ignored.
            foreach (IValueContainer node in container)
            {
                if (node.ContainerName == "mix")
                {
                    var matrixMix = new MatrixMix();
                    matrixMix.Load(node);
                    matrixMixItems.Add(matrixMix);
                }
                if (node.ContainerName == "chan")
                {
                    var matrixMixChan = new MatrixChan();
                    matrixMixChan.Load(node);
                    matrixChanItems.Add(matrixMixChan);
                }

            }
        }
        #endregion

    }

    /// <summary>
    /// A pin built only from an Id and a name. Every other field keeps its default, such as
    /// InputType.Undefined, zero flags and empty mix and channel lists.
    /// </summary>
    public class FakeMatrixPin : MatrixPin
    {
        #region Constructor

        public FakeMatrixPin(string id, string name)
        {
            Id = id;
            UserName = name;
        }
        #endregion

    }

    /// <summary>
    /// A pin with an added Visible flag, which is serialized but takes no part in pin equality.
    /// </summary>
    [DataContract(IsReference=true)]
    public class VisibleMatrixPin : MatrixPin
    {
        #region Member Data

        [DataMember]
        private bool pinVisible;

        #endregion

        #region Constructor

        public VisibleMatrixPin()
        {
        }

        /// <summary>
        /// Copies the base pin only: Visible stays false here, and Clone sets it afterwards.
        /// </summary>
        public VisibleMatrixPin(MatrixPin pin)
            : base(pin)
        {
        }

        #endregion

        #region Properties

        public bool Visible
        {
            get { return pinVisible; }
            set { pinVisible = value; }
        }

        #endregion

        public override object Clone()
        {
            var pin = new VisibleMatrixPin(this);
            pin.Visible = pinVisible;


            return pin;
        }
    }

    /// <summary>
    /// Describes one connection change between an input pin and an output pin, with SetConn as the
    /// default action.
    /// </summary>
    [KnownType(typeof(MixAction))]
    [KnownType(typeof(MatrixPin))]
    [DataContract(IsReference = true)]
    public class MatrixMixArgs : ICloneable
    {
        #region Member Data

        [DataMember]
        private MatrixPin inputPin = new MatrixPin();

        [DataMember]
        private MatrixPin outputPin = new MatrixPin();

        [DataMember]
        private MixAction action = MixAction.SetConn;

        [DataMember]
        private double currentGainLevel;

        #endregion

        #region Properties

        /// <summary>
        /// Both Id setters write into the pin objects held here. When those objects are shared, as
        /// after Clone, the change shows through every holder.
        /// </summary>
        public string InputPinId
        {
            get { return inputPin.Id; }
            set { inputPin.Id = value; }
        }

        public string OutputPinId
        {
            get { return outputPin.Id; }
            set { outputPin.Id = value; }
        }

        public MatrixPin InputPin
        {
            get { return inputPin; }
            set { inputPin = value; }
        }

        public MatrixPin OutputPin
        {
            get { return outputPin; }
            set { outputPin = value; }
        }

        public MixAction Action
        {
            get { return action; }
            set { action = value; }
        }

        public double CurrentGainLevel
        {
            get { return currentGainLevel; }
            set { currentGainLevel = value; }
        }

        #endregion

        #region Public methods and operators

        /// <summary>
        /// Tells whether the given Id is this change's input pin (for Input) or its output pin (for
        /// Output). InputType.Undefined and a null pin both give false.
        /// </summary>
        public bool ContainsPin(string pinId, InputType type)
        {
            switch (type)
            {
                case InputType.Input:
                    if (inputPin == null)
                        return false;

                    return (InputPin.Id == pinId);
                case InputType.Output:
                    if (outputPin == null)
                        return false;

                    return (outputPin.Id == pinId);
            }

            return false;
        }
        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// Shallow: the clone shares both pin objects with this instance.
        /// </summary>
        public object Clone()
        {
            return new MatrixMixArgs()
            {
                InputPin = this.inputPin,
                OutputPin = this.outputPin,
                Action = this.action,
                CurrentGainLevel = this.currentGainLevel
            };
        }
        #endregion
    }

    /// <summary>
    /// Carries one pin together with a set of action bits and five numeric levels and times.
    /// </summary>
    [KnownType(typeof(MatrixPin))]
    [DataContract(IsReference=true)]
    public class MatrixStateArgs : ICloneable
    {
        #region Member Data

        [DataMember]
        private MatrixPin pin = new MatrixPin();
        
        [DataMember]
        private StateActionBits actionBits;

        [DataMember]
        private double gainLevel;

        [DataMember]
        private double audioThreshold;

        [DataMember]
        private double audioOffTime;

        [DataMember]
        private double clipThreshold;

        [DataMember]
        private double clipOffTime;

        #endregion

        #region Constructors

        public MatrixStateArgs()
        {
        }

        /// <summary>
        /// Unlike MatrixMixArgs, this deep-copies the pin through its Clone, so changes to the
        /// copy's pin do not reach the source. The source must hold a non-null pin.
        /// </summary>
        public MatrixStateArgs(MatrixStateArgs args)
        {
            pin            = (MatrixPin)args.MatrixPin.Clone();
            actionBits     = args.ActionBits;
            gainLevel      = args.GainLevel;
            audioThreshold = args.AudioThreshold;
            audioOffTime   = args.AudioOffTime;
            clipThreshold  = args.ClipThreshold;
            clipOffTime    = args.ClipOffTime;
        }

        #endregion

        #region Properties

        public MatrixPin MatrixPin
        {
            get { return pin; }
            set { pin = value; }
        }

        public double GainLevel
        {
            get { return gainLevel; }
            set { gainLevel = value; }
        }

        public StateActionBits ActionBits
        {
            get { return actionBits; }
            set { actionBits = value; }
        }

        public double AudioThreshold
        {
            get { return audioThreshold; }
            set { audioThreshold = value; }
        }

        public double AudioOffTime
        {
            get { return audioOffTime; }
            set { audioOffTime = value; }
        }

        public double ClipThreshold
        {
            get { return clipThreshold; }
            set { clipThreshold = value; }
        }

        public double ClipOffTime
        {
            get { return clipOffTime; }
            set { clipOffTime = value; }
        }
        #endregion

        #region ICloneable Implementation

        public object Clone()
        {
            return new MatrixStateArgs(this);
        }
        #endregion
    }

    /// <summary>
    /// Implemented by Matrix, whose Load fills Items from a value container.
    /// </summary>
    public interface IMatrixEntity : IMatrixStatus
    {
        List<MatrixPin> Items { get; set; }

        void Load(IValueContainer container);

    }

    public interface IMatrixStatus
    {
        bool Status { get; set; }
    }
}
