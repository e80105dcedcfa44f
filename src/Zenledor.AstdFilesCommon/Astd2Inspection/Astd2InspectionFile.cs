using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Предоставляет данные файла ASTD2 контроля для помещения в БД.
	/// </summary>
    internal sealed class Astd2InspectionFile : IASTD2InspectionFile	
    {
		#region Data Members
		/// <summary>
		/// Объект, представляющий собой сырые данные ASTD контроля.
		/// </summary>
		private TRaw.IASTD2InspectionRaw m_ASTD2InspectionRaw;

		/// <summary>
		/// Объект, представляющий собой карту данных ASTD2 контроля.
		/// </summary>
		private TMap.IASTD2InspectionMap m_ASTD2InspectionMap;
		#endregion

		#region Construction and Destruction
		/// <summary>
		/// Both references are stored as given; every property below reads through them on each
		/// access.
		/// </summary>
		internal Astd2InspectionFile(TRaw.IASTD2InspectionRaw ASDT2InspectionRaw, TMap.IASTD2InspectionMap ASTD2InspectionMap)
		{
			m_ASTD2InspectionRaw = ASDT2InspectionRaw;
			m_ASTD2InspectionMap = ASTD2InspectionMap;
		}
		#endregion

		#region IASTD2InspectionFile Members

		/// <summary>
		/// <see cref="IASTD2InspectionFile.MachinesData"/>.
		/// </summary>
		public IMachineData[] MachinesData
		{
			get 
			{
				// A fresh machine array is built on every read, and each MachineData fetches its
				// raw machine record when constructed, so cache the result if it is used
				// repeatedly. An empty map yields an empty array.
				TMap.IMachineMap[] machinesMap;
				m_ASTD2InspectionMap.GetMachines(out machinesMap);
				IMachineData[] machinesData = new IMachineData[machinesMap.Length];
                                                       	
				for(int i = 0; i < machinesMap.Length; i++)
				{
					machinesData[i] = new MachineData(m_ASTD2InspectionRaw, machinesMap[i]);            
				}
				return machinesData;
			}
		}

		/// <summary>
		/// <see cref="IASTD2InspectionFile.SystemID"/>.
		/// </summary>
		public ASTD2_SYSTEM_ID SystemID
		{
			get 
			{
				// Built anew from the raw header on each read; changes to the returned struct do
				// not reach the file.
				return  new ASTD2_SYSTEM_ID(m_ASTD2InspectionRaw.CompanyID, m_ASTD2InspectionRaw.PlantID, m_ASTD2InspectionRaw.WorkShopID,
					 m_ASTD2InspectionRaw.CompanyName, m_ASTD2InspectionRaw.PlantName, m_ASTD2InspectionRaw.WorkShopName);	
			}
		}

		#endregion
	}
}
