// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the point's settings. A channel's direction object is made when it is first asked
	/// for.
	/// </summary>
	public class CoAstdDict_PointPropClass : CoAstdDict_PointProp
	{
		private readonly CoAstdDict_DescriptionClass m_Description = new CoAstdDict_DescriptionClass();
		private readonly Dictionary<int, EN_DIRECTION_TYPESClass> m_Directions = new Dictionary<int, EN_DIRECTION_TYPESClass>();
		private readonly Dictionary<int, ushort> m_Angles = new Dictionary<int, ushort>();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}

		public int Channels { get; set; }
		public int PointNumber { get; set; }
		public string Suffix { get; set; }

		public IEN_DIRECTION_TYPES get_Direction(int nChannel)
		{
			EN_DIRECTION_TYPESClass direction;
			if (!m_Directions.TryGetValue(nChannel, out direction))
			{
				direction = new EN_DIRECTION_TYPESClass();
				m_Directions.Add(nChannel, direction);
			}
			return direction;
		}

		public void set_Angle(int nChannel, ushort pVal)
		{
			m_Angles[nChannel] = pVal;
		}

		/// <summary>
		/// The angle set for channel nChannel, 0 when none was set.
		/// </summary>
		public ushort get_Angle(int nChannel)
		{
			ushort angle;
			m_Angles.TryGetValue(nChannel, out angle);
			return angle;
		}
	}
}
