/*
 * Looks up localized message strings by identifier in the assembly's embedded string resources,
 * creating the ResourceManager on first use.
 */
#region Using directives
using System.Text;
using System.Reflection;
using System.Resources;
#endregion

namespace Zenledor.Astd3DataFiles
{
    class ResourceLoaderStr
    {
        #region Variables

        private static ResourceManager s_rm;

        #endregion

        /// <summary>
        /// Returns null for an identifier that is not in the resources, as
        /// ResourceManager.GetString does. If the resource set itself is missing, it returns the
        /// identifier wrapped in markers, such as ##IncorrectData##.
        /// </summary>
        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    Assembly asm = Assembly.GetAssembly(typeof(Astd3TndBBFilesBase));
                    s_rm = new ResourceManager("Zenledor.Astd3DataFiles.Resources.Strings", asm);
                }

                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
            }
            return "##" + IDS + "##";
        }
    }
}
