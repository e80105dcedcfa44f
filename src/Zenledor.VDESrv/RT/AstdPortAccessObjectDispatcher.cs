/*
 * Hands out remote VDScadaFacade objects as port access objects, one at a time.
 * CreatePortAccessObject builds a FacadeItem with the configured lease time, records it in
 * m_FacadeItemList and returns its facade. ReleasePortAccessObject finds the item that owns a
 * returned facade by reference, removes it and disposes it. Remoting and socket failures on
 * creation are wrapped in RTPortAccessException with a localized reason, while the same failures
 * on release are swallowed.
 */
using System;
using System.Runtime.Remoting;
using System.Net.Sockets;
using System.Collections.Generic;

namespace Zenledor.VDESrv.RT {

  class AstdPortAccessObjectDispatcher : PortAccessObjectDispatcher
  {

    /// <summary>
    /// Items currently handed out; CreatePortAccessObject refuses to add another while this list
    /// holds any.
    /// </summary>
    List<FacadeItem> m_FacadeItemList;
    /// <summary>
    /// Lease time given to every FacadeItem created here.
    /// </summary>
    UInt32 m_LeaseTime;
    public AstdPortAccessObjectDispatcher(List<DeviceTopologyItem> portIdentifierList, UInt32 leaseTime) : base(portIdentifierList)
    {
      m_FacadeItemList = new List<FacadeItem>();
      m_LeaseTime = leaseTime;
    }

    protected override object CreatePortAccessObject(DeviceTopologyItem portIdentifier)
    {
      VD_SCADA_Facade.VDScadaFacade objRef = null;
      try
      {
        // A facade is already out, so the request fails with a too-many-facades error instead of
        // opening a second connection; releasing the existing one first lets the next call
        // succeed.
        if (m_FacadeItemList.Count > 0)
        {
          string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_AstdPortOpeningError"), portIdentifier.PortIdentifier);
          string err = ResourceLoaderStr.GetString("RTMsg_TooManyFacades");
          string recommend = "";
          RTPortAccessException ex = new RTPortAccessException(null, reason, err, recommend);
          throw ex;
        }
        FacadeItem fi = new FacadeItem(portIdentifier.PortIdentifier, m_LeaseTime);
        m_FacadeItemList.Add(fi);
        objRef = fi.Facade;
      }
      catch (RemotingException remEx)
      {//Remoting Errors. We can't connect to remote machine
        string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_AstdPortOpeningError"), portIdentifier.PortIdentifier);
        string err = remEx.Message;
        string recommend = "";
        RTPortAccessException ex = new RTPortAccessException(remEx, reason, err, recommend);
        throw ex;
      }
      catch (SocketException sockEx)
      {
        string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_AstdPortOpeningError"), portIdentifier.PortIdentifier);
        string err = string.Format(ResourceLoaderStr.GetString("RTMsg_WinError"), sockEx.Message, sockEx.ErrorCode);
        // Only a refused connection (10061) gets the connect recommendation; any other socket
        // error code leaves the recommendation empty.
        string recommend = (sockEx.ErrorCode == 10061 /*WSAECONNREFUSED*/) ? ResourceLoaderStr.GetString("RTMsg_AstdConnectError_Recom") : "";
        RTPortAccessException ex = new RTPortAccessException(sockEx, reason, err, recommend);
        throw ex;
      }
      return objRef;
    }

    // Returns any port.
    protected override void ReleasePortAccessObject(object port)
    {
      VD_SCADA_Facade.VDScadaFacade objRef = port as VD_SCADA_Facade.VDScadaFacade;// null est possible retourne null
      Predicate<FacadeItem> match = delegate(FacadeItem fi) {
        return Object.ReferenceEquals(fi.Facade, objRef);
      };
      try
      {
        // Matches by reference identity, so only the exact object returned by
        // CreatePortAccessObject is found; an unknown port leaves the list untouched.
        FacadeItem fi = m_FacadeItemList.Find(match);
        if (fi != null)
        {
          // Removed before Dispose, so a remoting or socket error during disposal still leaves the
          // list empty for the next CreatePortAccessObject.
          m_FacadeItemList.Remove(fi);
          fi.Dispose();
        }
      }
      catch (RemotingException)
      {//Remoting Errors. We can't connect to remote machine
        return;
      }
      catch (SocketException)
      {//socket error. We can't reconnect to device
        return;
      }
    }

  }
}
