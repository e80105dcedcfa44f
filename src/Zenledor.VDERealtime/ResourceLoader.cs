/*
 * Looks up localized strings and graphic objects from two embedded resource sets of the executing
 * assembly, each through a ResourceManager created lazily on first use and then cached in a static
 * field.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Drawing;

namespace Zenledor.VDERealtime
{
    class ResourceLoaderStr
    {
        private static ResourceManager s_rm;

        #region ResourceLoader Members

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDERealtime.Resources.Strings", Assembly.GetExecutingAssembly());
                }
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException ex)
            {
                // A missing resource set yields a marked placeholder, e.g. "Title" becomes
                // "##Title##"; a missing key inside an existing set is not caught here, because
                // GetString returns null for it instead.
                return "##" + IDS + "##";
            }
        }

        #endregion
    }
    class ResourceLoaderGra
    {
        private static ResourceManager s_rm;
        #region ResourceLoader Members

        public static object GetGraphics(string IDS)
        {
            if (IDS == null)
                return null;
            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDERealtime.Resources.Graphics", Assembly.GetExecutingAssembly());
            }
            return s_rm.GetObject(IDS);
        }
        #endregion
    }
}
