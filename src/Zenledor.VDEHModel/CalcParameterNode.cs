/*
 * Wraps a calculated-parameter data object as a scalar node in the model tree. It forwards the
 * deletion flag, the change state and the properties to that object. Each accessor calls LoadData
 * before touching m_CalcParameterDO, because NodeDataUnloaded sets that field to null.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
namespace Zenledor.VDEHModel
{
    public class CalcParameterNode : ScalarParameterNode
    {
        protected CalcParameterDO m_CalcParameterDO;

        /// <summary>
        /// Holds the data object's identifier, which stays set after NodeDataUnloaded clears
        /// m_CalcParameterDO.
        /// </summary>
        protected Guid m_DOIdentifier;

        internal CalcParameterNode(FactoryStruct fstruct, ModelPointNode parentpoint, CalcParameterDO calcParameterDO)
            : base(fstruct, parentpoint, calcParameterDO.DOIdentifier, calcParameterDO.ParamRegion)
        {
            m_ParentPoint = parentpoint;
            m_CalcParameterDO = calcParameterDO;
            m_DOIdentifier = m_CalcParameterDO.DOIdentifier;
        }

        /// <summary>
        /// Setting true only raises IsToDelete on the data object; nothing here removes the node
        /// from any collection.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                LoadData();

                return m_CalcParameterDO.IsToDelete;
            }
            set
            {
                LoadData();

                m_CalcParameterDO.IsToDelete = value;
            }
        }

        /// <summary>
        /// The getter hands out Clone() of the stored properties. The setter stores the given
        /// object only when its IsChanged is true, so assigning back an untouched clone leaves the
        /// data object as it was.
        /// </summary>
        public override ParameterProperties ParamProperties
        {
            get
            {
                LoadData();

                return m_CalcParameterDO.Properties.Clone() as ParameterProperties;
            }
            set
            {
                LoadData();

                if (value.IsChanged)
                    m_CalcParameterDO.Properties = value;
            }
        }
        public override bool IsChanged
        {
            get
            {
                LoadData();

                return m_CalcParameterDO.IsGlobalChanged;
            }
        }

        /// <summary>
        /// Uses the same load, clone and IsChanged-gated store as ParamProperties, exposed under a
        /// non-override name.
        /// </summary>
        public ParameterProperties Properties
        {
            get
            {
                LoadData();

                return m_CalcParameterDO.Properties.Clone() as ParameterProperties;
            }
            set
            {
                LoadData();
                if (value.IsChanged)
                    m_CalcParameterDO.Properties = value;
            }
        }       

        #region Event handling methods

        /// <summary>
        /// Drops the data object when the dispatcher unloads data; the accessors above call
        /// LoadData before the next use.
        /// </summary>
        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            m_CalcParameterDO = null;
        }

       
        #endregion		 
    }
}
