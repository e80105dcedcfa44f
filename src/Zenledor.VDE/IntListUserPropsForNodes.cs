using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node list of integers (hashes of unchecked trends), written comma-separated in the
	/// invariant culture; a null entry is not written and an unreadable one is dropped.
	/// </summary>
	internal class IntListUserPropsForNodes : UserPropsForNodes<List<int>> {
		public IntListUserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(List<int> item) {
			if (item == null) {
				throw new UserPropsConvertException();
			}
			string[] parts = new string[item.Count];
			for (int i = 0; i < item.Count; i++) {
				parts[i] = item[i].ToString(CultureInfo.InvariantCulture);
			}
			return string.Join(",", parts);
		}

		protected override List<int> TFromString(string s) {
			List<int> result = new List<int>();
			if (string.IsNullOrEmpty(s)) {
				return result;
			}
			foreach (string part in s.Split(',')) {
				int value;
				if (!int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
					throw new UserPropsConvertException();
				}
				result.Add(value);
			}
			return result;
		}
	}
}
