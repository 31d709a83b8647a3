/*
 * Static members for the culture, license checks, the root path and saving private parameters,
 * each passed unchanged to Implementation.
 */
using System.Windows.Forms;
using Solrovan.Events;

namespace Solrovan.Sys
{
    /// <summary>
    /// Static facade over IConfiguration; calls throw until SolrovanEnvironment.Init has run.
    /// </summary>
    public sealed class Configuration
    {
        internal static IConfiguration Implementation;

        /// <summary>
        /// Returns the culture as an int id; TextTranslator compares it with 0x419 to choose which
        /// text to show.
        /// </summary>
        public static int GetCurrentCulture()
        {
            return Implementation.GetCurrentCulture();
        }

        public static int CheckLicense(string license)
        {
            return Implementation.CheckLicense(license);
        }

        public static string GetCurrentRootPath()
        {
            return Implementation.GetCurrentRootPath();
        }

        public static void SavePrivateParameters()
        {
            Implementation.SavePrivateParameters();
        }
    }
}
