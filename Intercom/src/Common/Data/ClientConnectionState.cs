/*
 * Lists the client connection states; Connected and Disconnected take display names from resource
 * keys, while SendingHandShake has none.
 */
using NetHelpers.Localized;
using NetHelpers;
using Intercom.Common.Properties;

namespace Intercom.Common.Data
{
  public enum ClientConnectionState
  {
    [LocalizedDisplayName("CCS_Connected", typeof(Resources))]
    Connected,
    [LocalizedDisplayName("CCS_Disconnected", typeof(Resources))]
    Disconnected,
    SendingHandShake,
  }
}
