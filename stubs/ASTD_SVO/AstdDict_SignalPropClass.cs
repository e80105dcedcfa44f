// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Settings of a signal of a kind the stand-in knows no more about.
	/// </summary>
	public class AstdDict_SignalPropClass : IAstdDict_SignalProp
	{
		private readonly AstdDict_DescriptionClass m_Description = new AstdDict_DescriptionClass();
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}
	}
}
