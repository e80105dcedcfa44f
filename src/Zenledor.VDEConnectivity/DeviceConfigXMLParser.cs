/*
 * Builds device objects from a device configuration supplied as XML text. The constructor parses
 * the text once and keeps the document. LoadDeviceProperties reads the serial number from
 * CTD-Device/Header. LoadDeviceModel fills a model from CTD-Device/Cfg and the header, from the
 * vibro channels, which share one set of wave settings, and from the tacho channels, each channel
 * keyed by its zero-based order number. A required node or attribute that is missing, or a
 * malformed number, is not caught and surfaces as an exception from the load call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    public sealed class DeviceConfigXMLParser
    {
        private XmlNode m_deviceConfigNode = null;

        public DeviceConfigXMLParser(string deviceConfig)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external resources named in the XML, such as a DTD, are not
            // fetched while the text loads.
            doc.XmlResolver = null;
            // LoadXml throws XmlException on malformed text, so a broken configuration fails here
            // in the constructor.
            doc.LoadXml(deviceConfig);

            m_deviceConfigNode = doc;
        }

        ~DeviceConfigXMLParser()
        {
            m_deviceConfigNode = null;
        }

        public OnlineDevice LoadDeviceProperties(Guid deviceId)
        {
            OnlineDevice properties = new OnlineDevice();

            properties.Identifier = deviceId;

            // SelectSingleNode returns null when Header is absent, and the next line then throws
            // NullReferenceException. A missing serial_number attribute fails the same way.
            XmlNode nodeHeader = m_deviceConfigNode.SelectSingleNode("CTD-Device/Header");
            XmlAttribute attrDeviceSerial = nodeHeader.Attributes["serial_number"];
            properties.SerialNumber = attrDeviceSerial.Value;

            return properties;
        }

        /// <summary>
        /// LoadVibroChannels calls LoadWaveProperties first. The VibroChannels wave_settings and
        /// spectrum_settings nodes are therefore required even when the document has no
        /// VibroChannel elements.
        /// </summary>
        public RTOnlineDeviceModel_DO LoadDeviceModel()
        {
            RTOnlineDeviceModel_DO deviceModel = new RTOnlineDeviceModel_DO();

            deviceModel.Properties = LoadModelProperties();
            deviceModel.VibroChannels = LoadVibroChannels();
            deviceModel.TachoChannels = LoadTachoChannels();

            return deviceModel;
        }

        private OnlineDeviceProperties LoadModelProperties()
        {
            OnlineDeviceProperties properties = new OnlineDeviceProperties();

            XmlNode nodeCfg = m_deviceConfigNode.SelectSingleNode("CTD-Device/Cfg");
            XmlAttribute attrDeviceType = nodeCfg.Attributes["DeviceType"];
            int device_type = Int32.Parse(attrDeviceType.Value);
            
            // Unknown stays in place for any DeviceType outside 0 to 3. For example, "2" gives
            // VibroNet and "7" gives Unknown, while a non-numeric value makes Int32.Parse throw
            // before this line is reached.
            properties.DeviceType = DataSourceTypes.Unknown;
            switch (device_type)
            {
                case 0: properties.DeviceType = DataSourceTypes.VMUM2SEL; break;
                case 1: properties.DeviceType = DataSourceTypes.MARS; break;
                case 2: properties.DeviceType = DataSourceTypes.VibroNet; break;
                case 3: properties.DeviceType = DataSourceTypes.VMUM2SE; break;
            }

            XmlNode nodeHeader = m_deviceConfigNode.SelectSingleNode("CTD-Device/Header");
            XmlAttribute attrSWVersion = nodeHeader.Attributes["SW_version"];
            properties.Version = attrSWVersion.Value;

            XmlAttribute attrDeviceDescription = nodeHeader.Attributes["device_description"];
            properties.Comments = attrDeviceDescription.Value;

            return properties;
        }

        private SortedDictionary<uint, VibroChannelDO> LoadVibroChannels()
        {
            SortedDictionary<uint, VibroChannelDO> channels = new SortedDictionary<uint, VibroChannelDO>();
            // The wave and spectrum settings are read once here and passed to every vibro channel.
            WaveProperties waveProperties = LoadWaveProperties();

            XmlNodeList nodeChannels = m_deviceConfigNode.SelectNodes("CTD-Device/VibroChannels/VibroChannel");

            if (nodeChannels != null)
            {
                foreach (XmlNode nodeChannel in nodeChannels)
                {
                    VibroChannelDO channel = LoadVibroChannel(nodeChannel, waveProperties);

                    // A number attribute of "0" yields order -1, and that channel is skipped. A
                    // repeated number makes SortedDictionary.Add throw ArgumentException.
                    if (channel != null && channel.Properties.OrderNumer != -1)
                    {
                        channels.Add((uint)channel.Properties.OrderNumer, channel);
                    }
                }
            }

            return channels;
        }

        private WaveProperties LoadWaveProperties()
        {
            WaveProperties properties = new WaveProperties();

            XmlNode nodeWaveSettings = m_deviceConfigNode.SelectSingleNode("CTD-Device/VibroChannels/wave_settings");
            XmlAttribute attrHighFreq = nodeWaveSettings.Attributes["fmax"];
            // Commas become dots and the invariant culture is used, so "12,5" and "12.5" both
            // parse as 12.5 whatever the machine's regional settings.
            properties.HighFrequency = float.Parse(attrHighFreq.Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            XmlAttribute attrLowFreq = nodeWaveSettings.Attributes["fmin"];
            properties.LowFrequency = float.Parse(attrLowFreq.Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            XmlAttribute attrSamples = nodeWaveSettings.Attributes["samples"];
            properties.Samples = int.Parse(attrSamples.Value);

            XmlNode nodeSpectrumSettings = m_deviceConfigNode.SelectSingleNode("CTD-Device/VibroChannels/spectrum_settings");
            XmlAttribute attrLines = nodeSpectrumSettings.Attributes["lines"];
            properties.Spectrum.Lines = int.Parse(attrLines.Value);

            return properties;
        }

        private static VibroChannelDO LoadVibroChannel(XmlNode channelNode, WaveProperties waveProperties)
        {
            VibroChannelDO channel = new VibroChannelDO();

            XmlAttribute attrOrder = channelNode.Attributes["number"];
            // The attribute is one-based and is stored zero-based: number="1" becomes order 0 and
            // so dictionary key 0.
            channel.Properties.OrderNumer = Int32.Parse(attrOrder.Value) - 1;
            channel.SignalDO = new WaveDO();

            WaveDO signal = (channel.SignalDO as WaveDO);
            // Each channel gets a clone of the shared wave settings, and its unit type is set on
            // that clone, not on the object LoadWaveProperties built once.
            signal.Properties = (WaveProperties)waveProperties.Clone();

            XmlAttribute attrParameterType = channelNode.Attributes["unit"];
            // Enum.Parse takes the unit attribute as an exact-case member name or a numeric
            // string, and it throws ArgumentException for an unknown name.
            signal.Properties.UnitType = (UnitTypes)Enum.Parse(typeof(UnitTypes), attrParameterType.Value);

            return channel;
        }

        private SortedDictionary<uint, TachoChannelDO> LoadTachoChannels()
        {
            SortedDictionary<uint, TachoChannelDO> channels = new SortedDictionary<uint, TachoChannelDO>();

            XmlNodeList nodeChannels = m_deviceConfigNode.SelectNodes("CTD-Device/TachoChannels/TachoChannel");

            if (nodeChannels != null)
            {
                foreach (XmlNode nodeChannel in nodeChannels)
                {
                    TachoChannelDO channel = LoadTachoChannel(nodeChannel);

                    // The vibro channel rule applies here too: number "0" is skipped, and a
                    // duplicate number throws.
                    if (channel != null && channel.Properties.OrderNumer != -1)
                    {
                        channels.Add((uint)channel.Properties.OrderNumer, channel);
                    }
                }
            }

            return channels;
        }

        private static TachoChannelDO LoadTachoChannel(XmlNode channelNode)
        {
            TachoChannelDO channel = new TachoChannelDO();

            XmlAttribute attrOrder = channelNode.Attributes["number"];
            channel.Properties.OrderNumer = Int32.Parse(attrOrder.Value) - 1;

            XmlAttribute attrUnitType = channelNode.Attributes["unit"];
            channel.TachoParameter.Properties.UnitType = (UnitTypes)Enum.Parse(typeof(UnitTypes), attrUnitType.Value);

            return channel;
        }
    }
}
