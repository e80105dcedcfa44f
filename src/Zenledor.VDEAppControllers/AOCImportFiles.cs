using System;

using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Represents a controller of AsyncOperation for import an inspection files (SDF files or/and converted to ASTD02|03 format dump files).
	/// </summary>
	internal class AOCImportFiles : AsyncOperationController
    {        
        readonly bool m_ImportInspections;
        readonly bool m_ImportFastTrends;
        readonly bool m_ImportDiagReports;
        Exception m_OpException;
        readonly FileTransferCollection m_TransferCollection;

        /// <summary>
        /// The server-side import starts inside the constructor, with the number of files to
        /// transfer and the kinds of data to take from them.
        /// </summary>
        public AOCImportFiles(ConnectionController ccontroller, System.Collections.Generic.List<string> dataFileNames, bool importInspections, bool importFastTrends, bool importDiagReports)
            : base(ccontroller)
        {
            m_ImportInspections = importInspections;
            m_ImportFastTrends = importFastTrends;
            m_ImportDiagReports = importDiagReports;
            m_TransferCollection = new FileTransferCollection(dataFileNames);

            VDEConnectivity.IImportFiles remote = (VDEConnectivity.IImportFiles)ccontroller.RemoteType;
            remote.ImportFiles(m_TransferCollection.TransferFilesCount, m_ImportInspections, m_ImportFastTrends, m_ImportDiagReports);
        }

        #region Methods

        public Exception Error
        {
            get { return m_OpException; }
        }

        /// <summary>
        /// Each call sends one block read from the local files to the server's transfer queue.
        /// </summary>
        protected override void PutNexData()
        {
            // read the block from file collection
            FileTransfersBlocksCollection data = m_TransferCollection.ReadBlock();
            // put the block to the queue of data transferring blocks                        
            m_AsyncOperation.NextData(data);
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            base.OnStateChanged(e);
            // The error is taken only when the operation has finished, so Error stays null while
            // it is running.
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
            }
        }
        #endregion Methods
    }
}
