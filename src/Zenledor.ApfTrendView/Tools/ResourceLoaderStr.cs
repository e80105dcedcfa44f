/*
 * Looks up localized strings by ID in the assembly's Strings resources, creating one shared
 * ResourceManager on first use and reading in a static culture that callers can replace.
 */
#region namespace Zenledor.ApfTrendView.Tools
namespace Zenledor.ApfTrendView.Tools
#endregion
{
#region Using Directives

using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using SysCom = System.ComponentModel;

#endregion Using Directives
    /// <summary>
    /// Simple usage of a resource manager to load localized strings
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    internal class ResourceLoaderStr
    {
        private static ResourceManager s_rm;
        private static CultureInfo s_CultureInfo = Thread.CurrentThread.CurrentUICulture;

        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                    s_rm = new ResourceManager("Zenledor.APFTrendView.Resources.Strings", Assembly.GetExecutingAssembly());

                // A key missing from existing resources comes back as null. A null ID is not
                // filtered here, so ResourceManager throws ArgumentNullException for it.
                return s_rm.GetString(IDS, s_CultureInfo);
            }
            catch (MissingManifestResourceException)
            {
                // Only a missing resource file is turned into this visible placeholder, so labels
                // show #### instead of the lookup failing.
                return "####";
            }
        }

        public static CultureInfo CultureInfo
        {
            get { return s_CultureInfo; }
            set { s_CultureInfo = value; }
        }
    } // ResourceLoaderStr
}
