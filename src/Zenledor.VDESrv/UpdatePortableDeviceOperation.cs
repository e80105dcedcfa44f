/*
 * Saves an edited portable device and its regular transducers in one transaction. It writes the
 * device row in TPORTABLEDEVICES, then, for each transducer, its TTRANSDUCERS row and the
 * TTRANSDUCER_MODELS row of its model. The constructor stores the device and sets the
 * structural-write action, block state and rights. DoExecute does nothing for an unchanged device
 * and rejects an empty identifier. It commits all updates together or rolls them all back, and
 * clears the device's change flag only after a successful commit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Update PortableDevice
    /// </summary>
    internal class UpdatePortableDeviceOperation : BaseOperation
    {
        #region Fields
        /// <summary>
        /// Device being saved; its IsChanged flag gates the work and is reset by DoExecute after
        /// commit.
        /// </summary>
        private readonly PortableDevice m_devInfo;
        #endregion

        #region constructors

        /// <summary>
        /// UpdatePortableDeviceOperation
        /// </summary>
        /// <param name="parentOperation">Parent operation</param>
        /// <param name="contextObject">Context Object (MainObject)</param>
        /// <param name="devInfo">PortableDevice</param>
        public UpdatePortableDeviceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, PortableDevice devInfo)
            : base(parentOperation, contextObject)
        {
            m_devInfo = devInfo;
            m_OperationName = ResourceLoaderStr.GetString("UpdatePortableDeviceOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion

        #region Methods

        #region DoExecute

        /// <summary>
        /// DoExecute
        /// </summary>
        public override void DoExecute()
        {
            // An unchanged device returns before any transaction or command is created, so nothing
            // reaches the database.
            if (!m_devInfo.IsChanged)
                return;

            SqlTransaction transaction = null;
            SqlCommand cmdDev = null;
            SqlCommand cmdTrs = null;
            SqlCommand cmdTrsModel = null;
            try
            {
                // The empty-identifier check throws inside the try, so the catch below sees
                // transaction still null, skips the rollback, reports the VDSrvException and
                // rethrows it.
                if (m_devInfo.Identifier == Guid.Empty)
                    throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, "UpdatePortableDeviceOperation", MessageType.VDE, -1, "UpdatePortableDeviceOperation", "Portable device id is empty", ReportType.Error);

                // All three commands are created with this transaction, as SqlClient requires on a
                // connection with a pending local transaction, so the device and transducer writes
                // succeed or fail as a unit.
                transaction = m_SQLConnection.BeginTransaction();

                cmdDev = new SqlCommand(@"UPDATE TPORTABLEDEVICES SET
                                                    PORTABLEDEVICE_TYPE_ID = @PortDevTypeID,
                                                    PORTABLEDEVNAME = @PortDevName,
                                                    VERSION = @Version,
                                                    SOFTVERSION_MAJOR = @SoftVersionMajor,
                                                    SOFTVERSION_MINOR = @SoftVersionMinor,
                                                    SOFTVERSION_RELEASE = @SoftVersionRelease,
                                                    SOFTVERSION_REVISION = @SoftVersionRevision,
                                                    SERIAL_NUMBER = @SerialNumber,
                                                    COMMENT = @Comment
                                                    WHERE PORTABLEDEVICE_ID = @PortDevID", m_SQLConnection, transaction);

                cmdDev.Parameters.AddWithValue("@PortDevTypeID", m_devInfo.DeviceType);
                cmdDev.Parameters.AddWithValue("@PortDevName", m_devInfo.Name);
                cmdDev.Parameters.AddWithValue("@Version", m_devInfo.Version);
                cmdDev.Parameters.AddWithValue("@SoftVersionMajor", m_devInfo.SoftVersionMajor);
                cmdDev.Parameters.AddWithValue("@SoftVersionMinor", m_devInfo.SoftVersionMinor);
                cmdDev.Parameters.AddWithValue("@SoftVersionRelease", m_devInfo.SoftVersionRelease);
                cmdDev.Parameters.AddWithValue("@SoftVersionRevision", m_devInfo.SoftVersionRevision);
                cmdDev.Parameters.AddWithValue("@SerialNumber", m_devInfo.SerialNumber);
                cmdDev.Parameters.AddWithValue("@Comment", m_devInfo.Comments);
                cmdDev.Parameters.AddWithValue("@PortDevID", m_devInfo.Identifier);
                cmdDev.ExecuteNonQuery();

                // With an empty array the loop is skipped and only the device row is written.
                Transducer[] trs = m_devInfo.RegularTransducers;

                cmdTrs = new SqlCommand(@"UPDATE TTRANSDUCERS SET
                                               SENSITIVITY = @Sensitivity,
                                               OFFSET = @Offset,
                                               SERIAL_NUMBER = @SerialNumber
                                               WHERE TRANSDUCER_ID = @TransId", m_SQLConnection, transaction);

                // Both transducer commands are built once and reused for every iteration, with
                // only their parameters changing.
                cmdTrsModel = new SqlCommand(@"UPDATE TTRANSDUCER_MODELS SET
                                               TRANSDUCERMODEL_NAME = @ModelName,
                                               UNIT_TYPE_ID = @UnitType,
                                               SENSITIVITY_UNIT_TYPE_ID = @SensitivityUnitType,
                                               TRANSDUCER_TYPE_ID = @TrsType,
                                               SENSITIVITYDEF = @SensitivityDef,
                                               OFFSETDEF = @OffsetDef,
                                               IS_PLUGANDPLAY = @IsPlugAndPlay
                                               WHERE TRANSDUCER_MODEL_ID = @TransModelId", m_SQLConnection, transaction);

                for (int i = 0; i < trs.Length; i++)
                {
                    // Clearing is needed because the command is reused; without it the second pass
                    // would add @Sensitivity and the other names a second time to the same
                    // command.
                    cmdTrs.Parameters.Clear();

                    cmdTrs.Parameters.AddWithValue("@Sensitivity", trs[i].Sensitivity);
                    cmdTrs.Parameters.AddWithValue("@Offset", trs[i].Offset);
                    cmdTrs.Parameters.AddWithValue("@SerialNumber", trs[i].SerialNumber);
                    cmdTrs.Parameters.AddWithValue("@TransId", trs[i].Identifier);

                    cmdTrs.ExecuteNonQuery();

                    // The model row is rewritten for each transducer, so if two transducers share
                    // a model identifier the model is updated twice and the later transducer's
                    // model values remain.
                    cmdTrsModel.Parameters.Clear();

                    cmdTrsModel.Parameters.AddWithValue("@ModelName", trs[i].Model.Name);
                    cmdTrsModel.Parameters.AddWithValue("@UnitType", trs[i].Model.SensorUnitType);
                    cmdTrsModel.Parameters.AddWithValue("@SensitivityUnitType", trs[i].Model.SensitivityUnitType);
                    cmdTrsModel.Parameters.AddWithValue("@TrsType", trs[i].Model.TransducerType);
                    cmdTrsModel.Parameters.AddWithValue("@SensitivityDef", trs[i].Model.SensitivityDef);
                    cmdTrsModel.Parameters.AddWithValue("@OffsetDef", trs[i].Model.OffsetDef);
                    // A true plug-and-play flag is stored as 1 and false as 0 through
                    // Convert.ToInt16.
                    cmdTrsModel.Parameters.AddWithValue("@IsPlugAndPlay", Convert.ToInt16(trs[i].Model.IsPlugAndPlay));
                    cmdTrsModel.Parameters.AddWithValue("@TransModelId", trs[i].Model.Identifier);

                    cmdTrsModel.ExecuteNonQuery();
                }

                transaction.Commit();
                // Resetting after Commit means a failure anywhere leaves IsChanged set, so a later
                // call still attempts the write.
                m_devInfo.ResetChangeFlag();
            }
            catch (Exception exc)
            {
                // Rolling back undoes the device update and any transducer rows already written in
                // earlier iterations.
                if (transaction != null)
                    transaction.Rollback();
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Each command is disposed separately because any of them may still be null,
                // depending on where a failure occurred.
                if (cmdDev != null)
                    cmdDev.Dispose();
                if (cmdTrs != null)
                    cmdTrs.Dispose();
                if (cmdTrsModel != null)
                    cmdTrsModel.Dispose();
            }
        }

        #endregion

        #endregion
    }
}
