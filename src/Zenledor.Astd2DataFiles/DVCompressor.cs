/*
 * Gives one shared compressor instance, used by TndValues to compress and decompress word values.
 */
using Astd3DVLib;

namespace Zenledor.Astd2DataFiles
{
    public sealed class DVCompressor
    {
        private DVCompressor()
        {
        }

        // Access:  1. using [namespace].Instance
        // Ex:      DVCompressor.Instance.Compress(a, b)

        public static readonly ICompressDecompressDV Instance = new CompressDecompressDVClass();
    }
}
