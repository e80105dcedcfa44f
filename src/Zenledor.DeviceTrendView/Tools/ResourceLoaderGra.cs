using System.Globalization;
using System.Threading;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Culture of the localized graphics of the device trend view; it is set apart from the
    /// strings' culture.
    /// </summary>
    internal class ResourceLoaderGra
    {
        private static CultureInfo s_CultureInfo = Thread.CurrentThread.CurrentUICulture;

        public static CultureInfo CultureInfo
        {
            get { return s_CultureInfo; }
            set { s_CultureInfo = value; }
        }
    }
}
