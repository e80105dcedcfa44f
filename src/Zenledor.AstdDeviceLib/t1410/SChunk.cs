using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of one chunk of a 1410 device frame (12 bytes). The chunk's own header data
    /// (SubChunkOffset bytes) follows it, then its sub-chunks up to DataSize bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SChunk
    {
        public uint ID;
        public uint DataSize;
        public uint SubChunkOffset;
    }
}
