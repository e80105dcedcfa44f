using System;
using System.Collections.Generic;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// The server's IClientChecker. The store of the users, the groups and their passwords is held
    /// by no part of this build, so every user and password is refused: no user logs on, and no
    /// account is added or changed. The server's own SQL login is the one CommonConstants names
    /// (the login the setup tool creates). Rights are granted only to handlers this checker issued, from the rights
    /// recorded for them; the internal (scheduler) connection is issued with no rights.
    /// </summary>
    internal class ClientChecker : IClientChecker
    {
        private const string NoStoreMessage = "The store of the server's users and logins is not available.";

        private readonly object m_Locker = new object();
        private readonly Dictionary<int, string> m_IssuedRights = new Dictionary<int, string>();

        public UserInfoDO AddUser(string name, string password, Guid groupGuid, bool noRequirePasswordAtLocalConnect)
        {
            throw new InvalidOperationException(NoStoreMessage);
        }

        public UserInfoDO ChangeUser(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect)
        {
            throw new InvalidOperationException(NoStoreMessage);
        }

        public UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect)
        {
            throw new InvalidOperationException(NoStoreMessage);
        }

        public void DeleteUser(UserInfoDO userInfoDO)
        {
            throw new InvalidOperationException(NoStoreMessage);
        }

        /// <summary>
        /// The client reads false as "the SQL login could not be set".
        /// </summary>
        public bool SetPrgUser()
        {
            return false;
        }

        /// <summary>
        /// The client reads null as "the SQL login could not be read".
        /// </summary>
        public string[] GetPrgUser()
        {
            return null;
        }

        public bool CheckUserName(string RijndaelName)
        {
            return false;
        }

        public bool CheckAdministratorName(string RijndaelName)
        {
            return false;
        }

        /// <summary>
        /// Null means the user does not pass authentication.
        /// </summary>
        public ClientHandler CheckUser(string Name, string Password, bool IsLocalConnect)
        {
            return null;
        }

        public ClientHandler CheckUser(string[] crStrings, bool IsLocalConnect)
        {
            return null;
        }

        public void GetSQLServerAccessParameters(out string Name, out string Password)
        {
            Name = CommonConstants.DBUser;
            Password = CommonConstants.DefAcc;
        }

        public List<GroupInfoDO> GetGroupsList()
        {
            return new List<GroupInfoDO>();
        }

        public List<UserInfoDO> GetUsersList()
        {
            return new List<UserInfoDO>();
        }

        public string GetGroupName(string UserName)
        {
            return string.Empty;
        }

        /// <summary>
        /// A handler this checker did not issue has no rights. A null right asks only that the
        /// handler was issued here.
        /// </summary>
        public bool CheckUserRights(ClientHandler Handler, ReqRights? right)
        {
            if (Handler == null)
                return false;

            string rights;
            lock (m_Locker)
            {
                if (!m_IssuedRights.TryGetValue(Handler.ClientId, out rights))
                    return false;
            }

            if (right == null)
                return true;

            return rights.IndexOf(right.Value.ToString(), StringComparison.Ordinal) >= 0;
        }

        public string GetUserRights(ClientHandler Handler)
        {
            if (Handler == null)
                return string.Empty;

            string rights;
            lock (m_Locker)
            {
                if (!m_IssuedRights.TryGetValue(Handler.ClientId, out rights))
                    return string.Empty;
            }
            return rights;
        }

        public ClientHandler SetInternalConnect()
        {
            ClientHandler handler = new ClientHandler();
            lock (m_Locker)
            {
                m_IssuedRights[handler.ClientId] = string.Empty;
            }
            return handler;
        }
    }
}
