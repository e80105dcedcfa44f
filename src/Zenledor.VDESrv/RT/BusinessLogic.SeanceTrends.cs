/*
 * Rebuilds one seance trend file from band processor trend data that the device delivers in
 * several files. Each part is converted and appended to a list kept per target Astd3TndFile3 in
 * m_SeanceTrendParts. When the part with the last index arrives, the list is removed and written
 * as one time trend followed by float trends of maximum values. Each part's values go in at the
 * row where the earlier parts' time stamps end, so calls for one file must come in part order. The
 * per-file lists are instance state shared by every call on this BusinessLogic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Zenledor.VDESrv.RT
{
	using Astd3DataFileLib;
	using Zenledor.Astd3DataFiles;
	using Zenledor.DeviceDataConverters;
	using Zenledor.DeviceDataConverters1410;
	using Zenledor.DomainObjects;
	using Zenledor.OnlineDevices;
	using Zenledor.TagConversionUtilsLib;
	using Zenledor.VDEConnectivity;

	internal sealed partial class BusinessLogic
	{
		/// <summary>
		/// The band processor trend parts read so far for each seance trend file. The file writes
		/// each trend whole, one after another, so the parts are kept until the last one is read.
		/// </summary>
		private readonly Dictionary<Astd3TndFile3, List<RTWelnozaTrendsDO>> m_SeanceTrendParts =
			new Dictionary<Astd3TndFile3, List<RTWelnozaTrendsDO>>();

		/// <summary>
		/// Reads one band processor trend file of the seance. Its rows follow the dataDone rows of
		/// the parts before it; dataRow gives its own row count. With the last part all rows are
		/// written to trendsFile. dataObject is null when the part could not be read.
		/// </summary>
		private void ReadDeviceSeanceTrendData(DriverItem di, ISeanceFileInfo fileInfo, string seanceID,
			ITrendConverterCfg trendConverterCfg, out SeanceDO.FileDO dataObject, uint dataDone, out uint dataRow,
			uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID, string cfg, Astd3TndFile3 trendsFile,
			int partIndex, int partsCount, PartialPercent parPercent, ref bool fCancelled)
		{
			// The outputs are cleared first, so a part that fails to read reports a null
			// dataObject and 0 rows.
			dataObject = null;
			dataRow = 0;

			// The first part of a file creates its list, and later parts append to the same list.
			List<RTWelnozaTrendsDO> parts;
			if (!m_SeanceTrendParts.TryGetValue(trendsFile, out parts))
			{
				parts = new List<RTWelnozaTrendsDO>();
				m_SeanceTrendParts[trendsFile] = parts;
			}

			// A new converter is set up for each part, using the current thread culture's LCID as
			// the primary language.
			ConverterWelnozaTrends conv = new ConverterWelnozaTrends();
			RTWelnozaTrends_Config_DO co = new RTWelnozaTrends_Config_DO();
			co.WelnozaTrends = new RTWelnozaTrendsDO();
			co.WelnozaTrendsConverterCfg = trendConverterCfg;
			co.PrimaryLang = Convert.ToUInt16(Thread.CurrentThread.CurrentCulture.LCID);
			((IWelnozaTrendsConverterInit)conv).Initialize(co, cfg);

			object dataObj;
			// A part is kept only when the read succeeds and returns an object. A failed part adds
			// no rows to the list.
			if (ReadDeviceSeanceFileData(di, conv, fileInfo, seanceID, out dataObj,
				typeof(RTWelnozaTrendsDO), parPercent, ref fCancelled) && dataObj != null)
			{
				RTWelnozaTrendsDO part = (RTWelnozaTrendsDO)dataObj;
				parts.Add(part);
				// The number of time stamps in the part is its row count.
				dataRow = (uint)part.Times.Count;
				dataObject = new SeanceDO.FileDO(Path.GetFileName(fileInfo.Path));
			}

			// On the last index the list is dropped whether or not that part was read, so a later
			// use of the same file object starts empty.
			if (partIndex == partsCount - 1)
			{
				m_SeanceTrendParts.Remove(trendsFile);
				// Writing happens only when the last part itself was read.
				if (dataObject != null)
				{
					// The total comes from the caller's dataDone plus this part. For example, 300
					// rows done earlier plus a last part of 120 gives trends of 420 rows.
					WriteSeanceTrends(trendsFile, parts, dataDone + dataRow, trendConverterCfg);
				}
			}
		}

		/// <summary>
		/// Writes the time trend and one trend of maximum values for each tacho channel, regime
		/// parameter and vibro channel parameter of the first part, each rowCount rows long.
		/// </summary>
		private static void WriteSeanceTrends(Astd3TndFile3 trendsFile, List<RTWelnozaTrendsDO> parts,
			uint rowCount, ITrendConverterCfg trendConverterCfg)
		{
			// With no parts nothing is written, not even the time trend.
			if (parts.Count == 0)
			{
				return;
			}
			RTWelnozaTrendsDO first = parts[0];
			// The first time stamp is read as a UTC FILETIME. If the first part has no times, the
			// current local time is used instead.
			DateTime beginTime = first.Times.Count > 0 ? DateTime.FromFileTimeUtc(first.Times[0]) : DateTime.Now;

			// The time trend has tag -1, no name and TrendData values, so it is distinct from the
			// float parameter trends.
			ITrendData3 timeData = CreateSeanceTrend(trendsFile, rowCount, -1, "", ValueTypes.DontCare,
				UnitTypes.DataTypeLess, DataTypes.TrendData, beginTime);
			uint row = 0;
			// Parts are laid end to end. With parts of 300 and 120 times, the second part starts
			// at row 300.
			foreach (RTWelnozaTrendsDO part in parts)
			{
				timeData.InsertValues(new List<long>(part.Times).ToArray(), row);
				row += (uint)part.Times.Count;
			}

			// Only channels, regime parameters and vibro parameters present in the first part get
			// a trend. Keys that appear only in later parts are not written.
			foreach (ushort channel in first.TachoChannels.Keys)
			{
				long tag;
				string name;
				trendConverterCfg.GetTachoParameterTag(channel, (byte)ParameterTagIDs.tidParameterValue, out tag);
				trendConverterCfg.GetTachoPointName(channel, out name);
				// The delegate runs inside WriteSeanceTrend during this iteration, so it always
				// reads the current channel. A part without that channel yields null, and its rows
				// are left unfilled.
				WriteSeanceTrend(trendsFile, parts, rowCount, tag, name, ValueTypes.DontCare, UnitTypes.DataTypeLess, beginTime,
					delegate(RTWelnozaTrendsDO p) { OnlineDeviceWelnozaTrendParamMeanDO v; p.TachoChannels.TryGetValue(channel, out v); return v; });
			}
			foreach (ushort number in first.RegimeParams.Keys)
			{
				WriteSeanceTrend(trendsFile, parts, rowCount,
					TagConverter.MakeRegimeParameterIntTag(number, ParameterTagIDs.RegimeParameterValue), "",
					ValueTypes.DontCare, UnitTypes.DataTypeLess, beginTime,
					delegate(RTWelnozaTrendsDO p) { OnlineDeviceWelnozaTrendParamMeanDO v; p.RegimeParams.TryGetValue(number, out v); return v; });
			}
			foreach (KeyValuePair<ushort, OnlineDeviceWelnozaTrendsVibroChannelDO> channel in first.VibroChannels)
			{
				ushort channelNumber = channel.Key;
				for (int i = 0; i < channel.Value.Params.Count; i++)
				{
					// The copy gives the delegate a fixed position rather than the shared loop
					// variable.
					int index = i;
					ParameterProperties param = channel.Value.Params[i].Key;
					// The tag stays -1 when the channel has no parameter number for this position.
					long tag = -1;
					if (channel.Value.ParameterNumbers != null && i < channel.Value.ParameterNumbers.Count)
					{
						trendConverterCfg.GetVibroParameterTag(channelNumber, (byte)channel.Value.ParameterNumbers[i],
							(byte)ParameterTagIDs.tidParameterValue, out tag);
					}
					WriteSeanceTrend(trendsFile, parts, rowCount, tag, param.Name, param.ParameterValueType, param.UnitType, beginTime,
						delegate(RTWelnozaTrendsDO p)
						{
							OnlineDeviceWelnozaTrendsVibroChannelDO v;
							// In the other parts the parameter is found by its position in the
							// channel's list. A part missing the channel, or with fewer
							// parameters, yields null.
							return p.VibroChannels.TryGetValue(channelNumber, out v) && index < v.Params.Count ? v.Params[index].Value : null;
						});
				}
			}
		}

		private static void WriteSeanceTrend(Astd3TndFile3 trendsFile, List<RTWelnozaTrendsDO> parts, uint rowCount,
			long tag, string name, ValueTypes valueType, UnitTypes unitType, DateTime beginTime,
			Converter<RTWelnozaTrendsDO, OnlineDeviceWelnozaTrendParamMeanDO> seriesOf)
		{
			ITrendData3 data = CreateSeanceTrend(trendsFile, rowCount, tag, name, valueType, unitType, DataTypes.Float, beginTime);
			uint row = 0;
			// The row offset advances even for a part with no series, which keeps later parts
			// aligned with the time trend.
			foreach (RTWelnozaTrendsDO part in parts)
			{
				OnlineDeviceWelnozaTrendParamMeanDO series = seriesOf(part);
				if (series != null)
				{
					data.InsertValues(new List<float>(series.MaxValues).ToArray(), row);
					data.InsertValidities(Array.ConvertAll(new List<byte>(series.Validities).ToArray(), b => (sbyte)b), row);
				}
				row += (uint)part.Times.Count;
			}
		}

		private static ITrendData3 CreateSeanceTrend(Astd3TndFile3 trendsFile, uint rowCount, long tag, string name,
			ValueTypes valueType, UnitTypes unitType, DataTypes dataType, DateTime beginTime)
		{
			IParamTag3 paramTag;
			ITrendDescriptor3 descriptor;
			ITrendData3 data;
			// The file allocates a trend of rowCount rows and returns its tag, descriptor and data
			// objects. The tag, begin time and properties are then set on those objects.
			trendsFile.CreateTrend((int)rowCount, BandTypes.TrendType, TrendTypes.TrendTypeParameter, dataType,
				out paramTag, out descriptor, out data);
			paramTag.Tag64.TagID = tag;
			paramTag.BeginTime = beginTime;
			descriptor.PProperties.Name = name;
			descriptor.PProperties.ParameterValueType = valueType;
			descriptor.PProperties.UnitType = unitType;
			return data;
		}
	}
}
