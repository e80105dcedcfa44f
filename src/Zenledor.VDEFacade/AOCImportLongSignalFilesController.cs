/*
 * Imports a set of local long-signal files into the database through the server. The constructor
 * wraps the files in a transfer collection and starts the remote import with their count and the
 * inspection source. The base controller then calls PutNexData to send each next block and
 * GetOperationResult to pick up the per-file results. OnStateChanged keeps the final error.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    internal sealed class AOCImportLongSignalFilesController : AsyncOperationController
    {
        List<ImportFileResultDO> m_OperationResult;
        System.Exception m_OpException;

        readonly FileTransferCollection m_TransferCollection;

        public AOCImportLongSignalFilesController(ConnectionController ccontroller, List<String> DataFileNames,
            bool isHaveManualData, InspectionsSource inspectionsSource)
            : base(ccontroller)
        {
            m_TransferCollection = new FileTransferCollection(DataFileNames);

            IVDEFileOperations fileOperations = ccontroller.RemoteType as IVDEFileOperations;
            fileOperations.ImportLongSignalPointsDataToDB(m_TransferCollection.TransferFilesCount, inspectionsSource);
        }

        public List<ImportFileResultDO> OperationResult
        {
            get { return m_OperationResult; }
        }

        public System.Exception Error
        {
            get { return m_OpException; }
        }

        protected override void GetOperationResult()
        {
            object opSt;

            if (m_AsyncOperation.GetOperationResult(out opSt))
            {
                // m_OperationResult stays null until the server returns a result.
                m_OperationResult = (List<ImportFileResultDO>)opSt;
            }
        }

        protected override void PutNexData()
        {
            // Each call reads the collection's next block, so the transfer advances one block per
            // call.
            FileTransfersBlocksCollection dataToSend = m_TransferCollection.ReadBlock();
            m_AsyncOperation.NextData(dataToSend);
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            // The error is stored before the base handler runs, so subscribers see it with the
            // final state.
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
            }
            base.OnStateChanged(e);
        }
    }
}
