// Stand-in for the maker's native data value compression library (Astd3DVLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DVLib
{
	/// <summary>
	/// Packs a series of 16-bit trend values into bytes and back.
	/// </summary>
	public interface ICompressDecompressDV
	{
		void Compress(ushort[] values, ref byte[] compressed);
		/// <summary>
		/// Unpacks length bytes of compressed, starting at offset.
		/// </summary>
		void Decompress(byte[] compressed, ref ushort[] values, uint offset, uint length);
	}
}
