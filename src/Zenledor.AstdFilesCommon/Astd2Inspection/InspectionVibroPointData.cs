/*
 * Adapts one measurement-point map entry into the point data that is written to the database. The
 * machine point and the model point come from the map's ID and suffix. Each vibro channel listed
 * in the map is wrapped in a VibroChannelData that shares the same raw inspection object. Every
 * property read builds new objects.
 */
using System;
using Zenledor.DomainObjects;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Предоставляет данные для записи в БД виброточек измерения.
	/// </summary>
	internal sealed class InspectionVibroPointData : IInspectionVibroPointData
	{
		#region Data Members
		/// <summary>
		/// Объект, представляющий собой сырые данные.
		/// </summary>
		private TRaw.IASTD2InspectionRaw m_Astd2InspectionRaw;

		/// <summary>
		/// Объект, представляющий собой карту точек измерения.
		/// </summary>
		private TMap.IPointMap m_VibroPointMap;
		#endregion

		#region Construction and Destruction
		internal InspectionVibroPointData(TRaw.IASTD2InspectionRaw astd2InspectionRaw, TMap.IPointMap vibroPointMap)
		{
			m_Astd2InspectionRaw = astd2InspectionRaw;
			m_VibroPointMap  = vibroPointMap;
		}
		#endregion

		#region IInspectionVibroPointData
		/// <summary>
		/// <see cref="IInspectionVibroPointData.MachinePoint"/>.
		/// </summary>
		MachinePoint IInspectionVibroPointData.MachinePoint
		{
			get
			{
				MachinePoint machinePoint = new MachinePoint();
				// A fresh GUID is made on each read, so reading MachinePoint twice yields two
				// points with different identifiers.
				machinePoint.Identifier = Guid.NewGuid();
				// The map's ID becomes the point number through a plain int cast. The suffix
				// doubles as the point name.
				machinePoint.Number = (int)(m_VibroPointMap.Id);
				machinePoint.Name = m_VibroPointMap.Suffix;
				return machinePoint;
			}
		}

		/// <summary>
		/// <see cref="IInspectionVibroPointData.ModelPointProperties"/>.
		/// </summary>
		ModelPointProperties IInspectionVibroPointData.ModelPointProperties
		{
			get
			{
				ModelPointProperties modelPointPropertis = new ModelPointProperties();
				// Like MachinePoint, this makes a new identifier per read. Nothing links the two
				// GUIDs.
				modelPointPropertis.Identifier = Guid.NewGuid();
				modelPointPropertis.Suffix = m_VibroPointMap.Suffix;
				return modelPointPropertis;
			}
		}

		/// <summary>
		/// <see cref="IInspectionVibroPointData.VibroChannels"/>.
		/// </summary>
		IVibroChannelData[] IInspectionVibroPointData.VibroChannels
		{
			get
			{
				TMap.IVibroChannelMap[] vibroChannelMap;
				// The map fills the channel array through an out parameter. The result has one
				// entry per map channel, in map order.
				m_VibroPointMap.GetVibroChannels(out vibroChannelMap);

				IVibroChannelData[] vibroChannels = new IVibroChannelData[vibroChannelMap.Length];
				for(int i = 0; i < vibroChannels.Length; i++)
				{
					// Each channel wrapper builds its own Wave signal over the shared raw data.
					vibroChannels[i] = new VibroChannelData(m_Astd2InspectionRaw, vibroChannelMap[i]);
				}
				return vibroChannels;
			}
		}
		#endregion
	}
}
