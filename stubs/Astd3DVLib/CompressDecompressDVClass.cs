// Stand-in for the maker's native data value compression library (Astd3DVLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DVLib
{
	using System.IO;

	/// <summary>
	/// The compressor coclass. The native packing is defined nowhere in the sources, so values
	/// packed by the native library (ASTD-2 continuous trends) are not readable with this one. It
	/// packs in a format of its own that it reads back exactly: each value as its difference from
	/// the one before (the first from 0); a difference in -64..63 takes one byte (top bit clear),
	/// any other value is written whole as the byte 0x80 followed by the value, low byte first.
	/// </summary>
	public class CompressDecompressDVClass : ICompressDecompressDV
	{
		private const byte Escape = 0x80;

		public void Compress(ushort[] values, ref byte[] compressed)
		{
			MemoryStream packed = new MemoryStream();
			int previous = 0;
			foreach (ushort value in values)
			{
				int delta = value - previous;
				if (delta >= -64 && delta <= 63)
				{
					packed.WriteByte((byte)(delta & 0x7F));
				}
				else
				{
					packed.WriteByte(Escape);
					packed.WriteByte((byte)(value & 0xFF));
					packed.WriteByte((byte)(value >> 8));
				}
				previous = value;
			}
			compressed = packed.ToArray();
		}

		public void Decompress(byte[] compressed, ref ushort[] values, uint offset, uint length)
		{
			System.Collections.Generic.List<ushort> unpacked = new System.Collections.Generic.List<ushort>();
			int previous = 0;
			uint end = offset + length;
			for (uint i = offset; i < end; i++)
			{
				byte code = compressed[i];
				if (code == Escape)
				{
					if (i + 2 >= end)
						throw new InvalidDataException("The packed values end inside a value.");
					previous = compressed[i + 1] | (compressed[i + 2] << 8);
					i += 2;
				}
				else
				{
					// seven-bit two's complement difference
					int delta = (code & 0x40) != 0 ? code - 0x80 : code;
					previous = (previous + delta) & 0xFFFF;
				}
				unpacked.Add((ushort)previous);
			}
			values = unpacked.ToArray();
		}
	}
}
