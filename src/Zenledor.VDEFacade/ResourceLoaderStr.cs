/*
 * Returns strings from the embedded Strings resources, creating the ResourceManager on first use.
 * If the resource set cannot be found, the id is returned wrapped in "##" markers.
 */
using System.Text;
using System.Resources;

namespace Zenledor.VDEFacade
{
    internal class ResourceLoaderStr
    {
        static ResourceManager s_rm = null;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                    s_rm = new ResourceManager("Zenledor.VDEFacade.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                return "##" + IDS + "##";
            }
        }
    }
}
