// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Keeps the value set on it; 0 until one is set.
	/// </summary>
	public class OLEIntEnumClass : IOLEIntEnum
	{
		public uint Value { get; private set; }

		public void OLE_SetValue(uint value)
		{
			Value = value;
		}
	}
}
