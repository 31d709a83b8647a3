/*
 * Defines the data objects shared with the camera driver. EngineValue keeps an integer and its
 * bounds, and ChangeValue moves it one step at a time, clamped to those bounds. ICamera is an
 * abstract contract whose == and != compare cameras field by field. Camera stores each of
 * ICamera's members in a backing field. GroupPreset collects other device presets into one
 * IDevicePreset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    #region types

    #region EngineValue

    /// <summary>
    /// Value, Min, Max and the step size are all data members, so a serialized copy carries the
    /// bounds and step along with the value.
    /// </summary>
    [DataContract(Namespace = "vendor.example/camera_driver_v1")]
    public class EngineValue
    {
        /// <summary>
        /// Each of value, min and max is wrapped in a SafeObject&lt;int&gt; and is read and written
        /// only through its Item.
        /// </summary>
        [DataMember]
        private SafeObject<int> value = new SafeObject<int>(0);
        [DataMember]
        private SafeObject<int> min = new SafeObject<int>(0);
        [DataMember]
        private SafeObject<int> max = new SafeObject<int>(0);

        /// <summary>
        /// The step starts at 1. With a step of 0, ChangeValue never moves the value.
        /// </summary>
        [DataMember]
        private int incrementValue = 1;

        /// <summary>
        /// The bounds are not checked. A value outside min and max is kept until ChangeValue pulls
        /// it back in.
        /// </summary>
        public EngineValue(int min, int max, int value)
        {
            this.min.Item = min;
            this.max.Item = max;
            this.value.Item = value;
        }

        public int Min
        {
            get { return min.Item; }
        }

        public int Max
        {
            get { return max.Item; }
        }

        public int Value
        {
            get { return this.value.Item; }
            // Like the constructor, this setter does not check the bounds; only ChangeValue
            // clamps.
            set { this.value.Item = value; }
        }

        public int IncrementValue
        {
            get { return incrementValue; }
            set { incrementValue = value; }
        }

        public void ChangeValue(ValueChangeType changeType)
        {
            switch (changeType)
            {
                case ValueChangeType.Increment:
                    // Steps up by IncrementValue but never past max. For example, with max 10 and
                    // a step of 3, 9 becomes 10. A value already at or above max is left as it is.
                    if (value.Item < max.Item)
                    {
                        int newVal = value.Item + incrementValue;
                        value.Item = (newVal < max.Item) ? newVal : max.Item;
                    }
                    break;

                case ValueChangeType.Decrement:
                    // Steps down by IncrementValue but never below min. For example, with min 0
                    // and a step of 3, 2 becomes 0.
                    if (value.Item > min.Item)
                    {
                        // This line runs only when the value is above min. A value at or below
                        // min, for example one set out of range through Value, is left unchanged.
                        int newVal = value.Item - incrementValue;
                        value.Item = (newVal > min.Item) ? newVal : min.Item;
                    }
                    break;

                // Any other change type leaves the value as it is.
                default: break;
            }
        }
    }

    #endregion
    #region CmdResult

    /// <summary>
    /// Pairs a device command with the result it produced. Unlike the other types here, it has no
    /// data contract attribute, and both parts can be replaced after construction.
    /// </summary>
    public class CmdResult
    {
        public CmdResult(DeviceCommand devCmd,
                            DeviceCommandResult cmdResult)
        {
            this.DeviceCommand = devCmd;
            this.DeviceCommandResult = cmdResult;
        }

        public DeviceCommand DeviceCommand
        {
            get;
            set;
        }

        public DeviceCommandResult DeviceCommandResult
        {
            get;
            set;
        }

    }

    #endregion

    #endregion

    // Camera is a known type here as on the service contract: Mono's WCF does not apply a
    // contract's ServiceKnownType to its operations.
    [DataContractAttribute(Namespace = "vendor.example/camera_driver")]
    [KnownType(typeof(Camera))]
    public abstract class ICamera
    {
        [DataMemberAttribute]
        public virtual string Id
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public virtual string Name
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public virtual string DriverId
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public virtual CameraProtocolType CameraType
        {
            get;
            set;
        }

        #region Oper

        /// <summary>
        /// Two cameras are equal when id, name, driver id and type all match, not by reference. Two
        /// nulls are equal.
        /// </summary>
        public static bool operator == (ICamera cam1, ICamera cam2)
        {
            if (ReferenceEquals(cam1, null)) { return ReferenceEquals(cam2, null); }
            if (ReferenceEquals(cam2, null)) { return false; }

            // String == compares ordinally and is case-sensitive, and two null ids count as equal.
            // For example, cameras with ids "Cam1" and "cam1" are not equal.
            return (cam1.Id == cam2.Id &&
                    cam1.Name == cam2.Name &&
                    cam1.DriverId == cam2.DriverId && 
                    cam1.CameraType == cam2.CameraType);
        }

        public static bool operator != (ICamera cam1, ICamera cam2)
        {
            // Defined as the exact negation of ==, so the two operators agree in every case,
            // including the null cases.
            return !(cam1==cam2);
        }

        #endregion
    }

    [DataContractAttribute(Namespace = "vendor.example/camera_driver_v1")]
    public class Camera : ICamera
    {
        /// <summary>
        /// The string fields start empty, so a camera built with the parameterless constructor
        /// returns "" rather than null for Id, Name and DriverId. CameraType starts at the enum's
        /// default value.
        /// </summary>
        private CameraProtocolType cameraType;
        private string id = string.Empty;
        private string name = string.Empty;
        private string driverId = string.Empty;

        public Camera()
        {
        }

        /// <summary>
        /// Only the id and name are set here. DriverId stays empty and CameraType keeps its default
        /// until they are assigned.
        /// </summary>
        public Camera(string camId, string camName)
        {
            this.id = camId;
            this.name = camName;
        }

        #region Члены ICamera

        [DataMemberAttribute]
        public override string Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }


        [DataMemberAttribute]
        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [DataMemberAttribute]
        public override string DriverId
        {
            get
            {
                return driverId;
            }
            set
            {
                driverId = value;
            }
        }

        [DataMemberAttribute]
        public override CameraProtocolType CameraType
        {
            get
            {
                return cameraType;
            }

            set
            {
                cameraType = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// A named entry with an Order value. Nothing in this type sorts entries by Order.
    /// </summary>
    [DataContractAttribute(Namespace = "vendor.example/group_preset_item")]
    public class GroupPresetItem
    {
        [DataMemberAttribute]
        public int Order
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public string Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A preset made of other presets. The constructor creates an empty list, so DevicePresets is
    /// not null unless a caller assigns null to it.
    /// </summary>
    public class GroupPreset : IDevicePreset
    {
        public GroupPreset()
        {
            DevicePresets = new List<IDevicePreset>();
        }

        public List<IDevicePreset> DevicePresets
        {
            get; set;
        }
    }
}
