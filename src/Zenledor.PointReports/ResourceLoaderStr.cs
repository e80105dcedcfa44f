/*
 * Looks up localized strings from the assembly's embedded string resources, creating one shared
 * resource manager on first use.
 */
using System;
using System.Resources;
using System.Reflection;

namespace Zenledor.PointReports 
{
	internal class ResourceLoaderStr : System.Object
	{
		static private ResourceManager s_rm;
		static public string GetString (string IDS)
		{
			try
			{
				if (s_rm == null)
				{
					s_rm =  new ResourceManager ("Zenledor.PointReports.Resources.Strings", Assembly.GetExecutingAssembly()); 
				}

				return s_rm.GetString (IDS);
			}
			catch 
			{
				// Any exception while creating the manager or reading the string returns this
				// marker instead.
				return "####" ;
			}
		}
	}
}
