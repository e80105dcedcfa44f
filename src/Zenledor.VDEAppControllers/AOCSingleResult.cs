/*
 * Wraps an asynchronous server operation that yields one value of type T, and records its typed
 * result, whether it ended canceled and any error reported with its final state. A caller blocks
 * in WaitOperation, while the base controller's overrides GetOperationResult and OnStateChanged
 * fill in the values read through the three properties.
 */
using System;
using System.Threading;
using System.Security.Permissions;
using System.Globalization;

using Zenledor.VDEFacade;
using Zenledor.VDECommon;


namespace Zenledor.VDEAppControllers
{
    public class AOCSingleResult<T> : AsyncOperationController
    {
        private T m_OperationResult;
        private bool m_Canceled = false;
        private Exception m_OpException = null;
        private static CultureInfo m_AppCulture;

        static AOCSingleResult()
        {
            m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();
        }

        public AOCSingleResult(ConnectionController ccontroller) : base(ccontroller)
        {
        }

        /// <summary>
        /// WaitAny returns the lowest index among signaled handles, so if cancellation and the
        /// second handle are both signaled, 0 wins and Cancel runs. The method then waits again on
        /// the second handle, so it returns only after that handle is signaled either way.
        /// </summary>
        public void WaitOperation(WaitHandle canceled)
        {
            WaitHandle[] waitHandles = new WaitHandle[] 
            {
                canceled,
                m_EventOperationBusy,
            };

            if (0 == WaitHandle.WaitAny(waitHandles))
            {
                Cancel();
                m_EventOperationBusy.WaitOne();
            }
        }

        public bool Canceled
        {
            get { return m_Canceled; }
        }

        public Exception Error
        {
            get { return m_OpException; }
        }

        public T OperationResult
        {
            get { return m_OperationResult; }
        }


        protected override void GetOperationResult()
        {
            object res;
            // The result is cast and stored only when GetOperationResult returns true.
            if (m_AsyncOperation.GetOperationResult(out res))
            {
                // A null result with a value-type T, or an object of another type, makes this cast
                // throw.
                m_OperationResult = (T)res;
            }
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            base.OnStateChanged(e);

            if (e.OperationSt.IsFinalised)
            {
                // Error and cancellation are recorded exclusively: with an error set, m_Canceled
                // keeps its previous value.
                if (e.OperationSt.Error == null)
                m_Canceled = e.OperationSt.IsCanceled; 
                else m_OpException = e.OperationSt.Error;
            }
        }
    }

}
