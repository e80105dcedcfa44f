/*
 * Reads one machine's device topology from SQL: the address of its shop server and the online
 * devices attached to it. The constructor stores the machine ID, requests a structure-read block
 * with S rights and marks the operation as using SQL. DoExecute fills the m_Topology object by
 * running two parameterized queries on m_SQLConnection, one after the other. GetResult hands out
 * that object, so it holds query data only after DoExecute has run.
 */
#region Using directives

using System;
using System.Data.SqlClient;
using System.Text;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

#endregion Using directives

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Summary description for GetTopologyOperation.
	/// </summary>
	internal class GetTopologyOperation : BaseOperation
	{
		#region Constants
		
		/// <summary>
		/// Column ordinals must match the order of the SELECT list in DoExecute.
		/// </summary>
		enum DeviceTopologyIndexes
		{
			OnlineDeviceID = 0,
			Port = 1,
			Speed = 2,
			Address = 3,
			Name = 4,
			DeviceTypeID = 5,
			DeviceTypeName = 6,
			LogicalNumber = 7,
			/// <summary>
			/// The query wraps these three columns in ISNULL, so they are never null here: a
			/// missing DNS name arrives as '' and a missing TCP or FTP port as -1.
			/// </summary>
			DNS_Name = 8,
			TCP_Port = 9,
			FTP_Port = 10
		}

		#endregion Constants

		#region Properties

		protected Guid m_MachineID;
		/// <summary>
		/// Created once in the constructor and refilled by every DoExecute call; GetResult returns
		/// this field.
		/// </summary>
		protected DeviceTopology m_Topology;

		#endregion Properties

		#region Constructor

		public GetTopologyOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
			: base(parentOperation, contextObject)
		{
			this.m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetTopology");

			m_MachineID = machineID;
			m_Topology = new DeviceTopology();

			m_OperationAction = OperationActionType.StructRead;
			this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
			this.m_CurrentHandler.Rights = ReqRights.S;
			m_UseSQL = true;
		}

		#endregion Constructor

		#region Overrides

		/// <summary>
		/// Fills the topology with the shop server address (or "" if there is none) and one item
		/// per online device of the machine. The device type must be one of the five listed types,
		/// or the whole call fails.
		/// </summary>
		public override void DoExecute()
		{
			// Both commands are declared outside the try block so that the outer finally can
			// dispose whichever of them was created, even when the second query was never reached.
			SqlCommand CmdShopServersAddress = null;
			SqlCommand cmd = null;

			try
			{
				// The name is reset and the list cleared at the start, so a repeated run does not
				// keep items from an earlier one. A shop with no server row leaves the address as
				// "".
				m_Topology.WorkShopServerAddress = "";
				m_Topology.DeviceTopologyItems.Clear();

				SqlDataReader reader;
				
				string sql = @"
                    SELECT
	                    SS.ADDRESS
                    FROM
	                    TSHOP_SERVERS SS
		                    JOIN TMACHINES M ON SS.SHOP_ID=M.SHOP_ID
                    WHERE
	                    M.MACHINE_ID=@MachineID";

				CmdShopServersAddress = new SqlCommand(sql, m_SQLConnection);
				CmdShopServersAddress.Parameters.Add(new SqlParameter("MachineID", m_MachineID));

				// The same reader variable serves both queries. Each reader is closed in its own
				// finally block before the next command executes, since a connection normally
				// allows only one open reader at a time.
				reader = CmdShopServersAddress.ExecuteReader();
				try
				{
					if (reader.Read())
					{
						// Only the first server address is taken if the shop has several.
						m_Topology.WorkShopServerAddress = reader.GetString(0);
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
						reader.Dispose();
					}
				}

				// Build the list of Device Topology items
				sql = @"
                    SELECT  OD.ONLINE_DEVICE_ID, 
                            OD.PORT, 
                            OD.SPEED, 
                            OD.ADDRESS, 
                            ODM.NAME, 
                            ODM.DEVICE_TYPE_ID, 
                            DT.DEVICE_TYPE_NAME, 
                            OD.LOGICAL_NUMBER, 
                            ISNULL(OD.DNS_NAME, '') AS DNS_NAME, 
                            ISNULL(OD.TCP_PORT, - 1) AS TCP_PORT, 
                            ISNULL(OD.FTP_PORT, - 1) AS FTP_PORT
                    FROM    TONLINE_DEVICES AS OD INNER JOIN
                            TONLINE_DEVICE_MODELS AS ODM ON OD.ONLINE_DEVICE_MODEL_ID = ODM.ONLINE_DEVICE_MODEL_ID INNER JOIN
                            TDEVICE_TYPES AS DT ON ODM.DEVICE_TYPE_ID = DT.DEVICE_TYPE_ID
                    WHERE   (OD.MACHINE_ID = @MachineID)";

				cmd = new SqlCommand(sql, m_SQLConnection);
				cmd.Parameters.Add(new SqlParameter("MachineID", m_MachineID));

				reader = cmd.ExecuteReader();
				try
				{
					while (reader.Read())
					{
						Guid onlineDeviceId = reader.GetGuid((int)DeviceTopologyIndexes.OnlineDeviceID);
						DataSourceTypes deviceTypeId = (DataSourceTypes)reader.GetInt32((int)DeviceTopologyIndexes.DeviceTypeID);
						// The database holds port and address as integers, and the item stores
						// them as text; for example, address 5 becomes "5".
						string port = reader.GetInt32((int)DeviceTopologyIndexes.Port).ToString();
						string address = reader.GetInt32((int)DeviceTopologyIndexes.Address).ToString();
						string deviceName = reader.GetString((int)DeviceTopologyIndexes.Name);
						string deviceTypeName = reader.GetString((int)DeviceTopologyIndexes.DeviceTypeName);
						// Speed and logical number are read as int and cast to UInt32. A negative
						// value wraps, so -1 becomes 4294967295.
						UInt32 speed = (UInt32)reader.GetInt32((int)DeviceTopologyIndexes.Speed);
						UInt32 logicalNumber = (UInt32)reader.GetInt32((int)DeviceTopologyIndexes.LogicalNumber);
						string dns_name = reader.GetString((int)DeviceTopologyIndexes.DNS_Name);
						int tcp_port = reader.GetInt32((int)DeviceTopologyIndexes.TCP_Port);
						int ftp_port = reader.GetInt32((int)DeviceTopologyIndexes.FTP_Port);
						
						// The check runs only after every column of the row has been read. Items
						// added on earlier rows stay in the list, but the exception ends
						// DoExecute.
						if (deviceTypeId != DataSourceTypes.VDBData &&
							deviceTypeId != DataSourceTypes.Abbas2 &&
							deviceTypeId != DataSourceTypes.Abbas2Online &&
							deviceTypeId != DataSourceTypes.Abbas3Online &&
							deviceTypeId != DataSourceTypes.eTG)
						{
							throw new VDSrvException(this.m_CurrentHandler.CurrentClientHandler.ClientName, 
								this.m_ContextObject.DBName,
								m_OperationName, 
								MessageType.Error, -1, "DoExecute", ResourceLoaderStr.GetString("RTMsg_IncorrectDeviceType"), ReportType.Message);
						}

						DeviceTopologyItem item = new DeviceTopologyItem(onlineDeviceId, deviceName, 
							deviceTypeId, deviceTypeName, port, address, speed, logicalNumber, dns_name, ftp_port, tcp_port);
						m_Topology.DeviceTopologyItems.Add(item);
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
						reader.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// The error is reported here and rethrown to the caller, and the commands are
				// still disposed.
				VDException.Report(ex, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
				throw;
			}
			finally
			{
				// The commands are disposed on every path, whether the method succeeds or fails.
				if (CmdShopServersAddress != null)
				{
					CmdShopServersAddress.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		public override bool GetResult(out object Result)
		{
			Result = m_Topology;
			return false;
		}

		#endregion Overrides

	}
}
