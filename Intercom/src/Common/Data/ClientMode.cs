/*
 * Lists the client modes, each with a display name from a resource key; New is set to 3, so the
 * values are 0, 1 and 3.
 */
using NetHelpers.Localized;
using NetHelpers;
using Intercom.Common.Properties;

namespace Intercom.Common.Data
{
  public enum ClientMode
  {
    [LocalizedDisplayName("CM_Active", typeof(Resources))]
    Active,
    [LocalizedDisplayName("CM_Muted", typeof(Resources))]
    Muted,
    [LocalizedDisplayName("CM_New", typeof(Resources))]
    New = 3,
  }
}
