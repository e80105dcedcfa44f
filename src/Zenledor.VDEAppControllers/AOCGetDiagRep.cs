/*
 * Asks the server for a diagnostic report that matches a filter, and keeps the report and any
 * error once the operation ends. The request is sent from the constructor.
 */
using System;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
    /// <summary>
    /// Класс AOCGetDiagRep
    /// </summary>
    sealed public class AOCGetDiagRep : AsyncOperationController
    {
        #region Fields

        DiagRepDOBase m_OperationResult;
        Exception m_OpException;
        #endregion Fields

        #region Constructor

        public AOCGetDiagRep(ConnectionController ccontroller, DiagRepFilterDO filter)
            : base(ccontroller)
        {
            ccontroller.RemoteType.BeginGetDiagRep(filter);
        }

        #endregion Constructor

        #region Properties

        public DiagRepDOBase OperationResult
        {
            get { return m_OperationResult; }
        }

        public Exception Error
        {
            get { return m_OpException; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The result is cast directly, so a non-null value of another type throws
        /// InvalidCastException, while a null result is stored as null.
        /// </summary>
        protected override void GetOperationResult()
        {
            object data;
            if (m_AsyncOperation.GetOperationResult(out data))
            {
                m_OperationResult = (DiagRepDOBase)data;
            }
        }

        /// <summary>
        /// The error is copied only when the operation is finalised, so Error stays null until
        /// then.
        /// </summary>
        protected override void OnStateChanged(ServerStateArgs e)
        {
            base.OnStateChanged(e);
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
            }
        }
        #endregion Methods
    }
}
