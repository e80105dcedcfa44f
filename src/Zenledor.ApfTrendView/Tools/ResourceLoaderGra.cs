/*
 * Loads images by resource ID from the assembly's Graphics resources, looking them up in a culture
 * held in a static. That culture starts as the UI culture of the thread that first touches the
 * class and can be replaced through CultureInfo.
 */
#region namespace Zenledor.ApfTrendView.Tools
namespace Zenledor.ApfTrendView.Tools
#endregion
{
#region Using Directives

using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using SysCom = System.ComponentModel;

#endregion Using Directives
    /// <summary>
    /// Simple usage of a resource manager to load localized graphics
    /// </summary>
    internal class ResourceLoaderGra
    {
        private static ResourceManager s_rm;
        private static CultureInfo s_CultureInfo = Thread.CurrentThread.CurrentUICulture;

        public static System.Drawing.Image GetGraphics(string IDS)
        {
            // A null ID returns null before any ResourceManager is created.
            if (IDS == null)
            {
                return null;
            }
            if (s_rm == null)
            {
                // Created lazily on the first non-null request and then reused; a name missing
                // from the resources makes GetObject return null, which the cast passes through.
                s_rm = new ResourceManager("Zenledor.APFTrendView.Resources.Graphics", Assembly.GetExecutingAssembly());
            }

            // Every graphics resource is an image.
            return (System.Drawing.Image)s_rm.GetObject(IDS, s_CultureInfo);
        }

        public static CultureInfo CultureInfo
        {
            get { return s_CultureInfo; }
            set { s_CultureInfo = value; }
        }
    }
}
