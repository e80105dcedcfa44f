namespace Zenledor.VDEHModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;
    using Zenledor.VDEConnectivity;

	/// <summary>
	/// Rotations node.
	/// </summary>
	public class RotationsNode : StructNode, ICollection
	{
		#region Fields
        /// <summary>
        /// Node array.
        /// </summary>
		protected Dictionary<Guid, RotationNode> m_NodesArray = new Dictionary<Guid, RotationNode>();
		protected Dictionary<Guid, RotationDO> m_ODArray = new Dictionary<Guid,RotationDO>();

		protected List<RotationNode> m_NewNodes = new List<RotationNode>();
		protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();

		protected Dictionary<Guid, RotationDO> m_ToCommitArray = new Dictionary<Guid,RotationDO>();
		protected List<RotationDO> m_NewToCommitArray = new List<RotationDO>();

		protected bool m_IsChanged;
		protected VDEStructureConfigController m_Controller;
		protected Guid m_ParentGuid;
		#endregion

		#region Initialization 
        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
        /// <param name="args">Factory method arguments.</param>
        /// <returns>Rotations node.</returns>
        internal static RotationsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            // In editing mode, only the element-models structure gets the editable subclass. Every
            // other structure gets the base node, whose commands throw NotSupportedException.
            if (fstruct.CMode == ClientMode.EditingMode)
            {
                if (fstruct.CurStructure == CurrentStructure.ElementModelsStructure)
                {
                    return new EditRotationsNode(fstruct, args);
                }
                return new RotationsNode(fstruct, args);
            }
            else if (fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode)
            {
                return new RotationsNode(fstruct, args);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
		/// <param name="args">Factory method arguments.</param>
		internal RotationsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
		{
			m_Controller = m_FStruct.Controller;

			RotationDO[] rotarr = args.RotDOs;
			m_ParentGuid = args.ParenGuid;

			// One args object is shared by every child; the child keeps RotDO and ParentList as
			// fields, so each node must read its own values while it is created.
			RotationNode.NodeFactoryArgs chargs = new RotationNode.NodeFactoryArgs();
			chargs.ParentList = this;

			for (int i = 0; i < rotarr.Length; i++)
			{
				chargs.RotDO = rotarr[i];
				// Both maps are keyed by the rotation identifier. A duplicate identifier throws,
				// and a null RotDOs array also throws.
				m_ODArray.Add(rotarr[i].Properties.Identifier, rotarr[i]);

				m_NodesArray.Add(rotarr[i].Properties.Identifier, RotationNode.NodeFactory(m_FStruct, chargs));
			}
		}
		#endregion

		#region Properties
        /// <summary>
        /// Rotation node by identifier.
        /// </summary>
		/// <param name="identifier">Rotation identifier.</param>
		/// <returns>Rotation node.</returns>
		public RotationNode this[Guid identifier]
		{
			get
			{
				if (m_NodesArray.ContainsKey(identifier))
				{
					return m_NodesArray[identifier];
				}

				return null;
			}
		}
		#endregion

		#region Rotation commands
		/// <summary>
		/// Add rotation.
		/// </summary>
		/// <param name="rotproperties">Rotation properties.</param>
		/// <returns>Created rotation node, or null if create failed.</returns>
		public virtual RotationNode AddRotation(RotationProperties rotproperties)
		{
            // The base node is read-only; EditRotationsNode overrides these commands.
            throw new NotSupportedException();
		}

		/// <summary>
		/// Delete rotation.
		/// </summary>
		/// <param name="rotationid">Identifier of rotation to delete.</param>
		public virtual void DeleteRotation(Guid rotationid)
		{
            throw new NotSupportedException();
		}

		/// <summary>
		/// Check if rotation with current name already exist in 
		/// this rotations node.
		/// </summary>
		/// <param name="Name">Name.</param>
		/// <param name="Id">Rotation id.</param>
		/// <returns>True - if this rotation number already exists.</returns>
		public virtual bool ContainsName(string Name, Guid Id)
		{
            throw new NotSupportedException();
		}

        /// <summary>
        /// Commit rotations node and all childs.
        /// </summary>
		/// <param name="machineId">Machine id.</param>
		public virtual void CommitAs(Guid machineId)
		{
            throw new NotSupportedException();
		}

        /// <summary>
        /// Commit rotations node and all childs.
        /// </summary>
		public virtual void Commit()
		{
            throw new NotSupportedException();
		}
		#endregion

		/// <summary>
		/// Overrided.
		/// </summary>
		public override bool IsChanged
		{
			// The node counts as changed if it has pending adds or deletes itself, or if any child
			// rotation is changed.
			get
			{
				bool childChanged = false;
				foreach (KeyValuePair<Guid, RotationNode> rotation in m_NodesArray)
				{
					if (rotation.Value.IsChanged)
					{
						childChanged = true;
						break;
					}
				}

				if (!m_IsChanged)
				{
					return childChanged;
				}

				return true;
			}
		}

		#region ICollection members
        /// <summary>
        /// Number of rotations.
        /// </summary>
		public int Count
		{
			get
			{
				return m_NodesArray.Count;
			}
		}

        /// <summary>
        /// Is object contained in collection syncronized.
        /// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Object syncronized root.
        /// </summary>
		public object SyncRoot
		{
			get
			{
				return null;
			}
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
        #endregion

        /// <summary>
        /// Get all rotations enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            // Enumeration yields KeyValuePair entries keyed by rotation identifier.
            return (IDictionaryEnumerator)m_NodesArray.GetEnumerator();
        }

        #region Internal calss
        /// <summary>
        /// Node factory arguments.
        /// </summary>
		public class NodeFactoryArgs
		{
			public Guid ParenGuid;
			public RotationDO[] RotDOs;
		}
        #endregion
	}
}
