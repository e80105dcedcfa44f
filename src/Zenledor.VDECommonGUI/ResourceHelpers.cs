/*
 * Provides the assembly's embedded string and graphics resources through two ResourceManagers.
 * Each manager is created on the first request and then reused.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDECommonGUI
{
    internal class ResourceLoaderStr
    {
        static ResourceManager s_rm = null;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDECommonGUI.Resources.Strings", Assembly.GetExecutingAssembly());
                }
                return s_rm.GetString(IDS);
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                // When the string resource set cannot be found, the text "####" is returned
                // instead of an exception.
                return "####";
            }
        }
    }

    internal class ResourceLoaderGra
    {
        static ResourceManager s_rm = null;

        public static object GetGraphics(string IDS)
        {
            // A null key returns null without creating the resource manager.
            if (IDS == null)
            {
                return null;
            }
            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDECommonGUI.Resources.Graphics", Assembly.GetExecutingAssembly());
            }
            return s_rm.GetObject(IDS);
        }
    }
}
