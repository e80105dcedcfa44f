using System.Reflection;
using System.Threading;
using System.Resources;

namespace Zenledor.AstdFilesCommon
{
    internal sealed class ResourceLoaderStr
    {
        /// <summary>
        /// Created on first use and then reused; the null check is not locked, so two threads may
        /// each build a manager, which only costs an extra instance.
        /// </summary>
        private static ResourceManager s_rm;
        internal static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    Assembly r = Assembly.GetExecutingAssembly();
                    s_rm = new ResourceManager("Zenledor.AstdFilesCommon.Resources.Strings", r);
                }
                return s_rm.GetString(IDS, Thread.CurrentThread.CurrentCulture);
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource table yields a marked key instead of an exception, so a
                // caller building an error message still gets text.
                return "##" + IDS + "##";
            }
        }
    }
}
