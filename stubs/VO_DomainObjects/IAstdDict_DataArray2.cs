// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Measured samples and their attributes.
	/// </summary>
	public interface IAstdDict_DataArray2
	{
		IAstdDict_DataAttributes Attributes { get; set; }
		/// <summary>
		/// Copies lCount floats starting at pData (the first item of the caller's buffer).
		/// </summary>
		void SetDataFloat(int lCount, ref float pData);
	}
}
