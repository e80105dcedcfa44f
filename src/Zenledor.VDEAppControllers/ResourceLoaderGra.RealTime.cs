using System.Resources;
using System.Reflection;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Provides a rudimentary (uncached) access to the VDE's Graphics.resx file
	/// </summary>
   internal class ResourceLoaderGra
   {
      private static ResourceManager s_rm;
      
      public static object GetGraphics(string IDS)
      {
         // A null key returns null rather than reaching GetObject.
         if (IDS==null) return null;
         if (s_rm == null) 
            s_rm = new ResourceManager("Zenledor.VDEAppControllers.Resources.Graphics", Assembly.GetExecutingAssembly());

         // Returns an untyped object; callers must cast it to the expected image type.
         return s_rm.GetObject(IDS);
      }
   }
}
