/*
 * Stores direction entries keyed by their integer type code and hands out copies rather than
 * stored instances.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTableDirections
	{
		private SortedDictionary<int, RefTableDirection> m_arrDirTypes = new SortedDictionary<int, RefTableDirection>();

		public RefTableDirection[] GetAllDirections()
		{
			RefTableDirection[] result = new RefTableDirection[m_arrDirTypes.Count];
			int iLoop = 0;
			// Entries come out in ascending key order because the dictionary is sorted; each is a
			// Clone, so changing a returned item leaves the stored one intact.
			foreach( KeyValuePair<int, RefTableDirection> kvp in m_arrDirTypes ) result[iLoop++] = (RefTableDirection)kvp.Value.Clone();
			return result;
		}

		/// <summary>
		/// Stores the given instance itself; a second entry with the same type code throws
		/// ArgumentException.
		/// </summary>
		public void AddDirection( RefTableDirection direction ) { m_arrDirTypes.Add( (int)direction.TypeID, direction ); }
		public RefTableDirection GetDirection( DirectionTypes dirType )
		{
			RefTableDirection reqElement = null;
            // An unknown type returns null instead of throwing.
            if (!m_arrDirTypes.TryGetValue((int)dirType, out reqElement))
            {
				return null;
			}
			else
			{
				return (RefTableDirection)reqElement.Clone();
			}
		}
	}
}
