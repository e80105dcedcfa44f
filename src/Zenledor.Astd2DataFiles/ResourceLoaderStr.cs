/*
 * Looks up localized strings in the assembly's Strings resource and creates the ResourceManager on
 * first use. If the resource is missing, it returns the key wrapped in hashes, such as
 * ##InvalidFormat##.
 */
using System.Resources;
using System.Reflection;

namespace Zenledor.Astd2DataFiles
{
    internal class ResourceLoaderStr
    {
        static ResourceManager s_rm;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    s_rm = new ResourceManager("Zenledor.Astd2DataFiles.Resources.Strings", assembly);
                }
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                return "##" + IDS + "##";
            }
        }
    }
}
