/*
 * Pairs one vibro-channel map entry with a Wave signal over the shared raw inspection data. It
 * also builds a channel properties record whose direction comes from the map's direction ID.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Предоставляет данные виброканала.
	/// </summary>
	internal sealed class VibroChannelData : IVibroChannelData
	{
		#region Data Members
		/// <summary> Сигнал виброканала.</summary>
		private readonly ISignal m_Signal;
		/// <summary> Свойства виброканала.</summary>
		private readonly ChannelProperties m_Properties;
		#endregion

		#region Construction and Destruction
		internal VibroChannelData(TRaw.IASTD2InspectionRaw astd2InspectionRaw, TMap.IVibroChannelMap vibroChannelMap)
		{
			m_Signal = new Wave(astd2InspectionRaw, vibroChannelMap);
			m_Properties = new ChannelProperties();
			// The identifier is generated once in the constructor, so every read of Properties
			// returns the same object and GUID.
			m_Properties.Identifier = Guid.NewGuid();
			// The numeric direction ID is cast directly to DirectionTypes, with no range check.
			m_Properties.Direction = (DirectionTypes)vibroChannelMap.DirectionId;
		}
		#endregion

		#region IVibroChannelData
		/// <summary>
		/// <see cref="IVibroChannelData.Signal"/>.
		/// </summary>
		ISignal IVibroChannelData.Signal
		{
			get{return m_Signal;}
		}

		/// <summary>
		/// <see cref="IVibroChannelData.Properties"/>.
		/// </summary>
		ChannelProperties IVibroChannelData.Properties
		{
			get{return m_Properties;}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		#endregion
	}
}
