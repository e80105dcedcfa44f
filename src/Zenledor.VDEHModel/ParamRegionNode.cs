/*
 * Wraps one parameter-region data object as a tree node and keeps it bound to the current
 * CommonNodeDispatcher. The constructor and Reinitialize both hand the incoming object to
 * SetRegion under the parent guid. They keep the object that call returns and remember its
 * DOIdentifier. That identifier outlives the object: NodeDataUnloaded drops the reference, and
 * NodeDataLoaded fetches it again with GetRegion, disposing the node when the dispatcher no longer
 * has it. Every property accessor calls LoadData before it reads or writes the held object.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    using HierarchicalModel = VDEHModel;

    public class ParamRegionNode : ParameterNode
    {
        public class NodeFactoryArgs
        {
            public Guid ParentGuid;
            public ModelPointNode ParentPoint;
            public ParamRegionsNode ParentList;
            public ParamRegionDO ParamRegionDO;
        }

        /// <summary>
        /// Holds the object returned by the dispatcher, which may not be the one passed in; it is
        /// null between NodeDataUnloaded and the next NodeDataLoaded.
        /// </summary>
        ParamRegionDO m_ParamRegionDO;
        /// <summary>
        /// Kept as the lookup key so the region can be fetched again after an unload.
        /// </summary>
        Guid m_DOIdentifier;
        ParamRegionsNode m_ParentList;
        ModelPointNode m_ParentPoint;

        internal static ParamRegionNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new ParamRegionNode(fstruct, args);
        }


        public System.Guid m_ParentGuid = Guid.Empty;
        ParamRegionNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentList = args.ParentList;
            m_ParentPoint = args.ParentPoint;
            m_ParentGuid = args.ParentGuid;

            CommonNodeDispatcher dispatch = (m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher);
            m_ParamRegionDO = dispatch.SetRegion(m_ParentGuid, args.ParamRegionDO);
            m_DOIdentifier = m_ParamRegionDO.DOIdentifier;
        }

        /// <summary>
        /// Only flags the data object through IsToDelete; the node itself stays in its parent list.
        /// </summary>
        public bool IsDeleted
        {
            set
            {
                LoadData();
                m_ParamRegionDO.IsToDelete = value;
            }
            get
            {
                LoadData();
                return m_ParamRegionDO.IsToDelete;
            }
        }

        #region Overriden Properties

        public override ParameterProperties ParamProperties
        {
            get
            {
                LoadData();
                return m_ParamRegionDO.Properties;
            }
            // Stores the value only when its IsChanged is true, so an unchanged properties object
            // leaves the held one in place.
            set
            {
                LoadData();
                if (value.IsChanged)
                {
                    m_ParamRegionDO.Properties = value as ParamRegionProperties;
                }
            }
        }

        public override bool IsChanged
        {
            get
            {
                LoadData();
                return m_ParamRegionDO.IsGlobalChanged;
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Unlike ParamProperties, the getter returns a clone, so edits to the result reach the
        /// node only when they are assigned back through the setter.
        /// </summary>
        public ParamRegionProperties PRProperties
        {
            get
            {
                LoadData();
                return m_ParamRegionDO.Properties.Clone() as ParamRegionProperties;
            }
            set
            {
                LoadData();
                m_ParamRegionDO.Properties = value;
            }
        }
        #endregion

        /// <summary>
        /// Repeats the constructor's binding steps for a new parent guid and data object; the
        /// parent list and point stay as they were.
        /// </summary>
        internal override void Reinitialize(System.Guid parentDOIdentifier, object dataObject)
        {
            m_ParentGuid = parentDOIdentifier;
            ParamRegionDO curParamRegionDO = dataObject as ParamRegionDO;
            CommonNodeDispatcher dispatch = (m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher);
            m_ParamRegionDO = dispatch.SetRegion(m_ParentGuid, curParamRegionDO);
            m_DOIdentifier = m_ParamRegionDO.DOIdentifier;
        }

        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            CommonNodeDispatcher dispatch = (m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher);
            // A null result means the region is gone from the dispatcher, so the node disposes
            // itself.
            m_ParamRegionDO = dispatch.GetRegion(m_DOIdentifier);
            if (m_ParamRegionDO == null)
            {
                Dispose();
            }
        }

        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            m_ParamRegionDO = null;
        }

    }
}
