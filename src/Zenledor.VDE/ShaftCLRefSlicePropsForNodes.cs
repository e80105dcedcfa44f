/*
 * Encodes a slice record (identifier, begin and end times) as a Base64 string, and decodes it, for
 * the per-node property store in the base class. The byte layout is a two-byte version, an
 * eight-byte begin time, an eight-byte end time, then the Guid bytes.
 */
using System;
using System.Text;

namespace Zenledor.VDE {
	internal class ShaftCLRefSlicePropsForNodes : UserPropsForNodes<ShaftCLRefSliceProps> {
		/// <summary>
		/// Written as the first two bytes; decoding rejects any other value.
		/// </summary>
		private const ushort m_Version = 1;

		public ShaftCLRefSlicePropsForNodes(string userPropComponentName) 
			: base(userPropComponentName) {
		}

		protected override ShaftCLRefSliceProps TFromString(string s) {
			if (string.IsNullOrEmpty(s)) {
				throw new UserPropsConvertException();
			}
			byte[] ba = Convert.FromBase64String(s);

			ushort vers = BitConverter.ToUInt16(ba, 0);
			if (vers != m_Version) {
				throw new UserPropsConvertException();
			}
			DateTime begin = DateTime.FromBinary(BitConverter.ToInt64(ba, 2));
			DateTime end = DateTime.FromBinary(BitConverter.ToInt64(ba, 10));

			// Every byte after offset 18 is taken as the Guid, so a 16-byte Guid gives a 34-byte
			// array.
			byte[] g = new byte[ba.Length - 18];
			Array.Copy(ba, 18, g, 0, g.Length);
			Guid identifier = new Guid(g);
			return new ShaftCLRefSliceProps(identifier, begin, end);
		}

		protected override string TToString(ShaftCLRefSliceProps item) {
			if (item == null) {
				throw new UserPropsConvertException();
			}

			byte[] vers = BitConverter.GetBytes(m_Version);
			byte[] begin = BitConverter.GetBytes(item.Begin.ToBinary());
			byte[] end = BitConverter.GetBytes(item.End.ToBinary());
			byte[] id = item.Identifier.ToByteArray();

			// Example: 2 + 8 = 10 for the end time and 10 + 8 = 18 for the Guid, matching the
			// offsets TFromString reads.
			int offset1 = vers.Length + begin.Length;
			int offset2 = offset1 + end.Length;
			byte[] ba = new byte[offset2 + id.Length];
			vers.CopyTo(ba, 0);
			begin.CopyTo(ba, vers.Length);
			end.CopyTo(ba, offset1);
			id.CopyTo(ba, offset2);

			return Convert.ToBase64String(ba);		
		}
	}
}
