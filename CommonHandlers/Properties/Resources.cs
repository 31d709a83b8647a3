using System.Globalization;
using System.Resources;

namespace CommonHandlers.Properties
{
    /// <summary>
    /// Strings of Resources.resx.
    /// </summary>
    public static class Resources
    {
        private static readonly ResourceManager _resourceManager =
            new ResourceManager("CommonHandlers.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string EmailParamsConfig
        {
            get { return _resourceManager.GetString("EmailParamsConfig", Culture); }
        }
    }
}
