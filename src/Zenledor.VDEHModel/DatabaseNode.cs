/*
 * Represents the database itself as the root of the node tree. It has no parent, its path is just
 * the database name, and it exposes the database settings plus the organizations and
 * recommendations collections beneath it. Property reads hand out clones of the stored settings,
 * while the settings setter also sends the new value to the controller. The child collections are
 * built lazily from controller data on first access and then cached for the node's lifetime.
 */
using System;
using SD = System.Drawing;
using SC = System.ComponentModel;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Узел дерева базы данных (корневой узел дерева)
    /// </summary>
    public class DatabaseNode : StructNode
    {
        private const string m_IconName = "DataBase";

        // указатель на родительский объект (то есть уже загруженные объекты)
        // и, собственно, на структурированные данные, относящиеся к данному узлу
        private Database m_DatabaseProperties;

        private readonly DBPropertiesDO m_AdditionalDBProperties;

        // структурированные данные
        private OrganizationsNode m_Organizations = null;		// организации
        private RecomendationsNode m_Recomendations = null;		// рекомендации

        /// <summary>
        /// Creation goes through this factory because the constructor is private; the args object
        /// carries both settings objects.
        /// </summary>
        internal static DatabaseNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new DatabaseNode(fstruct, args);
        }

        public class NodeFactoryArgs
        {
            public Database DatabaseProperties;
            public DBPropertiesDO AdditionalDBProperties;
        }

        /// <summary>
        /// Stores the two settings objects as given. Identifier, NodeName and FullPath all read
        /// from the Database object, so it must not be null.
        /// </summary>
        private DatabaseNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_DatabaseProperties = args.DatabaseProperties;
            m_AdditionalDBProperties = args.AdditionalDBProperties;
        }
        public override Guid Identifier
        {
            get { return m_DatabaseProperties.Identifier; }
        }

        public override StructNode ParentNode { get { return null; } }

        public override string NodeName { get { return m_DatabaseProperties.Name; } }

        public override object NodeIcon { get { return ResourceLoaderGra.GetGraphics(m_IconName); } }
        public override string IconName { get { return m_IconName; } }

        /// <summary>
        /// As the root, the full path is just the name, with no parent segments in front of it.
        /// </summary>
        public override string FullPath
        {
            get { return m_DatabaseProperties.Name; }
        }

        /// <summary>
        /// Reads return the result of Clone, not the stored object. Assigning through the setter
        /// stores the value and forwards it to the controller's SetDBProperties.
        /// </summary>
        public Database DatabaseProperties
        {
            get { return (Database)m_DatabaseProperties.Clone(); }
            set
            {
                // The field is updated before the controller call, so if SetDBProperties throws,
                // the node already reports the new value.
                m_DatabaseProperties = value;
                m_FStruct.Controller.SetDBProperties(value);
            }
        }

        /// <summary>
        /// Read-only; returns a Clone of the settings passed in at construction.
        /// </summary>
        public DBPropertiesDO AdditionalDBProperties
        {
            get { return (DBPropertiesDO)m_AdditionalDBProperties.Clone(); }
        }

        public OrganizationsNode Organizations          // коллекция организаций в данном ЦЭ
        {
            // Asks the controller for organizations only on the first read and builds the node
            // with this database as parent; later reads return the same node without asking the
            // controller again.
            get
            {
                if (m_Organizations == null)
                {
                    OrganizationDO[] orgDOs = m_FStruct.Controller.GetOrganisations();

                    OrganizationsNode.NodeFactoryArgs args = new OrganizationsNode.NodeFactoryArgs();
                    args.OrgDOs = orgDOs;
                    args.ParentNode = this;
                    m_Organizations = OrganizationsNode.NodeFactory(m_FStruct, args);
                }
                return m_Organizations;
            }

        }

        public RecomendationsNode Recomendations        // коллекция рекомендаций, определенных в данном ЦЭ
        {
            // Same lazy pattern as Organizations: recommendations are fetched once, wrapped with
            // this node as parent, and cached.
            get
            {
                if (m_Recomendations == null)
                {
                    RecomendationDO[] recomDOs = m_FStruct.Controller.GetRecomendations();

                    RecomendationsNode.NodeFactoryArgs args = new RecomendationsNode.NodeFactoryArgs();
                    args.RecomDOs = recomDOs;
                    args.ParentNode = this;
                    m_Recomendations = RecomendationsNode.NodeFactory(m_FStruct, args);
                }
                return m_Recomendations;
            }
        }
    }
}
