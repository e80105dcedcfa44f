/*
 * Looks up localized strings from an embedded resource set, creating the resource manager on first
 * use and reusing it afterwards.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Zenledor.VDEDatabaseStructXml
{
    class ResourceLoaderStr
    {
        private static System.Resources.ResourceManager s_rm = null;

        public static string GetString(String IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new ResourceManager("Zenledor.VDEDatabaseStructXml.Resources.Strings", Assembly.GetExecutingAssembly());
                }

                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource set yields the key wrapped in markers instead of an
                // exception, so "Title" becomes "##Title##".
                return "##" + IDS + "##";
            }
        }
    }
}
