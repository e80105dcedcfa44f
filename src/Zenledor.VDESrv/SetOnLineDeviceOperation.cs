/*
 * Updates one row of TONLINE_DEVICES, found by ONLINE_DEVICE_ID, from the connection settings of
 * an OnLineDeviceDO. Whether Properties is an ExtendedOnlineDevice decides both the statement and
 * its parameter list. The extended form adds DNS name, TCP port and FTP port to the common serial
 * number, port, speed, address and logical number. A null device makes DoExecute return without
 * touching the database, and GetResult returns no data.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal sealed class SetOnLineDeviceOperation : BaseOperation
    {
        readonly OnLineDeviceDO m_OnLineDevice;

        public SetOnLineDeviceOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            OnLineDeviceDO onlineDevice)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetOnLineDevicesOperation");
            m_OnLineDevice = onlineDevice;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // With no device supplied, the operation finishes without error and writes nothing.
            if (m_OnLineDevice == null) return;
            SqlCommand cmd = null;
            try
            {
                // The runtime type of Properties picks the statement. Only the extended form names
                // @DNS_NAME, @TCP_PORT and @FTP_PORT.
                String strQuery = m_OnLineDevice.Properties is ExtendedOnlineDevice ?
                    @"
                   UPDATE
                        TONLINE_DEVICES
                    SET
                        SERIAL_NUMBER = @SERIAL_NUMBER, 
                        PORT = @PORT, 
                        SPEED = @SPEED,
                        ADDRESS = @ADDRESS, 
                        LOGICAL_NUMBER = @LOGICAL_NUMBER,
                        DNS_NAME = @DNS_NAME,
                        TCP_PORT = @TCP_PORT,
                        FTP_PORT = @FTP_PORT
                    WHERE
                        ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID"
                    :
                    @"
                    UPDATE
                        TONLINE_DEVICES
                    SET
                        SERIAL_NUMBER = @SERIAL_NUMBER, 
                        PORT = @PORT, 
                        SPEED = @SPEED,
                        ADDRESS = @ADDRESS, 
                        LOGICAL_NUMBER = @LOGICAL_NUMBER
                    WHERE
                        ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID";

                cmd = new SqlCommand(strQuery, m_SQLConnection);
                cmd.CommandTimeout = 0;

                OnlineDevice dev = m_OnLineDevice.Properties;

                cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID",dev.Identifier);
                cmd.Parameters.AddWithValue("@SERIAL_NUMBER",dev.SerialNumber);
                cmd.Parameters.AddWithValue("@PORT",dev.Port);
                // The SPEED column is filled from BaudRate.
                cmd.Parameters.AddWithValue("@SPEED",dev.BaudRate);
                cmd.Parameters.AddWithValue("@ADDRESS",dev.Address);
                cmd.Parameters.AddWithValue("@LOGICAL_NUMBER",dev.LogicalNumber);

                // This repeats the type test used to choose the query. The extended statement
                // needs these three extra parameters, and the plain one does not use them.
                if (m_OnLineDevice.Properties is ExtendedOnlineDevice)
                {
                    ExtendedOnlineDevice tmp = m_OnLineDevice.Properties as ExtendedOnlineDevice;
                    cmd.Parameters.AddWithValue("@DNS_NAME",tmp.DNS_Name);
                    cmd.Parameters.AddWithValue("@TCP_PORT",tmp.TCP_Port);
                    cmd.Parameters.AddWithValue("@FTP_PORT",tmp.FTP_Port);
                }

                // A single statement with no explicit transaction. An identifier that matches no
                // row updates nothing and raises no error.
                cmd.ExecuteNonQuery();
                
            }
            catch(Exception ex)
            {
                // The failure is reported with the client and database names, then rethrown
                // unchanged.
                VDException.Report(ex,m_CurrentHandler.CurrentClientHandler.ClientName,m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        public override bool GetResult(out Object Result)
        {
            Result = null;
            return true;
        }
    }
}
