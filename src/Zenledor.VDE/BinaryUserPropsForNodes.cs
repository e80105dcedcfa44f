using System;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node bytes (a viewer's saved state), kept as Base64 text; a null entry is not written.
	/// </summary>
	internal class BinaryUserPropsForNodes : UserPropsForNodes<byte[]> {
		public BinaryUserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(byte[] item) {
			if (item == null) {
				throw new UserPropsConvertException();
			}
			return Convert.ToBase64String(item);
		}

		protected override byte[] TFromString(string s) {
			return Convert.FromBase64String(s);
		}
	}
}
