/*
 * Saves the rotation settings of one element model in a single SQL transaction. DoExecute first
 * sorts the rotations into three field lists (new, changed and marked for deletion) and then runs
 * the deletes, inserts and updates in that order. Any exception is reported, the transaction is
 * rolled back and the exception is rethrown. All three write methods depend on m_Transaction
 * having been opened by DoExecute.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
namespace Zenledor.VDESrv
{
    class SetRotationsOperation : BaseOperation
    {
        /// <summary>
        /// Holds the transaction opened in DoExecute so the write methods can enlist their commands
        /// in it. It is set back to null right after the commit, so the catch block rolls back only
        /// a transaction that is still open.
        /// </summary>
        private SqlTransaction m_Transaction = null;
        readonly Guid m_ElementModelId;
        readonly RotationDO[] m_arrRotations;
        /// <summary>
        /// ProcessData fills these three lists, and Delete, Add and Update read them in turn.
        /// </summary>
        readonly List<RotationDO> m_arrAdded = new List<RotationDO>();
        readonly List<RotationDO> m_arrUpdated = new List<RotationDO>();
  
        readonly List<Guid> m_arrDeleted = new List<Guid>();

        public SetRotationsOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid ElementModelId,
            RotationDO[] arrRotations)
            : base(parentOperation,
                   contextObject)
        {
            m_ElementModelId = ElementModelId;
            m_arrRotations = arrRotations;

            m_OperationName = ResourceLoaderStr.GetString("SetRotationsOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        #region BaseOperation Members

        /// <summary>
        /// The operation returns no data. Result is always null and the call always reports
        /// success.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        public override void DoExecute()
        {
            try
            {
                // ProcessData must run before the writes because it fills the lists they iterate.
                m_Transaction = m_SQLConnection.BeginTransaction();

                ProcessData();
                // Deletes run before inserts so that a rotation number freed by a deletion can be
                // reused. For example, if the row with number 3 is deleted and a new rotation
                // numbered 3 is added, the existence check in Add then finds no row and inserts
                // one instead of only rewriting an existing comment.
                Delete();
                Add();
                Update();

                m_Transaction.Commit();
                m_Transaction = null;
            }
            catch (Exception exc)
            {
                VDException.Report(exc,
                    m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_ContextObject.DBName);

                // If Commit itself throws, m_Transaction is still set here, so a rollback is
                // attempted.
                if (m_Transaction != null)
                {
                    m_Transaction.Rollback();
                    m_Transaction = null;
                }
                throw;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Sorts each rotation by its identifier and flags. An empty identifier goes to the added
        /// list. A stored, changed rotation that is not marked for deletion goes to the updated
        /// list. A stored rotation marked for deletion goes to the deleted list. Null entries are
        /// skipped, and stored rotations that are unchanged and not marked are left out entirely.
        /// </summary>
        protected void ProcessData()
        {
            for (int i = 0; i < m_arrRotations.Length; i++)
            {
                RotationDO Rotation = m_arrRotations[i];

                if (Rotation == null)
                    continue;

                if (Rotation.Properties.Identifier == Guid.Empty)
                    m_arrAdded.Add(Rotation);
                else if (Rotation.Properties.Identifier != Guid.Empty
                    && Rotation.Properties.IsChanged && !Rotation.IsToDelete)
                    m_arrUpdated.Add(Rotation);
                else if (Rotation.Properties.Identifier != Guid.Empty
                    && Rotation.IsToDelete)
                    m_arrDeleted.Add(Rotation.Properties.Identifier);
            }
        }
        protected void Delete()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_SQLConnection.CreateCommand();
                cmd.Transaction = m_Transaction;
                // One command is reused for every identifier; only its parameter is replaced on
                // each pass.
                cmd.CommandText =
                                "DELETE FROM TROTATION_SETTINGS WHERE ROTATION_SETTING_ID = @Id";

                foreach (Guid Id in m_arrDeleted)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@Id", Id);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
        protected void Add()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_SQLConnection.CreateCommand();
                cmd.Transaction = m_Transaction;
                // Works as an upsert keyed on the rotation number within the element model. If no
                // row has this number, a row is inserted with the new identifier. Otherwise the
                // existing row's identifier is read into @ExistingRotation and only its COMMENT is
                // overwritten.
                cmd.CommandText = " DECLARE @ExistingRotation AS uniqueidentifier\r\n\r\n" +
                                        "                                        IF not exists\r\n" +
                                        "                                            (SELECT ROTATION_SETTING_ID FROM  TROTATION_SETTINGS WHERE ROTATION_NUMBER = @number \r\n" +
                                        "                                            AND  ELEMENT_MODEL_SETTING_ID = @elementModelId)\r\n\r\n" +
                                        "                                            INSERT INTO TROTATION_SETTINGS(ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID,\r\n" +
                                        "                                            COMMENT, ROTATION_NUMBER) VALUES(@rotationId, @elementModelId, @comment, @number)\r\n\r\n" +
                                        "                                         ELSE\r\n\r\n" +
                                        "                                            SELECT @ExistingRotation = ROTATION_SETTING_ID FROM  TROTATION_SETTINGS WHERE ROTATION_NUMBER = @number \r\n" +
                                        "                                            AND  ELEMENT_MODEL_SETTING_ID = @elementModelId\r\n\r\n" +
                                        "                                            UPDATE TROTATION_SETTINGS SET \r\n" +
                                        "                                                COMMENT = @comment\r\n" +
                                        "                                            WHERE ROTATION_SETTING_ID = @ExistingRotation";


                foreach (RotationDO Rotation in m_arrAdded)
                {
                    // A fresh identifier is generated before the insert and written back onto the
                    // caller's rotation object.
                    Rotation.Properties.Identifier = Guid.NewGuid();

                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@rotationId", Rotation.Properties.Identifier);
                    // m_ElementModelId is bound only here. Update and Delete locate rows by
                    // ROTATION_SETTING_ID alone.
                    cmd.Parameters.AddWithValue("@elementModelId", m_ElementModelId);
                    cmd.Parameters.AddWithValue("@comment", Rotation.Properties.Comments);
                    cmd.Parameters.AddWithValue("@number", Rotation.Properties.Number);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
        protected void Update()
        {
            SqlCommand cmd = m_SQLConnection.CreateCommand();
            cmd.Transaction = m_Transaction;
            // Rewrites both the comment and the number of each changed rotation, locating the row
            // by its stored identifier.
            cmd.CommandText = "UPDATE TROTATION_SETTINGS SET \r\n" +
                                "                                        COMMENT = @comment, ROTATION_NUMBER = @number\r\n" +
                                    "                                        WHERE ROTATION_SETTING_ID = @rotationId";


            foreach (RotationDO Rotation in m_arrUpdated)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@rotationId", Rotation.Properties.Identifier);
                cmd.Parameters.AddWithValue("@comment", Rotation.Properties.Comments);
                cmd.Parameters.AddWithValue("@number", Rotation.Properties.Number);
                cmd.ExecuteNonQuery();
            }
        }
        #endregion Private Methods        
    }
}
