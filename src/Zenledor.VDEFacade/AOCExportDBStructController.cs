/*
 * Exports the database structure from the server into a local file. The constructor starts the
 * export on the remote object, and GetOperationResult writes each batch of received blocks through
 * a transfer collection placed in the target file's directory. Once the operation is finalised,
 * OnStateChanged keeps its error and renames the first received file to the requested name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    internal sealed class AOCExportDBStructController : AsyncOperationController
    {
        System.Exception m_OpException;
        readonly FileTransferCollection m_TransferCollection;
        readonly String m_FileName;

        public AOCExportDBStructController(ConnectionController ccontroller, String fileName, ExportDBStructMode exportMode)
            : base(ccontroller)
        {
            m_FileName = fileName;
            m_TransferCollection = new FileTransferCollection(Path.GetDirectoryName(fileName));

            // RemoteType must implement IExportImportDBStructureOperation; otherwise the as-cast
            // yields null and this call throws.
            IExportImportDBStructureOperation exportObj = ccontroller.RemoteType as IExportImportDBStructureOperation;
            exportObj.BeginExportDBStructure(exportMode);
        }

        public System.Exception Error
        {
            get { return m_OpException; }
        }

        protected override void GetOperationResult()
        {
            object opSt;
            // Nothing is written when no result is ready.
            if (m_AsyncOperation.GetOperationResult(out opSt))
            {
                FileTransfersBlocksCollection dataToRecive = (FileTransfersBlocksCollection)opSt;

                foreach (FileTransferBlock block in dataToRecive.TransfersBlocks)
                {
                    m_TransferCollection.WriteBlock(block);
                }
            }
        }

        protected override void OnStateChanged(ServerStateArgs e)
        {
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
                List<String> files = m_TransferCollection.GetReceivedFileNames();
                if (files.Count != 0)
                {
                    // Only the first received file is renamed; any others stay in the directory.
                    File.Move(files[0], m_FileName);
                }
            }
            base.OnStateChanged(e);
        }
    }
}
