/*
 * Collection node holding the model points of one element model, keyed by point identifier, with a
 * parallel map from point name to identifier. NodeFactory picks the editable subclass only when
 * editing an element model structure. The plain list is used elsewhere in editing mode and in
 * analyse and RT modes, and its add, delete, load, name-check and reinitialize members throw
 * NotSupportedException. The constructor builds one ModelPointNode per supplied data object and
 * attaches that point's slide bearing, rolling bearings and gearings, looked up by identifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class ModelPointsNode : StructNode, ICollection
    {
        internal static ModelPointsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            // Modes other than editing, analyse and RT produce null.
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.ElementModelsStructure)
                    return new ModelPointsNode(fstruct, args);
                else
                    return new EditModelPointsNode(fstruct, args);
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
            {
                return new ModelPointsNode(fstruct, args);
            }
            else
                return null;
        }



        protected Dictionary<Guid, ModelPointNode> m_NodesArray = new Dictionary<Guid, ModelPointNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
        protected VDEStructureConfigController m_Controller;
        protected PointsNode m_ParentMachinePoints;
        protected ElementModelNode m_elementModel;

        internal ModelPointsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_Controller = m_FStruct.Controller;
            ModelPointDO[] pointsDO = args.PointsDO;
            // One args object is reused for every point, which works because the ModelPointNode
            // constructor copies its fields. The per-point fields are reset to null on each pass,
            // so a point without a bearing entry does not inherit the previous point's.
            ModelPointNode.NodeFactoryArgs pointargs = new ModelPointNode.NodeFactoryArgs();
            pointargs.ParentList = this;
            pointargs.StructureController = m_Controller;
            pointargs.ElementModelID = args.ElementModelID;
            pointargs.ElementModel = args.ElementModel;
            m_elementModel = args.ElementModel;
            foreach (ModelPointDO pointDO in pointsDO)
            {
                pointargs.PointDO = pointDO;
                pointargs.SlideBearing = null;
                // All three bearing and gearing dictionaries must be non-null, even if empty,
                // since ContainsKey is called on each.
                if (args.SlideBearings.ContainsKey(pointDO.Properties.Identifier))
                {
                    pointargs.SlideBearing = args.SlideBearings[pointDO.Properties.Identifier];
                }
                pointargs.RollingBearings = null;
                if (args.RollingBearings.ContainsKey(pointDO.Properties.Identifier))
                {
                    pointargs.RollingBearings = args.RollingBearings[pointDO.Properties.Identifier];
                }
                pointargs.Gearings = null;
                if (args.Gearings.ContainsKey(pointDO.Properties.Identifier))
                {
                    pointargs.Gearings = args.Gearings[pointDO.Properties.Identifier];
                }
                // A repeated identifier or name throws ArgumentException from Dictionary.Add.
                m_NodesArray.Add(pointDO.Properties.Identifier, ModelPointNode.NodeFactory(m_FStruct, pointargs));
                m_NamesArray.Add(pointDO.Properties.Name, pointDO.Properties.Identifier);
            }
        }



        public ModelPointNode this[Guid identifier]
        {
            get
            {
                // Unknown identifiers give null rather than an exception.
                if (m_NodesArray.ContainsKey(identifier))
                    return m_NodesArray[identifier];

                return null;
            }
        }



        public virtual ModelPointNode AddModelPoint(ModelPointProperties pointproperties)
        {
            throw new NotSupportedException();
        }

        public virtual ModelPointNode AddModelPoint(ModelPointDO pointProperties, Guid elementModelID)
        {
            throw new NotSupportedException();
        }

        public virtual void DeleteModelPoint(Guid pointid)
        {
            throw new NotSupportedException();
        }

        public virtual ModelPointNode[] LoadModelPoints(Guid[] pointsID)
        {
            throw new NotSupportedException();
        }

        public virtual bool ContainsName(string Name, Guid Id)
        {
            throw new NotSupportedException();
        }

        internal virtual void Reinitialize(ModelPointDO modelPointDO)
        {
            throw new NotSupportedException();
        }

        internal void ReinitializeControlParameters(ModelPointControlParametersDO parameters)
        {
            // Every point receives the same parameter set and rebuilds its channels' control
            // parameters from it.
            foreach (ModelPointNode mpNode in m_NodesArray.Values)
            {
                mpNode.ReinitializeControlParameters(parameters);
            }
        }

        #region ICollection Members

        public int Count
        {
            get { return m_NodesArray.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(Array array, int index)
        {
        }

        #endregion



        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Enumerates KeyValuePair<Guid, ModelPointNode> entries, not the nodes themselves, so
            // callers must read Value.
            return m_NodesArray.GetEnumerator();
        }

        #endregion



        public class NodeFactoryArgs
        {
            /// <summary>
            /// The three dictionaries are keyed by point identifier and looked up per point in the
            /// constructor.
            /// </summary>
            public ModelPointDO[] PointsDO;
            public Dictionary<Guid, SlideBearingDO> SlideBearings;
            public Dictionary<Guid, List<RollingBearingDO>> RollingBearings;
            public Dictionary<Guid, List<GearingDO>> Gearings;
            public ChannelTypes MainChannelType;
            public Guid ElementModelID;
            public ElementModelNode ElementModel;
        }



        public override void Dispose()
        {
            base.Dispose();

            // Each child point is disposed after the base, and each child disposal also disposes
            // that point's channels.
            foreach (ModelPointNode pointNode in m_NodesArray.Values)
            {
                pointNode.Dispose();
            }
        }
    }
}
