/*
 * Groups a set of vibration channel nodes under one synchro id and picks from them a vertical and
 * a horizontal channel for two-dimensional use. The constructor walks the given channels once. It
 * clears the Mapped flag if any channel is unmapped, and among mapped channels it files the
 * vertical ones into one slot and the horizontal ones into another. WrongConfig is worked out
 * afresh from the channels on each read, and ToString defers to the parent point, which is set
 * after construction.
 */
namespace Zenledor.VDERealtime
{
    using System;
    using DomainObjects;

    public class RTOrbitNode
    {
        private readonly Guid m_Identifier = Guid.Empty;

        /////////////////////////////////////////////////////////////////////////////////
        // Вспомогательные поля класса
        private readonly int m_SynchroId;
        private readonly RTVibroChannelNode[] m_Channels;
        private readonly RTVibroChannelNode[] m_Channels2D;
        private RTPointNode m_ParentPoint;
        private readonly bool m_Mapped;

        /////////////////////////////////////////////////////////////////////////////////
        // Конструкторы класса

        public RTOrbitNode(int synchroId, RTVibroChannelNode[] сhannels)
        {
            m_SynchroId = synchroId;
            m_Channels = сhannels;
            m_Mapped = true;
            // Slot 0 holds a vertical or vertical-enveloped channel and slot 1 a horizontal or
            // horizontal-enveloped one. A slot stays null if no mapped channel has that direction,
            // and a later match overwrites an earlier one, so with two vertical channels the last
            // one wins.
            m_Channels2D = new RTVibroChannelNode[2];
            // An empty array leaves Mapped true and both 2D slots null.
            foreach (RTVibroChannelNode ch in m_Channels)
            {
                if (m_Mapped && !ch.Mapped)
                {
                    m_Mapped = false;
                }

                if (ch.Mapped)
                {
                    if (ch.ProgrammNode.ChProperties.Direction == DirectionTypes.Vertical ||
                       ch.ProgrammNode.ChProperties.Direction == DirectionTypes.VerticalEnveloped)
                    {
                        m_Channels2D[0] = ch;
                    }
                    else
                    {
                        if (ch.ProgrammNode.ChProperties.Direction == DirectionTypes.Horizontal ||
                           ch.ProgrammNode.ChProperties.Direction == DirectionTypes.HorizontalEnveloped)
                        {
                            m_Channels2D[1] = ch;
                        }
                    }
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////////
        // Публичные члены класса

        public Guid Identifier
        {
            get { return m_Identifier; }
        }

        public int SynchroId
        {
            get { return m_SynchroId; }
        }

        public RTVibroChannelNode[] Channels
        {
            get { return m_Channels; }
        }

        public RTVibroChannelNode[] Channels2D
        {
            get { return m_Channels2D; }
        }

        public RTPointNode ParentPoint
        {
            get { return m_ParentPoint; }
            set { m_ParentPoint = value; }
        }

        public bool Mapped
        {
            get { return m_Mapped; }
        }

        public bool WrongConfig
        {
            get
            {
                // This becomes true as soon as any channel reports a wrong configuration, and an
                // empty channel array gives false.
                bool interCkecked = false;

                foreach (RTVibroChannelNode ch in m_Channels)
                {
                    if (!interCkecked && ch.WrongConfig)
                    {
                        interCkecked = true;
                    }
                }

                return interCkecked;
            }
        }

        public override string ToString()
        {
            if (m_ParentPoint == null)
            {
                return "";
            }
            return m_ParentPoint.ToString();
        }
    }
}
