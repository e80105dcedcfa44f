/*
 * Reads the vbscript.xml file from the application's base directory into a byte array and returns
 * it whole; no database is used. Errors are only reported, not rethrown, so the caller receives
 * whatever m_Result holds at that point.
 */
using System;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class GetFormulaEditorConfigurationOperation : BaseOperation
    {
        private byte[] m_Result;

        public GetFormulaEditorConfigurationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetFormulaEditorConfigurationOperation");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = false;
        }

        public override void DoExecute()
        {
            try
            {
                using(FileStream fs = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vbscript.xml")))
                {
                    m_Result = new byte[fs.Length];
                    // A single Read call must fill the buffer sized to the file length; a shorter
                    // read is treated as an error.
                    if (fs.Read(m_Result, 0, m_Result.Length) != m_Result.Length)
                    {
                        throw new Exception("fs.Read() != m_Result.Length");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. If the file could not be opened, m_Result stays
                // null; after a short read it holds the allocated buffer.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }
    }
}
