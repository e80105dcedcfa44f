/*
 * Checks whether a logical number is still free for an online device. It counts the online
 * devices, other than the given one, that already use the number on any machine in the same shop
 * as the given machine. The result is true when that count is zero.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class CheckOnlineDeviceNumberOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_DeviceID;
        private readonly int m_Number;
        private bool m_Result;


        public CheckOnlineDeviceNumberOperation(BaseOperation parentOperation,
                                 IDCObject_MainProperties contextObject,
                                 Guid machineID,
                                 Guid deviceID,
                                 int number)
            : base(parentOperation, contextObject)
        {
            m_MachineID = machineID;
            m_DeviceID = deviceID;
            m_Number = number;

            m_OperationName = ResourceLoaderStr.GetString("OpCheckOnlineDeviceNumber");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand comm = null;

            try
            {
                comm = new SqlCommand(
                    @"
                SELECT
                COUNT(*) AS DEVICESCOUNT 
                FROM TMACHINES(NOLOCK) M
                INNER JOIN TSHOPS S ON S.SHOP_ID = M.SHOP_ID
                INNER JOIN TMACHINES M2 ON M2.SHOP_ID = S.SHOP_ID
                INNER JOIN TONLINE_DEVICES OD ON OD.MACHINE_ID = M2.MACHINE_ID

                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                OD.ONLINE_DEVICE_ID <> @DEVICE_ID AND
	                OD.LOGICAL_NUMBER = @NUMBER", m_SQLConnection);

                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                comm.Parameters.AddWithValue("@DEVICE_ID", m_DeviceID);
                comm.Parameters.AddWithValue("@NUMBER", m_Number);

                // Example: if the shop's devices hold numbers 1 and 2, checking 2 for the device
                // that already owns it excludes that device and gives true, while checking 2 for
                // any other device gives false. An unknown machine id matches nothing, so the
                // result is true.
                m_Result = (int)comm.ExecuteScalar() == 0;
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the boxed check result, which is false if DoExecute has not run.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }
    }
}
