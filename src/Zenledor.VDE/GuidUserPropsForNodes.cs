using System;

namespace Zenledor.VDE {
	/// <summary>
	/// Per-node Guid (the last item viewed under a node); an unreadable entry is dropped.
	/// </summary>
	internal class GuidUserPropsForNodes : UserPropsForNodes<Guid> {
		public GuidUserPropsForNodes(string userPropComponentName)
			: base(userPropComponentName) {
		}

		protected override string TToString(Guid item) {
			return item.ToString();
		}

		protected override Guid TFromString(string s) {
			try {
				return new Guid(s);
			} catch (FormatException) {
				throw new UserPropsConvertException();
			}
		}
	}
}
