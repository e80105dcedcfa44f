/*
 * Closes a client's database as a dispatcher-managed operation that requests no block. DoOperation
 * refreshes the operation's dispatcher timer only when OpenedCounter is exactly 1, then reports
 * progress. Its finally block clears the client's database name, closes the database unless an
 * exception was already caught, and passes any exception to Complete.
 */
using System;
using System.Resources;

using Zenledor.VDEFacade;


using System.Diagnostics;
using System.ComponentModel;

namespace Zenledor.VDESrv
{
	internal sealed class CloseDBOperation : BaseOperation
	{
		#region Constructors

        public CloseDBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject) : base(parentOperation, contextObject)
  		{
            m_OperationName = ResourceLoaderStr.GetString("OpCloseDBName");

            m_OperationAction = OperationActionType.BaseManagement;
            
            // BlockNone makes the dispatcher's IsCanBlocking grant this operation whatever other
            // clients hold.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.S;
		}

		#endregion

        #region Operation
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Trace.WriteLine("CloseDBOperation::DoOperation");

			Exception asyncOperationException = null;
			try
			{
			if (m_ContextObject.OpenedCounter == 1)
			{
                // An early return here still runs the finally block, so a stopped operation still
                // clears DBName, closes the database and calls Complete.
                if (this.IsStopped())
                    return;
                else
                    m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                if (this.IsStopped())
					return;
			}
            SendProgress(99, asyncOp, ResourceLoaderStr.GetString("OpCloseDBEnd"));

            } // end for try
			catch (Exception ex)
			{
                asyncOperationException = ex;
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
			} // end for catch
            finally
			{
                CurrentClientHandler.DBName = String.Empty; 
                // After a caught failure the close is skipped; a failure from DBClose itself is
                // reported and handed to Complete.
                if (asyncOperationException == null)
                    try
                    {
                        m_ContextObject.DBClose(m_CurrentHandler.CurrentClientHandler.ClientId);
                    }
                    catch (Exception ex)
                    {
                        asyncOperationException = ex;
                        Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    }
				Complete(asyncOperationException, asyncOp);
			} // end for finally
		}
		#endregion
    }
}
