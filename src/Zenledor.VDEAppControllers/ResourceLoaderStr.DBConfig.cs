/*
 * Looks up localized strings by key in a resource set embedded in the executing assembly. The
 * shared ResourceManager is created on the first call and reused after that.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDEAppControllers
{
    internal class ResourceLoaderStr
    {
        private static ResourceManager s_rm;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEDBConfigController.Resources.Strings", 
                        Assembly.GetExecutingAssembly());
                }

                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                // If the resource set cannot be found, the key comes back wrapped in markers, so
                // "OpX" gives "##OpX##" and callers still get visible text.
                return "##" + IDS + "##";
            }
        }
    }
}
