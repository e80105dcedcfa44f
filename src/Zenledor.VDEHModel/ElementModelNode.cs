/*
 * Wraps one element-model data object as a tree node and exposes its properties, measurement
 * points and rotations through the structure controller. The node's dispatcher can replace or
 * clear the data object through NodeDataLoaded and NodeDataUnloaded, and accessors call LoadData
 * before reading it. Points are built once on demand and kept until RefreshVibroPoints or Dispose
 * drops them, while Rotations builds a new node on every read. The name dictionary belongs to the
 * parent collection, so renames made through ElementModelPropertes keep the parent's name lookup
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;


using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;


namespace Zenledor.VDEHModel
{
    public class ElementModelNode : StructNode
    {
        private ElementModelDO m_ElementModelDO;
 
        private readonly VDEStructureConfigController m_Controller;
        private ModelPointsNode m_Points;
        /// <summary>
        /// Carries the shared name map and the data object into the constructor, which copies both
        /// into fields. One instance can therefore be reused for several nodes.
        /// </summary>
        internal class NodeFactoryArgs
        {
            public Dictionary<string,Guid> NamesArray;
            public ElementModelDO ElmentModel;
        }
        internal static ElementModelNode NodeFactory(FactoryStruct fstruct,NodeFactoryArgs args)
        {       
            return new ElementModelNode(fstruct,args);
        }

        internal ElementModelNode(FactoryStruct fstruct,NodeFactoryArgs args):base(fstruct)
        {
            m_ElementModelDO=args.ElmentModel;
            m_Controller = fstruct.Controller;     
            m_NamesArray = args.NamesArray;            
        }
        private readonly Dictionary<string, Guid> m_NamesArray;

        private MachineModelElementNode m_ParentElement;
        /// <summary>
        /// Builds a second node over the same data object, name map and factory struct as srcModel,
        /// so both nodes use the same dispatcher. parentElement is recorded on the new node only.
        /// </summary>
        public static ElementModelNode AttachToElement(MachineModelElementNode parentElement, ElementModelNode srcModel)
        {
            NodeFactoryArgs args=new NodeFactoryArgs();
            args.ElmentModel=srcModel.m_ElementModelDO;
            args.NamesArray=srcModel.m_NamesArray;
            ElementModelNode em=NodeFactory(srcModel.m_FStruct,args);
            em.m_ParentElement = parentElement;
            return em;
        }
  
        

        public ModelPointNode AddPoint()
        {
            // The point is created in the controller first. If points were not built yet, the full
            // set is loaded and the new point is looked up in it by identifier; otherwise the
            // point is appended to the existing ModelPointsNode.
            LoadData();

            ModelPointDO newpoint;
            m_Controller.AddElementModelPoint(m_ElementModelDO.Properties.Identifier, out newpoint);
            if (m_Points == null)
            {
                InitModelPoints();
                return m_Points[newpoint.Properties.Identifier];
            }
            else
            {
                return m_Points.AddModelPoint(newpoint, m_ElementModelDO.Properties.Identifier);
            }
        }

        public ModelPointsDO GetFullElementModelPoints()
        {
            ModelPointsDO dopoints;
            // Queried from the controller on every call; nothing is cached.
            m_Controller.GetFullElementModelPoints(this.Identifier, out dopoints);   
            return dopoints;
        }
        #region StructNode Members
        public override Guid Identifier
        {
            get
            {
                // Each read goes through ElementModelPropertes, so it runs LoadData and clones the
                // properties just to return one field.
                return this.ElementModelPropertes.Identifier;
            }
        }

        public override string NodeName
        {
            get 
            {
                return this.ElementModelPropertes.Name;      
            }
        }

        public ModelPointsNode Points
        {
            get
            {
                LoadData();
                // Built once and reused until RefreshVibroPoints clears it; the next read then
                // rebuilds it.
                if (m_Points == null)
                {
                    InitModelPoints();
                }
                return m_Points;
            }
        }

        public RotationsNode Rotations
        {
            get
            {
                LoadData();
                // Not cached: every read asks the controller for the rotations and builds a new
                // RotationsNode.
                RotationDO[] rotDOs = m_Controller.GetElementModelRotations(m_ElementModelDO.Properties.Identifier);
                RotationsNode.NodeFactoryArgs args = new RotationsNode.NodeFactoryArgs();
                args.ParenGuid = m_ElementModelDO.Properties.Identifier;
                args.RotDOs = rotDOs;
                return RotationsNode.NodeFactory(m_FStruct, args);
            }
        }

        public override object NodeIcon
        {
            get
            {
                return ResourceLoaderGra.GetGraphics("MachineElement");
            }
        }
        
        public override string IconName
        {
            get
            {
                return "MachineElement";
            }
        }
               
        public override bool IsCanDelete(out string reason)
        {
            // When deletion is allowed, the reason is an empty string.
            if (m_ElementModelDO.IsCanDelete)
            {
                reason = "";
                return true;
            }
            else
            {
                reason = ResourceLoaderStr.GetString("NotCanDeletedElementModel");
                return false;
            }
        }
        #endregion

        public ElementModel ElementModelPropertes 
        {
            get 
            {
                LoadData();
                // Returns a clone, so edits to the returned object change nothing until it is
                // assigned back through the setter.
                return (ElementModel)m_ElementModelDO.Properties.Clone();
            }
            set 
            {
                LoadData();
                // The identifier is forced to this node's own, so assigning properties taken from
                // another model cannot retarget the record.
                value.Identifier = m_ElementModelDO.Properties.Identifier;
                // Same rule as ContainsElementModelName: a name clashes only when it belongs to
                // another model.
                if ((m_NamesArray.ContainsKey(value.Name))&&(m_NamesArray[value.Name]!=m_ElementModelDO.Properties.Identifier)) 
                {
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                }
                else 
                {
                    string prevname=m_ElementModelDO.Properties.Name;

                    // The controller is updated before the local data object and name map, so if
                    // it throws, neither of them changes.
                    m_Controller.SetElementModelInfo(value);
                    m_ElementModelDO.Properties = value;
                    
                    // The map changes only when the name changed. Renaming "A" to "B" removes key
                    // "A" and adds "B" for this identifier.
                    if(prevname!=m_ElementModelDO.Properties.Name){
                        m_NamesArray.Remove(prevname);
                        m_NamesArray.Add(m_ElementModelDO.Properties.Name, m_ElementModelDO.Properties.Identifier);
                    }
                }   
            }
        }
        private void InitModelPoints()
        {
            // The cast throws InvalidCastException if the node's dispatcher is not an
            // ElementModelDispatcher.
            ElementModelDispatcher dispatcher = (ElementModelDispatcher)(m_FStruct.CurrentNodeDispatcher);
            ModelPointsDO dopoints = new ModelPointsDO();
            Dictionary<Guid, SlideBearingDO> slidebearings= new Dictionary<Guid,SlideBearingDO>(0);
            dopoints.ModelPoints = dispatcher.GetElementModelPoints();
            
            Dictionary<Guid, List<RollingBearingDO>> rollingBearings = new Dictionary<Guid, List<RollingBearingDO>>(0);
            Dictionary<Guid, List<GearingDO>> gearings = new Dictionary<Guid, List<GearingDO>>(0);
            
            // Points the dispatcher already holds are used as they are, with empty bearing and
            // gearing maps. Only when it holds none does the controller supply the points, slide
            // bearings, rolling bearings and gearings.
            if (dopoints.ModelPoints.Length == 0)
            { 
                m_Controller.GetElementModelPoints(m_ElementModelDO.Properties.Identifier, out dopoints);
                slidebearings = m_Controller.GetElelementSlideBearings(m_ElementModelDO.Properties.Identifier);
                rollingBearings = m_Controller.GetElementRollingBearings(m_ElementModelDO.Properties.Identifier);
                gearings = m_Controller.GetElementGearings(m_ElementModelDO.Properties.Identifier);
            }
            ModelPointsNode.NodeFactoryArgs args = new ModelPointsNode.NodeFactoryArgs();
            args.MainChannelType = ChannelTypes.Main;
            args.PointsDO = dopoints.ModelPoints;
            args.ElementModelID = this.Identifier;
            args.SlideBearings = slidebearings;
            args.RollingBearings = rollingBearings;
            args.Gearings = gearings;
            args.ElementModel = this;
            m_Points = ModelPointsNode.NodeFactory(m_FStruct, args);
        }
       #region DataObjectOperations
        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            var dispatcher = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
            // The data object is replaced by whatever the dispatcher now returns; a null result
            // disposes this node.
            this.m_ElementModelDO = dispatcher.GetElementModelDO();
            if (m_ElementModelDO == null)
            {
                Dispose();
            }
        }

        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            // Cleared on unload. Each accessor calls LoadData before reading it.
            this.m_ElementModelDO = null;
        }
        #endregion default

        public override void Dispose()
        {
            base.Dispose();
            if (m_Points!=null)
            {
                m_Points.Dispose();
            }
        }

        public void RefreshVibroPoints()
        {
            if (m_Points == null)
            {
                return;
            }
            // Disposes and drops the cached points, so the next Points or AddPoint call rebuilds
            // them from the dispatcher or the controller.
            m_Points.Dispose();
            m_Points = null;
        }
       
    }
}
