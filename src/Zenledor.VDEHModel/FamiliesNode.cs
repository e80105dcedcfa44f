/*
 * Holds the family nodes of a machine model, keyed by each family's local GUID and also kept in a
 * list sorted by family order number. NodeFactory returns the editable EditFamiliesNode only when
 * editing the machine-models structure. It returns this class when editing other structures and in
 * analyse or real-time mode, and null in any other mode. The add, delete, commit and name-check
 * methods here do nothing or return null or false. A name-to-GUID map is shared with every
 * FamilyNode the constructor builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;


namespace Zenledor.VDEHModel
{
    public class FamiliesNode : StructNode,ICollection
    {
        protected MachineModelNode m_ParentMachineModel;

        public class NodeFactoryArgs
        {
            public FamilyDO[] FamDOs;
            public MachineModelNode ParentMachineModel;
        }

        internal static FamiliesNode NodeFactory(FactoryStruct fstruct, FamiliesNode.NodeFactoryArgs args)
        {
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure != CurrentStructure.MachineModelsStructure)
                {
                    return new FamiliesNode(fstruct, args);
                }
                else
                {
                    return new EditFamiliesNode(fstruct, args);
                }
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
            {
                return new FamiliesNode(fstruct, args);
            }
            else
            {
                return null;
            }
        }


        protected Dictionary<Guid, FamilyNode> m_NodesArray = new Dictionary<Guid, FamilyNode>();
        protected List<FamilyNode> m_OrderedNodesArray = new List<FamilyNode>();
        /// <summary>
        /// The two to-commit maps start empty, and this class never fills them.
        /// </summary>
        protected Dictionary<Guid, FamilyNode> m_DeleteToCommitArray = new Dictionary<Guid, FamilyNode>();
        protected Dictionary<Guid, FamilyNode> m_NewToCommitArray = new Dictionary<Guid, FamilyNode>();
        protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();

        internal FamiliesNode(FactoryStruct fstruct, FamiliesNode.NodeFactoryArgs args)
            : base(fstruct)
        {

            this.m_ParentMachineModel = args.ParentMachineModel;
            FamilyDO[] famDOs = args.FamDOs;
            // Order numbers are 1-based, so each family is keyed by its number minus one and the
            // second loop can read them back in order. Example: families with order numbers 2, 1,
            // 3 get keys 1, 0, 2 and are listed in the order 1, 2, 3.
            Dictionary<int, FamilyNode> unorderedFams = new Dictionary<int, FamilyNode>();
            for (int i = 0; i < famDOs.Length; i++)
            {
                FamilyNode.NodeFactoryArgs fnArgs = new FamilyNode.NodeFactoryArgs();
                fnArgs.FamDO = famDOs[i];
                fnArgs.NamesArray = m_NamesArray;
                fnArgs.ParentMachineModel = m_ParentMachineModel;
                FamilyNode fam = FamilyNode.NodeFactory(m_FStruct, fnArgs);
                // Keyed by LocalGuid, which is also the key the indexer expects.
                m_NodesArray.Add(fam.LocalGuid, fam);
                // A repeated order number makes Add throw ArgumentException. A gap, such as
                // numbers 1 and 3, leaves key 1 missing, so the lookup below throws
                // KeyNotFoundException.
                unorderedFams.Add(fam.FProperties.OrderNumer - 1, fam);
                m_NamesArray.Add(fam.FProperties.Name, fam.LocalGuid);
            }
            for (int i = 0; i < unorderedFams.Count; i++)
            {
                m_OrderedNodesArray.Add(unorderedFams[i]);
            }


        }

        public FamilyNode this[Guid identifier]
        {
            get
            {
                if (m_NodesArray.ContainsKey(identifier))
                {
                    return m_NodesArray[identifier];
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual FamilyNode AddFamily(Family familyProperties)
        {
            return null;
        }
        public virtual FamilyNode AddFamilyAs(FamilyNode srcFamily, string name)
        {
            return null;
        }

        public virtual void DeleteFamily(Guid familyID)
        {
        }

        public virtual void Commit()
        {
        }

        public virtual void UnCommit()
        {
        }

        public virtual void CommitAs(MachineModelNode dstMachineModel)
        {
        }

        public virtual bool ContainsFamilyName(string Name, Guid Id)
        {
            return false;
        }

        #region ICollection Members

        public int Count
        {
            get
            {
                // Counted from the map, not from the ordered list.
                return this.m_NodesArray.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        public void CopyTo(Array array, int index)
        {

        }
        #endregion

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            // Items are KeyValuePair entries of local GUID and FamilyNode, in dictionary order
            // rather than family order.
            return ((IEnumerable)this.m_NodesArray).GetEnumerator();
        }
        #endregion
    }
}
