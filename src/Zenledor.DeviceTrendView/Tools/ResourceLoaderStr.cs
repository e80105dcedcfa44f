using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Loads the localized strings of the device trend view.
    /// </summary>
    internal class ResourceLoaderStr
    {
        private static ResourceManager s_rm;
        private static CultureInfo s_CultureInfo = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Returns null for a name the resources do not hold, and "####" when the string resources
        /// are not in the assembly.
        /// </summary>
        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                    s_rm = new ResourceManager("Zenledor.DeviceTrendView.Resources.Strings", Assembly.GetExecutingAssembly());

                return s_rm.GetString(IDS, s_CultureInfo);
            }
            catch (MissingManifestResourceException)
            {
                return "####";
            }
        }

        public static CultureInfo CultureInfo
        {
            get { return s_CultureInfo; }
            set { s_CultureInfo = value; }
        }
    }
}
