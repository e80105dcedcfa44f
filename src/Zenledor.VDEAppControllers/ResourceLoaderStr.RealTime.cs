/*
 * Looks up localized strings by key from the assembly's embedded Strings resources, using one
 * shared ResourceManager that is created on the first call.
 */
using System.Resources;
using System.Reflection;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Provides a rudimentary (uncached) access to the VDE's Strings.resx file
	/// </summary>
   internal class ResourceLoaderStr
   {
      private static ResourceManager s_rm;
      
      public static string GetString(string IDS)
      {
         try 
         {
            if (s_rm == null) 
               s_rm = new ResourceManager("Zenledor.VDEAppControllers.Resources.Strings", Assembly.GetExecutingAssembly());

            return s_rm.GetString(IDS);
         }
         catch(MissingManifestResourceException ) 
         {
            // If the resource set can't be found, the key is shown wrapped in markers instead,
            // e.g. Title gives ##Title##.
            return "##"+IDS+"##";
         }
      }
   }
}
