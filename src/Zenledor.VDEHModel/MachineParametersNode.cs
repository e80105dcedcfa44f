/*
 * Groups the machine model's tacho points and regime points under one node below a machine, only
 * in analyse mode. The node holds no points of its own. Count, the indexer and the enumeration all
 * read through to the parent machine's model node on every call, always tacho points first.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEHModel
{
    public class MachineParametersNode : StructNode
    {
        private readonly MachineNode m_ParentMachine;
        private readonly MachineModelNode m_ParentMM;
        /// <summary>
        /// Only analyse mode creates a node; every other mode returns null.
        /// </summary>
        internal static MachineParametersNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch ( fstruct.CMode )
            {
                case ClientMode.AnalyseMode:
                {
                    return new MachineParametersNode(fstruct, args);
                }
            }
            return null;
        }

        #region Constructor
        MachineParametersNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_ParentMachine = args.ParentMachine;
            // Reading ModelMachine also builds the parent's elements node if it is not built yet.
            m_ParentMM = args.ParentMachine.ModelMachine;
        }
        #endregion Constructor

        #region Properties
        public override Guid Identifier
        {
            // A new Guid is built on each call, but from a fixed value. Every instance therefore
            // reports the same Identifier, whichever machine it belongs to.
            get { return new Guid("A4863F86-E659-463E-B5A8-D32683A4A6C0"); }
        }

        public override StructNode ParentNode
        {
            get {   return m_ParentMachine; }
        }

        public override string NodeName
        {
            get {   return ResourceLoaderStr.GetString("MachineParametersNodeName") ; }
        }

        public override Object NodeIcon
        {
            get {   return ResourceLoaderGra.GetGraphics(IconName); }
        }

        public override String IconName
        {
            get { return "MachineParameters"; }
        }

        public override string FullPath
        {
            get { return m_ParentMachine.FullPath + "\\" + NodeName; }
        }

        public MachineNode ParentMachine
        {
            get { return m_ParentMachine;}
        }

        public int Count
        {
            // Sums both groups. For example, 3 regime points and 2 tacho points give 5.
            get { return m_ParentMM.RegimePoints.Count + m_ParentMM.TachoPoints.Count; }
        }
        #endregion Properties

        #region Indexer
        public PointNode this[Guid identifier]
        {
            get 
            {
                // Tacho points are searched first, and a null result falls through to regime
                // points. An identifier in neither group gets whatever the regime indexer returns.
                PointNode res = m_ParentMM.TachoPoints[identifier];
                if(res != null)
                    return res;
                return m_ParentMM.RegimePoints[identifier];
            }
        }
        #endregion Indexer

        #region PointNodes
        public IEnumerable<PointNode> PointNodes
        {
            get 
            {
                // Yields lazily, all tacho points then all regime points, reading the model's
                // collections only as enumeration proceeds.
                foreach (System.Collections.Generic.IEnumerable<PointNode> pointNs in new System.Collections.Generic.List<System.Collections.Generic.IEnumerable<PointNode>> { m_ParentMM.TachoPoints.PointNodes, m_ParentMM.RegimePoints.PointNodes })
                    foreach (PointNode pn in pointNs)
                        yield return pn;
            }
        }
        #endregion PointNodes

        #region Argument Objects
        internal class NodeFactoryArgs
        {
            public MachineNode ParentMachine;
        }
        #endregion Argument Objects
    }
}
