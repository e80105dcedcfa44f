/*
 * Pairs a programmed channel description with the channel reported by a device and records how
 * their configurations differ. The generic base holds both sides, an optional device channel index
 * and a unit reference table. Assigning DeviceNode triggers CompareConfigs, which subclasses
 * override to fill m_ConfigDiffs by calling ConfigComparer on the matching property sets. The
 * vibro variant accepts wave or regime-parameter signals and the tacho variant accepts
 * tacho-parameter signals; any other signal becomes WrongSignalType, and a missing device channel
 * becomes NoDevice. Mapped, WrongConfig and CanRequestData are then derived from the index and the
 * stored difference.
 */
using Zenledor.VDEHModel;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDERealtime
{
    /// <summary>
    /// Provides a connection between programmed channel and device channel
    /// </summary>
    public class RTChannelNode<P, D> where P: ChannelNode
    {
        protected readonly P m_ProgrammNode;
        protected D m_DeviceNode;
        protected RTPointNode m_ParentPoint;
        /// <summary>
        /// Written only by CompareConfigs overrides and RemoveDeviceConfig; until one of them runs
        /// it holds the enum's default value.
        /// </summary>
        protected RTConfigDiffs m_ConfigDiffs;
        /// <summary>
        /// -1 marks an unmapped channel; only the index-taking constructor replaces it, and being
        /// readonly it cannot change afterwards.
        /// </summary>
        protected readonly int m_ChannelNdx = -1;
        /// <summary>
        /// Passed through to every ConfigComparer call so that unit differences can be judged.
        /// </summary>
        protected RefTableUnits m_RefTableUnits;

        /// <summary>
        /// Leaves m_ChannelNdx at -1, so channels built this way report Mapped as false and can
        /// never request data.
        /// </summary>
        public RTChannelNode(P programmNode, RefTableUnits refTableUnits)
        {
            m_ProgrammNode = programmNode;
            m_RefTableUnits = refTableUnits;
        }

        /// <summary>
        /// Constructor for the mapped channels
        /// </summary>
        /// <param name="channelNdx">Device channel number</param>
        /// <param name="programmNode">Programmed channel</param>
        public RTChannelNode(int channelNdx, P programmNode, RefTableUnits refTableUnits)
            :this(programmNode, refTableUnits)
        {
            m_ChannelNdx = channelNdx;
        }

        public int ChannelNdx
        {
            get { return m_ChannelNdx; }
        }

        public RTPointNode ParentPoint
        {
            get { return m_ParentPoint; }
            set { m_ParentPoint = value; }
        }

        public bool Mapped
        {
            get { return (m_ChannelNdx != -1); }
        }

        public bool WrongConfig
        {
            get { return m_ConfigDiffs != RTConfigDiffs.Compleate; }
        }

        /// <summary>
        /// True only for a mapped channel whose stored difference is Compleate; e.g. index 3 with
        /// Compleate yields true, while index -1 yields false whatever the difference.
        /// </summary>
        public bool CanRequestData
        {
            get { return Mapped && !WrongConfig; }
        }

        public P ProgrammNode
        {
            get { return m_ProgrammNode; }
        }

        public D DeviceNode
        {
            get { return m_DeviceNode; }
            // Assigning the device side reruns CompareConfigs immediately; in the base class that
            // is a no-op, so ConfigDiffs keeps its previous value there.
            set 
            {
                m_DeviceNode = value;
                CompareConfigs();
            }
        }

        public RTConfigDiffs ConfigDiffs
        {
            get { return m_ConfigDiffs; }
        }

        /// <summary>
        /// Clears the device side without calling CompareConfigs, so the channel afterwards reports
        /// Compleate rather than NoDevice.
        /// </summary>
        public virtual void RemoveDeviceConfig()
        {
            m_ConfigDiffs = RTConfigDiffs.Compleate;
            m_DeviceNode = default(D);
        }

        public override string ToString()
        {
            // Produces e.g. "CH1 (Front bearing)" from the code and name; a null programmed node
            // makes this throw.
            return string.Format("{0} ({1})",
                m_ProgrammNode.ChannelCode,
                m_ProgrammNode.ChannelName);
        }

        /// <summary>
        /// Hook run by the DeviceNode setter; the base implementation leaves m_ConfigDiffs
        /// untouched.
        /// </summary>
        protected virtual void CompareConfigs()
        {

        }
    }

    /// <summary>
    /// Provides a connection between programmed channel and device channel
    /// </summary>
    public class RTVibroChannelNode : RTChannelNode<ChannelNode, VibroChannelDO>
    {
        /// <summary>
        /// Constructor for the mapped channels
        /// </summary>
        /// <param name="channelNdx">Device channel number</param>
        /// <param name="programmNode">Programmed channel</param>
        public RTVibroChannelNode(int channelNdx, ChannelNode programmNode, RefTableUnits refTableUnits)
            :base(channelNdx, programmNode, refTableUnits)
        {
        }

        public RTVibroChannelNode(ChannelNode programmNode, RefTableUnits refTableUnits)
            : base(programmNode, refTableUnits)
        {
        }

        protected override void CompareConfigs()
        {
            // Starts from Compleate (no differences) so that a null programmed node counts as
            // matching.
            m_ConfigDiffs = RTConfigDiffs.Compleate;
            if (m_ProgrammNode != null)
            {
                if (m_DeviceNode != null)
                {
                    WaveNode wProg = m_ProgrammNode.Signal as WaveNode;
                    if (wProg != null)
                    {
                        WaveDO wDevice = m_DeviceNode.SignalDO as WaveDO;
                        // If the device signal is not a WaveDO, no comparison runs and the channel
                        // is reported as WrongSignalType.
                        if (wDevice != null)
                        {
                            // Wave channels compare both the parameter properties and the
                            // wave-specific properties against the device's property set, and the
                            // comparer writes its result straight into m_ConfigDiffs.
                            ConfigComparer.CompareWaveProperties(
                                wProg.ParamProperties, wDevice.Properties,
                                wProg.WProperties, wDevice.Properties,
                                m_RefTableUnits,
                                out m_ConfigDiffs);
                        }
                        else
                        {
                            m_ConfigDiffs = RTConfigDiffs.WrongSignalType;
                        }
                    }
                    else
                    {
                        // A programmed signal that is not a wave may still be a regime parameter,
                        // which the device also reports through a WaveDO.
                        RegimeParameterNode rpProg = m_ProgrammNode.Signal as RegimeParameterNode;
                        if (rpProg != null)
                        {
                            WaveDO wDevice = m_DeviceNode.SignalDO as WaveDO;
                            if (wDevice != null)
                            {
                                ConfigComparer.CompareRegimeChannelProperties(
                                    rpProg.ParamProperties, wDevice.Properties,
                                    m_RefTableUnits,
                                    out m_ConfigDiffs);
                            }
                            else
                            {
                                m_ConfigDiffs = RTConfigDiffs.WrongSignalType;
                            }
                        }
                        else
                        {
                            // Any other programmed signal type cannot be matched to a vibro device
                            // channel.
                            m_ConfigDiffs = RTConfigDiffs.WrongSignalType;
                        }
                    }
                }
                else
                {
                    // A programmed channel with no device counterpart, reached when DeviceNode is
                    // set to null; a null programmed node instead leaves Compleate.
                    m_ConfigDiffs = RTConfigDiffs.NoDevice;
                }
            }
        }
    }

    /// <summary>
    /// Provides a connection between programmed channel and device channel
    /// </summary>
    public class RTTachoChannelNode : RTChannelNode<TachoChannelNode, TachoChannelDO>
    {
        /// <summary>
        /// Constructor for the mapped channels
        /// </summary>
        /// <param name="channelNdx">Device channel number</param>
        /// <param name="programmNode">Programmed channel</param>
        public RTTachoChannelNode(int channelNdx, TachoChannelNode programmNode, RefTableUnits refTableUnits)
            :base(channelNdx, programmNode, refTableUnits)
        {
        }

        /// <summary>
        /// Same flow as the vibro version, but only tacho-parameter signals are accepted and the
        /// device side is read from its TachoParameter without a type check.
        /// </summary>
        protected override void CompareConfigs()
        {
            m_ConfigDiffs = RTConfigDiffs.Compleate;
            if (m_ProgrammNode != null)
            {
                if (m_DeviceNode != null)
                {
                    TachoParameterNode tpProg = m_ProgrammNode.Signal as TachoParameterNode;
                    if (tpProg != null)
                    {
                        ConfigComparer.CompareTachoChannelProperties(
                            tpProg.ParamProperties, m_DeviceNode.TachoParameter.Properties,
                            m_RefTableUnits,
                            out m_ConfigDiffs);
                    }
                    else
                    {
                        m_ConfigDiffs = RTConfigDiffs.WrongSignalType;
                    }
                }
                else
                {
                    m_ConfigDiffs = RTConfigDiffs.NoDevice;
                }
            }
        }
    }
}
