using System.Text;

namespace Zenledor.VDEHModel
{
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;
    using Zenledor.VDEConnectivity;

	/// <summary>
	/// Rotation node.
	/// </summary>
	public class RotationNode : StructNode
	{
		#region Fields
		private RotationDO m_RotationDO;
        private RotationsNode m_ParentList;
		private VDEStructureConfigController m_Controller;
		private bool m_IsChanged;
		#endregion

		#region Initialization
        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
        /// <param name="args">Factory method arguments.</param>
        /// <returns>New rotation node.</returns>
        internal static RotationNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new RotationNode(fstruct, args);
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
        /// <param name="args">Factory method arguments.</param>
        private RotationNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_RotationDO = args.RotDO;
            m_ParentList = args.ParentList;
			m_Controller = m_FStruct.Controller;
		}
		#endregion

		/// <summary>
		/// Check posibility to delete rotation.
		/// </summary>
		/// <param name="reason">Reasons posibility to delete.</param>
		/// <returns>True, if it is posible to delete rotaion.</returns>
		public override bool IsCanDelete(out string reason)
		{
			// A rotation with dependencies, as reported by the controller, cannot be deleted.
			bool rhc = m_Controller.GetRotationDependencies(m_RotationDO.Properties.Identifier);
			if (rhc)
			{
				reason = ResourceLoaderStr.GetString("NotCanDeletedRotation");
				return false;
			}
			reason = " ";
			return true;
		}

        /// <summary>
        /// Over ridden.
        /// </summary>
		public override bool IsChanged
		{
			get
			{
				// Changed either by this node's flag or by edits made directly to the properties
				// object.
				return m_IsChanged || m_RotationDO.Properties.IsChanged;
			}
		}

		/// <summary>
		/// Rotations properties.
        /// </summary>
		public RotationProperties RtoProperties
		{
			get
			{
				return m_RotationDO.Properties;
			}
		}

        #region Internal class
        /// <summary>
        /// Node factory arguments.
        /// </summary>
        public class NodeFactoryArgs
        {
            public RotationsNode ParentList;
            public RotationDO RotDO;
        }
        #endregion
	}
}
