using System.Resources;
using System.Reflection;

namespace Zenledor.VDEScripting
{
    /// <summary>
    /// Looks up strings by key from the assembly's embedded Strings resources, building one shared
    /// ResourceManager on first use.
    /// </summary>
    class ResourceLoaderStr
    {
        static ResourceManager s_rm;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEScripting.Resources.Strings", Assembly.GetExecutingAssembly());
                }
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException mmre)
            {
                // A missing resource set yields the exception text plus the key between ####
                // markers instead of throwing.
                return mmre.Message + ": ####" + IDS + "####";
            }

        }
    }
}
