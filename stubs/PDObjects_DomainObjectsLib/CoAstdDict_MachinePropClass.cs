// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_MachinePropClass : IAstdDict_MachineProp
	{
		private readonly CoAstdDict_DescriptionClass m_Description = new CoAstdDict_DescriptionClass();

		public object Description
		{
			get { return m_Description; }
		}
	}
}
