// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the unit number and text set on it.
	/// </summary>
	public class CoEN_UNIT_TYPESClass : CoEN_UNIT_TYPES
	{
		public uint Value { get; private set; }
		public string Description { get; private set; }

		public void OLE_SetValue(uint value)
		{
			Value = value;
		}

		public void OLE_SetDescription(string value)
		{
			Description = value;
		}
	}
}
