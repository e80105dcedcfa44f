// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Keeps the point's properties. A channel's direction object is made when it is first asked
	/// for.
	/// </summary>
	public class CoAstdDict_PointPropClass : IAstdDict_PointProp
	{
		private readonly CoAstdDict_DescriptionClass m_Description = new CoAstdDict_DescriptionClass();
		private readonly Dictionary<int, OLEIntEnumClass> m_Directions = new Dictionary<int, OLEIntEnumClass>();

		public object Description
		{
			get { return m_Description; }
		}

		public int PointNumber { get; set; }
		public int Channels { get; set; }

		public IOLEIntEnum get_Direction(int nChannel)
		{
			OLEIntEnumClass direction;
			if (!m_Directions.TryGetValue(nChannel, out direction))
			{
				direction = new OLEIntEnumClass();
				m_Directions.Add(nChannel, direction);
			}
			return direction;
		}
	}
}
