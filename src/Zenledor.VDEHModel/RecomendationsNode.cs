using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Zenledor.VDEHModel
{
    using VDEConnectivity;
    /// <summary>
    /// Recomendations Node.
    /// </summary>
    public class RecomendationsNode : StructNode, ICollection
    {
        #region Fields 
        /// <summary>
        /// Parent node.
        /// </summary>
        protected DatabaseNode m_ParentNode = null;
        /// <summary>
        /// Initial recomendation descriptors.
        /// </summary>
        protected List<RecomendationDO> m_recomDOs = null;
        /// <summary>
        /// upDATED recomendation descriptors.
        /// </summary>
        protected List<RecomendationDO> m_recomDOsUpd = null;

        #endregion
        /// <summary>
        /// Node array.
        /// </summary>
        protected Dictionary<Guid, OrganizationNode> m_NodesArray = new Dictionary<Guid, OrganizationNode>();
        #region Constructors
        /// <summary>
        /// NodeFactory
        /// </summary>
        /// <param name="fstruct">Form struct.</param>
        /// <param name="args">NodeFactoryArgs .</param>
        internal static RecomendationsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            // Any client mode other than editing, analyse or real-time gets no recomendations node
            // (null).
            switch (fstruct.CMode)
            {
                case ClientMode.EditingMode:
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                    return new RecomendationsNode(fstruct, args);
                default:
                    return null;
            }
        }
        internal RecomendationsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentNode = args.ParentNode;
            m_recomDOs = new List<RecomendationDO>();
            m_recomDOsUpd = new List<RecomendationDO>();
            RecomendationDO updrecomDO;
            foreach (RecomendationDO recomDO in args.RecomDOs)
            {
                m_recomDOs.Add(recomDO);
                // Two lists are kept. m_recomDOs holds the committed state and m_recomDOsUpd holds
                // editable copies; Commit compares the two.
                updrecomDO = new RecomendationDO(recomDO);
                m_recomDOsUpd.Add(updrecomDO);
            }
        }

        #endregion
        #region Public accessors - mutators

        /// <summary>
        /// Recomendation DO by index.
        /// </summary>
        /// <param name="idx">Recomendation index.</param>
        /// <returns>Recomendation DO, or null if index is out of range.</returns>
        public RecomendationDO this[int idx]
        {
            get
            {
                // A negative index is not guarded and makes the list indexer throw.
                if (idx < m_recomDOsUpd.Count)
                {
                    return m_recomDOsUpd[idx];
                }
                return null;
            }
        }

        /// <summary>
        /// Add recomendation.
        /// </summary>
        /// <param name="recomendationName">Name of new recomendation.</param>
        public void AddRecomendation(int Code, string recomendationName)
        {
            RecomendationDO newRecomendation;
            newRecomendation = new RecomendationDO();
            // Codes are not checked for uniqueness here. Every later lookup finds the first match
            // by Code, so a duplicate code hides the later entry.
            newRecomendation.Code = Code;
            newRecomendation.Name = recomendationName;
            newRecomendation.IsSystem = false;
            m_recomDOsUpd.Add(newRecomendation);
        }

        /// <summary>
        /// Delete recomendation.
        /// </summary>
        /// <param name="recId">Id of recomendation.</param>
        public void DeleteRecomendation(int recId)
        {
            RecomendationDO recomDO = m_recomDOsUpd.Find(delegate(RecomendationDO recom) { return recom.Code == recId; });
            // A missing, system or in-use recomendation is left in place without notice;
            // IsCanDelete gives the reason.
            if (recomDO != null && !recomDO.IsSystem && !recomDO.IsUsed)
            {
                m_recomDOsUpd.Remove(recomDO);
            }
        }

        /// <summary>
        /// Is can delete recomendation.
        /// </summary>
        /// <returns>true, if it is posible.</returns>
        public override bool IsCanDelete(out string reason)
        {
            // The recomendations node itself can never be deleted.
            reason = "";
            return false;
        }
        /// <summary>
        /// Is can delete recomendation.
        /// </summary>
        /// <param name="recId">Id of recomendation.</param>
        /// <param name="reason">reason of cannot delete.</param>
        /// <returns>true, if it is posible.</returns>
        public bool IsCanDelete(int recId, out string reason)
        {
            reason = "";
            RecomendationDO recomDO = m_recomDOsUpd.Find(delegate(RecomendationDO recom) { return recom.Code == recId; });
            if (recomDO == null)
            {
                return false;
            }
            else if (recomDO.IsSystem)
            {
                reason = ResourceLoaderStr.GetString("DeleteRecomendationSystem");
                return false;
            }
            else if (recomDO.IsUsed)
            {
                reason = ResourceLoaderStr.GetString("DeleteRecomendationUsed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update recomendation.
        /// </summary>
        /// <param name="curCode">Code of Recomendation to update.</param>
        /// <param name="newCode">New code.</param>
        /// <param name="newName">New name.</param>
        public void UpdateRecomendation(int curCode, int newCode, string newName)
        {
            // An unknown curCode makes Find return null, and the assignment below then throws.
            RecomendationDO recomDO = m_recomDOsUpd.Find(delegate(RecomendationDO recom) { return recom.Code == curCode; });
            // Changing the code makes Commit treat this as deleting the old code and adding the
            // new one, because the two lists are matched by Code.
            recomDO.Code = newCode;
            recomDO.Name = newName;
            recomDO.IsSystem = false;
        }

        /// <summary>
        /// Commit of changed, added, deleted recomendations.
        /// </summary>
        public void Commit()
        {
            // Delete or Update recomendations.
            RecomendationDO recomDO;
            foreach (RecomendationDO currRecomDO in m_recomDOs)
            {
                recomDO = m_recomDOsUpd.Find(delegate(RecomendationDO recom) { return recom.Code == currRecomDO.Code; });
                if (recomDO == null)
                {
                    m_FStruct.Controller.DeleteRecomendation(currRecomDO.Code);
                }
                else if (currRecomDO.Name != recomDO.Name)
                {
                    m_FStruct.Controller.UpdateRecomendation(currRecomDO.Code, recomDO);
                }
            }

            // Add recomendations.
            foreach (RecomendationDO currRecomDO in m_recomDOsUpd)
            {
                if (m_recomDOs.Find(delegate(RecomendationDO recom) { return recom.Code == currRecomDO.Code; }) == null)
                {
                    m_FStruct.Controller.AddRecomendation(currRecomDO);
                }
            }

            // After commit the baseline holds fresh copies, so later edits to the working list do
            // not change it.
            m_recomDOs.Clear();
            foreach (RecomendationDO currRecomDO in m_recomDOsUpd)
            {
                m_recomDOs.Add(new RecomendationDO(currRecomDO));
            }
        }

        /// <summary>
        /// Uncommit of changed, added, deleted recomendations.
        /// </summary>
        public void UnCommit()
        {
            // Discards every pending edit by copying the committed baseline again.
            m_recomDOsUpd.Clear();
            foreach (RecomendationDO recomDO in m_recomDOs)
            {
                m_recomDOsUpd.Add(new RecomendationDO(recomDO));
            }
        }
        #region ICollection members

        /// <summary>
        /// Number of recomendations.
        /// </summary>
        public int Count
        {
            get { return m_recomDOsUpd.Count; }
        }

        /// <summary>
        /// Is object contained in collection syncronized.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Object syncronized root.
        /// </summary>
        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional Array, 
        /// starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">Index.</param>
        public void CopyTo(Array array, int index)
        {
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates the working list, so it includes changes that are not yet committed.
            return (IEnumerator)m_recomDOsUpd.GetEnumerator();
        }
        #endregion

        #endregion

        #region nested struct NodeFactoryArgs
        internal class NodeFactoryArgs
        {
            public DatabaseNode ParentNode;
            public RecomendationDO[] RecomDOs;
        }
        #endregion
    }
}
