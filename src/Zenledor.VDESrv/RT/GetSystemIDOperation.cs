/*
 * Looks up the shop, the optional division, the plant and the organization of one machine with a
 * single SQL query. It packs their codes and names into an ASTD3_SYSTEM_ID, where each name is a
 * fixed 256-element signed byte array in the caller's code page. DoExecute fills the structure and
 * GetResult hands back the same instance.
 */
#region Using directives.

using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Zenledor.VDEFacade;

using Astd3DataFileLib;
#endregion

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Summary description for GetSystemIDOperation.
	/// </summary>
	internal class GetSystemIDOperation: BaseOperation
	{

		#region Methods.
		/// <summary>
		/// Column ordinals in the order of the SELECT list; changing the query's column order
		/// requires matching changes here.
		/// </summary>
		enum Indexes
		{
			  SCode = 0, //	s.code
			  SName, //	s.name
			  DName, //	d.name
			  PCode, //	p.code
			  PName, //	p.name
			  OCode, //	o.code
			  OName, //	o.name
		};
        
		/// <summary>
		/// Division code written when the machine's shop has a division; 0 is written otherwise.
		/// </summary>
		const	uint	DIVISION_CODE = 1;
		const uint NAME_LENGTH = 256;
		#endregion		

		#region Constructor
		protected	System.Guid	m_MachineID;
		protected   ASTD3_SYSTEM_ID	m_SystemID;
		protected	int	m_CodePage;

		public	GetSystemIDOperation(
			BaseOperation parentOperation, 
			IDCObject_MainProperties contextObject, 
			System.Guid machineID, 
			int codePage
			):
			base(parentOperation, contextObject)
		{
			this.m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetSystemID");

			m_MachineID = machineID;			
			m_SystemID = new ASTD3_SYSTEM_ID();			
			m_CodePage = codePage;

			m_OperationAction = OperationActionType.StructRead;
			this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
			this.m_CurrentHandler.Rights = ReqRights.S;
			m_UseSQL = true;
		}

		#endregion Constructor

		/// <summary>
		/// Encodes s with the given code page, then Array.Resize truncates or zero-pads the bytes
		/// to exactly size. A 3-byte encoding with size 256 gives those 3 bytes followed by 253
		/// zeros, and an encoding longer than size loses its tail. Each byte is then cast to SByte.
		/// </summary>
		public static SByte[] String2SByteArray(string s, uint size, int codePage)
		{
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding(codePage);
			byte[] bytes = enc.GetBytes(s);

			Array.Resize(ref bytes, (int)size);

			SByte[] res = new SByte[size];

			for (uint i = 0; i < size; i++)
			{
				res[i] = (SByte)bytes[i];
			}

			return res;
		}

		#region Ovverides.
		public	override void DoExecute()
		{
			// Shops, plants and organizations use inner joins, so a machine missing any of them
			// yields no row. The division uses a left join, so DNAME is NULL when the shop has
			// none.
			String SQL = @"
				SELECT 
					S.CODE AS SCODE, S.NAME AS SNAME, D.NAME AS DNAME, 
					P.CODE AS PCODE, P.NAME AS PNAME, O.CODE AS OCODE, O.NAME AS ONAME
                FROM 
					TMACHINES M 
						JOIN TSHOPS S ON M.SHOP_ID=S.SHOP_ID
						JOIN TPLANTS P ON S.PLANT_ID=P.PLANT_ID
						JOIN TORGANIZATIONS O ON P.ORGANIZATION_ID=O.ORGANIZATION_ID
						LEFT OUTER JOIN TDIVISIONS D ON S.DIVISION_ID=D.DIVISION_ID
                WHERE 
					M.MACHINE_ID=@MachineID";

			SqlCommand cmd = new SqlCommand(SQL, m_SQLConnection);
			cmd.Parameters.Add(new SqlParameter(@"MachineID", m_MachineID));

			SqlDataReader Reader = cmd.ExecuteReader();
			try
			{
				String Division = "";
				
				// Only the first row is used.
				Reader.Read();
				int SCode = Reader.GetInt32((int)Indexes.SCode);
				String SName = Reader.GetString((int)Indexes.SName);
				// Only DName is tested for DBNull, since the left join is the one that can leave
				// it empty; the other columns are read directly.
				bool b_HasDivision = !Reader.IsDBNull((int)Indexes.DName);
				if (b_HasDivision)
				{
					Division = Reader.GetString((int)Indexes.DName);
				}
				int PCode = Reader.GetInt32((int)Indexes.PCode);
				String PName = Reader.GetString((int)Indexes.PName);
				int OCode = Reader.GetInt32((int)Indexes.OCode);
				String OName = Reader.GetString((int)Indexes.OName);

				m_SystemID.WorkShopCode = (UInt32)SCode;
				m_SystemID.WorkShopName = String2SByteArray(SName, NAME_LENGTH, this.m_CodePage);

				if (b_HasDivision)
				{
					m_SystemID.DivisionCode = DIVISION_CODE; 
					m_SystemID.DivisionName = String2SByteArray(Division, NAME_LENGTH, this.m_CodePage);
				}
				else
				{
					m_SystemID.DivisionCode = 0; 
					m_SystemID.DivisionName = String2SByteArray("", NAME_LENGTH, this.m_CodePage);
				}

				m_SystemID.PlantCode = (UInt32)PCode;
				m_SystemID.PlantName = String2SByteArray(PName, NAME_LENGTH, this.m_CodePage);

				m_SystemID.OrganizationCode = (UInt32)OCode;
				m_SystemID.OrganizationName = String2SByteArray(OName, NAME_LENGTH, this.m_CodePage);

				// The system code and name are always written as 0 and an empty, fully zero-padded
				// name.
				m_SystemID.SystemCode = 0;
				m_SystemID.SystemName = String2SByteArray("", NAME_LENGTH, this.m_CodePage);
			}
			finally
			{
				// The reader is closed in finally, even when one of the Get calls throws.
				Reader.Close();
			}
		}

		public	override	bool	GetResult(out object Result)
		{
			Result = m_SystemID;
			return	false;
		}
		#endregion Ovverides.

	} // Class GetSystemIDOperation
}
