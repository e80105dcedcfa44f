/*
 * Exposes one shared DV compress/decompress object through a class that cannot be instantiated.
 */
namespace Zenledor.Astd3DataFiles
{
	using Astd3DVLib;

    public sealed class DVCompressor
    {
        DVCompressor() {}
        /// <summary>
        /// Created once when the class is initialised and shared by every caller.
        /// </summary>
        public static readonly ICompressDecompressDV Instance = new CompressDecompressDVClass();
    } 
}
