// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Settings of a machine or of a machine element: a description.
	/// </summary>
	public class AstdDict_MachinePropClass : IAstdDict_MachineProp, IAstdDict_MachineElementProp
	{
		private readonly AstdDict_DescriptionClass m_Description = new AstdDict_DescriptionClass();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}
	}
}
