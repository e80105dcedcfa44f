/*
 * Starts a server-side export of ORT point data and turns the results into files on local disk.
 * The constructor creates a transfer collection and then requests the export. GetOperationResult
 * either writes the received file blocks through that collection or stores the export task list.
 * At finalisation, OnStateChanged looks up each task's downloaded temporary file. According to the
 * format, it unpacks it, moves it or dumps it via an inspection file, and then removes the
 * download. Nothing is written unless the task list was stored before finalisation.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using SharpZipLib = ICSharpCode.SharpZipLib;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Represents a controller of AsyncOperation for down-loading an ORT points data (SDF files or/and converted to ASTD02|03 format dump files) to disk.
	/// </summary>
	sealed public class AOCExportORTPointsController : AsyncOperationController
    {
        #region Fields

        /// <summary>
        /// Error from the server, set only once the operation is finalised.
        /// </summary>
        Exception m_OpException;
        /// <summary>
        /// Writes received blocks to local files and records the local name of each remote file; it
        /// is assigned once, in the constructor.
        /// </summary>
        readonly FileTransferCollection m_TransferCollection;

        /// <summary>
        /// Export tasks, each with a temporary name, a destination and a format; it stays null
        /// until the server sends them.
        /// </summary>
        List<SQL2FileTransferTaskDO> m_ExportResult;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Construction sends the export request, so the operation has started by the time the
        /// object is returned.
        /// </summary>
        public AOCExportORTPointsController(VDEConnectionController ccontroller, Guid shopID, Guid machineID, Guid[] ortPointIDs,
                                                       ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
            : base(ccontroller)
        {
            // With SingleFile, the transfer is rooted in the destination's folder; for example,
            // C:\Ort\points.xls gives C:\Ort. Any other option uses the destination as the folder.
            m_TransferCollection = new FileTransferCollection(storeAs == ExportStorageOption.SingleFile
                                                               ? Path.GetDirectoryName(destination)
                                                               : destination);

            // Made after the collection exists, so blocks that arrive can be written straight
            // away.
            ccontroller.RemoteType.ExportORTPointsDataToFile(shopID, machineID, ortPointIDs,
                                                                     formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Null until finalisation, and afterwards too if the operation reported no error.
        /// </summary>
        public Exception Error
        {
            get { return m_OpException; }
        }

        /// <summary>
        /// The server's task list, or null if it never arrived.
        /// </summary>
        public List<SQL2FileTransferTaskDO> Result
        {
            get { return m_ExportResult; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each call deals with one result. Block collections are written to disk, a task list
        /// replaces any earlier one, and anything else, including no result, is ignored.
        /// </summary>
        protected override void GetOperationResult()
        {
            object data;
            if (m_AsyncOperation.GetOperationResult(out data))
            {
                if (data is FileTransfersBlocksCollection)
                {
                    var blocks = (FileTransfersBlocksCollection)data;
                    foreach (var transfersBlock in blocks.TransfersBlocks)
                    {
                        // Blocks are written in the collection's order.
                        m_TransferCollection.WriteBlock(transfersBlock);
                    }
                }
                else if (data is List<SQL2FileTransferTaskDO>)
                {
                    m_ExportResult = (List<SQL2FileTransferTaskDO>)data;
                }
            }
        }

        /// <summary>
        /// True only when the file opens as a zip and its headers test sound; the entry data is not
        /// checked, because testData is false.
        /// </summary>
        static bool IsArchive(string fileName)
        {
            try
            {
                using (var zipFile = new SharpZipLib.Zip.ZipFile(fileName))
                {
                    return zipFile.TestArchive(false);
                }
            }
            catch (Exception)
            {
                // A missing or non-zip file makes the open throw, and that is returned as false.
                return false;
            }
        }

        /// <summary>
        /// Writes the bytes of each entry to the destination path through a 2048-byte buffer until
        /// Read returns 0.
        /// </summary>
        static void inflate(string source, string destination)
        {
            using (var zipStream = new SharpZipLib.Zip.ZipInputStream(File.OpenRead(source)))
            {
                while (zipStream.GetNextEntry() != null)
                {
                    using (var fileStream = File.Create(destination))
                    {
                        int length;
                        var buffer = new byte[2048];
                        while ((length = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                            fileStream.Write(buffer, 0, length);
                    }
                }
            }
        }

        /// <summary>
        /// The base runs first; only at finalisation does this method turn each task's download
        /// into its output file.
        /// </summary>
        protected override void OnStateChanged(ServerStateArgs e)
        {
            base.OnStateChanged(e);
            if (e.OperationSt.IsFinalised)
            {
                m_OpException = e.OperationSt.Error;
                // Maps each remote temporary name to the local file that was received for it.
                var fileNames = m_TransferCollection.Remote2LocalFilesNamesDict;
                if (m_ExportResult != null)
                    foreach (var exported in m_ExportResult)
                    {
                        string source;
                        // Tasks with no received file are skipped, with no file created or
                        // removed.
                        if (fileNames.TryGetValue(exported.TmpZipFileName, out source))
                        {
                            var destination = exported.Destination;

                            // Ensure the exists destination path
                            if (!Directory.Exists(Path.GetDirectoryName(destination)))
                                Directory.CreateDirectory(Path.GetDirectoryName(destination));

                            // Delete previous files
                            File.Delete(destination);

                            // Deleting a missing file does not throw. Clearing the destination
                            // lets File.Move in the 3.0 case succeed, since Move throws on an
                            // existing target.
                            switch (exported.FileFormat)
                            {
                                // Unpacks the download into the destination. A non-zip download
                                // writes no destination file, and the download is deleted
                                // regardless.
                                case ExportDataFormat.SDFNObinary: // Archive
                                    try
                                    {
                                        if (IsArchive(source))
                                            inflate(source, destination);
                                    }
                                    finally
                                    {
                                        File.Delete(source);
                                    }
                                    break;
                                // The download is moved unchanged. After a successful move the
                                // Delete has nothing to remove; if the move throws, it still
                                // removes the download.
                                case ExportDataFormat.SDFNObinary3_0: // Archive
                                    try
                                    {
                                        File.Move(source, destination);
                                    }
                                    finally
                                    {
                                        File.Delete(source);
                                    }
                                    break;
                                // Unpacks the zip into a temporary file, opens it read-only as an
                                // inspection file and dumps all its inspections into one file at
                                // the destination.
                                case ExportDataFormat.ConvertedASTD02_ASTD03: // Dump
                                    // Empty unless a temporary file was created, and that decides
                                    // whether the finally block deletes one.
                                    string emptyFile = String.Empty;
                                    Astd3VDInspectionFile db = null;
                                    try
                                    {
                                        if (IsArchive(source))
                                        {
                                            // GetTempPath ends with a separator, so the random
                                            // name completes a path in the temp folder.
                                            emptyFile = Path.GetTempPath() + Path.GetRandomFileName();
                                            inflate(source, emptyFile);
                                            db = new Astd3VDInspectionFile();
                                            db.Open(emptyFile, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
                                            string errors;
                                            db.DumpXLS(destination, DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE, DUMP_MODE.Regular, out errors);
                                        }
                                    }
                                    finally
                                    {
                                        // Closing first releases the temporary file before it is
                                        // deleted.
                                        if (db != null) db.Close();
                                        File.Delete(source);
                                        if (!String.IsNullOrEmpty(emptyFile))
                                            File.Delete(emptyFile);
                                    }
                                    break;
                            }
                        }
                    }
            }
        }
        #endregion Methods
    }
}
