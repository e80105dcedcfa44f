// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	/// <summary>
	/// Keeps the names by id, the group names by group id and the group of each id.
	/// </summary>
	public class NameIDArrayClass : INameIDArray
	{
		private readonly Dictionary<uint, string> m_Names = new Dictionary<uint, string>();
		private readonly Dictionary<uint, string> m_Groups = new Dictionary<uint, string>();
		private readonly Dictionary<uint, uint> m_GroupOfId = new Dictionary<uint, uint>();

		public IDictionary<uint, string> Names { get { return m_Names; } }
		public IDictionary<uint, string> Groups { get { return m_Groups; } }
		public IDictionary<uint, uint> GroupOfId { get { return m_GroupOfId; } }

		public void Add(uint id, string name)
		{
			m_Names[id] = name;
		}

		public void AddGroup(uint groupId, string name)
		{
			m_Groups[groupId] = name;
		}

		/// <summary>
		/// Only the ids already added are put in the group; an empty range (idFrom above idTo)
		/// puts none.
		/// </summary>
		public void GrpInsertRange(uint idFrom, uint idTo, uint groupId)
		{
			foreach (uint id in m_Names.Keys)
			{
				if (id >= idFrom && id <= idTo)
					m_GroupOfId[id] = groupId;
			}
		}
	}
}
