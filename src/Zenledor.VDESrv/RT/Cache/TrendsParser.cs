/*
 * Loads each device's trend family into the per-client trends cache. ParseAndStoreToCache gives
 * the shared cache instance the connection and reference table. It fixes the machine ID either
 * from the node itself or from the first device's database row. Then, for each device, it sets the
 * device's logical number and hands off to ParseAndCacheDeviceTrends. That method parses the
 * family into handlers, repairs single out-of-order timestamp pairs, and saves vibration, SAU and
 * tacho channels found through database link queries. Each channel's trend arrays are filled by
 * ConvertTrendFamilyData, and DoneCacheStore closes the store after all devices.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.RT;
using Zenledor.VDESrv.RT.Cache;

namespace Zenledor.VDESrv.RT.Cache
{
	internal sealed class TrendsParser
	{
		/// <summary>
		/// Maps each online device ID to its trend family. Devices are processed in the
		/// dictionary's enumeration order, and their timestamp lists are repaired in place.
		/// </summary>
		private readonly Dictionary<Guid, DeviceTrendFamilyDO> m_Data;
		private readonly SqlConnection m_Connection;
		private readonly RefTable m_RefTable;
		/// <summary>
		/// The constructor does not set these fields; ParseAndStoreToCache assigns them on each
		/// call before the save methods read them, so they hold the values of the latest call.
		/// </summary>
		private Guid m_NodeID;
		private bool m_isNodeMachine;
		/// <summary>
		/// Points listed here are dropped from vibration saves only; SAU and tacho rows are saved
		/// regardless.
		/// </summary>
		private List<Guid> m_WrongPoints;
		private readonly int m_ClientID;

		public TrendsParser(Dictionary<Guid, DeviceTrendFamilyDO> data, SqlConnection connection, RefTable refTables, int clientID)
		{
			m_Data = data;
			m_Connection = connection;
			m_RefTable = refTables;
			m_ClientID = clientID;
		}

		public void ParseAndStoreToCache(Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints)
		{
			m_NodeID = nodeID;
			m_isNodeMachine = isNodeMachine;
			m_WrongPoints = wrongPoints;

			// The helper methods fetch the cache again with the same client ID, and their saves
			// run after the machine ID and device number are set here.
			TrendsCacheRT tsCache = TrendsCacheRT.GetInstance(m_ClientID);

			tsCache.SetConnection(m_Connection);
			tsCache.SetRefTable(m_RefTable);

			// For a machine node the machine ID is known before any device is read, so the cache
			// is prepared once up front, its versions are reset and the machine is recorded as
			// stored.
			if (m_isNodeMachine)
			{
				tsCache.SetMachineID(m_NodeID);
				tsCache.PrepareCacheForStore();
                tsCache.ResetCacheVersions();
                tsCache.AddMachineToStored(nodeID);
			}

			// For an element node the machine ID is looked up from the first device in m_Data
			// only, and every later device is stored under that same machine.
			bool machineIsDetermined = m_isNodeMachine;

			foreach (KeyValuePair<Guid, DeviceTrendFamilyDO> trendFamlily in m_Data)
			{
				if (!m_isNodeMachine)
				{
					if (!machineIsDetermined)
					{
						using (SqlCommand cmd = new SqlCommand(@"SELECT MACHINE_ID FROM TONLINE_DEVICES WHERE ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID", m_Connection))
						{
							cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID", trendFamlily.Key);
							// If the device has no row, ExecuteScalar returns null and the
							// ToString call throws, so the store ends before DoneCacheStore runs.
							Guid machineID = new Guid(cmd.ExecuteScalar().ToString());
							tsCache.SetMachineID(machineID);
							tsCache.PrepareCacheForStore();
						}
						machineIsDetermined = true;
					}
				}
				// The logical number is read for every device and set before that device is
				// parsed, so each device's trends are saved with its own number.
				using (SqlCommand cmd = new SqlCommand(@"
                        SELECT LOGICAL_NUMBER FROM TONLINE_DEVICES
                        WHERE ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID", m_Connection))
				{
					cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID", trendFamlily.Key);
					uint deviceNumber = Convert.ToUInt32(cmd.ExecuteScalar());
					tsCache.SetDeviceNumber(deviceNumber);
				}

				ParseAndCacheDeviceTrends(trendFamlily.Key, trendFamlily.Value);

			}
			// The flag depends only on the passed list being non-empty, not on whether any of its
			// points appeared in the vibration rows.
			tsCache.SetWrongPointsPresence(wrongPoints.Count != 0);
			if (!isNodeMachine)
			{
				List<Guid> elementIDs = new List<Guid>();
				elementIDs.Add(nodeID);
                // Only the node's own ID is in the list, so exactly one element's version is
                // incremented and then set to 1.
                tsCache.IncrementCacheVersions(elementIDs);
				foreach (Guid id in elementIDs)
				{
					tsCache.SetElementCacheVersion(id, 1);
				}
			}
			// Closes the store for all devices at once, after the version and wrong-point updates
			// above.
			tsCache.DoneCacheStore();
		}

#region ParseAndCacheDeviceTrends
		private const string query_GetLinkedVibroChannels = @"--ПОЛУЧЕНИЕ ВИБРОКАНАЛОВ
            SELECT DEVICES.MACHINE_ID, LINKS.*, P.*, ELEMENT.ELEMENT_ID
            FROM TONLINE_DEVICES DEVICES
            INNER JOIN TONLINE_DEVICE_MODELS MODELS ON MODELS.ONLINE_DEVICE_MODEL_ID = DEVICES.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TONL_DEV_VIBRO_CH_LINKS LINKS ON LINKS.ONLINE_DEVICE_MODEL_ID = MODELS.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TCHANNEL_SETTINGS CHANNEL ON CHANNEL.CHANNEL_SETTING_ID = LINKS.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CHANNEL.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS P ON P.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID 
            LEFT JOIN TPOINT_ELEMENT_MM_LINKS ELEMENT_LINK ON ELEMENT_LINK.POINT_ID = LINKS.POINT_ID
            LEFT JOIN TELEMENTS ELEMENT ON
                ELEMENT.ELEMENT_MODEL_IN_MM_SETTING_ID = ELEMENT_LINK.ELEMENT_MODEL_IN_MM_SETTING_ID AND
                ELEMENT.MACHINE_ID = DEVICES.MACHINE_ID
            WHERE
                DEVICES.ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID AND
                P.SIGNAL_TYPE_ID IN (1, 6) AND
                (ELEMENT.ELEMENT_ID = ISNULL(@ELEMENT_ID, ELEMENT.ELEMENT_ID) OR ELEMENT.ELEMENT_ID IS NULL)
            ORDER BY LINKS.CHANNEL_NUMBER";

		/// <summary>
		/// Tacho rows carry only the machine, point, setting and channel number. The parameter
		/// joins just require a linked parameter to exist, and a channel can come back once per
		/// linked parameter.
		/// </summary>
		private const string query_GetLinkedTachoChannels = @"--ПОЛУЧЕНИЕ ТАХОКАНАЛОВ
            SELECT DEVICES.MACHINE_ID, LINKS.POINT_ID, LINKS.CHANNEL_SETTING_ID, LINKS.CHANNEL_NUMBER
            FROM TONLINE_DEVICES DEVICES
            INNER JOIN TONLINE_DEVICE_MODELS MODELS ON MODELS.ONLINE_DEVICE_MODEL_ID = DEVICES.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TONL_DEV_TACHO_CH_LINKS LINKS ON LINKS.ONLINE_DEVICE_MODEL_ID = MODELS.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TCHANNEL_SETTINGS CHANNEL ON CHANNEL.CHANNEL_SETTING_ID = LINKS.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CHANNEL.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS P ON P.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID 
            WHERE DEVICES.ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID";

		/// <summary>
		/// SAU rows are selected by device alone, with no element filter.
		/// </summary>
		private const string query_GetLinkedSAUChannels = @"--ПОЛУЧЕНИЕ САУ-КАНАЛОВ
            SELECT DEVICES.MACHINE_ID, LINKS.*, P.*
            FROM TONLINE_DEVICES DEVICES
            INNER JOIN TONLINE_DEVICE_MODELS MODELS ON MODELS.ONLINE_DEVICE_MODEL_ID = DEVICES.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TONL_DEV_SAU_CH_LINKS LINKS ON LINKS.ONLINE_DEVICE_MODEL_ID = MODELS.ONLINE_DEVICE_MODEL_ID
            INNER JOIN TCHANNEL_SETTINGS CHANNEL ON CHANNEL.CHANNEL_SETTING_ID = LINKS.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CHANNEL.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS P ON P.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID 
            WHERE DEVICES.ONLINE_DEVICE_ID = @ONLINE_DEVICE_ID";

		/// <summary>
		/// Registers the device configuration with the tag converter before the vibration save asks
		/// it for band properties by device ID. A family that fails to parse stores nothing for
		/// this device, although the device number has already been set on the cache.
		/// </summary>
		private void ParseAndCacheDeviceTrends(Guid deviceID, DeviceTrendFamilyDO deviceTrends)
		{
			TrendsCacheRT tsCache = TrendsCacheRT.GetInstance(m_ClientID);

			tsCache.SetConnection(m_Connection);
			tsCache.SetRefTable(m_RefTable);

			RTTagConverter tagConverter = RTTagConverter.GetInstance(m_ClientID);
			tagConverter.AddDeviceConfig(deviceID, tsCache.DeviceConfigs[deviceID].DeviceConfigurationData);

			FamilyHandlers familyHandlers = ParseFamily(deviceTrends, deviceID, m_ClientID);
			if (familyHandlers == null)
			{
				return;
			}

			// Swaps the timestamps, not the values, of an adjacent pair that runs backwards while
			// both neighbours are in order. Example: times 1,2,4,3,5 at i=2 give b=4 > c=3 with
			// 2<=4 and 3<=5, so they become 1,2,3,4,5. The bound Count - 2 keeps i+2 in range.
			// Lists shorter than four are left unchanged, and the first and last pairs are never
			// checked.
			for (int i = 1; i < deviceTrends.Data.Count - 2; i++)
			{
				if (deviceTrends.Data[i].TimeStamp > deviceTrends.Data[i + 1].TimeStamp)
				{
					DateTime a = deviceTrends.Data[i - 1].TimeStamp;
					DateTime b = deviceTrends.Data[i].TimeStamp;
					DateTime c = deviceTrends.Data[i + 1].TimeStamp;
					DateTime d = deviceTrends.Data[i + 2].TimeStamp;

					bool supposedNormalTimes = a <= b && c <= d;

					if (supposedNormalTimes)
					{
						deviceTrends.Data[i].TimeStamp = c;
						deviceTrends.Data[i + 1].TimeStamp = b;
					}
				}
			}

			// All three savers read the repaired timestamps and the same parsed handlers, and each
			// runs its own query on the shared connection.
			SaveVibroChannels(deviceTrends, familyHandlers, deviceID);
			SaveSAUChannels(deviceTrends, familyHandlers, deviceID);
			SaveTachoChannels(deviceTrends, familyHandlers, deviceID);
		}

		/// <summary>
		/// Trend-type rows are saved under their element together with APF links; other rows are
		/// saved under the machine as a single reference trend.
		/// </summary>
		private void SaveVibroChannels(DeviceTrendFamilyDO deviceTrends, FamilyHandlers familyHandlers, Guid deviceID)
		{
			TrendsCacheRT tsCache = TrendsCacheRT.GetInstance(m_ClientID);
			RTTagConverter tagConverter = RTTagConverter.GetInstance(m_ClientID);

			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				cmd = new SqlCommand(
					query_GetLinkedVibroChannels,
					m_Connection);
				cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID", deviceID);
				// A null @ELEMENT_ID for a machine node lets the query return rows for every
				// element of the device.
				if (!m_isNodeMachine)
				{
					cmd.Parameters.AddWithValue("@ELEMENT_ID", m_NodeID);
				}
				else
				{
					cmd.Parameters.AddWithValue("@ELEMENT_ID", DBNull.Value);
				}

				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					SignalTypes signalType = (SignalTypes)rdr["SIGNAL_TYPE_ID"];
					Guid pointID = new Guid(rdr["POINT_ID"].ToString());
					Guid settingID = new Guid(rdr["CHANNEL_SETTING_ID"].ToString());
					// CHANNEL_NUMBER is 1-based in the database and the index passed on is
					// 0-based, so channel 1 becomes 0.
					ushort channelNdx = (ushort)(Convert.ToUInt16(rdr["CHANNEL_NUMBER"]) - 1);

					// Wrong points are skipped before any channel parsing or cache call for the
					// row.
					if (m_WrongPoints.Contains(pointID))
					{
						continue;
					}
					// A channel that fails to parse gives null, and the row is skipped.
					VibroChannelFamily vibroChannelFamily = ParseChannel(familyHandlers, channelNdx);
					if (vibroChannelFamily != null)
					{
						if (signalType == SignalTypes.stTrend)
						{
							// A point linked to no element is skipped, because the LEFT JOIN
							// then leaves ELEMENT_ID null and there is no element to store under.
							if (rdr["ELEMENT_ID"] == DBNull.Value)
							{
								continue;
							}
							Guid curElementID = new Guid(rdr["ELEMENT_ID"].ToString());
							tsCache.BeginSaveElementTrends(curElementID);
							Dictionary<int, TrendHandlerCacheItem> trends =
								MakeCachedTrendsFromVibroChannel(pointID, settingID, channelNdx,
																 vibroChannelFamily, deviceTrends.Data, tagConverter, deviceID);
							Dictionary<uint, APFDataCacheItem> apfLinks = MakeAPFLinks(vibroChannelFamily);
							tsCache.SaveTrendForMachineElement(trends);
							tsCache.SaveAPFLinks(apfLinks);
						}
						else
						{
							Guid machineId = new Guid(rdr["MACHINE_ID"].ToString());
							tsCache.BeginSaveElementTrends(machineId);
							Dictionary<int, TrendHandlerCacheItem> trends =
									MakeCachedTrendsFromVibroChannel(pointID, settingID, channelNdx,
																 vibroChannelFamily, deviceTrends.Data, tagConverter, deviceID);

							// Picks one handler as the reference: the first speed-valued one, else
							// the first frequency-valued one. If neither exists, nothing is saved
							// for the row, although BeginSaveElementTrends has already run.
							TrendHandlerCacheItem trend = null;
							foreach (var handler in trends.Values)
							{
								if (handler.Parameter.ParameterValueType == ValueTypes.vtSpeed)
								{
									trend = handler;
									break;
								}
							}
							if (trend == null)
							{
								foreach (var handler in trends.Values)
								{
									if (handler.Parameter.ParameterValueType == ValueTypes.vtFrequency)
									{
										trend = handler;
										break;
									}
								}
							}
							if (trend != null)
							{
								// The signal type is changed on the chosen item before it is
								// saved; the other trends built for the row are discarded.
								trend.SignalType = SignalTypes.stRefrance;
								tsCache.SaveTrendForMachineElement(trend);
							}
						}
					}
				}
			}
			finally
			{
				// The reader is closed before the next query runs on the same connection, since a
				// SqlConnection without multiple active result sets allows only one open reader.
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Stores every SAU row under its machine, with no wrong-point or element check. A row
		/// whose handler is missing still calls SaveTrendForMachineElement with an empty
		/// dictionary.
		/// </summary>
		private void SaveSAUChannels(DeviceTrendFamilyDO deviceTrends, FamilyHandlers familyHandlers, Guid deviceID)
		{
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				TrendsCacheRT tsCache = TrendsCacheRT.GetInstance(m_ClientID);
				cmd = new SqlCommand(query_GetLinkedSAUChannels, m_Connection);
				cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID", deviceID);

				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					Guid pointID = new Guid(rdr["POINT_ID"].ToString());
					Guid settingID = new Guid(rdr["CHANNEL_SETTING_ID"].ToString());
					ushort channelNdx = (ushort)(Convert.ToUInt16(rdr["CHANNEL_NUMBER"]) - 1);
					Guid machineID = new Guid(rdr["MACHINE_ID"].ToString());
					tsCache.BeginSaveElementTrends(machineID);
					Dictionary<int, TrendHandlerCacheItem> trends =
						MakeCachedTrendsFromSauChannelTrends(pointID, settingID, channelNdx,
															 deviceTrends.Data, familyHandlers, deviceID);
					tsCache.SaveTrendForMachineElement(trends);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Same flow as SaveSAUChannels, applied to tacho links and keyed with the 205 offset
		/// instead of 400.
		/// </summary>
		private void SaveTachoChannels(DeviceTrendFamilyDO deviceTrends, FamilyHandlers familyHandlers, Guid deviceID)
		{
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				TrendsCacheRT tsCache = TrendsCacheRT.GetInstance(m_ClientID);
				cmd = new SqlCommand(query_GetLinkedTachoChannels, m_Connection);
				cmd.Parameters.AddWithValue("@ONLINE_DEVICE_ID", deviceID);

				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					Guid pointID = new Guid(rdr["POINT_ID"].ToString());
					Guid settingID = new Guid(rdr["CHANNEL_SETTING_ID"].ToString());
					ushort channelNdx = (ushort)(Convert.ToUInt16(rdr["CHANNEL_NUMBER"]) - 1);
					Guid machineID = new Guid(rdr["MACHINE_ID"].ToString());
					tsCache.BeginSaveElementTrends(machineID);
					Dictionary<int, TrendHandlerCacheItem> trends =
						MakeCachedTrendsFromTachoChannelTrends(pointID, settingID, channelNdx,
															   deviceTrends.Data, familyHandlers, deviceID);
					tsCache.SaveTrendForMachineElement(trends);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Builds one cache item per handler of the channel, keyed by the handler key, and keeps
		/// only those for which at least one sample held a value. The timestamp array is copied
		/// once and shared by all items.
		/// </summary>
		private static Dictionary<int, TrendHandlerCacheItem> MakeCachedTrendsFromVibroChannel(Guid pointID, Guid channelSettingID,
																				int deviceChannelNumber,
																				VibroChannelFamily channelFamily,
																				IList<DeviceTrendDataDO> trendFamilyData,
																				RTTagConverter tagConverter,
																				Guid deviceID)
		{
			Dictionary<int, TrendHandlerCacheItem> trends = new Dictionary<int, TrendHandlerCacheItem>();
			DateTime[] timeArray = new DateTime[trendFamilyData.Count];
			for (int i = 0; i < timeArray.Length; i++)
			{
				timeArray[i] = trendFamilyData[i].TimeStamp;
			}
			foreach (var handler in channelFamily.Handlers.Values)
			{
				DeviceTrendHandlerDO trendHandler = handler.Value;
				// Band properties and rotation number come from the tag converter by parameter
				// order number. When properties exist, they are overwritten with this parameter's
				// size, type, units, order number, name and value type.
				BandProperties bandProp = tagConverter.GetBandProps(trendHandler.Parameter.OrderNumer, deviceID);
				int bandRotationNumber = tagConverter.GetBandRotationNumber(trendHandler.Parameter.OrderNumer, deviceID);
				if (bandProp != null)
				{
					bandProp.DataSize = trendHandler.Parameter.DataSize;
					bandProp.DataType = trendHandler.Parameter.DataType;
					bandProp.UnitType = trendHandler.Parameter.UnitType;
					bandProp.OrderNumer = trendHandler.Parameter.OrderNumer;
					bandProp.Name = trendHandler.Parameter.Name;
					bandProp.ParameterValueType = trendHandler.Parameter.ParameterValueType;
				}
				TrendHandlerCacheItem curTrend = new TrendHandlerCacheItem(
					pointID,
					channelSettingID,
					deviceChannelNumber,
					SignalTypes.None,
					trendHandler.Parameter,
					bandProp,
					bandRotationNumber,
					trendHandler.ParamRegion,
					trendFamilyData.Count,
					deviceID);
				if (ConvertTrendFamilyData(handler.Key, trendFamilyData, timeArray, curTrend))
				{
					trends.Add(handler.Key, curTrend);
				}
			}

			return trends;
		}

		private static Dictionary<int, TrendHandlerCacheItem> MakeCachedTrendsFromTachoChannelTrends(Guid pointID,
																				Guid channelSettingID,
																				int deviceChannelNumber,
																				IList<DeviceTrendDataDO> trendFamilyData,
																				FamilyHandlers familyHandlers,
																				Guid deviceID)
		{
			Dictionary<int, TrendHandlerCacheItem> trends = new Dictionary<int, TrendHandlerCacheItem>();

			DateTime[] timeArray = new DateTime[trendFamilyData.Count];
			for (int i = 0; i < timeArray.Length; i++)
			{
				timeArray[i] = trendFamilyData[i].TimeStamp;
			}
			// Tacho handlers are keyed 205 plus the 0-based channel index, so database channel 3
			// looks up key 207; a missing key yields an empty dictionary.
			if (familyHandlers.TachoChannelsHandlers.ContainsKey(205 + deviceChannelNumber))
			{
				var tachoHandler = familyHandlers.TachoChannelsHandlers[205 + deviceChannelNumber];
				DeviceTrendHandlerDO trendHandler = tachoHandler.Value;
				// Tacho items carry no band properties, -1 as the rotation number, and the tacho
				// signal type.
				TrendHandlerCacheItem curTrend = new TrendHandlerCacheItem(
					pointID,
					channelSettingID,
					deviceChannelNumber,
					SignalTypes.TachoSignal,
					trendHandler.Parameter,
					null,
					-1,
					trendHandler.ParamRegion,
					trendFamilyData.Count,
					deviceID);
				if (!ConvertTrendFamilyData(tachoHandler.Key, trendFamilyData, timeArray, curTrend))
					return trends;
				trends.Add(tachoHandler.Key, curTrend);
			}
			return trends;
		}

		private static Dictionary<int, TrendHandlerCacheItem> MakeCachedTrendsFromSauChannelTrends(Guid pointID,
																			Guid channelSettingID,
																			int deviceChannelNumber,
																			IList<DeviceTrendDataDO> trendFamilyData,
																			FamilyHandlers familyHandlers,
																			Guid deviceID)
		{
			Dictionary<int, TrendHandlerCacheItem> trends = new Dictionary<int, TrendHandlerCacheItem>();
			DateTime[] timeArray = new DateTime[trendFamilyData.Count];
			for (int i = 0; i < timeArray.Length; i++)
			{
				timeArray[i] = trendFamilyData[i].TimeStamp;
			}
			// SAU handlers are keyed 400 plus the channel index, so database channel 1 gives key
			// 400; a missing key yields an empty dictionary.
			if (familyHandlers.SAUHandlers.ContainsKey(400 + deviceChannelNumber))
			{
				var sauHandler = familyHandlers.SAUHandlers[400 + deviceChannelNumber];
				DeviceTrendHandlerDO trendHandler = sauHandler.Value;
				TrendHandlerCacheItem curTrend = new TrendHandlerCacheItem(
					pointID,
					channelSettingID,
					deviceChannelNumber,
					SignalTypes.SAUSignal,
					trendHandler.Parameter,
					null,
					-1,
					trendHandler.ParamRegion,
					trendFamilyData.Count,
					deviceID);
				if (!ConvertTrendFamilyData(sauHandler.Key, trendFamilyData, timeArray, curTrend))
					return trends;
				trends.Add(sauHandler.Key, curTrend);
			}
			return trends;
		}

		/// <summary>
		/// Fills slot j of the trend for each sample j. A sample with an Indexes list is sparse:
		/// the handler key is looked up in it and the value taken from the same position. For
		/// example, Indexes [3,7], Values [1.5,2.0] and key 7 give 2.0, while an absent key leaves
		/// a 0 marked invalid. A sample without Indexes is dense and read at Values[handlerKey].
		/// Returns true only if some slot was valid.
		/// </summary>
		private static bool ConvertTrendFamilyData(int handlerKey,
														IList<DeviceTrendDataDO> trendFamilyData,
														DateTime[] timeArray,
														TrendHandlerCacheItem trend)
		{
			bool ok = false;
			for (int j = 0; j < trendFamilyData.Count; j++)
			{
				DeviceTrendDataDO trendFamilyDataItem = trendFamilyData[j];
				if (trendFamilyDataItem.Indexes != null)
				{
					int hkey = handlerKey;
					Predicate<ushort> predicateTrendIndex = delegate(ushort index)
																{
																	return hkey == index;
																};
					int trendIndex = trendFamilyDataItem.Indexes.FindIndex(predicateTrendIndex);
					if (trendIndex != -1)
					{
						trend.TrendData.Times[j] = timeArray[j];
						trend.TrendData.Data[j] = trendFamilyDataItem.Values[trendIndex];
						trend.TrendData.Validity[j] = ValidityDataTypes.vdtValid;
						ok = true;
					}
					else
					{// Значение не было актуализировано - оставляем дырку.
						trend.TrendData.Times[j] = timeArray[j];
						trend.TrendData.Data[j] = 0.0f;
						trend.TrendData.Validity[j] = ValidityDataTypes.vdtNoValid;
					}
				}
				else
				{
					trend.TrendData.Times[j] = timeArray[j];
					trend.TrendData.Data[j] = trendFamilyDataItem.Values[handlerKey];
					trend.TrendData.Validity[j] = ValidityDataTypes.vdtValid;
					ok = true;
				}
			}

			return ok;
		}

		/// <summary>
		/// Copies each APF link's frequency and phase parameter IDs into cache items, keyed by the
		/// link key cast to uint.
		/// </summary>
		private static Dictionary<uint, APFDataCacheItem> MakeAPFLinks(VibroChannelFamily channelFamily)
		{
			Dictionary<uint, APFDataCacheItem> APFLinks = new Dictionary<uint, APFDataCacheItem>(channelFamily.APFLinks.Count);
			foreach (var APFData in channelFamily.APFLinks)
			{
				APFDataCacheItem apfItem = new APFDataCacheItem();
				apfItem.Freq = APFData.Value.FreqParameterID;
				apfItem.Phase = APFData.Value.PhaseParameterID;
				APFLinks.Add((uint)APFData.Key, apfItem);
			}
			return APFLinks;
		}

		/// <summary>
		/// Returns null when the family cannot be parsed, which makes the caller skip the device.
		/// </summary>
		private static FamilyHandlers ParseFamily(DeviceTrendFamilyDO trendFamily, Guid deviceID, int clientID)
		{
			TrendFamilyHandlerParser parser = new TrendFamilyHandlerParser(trendFamily);
			if (parser.Parse(deviceID, clientID))
			{
				return parser.FamilyHandlers;
			}

			return null;
		}

		/// <summary>
		/// Returns null when the channel cannot be parsed, which makes the vibration saver skip the
		/// row.
		/// </summary>
		private static VibroChannelFamily ParseChannel(FamilyHandlers familyHandlers, ushort channelNdx)
		{
			VibroChannelFamilyParser parser = new VibroChannelFamilyParser(familyHandlers, channelNdx);
			if (parser.Parse())
			{
				return parser.VibroChannelFamily;
			}
			return null;
		}
#endregion ParseAndCacheDeviceTrends
	}
}
