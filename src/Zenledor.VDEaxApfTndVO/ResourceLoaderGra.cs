using System.Resources;
using System.Reflection;

using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDEaxApfTndVO
{
    /// <summary>
    /// Trida která pro danou BMP nebo ICON vraci aktualni verzi grafiku do daneho EXE nebo DLL.
    /// </summary>
    internal class ResourceLoaderGra
    {
        // This is the resource manager that we are using for the graphics resources
        private static ResourceManager s_rm;

        /// <summary>
        /// Getter pro bitmapu.
        /// </summary>
        /// <param name="IDS"></param>
        /// <returns></returns>
        public static Bitmap GetBitmap(string IDS)
        {
            // A null name returns null instead of reaching ResourceManager, so callers can pass
            // optional image names.
            if (IDS == null)
            {
                return null;
            }

            // The manager is created lazily on first use and shared by both getters; two threads
            // arriving at once may each create one.
            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDEaxApfTndVO.Resources.Graphics", 
                    Assembly.GetExecutingAssembly());
            }
            // The cast throws InvalidCastException if the named resource is not a Bitmap.
            return (Bitmap)s_rm.GetObject(IDS);
        }

        public static Icon GetIcon(string IDS)
        {
            if (IDS == null)
            {
                return null;
            }

            if (s_rm == null)
            {
                s_rm = new ResourceManager("Zenledor.VDEaxApfTndVO.Resources.Graphics", 
                    Assembly.GetExecutingAssembly());
            }
            // The cast throws InvalidCastException if the named resource is not an Icon.
            return (Icon)s_rm.GetObject(IDS);

        }
    }
}
