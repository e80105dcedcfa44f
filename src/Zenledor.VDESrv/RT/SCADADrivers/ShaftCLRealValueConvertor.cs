/*
 * Turns raw integer values received from SCADA into real values for one shaft center line, made of
 * two vibration channels and one tachometer channel. The constructor finds each channel in the
 * device XML configuration by its 1-based number and takes its minvalue and maxvalue limits. For
 * the vibration channels it also takes the number of the Average node. From these it builds a
 * linear map value·A + B from the receive range onto the channel limits, which the Get…RealValue
 * methods apply. OperationParamsED creates one instance per center line and uses the two index
 * properties to pick which raw average to convert.
 */
using System.Xml;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers
{
    internal class ShaftCLRealValueConvertor
    {
        private int m_IndexForAverageInVibroChannel1Data;
        private int m_IndexForAverageInVibroChannel2Data;

        private double m_ACoefForVibroChannel1Data;
        private double m_ACoefForVibroChannel2Data;
        private double m_ACoefForTachoChannelData;
        private double m_BCoefForVibroChannel1Data;
        private double m_BCoefForVibroChannel2Data;
        private double m_BCoefForTachoChannelData;

        /// <summary>
        /// Number of the Average parameter for the first vibration channel; it stays -1 when no
        /// configured channel matched.
        /// </summary>
        public int IndexForAverageInVibroChannel1Data
        {
            get { return m_IndexForAverageInVibroChannel1Data; } 
        }
        public int IndexForAverageInVibroChannel2Data
        {
            get { return m_IndexForAverageInVibroChannel2Data; } 
        }

        public ShaftCLRealValueConvertor(ShaftCLChannelIndexes channelIndexes, XmlNodeList vibroChannelsConfig, XmlNodeList tachoChannelsConfig, int minReceiveValue, int maxReceiveValue)
        {
            // These defaults remain when no configuration node matches: the index stays -1 and
            // both limits 0, so A and B become 0 and any finite raw value converts to 0.
            int indexAverageInVibroChannel1 = -1;
            int indexAverageInVibroChannel2 = -1;
            int minVibro1VoltValue = 0, minVibro2VoltValue = 0, minTachometerVoltValue = 0;
            int maxVibro1VoltValue = 0, maxVibro2VoltValue = 0, maxTachometerVoltValue = 0;

            foreach (XmlNode vibroChannelConfig in vibroChannelsConfig)
            {
                int channelNumber = GetIntValue(vibroChannelConfig, "number");
                // The Average child is read only for matching channels, and there it must exist
                // with integer number, minvalue and maxvalue attributes.
                XmlNode averageXmlNode = vibroChannelConfig.SelectNodes("Average").Item(0);
                // Configuration numbers are 1-based while the indexes are 0-based. If several
                // nodes share a number the last one wins, and one node can serve both vibration
                // channels when their indexes are equal.
                if (channelNumber == channelIndexes.Vibro1Index + 1)
                {
                    indexAverageInVibroChannel1 = GetIntValue(averageXmlNode, "number");
                    minVibro1VoltValue = GetIntValue(averageXmlNode, "minvalue");
                    maxVibro1VoltValue = GetIntValue(averageXmlNode, "maxvalue");
                }
                if (channelNumber == channelIndexes.Vibro2Index + 1)
                {
                    indexAverageInVibroChannel2 = GetIntValue(averageXmlNode, "number");
                    minVibro2VoltValue = GetIntValue(averageXmlNode, "minvalue");
                    maxVibro2VoltValue = GetIntValue(averageXmlNode, "maxvalue");
                }
            }

            foreach (XmlNode tachoChannelConfig in tachoChannelsConfig)
            {
                int channelNumber = GetIntValue(tachoChannelConfig, "number");
                if (channelNumber == channelIndexes.TachoIndex + 1)
                {
                    minTachometerVoltValue = GetIntValue(tachoChannelConfig, "minvalue");
                    maxTachometerVoltValue = GetIntValue(tachoChannelConfig, "maxvalue");
                }
            }


            m_IndexForAverageInVibroChannel1Data = indexAverageInVibroChannel1;
            m_IndexForAverageInVibroChannel2Data = indexAverageInVibroChannel2;

            // Example: a receive range of 0..1000 and channel limits of -10..10 give A = 20/1000 =
            // 0.02 and B = -0·0.02 + (-10) = -10. A raw 500 then maps to 0 and a raw 1000 to 10.
            // Equal receive limits make this divisor zero, which in double arithmetic yields
            // infinity or NaN, not an exception.
            double valueReceiveScaleLine = maxReceiveValue - minReceiveValue;

            // The integer difference is divided by a double, so the slope is not truncated.
            double coefForVibroChannel1Data = (maxVibro1VoltValue - minVibro1VoltValue) / valueReceiveScaleLine;
            double coefForVibroChannel2Data = (maxVibro2VoltValue - minVibro2VoltValue) / valueReceiveScaleLine;
            double coefForTachoChannelData = (maxTachometerVoltValue - minTachometerVoltValue) / valueReceiveScaleLine;
            
            m_ACoefForVibroChannel1Data = coefForVibroChannel1Data;
            m_ACoefForVibroChannel2Data = coefForVibroChannel2Data;
            m_ACoefForTachoChannelData = coefForTachoChannelData;

            // B shifts the line so that minReceiveValue maps exactly onto the channel's minvalue.
            m_BCoefForVibroChannel1Data = -minReceiveValue * coefForVibroChannel1Data + minVibro1VoltValue;
            m_BCoefForVibroChannel2Data = -minReceiveValue * coefForVibroChannel2Data + minVibro2VoltValue;
            m_BCoefForTachoChannelData = -minReceiveValue * coefForTachoChannelData + minTachometerVoltValue;
        }

        private static int GetIntValue(XmlNode node, string name)
        {
            // A missing attribute or non-integer text throws; no default value is applied.
            return int.Parse(node.Attributes.GetNamedItem(name).Value);
        }

        public float GetVibro1RealValue(float vibro1ReceiveValue)
        {
            // Computed in double and narrowed to float on return; a NaN input stays NaN.
            double res = vibro1ReceiveValue * m_ACoefForVibroChannel1Data + m_BCoefForVibroChannel1Data;
            return (float)res;
        }

        public float GetVibro2RealValue(float vibro2ReceiveValue)
        {
            double res = vibro2ReceiveValue * m_ACoefForVibroChannel2Data + m_BCoefForVibroChannel2Data;
            return (float)res;
        }
        public float GetTachoRealValue(float tachoReceiveValue)
        {
            double res = tachoReceiveValue * m_ACoefForTachoChannelData + m_BCoefForTachoChannelData;
            return (float)res;
        }
    }
}
