using System.Net.Sockets;

namespace UDPHelper
{
}
