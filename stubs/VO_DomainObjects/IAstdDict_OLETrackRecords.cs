// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// The records of a track: amplitude, frequency and phase of each.
	/// </summary>
	public interface IAstdDict_OLETrackRecords
	{
		/// <summary>
		/// Makes the records lCount empty ones, to be filled by index.
		/// </summary>
		void OLE_Alloc(int lCount);
		/// <summary>
		/// Appends an empty record.
		/// </summary>
		void AddEmptyRecord();
		void set_Ampl(int nIndex, float pVal);
		void set_Freq(int nIndex, float pVal);
		void set_Phase(int nIndex, float pVal);
	}
}
