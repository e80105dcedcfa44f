using System;
using System.Windows.Forms;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    #region StructNode

    public partial class StructNode : IDisposable
    {
        #region Проиндентифицировать

        /// <summary>
        /// Structure this node belongs to; its dispatcher and controller are used for loading and
        /// for event subscription.
        /// </summary>
        protected FactoryStruct m_FStruct;

        /// <summary>
        /// Loads the data of the structure's data node only when the current dispatcher does not
        /// already hold it in memory. Throws if no dispatcher is set.
        /// </summary>
        protected void LoadData()
        {
            if (m_FStruct.CurrentNodeDispatcher.IsInMemory)
                return;

            m_FStruct.Controller.DDispatcher.LoadData(m_FStruct.DataNodeID);
        }
        protected void ConnectToDataDispatcher()
        {
            // Nodes created without a dispatcher simply get no load/unload notifications.
            if (m_FStruct.CurrentNodeDispatcher == null) return;

            m_FStruct.CurrentNodeDispatcher.DataLoaded += new NodeDispatcher.DataLoadedEventHandler(NodeDataLoaded);
            m_FStruct.CurrentNodeDispatcher.DataUnloaded += new NodeDispatcher.DataUnloadedEventHandler(NodeDataUnloaded);
        }

        protected void DisconnectFromDataDispatcher()
        {
            if (m_FStruct.CurrentNodeDispatcher == null) return;

            // Removing a new delegate instance works because delegate equality compares target and
            // method, so this undoes the subscription made in ConnectToDataDispatcher.
            m_FStruct.CurrentNodeDispatcher.DataLoaded -= new NodeDispatcher.DataLoadedEventHandler(NodeDataLoaded);
            m_FStruct.CurrentNodeDispatcher.DataUnloaded -= new NodeDispatcher.DataUnloadedEventHandler(NodeDataUnloaded);
        }

        #endregion

        /// <summary>
        /// Generated once per instance, so two nodes over the same data object still have distinct
        /// local identifiers.
        /// </summary>
        protected readonly Guid m_LocalGuid = Guid.NewGuid();

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// 
        internal StructNode(FactoryStruct fstruct)
        {
            m_FStruct = fstruct;
            // Subscribes during base construction, before derived constructors run, so a load
            // event raised at that point reaches overrides on a partly built node.
            ConnectToDataDispatcher();
        }
        /// <summary>
        /// Локальный идентификатор узла.
        /// </summary>
        /// 
        public Guid LocalGuid
        {
            get { return m_LocalGuid; }
        }
        /// <summary>
        /// Привязанная к данному узлу структура объектов.
        /// </summary>
        /// 
        public FactoryStruct FStruct
        {
            get { return m_FStruct; }
        }
        /// <summary>
        /// Иконка узла.
        /// </summary>
        /// 
        public virtual object NodeIcon { get { return null; } }
        /// <summary>
        /// Имя иконки для отображения в дереве.
        /// </summary>
        /// 
        public virtual string IconName { get { return ""; } }
        /// <summary>
        /// Проверка возможности удаления данного узла.
        /// </summary>
        /// <param name="reason">причина невозможности удаления.</param>
        /// 
        public virtual bool IsCanDelete(out string reason)
        {
            reason = "";
            return true;
        }
        /// <summary>
        /// Признак изменения содержимого узла.
        /// </summary>
        /// 
        public virtual bool IsChanged { get { return false; } }
        /// <summary>
        /// Отображение имени узла с учетом настроек отображения имен в дереве.
        /// </summary>
        /// 
        public virtual string GetNodeName(NamesPointsShowModes smName)
        {
            return NodeName;
        }
        /// <summary>
        /// Идентификатор узла: the identifier of the data object behind the node; a node without
        /// one (a grouping node) has Guid.Empty.
        /// </summary>
        /// 
        public virtual Guid Identifier { get { return Guid.Empty; } }
        /// <summary>
        /// Родительский узел; null for a root node.
        /// </summary>
        /// 
        public virtual StructNode ParentNode { get { return null; } }
        /// <summary>
        /// Имя узла.
        /// </summary>
        /// 
        public virtual string NodeName { get { return ""; } }
        /// <summary>
        /// Путь к узлу: the parent's path and this node's name joined by a backslash, or the name
        /// alone for a root node.
        /// </summary>
        /// 
        public virtual string FullPath
        {
            get
            {
                StructNode parent = ParentNode;
                return (parent == null) ? NodeName : String.Format("{0}\\{1}", parent.FullPath, NodeName);
            }
        }
        /// <summary>
        /// Перезагрузка узла данных: takes the reloaded data object; the base node holds none.
        /// </summary>
        /// 
        internal virtual void Reinitialize(Guid parentDOIdentifier, object dataObject)
        {
        }

        #region NodeDispatcher

        /// <summary>
        /// Обработчик события загрузки данных.
        /// </summary>
        /// 
        internal virtual void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Обработчик события выгрузки данных.
        /// </summary>
        /// 
        internal virtual void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
            return;
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            // Unsubscribes so the dispatcher no longer keeps this node alive or calls it after
            // disposal.
            DisconnectFromDataDispatcher();
        }

        #endregion
    }

    #endregion
}
