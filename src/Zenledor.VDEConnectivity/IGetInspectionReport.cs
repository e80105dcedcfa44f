/*
 * A single void call that starts an inspection report for the records a filter object selects.
 */
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// GetInspectionReport interface definition.
	/// </summary>
	public interface IGetInspectionReport
	{
		#region Methods

		void BeginGetInspectionReport(InspRep_FilterDO filter);

		#endregion	// Methods
	}
}
