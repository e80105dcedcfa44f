// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties common to signals.
	/// </summary>
	public interface IAstdDict_SignalProp
	{
		IOLEIntEnum UnitType { get; }
	}
}
