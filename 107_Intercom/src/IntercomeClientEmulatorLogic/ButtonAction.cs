using NetHelpers;
using NetHelpers.Helpers;
using NetHelpers.Validation;
using NetHelpers.Localized;
using Intercom.Common.Properties;
using D3.Log;
using Intercom.Common.Data;

namespace IntercomeClientEmulatorLogic
{
  /// <summary>
  /// Button actions; click, press and release map to ordinals 0, 1 and 2.
  /// </summary>
  public enum ButtonAction { click, press, release }
}
