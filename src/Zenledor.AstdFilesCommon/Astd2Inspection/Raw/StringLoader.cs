/*
 * Looks up localized strings in an embedded resource set, creating the ResourceManager on first
 * use and reusing it after that.
 */
using System.Threading;
using System.Resources;
using System.Reflection;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
	internal class StringLoader
	{
		private static ResourceManager s_rm=null;
		public static string GetString(string IDS)
		{
            try
            {
                if (s_rm == null)
                {
                    Assembly ExecutingAssembly = Assembly.GetAssembly(typeof(Astd2Inspection));
                    s_rm = new ResourceManager("Zenledor.Astd2Inspection.Resources.Strings", ExecutingAssembly);

                }
                return s_rm.GetString(IDS, Thread.CurrentThread.CurrentCulture);
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource set yields the key wrapped in hashes, e.g. "ErrorX" becomes
                // "##ErrorX##", so the text still shows which key failed.
                return "##" + IDS + "##";
            }
		}
	}
}
