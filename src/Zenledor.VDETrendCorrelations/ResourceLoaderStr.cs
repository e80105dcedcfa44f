/*
 * Returns a localized string from the assembly's Strings resources through one shared
 * ResourceManager, created on first use, and substitutes a marked placeholder when the resource
 * set cannot be found.
 */
using System.Reflection;
using System.Resources;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// Loads the correlation windows' localized strings from the Strings resources.
    /// </summary>
    internal class ResourceLoaderStr
    {
        private static ResourceManager s_rm = null;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDETrendCorrelations.Resources.Strings",
                        Assembly.GetExecutingAssembly());
                }
                // A key that is absent from an existing resource set returns null rather than
                // throwing.
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                // For example, the key Foo with no resource set becomes ##Foo##, so the gap shows
                // in the UI.
                return "##" + IDS + "##";
            }
        }
    }
}
