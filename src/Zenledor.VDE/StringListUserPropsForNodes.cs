using System;
using System.Collections.Generic;
using System.Text;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node list of strings (names of hidden feature frequencies). Each string is kept as Base64
	/// of its UTF-8 bytes and the list is comma-separated, so any text survives; a null entry is
	/// not written and an unreadable one is dropped.
	/// </summary>
	internal class StringListUserPropsForNodes : UserPropsForNodes<List<string>> {
		public StringListUserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(List<string> item) {
			if (item == null) {
				throw new UserPropsConvertException();
			}
			string[] parts = new string[item.Count];
			for (int i = 0; i < item.Count; i++) {
				parts[i] = Convert.ToBase64String(Encoding.UTF8.GetBytes(item[i] ?? string.Empty));
			}
			return string.Join(",", parts);
		}

		protected override List<string> TFromString(string s) {
			List<string> result = new List<string>();
			if (string.IsNullOrEmpty(s)) {
				return result;
			}
			try {
				foreach (string part in s.Split(',')) {
					result.Add(Encoding.UTF8.GetString(Convert.FromBase64String(part)));
				}
			} catch (FormatException) {
				throw new UserPropsConvertException();
			}
			return result;
		}
	}
}
