using System;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Represents an asynchronous operation controller for the GetInspectionReport operation
	/// </summary>
	public sealed class AOCInspRep : AsyncOperationController
	{
		#region members

		InspRepDataDO m_OperationResult = null;
		private readonly IGetInspectionReport m_GetReport = null;
		private Exception m_OpException = null;

		#endregion

		#region constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="ccontroller">Communication controller</param>
		/// <param name="filter">Filter parameters</param>
		public AOCInspRep(VDEConnectionController ccontroller, InspRep_FilterDO filter) :
			base(ccontroller)
		{
			// The request is started here in the constructor, so the result and error are only
			// filled in later by the base class callbacks.
			m_GetReport = (IGetInspectionReport) ccontroller.RemoteType;
			m_GetReport.BeginGetInspectionReport(filter);
		}

		#endregion

		#region properties

		/// <summary>
		/// Returns the operation result
		/// </summary>
		public InspRepDataDO OperationResult
		{
			get { return m_OperationResult; }
		}

		/// <summary>
		/// Returns error if exists
		/// </summary>
		public Exception Error
		{
			get { return m_OpException; }
		}

		#endregion

		#region AsyncOperationController overriden methods

		/// <summary>
		/// Gets the operation result
		/// </summary>
		protected override void GetOperationResult()
		{
			object result;
			// If the base operation reports no result, OperationResult stays null, so callers must
			// check Error as well.
			if (m_AsyncOperation.GetOperationResult(out result))
			{
				m_OperationResult = (InspRepDataDO) result;
			}
		}
		protected override void OnStateChanged(ServerStateArgs e)
		{
			base.OnStateChanged(e);
			// The error is captured only once the server reports the operation as finalised; until
			// then Error stays null.
			if (e.OperationSt.IsFinalised)
			{
				m_OpException = e.OperationSt.Error;
			}
		}
		#endregion
	}
}
