// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the point's settings. A channel's direction object is made when it is first asked
	/// for, and set_Direction copies the value of the one given.
	/// </summary>
	public class AstdDict_PointPropClass : IAstdDict_PointProp
	{
		private readonly AstdDict_DescriptionClass m_Description = new AstdDict_DescriptionClass();
		private readonly Dictionary<int, OLEIntEnumClass> m_Directions = new Dictionary<int, OLEIntEnumClass>();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}

		public int Channels { get; set; }
		public string Suffix { get; set; }
		public int PointNumber { get; set; }

		public IEN_DIRECTION_TYPES get_Direction(int nChannel)
		{
			OLEIntEnumClass direction;
			if (!m_Directions.TryGetValue(nChannel, out direction))
			{
				direction = new OLEIntEnumClass();
				m_Directions.Add(nChannel, direction);
			}
			return direction;
		}

		public void set_Direction(int nChannel, IEN_DIRECTION_TYPES pVal)
		{
			get_Direction(nChannel).OLE_SetValue(pVal.OLE_GetValue());
		}
	}
}
