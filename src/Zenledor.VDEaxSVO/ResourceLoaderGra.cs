/*
 * Loads bitmaps and icons by name from the assembly's embedded graphics resources, with both
 * methods sharing one lazily created ResourceManager.
 */
namespace Zenledor.VDEaxSVO
{
	using System.Resources;
	using System.Reflection;
    using System.Drawing;

    internal class ResourceLoaderGra
    {
        private static ResourceManager s_rm;

        //Default culture only graphics
        public static Bitmap GetBitmap(string IDS)
        {
            // A null name returns null instead of reaching GetObject.
            if (IDS == null) 
            {
                return null;
            }
            if (s_rm == null) 
            {    
                s_rm = new ResourceManager("Zenledor.VDEaxSVO.Resources.Graphics", Assembly.GetExecutingAssembly());
            }
            // An unknown name yields null, while a non-Bitmap resource makes the cast throw.
            return (Bitmap) s_rm.GetObject(IDS);
        }

        public static Icon GetIcon(string IDS)
        {
            if (IDS == null) 
            {
                return null;
            }
            if (s_rm == null) 
            {    
                s_rm = new ResourceManager("Zenledor.VDEaxSVO.Resources.Graphics", Assembly.GetExecutingAssembly());
            }
            // The cast throws if the named resource is not an Icon.
            return (Icon) s_rm.GetObject(IDS);
        }
    }
}
