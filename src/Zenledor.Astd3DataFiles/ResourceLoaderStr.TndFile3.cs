/*
 * Looks up this assembly's message strings by resource key, creating the ResourceManager on first
 * use; when the resource set is missing, the key is returned wrapped in ## markers instead.
 */
using System;
using System.Reflection;
using System.Resources;

namespace Zenledor.Astd3DataFiles
{
    class ResourceLoaderStr
    {
        private static ResourceManager s_rm;

        public static String GetString(String IDS)
        {
            try 
            {
                if (s_rm == null)
                {
                    Assembly myAssembly = Assembly.GetAssembly(typeof(Astd3TndFile3));
                    s_rm = new ResourceManager("Zenledor.Astd3DataFiles.Resources.Strings", myAssembly);
                }

  
                return s_rm.GetString(IDS);
            }
            catch (MissingManifestResourceException)
            {                
                return "##" + IDS + "##";
            }
        }
    }
}
