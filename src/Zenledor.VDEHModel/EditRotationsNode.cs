/*
 * Edit-mode rotations collection that stages rotation additions, deletions and property edits in
 * memory, then writes them through the controller in one call. AddRotation queues a new rotation;
 * DeleteRotation flags an existing one; Commit gathers edited, new and flagged rotations, sends
 * them under m_ParentGuid, and rebuilds the node maps from the list the controller returns.
 * CommitAs copies every current rotation, with identifiers cleared, to another machine.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEHModel
{
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;
    using Zenledor.VDEConnectivity;

    public class EditRotationsNode : RotationsNode
    {
        internal EditRotationsNode(FactoryStruct fstruct, RotationsNode.NodeFactoryArgs args)
            : base(fstruct, args)
        {
        }
	
		#region Rotation commands
		public override RotationNode AddRotation(RotationProperties rotproperties)
		{

            RotationDO rotDO = new RotationDO();
            // This clears the identifier on the caller's own properties object, not a copy.
            rotproperties.Identifier = Guid.Empty;
            rotDO.Properties = rotproperties;

            RotationNode.NodeFactoryArgs args = new RotationNode.NodeFactoryArgs();
            args.RotDO = rotDO;
            args.ParentList = this;

			RotationNode rotationnode = RotationNode.NodeFactory(m_FStruct, args);
			// The node goes into m_NewNodes, not m_NodesArray, so the indexer and Count do not see
			// it until Commit rebuilds the maps.
			m_NewNodes.Add(rotationnode);

			m_NewToCommitArray.Add(rotDO);

			m_IsChanged = true;

			return rotationnode;
		}

		public override void DeleteRotation(Guid rotationid)
		{
			string reason;
			// An unknown id, or a rotation whose node refuses deletion (it has dependencies), is
			// ignored silently and the reason is discarded.
			if (!m_NodesArray.ContainsKey(rotationid) || !m_NodesArray[rotationid].IsCanDelete(out reason))
			{
				return;
			}

			// The rotation stays in the node maps, only flagged. A second delete of the same id
			// leaves the single queued entry in place.
			m_ODArray[rotationid].IsToDelete = true;
			m_ToCommitArray[rotationid] = m_ODArray[rotationid];

			m_IsChanged = true;
		}

		public override bool ContainsName(string Name, Guid Id)
		{
			// This is true only when the name belongs to a different rotation, so renaming a
			// rotation to its own current name is allowed.
			return (m_NamesArray.ContainsKey(Name) && m_NamesArray[Name] != Id);
		}

        /// <summary>
        /// Commit rotations node and all childs.
        /// </summary>
		/// <param name="machineId">Machine id.</param>
		public override void CommitAs(Guid machineId)
		{
			RotationDO[] rotarr = new RotationDO[m_ODArray.Count];
			int i = 0;
			foreach (KeyValuePair<Guid, RotationDO> rot in m_ODArray)
			{
				rotarr[i] = new RotationDO();
				rotarr[i].Properties = (RotationProperties)rot.Value.Properties.Clone();
				// Each copy gets an empty identifier, the same form AddRotation gives new
				// rotations.
				rotarr[i].Properties.Identifier = Guid.Empty;
				i++;
			}

			m_Controller.SetElementModelRotations(machineId, rotarr);
		}

        /// <summary>
        /// Commit rotations node and all childs.
        /// </summary>
		public override void Commit()
		{
			List<RotationDO> changed = new List<RotationDO>();
			foreach (KeyValuePair<Guid, RotationNode> rotation in m_NodesArray)
			{
				if (rotation.Value.IsChanged)
				{
					changed.Add(m_ODArray[rotation.Value.RtoProperties.Identifier]);
				}
			}

			// When nothing is staged, this returns without calling the controller and leaves the
			// maps untouched.
			if (m_ToCommitArray.Count == 0 && m_NewToCommitArray.Count == 0 && changed.Count == 0)
			{
				return;
			}

			// The order is edited, then new, then flagged. For example, 2 edited, 1 new and 1
			// flagged give an array of length 4.
			RotationDO[] rotarr = new RotationDO[changed.Count + m_NewToCommitArray.Count + m_ToCommitArray.Count];

			int i = 0;

            for (int j = 0; j < changed.Count; j++)
            {
				rotarr[i] = changed[j];
                i++;
            }

            for(int j = 0; j < m_NewToCommitArray.Count; j++)
            {
				rotarr[i] = m_NewToCommitArray[j];
                i++;
            }

			foreach (KeyValuePair<Guid, RotationDO> rot in m_ToCommitArray)
			{
				rotarr[i] = rot.Value;
				i++;
			}

			m_Controller.SetElementModelRotations(m_ParentGuid, rotarr);

			// The maps are rebuilt from this returned list rather than from the staged objects.
			RotationDO[] commitedrotarr = m_Controller.GetElementModelRotations(m_ParentGuid);

            m_ODArray.Clear();
            m_NodesArray.Clear();
            m_ToCommitArray.Clear();
			m_NewToCommitArray.Clear();

            RotationNode.NodeFactoryArgs args = new RotationNode.NodeFactoryArgs();
            // One args object is reused, since each RotationNode constructor copies RotDO and
            // ParentList into its own fields.
            args.ParentList = this;

			for (int j = 0; j < commitedrotarr.Length; j++)
			{
                args.RotDO = commitedrotarr[j];
				m_ODArray.Add(commitedrotarr[j].Properties.Identifier, commitedrotarr[j]);

                m_NodesArray.Add(commitedrotarr[j].Properties.Identifier, RotationNode.NodeFactory(m_FStruct, args));
			}
		}
		#endregion
    }
}
