/*
 * Sets the version number stored in TVERSION_INFO to a given lower value, running as an SQL
 * data-write operation that requests write blocking and W rights. The constructor sets up the base
 * operation and clamps the target version. DoExecute formats that number into a T-SQL batch and
 * runs it on the operation's connection. GetResult then reports success with no payload.
 */
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class DecreaseDBVersionOperation : BaseOperation
    {
        #region MSSQL scripts
        /// <summary>
        /// The batch first reads DBVERSION_NUM from one row into a variable. It then updates only
        /// the rows whose version equals that value, replacing it with the formatted target.
        /// </summary>
        const string SQL_QUERY_PATTERN = @"
            DECLARE @CURRENT_VERSION_NUM INTEGER
            SET @CURRENT_VERSION_NUM = (SELECT TOP(1) DBVERSION_NUM FROM TVERSION_INFO) 

            UPDATE TVERSION_INFO
            SET DBVERSION_NUM = {0}
            WHERE DBVERSION_NUM = @CURRENT_VERSION_NUM";

        #endregion
        readonly private int m_LowerDBVersion;

        public DecreaseDBVersionOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, int lowerVersion) :
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpDecreaseDBVersionOperation");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;
            // Negative targets become zero, so the pattern never receives a negative number; for
            // example, -3 is stored as 0 and 7 stays 7.
            m_LowerDBVersion = lowerVersion < 0 ? 0 : lowerVersion;
        }

        private string _SQL_Query_String
        {
            get
            {
                // The integer is placed into the pattern's {0} slot; for example, 5 produces "SET
                // DBVERSION_NUM = 5".
                return string.Format(SQL_QUERY_PATTERN, m_LowerDBVersion);
            }
        }

        public override void DoExecute()
        {
            using (System.Data.SqlClient.SqlCommand SQLSetDBVersion = new System.Data.SqlClient.SqlCommand(_SQL_Query_String, m_SQLConnection))
            {
                SQLSetDBVersion.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// There is no payload, so this always reports success with a null result, whatever
        /// DoExecute did.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
