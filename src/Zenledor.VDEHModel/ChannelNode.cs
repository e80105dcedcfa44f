/*
 * Wraps one measurement channel's data object as a tree node and builds the signal subtree beneath
 * it. NodeFactory picks the subclass from the data object's signal type. The vibration and
 * tachometer constructors first run the base constructor, which passes the data object through the
 * node dispatcher's SetChannel and derives the channel code and name, and then they create their
 * signal parameter node. Those two subclasses share one parameter dictionary with the nodes they
 * create and fold their children's change flags into IsChanged. They pass Reinitialize and Dispose
 * on to their children after the base class has handled its own part.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    #region ChannelNode

    /// <summary>
    /// Base for channel nodes. Most members that reach the data object call LoadData first, and
    /// subclasses override Signal, IsChanged, Reinitialize and Dispose to cover the nodes they own.
    /// </summary>
    public class ChannelNode : StructNode
    {
        /// <summary>
        /// Аргументы конструктора
        /// </summary>
        /// 
        public class NodeFactoryArgs
        {
            public ModelPointNode ParentPoint;
            public ChannelsNode ParentList;
            /// <summary>
            /// Its SignalType decides which subclass NodeFactory builds.
            /// </summary>
            public ChannelDO ChannlDo;
            public Guid ParentModelPointODGuid;
            public ChannelTypes MainChannelType;
            /// <summary>
            /// Passed on as a reference, so every node built from these arguments works on the same
            /// sorted list.
            /// </summary>
            public SortedDictionary<int, ScalarParameterNode> OrderedList;
        }

        #region Реализация фабрики

        /// <summary>
        /// The wrapped data object. It is replaced on Reinitialize and on each load event, and it
        /// is null between an unload and the next load.
        /// </summary>
        protected ChannelDO m_ChPropertiesDO;
        /// <summary>
        /// Parameter nodes keyed by parameter identifier. The same dictionary instance goes to the
        /// signal and formula nodes built by subclasses, so all of them work on one collection.
        /// </summary>
        protected Dictionary<Guid, ScalarParameterNode> m_ParametersArray = new Dictionary<Guid, ScalarParameterNode>();
        /// <summary>
        /// Kept so that NodeDataLoaded can find the data object again after an unload has dropped
        /// the reference.
        /// </summary>
        protected Guid m_DOIdentifier;
        protected ChannelsNode m_ParentList;

        protected Guid m_ParentModelPointDOGuid;
        protected ModelPointNode m_ParentPoint;
        protected string m_ChannelCode = "";
        protected string m_ChannelName = "";

        /// <summary>
        /// Holds -1 until a value is assigned through ASTD2PointNumber.
        /// </summary>
        private int m_ASTD2PointNumber = -1;

        /// <summary>
        /// Builds the code as point number, direction symbol and point suffix, separated by spaces.
        /// For example, number 3, symbol S and suffix a give "3 S a".
        /// </summary>
        internal virtual void MakeChannelCode()
        {
            // The parent point's own parent supplies the number when there is one; otherwise the
            // model point's order number is used.
            int pointNum = m_ParentPoint.ParentPoint != null ? m_ParentPoint.ParentPoint.Properties.Number : m_ParentPoint.MPointProperties.PointOrderNumber;
            // The direction stored in the channel properties is looked up in the controller's
            // reference table to get its symbol.
            RefTableDirection rtdir = m_FStruct.Controller.RefTbl.DirectionTypes.GetDirection(m_ChPropertiesDO.Properties.Direction);
            m_ChannelCode = string.Format("{0} {1} {2}", pointNum, rtdir.NameSymbol, m_ParentPoint.MPointProperties.Suffix);
        }

        internal virtual void MakeChannelName()
        {
            m_ChannelName = m_ParentPoint.MPointProperties.Name;
        }

        /// <summary>
        /// Wave and Envelope both map to VibroChannelNode, which then chooses its signal node
        /// itself. Any other signal type, Undefined included, yields null, so callers can receive a
        /// null node.
        /// </summary>
        internal static ChannelNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch (args.ChannlDo.SignalType)
            {
                case SignalTypes.Wave:
                case SignalTypes.Envelope:
                    return new VibroChannelNode(fstruct, args);
                case SignalTypes.RegimeSignal:
                    return new RegimeChannelNode(fstruct, args);
                case SignalTypes.TachoSignal:
                    return new TachoChannelNode(fstruct, args);
                default:
                    return null;
            }
        }

        #endregion


        /// <summary>
        /// Конструктор.
        /// </summary>
        /// 
        internal ChannelNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentModelPointDOGuid = args.ParentModelPointODGuid;
            // The "as" cast gives null unless the current dispatcher is a CommonNodeDispatcher,
            // and the next call would then throw.
            CommonNodeDispatcher ndis = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            // The node keeps the object that SetChannel returns, not necessarily the argument. Its
            // DOIdentifier is what NodeDataLoaded looks up later.
            m_ChPropertiesDO = ndis.SetChannel(m_ParentModelPointDOGuid, args.ChannlDo);
            m_DOIdentifier = m_ChPropertiesDO.DOIdentifier;
            m_ParentList = args.ParentList;
            m_ParentPoint = args.ParentPoint;

            // m_ParentPoint must already be set at this point, because both builders read the
            // parent point's properties.
            MakeChannelCode();
            MakeChannelName();
        }

        /// <summary>
        /// Maps to the data object's IsToDelete flag. Setting it only marks the channel; nothing
        /// here removes the node from its list.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                LoadData();
                return m_ChPropertiesDO.IsToDelete;
            }
            set
            {
                LoadData();
                m_ChPropertiesDO.IsToDelete = value;
            }
        }

        public override bool IsChanged
        {
            get
            {
                LoadData();
                return m_ChPropertiesDO.IsGlobalChanged;
            }
        }

        /// <summary>
        /// The getter returns whatever Clone produces rather than the stored object, so edits to it
        /// count only once they are assigned back. The setter stores the given object itself.
        /// </summary>
        public ChannelProperties ChProperties
        {
            get
            {
                LoadData();
                return (m_ChPropertiesDO.Properties.Clone() as ChannelProperties);
            }
            set
            {
                LoadData();
                m_ChPropertiesDO.Properties = value;
            }
        }

        /// <summary>
        /// Параметры сигнала.
        /// </summary>
        /// 
        public virtual ISignalParameterNode Signal
        {
            // Null in the base class; the subclasses that own a signal node override this.
            get { return null; }
        }
        public virtual string ChannelCode
        {
            get { return m_ChannelCode; }
        }
        public virtual string ChannelName
        {
            get { return m_ChannelName; }
        }
        public ModelPointNode ParentModelPoint
        {
            get { return m_ParentPoint; }
        }
        public override Guid Identifier
        {
            // Goes through ChProperties, so each read runs LoadData and a Clone.
            get { return ChProperties.Identifier; }
        }
        /// <summary>
        /// Номер точки АСТД-2.
        /// </summary>
        /// 
        public int ASTD2PointNumber
        {
            get { return m_ASTD2PointNumber; }
            set { m_ASTD2PointNumber = value; }
        }
        /// <summary>
        /// Перезагрузка узла данных.
        /// </summary>
        /// 
        internal override void Reinitialize(Guid parentModelPointODGuid, object dataObject)
        {
            // Rebinds the node the same way the constructor does; the parent point and parent list
            // stay as they were.
            m_ParentModelPointDOGuid = parentModelPointODGuid;
            ChannelDO chdo = dataObject as ChannelDO;
            CommonNodeDispatcher ndis = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            m_ChPropertiesDO = ndis.SetChannel(m_ParentModelPointDOGuid, chdo);
            m_DOIdentifier = m_ChPropertiesDO.DOIdentifier;

            // The code is rebuilt because it depends on the direction held in the new data object.
            MakeChannelCode();
            MakeChannelName();
        }

        #region NodeDispatcher

        /// <summary>
        /// Обработчик события загрузки данных.
        /// </summary>
        /// 
        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            CommonNodeDispatcher ndis = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            // Looks the data object up again by the identifier kept from the last binding.
            m_ChPropertiesDO = ndis.GetChannel(m_DOIdentifier);

            // The channel is gone from the reloaded data, so the node disposes itself, which also
            // detaches it from the dispatcher's events.
            if (m_ChPropertiesDO == null)
                Dispose();
        }

        /// <summary>
        /// Обработчик события выгрузки данных.
        /// </summary>
        /// 
        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            // Stays null until NodeDataLoaded fills it again.
            m_ChPropertiesDO = null;
        }

        #endregion
    }

    #endregion

    #region VibroChannelNode

    /// <summary>
    /// Channel whose signal is a wave or an envelope. It owns the signal node and, once
    /// CreateControlParameters has run, a monitoring formulas node.
    /// </summary>
    public class VibroChannelNode : ChannelNode
    {
        /// <summary>
        /// Assigned once in the constructor: a WaveNode or an EnvelopeNode, depending on the signal
        /// type.
        /// </summary>
        private readonly ParameterNode m_Signal;
        /// <summary>
        /// Null until CreateControlParameters runs; IsChanged, Reinitialize and Dispose each check
        /// for that.
        /// </summary>
        private MonitoringFormulasNode m_MonitoringFormulas;
        protected SortedDictionary<int, ScalarParameterNode> m_OrderedList;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="fstruct">структура объектов</param>
        /// 
        internal VibroChannelNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        {
            m_OrderedList = args.OrderedList;
            // After the base constructor has bound the node to what SetChannel returned, this
            // points it at the passed data object itself. That object is the one the signal
            // factories below receive.
            m_ChPropertiesDO = args.ChannlDo;

            // Both branches hand the signal node this channel's ordered list and parameter
            // dictionary. NodeFactory sends only Wave and Envelope data objects here, so the
            // default throw covers direct calls with other types.
            switch (args.ChannlDo.SignalType)
            {
                case SignalTypes.Wave:
                    WaveNode.NodeFactoryArgs wargs = new WaveNode.NodeFactoryArgs();
                    // The cast gives null if the data object is not a VibroChannelDO.
                    wargs.ChannelDO = m_ChPropertiesDO as VibroChannelDO;
                    wargs.OrderedList = m_OrderedList;
                    wargs.ParentModelPointODGuid = m_ParentModelPointDOGuid;
                    wargs.ParentPoint = m_ParentPoint;
                    wargs.ParametersArray = m_ParametersArray;
                    wargs.ParentChannel = this;

                    m_Signal = WaveNode.NodeFactory(m_FStruct, wargs);
                    break;
                case SignalTypes.Envelope:
                    EnvelopeNode.NodeFactoryArgs eargs = new EnvelopeNode.NodeFactoryArgs();
                    eargs.ChannelDO = m_ChPropertiesDO as VibroChannelDO;
                    eargs.OrderedList = m_OrderedList;
                    eargs.ParentModelPointODGuid = m_ParentModelPointDOGuid;
                    eargs.ParentPoint = m_ParentPoint;
                    eargs.ParametersArray = m_ParametersArray;
                    eargs.ParentChannel = this;

                    m_Signal = EnvelopeNode.NodeFactory(m_FStruct, eargs);
                    break;
                default:
                    throw new ArgumentException("Unknow signal type.");
            }

        }
        public override bool IsChanged
        {
            get
            {
                LoadData();
                // Evaluation short-circuits: once one part reports a change, the later parts'
                // IsChanged is not read.
                bool changed = base.IsChanged;
                if (m_MonitoringFormulas != null) changed = changed || m_MonitoringFormulas.IsChanged;
                if (m_Signal != null) changed = changed || m_Signal.IsChanged;
                return changed;
            }
        }
        public override ISignalParameterNode Signal
        {
            get
            {
                // "is" tests false on null, so a missing signal node also ends in the throw below.
                if( m_Signal is WaveNode )
                    return m_Signal as WaveNode;
                if( m_Signal is EnvelopeNode)
                    return m_Signal as EnvelopeNode;

                throw new ArgumentException("Unsupported signal type");
            }
        }
        public MonitoringFormulasNode MonitoringFormulas
        {
            get
            {
                // The parent point initializes its control parameters before the field is
                // returned. The field is assigned only by CreateControlParameters.
                m_ParentPoint.InitPointControlParameters();
                return m_MonitoringFormulas;
            }
        }
        public override object NodeIcon { get { return ResourceLoaderGra.GetGraphics("WaveChannel"); } }
        public override string IconName { get { return "WaveChannel"; } }
        /// <summary>
        /// Перезагрузка узла данных.
        /// </summary>
        /// 
        internal override void Reinitialize(Guid parentModelPointODGuid, object dataObject)
        {
            // The base call rebinds the channel data object, and then the signal node gets the new
            // signal data. dataObject must be a VibroChannelDO; otherwise chdo is null and the
            // next line throws.
            base.Reinitialize(parentModelPointODGuid, dataObject);
            VibroChannelDO chdo = dataObject as VibroChannelDO;
            m_Signal.Reinitialize(parentModelPointODGuid, chdo.SignalDO);
            if (m_MonitoringFormulas != null)
                m_MonitoringFormulas.Reinitialize(parentModelPointODGuid, chdo.SignalDO.Formulas);
        }

        internal void InitChannelControlParameters()
        {
            m_ParentPoint.InitPointControlParameters();
        }

        /// <summary>
        /// Создание контрольных параметров
        /// </summary>
        /// 
        internal void CreateControlParameters(ChannelControlParametersDO controlParameters)
        {
            // Each call builds a new formulas node from controlParameters.Formulas, sharing this
            // channel's ordered list and parameter dictionary.
            MonitoringFormulasNode.NodeFactoryArgs margs = new MonitoringFormulasNode.NodeFactoryArgs();
            margs.FormulaList = controlParameters.Formulas;
            margs.OrderedList = m_OrderedList;
            margs.ParentGuid = m_ParentModelPointDOGuid;
            margs.ParentPoint = m_ParentPoint;
            margs.ParametersArray = m_ParametersArray;
            margs.ParentChannel = this;

            m_MonitoringFormulas = MonitoringFormulasNode.NodeFactory(m_FStruct, margs);

            // The wave or envelope node then creates its own control parameters from the same
            // object.
            if (m_Signal is WaveNode)
            {
                WaveNode w = m_Signal as WaveNode;
                w.CreateControlParameters(controlParameters);
            }
            else if (m_Signal is EnvelopeNode)
            {
                EnvelopeNode e = m_Signal as EnvelopeNode;
                e.CreateControlParameters(controlParameters);
            }
        }

        #region IDisposable Members

        public override void Dispose()
        {
            // The base call first detaches the node from the dispatcher's events, and then the
            // owned children are disposed.
            base.Dispose();

            if (m_Signal != null)
                m_Signal.Dispose();
            if (m_MonitoringFormulas != null)
                m_MonitoringFormulas.Dispose();
        }

        #endregion
    }

    #endregion

    #region TachoChannelNode

    /// <summary>
    /// Channel whose signal is a tachometer parameter node, built from the data object's
    /// TachoParameter.
    /// </summary>
    public class TachoChannelNode : ChannelNode
    {
        private readonly TachoParameterNode m_Signal;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="fstruct">структура объектов</param>
        /// 
        internal TachoChannelNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        {
            // args.ChannlDo must be a TachoChannelDO; otherwise tdo is null and the next access
            // throws.
            TachoChannelDO tdo = args.ChannlDo as TachoChannelDO;
            TachoParameterNode.NodeFactoryArgs targs = new TachoParameterNode.NodeFactoryArgs();
            targs.ParamDO = tdo.TachoParameter;
            targs.ParentPoint = m_ParentPoint;
            targs.ParentChannel = this;
            targs.ParentModelPointODGuid = m_ParentModelPointDOGuid;

            m_Signal = TachoParameterNode.NodeFactory(m_FStruct, targs);
            // The node is registered in the shared parameter dictionary under its own identifier.
            // Dictionary.Add throws if that identifier is already present.
            m_ParametersArray.Add(m_Signal.ParamProperties.Identifier, m_Signal);
        }
        public override bool IsChanged
        {
            get
            {
                // Short-circuits: the signal node is asked only when the channel data reports no
                // change.
                return base.IsChanged || m_Signal.IsChanged;
            }
        }
        public override ISignalParameterNode Signal
        {
            get { return m_Signal; }
        }
        public override object NodeIcon { get { return ResourceLoaderGra.GetGraphics("ParameterChannel"); } }
        public override string IconName { get { return "ParameterChannel"; } }
        /// <summary>
        /// Перезагрузка узла данных.
        /// </summary>
        /// 
        internal override void Reinitialize(Guid parentModelPointODGuid, object dataObject)
        {
            // dataObject must be a TachoChannelDO, because the parameter part is read from it for
            // the signal node.
            base.Reinitialize(parentModelPointODGuid, dataObject);
            TachoChannelDO tdo = dataObject as TachoChannelDO;
            m_Signal.Reinitialize(parentModelPointODGuid, tdo.TachoParameter);
        }

        #region IDisposable Members

        public override void Dispose()
        {
            // Detaches from the dispatcher first, then disposes the owned tachometer node.
            base.Dispose();
            m_Signal.Dispose();
        }

        #endregion
    }

    #endregion
}
