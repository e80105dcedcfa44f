using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT.Cache
{
	internal class RTTagConverter
	{
		/// <summary>
		/// Raw XML per device as last passed to AddDeviceConfig; a later call for the same device
		/// replaces the earlier text, and ParseConfig reads only from here.
		/// </summary>
		private readonly Dictionary<Guid, String> m_DevicesConfigs = new Dictionary<Guid, String>();
		/// <summary>
		/// Per device, maps a device-local tag (tag modulo 100000) to its descriptor; ParseConfig
		/// replaces a device's inner dictionary whole, so tags dropped from a new configuration
		/// disappear.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<int, VibroTrendDescriptor>> m_Trends = new Dictionary<Guid, Dictionary<int, VibroTrendDescriptor>>();

#region variables

		/// <summary>
		/// One converter per client id; entries are only added, never removed, so the same id
		/// always yields the same object.
		/// </summary>
		private static readonly Dictionary<int, RTTagConverter> m_MyInstance = new Dictionary<int, RTTagConverter>();

		public const uint s_MACHINE_STATE = 201;
		public const uint s_MACHINE_REGIME = 202;

		public const int s_F1_FREQUENCY = 205;
		private const int s_F2_FREQUENCY = 206;
		private const int s_F3_FREQUENCY = 207;

		
		/// <summary>
		/// SAU tags are the inclusive device-local range 400..499.
		/// </summary>
		public const int s_SAU_B = 400;
		private const int s_SAU_E = 499;


		/// <summary>
		/// Vibro channel with zero-based index n owns tags from 20000 + n*1000 upward; for example
		/// index 1, parameter number 5 gives 21005.
		/// </summary>
		public const int s_VIBROINPUT1 = 20000;
		public const int s_OFFSET_VIBROINPUT = 1000;
		
		/// <summary>
		/// A device prefix is added in steps of 100000 and stripped by modulo; for example 321005 %
		/// 100000 = 21005.
		/// </summary>
		public const int s_DEVICE_TAGS_INCREMENT = 100000;

#endregion variables

#region functions

		public static bool IsTagSAUParam(int tag)
		{
			// C# % keeps the sign, so a negative tag stays negative and can never fall in the SAU
			// range.
			tag = tag % s_DEVICE_TAGS_INCREMENT;

			return tag >= s_SAU_B && tag <= s_SAU_E;
		}

		public static bool IsTagVibroChannelParam(int tag)
		{
			// There is no upper bound: any device-local tag from 20000 to 99999 counts as a vibro
			// channel tag.
			tag = tag % s_DEVICE_TAGS_INCREMENT;

			return tag >= s_VIBROINPUT1;
		}

		public static bool IsTagTachoChannelParam(int tag)
		{
			tag = tag % s_DEVICE_TAGS_INCREMENT;

			// Only the three frequency tags 205, 206 and 207 qualify.
			switch (tag)
			{
				case s_F1_FREQUENCY:
				case s_F2_FREQUENCY:
				case s_F3_FREQUENCY:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the zero-based channel index, or -1 for tags that are not vibro tags; for
		/// example 121005 reduces to 21005, and (21005 - 20000) / 1000 floors to 1.
		/// </summary>
		public static int VibroChannelNdxByTag(int tag)
		{
			tag = tag % s_DEVICE_TAGS_INCREMENT;
			if (!IsTagVibroChannelParam(tag))
			{
				return -1;
			}
			return (int)Math.Floor((double)(tag - RTTagConverter.s_VIBROINPUT1) / RTTagConverter.s_OFFSET_VIBROINPUT);
		}

		/// <summary>
		/// Each query below first rejects a raw tag under 1000 unless it is a SAU tag (400..499) or
		/// a frequency tag (205..207), throwing ArgumentException; the check uses tagID before the
		/// modulo, so a tag carrying a device prefix never throws. The lookup then uses the reduced
		/// tag.
		/// </summary>
		public bool IsOffsetAvg(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			// Band entries whose value_type maps to Avg also carry Avg, but they have BandProps;
			// the null test limits the match to descriptors built from an Average element.
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && (m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].ParameterValueType == ValueTypes.Avg && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps == null);
		}

		/// <summary>
		/// Same lookup as IsOffsetAvg, matching PeakPeak descriptors without band properties.
		/// </summary>
		public bool IsOffsetPeakPeak(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && (m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].ParameterValueType == ValueTypes.PeakPeak && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps == null);
		}

		/// <summary>
		/// Same lookup as IsOffsetAvg, matching Peak descriptors without band properties.
		/// </summary>
		public bool IsOffsetPeak(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && (m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].ParameterValueType == ValueTypes.Peak && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps == null);
		}

		/// <summary>
		/// True если в кеше указано что это параметр для фактора);
		/// </summary>
		/// <param name="tagID"></param>
		/// <param name="deviceID"></param>
		/// <returns></returns>
		public bool IsOffsetCrest(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			// CrestFactor descriptors without BandProps come from Crest elements; bands configured
			// with that value type are excluded by the null test.
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && (m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].ParameterValueType == ValueTypes.CrestFactor && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps == null);
		}

		/// <summary>
		/// Unlike the others, the result comes from the descriptor's overall-RMS flag rather than
		/// its value type.
		/// </summary>
		public bool IsOffsetSKZ(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].OveralRMS;
		}

		/// <summary>
		/// True for every descriptor built with band properties: WaveRMS, absolute bands and
		/// relative bands, whatever their value type.
		/// </summary>
		public bool IsOffsetUserBand(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && (m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps != null);
		}

		/// <summary>
		/// Returns 0 when the device or tag is unknown; descriptors built without band properties
		/// also report 0, the field's default. Otherwise the result is the configured "number",
		/// which is also the tag's offset within its channel.
		/// </summary>
		public int GetBandNumber(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			if (m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT))
			{
				return m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandNumber;
			}
			return 0;
		}

		/// <summary>
		/// Null both for unknown tags and for Peak, PeakPeak, Average, Crest and phase entries; for
		/// a relative band the returned object is the RelBandProperties stored during parsing.
		/// </summary>
		public BandProperties GetBandProps(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			if (m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT))
			{
				return m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].BandProps;
			}
			return null;
		}

		/// <summary>
		/// Returns -1 for an unknown tag, the configured shaft for relative bands, -1 for WaveRMS
		/// and absolute bands, and 0 for descriptors built without band properties.
		/// </summary>
		public int GetBandRotationNumber(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			if (m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT))
			{
				return m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].RotationNumber;
			}
			return -1;
		}

		/// <summary>
		/// Returns the stored descriptor itself, not a copy, so changes to its CuttingRelBands list
		/// show up in later lookups.
		/// </summary>
		public VibroTrendDescriptor GetVibroTrendDesriptor(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			if (m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT))
			{
				return m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT];
			}
			return null;
		}

		public bool IsOffsetPhase(Int32 tagID, Guid deviceID)
		{
			if (tagID < s_OFFSET_VIBROINPUT)
			{
				if (!(tagID >= s_SAU_B && tagID <= s_SAU_E))
				{
					if (!(tagID >= s_F1_FREQUENCY && tagID <= s_F3_FREQUENCY))
					{
						throw new ArgumentException("Тэг должен быть больше 1000");
					}
				}
			}
			// No BandProps test here, so a band whose value_type maps to Phase also answers true,
			// as do entries from phase elements.
			return m_Trends.ContainsKey(deviceID) && m_Trends[deviceID].ContainsKey(tagID % s_DEVICE_TAGS_INCREMENT) && m_Trends[deviceID][tagID % s_DEVICE_TAGS_INCREMENT].ParameterValueType == ValueTypes.Phase;
		}

		/// <summary>
		/// Метод устарел, разбор тэгов происходит по конфигурации
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		public static Int32 CacheTagToDeviceTag(Int32 tag)
		{
			return tag % s_DEVICE_TAGS_INCREMENT;
		}
		public static uint CacheTagToDeviceTag(uint tag)
		{
			// Uses the literal 100000, the same value as s_DEVICE_TAGS_INCREMENT, in unsigned
			// arithmetic.
			return tag % 100000;
		}
		public static RTTagConverter GetInstance(Int32 clientID)
		{
			// The Dictionary is read and written only under the lock, so a read never meets
			// another thread's Add, and two threads cannot both add the same client.
			lock (typeof(RTTagConverter))
			{
				if (!m_MyInstance.ContainsKey(clientID))
				{
					RTTagConverter converter = new RTTagConverter();
					m_MyInstance.Add(clientID, converter);
				}
				return m_MyInstance[clientID];
			}
		}

		/// <summary>
		/// The XML is stored before parsing. If ParseConfig throws, the new text stays stored, and
		/// m_Trends holds either the old table (failure before it is replaced) or a partly filled
		/// new one (failure while reading channels).
		/// </summary>
		public void AddDeviceConfig(Guid deviceID, String xmlConfig)
		{
			m_DevicesConfigs[deviceID] = xmlConfig;
			ParseConfig(deviceID);
		}

		private void ParseConfig(Guid deviceID)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the XML are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(m_DevicesConfigs[deviceID]);

			if (doc.DocumentElement == null)
			{
				 throw new ApplicationException("Error in XML Config");
			}
			XmlNodeList vibroChannels = doc.DocumentElement.SelectNodes("VibroChannels/VibroChannel");

			XmlNodeList vibroChannelsList = doc.DocumentElement.SelectNodes("VibroChannels");
			// Defaults used for WaveRMS bands when no wave_settings element exists; only the first
			// VibroChannels element and its first wave_settings are read.
			float waveLow = 10;
			float waveHigh = 1000;
			if (vibroChannelsList != null && vibroChannelsList[0] != null)
			{
				XmlNode vibroChannelsNode = vibroChannelsList[0];
				if (vibroChannelsNode != null)
				{
					XmlNodeList waveSettingsList = vibroChannelsNode.SelectNodes("wave_settings");
					if (waveSettingsList != null && waveSettingsList[0] != null)
					{
						XmlNode waveSettings = waveSettingsList[0];
						String fmin = waveSettings.Attributes["fmin"].Value;
						// Both '.' and ',' are turned into the current culture's separator because
						// Convert.ToSingle below parses with the current culture; for example
						// "2.5" becomes "2,5" where the separator is ','. A missing fmin or fmax
						// attribute throws.
						fmin = fmin.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						fmin = fmin.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

						String fmax = waveSettings.Attributes["fmax"].Value;
						fmax = fmax.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
						fmax = fmax.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

						waveLow = Convert.ToSingle(fmin);
						waveHigh = Convert.ToSingle(fmax);
						
					}
				}
			}

			// This check comes after the wave settings are read, so a missing element list fails
			// here before the old table is replaced.
			if (vibroChannels == null)
			{
				throw new ApplicationException("Error in XML Config");
			}
			// The device's table is replaced before any channel is read; channels then write into
			// this new dictionary.
			m_Trends[deviceID] = new Dictionary<int, VibroTrendDescriptor>();
			for (int i = 0; i < vibroChannels.Count; i++)
			{
				XmlNode vibroChannel = vibroChannels[i];
				ParseVibroChannel(deviceID, vibroChannel, waveLow, waveHigh);
			}	
		}
		private void ParseVibroChannel(Guid deviceID, XmlNode channelNode, float waveLow, float waveHigh)
		{
			// The "number" attribute is one-based; for example number="3" gives index 2 and tag
			// base 22000.
			Int32 channelNumber = Convert.ToInt32(channelNode.Attributes["number"].Value) - 1;
			XmlNodeList peakNodeList = channelNode.SelectNodes("Peak");
			// Only the first Peak child is used; the same holds for PeakPeak, Average, Crest and
			// WaveRMS below.
			if (peakNodeList != null && peakNodeList[0] != null)
			{
				XmlNode peakNode = peakNodeList[0];
				Int32 peakNumber = Convert.ToInt32(peakNode.Attributes["number"].Value);
				// Every entry's tag is channel base plus its own "number". Two elements on one
				// channel with the same number map to the same tag, and the one written later
				// overwrites the earlier.
				Int32 peakTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + peakNumber;
				var vdcPeak = new VibroTrendDescriptor(ValueTypes.Peak, false);
				m_Trends[deviceID][peakTag] = vdcPeak;
			}

			XmlNodeList peakPeakNodeList = channelNode.SelectNodes("PeakPeak");
			if (peakPeakNodeList != null && peakPeakNodeList[0] != null)
			{
				XmlNode peakPeakNode = peakPeakNodeList[0];
				int peakPeakNumber = Convert.ToInt32(peakPeakNode.Attributes["number"].Value);
				int peakPeakTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + peakPeakNumber;
				var vdcPeakPeak = new VibroTrendDescriptor(ValueTypes.PeakPeak, false);
				m_Trends[deviceID][peakPeakTag] = vdcPeakPeak;
			}

			XmlNodeList averageNodeList = channelNode.SelectNodes("Average");
			if (averageNodeList != null && averageNodeList[0] != null)
			{
				XmlNode averageNode = averageNodeList[0];
				int averageNumber = Convert.ToInt32(averageNode.Attributes["number"].Value);
				int averageTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + averageNumber;
				var vdcAverage = new VibroTrendDescriptor(ValueTypes.Avg, false);
				m_Trends[deviceID][averageTag] = vdcAverage;
			}

			XmlNodeList crestNodeList = channelNode.SelectNodes("Crest");
			if (crestNodeList != null && crestNodeList[0] != null)
			{
				XmlNode crestNode = crestNodeList[0];
				int crestNumber = Convert.ToInt32(crestNode.Attributes["number"].Value);
				int crestTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + crestNumber;
				var crestFactor = new VibroTrendDescriptor(ValueTypes.CrestFactor, false);
				m_Trends[deviceID][crestTag] = crestFactor;
			}
			// A WaveRMS band takes the configuration-wide range from wave_settings (or the
			// 10..1000 defaults), value type SKZ_SCZ and rotation -1.
			XmlNodeList waveNodeList = channelNode.SelectNodes("WaveRMS");
			if (waveNodeList != null && waveNodeList[0] != null)
			{
				XmlNode waveNode = waveNodeList[0];
				int waveNumber = Convert.ToInt32(waveNode.Attributes["number"].Value);
				int waveTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + waveNumber;
				var waveProps = new BandProperties();
				waveProps.LowBandRange = waveLow;
				waveProps.HighBandRange = waveHigh;
					
				var vdcWave = new VibroTrendDescriptor(ValueTypes.SKZ_SCZ, waveProps, waveNumber, -1);
				m_Trends[deviceID][waveTag] = vdcWave;
			}
			// Each absolute band needs number, low_freq and high_freq attributes; value_type is
			// optional and defaults to SKZ_SCZ.
			XmlNodeList absoluteNodeList = channelNode.SelectNodes("Absolute_bands/band");
			if (absoluteNodeList != null && absoluteNodeList.Count > 0)
			{
				foreach (XmlNode absoluteNode in absoluteNodeList)
				{
					if (absoluteNode != null && absoluteNode.Attributes != null)
					{
						int absoluteNumber = Convert.ToInt32(absoluteNode.Attributes["number"].Value);
						// A ',' is read as the decimal separator too, as for wave_settings.
						float absoluteLowFreq = Convert.ToSingle(absoluteNode.Attributes["low_freq"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
						float absoluteHighFreq = Convert.ToSingle(absoluteNode.Attributes["high_freq"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
						ValueTypes absoluteValueTypes = ValueTypes.SKZ_SCZ;
						if (absoluteNode.Attributes["value_type"] != null)
						{
							absoluteValueTypes = (ValueTypes) Convert.ToInt32(absoluteNode.Attributes["value_type"].Value);
						}
						XmlNodeList cuttingBandNodes = absoluteNode.SelectNodes("cutting_rel_bands/cutting_band");
						
						int userBandTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + absoluteNumber;
						var userBandProps = new BandProperties();
						userBandProps.LowBandRange = absoluteLowFreq;
						userBandProps.HighBandRange = absoluteHighFreq;
						userBandProps.ParameterValueType = absoluteValueTypes;
						// BandType is set to ptCutting only when at least one cutting_band child
						// exists; otherwise it keeps whatever BandProperties starts with.
						if (cuttingBandNodes != null && cuttingBandNodes.Count > 0)
						{
							userBandProps.BandType = BandTypes.ptCutting;
						}
						var userBandVt = new VibroTrendDescriptor(absoluteValueTypes, userBandProps, absoluteNumber, -1);
						if (cuttingBandNodes != null)
						{
							foreach (XmlNode cuttingBandNode in cuttingBandNodes)
							{
								// Each cutting band's number is added to the descriptor's list in
								// document order; duplicates are kept.
								int cuttingBandNumber = Convert.ToInt32(cuttingBandNode.Attributes["number"].Value);
								userBandVt.CuttingRelBands.Add(cuttingBandNumber);
							}
						}
						m_Trends[deviceID][userBandTag] = userBandVt;
					}
				}
			}

			// Every relative band requires number, ranges_type, lower_bound, upper_bound, factor
			// and shaft; a missing one throws and stops parsing. The shaft becomes the
			// descriptor's rotation number.
			XmlNodeList relativeNodeList = channelNode.SelectNodes("Relative_bands/band");
			if (relativeNodeList != null && relativeNodeList.Count > 0)
			{
				for (int suppNum = 0; suppNum < relativeNodeList.Count; suppNum++)
				{
					XmlNode suppNode = relativeNodeList[suppNum];
					if (suppNode != null && suppNode.Attributes != null)
					{
						int supprBandNum = Convert.ToInt32(suppNode.Attributes["number"].Value);
						var supprBandRangesTypes = (BandTypes)Convert.ToInt32(suppNode.Attributes["ranges_type"].Value);
						float supprBandLow = Convert.ToSingle(suppNode.Attributes["lower_bound"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
						float supprBandHigh = Convert.ToSingle(suppNode.Attributes["upper_bound"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
						float supprBandFactor = Convert.ToSingle(suppNode.Attributes["factor"].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
						Int32 supprBandShaft = Convert.ToInt32(suppNode.Attributes["shaft"].Value);
						
						ValueTypes supprBandValueTypes = ValueTypes.SKZ_SCZ;
						if (suppNode.Attributes["value_type"] != null)
						{
							supprBandValueTypes = (ValueTypes) Convert.ToInt32(suppNode.Attributes["value_type"].Value);
						}
						int relBandTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + supprBandNum;
						var relBand = new RelBandProperties();
						relBand.BandType = supprBandRangesTypes;
						relBand.LowBandRange = supprBandLow;
						relBand.HighBandRange = supprBandHigh;
						relBand.Multiplier = supprBandFactor;
						relBand.ParameterValueType = supprBandValueTypes;
						var vdcSuppBand = new VibroTrendDescriptor(supprBandValueTypes, relBand, supprBandNum, supprBandShaft);
						m_Trends[deviceID][relBandTag] = vdcSuppBand;

						// Only the first phase child of a relative band is used; it gets its own
						// tag on the same channel, with no band properties.
						XmlNodeList phaseNodeList = suppNode.SelectNodes("phase");
						if (phaseNodeList != null && phaseNodeList.Count > 0)
						{
							XmlNode phaseNode = phaseNodeList[0];
							if (phaseNode != null && phaseNode.Attributes != null)
							{
								int phaseNumber = Convert.ToInt32(phaseNode.Attributes["number"].Value);
								int phaseTag = s_VIBROINPUT1 + channelNumber * s_OFFSET_VIBROINPUT + phaseNumber;
								var phaseVdc = new VibroTrendDescriptor(ValueTypes.Phase, false);
								m_Trends[deviceID][phaseTag] = phaseVdc;
							}
						}
					}
				}
			}
		}

#endregion functions

#region constructor

		/// <summary>
		/// Instances created here directly are not registered in the per-client dictionary used by
		/// GetInstance.
		/// </summary>
		public RTTagConverter()
		{

		}

#endregion constructor
	}

	/// <summary>
	/// Describes one configured tag: its value type plus either band data (number, properties,
	/// rotation, cutting bands) or an overall-RMS flag. Everything is fixed at construction except
	/// the contents of the cutting-band list.
	/// </summary>
	class VibroTrendDescriptor
	{
		/// <summary>
		/// Both constructors overwrite this, so Undefined is never observed.
		/// </summary>
		private readonly ValueTypes m_ParameterValueType = ValueTypes.Undefined;
		private readonly BandProperties m_BandProps;
		private readonly bool m_OveralRMS;
		private readonly Int32 m_BandNumber;
		private readonly Int32 m_RotationNumber;
		/// <summary>
		/// Created empty for each descriptor and filled after construction by ParseVibroChannel for
		/// absolute bands.
		/// </summary>
		private readonly List<Int32> m_CuttingRelBands = new List<Int32>();

		public VibroTrendDescriptor(ValueTypes parameterValueType, BandProperties bandProps, Int32 bandNumber, Int32 rotationNumber)
		{
			m_ParameterValueType = parameterValueType;
			m_BandProps = bandProps;
			m_BandNumber = bandNumber;
			m_RotationNumber = rotationNumber;
		}

		/// <summary>
		/// Leaves BandProps null and BandNumber and RotationNumber at 0; the null BandProps is what
		/// the Avg, Peak, PeakPeak and crest queries test for.
		/// </summary>
		public VibroTrendDescriptor(ValueTypes parameterValueType, bool isOveralRMS)
		{
			m_ParameterValueType = parameterValueType;
			m_OveralRMS = isOveralRMS;
		}

		public ValueTypes ParameterValueType
		{
			get
			{
				return m_ParameterValueType;
			}
		}

		public BandProperties BandProps
		{
			get
			{
				return m_BandProps;
			}
		}

		public Boolean OveralRMS
		{
			get
			{
				return m_OveralRMS;
			}
		}

		public Int32 BandNumber
		{
			get
			{
				return m_BandNumber;
			}
		}

		/// <summary>
		/// Returns the live list, so callers can change what every later lookup sees.
		/// </summary>
		public List<int> CuttingRelBands
		{
			get
			{
				return m_CuttingRelBands;
			}
		}

		public int RotationNumber
		{
			get
			{
				return m_RotationNumber;
			}
		}
	}
}
