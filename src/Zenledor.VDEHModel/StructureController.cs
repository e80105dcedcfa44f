/*
 * Holds the settings that node factories receive, including the dispatcher the nodes read their
 * data through. Also defines a controller that forwards configuration begin and end calls to the
 * connection controller and stays subscribed to its connect and disconnect events until disposed.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class FactoryStruct
    {
        public VDEStructureConfigController Controller;
        public ClientMode CMode = ClientMode.UnknownMode;
        public CurrentStructure CurStructure = CurrentStructure.UnknownStructure;
        /// <summary>
        /// Nodes test this dispatcher's type to choose between element-model and machine-points
        /// lookups.
        /// </summary>
        internal NodeDispatcher CurrentNodeDispatcher;
        public Guid DataNodeID = Guid.Empty;
    }

    public class StructureModeController : IDisposable
    {
        private readonly VDEConnectionController m_ConnController;

        public StructureModeController(VDEConnectionController ccontroller)
        {
            m_ConnController = ccontroller;
            ccontroller.Connected += new ConnectionController.ConnectedEventHandler(ServerConnected);
            ccontroller.Disconnected += new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
        }

        public void BeginConfig()
        {
            m_ConnController.BeginConfig();
        }

        public void EndConfig()
        {
            m_ConnController.EndConfig();
        }

        public void ServerDisconnected(object sender, EventArgs e)
        {
        }

        public void ServerConnected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removing through new delegate instances works because delegates compare equal when
        /// target and method match. Without this call the connection controller keeps a reference
        /// to this object.
        /// </summary>
        public void Dispose()
        {
            m_ConnController.Disconnected -= new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
            m_ConnController.Connected -= new ConnectionController.ConnectedEventHandler(ServerConnected);
        }
    }
}
