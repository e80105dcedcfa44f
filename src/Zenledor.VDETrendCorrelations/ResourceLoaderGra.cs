/*
 * Returns a bitmap from the assembly's Graphics resources, creating one shared ResourceManager on
 * first use and reusing it for later calls.
 */
using System.Reflection;
using System.Resources;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// Loads the correlation report's images from the Graphics resources.
    /// </summary>
    internal class ResourceLoaderGra
    {
        private static ResourceManager s_rm = null;

        public static System.Drawing.Bitmap GetBitmap(string IDS)
        {
            // A null name returns null before any resource manager is created.
            if (IDS == null)
            {
                return null;
            }
            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDETrendCorrelations.Resources.Graphics",
                    Assembly.GetExecutingAssembly());
            }
            // A name absent from the resources gives null, which casts to null. A resource of
            // another type makes the cast throw.
            return (System.Drawing.Bitmap)s_rm.GetObject(IDS);
        }
    }
}
