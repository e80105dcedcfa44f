using System;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node flag, written as True or False; an unreadable entry is dropped.
	/// </summary>
	internal class BooleanUserPropsForNodes : UserPropsForNodes<bool> {
		public BooleanUserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(bool item) {
			return item.ToString();
		}

		protected override bool TFromString(string s) {
			bool value;
			if (!bool.TryParse(s, out value)) {
				throw new UserPropsConvertException();
			}
			return value;
		}
	}
}
