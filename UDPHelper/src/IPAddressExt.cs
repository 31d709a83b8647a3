using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UDPHelper
{
    /// <summary>
    /// Factory and query helpers for IPAddress; the subnet helpers work byte by byte, so both
    /// operands must be of the same address family.
    /// </summary>
    public static class IPAddressExt
    {
        #region Creation

        /// <summary>
        /// Returns null rather than throwing for null, empty or unparsable input, so callers must
        /// null-check.
        /// </summary>
        public static IPAddress Create(string address_str)
        {
            if (string.IsNullOrEmpty(address_str))
            {
                return null;
            }
            IPAddress ip_address;
            return IPAddress.TryParse(address_str, out ip_address)
                ? ip_address 
                : null;
        }

        #endregion

        #region Methods on IPAddress

        /// <summary>
        /// Get subnet mask that corresponds to this IP address
        /// </summary>
        /// <param name="address">this IP address</param>
        /// <returns>subnet mask that corresponds to this IP address</returns>
        public static IPAddress GetSubnetMask(this IPAddress address)
        {
            // Only IPv4 unicast addresses of local adapters are searched, so an IPv6 or non-local
            // address always ends in the exception below.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIPAddressInformation.Address))
                        {
                            return unicastIPAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            // Thrown when no local IPv4 adapter carries exactly this address.
            throw new ArgumentException(string.Format("Can't find subnet mask for IP address '{0}'", address));
        }

        /// <summary>
        /// get broadcast address for this IP address and subnet mask
        /// </summary>
        /// <param name="address">this IP address</param>
        /// <param name="subnet_mask">corresponding subnet mask</param>
        /// <returns>broadcast adress</returns>
        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnet_mask)
        {
            byte[] ip_address_bytes = address.GetAddressBytes();
            byte[] subnet_mask_bytes = subnet_mask.GetAddressBytes();

            if (ip_address_bytes.Length != subnet_mask_bytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcast_address = new byte[ip_address_bytes.Length];
            for (int i = 0; i < broadcast_address.Length; i++)
            {
                broadcast_address[i] = (byte)(ip_address_bytes[i] | (subnet_mask_bytes[i] ^ 255));
            }
            return new IPAddress(broadcast_address);
        }

        /// <summary>
        /// get network address for this IP address and subnet mask
        /// </summary>
        /// <param name="address">this IP address</param>
        /// <param name="subnet_mask">corresponding subnet mask</param>
        /// <returns>network address</returns>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnet_mask)
        {
            byte[] ip_address_bytes = address.GetAddressBytes();
            byte[] subnet_mask_bytes = subnet_mask.GetAddressBytes();

            if (ip_address_bytes.Length != subnet_mask_bytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcast_address = new byte[ip_address_bytes.Length];
            for (int i = 0; i < broadcast_address.Length; i++)
            {
                broadcast_address[i] = (byte)(ip_address_bytes[i] & (subnet_mask_bytes[i]));
            }
            return new IPAddress(broadcast_address);
        }

        /// <summary>
        /// check wether the two IP addressess are on the same subnet
        /// </summary>
        /// <param name="address1">the first IP address</param>
        /// <param name="address2">the second IP address</param>
        /// <param name="subnet_mask">corresponding subnet mask</param>
        /// <returns>true if the two IP addresses are on the same subnet</returns>
        public static bool IsInSameSubnet(this IPAddress address1, IPAddress address2, IPAddress subnet_mask)
        {
            var address1bytes = address1.GetAddressBytes();
            var address2bytes = address2.GetAddressBytes();

            // Mismatched address families are reported as different subnets rather than throwing.
            if (address1bytes.Length != address2bytes.Length)
                return false;

            var subnetbytes = subnet_mask.GetAddressBytes();
            if (subnetbytes.Length != address2bytes.Length)
                return false;

            for (int i = 0; i < subnetbytes.Length; i++)
                if ((address1bytes[i] & subnetbytes[i]) != (address2bytes[i] & subnetbytes[i]))
                    return false;

            return true;
        }

        #endregion

        #region Methods on local machine

        /// <summary>
        /// get IP address of the local machine
        /// </summary>
        /// <returns>IP address that represents the local machine</returns>
        public static IPAddress GetLocalIPAddress()
        {
            // Returns the first IPv4 entry from the host name lookup; on a multi-homed machine
            // that order decides which adapter is picked.
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip;
                }
            }
            throw new Exception("Local IP Address Not Found!");
        }
        #endregion
    }
}
