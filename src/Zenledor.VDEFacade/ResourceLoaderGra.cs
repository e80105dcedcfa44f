/*
 * Returns objects from the embedded Graphics resources. The ResourceManager is created on the
 * first non-null request, and a null id returns null without loading it.
 */
using System.Resources;

namespace Zenledor.VDEFacade
{
    internal class ResourceLoaderGra
    {
        static ResourceManager s_rm = null;


        public static object GetGraphics(string IDS)
        {
            if (IDS == null)
                return null;

            if (s_rm == null)
                s_rm = new ResourceManager("Zenledor.VDEFacade.Resources.Graphics", System.Reflection.Assembly.GetExecutingAssembly());
            return s_rm.GetObject(IDS);
        }
    }
}
