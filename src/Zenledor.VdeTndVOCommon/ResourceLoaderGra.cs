using System;
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace Zenledor.VdeTndVOCommon
{
    /// <summary>
    /// Graphic resource loader
    /// </summary>
    class ResourceLoaderGra
    {
        /// <summary>
        /// Load bitmap from graphic resource file
        /// </summary>
        /// <param name="IDS">String version of resource ID</param>
        /// <returns>Target bitmap</returns>
        public static Bitmap GetBitmap(string IDS)
        {
            if (IDS == null)
                return null;
            // This uses a different resource base name from ResourceLoaderStr; the manager is
            // created lazily, shared by both methods, and has no locking.
            if (s_rm == null)
                s_rm = new ResourceManager("Zenledor.VdeTndVOExport.Resources.Graphics", Assembly.GetExecutingAssembly());
            // A name not in the resources gives null; a resource of another type makes the cast
            // throw.
            return (Bitmap)s_rm.GetObject(IDS);
        }

        /// <summary>
        /// Load icon from graphic resource file
        /// </summary>
        /// <param name="IDS">String version of resource ID</param>
        /// <returns>Target bitmap</returns>
        public static Icon GetIcon(string IDS)
        {
            if (IDS == null)
                return null;
            if (s_rm == null)
                s_rm = new ResourceManager("Zenledor.VdeTndVOExport.Resources.Graphics", Assembly.GetExecutingAssembly());
            return (Icon)s_rm.GetObject(IDS);
        }

        /// <summary>
        /// Graphic resource manager
        /// </summary>
        static ResourceManager s_rm = null;
    }
}
