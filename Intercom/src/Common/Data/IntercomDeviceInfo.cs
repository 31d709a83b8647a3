/*
 * Describes an intercom device through read-only properties (model, id, workspace, two IP
 * addresses, control and data ports, file-writing flag) and lists the known models.
 */
using NetHelpers;
using NetHelpers.Localized;
using Intercom.Common.Properties;

namespace Intercom.Common.Data
{
  public interface IIntercomDeviceInfo
  {
    IntercomDeviceType DeviceType { get; }
    string DeviceId { get; }
    string WorkSpace { get; }
    string IpAddr { get; }
    string IpAddr2 { get; }
    int PortControl { get; }
    int PortData { get; }
    bool WriteFiles { get; }
  }

  public enum IntercomDeviceType
  {
    /// <summary>
    /// Undefined is value 0, the enum default, and has no display name.
    /// </summary>
    Undefined,
    [LocalizedDisplayName("IDT_TR801", typeof(Resources))]
    TR801,
    [LocalizedDisplayName("IDT_TR812", typeof(Resources))]
    TR812,
    [LocalizedDisplayName("IDT_TR808", typeof(Resources))]
    TR808,
  }

}
