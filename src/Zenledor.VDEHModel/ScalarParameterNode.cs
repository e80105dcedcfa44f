/*
 * Tree node for a scalar parameter of a point or channel. It owns a child ParamRegionsNode that is
 * built from the given region list, parent point and region parent id. Reinitialize passes a new
 * region list to that child, and Dispose releases the child after the base node.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Узел Параметра обьекта Point или Channel
    /// </summary>
    public class ScalarParameterNode : ParameterNode
    {
        #region Fields
        protected ParamRegionsNode m_ParamRegionsNode;
        protected ModelPointNode m_ParentPoint;
        #endregion
        internal ScalarParameterNode(FactoryStruct fstruct, ModelPointNode parentPoint, Guid regionParentID, List<ParamRegionDO> paramRegions) : base(fstruct) {
            this.m_ParentPoint = parentPoint;
            ParamRegionsNode.NodeFactoryArgs args = new ParamRegionsNode.NodeFactoryArgs();
            args.ParamRegionsDO = paramRegions;
            args.ParentPoint = parentPoint;
            args.ParentGuid = regionParentID;
            this.m_ParamRegionsNode = ParamRegionsNode.NodeFactory(this.m_FStruct, args);

        }
        #region Reinitialize method
        internal override void Reinitialize(Guid regionparentGuid, Object dataObject)
        {
            // A dataObject that is not a List<ParamRegionDO> reaches the regions node as null.
            List<ParamRegionDO> paramRegions = dataObject as List<ParamRegionDO>;
            m_ParamRegionsNode.Reinitialize(regionparentGuid, paramRegions);
        }
        #endregion

        public virtual ParamRegionsNode ParamRegions
        {
            get
            {
                return m_ParamRegionsNode;
            }
        }
        #region IDisposable Members
        public override void Dispose()
        {
            base.Dispose();
            m_ParamRegionsNode.Dispose();
        }
        #endregion
    }
}
