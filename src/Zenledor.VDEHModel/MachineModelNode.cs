/*
 * Tree node for a machine model, wrapping a MachineModelDO. The element list is built once in the
 * constructor. Tacho points, regime points, online devices, monitoring formulas and families are
 * each built from controller data on first access and then cached. Most accessors call LoadData
 * first, and the dispatcher callbacks NodeDataLoaded and NodeDataUnloaded set m_MMDo from the
 * MachineModelDispatcher and clear it. AttachToMachine makes a second node over the same data
 * object and names dictionary, with a parent machine that element nodes use to fetch
 * machine-specific bearing data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{            
    public class MachineModelNode : StructNode
    {        
        public class NodeFactoryArgs
        {            
            /// <summary>
            /// Name-to-identifier dictionary for machine models, shared with nodes created through
            /// AttachToMachine.
            /// </summary>
            public Dictionary<string, Guid> NamesArray;
            public MachineModelDO MmDO;
        }

        internal static MachineModelNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {            
            return new MachineModelNode(fstruct
                , args);
        }


        /// <summary>
        /// Uses args.MmDO directly without LoadData, so it must be non-null here.
        /// </summary>
        private MachineModelNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {            
            m_MMDo = args.MmDO;
            m_Controller = m_FStruct.Controller;
            m_NamesArray = args.NamesArray;
                                          
            MachineModelElementsNode.NodeFactoryArgs melArgs = new MachineModelElementsNode.NodeFactoryArgs();
            melArgs.ParentId = m_MMDo.Properties.Identifier;
            melArgs.ElDOs = m_MMDo.ModelElements;                        
            melArgs.ParentMachineModel = this;
             
            // The factory chooses the editing or the read-only element list from the client mode
            // and the current structure.
            m_Elements = MachineModelElementsNode.NodeFactory(m_FStruct, melArgs);            
        }




        private readonly MachineModelElementsNode m_Elements;
        private readonly Dictionary<string, Guid> m_NamesArray;
        private readonly VDEStructureConfigController m_Controller;

        private MachineModelDO m_MMDo;      // For structured access to properties of MachineModel

        private ModelOnlineDevicesNode m_ModelOnlineDevices = null;     //Online device
        
        private PointsNode m_TachoPoints = null;
        private PointsNode m_RegimePoints = null;
        private MonitoringFormulasNode m_MonitoringFormulas = null;

        private FamiliesNode m_Families = null;

        /// <summary>
        /// Set only by AttachToMachine; it stays null for a model node not attached to a machine.
        /// </summary>
        private MachineNode m_ParentMachine = null;




        


        public PointsNode TachoPoints
        {
            get
            {
                // LoadData comes before the cache check in each of the lazy accessors.
                LoadData();                
                if (m_TachoPoints == null)
                {
                    PointDO[] TachoPoints = m_Controller.GetTachoPoints(m_MMDo.Properties.Identifier);
                    PointsNode.NodeFactoryArgs pnfArgs = new PointsNode.NodeFactoryArgs();
                    pnfArgs.MainChannelType = ChannelTypes.Tachometer;
                    pnfArgs.ParentGuid = m_MMDo.Properties.Identifier;
                    // Tacho and regime points belong to the model as a whole, so no element model
                    // is passed, unlike the points of an element.
                    pnfArgs.ParentModel = null;
                    pnfArgs.PointsDO = TachoPoints;                    
                    pnfArgs.ParentMachineModelNode = this;
                    m_TachoPoints = PointsNode.NodeFactory(m_FStruct, pnfArgs);                    
                }
                return m_TachoPoints;
            }            
        }


        public PointsNode RegimePoints
        {
            get
            {
                LoadData();
                if (m_RegimePoints == null)
                {
                    PointDO[] regimPoints = m_Controller.GetRegimePoints(m_MMDo.Properties.Identifier);
                    PointsNode.NodeFactoryArgs pnfArgs = new PointsNode.NodeFactoryArgs();
                    pnfArgs.MainChannelType = ChannelTypes.Regime;
                    pnfArgs.ParentGuid = m_MMDo.Properties.Identifier;
                    pnfArgs.ParentModel = null;
                    pnfArgs.PointsDO = regimPoints;
                    pnfArgs.ParentMachineModelNode = this;

                    m_RegimePoints = PointsNode.NodeFactory(m_FStruct, pnfArgs);                    
                }

                return m_RegimePoints;
            }
        }



        public MachineModelElementsNode Elements
        {
            get { return m_Elements; }
        }




        //Machine properties
        public MachineNode ParentMachine
        {
            get
            {
                return m_ParentMachine;
            }
        }









        // Online Devices DAta
        public ModelOnlineDevicesNode ModelOnlineDevices
        {
            get
            {
                LoadData();
                if (m_ModelOnlineDevices == null)
                {
                    // Online devices are fetched once by the model identifier and kept until
                    // Dispose.
                    OnLineDeviceModelDO[] onlDevmDO = m_Controller.GetOnLineDevicesList(m_MMDo.Properties.Identifier);
                    ModelOnlineDevicesNode.NodeFactoryArgs modNodeFArgs = new ModelOnlineDevicesNode.NodeFactoryArgs();
                    modNodeFArgs.OnlDevmDO = onlDevmDO;
                    modNodeFArgs.ParentId = m_MMDo.Properties.Identifier;
                    modNodeFArgs.ParentMachineModel = this;

                    m_ModelOnlineDevices = ModelOnlineDevicesNode.NodeFactory(m_FStruct, modNodeFArgs);
                }
                return m_ModelOnlineDevices;
            }
        }


        //Monitoring
        public MonitoringFormulasNode MonitoringFormulas
        {
            get
            {
                LoadData();
                if (m_MonitoringFormulas == null)
                {
                    MonitoringFormulasNode.NodeFactoryArgs fArgs = new MonitoringFormulasNode.NodeFactoryArgs();
                    fArgs.FormulaList = new List<MonitoringFormulaDO>();
                    // The formulas array is copied into a new list for the node.
                    MonitoringFormulaDO[] fArr = m_FStruct.Controller.GetMonitoringFormulas(m_MMDo.Properties.Identifier);
                    for(int i = 0; i < fArr.Length; i++)
                    {
                        fArgs.FormulaList.Add(fArr[i]);
                    }
                    fArgs.ParentMachineModel = this;
                    m_MonitoringFormulas = MonitoringFormulasNode.NodeFactory(m_FStruct, fArgs);
                }
                return m_MonitoringFormulas;
            }
        }

        public FamiliesNode Families
        {
            get
            {
                LoadData();
                if (m_Families == null)
                {
                    FamilyDO[] famDOs = m_FStruct.Controller.GetMachineFamilies(m_MMDo.Properties.Identifier);
                    FamiliesNode.NodeFactoryArgs fArgs = new FamiliesNode.NodeFactoryArgs();                    
                    fArgs.FamDOs = famDOs;
                    fArgs.ParentMachineModel = this;
                    m_Families = FamiliesNode.NodeFactory(m_FStruct, fArgs);
                }
                return m_Families;
            }
        }




        public Zenledor.DomainObjects.MachineModel MMProperties
        {
            get
            {
                LoadData();
                // Returns a Clone. The stored properties are replaced only through the setter,
                // which also saves them.
                return (Zenledor.DomainObjects.MachineModel)m_MMDo.Properties.Clone();                
            }
            set
            {
                LoadData();                

                // Forcing the identifier keeps the save on this model, whatever the caller put in
                // value.
                value.Identifier = m_MMDo.Properties.Identifier;

                
                //Если имя было измененно то проверяем имя на уникальность, иначе бросаем исключение.                                                
                if (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name] != m_MMDo.Properties.Identifier)
                {
                    //Имя не уникально бросаем исключение
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                }


                //если имя было изменено его нужно перенаправить в массив
                string oldName = m_MMDo.Properties.Name;  //запоминаем старое имя

                // Saved through the controller before the local copy is replaced; if the
                // controller throws, m_MMDo and the dictionary are unchanged.
                m_Controller.SetMachineModelInfo(value);
                m_MMDo.Properties = value;


                // Example: renaming "Model A" to "Model B" moves the dictionary key. A save that
                // keeps the same name leaves the dictionary alone.
                if (oldName != m_MMDo.Properties.Name)
                {
                    //если имя было изменено его нужно перенаправить в массив
                    m_NamesArray.Remove(oldName);
                    m_NamesArray.Add(m_MMDo.Properties.Name, m_MMDo.Properties.Identifier);
                }                
            }
        }


        public override Guid Identifier
        {
            get
            {
                LoadData();
                return m_MMDo.Properties.Identifier;
            }
        }



        public override StructNode ParentNode
        {
            get { return m_ParentMachine; }
        }

        public override string NodeName
        {
            get
            {
                LoadData();
                return m_MMDo.Properties.Name;
            }
        }

        public override object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics("Machine"); }
        }

        public override string IconName
        {
            get
            {
                return "Machine";
            }
        }

        public bool UsedInMachine
        {
            get { 
                LoadData();
                return m_MMDo.UsedInMachine; 
            }
        }

        /// <summary>
        /// Deletion is refused with a localized reason while the model is used in a machine;
        /// otherwise reason is empty.
        /// </summary>
        public override bool IsCanDelete(out string reason)
        {
            LoadData();
            if (m_MMDo.UsedInMachine)
            {
                reason = ResourceLoaderStr.GetString("NotCanDeletedMachineModel");
                return false;
            }            
            reason = "";
            return true;
        }


        public MachinePointsDO GetFullMachineElementModelPoints()
        {
            MachinePointsDO machPointDO;
            // Passes true for the flag that the element node's version of this call passes as
            // false.
            m_Controller.GetFullMachineElementModelPoints(Identifier, 
                true, out machPointDO);

            return machPointDO;
        }









        
        /// <summary>
        /// Builds a new node instead of changing src. LoadData on src makes sure its data object is
        /// loaded before it is shared, and the new node builds its own element list.
        /// </summary>
        internal static MachineModelNode AttachToMachine(MachineModelNode src, MachineNode parentMachine)
        {
            NodeFactoryArgs args = new NodeFactoryArgs();

            src.LoadData();
            args.MmDO = src.m_MMDo;
            args.NamesArray = src.m_NamesArray;

            MachineModelNode node = NodeFactory(src.m_FStruct, args);

            node.m_ParentMachine = parentMachine;

            return node;
        }










        //Dispacher callback functions

        #region Dispatcher callback functions

        //Only properties
        internal override void Reinitialize(Guid ParentDOIdentifier, object dataObject)
        {
            // Only elements that already have a node are updated, and new ones in the data object
            // are skipped. Each node refreshes only the points it has already built.
            MachineModelDO mmDO = dataObject as MachineModelDO;
            foreach (MachineModelElementDO mmeDo in mmDO.ModelElements)
            {
                MachineModelElementNode node = m_Elements[mmeDo.Properties.Identifier];
                if (node != null)
                {
                    node.Reinitialize(Guid.Empty, mmeDo);
                }
            }
        }


        public void RefreshVibroPoints()
        {
            // Relies on the element list enumerating KeyValuePair items.
            foreach (KeyValuePair<Guid, MachineModelElementNode> node in m_Elements)
            {
                node.Value.RefreshVibroPoints();
            }
        }



        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            MachineModelDispatcher dispacher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;

            // Replaces the data object with the dispatcher's copy each time data is loaded.
            m_MMDo = dispacher.GetMachineModelDO();
        }


        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            // Cleared on unload; the accessors call LoadData before reading it again.
            m_MMDo = null;
        }

        #endregion


        /// <summary>
        /// Disposes only the lazily built child nodes that exist; a null field means that accessor
        /// was never read.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (m_TachoPoints != null) m_TachoPoints.Dispose();
            if (m_RegimePoints != null) m_RegimePoints.Dispose();
            if (m_MonitoringFormulas != null) m_MonitoringFormulas.Dispose();
            if (m_ModelOnlineDevices != null) m_ModelOnlineDevices.Dispose();
            if (m_Families != null) m_Families.Dispose();

        }
    }
}
