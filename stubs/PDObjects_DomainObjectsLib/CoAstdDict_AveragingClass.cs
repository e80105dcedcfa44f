// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_AveragingClass : IAstdDict_Averaging
	{
		private readonly OLEIntEnumClass m_AverageSyncType = new OLEIntEnumClass();

		public int AverageCount { get; set; }

		public IOLEIntEnum AverageSyncType
		{
			get { return m_AverageSyncType; }
		}
	}
}
