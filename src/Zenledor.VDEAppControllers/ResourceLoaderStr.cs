/*
 * Looks up localized strings in the assembly's embedded Strings resources and creates the manager
 * lazily. If the resource file is missing, the ID comes back wrapped, e.g. ConnectionOperation
 * becomes ##ConnectionOperation##.
 */
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace Zenledor.VDEAppControllers
{
    internal class ResourceLoaderStr
    {
        private static ResourceManager s_rm;

        public static string GetString(string IDS)
        {
            try 
            { 
                if (s_rm == null) s_rm = new ResourceManager("Zenledor.VDEAppControllers.Resources.Strings",Assembly.GetExecutingAssembly());
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException){ return "##" + IDS + "##"; }
        }
    }
}
