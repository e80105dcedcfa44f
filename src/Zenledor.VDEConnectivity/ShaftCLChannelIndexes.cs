/*
 * Holds the indexes of the two vibro channels and the tacho channel that make up one shaft center
 * line, for use from both .NET and COM.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Данные о индексах каналов составляющих ценровую линию
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("75B9B6BD-009D-455f-BAB9-8131DA3F6ABA"), System.Serializable()]
    public class ShaftCLChannelIndexes
    {
        private int m_Vibro1Index = -1;
        private int m_Vibro2Index = -1;
        private int m_TachoIndex = -1;

        /// <summary>
        /// Индекс датчика радиального вибросмещения (первый канал)
        /// </summary>
        public int Vibro1Index { get { return m_Vibro1Index; } set { m_Vibro1Index = value; } }
        public int Vibro2Index { get { return m_Vibro2Index; } set { m_Vibro2Index = value; } }
        public int TachoIndex { get { return m_TachoIndex; } set { m_TachoIndex = value; } }



        /// <summary>
        /// It is the only constructor and sets all three indexes, so the -1 field initializers are
        /// always overwritten when it runs.
        /// </summary>
        public ShaftCLChannelIndexes(int vibro1Index, int vibro2Index, int tachoIndex)
        {
            m_Vibro1Index = vibro1Index;
            m_Vibro2Index = vibro2Index;
            m_TachoIndex = tachoIndex;
        }
    }
}
