/*
 * Represents one monitoring formula as a scalar parameter node under a machine model, tied to the
 * point, channel and formula list that created it. Creation and reinitialization both pass the
 * formula data object through the current CommonNodeDispatcher's SetFormula, and the node keeps
 * whatever object that call returns. SetFormula is given the signal type of a vibration parent
 * channel. Property accessors call LoadData first; NodeDataUnloaded clears the data object, and
 * NodeDataLoaded fetches it again by identifier, disposing the node when the dispatcher no longer
 * has it.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;


namespace Zenledor.VDEHModel
{
	public class MonitoringFormulaNode : ScalarParameterNode
	{
		
		
		/// <summary>
		/// Carries construction inputs. MonitoringFormulasNode reuses one instance for many
		/// NodeFactory calls, changing only MFormulaDO, which works because the constructor copies
		/// every field out.
		/// </summary>
		public class NodeFactoryArgs
		{
            public ModelPointNode ParentPoint;
            public MonitoringFormulasNode ParentList;
            public MonitoringFormulaDO MFormulaDO;
            /// <summary>
            /// Identifier of the parent data object handed to SetFormula; stays Guid.Empty unless
            /// the caller sets it.
            /// </summary>
            public Guid ParentGuid = Guid.Empty;
						
			public ChannelNode ParentChannel;
            public MachineModelNode ParentMachineModel;
		}
		
		private MonitoringFormulaDO m_MonitoringFormulaDO;

		protected Guid m_DOIdentifier;

        MonitoringFormulasNode m_ParentList;
        protected MachineModelNode m_ParentMachineModel;

		/// <summary>
		/// Requires the current dispatcher to be a CommonNodeDispatcher. The signal type comes from
		/// the parent channel only when it is a VibroChannelNode; any other channel, or none, gives
		/// SignalTypes.Unknown. args.MFormulaDO is overwritten with the object SetFormula returns,
		/// so the constructor builds the node from that object, and the caller's args points at it
		/// afterwards.
		/// </summary>
		internal static MonitoringFormulaNode NodeFactory(FactoryStruct fstruct, MonitoringFormulaNode.NodeFactoryArgs args)
		{
			CommonNodeDispatcher cmnNDisp = fstruct.CurrentNodeDispatcher as CommonNodeDispatcher;

            VibroChannelNode vchannel = args.ParentChannel as VibroChannelNode;

            SignalTypes signalType = vchannel != null ? vchannel.Signal.SignalType : SignalTypes.Unknown;

            
            args.MFormulaDO = cmnNDisp.SetFormula(args.ParentGuid, args.MFormulaDO, signalType) ;

			return new MonitoringFormulaNode(fstruct, args);
		}
		private Guid m_ParentGuid = Guid.Empty;

        private MonitoringFormulaNode(FactoryStruct fstruct, MonitoringFormulaNode.NodeFactoryArgs args) : 
            base(fstruct, args.ParentPoint, args.MFormulaDO.DOIdentifier, args.MFormulaDO.ParamRegion)
		{

			m_ParentGuid = args.ParentGuid;
            m_MonitoringFormulaDO = args.MFormulaDO;
			m_DOIdentifier = m_MonitoringFormulaDO.DOIdentifier;
			m_ParentPoint = args.ParentPoint;
			m_ParentChannel = args.ParentChannel;
            m_ParentList = args.ParentList;
            m_ParentMachineModel = args.ParentMachineModel;
		}

        public bool IsDeleted
        {
            get
            {
                LoadData();

                return m_MonitoringFormulaDO.IsToDelete;
            }
            set
            {
                LoadData();

                m_MonitoringFormulaDO.IsToDelete = value;
            }
        }

        public override ParameterProperties ParamProperties
        {
            get
            {
                LoadData();

                return m_MonitoringFormulaDO.Properties.Clone() as ParameterProperties;
            }
            set
            {
                LoadData();

                if(value.IsChanged)
                    m_MonitoringFormulaDO.Properties = value as MonitoringFormulaProperties;
            }
        }

        /// <summary>
        /// The tree parent is the machine model, not the point or channel passed at construction.
        /// </summary>
        public override StructNode ParentNode
        {
            get
            {
                return m_ParentMachineModel;
            }
        }

        public override bool IsChanged
        {
            get
            {
                LoadData();
                
                return m_MonitoringFormulaDO.IsGlobalChanged;
            }
        }

        



        public MonitoringFormulaProperties MFProperties
        {
            get
            {
                LoadData();

                return m_MonitoringFormulaDO.Properties.Clone() as MonitoringFormulaProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                    m_MonitoringFormulaDO.Properties = value;
            }
        }

        /// <summary>
        /// Read through MFProperties, so each call runs LoadData and clones the properties.
        /// </summary>
        public override Guid Identifier
        {
            get { return MFProperties.Identifier; }
        }

        public override string NodeName
        {
            get { return MFProperties.Name; }
        }
        public override object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics("MonitoringFormula"); }
        }

        public override string IconName
        {
            get
            {
                return "MonitoringFormula";
            }
        }

        /// <summary>
        /// Joins the machine's path and the formula name when both the machine model and its
        /// machine exist. For example, machine path Plant\Pump1 and name Rms give Plant\Pump1\Rms;
        /// otherwise the result is an empty string.
        /// </summary>
        public override string FullPath
        {
            get
            {
                if (m_ParentMachineModel != null && m_ParentMachineModel.ParentMachine != null)
                    return string.Format("{0}\\{1}", m_ParentMachineModel.ParentMachine.FullPath, MFProperties.Name);

                return "";
            }
        }

        public MachineModelNode ParentMachineModel
        {
            get
            {
                return m_ParentMachineModel;
            }
        }

        public MachineNode ParentMachine
        {
            get
            {
                if (m_ParentMachineModel == null)
                    return null;

                return m_ParentMachineModel.ParentMachine;
            }
        }

        /// <summary>
        /// Repeats the NodeFactory sequence for an existing node. The new data object goes through
        /// SetFormula with the stored parent channel's signal type. The base node is then
        /// reinitialized with the resulting identifier and region, so the node object itself is
        /// kept.
        /// </summary>
        internal override void Reinitialize(Guid ParentDOIdentifier, Object dataObject)
		{
			m_ParentGuid = ParentDOIdentifier;
			
			MonitoringFormulaDO mfdo = dataObject as MonitoringFormulaDO;

			CommonNodeDispatcher cmnNDisp = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;

            VibroChannelNode vchannel = m_ParentChannel as VibroChannelNode;

            SignalTypes signalType = vchannel != null ? vchannel.Signal.SignalType : SignalTypes.Unknown;

            
            m_MonitoringFormulaDO = cmnNDisp.SetFormula(ParentDOIdentifier, mfdo, signalType);

			m_DOIdentifier = m_MonitoringFormulaDO.DOIdentifier;

			base.Reinitialize(m_MonitoringFormulaDO.DOIdentifier, m_MonitoringFormulaDO.ParamRegion);
		}

		#region Event handling methods

        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
		{
			CommonNodeDispatcher cmnNDisp = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;

			// A null result means the dispatcher no longer holds this identifier, and the node
			// disposes itself instead of keeping a null data object.
			m_MonitoringFormulaDO = cmnNDisp.GetFormula(m_DOIdentifier);
            if (m_MonitoringFormulaDO == null)
                this.Dispose();
		}

        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
		{
            m_MonitoringFormulaDO = null;
		}

		#endregion		 
	}
}
