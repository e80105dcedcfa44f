/*
 * Loads objects by name from the assembly's embedded Graphics resources. The ResourceManager is
 * created on the first non-null request, and a null name returns null.
 */
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDEAppControllers
{
    internal class ResourceLoaderGra
    {
        private static ResourceManager s_rm;

        public static object GetGraphics(string IDS)
        {
            if (IDS == null) return null;
            if (s_rm == null) s_rm = new ResourceManager("Zenledor.VDEAppControllers.Resources.Graphics",Assembly.GetExecutingAssembly());
            return s_rm.GetObject(IDS);
        }
    }
}
