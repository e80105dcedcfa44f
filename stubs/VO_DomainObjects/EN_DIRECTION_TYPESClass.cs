// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the direction set on it.
	/// </summary>
	public class EN_DIRECTION_TYPESClass : IEN_DIRECTION_TYPES
	{
		public uint Value { get; private set; }

		public void OLE_SetValue(uint value)
		{
			Value = value;
		}
	}
}
