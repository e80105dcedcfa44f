/*
 * One element of a machine model in the node tree, backed by a MachineModelElementDO and linked to
 * its element model, its parent list and its machine model. Its points and linked rotations are
 * built lazily on first access, and bearing and gearing data are fetched only when the parent
 * model is attached to a machine. Property edits go through MMEProperties, which saves them via
 * the controller and keeps the name dictionary it shares with its sibling elements in step.
 * Reinitialize lets the parent push new point numbers into points already built, and
 * AttachToMachineElement sets the back reference to a machine element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    public class MachineModelElementNode : StructNode
    {        
        /// <summary>
        /// Constructor input. MachineModelElementsNode reuses one instance for all of its elements,
        /// so the constructor copies each field out instead of keeping the object.
        /// </summary>
        public class NodeFactoryArgs
        {            
            public MachineModelElementsNode ParentList;
            public MachineModelNode ParentMachineModel;
            public ElementModelNode Model;
            /// <summary>
            /// Name-to-identifier dictionary owned by the parent list and shared by all of its
            /// elements; names are unique within it.
            /// </summary>
            public Dictionary<string, Guid> NamesArray;

            public MachineModelElementDO ElDO;
        }

        internal static MachineModelElementNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {                        
            return new MachineModelElementNode(fstruct, args);
        }

        internal MachineModelElementNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_FStruct = fstruct;
            m_ElDO = args.ElDO;
            m_ParentList = args.ParentList;
            m_Controller = m_FStruct.Controller;
            m_NamesArray = args.NamesArray;
            m_ParentMachineModel = args.ParentMachineModel;
                                          
            // The node keeps whatever AttachToElement returns as its model.
            m_Model = ElementModelNode.AttachToElement(this, args.Model);
        }



        protected MachineModelElementsNode m_ParentList;
        protected MachineModelNode m_ParentMachineModel;
        private readonly MachineModelElementDO m_ElDO;
        private readonly VDEStructureConfigController m_Controller;
        private PointsNode m_Points = null;
        private readonly Dictionary<string, Guid> m_NamesArray;
        private readonly ElementModelNode m_Model;
        private LinkedRotationsNode m_LinkedRotations = null;
        private MachineElementNode m_ParentMachineElement = null;



        public override Guid Identifier
        {
            get { return m_ElDO.Properties.Identifier; }
        }


        public override StructNode ParentNode
        {
            get { return m_ParentMachineModel; }
        }


        public override object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics("MachineElement"); }
        }

        public override string IconName
        {
            get
            {
                return "MachineElement";
            }
        }

        public override string NodeName
        {
            get { return m_ElDO.Properties.Name; }
        }

        public ElementModelNode Model
        {
            get { return m_Model; }
        }

        public PointsNode Points
        {
            get 
            {
                // LoadData runs before the cache check on every access, not only the first.
                LoadData();
                if(m_Points == null)
                {
                    PointsNode.NodeFactoryArgs pnfArgs = new PointsNode.NodeFactoryArgs();
                    pnfArgs.MainChannelType = ChannelTypes.Vibration;
                    pnfArgs.ParentGuid = m_ElDO.Properties.Identifier;
                    pnfArgs.ParentModel = m_Model;
                    pnfArgs.PointsDO = m_ElDO.Points;                    
                    pnfArgs.ParentMachineElement = this;
                    pnfArgs.ParentMachineModelNode = m_ParentMachineModel;

                    // Machine-specific bearing, gearing and linked rotation data need both a
                    // parent model and a machine it is attached to. For a model shown on its own,
                    // these args stay unset.
                    if (m_ParentMachineModel != null && m_ParentMachineModel.ParentMachine != null)
                    {
                        Guid machIdentifier = m_ParentMachineModel.ParentMachine.Identifier;
                        Guid meIdentifier = this.Identifier;

                        pnfArgs.PointsSlideBearing = m_Controller.GetMachineSlideBearings(machIdentifier,
                            meIdentifier);
                        pnfArgs.PointsRollingBearing = m_Controller.GetMachineRollingBearings(machIdentifier,
                            meIdentifier);                        
                        pnfArgs.PointsGearing = m_Controller.GetMachineGearings(machIdentifier,
                            meIdentifier);
                        // Reading LinkedRotations here also builds and caches that node.
                        pnfArgs.LinkedRotations = this.LinkedRotations;
                    }


                    m_Points = PointsNode.NodeFactory(m_FStruct, pnfArgs);                    
                }
                return m_Points;
            }
        }

        public LinkedRotationsNode LinkedRotations
        {
            get
            {
                if (m_LinkedRotations == null)
                {
                    LinkedRotationsNode.NodeFactoryArgs lrnfArgs = new LinkedRotationsNode.NodeFactoryArgs();
                    lrnfArgs.ElementModel = m_Model;
                    // Rotation data come from the controller by this element's identifier, once
                    // per node.
                    lrnfArgs.RotFreqDOs = m_FStruct.Controller.GetLinkedRotations(m_ElDO.Properties.Identifier);
                    lrnfArgs.ParentMachineModel = m_ParentMachineModel;
                    lrnfArgs.ParentMachineElement = this;


                    m_LinkedRotations = LinkedRotationsNode.NodeFactory(m_FStruct, lrnfArgs);
                }
                return m_LinkedRotations;
            }
        }




        //Machine properties
        public MachineModelNode ParentMachineModel
        {
            get
            {
                return m_ParentMachineModel;
            }
        }

        public MachineElementNode ParentMachineElement
        {
            get
            {
                return m_ParentMachineElement;
            }
        }



        public Zenledor.DomainObjects.MachineModelElement MMEProperties
        {
            get
            {                                
                // Returns a Clone. The stored properties are replaced only through the setter,
                // which also saves them.
                return (Zenledor.DomainObjects.MachineModelElement) m_ElDO.Properties.Clone();                
            }
            set
            {     
                // The identifier is always forced to this element's, so the setter cannot write
                // the values onto another element.
                value.Identifier = m_ElDO.Properties.Identifier;

                //Если имя было измененно то проверяем имя на уникальность, иначе бросаем исключение.                
                if (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name] != m_ElDO.Properties.Identifier)
                {
                    //Имя не уникально бросаем исключение
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                }


                //если имя было изменено его нужно перенаправить в массив
                string oldName = m_ElDO.Properties.Name;  //запоминаем старое имя

                // The controller is called before the local copy is replaced, so if it throws,
                // m_ElDO and the names dictionary are left as they were.
                m_Controller.SetMachineModelElementInfo(value);
                m_ElDO.Properties = value;

                
                
                // Example: renaming "Pump 1" to "Pump 7" removes the old key and adds the new one.
                // Saving other fields under the same name leaves the dictionary untouched.
                if (oldName != m_ElDO.Properties.Name)
                {
                    //если имя было изменено его нужно перенаправить в массив
                    m_NamesArray.Remove(oldName);
                    m_NamesArray.Add(m_ElDO.Properties.Name, m_ElDO.Properties.Identifier);
                }                
            }
        }


        public MachinePointsDO GetFullMachineElementModelPoints()
        {
            MachinePointsDO machPointDO;
            // Passes false for the flag that MachineModelNode's version of this call sets to true.
            m_Controller.GetFullMachineElementModelPoints(this.Identifier, false, out machPointDO);

            return machPointDO;
        }










        /// <summary>
        /// Does nothing until Points has been read. After that, for each point in the new data
        /// object that already has a node, it updates the number and rebuilds the codes of that
        /// point's channels. Points without a node are skipped.
        /// </summary>
        internal override void Reinitialize(Guid ParentDOIdentifier, object dataObject)
        {
            if (m_Points != null)
            {
                //Only properties reinitized
                MachineModelElementDO mmeDO = dataObject as MachineModelElementDO;
                foreach (PointDOWeak poDO in mmeDO.Points)
                {

                    PointNode node = m_Points[poDO.Properties.Identifier];
                    if (node != null)
                    {
                        node.SetNum(poDO.Properties.Number);

                        //Отобразить CODE для вновь заданного Number каждого канала текущей точки
                        foreach (KeyValuePair<Guid, ChannelNode> chan in node.ModelPoint.Channels)                        
                            chan.Value.MakeChannelCode();                        

                    }
                }
            }
        }        

        #region Dispatcher Callback functions
        /// <summary>
        /// Static, so the dispatcher side can set the private back reference. It returns the same
        /// instance, not a copy.
        /// </summary>
        internal static MachineModelElementNode AttachToMachineElement(MachineElementNode src, MachineModelElementNode modelElement)
        {
            modelElement.m_ParentMachineElement = src;
            return modelElement;
        }

        #endregion

        /// <summary>
        /// Delegates to the element model node.
        /// </summary>
        public void RefreshVibroPoints()
        {
            m_Model.RefreshVibroPoints();
        }
    }
}
