/*
 * Starts a test operation on the server and hands back a generic AsyncOperationController, bound
 * to the connection controller, for tracking it. Like the event log controller, it follows the
 * controller's Connected and Disconnected events, which replace or clear the remote test
 * interface.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEAppControllers
{
    public class  TestOperation
    {
        private ITestOperation m_TestOperation;
        private VDEConnectionController m_MainController;

        public TestOperation(VDEConnectionController ccontroller)
        {
            m_TestOperation = (ITestOperation) ccontroller.RemoteType;
            m_MainController = ccontroller;

            ccontroller.Disconnected += new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
            ccontroller.Connected +=    new ConnectionController.ConnectedEventHandler(ServerConnected);
        }


        public AsyncOperationController StartTestOperation()
        {
            // The remote operation is started before the tracking controller is created and is not
            // wrapped in a try block, so a failure here propagates and no controller is returned.
            m_TestOperation.BeginOperation();
            System.Globalization.CultureInfo appCult = CommonLocaleInfo.GetVdeInstalledCulture();
            AsyncOperationController stIter = 
                    new AsyncOperationController(m_MainController);

            return stIter;
        }

        public void ServerDisconnected(Object sender, EventArgs e)
        {
            // The main controller reference is cleared too; ServerConnected restores it.
            m_TestOperation = null;
            m_MainController = null;
        }

        public void ServerConnected(Object sender, EventArgs e)
        {
            VDEConnectionController conn = ((VDEConnectionController)sender);
            m_TestOperation = (ITestOperation) conn.RemoteType;
            m_MainController = conn;
        }
    }
}
