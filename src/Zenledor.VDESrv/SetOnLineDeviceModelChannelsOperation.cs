/*
 * Replaces all channel links stored for one online device model inside a single SQL transaction.
 * The constructor only captures the device id and three channel lists, and marks the operation as
 * a structure write that needs a block and rights. DoExecute does the work: it deletes the
 * device's existing vibro, tacho, SAU and ASTD2 link rows, then inserts one row per list entry. An
 * entry also gets an ASTD2 row when its ASTD2 point number is not -1. A failure rolls the
 * transaction back before the exception is reported and rethrown, and GetResult hands back no
 * data.
 */
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal class SetOnLineDeviceModelChannelsOperation : BaseOperation
    {
        /// <summary>
        /// Id of the device model whose links are replaced; it filters every DELETE and is written
        /// into every inserted row.
        /// </summary>
        private readonly Guid m_DeviceId;
        /// <summary>
        /// The list reference is stored as given, so DoExecute reads whatever the list holds when
        /// it runs.
        /// </summary>
        private readonly List<ChannelConfigDO> m_arrVibro;
        private readonly List<ChannelConfigDO> m_arrTacho;
        /// <summary>
        /// SAU entries also carry Max and Min, which only the SAU link table stores.
        /// </summary>
        private readonly List<SauChannelConfigDO> m_arrSau;

        /// <summary>
        /// An empty list leaves that channel kind with no links for the device after execution. A
        /// null list makes DoExecute throw at Count, which rolls the transaction back.
        /// </summary>
        public SetOnLineDeviceModelChannelsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceId, List<ChannelConfigDO> arrVibro, List<ChannelConfigDO> arrTacho, List<SauChannelConfigDO> arrSau)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetOnLineDeviceChannelsOperation");
            m_DeviceId = deviceId;
            m_arrVibro = arrVibro;
            m_arrTacho = arrTacho;
            m_arrSau = arrSau;
            m_OperationAction = OperationActionType.StructWrite;

            // Requests the block state for structure writes, matching the StructWrite action set
            // above.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #region Override methods

        public override void DoExecute()
        {
            // Stays null if BeginTransaction throws, which is why the catch block rolls back only
            // through the null-conditional call.
            SqlTransaction operTransaction = null;

            // Создание необходимых команд
            SqlCommand dellVibroChLinksCMD = null;
            // Each command is declared outside the try so that finally can dispose those that were
            // created; any still null are skipped.
            SqlCommand setVibroChLinkCMD = null;
            SqlCommand delTachoChLinksCMD = null;
            SqlCommand setTachoChLinkCMD = null;
            SqlCommand delSauChLinksCMD = null;
            SqlCommand setSauChLinkCMD = null;

            try
            {
                // Стартуем транзакцию
                operTransaction = m_SQLConnection.BeginTransaction();
                // Удаление Vibro&P/T&RPM&CustomParam каналов 
                dellVibroChLinksCMD = new SqlCommand(@"DELETE FROM TASTD2_POINT_LINKS
                            WHERE ONLINE_DEVICE_MODEL_ID = @DEVICE_ID
                            DELETE FROM TONL_DEV_VIBRO_CH_LINKS
                            WHERE ONLINE_DEVICE_MODEL_ID = @DEVICE_ID", m_SQLConnection, operTransaction);

                // This batch deletes the device's ASTD2 point links before any insert loop runs,
                // because the vibro, tacho and SAU inserts all add ASTD2 rows. The later tacho and
                // SAU deletes do not touch that table, so without this delete the old ASTD2 rows
                // would remain beside the new ones.
                dellVibroChLinksCMD.Parameters.AddWithValue("@DEVICE_ID", m_DeviceId);

                dellVibroChLinksCMD.ExecuteNonQuery();

                // Создание связей в таблице TONL_DEV_VIBRO_CH_LINKS
                setVibroChLinkCMD = new SqlCommand(@"
                    INSERT INTO
                        TONL_DEV_VIBRO_CH_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, POINT_ID, CHANNEL_NUMBER)
                    VALUES (@DEVICE_ID, @CHANNEL_ID, @POINT_ID, @CHANNEL_NUMBER)
                    
                    IF @ASTD2_POINT_NUMBER <> -1
                    INSERT INTO
                        TASTD2_POINT_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                    VALUES (@DEVICE_ID, @CHANNEL_ID, @CHANNEL_NUMBER, @ASTD2_POINT_NUMBER)", m_SQLConnection, operTransaction);

                // One INSERT batch is reused, with its parameters cleared and re-added for each
                // entry. The IF adds the ASTD2 row only when ASTD2PointNumber differs from -1. For
                // example, a channel with ASTD2 number 12 yields one row in each table, while a
                // channel with number -1 yields only the vibro link row.
                for (int i = 0; i < m_arrVibro.Count; i++)
                {
                    setVibroChLinkCMD.Parameters.Clear();
                    setVibroChLinkCMD.Parameters.AddWithValue("@DEVICE_ID", m_DeviceId);
                    setVibroChLinkCMD.Parameters.AddWithValue("@CHANNEL_ID", m_arrVibro[i].PointChannelId);
                    setVibroChLinkCMD.Parameters.AddWithValue("@POINT_ID", m_arrVibro[i].PointId);
                    setVibroChLinkCMD.Parameters.AddWithValue("@CHANNEL_NUMBER", m_arrVibro[i].ChannelNumber);
                    setVibroChLinkCMD.Parameters.AddWithValue("@ASTD2_POINT_NUMBER", m_arrVibro[i].ASTD2PointNumber);

                    setVibroChLinkCMD.ExecuteNonQuery();
                }

                // Удаление каналов Фазы
                delTachoChLinksCMD = new SqlCommand(@"DELETE FROM TONL_DEV_TACHO_CH_LINKS
                    WHERE ONLINE_DEVICE_MODEL_ID = @DEVICE_ID", m_SQLConnection, operTransaction);

                delTachoChLinksCMD.Parameters.AddWithValue("@DEVICE_ID", m_DeviceId);

                delTachoChLinksCMD.ExecuteNonQuery();

                // Создание связей в таблице TONL_DEV_TACHO_CH_LINKS
                setTachoChLinkCMD = new SqlCommand(@"
                    INSERT INTO
                        TONL_DEV_TACHO_CH_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, POINT_ID, CHANNEL_NUMBER)
                    VALUES (@DEVICE_ID, @CHANNEL_ID, @POINT_ID, @CHANNEL_NUMBER)

                    IF @ASTD2_POINT_NUMBER <> -1
                    INSERT INTO
                        TASTD2_POINT_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                    VALUES (@DEVICE_ID, @CHANNEL_ID, @CHANNEL_NUMBER, @ASTD2_POINT_NUMBER)", m_SQLConnection, operTransaction);

                // Tacho entries follow the same pattern: each goes into TONL_DEV_TACHO_CH_LINKS
                // and, unless its ASTD2 number is -1, also into TASTD2_POINT_LINKS.
                for (int i = 0; i < m_arrTacho.Count; i++)
                {
                    setTachoChLinkCMD.Parameters.Clear();
                    setTachoChLinkCMD.Parameters.AddWithValue("@DEVICE_ID", m_DeviceId);
                    setTachoChLinkCMD.Parameters.AddWithValue("@CHANNEL_ID", m_arrTacho[i].PointChannelId);
                    setTachoChLinkCMD.Parameters.AddWithValue("@POINT_ID", m_arrTacho[i].PointId);
                    setTachoChLinkCMD.Parameters.AddWithValue("@CHANNEL_NUMBER", m_arrTacho[i].ChannelNumber);
                    setTachoChLinkCMD.Parameters.AddWithValue("@ASTD2_POINT_NUMBER", m_arrTacho[i].ASTD2PointNumber);

                    setTachoChLinkCMD.ExecuteNonQuery();
                }

                // Удаление каналов SAU
                delSauChLinksCMD = new SqlCommand(@"DELETE FROM dbo.TONL_DEV_SAU_CH_LINKS WHERE ONLINE_DEVICE_MODEL_ID = @DevId", m_SQLConnection, operTransaction);

                // The SAU commands use the parameter names @DevId, @ChannelId and so on instead of
                // the upper-case names used elsewhere, so the names added here must match this SQL
                // text.
                delSauChLinksCMD.Parameters.AddWithValue("@DevId", m_DeviceId);

                delSauChLinksCMD.ExecuteNonQuery();

                // Вставка строчек в таблицу привязки каналов (SAU)
                setSauChLinkCMD = new SqlCommand(@"INSERT INTO
                    TONL_DEV_SAU_CH_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID,POINT_ID,CHANNEL_NUMBER,MAX_VALUE,MIN_VALUE)
                    VALUES(@DevId, @ChannelId, @PointId, @ChannelNumber,@MaxVal, @MinVal)

                    IF @ASTD2_POINT_NUMBER <> -1
                    INSERT INTO
                        TASTD2_POINT_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                    VALUES (@DevId, @ChannelId, @ChannelNumber, @ASTD2_POINT_NUMBER)", m_SQLConnection, operTransaction);

                for (int i = 0; i < m_arrSau.Count; i++)
                {
                    setSauChLinkCMD.Parameters.Clear();
                    setSauChLinkCMD.Parameters.AddWithValue("@DevId", m_DeviceId);
                    setSauChLinkCMD.Parameters.AddWithValue("@ChannelId", m_arrSau[i].PointChannelId);
                    setSauChLinkCMD.Parameters.AddWithValue("@PointId", m_arrSau[i].PointId);
                    setSauChLinkCMD.Parameters.AddWithValue("@ChannelNumber", m_arrSau[i].ChannelNumber);
                    // AddWithValue infers the SQL parameter type from the .NET type of Max and
                    // Min.
                    setSauChLinkCMD.Parameters.AddWithValue("@MaxVal", m_arrSau[i].Max);
                    setSauChLinkCMD.Parameters.AddWithValue("@MinVal", m_arrSau[i].Min);
                    setSauChLinkCMD.Parameters.AddWithValue("@ASTD2_POINT_NUMBER", m_arrSau[i].ASTD2PointNumber);

                    setSauChLinkCMD.ExecuteNonQuery();
                }

                // Until this commit, any exception in a later step makes the catch block undo
                // every delete and insert made so far.
                operTransaction.Commit();
            }
            catch (Exception ex)
            {
                // After the rollback, the exception is reported with the client and database
                // names. The bare throw then rethrows it with its original stack trace.
                operTransaction?.Rollback();
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Runs on both success and failure, releasing each command that was created.
                dellVibroChLinksCMD?.Dispose();
                setVibroChLinkCMD?.Dispose();
                delTachoChLinksCMD?.Dispose();
                setTachoChLinkCMD?.Dispose();
                delSauChLinksCMD?.Dispose();
                setSauChLinkCMD?.Dispose();
            }
        }

        /// <summary>
        /// Получение результата выполнения операции
        /// </summary>
        /// <param name="Result">Выходной результат</param>
        /// <returns>Истина если результат был получен успешно</returns>
        public override bool GetResult(out object Result)
        {
            // The operation only writes, so there is no result object; true reports that the
            // result was obtained.
            Result = null;
            return true;
        }
        #endregion

    }
}
