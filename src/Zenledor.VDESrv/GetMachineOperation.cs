/*
 * Loads all machines of one shop from TMACHINES, ordered by ORDER_ID, into a MachineDO array that
 * GetResult returns. DoExecute fills a DataSet through a data adapter, finds every needed column
 * by name with GetColIndex, then copies each row's values into a new MachineDO. Any failure is
 * reported with the client and database names and rethrown, and the command is disposed in both
 * cases.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal class GetMachineOperation : BaseOperation
	{
		private readonly System.Guid m_ShopId;
		/// <summary>
		/// Starts empty, so GetResult before any load returns an empty array and false.
		/// </summary>
		private MachineDO[] m_Machines = new MachineDO[0];
		
		public GetMachineOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, System.Guid ShopId) :
		base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("GetMachineOperation");
			m_ShopId = ShopId;
			m_OperationAction = OperationActionType.StructRead;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
			m_CurrentHandler.Rights = ReqRights.S;
			m_UseSQL = true;       
		}
		
		public override void DoExecute()
		{
			SqlCommand selectCmd = null;
			try
			{
				// NOLOCK reads without taking shared locks, so rows from uncommitted transactions
				// can appear.
				selectCmd = new SqlCommand("SELECT * FROM TMACHINES(NOLOCK) WHERE SHOP_ID = @ShopId ORDER BY ORDER_ID",
				                           m_SQLConnection);
				SqlParameter paramShopId = new SqlParameter("ShopId", m_ShopId);
				selectCmd.Parameters.Add(paramShopId);
				DataSet ds = new DataSet();
				SqlDataAdapter da = new SqlDataAdapter(selectCmd);
				da.Fill(ds);
				
				// A data adapter names the first table it fills "Table" by default.
				DataTable tbl = ds.Tables["Table"];
				
				// Columns are found by name because SELECT * fixes no order; a missing column
				// throws before any machine is built.
				int MACHINE_ID = this.GetColIndex(tbl, "MACHINE_ID");
				int NAME       = this.GetColIndex(tbl, "NAME");
				int SERIAL_NUM = this.GetColIndex(tbl, "SERIAL_NUMBER");
				int NUMBER     = this.GetColIndex(tbl, "NUMBER");
				int ORDER      = this.GetColIndex(tbl, "ORDER_ID");
				int COMMENT    = this.GetColIndex(tbl, "COMMENT");
				int MODEL_ID   = this.GetColIndex(tbl, "MACHINE_MODEL_SETTING_ID");
				int SHORT_ID   = this.GetColIndex(tbl, "SHORT_MACHINE_ID");
				int IS_SEND    = this.GetColIndex(tbl, "IS_SEND_MAIL");
				
				m_Machines = new MachineDO[tbl.Rows.Count];
				for (int i = 0; i < tbl.Rows.Count; i++)
				{
					DataRow aRow = tbl.Rows[i];
					if (aRow == null)
						continue;
					
					m_Machines[i] = new MachineDO();
					// Direct casts need the exact type: a NULL column arrives as DBNull, the cast
					// throws, and the catch reports the error.
					m_Machines[i].Properties.Identifier = (System.Guid)aRow.ItemArray[MACHINE_ID];
					m_Machines[i].Properties.Name = (string)aRow.ItemArray[NAME];
					m_Machines[i].Properties.SerialNumber = (string)aRow.ItemArray[SERIAL_NUM];
					m_Machines[i].Properties.Number = (int)aRow.ItemArray[NUMBER];
					m_Machines[i].Properties.OrderNumer = (int)aRow.ItemArray[ORDER];
					m_Machines[i].MachineModelID = (System.Guid)aRow.ItemArray[MODEL_ID];
					m_Machines[i].Properties.Comments = (string)aRow.ItemArray[COMMENT];
					m_Machines[i].ShortMachineId = (int)aRow.ItemArray[SHORT_ID];
					// Convert.ToBoolean accepts a bit or a number, and any non-zero value gives
					// true.
					m_Machines[i].IsSendMail = Convert.ToBoolean(aRow.ItemArray[IS_SEND]);
					// Called last, after every property has been assigned.
					m_Machines[i].Properties.ResetChangeFlag();
				}
			}
			catch(Exception E)
			{
				VDException.Report(E, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
				if (selectCmd != null)
					selectCmd.Dispose();
			}			
		}
		
		public override bool GetResult(out object Result)
		{
			Result = m_Machines;
			// A shop with no machines still returns the empty array, but the method returns false.
			return m_Machines.Length > 0;
		}
		
		/// <summary>
		/// Returns the column's position, or throws VDSrvException with the InvalidColumn message
		/// when IndexOf gives -1.
		/// </summary>
		private int GetColIndex(DataTable tbl, string ColName)
		{
			int Result = tbl.Columns.IndexOf(ColName);
			if(Result == -1)
				throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
			                         m_ContextObject.DBName, m_OperationName, MessageType.Error, -1,
			                         "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.EventlogAndDebug);
			return Result;
		}
	}
}
