/*
 * Declares one server-side class that implements the connection, user administration,
 * operation-object and server administration interfaces of the VDE server. It derives from
 * ContextBoundObject, so instances are bound to a context and calls from outside that context go
 * through a proxy. Every member is virtual, so a subclass can replace any single operation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenledor.VDEConnectivity
{
  #region MainServerType

  [Zenledor.VDEFacade.VdeCryptingProxyAttribute]
  public class MainServerType:ContextBoundObject,
    IVDEServerManager, Zenledor.VDEFacade.IServerManager, IVDEServerOperationObjectFabric, IServerAdministration
  {
    /// <summary>
    /// Both values are const, so they are copied into calling assemblies at compile time, and a
    /// change needs those callers rebuilt.
    /// </summary>
    public const int ServerPort=4000; 
    public const string ServerURI = "VDEServerURI";

    #region IVDEServerManager Members

    /// <summary>
    /// Differs from the next overload only by the extra compatibleVersion argument.
    /// </summary>
    public virtual List<string> ConnectToServer(string Name, string Password, int compatibleVersion, CultureInfo clientCulture)
    {
      throw new NotImplementedException();
    }

    public virtual List<string> ConnectToServer(string Name, string Password, CultureInfo clientCulture)
    {
      throw new NotImplementedException();
    }

    public virtual bool[] CheckImplementationInterfaces(string[] interfacesList)
    {
      throw new NotImplementedException();
    }

    public virtual List<string> ConnectToServerFromStrings(string[] CrStrings, CultureInfo clientCulture)
    {
      throw new NotImplementedException();
    }

    public virtual CultureInfo GetInstalledVDELanguage()
    {
      throw new NotImplementedException();
    }

    public virtual Version GetServerVersion()
    {
      throw new NotImplementedException();
    }

    public virtual CommonConnectivityType GetOperationObject()
    {
      throw new NotImplementedException();
    }

    public virtual List<GroupInfoDO> GetGroupsList()
    {
      throw new NotImplementedException();
    }

    public virtual List<UserInfoDO> GetUsersList()
    {
      throw new NotImplementedException();
    }

    public virtual UserInfoDO AddUser(string Name, string Password, Guid groupGuid, bool isNoLocalPassword)
    {
      throw new NotImplementedException();
    }

    public virtual void DeleteUser(UserInfoDO userInfoDO)
    {
      throw new NotImplementedException();
    }

    public virtual UserInfoDO ChangeUser(UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Has the same signature as ChangeUser; the two are told apart only by name.
    /// </summary>
    public virtual UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword)
    {
      throw new NotImplementedException();
    }

    public virtual bool SetPrgUser()
    {
      throw new NotImplementedException();
    }

    public virtual string[] GetPrgUser()
    {
      throw new NotImplementedException();
    }
    #endregion
  }
  #endregion
}
