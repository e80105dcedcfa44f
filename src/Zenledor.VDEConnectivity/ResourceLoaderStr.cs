using System.Resources;
using System.Reflection;

namespace Zenledor.VDEConnectivity
{
    //-- ResourceLoaderStr ---------------------------------
    internal class ResourceLoaderStr 
    {

        // Resource Manager
        private static ResourceManager s_rm;

        // return a string with the given IDS, taken from the resources of the assembly
        public static string GetString(string IDS)
        {
            // A missing string resource yields the IDS wrapped in "##" marks rather than an
            // exception, so callers always get a non-null string to show.
            try 
            {
                // The manager is created lazily on first use; two threads arriving together may
                // each create one, and the last assignment wins.
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEConnectivity.Resources.Strings", Assembly.GetExecutingAssembly());
                }
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException) 
            {
                // if the assembly has no string resources
                // return unique string
                return "##" + IDS + "##";
            }
        }
    }
}
