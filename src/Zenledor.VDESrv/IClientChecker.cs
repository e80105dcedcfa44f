/*
 * Declares the server's user and access checks. Through it, users and administrators are added,
 * changed and deleted, and users and groups are listed. Names and credentials are validated into a
 * ClientHandler, and a handler's rights are checked or described. It also supplies the SQL Server
 * login. CheckUser has two overloads: one takes a name and a password, the other a string array,
 * and both are told whether the connection is local.
 */
using Zenledor.VDEConnectivity;
using System.Collections.Generic;

namespace Zenledor.VDESrv
{
    internal interface IClientChecker
    {
        UserInfoDO AddUser(string name, string password, System.Guid groupGuid, bool noRequirePasswordAtLocalConnect);
        UserInfoDO ChangeUser(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect);
        UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect);
        void DeleteUser(UserInfoDO userInfoDO);

        bool SetPrgUser();
        string[] GetPrgUser();

        bool CheckUserName(string RijndaelName);
        bool CheckAdministratorName(string RijndaelName);

        ClientHandler CheckUser(string Name, string Password, bool IsLocalConnect);
        ClientHandler CheckUser(string[] crStrings, bool IsLocalConnect);
        void GetSQLServerAccessParameters(out string Name, out string Password);

        List<GroupInfoDO> GetGroupsList();
        List<UserInfoDO> GetUsersList();

        string GetGroupName(string UserName);

        bool CheckUserRights(ClientHandler Handler, ReqRights? right);
        string GetUserRights(ClientHandler Handler);

        ClientHandler SetInternalConnect();
    }
}
