using System;
using Zenledor.DomainObjects;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Предоставляет значения свойств для заполнения объектов,
	/// моделирующих структуру прибора измерения.
	/// </summary>
	internal sealed class MachineData : IMachineData
	{
		#region Data Members
		/// <summary>
		/// Объект, предоставляющий собой сырые данные прибора.
		/// </summary>
		private TRaw.IMachineRaw m_MachineRaw;

		/// <summary>
		/// Объект, представляющий собой сырые данные базы данных контроля.
		/// </summary>
		private TRaw.IASTD2InspectionRaw m_Astd2InspectionRaw;

		/// <summary>
		/// Объект, представляющий собой карту сырых данных прибора.
		/// </summary>
		private TMap.IMachineMap m_MachineMap;
		#endregion

		#region Construction and Destruction
		/// <summary>
		/// The raw machine record is looked up once by the map index here; all scalar properties
		/// read from it afterwards.
		/// </summary>
		internal MachineData(TRaw.IASTD2InspectionRaw astd2InspectionRaw, TMap.IMachineMap machineMap)
		{
			m_Astd2InspectionRaw = astd2InspectionRaw;
			m_MachineMap = machineMap;
			m_MachineRaw = m_Astd2InspectionRaw.MachineRaw(m_MachineMap.Idx);
		}
		#endregion

		#region IMachineData
		/// <summary>
		/// <see cref="IMachineData.BeginInspectionTime"/>.
		/// </summary>
		DateTime IMachineData.BeginInspectionTime
		{
			get { return m_MachineRaw.BeginInspectionTime; }
		}

		/// <summary>
		/// <see cref="IMachineData.EndInspectionTime"/>.
		/// </summary>
		DateTime IMachineData.EndInspectionTime
		{
			get { return m_MachineRaw.EndInspectionTime; }
		}

		/// <summary>
		/// <see cref="IMachineData.MachineNumber"/>.
		/// </summary>
		UInt32 IMachineData.MachineNumber
		{
			get{return m_MachineRaw.MachineID;}
		}

		/// <summary>
		/// <see cref="IMachineData.InspectionState"/>.
		/// </summary>
		Boolean IMachineData.InspectionState
		{
			get
			{
				// True only when the raw status is exactly zero; any nonzero code gives false.
				return m_MachineRaw.InspectionStatus == (ushort)0x0;
			}
		}

		/// <summary>
		/// <see cref="IMachineData.DeviceConnectionState"/>.
		/// </summary>
		Boolean IMachineData.DeviceConnectionState
		{
			get
			{
				// True only for status 1; zero and every other value give false.
				return m_MachineRaw.DeviceConnectionStatus.Equals((ushort)0x1);			
			}
		}

		/// <summary>
		/// <see cref="IMachineData.MachineRegime"/>.
		/// </summary>
		MachineRegimeTypes IMachineData.MachineRegime
		{
			get
			{
				return m_MachineRaw.RegimeType;
			}
		}

		/// <summary>
		/// <see cref="IMachineData.InpectionVibroPoints"/>.
		/// </summary>
		IInspectionVibroPointData[] IMachineData.InpectionVibroPoints
		{
			get
			{
				// Both point arrays are rebuilt on every read, wrapping each map entry in a new
				// data object; an empty map gives an empty array.
				TMap.IPointMap[] vibroPointMap;
				m_MachineMap.GetVibroPoints(out vibroPointMap);

				IInspectionVibroPointData[] vibroPoints = new IInspectionVibroPointData[vibroPointMap.Length];
				for(int i = 0; i < vibroPoints.Length; i++)
				{
					vibroPoints[i] = new InspectionVibroPointData(m_Astd2InspectionRaw, vibroPointMap[i]);
				}
				return vibroPoints;
			}
		}

		/// <summary>
		/// <see cref="IMachineData.InspectionParameterPoints"/>.
		/// </summary>
		IInspectionParameterPointData[] IMachineData.InspectionParameterPoints
		{
			get
			{
				// Same pattern as the vibro points, but each entry is wrapped in
				// InspectionParameterPointData.
				TMap.IPointMap[] parameterPointMap;
				m_MachineMap.GetParameterPoints(out parameterPointMap);

				IInspectionParameterPointData[] parameterPoints = new IInspectionParameterPointData[parameterPointMap.Length];
				for(int i = 0; i < parameterPoints.Length; i++)
				{
					parameterPoints[i] = new InspectionParameterPointData(m_Astd2InspectionRaw, parameterPointMap[i]);
				}
				return parameterPoints;
			}
		}
		#endregion
	}
}
