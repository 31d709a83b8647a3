/*
 * Holds two data types. PlayerElem describes a playing element and treats two elements as equal
 * when a formatted key of block id, element id, element type, title and artist hashes the same. It
 * can also be reset, copied, searched by user attribute and printed. VideoDevice is a set of
 * get/set properties for a video device's settings. Its only derived values are a composed unique
 * id and a display name read from resources.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    /// <summary>
    /// Describes the element that is playing; equality is based on block id, element id, element
    /// type, title and artist only.
    /// </summary>
    public class PlayerElem : ICloneable
	{
		public long blkId;
		public long elemId;
		public int  elemType;
		public int  blockType;
        public int  posS10;
		public string blkFileName = string.Empty;
		public string artist = string.Empty;
		public string title = string.Empty;
		public double runtime;
		public PlayingElem playingElem;
		/// <summary>
		/// Neither attribute dictionary is part of the equality key or hash, so elements that
		/// differ only in attributes compare equal. Clear empties these dictionaries in place
		/// rather than replacing them.
		/// </summary>
		public Dictionary<string, string> elemUserAttribs = new Dictionary<string, string>();
		public Dictionary<string, string> blockUserAttribs = new Dictionary<string, string>();

		public PlayerElem()
        {
        }

		public static bool operator ==(PlayerElem item1, PlayerElem item2)
		{
			// Checking reference identity first makes two null operands compare equal before the
			// null test below would reject them.
			if (ReferenceEquals(item1, item2))
			{
				return true;
			}
			if (ReferenceEquals(item1, null) || ReferenceEquals(item2, null))
			{
				return false;
			}
			// Compares hash codes of the formatted key, so two different elements whose hashes
			// collide count as equal.
			return (item1.GetHashCode() == item2.GetHashCode());
		}

		public static bool operator !=(PlayerElem item1, PlayerElem item2)
		{
			return !(item1 == item2);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// Throws NullReferenceException when obj is null.
			if (this.GetType() != obj.GetType()) return false;
			return (this == (PlayerElem)obj);
		}

		public override int GetHashCode()
		{
			// The key joins the fields with underscores, e.g. blkId 5, elemId 7, elemType 1, title
			// "A", artist "B" gives "5_7_1_A_B". Both == and Equals rely on this value.
			string str = string.Format("{0}_{1}_{2}_{3}_{4}", blkId, elemId, elemType, title, artist);
			return str.GetHashCode();
		}

		public bool IsEmpty()
		{
			// Ids are not checked: an element with no title, no artist and position 0 counts as
			// empty.
			return string.IsNullOrEmpty(this.title) && string.IsNullOrEmpty(this.artist) && (this.posS10 == 0);
		}

		/// <summary>
		/// After Clear, IsEmpty returns true, because title and artist are empty and posS10 is 0.
		/// The ids are reset as well.
		/// </summary>
		public void Clear()
		{
			elemId = 0;
			elemType = 0;
			blockType = 0;
			posS10 = 0;
			blkFileName = string.Empty;
			artist = string.Empty;
			title = string.Empty;
			runtime = 0;
			playingElem = PlayingElem.None;
			blkId = 0;
			elemUserAttribs.Clear();
			blockUserAttribs.Clear();
		}

		/// <summary>
		/// All keyed fields are copied, so the clone compares equal to its source under == until
		/// one of them changes.
		/// </summary>
		public object Clone()
        {
			// The attribute dictionaries are copied, so changing the clone's attributes leaves the
			// original unchanged.
			return new PlayerElem
			{
				elemId = elemId,
				elemType = elemType,
				blockType = blockType,
				posS10 = posS10,
				blkFileName = blkFileName,
				artist = artist,
				title = title,
				runtime = runtime,
				playingElem = playingElem,
				blkId = blkId,
				elemUserAttribs = new Dictionary<string, string>(elemUserAttribs),
				blockUserAttribs = new Dictionary<string, string>(blockUserAttribs)
			};
		}

		/// <summary>
		/// An empty value matches any element that has the attribute; otherwise the stored value
		/// must match exactly. The flag chooses element or block attributes.
		/// </summary>
		public bool ContainsAttribute(string userAttrib, string value, bool isUserAttrib)
		{
			// With elemUserAttribs {"genre":"pop"}, the results are: ("genre","") is true,
			// ("genre","pop") is true, ("genre","rock") is false and ("mood","") is false. Passing
			// false runs the same checks against blockUserAttribs.
			if (isUserAttrib)
			{
				if (elemUserAttribs.ContainsKey(userAttrib) && string.IsNullOrEmpty(value))
					return true;
				if (elemUserAttribs.ContainsKey(userAttrib) && !string.IsNullOrEmpty(value) && elemUserAttribs[userAttrib] == value)
					return true;
				return false;
			}
			
		    if (blockUserAttribs.ContainsKey(userAttrib) && string.IsNullOrEmpty(value))
				return true;
			if (blockUserAttribs.ContainsKey(userAttrib) && !string.IsNullOrEmpty(value) && blockUserAttribs[userAttrib] == value)
				return true;
			return false;
		}

		/// <summary>
		/// Attribute pairs are appended with no separator between entries, e.g. "{Name:a,
		/// value:1Name:b, value:2}", in dictionary enumeration order. runtime and playingElem are
		/// not printed.
		/// </summary>
		public override string ToString()
		{
			string strElemAttrs = "{";
			foreach (var item in this.elemUserAttribs)
			{
				strElemAttrs += string.Format("Name:{0}, value:{1}", item.Key, item.Value);
			}
			strElemAttrs += "}";

			string strBlockAttrs = "{";
			foreach (var item in this.blockUserAttribs)
			{
				strBlockAttrs += string.Format("Name:{0}, value:{1}", item.Key, item.Value);
			}
			strBlockAttrs += "}";
			return string.Format("BlkId:{0}, ElemId:{1}, elemType:{2}, blockType:{3}, artist:{4}, title:{5}, posS10:{6}, elementAttrs:{7}, blockAttrs:{8}, blkFileName:{9}",
									this.blkId, this.elemId, this.elemType, this.blockType, this.artist, this.title, this.posS10, strElemAttrs, strBlockAttrs, blkFileName);
		}
	}

    /// <summary>
    /// Stores a device's settings in private fields behind plain properties. Only UniqId and
    /// DeviceTypeName compute anything.
    /// </summary>
    public class VideoDevice : ICustomItem
    {
        private string id;
        private string name;

        private string scheduleId;
        private string scheduleName;

        private VideoDeviceType deviceType;
        private CameraProtocolType protocolType;
        private CameraConnectionType connectionType;
        private string ipAddress;
        private string port;
        private string login;
        private string password;

        public VideoDevice() { }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Appends address and port when they are non-empty, e.g. id "cam1", IpAddress "hostA",
        /// Port "554" gives "cam1_hostA_554". With only a port set, the result is "cam1_554".
        /// </summary>
        public string UniqId
        {
            get 
            { 
                string str = id;
                if (!string.IsNullOrEmpty(ipAddress))
                    str += string.Format("_{0}", ipAddress);
                if (!string.IsNullOrEmpty(port))
                    str += string.Format("_{0}", port);
                return str;
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ScheduleId
        {
            get { return scheduleId; }
            set { scheduleId = value; }
        }

        public string ScheduleName
        {
            get { return scheduleName; }
            set { scheduleName = value; }
        }

        public VideoDeviceType DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        public CameraProtocolType ProtocolType
        {
            get { return protocolType; }
            set { protocolType = value; }
        }

        public CameraConnectionType ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        public string Login
        {
            get { return login; }
            set { login = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Any device type other than Camera, Player or CameraControl falls through to the
        /// external-source name.
        /// </summary>
        public string DeviceTypeName
        {
            get 
            {
                if (this.DeviceType == VideoDeviceType.Camera)
                    return Properties.Resources.Str_CameraName;
                else if (this.DeviceType == VideoDeviceType.Player)
                    return Properties.Resources.Str_PlayerName;
                else if (this.DeviceType == VideoDeviceType.CameraControl)
                    return Properties.Resources.Str_CameraControl;
                else
                    return Properties.Resources.Str_ExternalSource;
            }
        }
    }
}
