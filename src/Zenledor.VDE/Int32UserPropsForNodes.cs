using System;
using System.Globalization;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node integer, written in the invariant culture; an unreadable entry is dropped.
	/// </summary>
	internal class Int32UserPropsForNodes : UserPropsForNodes<int> {
		public Int32UserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(int item) {
			return item.ToString(CultureInfo.InvariantCulture);
		}

		protected override int TFromString(string s) {
			int value;
			if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
				throw new UserPropsConvertException();
			}
			return value;
		}
	}
}
