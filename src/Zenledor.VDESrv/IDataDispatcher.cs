using System.Collections.Generic;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
    /// Interface for requests to the system(service).
	/// </summary>
	internal interface IDataDispatcher
	{
        /// <summary>
        /// Request for OS performing 
        /// </summary>
		bool RequestForOperaton(ref OperationHandler operation, out List<ExceptionOperationDescription> operationsList);
        /// <summary>
        /// Release ends a granted operation; ResetTimerOperation restarts its timeout, which would
        /// otherwise fire TimeoutExpired.
        /// </summary>
        void ReleaseOperation(OperationHandler operation);
        void ResetTimerOperation(OperationHandler operation);
        /// <summary>
        /// Requests maintenance
        /// </summary>
        /// <param name="stateInfo">Service information</param>
		void DoObserving(object stateInfo);
        /// <summary>
        /// The event of timeout expiration
        /// </summary>
		event TimeoutExpiredEventHandler TimeoutExpired;
		
	}
}
