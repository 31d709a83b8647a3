/*
 * Lists three button actions: click, press and release.
 */
using NetHelpers;
using NetHelpers.Localized;
using Intercom.Common.Properties;
using Intercom.Common.Data;

namespace IntercomeClientEmulatorLogic
{
  public enum ButtonAction { click, press, release }
}
