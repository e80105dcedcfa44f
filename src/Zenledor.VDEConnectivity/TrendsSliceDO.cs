/*
 * One slice of trend values tied to an event ID, with each float keyed by a DataIdentifierDO.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class TrendsSliceDO
	{
		public TrendsSliceDO() {}

		private Guid m_EventId = Guid.Empty;
		public Guid EventID
		{
			get { return m_EventId; }
			set { m_EventId = value; }
		}

		/// <summary>
		/// Keys use the equality of DataIdentifierDO, and the setter can replace the dictionary
		/// with null.
		/// </summary>
		private IDictionary<DataIdentifierDO, float> m_Values = new Dictionary<DataIdentifierDO, float>();
		public IDictionary<DataIdentifierDO, float> Values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}
	}
}
