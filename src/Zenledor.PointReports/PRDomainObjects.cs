/*
 * A serializable object tree for point reports. Machines hold elements, elements hold points, and
 * points hold signals (wave or envelope, each with channels) and parameter groups, whose items
 * (band, monitoring formula, calculated parameter) hold parameter regions. Each type implements
 * ICloneable with two methods: Clone(destination) fills a given instance, and the parameterless
 * Clone creates the concrete type and calls it, so cloning recurses down the tree through Cloner.
 * Derived types call the base Clone(destination) first and then copy their own properties.
 * Internal bookkeeping fields and parent links are not copied, so a cloned node starts with
 * default values for them.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.PointReports
{
    #region PRMachineDO

    /// <summary>
    /// Because of [Serializable], a binary-formatter copy such as Cloner.CloneBinary carries every
    /// field, including internal counters, flags and parent links, which the Clone methods here
    /// leave at their defaults.
    /// </summary>
    [Serializable]
    public class PRMachineDO : ICloneable
    {
        private String m_VisibleName;
        public String VisibleName
        {
            get { return m_VisibleName; }
            set { m_VisibleName = value; }
        }

        private List<PRElementDO> m_Elements;
        public List<PRElementDO> Elements
        {
            get { return m_Elements; }
            set { m_Elements = value; }
        }

        /// <summary>
        /// Nothing in this class sets ItemsCount, Sorted or Expanded, and Clone skips them; a new
        /// or cloned machine starts with 0, false and Expanded true.
        /// </summary>
        internal Int32 ItemsCount;

        internal Boolean Sorted;

        internal Boolean Expanded = true;

        public void Clone(PRMachineDO destination)
        {
            destination.VisibleName = VisibleName;
            // The list is rebuilt and each element is cloned through its own Clone; a null list
            // stays null.
            destination.Elements    = Cloner.Clone(Elements);
        }

        virtual public Object Clone()
        {
            PRMachineDO destination = new PRMachineDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion

    #region PRElementDO

    [Serializable]
    public class PRElementDO : ICloneable
    {
        /// <summary>
        /// A back-link to the owning machine. Nothing here sets it, and Clone leaves it null, so a
        /// cloned element has no parent until one is assigned.
        /// </summary>
        internal PRMachineDO ParentObject;

        private String m_VisibleName;
        public String VisibleName
        {
            get { return m_VisibleName; }
            set { m_VisibleName = value; }
        }


        private ElementModel m_ModelProperties;
        public ElementModel ModelProperties
        {
            get { return m_ModelProperties; }
            set { m_ModelProperties = value; }
        }


        private List<PRPointDO> m_Points;
        public List<PRPointDO> Points
        {
            get { return m_Points; }
            set { m_Points = value; }
        }

        internal Int32 ItemsCount;

        internal Boolean Sorted;

        internal Boolean Expanded = true;

        public void Clone(PRElementDO destination)
        {
            destination.VisibleName     = VisibleName;
            // ElementModel is copied through ICloneable when it implements that interface;
            // otherwise the copy shares the same instance.
            destination.ModelProperties = Cloner.Clone(ModelProperties);
            destination.Points          = Cloner.Clone(Points);
        }

        virtual public Object Clone()
        {
            PRElementDO destination = new PRElementDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion

    #region PRPointDO

    [Serializable]
    public class PRPointDO : ICloneable
    {
        /// <summary>
        /// Like the element's parent link, this is not copied, so a cloned point starts with no
        /// parent.
        /// </summary>
        internal PRElementDO ParentObject;

        internal Int32 ItemsCount;

        internal Boolean Expanded = true;

        private ModelPointProperties m_Properties;
        public ModelPointProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }


        private MachinePoint m_MachinePointProps;
        public MachinePoint MachinePointProps
        {
            get { return m_MachinePointProps; }
            set { m_MachinePointProps = value; }
        }

        private List<PRSignalDO> m_Signals;
        public List<PRSignalDO> Signals
        {
            get { return m_Signals; }
            set { m_Signals = value; }
        }


        private List<PRParametersDO> m_Parameters;
        public List<PRParametersDO> Parameters
        {
            get { return m_Parameters; }
            set { m_Parameters = value; }
        }

        public void Clone(PRPointDO destination)
        {
            destination.Properties = Cloner.Clone(Properties);
            // Each property follows the same rule: ICloneable types get their own copy, and other
            // types are shared. Signals and Parameters are rebuilt list by list, with each item
            // cloned as its concrete subtype.
            destination.MachinePointProps = Cloner.Clone(m_MachinePointProps);
            destination.Signals = Cloner.Clone(Signals);
            destination.Parameters = Cloner.Clone(Parameters);
        }

        virtual public Object Clone()
        {
            PRPointDO destination       = new PRPointDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion

    #region PRSignalDO

    [Serializable]
    abstract public class PRSignalDO : ICloneable
    {
        internal Boolean Sorted;

        /// <summary>
        /// Each subclass constructor fixes this value, so Clone(destination) leaves it alone: the
        /// destination already got its type from its own constructor.
        /// </summary>
        readonly private SignalTypes m_SignalType;
        public SignalTypes SignalType
        {
            get { return m_SignalType; }
        }


        private List<PRChannelDO> m_Channels;
        public List<PRChannelDO> Channels
        {
            get { return m_Channels; }
            set { m_Channels = value; }
        }

        public PRSignalDO(SignalTypes signalType)
        {
            m_SignalType = signalType;
        }

        public void Clone(PRSignalDO destination)
        {
            destination.Channels = Cloner.Clone(Channels);
        }

        /// <summary>
        /// Abstract, so that cloning a list of signals through Cloner produces wave and envelope
        /// instances rather than the base type.
        /// </summary>
        abstract public Object Clone();
    }


    [Serializable]
    public class PRWaveDO : PRSignalDO
    {
        private WaveProperties m_Properties;
        public WaveProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public PRWaveDO()
            : base(SignalTypes.Wave)
        {
        }

        public void Clone(PRWaveDO destination)
        {
            // The cast selects the base overload; without it, the call would resolve to this same
            // method and recurse without end.
            Clone((PRSignalDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PRWaveDO destination = new PRWaveDO();
            Clone(destination);
            return destination;
        }
    }


    [Serializable]
    public class PREnvelopeDO : PRSignalDO
    {
        private EnvelopeProperties m_Properties;
        public EnvelopeProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public PREnvelopeDO()
            : base(SignalTypes.Envelope)
        {
        }

        public void Clone(PREnvelopeDO destination)
        {
            Clone((PRSignalDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PREnvelopeDO destination = new PREnvelopeDO();
            Clone(destination);
            return destination;
        }
    }


    #endregion
 
    #region PRChannelDO

    [Serializable]
    public class PRChannelDO : ICloneable
    {
        private ChannelProperties m_Properties;
        public ChannelProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public void Clone(PRChannelDO destination)
        {
            destination.Properties = Cloner.Clone(Properties);
        }

        virtual public Object Clone()
        {
            PRChannelDO destination = new PRChannelDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion

    #region PRParametersDO

    [Serializable]
    abstract public class PRParametersDO : ICloneable
    {
        /// <summary>
        /// These are the same bookkeeping fields as on machines and elements, and Clone does not
        /// copy them.
        /// </summary>
        internal Int32 ItemsCount;

        internal Boolean Sorted;

        internal Boolean Expanded = true;

        readonly private SignalTypes m_SignalType;
        public SignalTypes SignalType
        {
            get { return m_SignalType; }
        }

        private List<PRParameterDO> m_Items;
        public List<PRParameterDO> Items
        {
            get { return m_Items; }
            set { m_Items = value; }
        }

        public PRParametersDO(SignalTypes signalType)
        {
            m_SignalType = signalType;
        }

        /// <summary>
        /// SignalType is fixed per subclass, so only Items is copied here.
        /// </summary>
        public void Clone(PRParametersDO destination)
        {
            destination.Items = Cloner.Clone(Items);
        }

        abstract public Object Clone();
    }

    [Serializable]
    public class PRWaveParametersDO : PRParametersDO
    {
        private WaveProperties m_Properties;
        public WaveProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public PRWaveParametersDO()
            : base(SignalTypes.Wave)
        {
        }

        public void Clone(PRWaveParametersDO destination)
        {
            Clone((PRParametersDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PRWaveParametersDO destination = new PRWaveParametersDO();
            Clone(destination);
            return destination;
        }
    }

    [Serializable]
    public class PREnvelopeParametersDO : PRParametersDO
    {
        private EnvelopeProperties m_Properties;
        public EnvelopeProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public PREnvelopeParametersDO()
            : base(SignalTypes.Envelope)
        {
        }

        public void Clone(PREnvelopeParametersDO destination)
        {
            Clone((PRParametersDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PREnvelopeParametersDO destination = new PREnvelopeParametersDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion

    #region PRParameterDO

    [Serializable]
    abstract public class PRParameterDO : ICloneable
    {
        private List<PRParamRegionDO> m_ParamRegions;
        public List<PRParamRegionDO> ParamRegions
        {
            get { return m_ParamRegions; }
            set { m_ParamRegions = value; }
        }

        /// <summary>
        /// The base returns null, and each subclass returns its own Properties, so callers can read
        /// common parameter properties without knowing the subtype.
        /// </summary>
        virtual public ParameterProperties ParameterProps
        {
            get { return null; }
        }

        protected PRParameterDO()
        {
        }

        public void Clone(PRParameterDO destination)
        {
            destination.ParamRegions = Cloner.Clone(ParamRegions);
        }

        public abstract Object Clone();
    }


    [Serializable]
    public class PRBandDO : PRParameterDO
    {
        private BandProperties m_Properties;
        public BandProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        private String m_Rotation;
        public String Rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        internal String RotationFormatted
        {
            // Falls back to "?" when Rotation is null or empty.
            get { return !String.IsNullOrEmpty(m_Rotation) ? m_Rotation : "?"; }
        }

        private PRCalcParameterDO m_Phase;
        public PRCalcParameterDO Phase
        {
            get { return m_Phase; }
            set { m_Phase = value; }
        }

        private List<Int32> m_RelBandOrderNumbers;
        public List<Int32> RelBandOrderNumbers
        {
            get { return m_RelBandOrderNumbers; }
            set { m_RelBandOrderNumbers = value; }
        }

        public void Clone(PRBandDO destination)
        {
            Clone((PRParameterDO)destination);
            destination.Properties = Cloner.Clone(Properties);
            // Strings are immutable, so sharing the reference is enough.
            destination.Rotation = Rotation;
            // Phase is a PRCalcParameterDO, so it gets its own copy, regions included.
            destination.Phase = Cloner.Clone(Phase);
            // Copy builds a new list of the same Int32 values; since these are value types, the
            // numbers are independent of the source list.
            destination.RelBandOrderNumbers = Cloner.Copy(RelBandOrderNumbers);
        }

        override public Object Clone()
        {
            PRBandDO destination = new PRBandDO();
            Clone(destination);
            return destination;
        }

        override public ParameterProperties ParameterProps
        {
            get { return m_Properties; }
        }
    }


    [Serializable]
    public class PRMonitoringFormulaDO : PRParameterDO
    {
        private MonitoringFormulaProperties m_Properties;
        public MonitoringFormulaProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public void Clone(PRMonitoringFormulaDO destination)
        {
            Clone((PRParameterDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PRMonitoringFormulaDO destination = new PRMonitoringFormulaDO();
            Clone(destination);
            return destination;
        }

        override public ParameterProperties ParameterProps
        {
            get { return m_Properties; }
        }
    }


    [Serializable]
    public class PRCalcParameterDO : PRParameterDO
    {
        private ParameterProperties m_Properties;
        public ParameterProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public void Clone(PRCalcParameterDO destination)
        {
            Clone((PRParameterDO)destination);
            destination.Properties = Cloner.Clone(Properties);
        }

        override public Object Clone()
        {
            PRCalcParameterDO destination = new PRCalcParameterDO();
            Clone(destination);
            return destination;
        }

        override public ParameterProperties ParameterProps
        {
            get { return m_Properties; }
        }
    }

    #endregion

    #region PRParamRegionDO

    [Serializable]
    public class PRParamRegionDO : ICloneable
    {
        private ParamRegionProperties m_Properties;
        public ParamRegionProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public void Clone(PRParamRegionDO destination)
        {
            // Leaf of the tree: only its properties object is copied.
            destination.Properties = Cloner.Clone(Properties);
        }

        virtual public Object Clone()
        {
            PRParamRegionDO destination = new PRParamRegionDO();
            Clone(destination);
            return destination;
        }
    }

    #endregion
}
