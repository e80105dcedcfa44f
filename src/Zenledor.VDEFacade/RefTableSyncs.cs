/*
 * Keeps sync entries sorted by integer type code and hands out clones, so callers cannot change
 * stored entries.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTableSyncs
	{
		private SortedDictionary<int, RefTableSync> m_arrSyncTypes = new SortedDictionary<int, RefTableSync>();

		public RefTableSync[] GetAllSyncs()
		{
			RefTableSync[] result = new RefTableSync[m_arrSyncTypes.Count];
			int iLoop = 0;
			foreach( KeyValuePair<int, RefTableSync> kvp in m_arrSyncTypes ) result[iLoop++] = (RefTableSync)kvp.Value.Clone();
			return result;
		}

		/// <summary>
		/// A duplicate type code throws ArgumentException from SortedDictionary.Add; the given
		/// instance is stored without cloning.
		/// </summary>
		public void AddSync( RefTableSync sync ) { m_arrSyncTypes.Add( (int)sync.TypeID, sync ); }
		public RefTableSync GetSync( SyncTypes syncType )
		{
			RefTableSync reqElement = null;
			// Missing codes yield null; found entries are cloned before return.
			if( !m_arrSyncTypes.TryGetValue( (int)syncType, out reqElement ) )
			{
				return null;
			}
			else
			{
				return (RefTableSync)reqElement.Clone();
			}
		}
	}
}
