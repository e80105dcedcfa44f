/*
 * Authenticates users against an in-memory account list that is mirrored to an XML file. Each
 * logon hands out a ClientHandler whose rights string comes from the user's fixed group. Every
 * public member other than the constructors that reads or changes the accounts or the issued
 * rights takes m_Locker, and each account change rewrites the whole file through Save. Later
 * rights checks look up a handler's ClientId in m_IssuedRights, so only handlers made by Issue,
 * through CheckUser or SetInternalConnect, carry any rights. The SQL side creates or updates one
 * login in master and keeps its generated password in the same file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// The server's IClientChecker. The users are server-wide: they log on before any database is
    /// opened, so they are kept in one file of the server (Users.xml in the installer's data folder,
    /// else beside the service), read at start and written on each change. A new store holds the
    /// Admin user, with the password the client's silent local logon passes. Passwords are kept as
    /// salted hashes. The groups are fixed; the one whose rights hold "A" is the administrators'.
    /// The server's own SQL login is the one CommonConstants names (the login the setup tool
    /// creates); the login for third-party SQL clients is created by SetPrgUser and kept here.
    /// </summary>
    internal class ClientChecker : IClientChecker
    {
        /// <summary>
        /// One stored user. Info is the object kept in the list and is never handed out: callers
        /// get copies made by Copy, so they cannot rename a user or move it to another group behind
        /// the store. Salt and Hash are Base64 strings, written to the file as they are.
        /// </summary>
        private class Account
        {
            public UserInfoDO Info;
            public string Salt;
            public string Hash;
        }

        /// <summary>
        /// The groups are never written to the file. Accounts refer to them only by GroupID, so
        /// changing an ID here leaves existing users without a group, and so with empty rights.
        /// </summary>
        private static readonly GroupInfoDO[] s_Groups =
        {
            NewGroup(new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F11"), "Administrators", "AMESRW"),
            NewGroup(new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F12"), "Managers", "MESRW"),
            NewGroup(new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F13"), "Operators", "ESRW"),
            NewGroup(new Guid("6F1A2C3E-0B5D-4E27-9C41-2A7B8D9E0F14"), "Observers", "SR"),
        };

        private const string AdminName = "Admin";
        /// <summary>The password of the client's silent local logon (DBController).</summary>
        private const string AdminSeedPassword = "<local-admin-password>";
        /// <summary>The scheduler opens a database, connects real time and reads inspections.</summary>
        private const string InternalRights = "SRW";
        private const string PrgUserName = "VDESQLClient";

        /// <summary>
        /// CREATE LOGIN and ALTER LOGIN take no parameters, so the statement is built as text.
        /// QUOTENAME brackets the name and turns the password into a quoted literal. The batch
        /// creates the login on the first call and only resets its password after that.
        /// </summary>
        private const string SetPrgLoginSql = @"DECLARE @sql nvarchar(max)
IF NOT EXISTS(SELECT * FROM master.sys.syslogins WHERE loginname = @name)
    SET @sql = N'CREATE LOGIN ' + QUOTENAME(@name) + N' WITH PASSWORD = ' + QUOTENAME(@password, '''')
ELSE
    SET @sql = N'ALTER LOGIN ' + QUOTENAME(@name) + N' WITH PASSWORD = ' + QUOTENAME(@password, '''')
EXEC (@sql)";

        private readonly object m_Locker = new object();
        /// <summary>
        /// The rights string of each handler made by Issue, keyed by ClientId; entries are only
        /// added.
        /// </summary>
        private readonly Dictionary<int, string> m_IssuedRights = new Dictionary<int, string>();
        private readonly List<Account> m_Accounts = new List<Account>();
        private readonly string m_StorePath;
        /// <summary>
        /// Null until SetPrgUser succeeds or Load finds a PrgPassword attribute; Save writes the
        /// attribute only when this is not null.
        /// </summary>
        private string m_PrgPassword;

        /// <summary>
        /// An empty DBCatalog falls back to the service's base directory, which then holds
        /// Users.xml.
        /// </summary>
        public ClientChecker()
            : this(Path.Combine(CommonConstants.DBCatalog != "" ? CommonConstants.DBCatalog : AppDomain.CurrentDomain.BaseDirectory, "Users.xml"))
        {
        }

        internal ClientChecker(string storePath)
        {
            m_StorePath = storePath;
            if (File.Exists(storePath))
            {
                Load();
            }
            else
            {
                // A missing file means a first start. The store is seeded with Admin in the first
                // group, the only one whose rights hold A, and is written at once so the file
                // exists on the next start.
                m_Accounts.Add(NewAccount(AdminName, AdminSeedPassword, s_Groups[0].GroupID, false));
                // GetFullPath is needed because GetDirectoryName of a bare file name is empty and
                // CreateDirectory rejects an empty path; the folder must exist before
                // XmlDocument.Save writes into it.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storePath)));
                Save();
            }
        }

        private static GroupInfoDO NewGroup(Guid id, string name, string rights)
        {
            GroupInfoDO group = new GroupInfoDO();
            group.GroupID = id;
            group.GroupName = name;
            group.GroupRights = rights;
            return group;
        }

        #region The store

        private static Account NewAccount(string name, string password, Guid groupGuid, bool noRequirePasswordAtLocalConnect)
        {
            Account account = new Account();
            account.Info = NewUser(Guid.NewGuid(), groupGuid, name, noRequirePasswordAtLocalConnect);
            SetPassword(account, password);
            return account;
        }

        private static void SetPassword(Account account, string password)
        {
            // A fresh 16-byte random salt is made on every password set, so two users with the
            // same password get different hashes, and a changed password never reuses the old
            // salt.
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            account.Salt = Convert.ToBase64String(salt);
            account.Hash = HashOf(password, salt);
        }

        private static string HashOf(string password, byte[] salt)
        {
            // PBKDF2 with 1000 iterations and a 20-byte output; a null password hashes like an
            // empty one. Stored hashes are compared as they are, so changing the iteration count
            // or the length makes every stored password fail in CheckUser.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password ?? string.Empty, salt, 1000))
            {
                return Convert.ToBase64String(kdf.GetBytes(20));
            }
        }

        private Account FindByName(string name)
        {
            // Names match ignoring case: AddUser refuses admin once Admin exists, and CheckUser
            // accepts any casing of a name. The first match wins.
            return m_Accounts.Find(a => string.Equals(a.Info.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private Account FindById(Guid userId)
        {
            return m_Accounts.Find(a => a.Info.UserID == userId);
        }

        private static GroupInfoDO GroupOf(Account account)
        {
            // Null when the account is null or its GroupID matches none of the fixed groups;
            // callers turn that into empty rights, an empty group name or false.
            return Array.Find(s_Groups, g => account != null && g.GroupID == account.Info.GroupID);
        }

        private static UserInfoDO NewUser(Guid id, Guid groupId, string name, bool isNotLocalPassword)
        {
            UserInfoDO info = new UserInfoDO();
            info.UserID = id;
            info.GroupID = groupId;
            info.Name = name;
            info.IsNotLocalPassword = isNotLocalPassword;
            return info;
        }

        private static UserInfoDO Copy(UserInfoDO info)
        {
            return NewUser(info.UserID, info.GroupID, info.Name, info.IsNotLocalPassword);
        }

        private void Load()
        {
            XmlDocument doc = new XmlDocument();
            // User elements are read in document order. A User without a parsable ID, GroupID or
            // IsNotLocalPassword attribute makes Guid or XmlConvert throw FormatException, and the
            // constructor fails with it.
            doc.Load(m_StorePath);
            XmlElement root = doc.DocumentElement;
            if (root.HasAttribute("PrgPassword"))
                m_PrgPassword = root.GetAttribute("PrgPassword");
            foreach (XmlElement user in root.GetElementsByTagName("User"))
            {
                Account account = new Account();
                account.Info = NewUser(new Guid(user.GetAttribute("ID")), new Guid(user.GetAttribute("GroupID")),
                    user.GetAttribute("Name"), XmlConvert.ToBoolean(user.GetAttribute("IsNotLocalPassword")));
                account.Salt = user.GetAttribute("Salt");
                account.Hash = user.GetAttribute("Hash");
                m_Accounts.Add(account);
            }
        }

        private void Save()
        {
            // The whole document is rebuilt from memory and overwrites the file each time, so the
            // file matches the list as it stood after the latest change.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Users");
            doc.AppendChild(root);
            if (m_PrgPassword != null)
                root.SetAttribute("PrgPassword", m_PrgPassword);
            foreach (Account account in m_Accounts)
            {
                XmlElement user = doc.CreateElement("User");
                user.SetAttribute("ID", account.Info.UserID.ToString());
                user.SetAttribute("GroupID", account.Info.GroupID.ToString());
                user.SetAttribute("Name", account.Info.Name);
                user.SetAttribute("IsNotLocalPassword", XmlConvert.ToString(account.Info.IsNotLocalPassword));
                user.SetAttribute("Salt", account.Salt);
                user.SetAttribute("Hash", account.Hash);
                root.AppendChild(user);
            }
            doc.Save(m_StorePath);
        }

        #endregion

        /// <summary>
        /// Null when a user of that name exists.
        /// </summary>
        public UserInfoDO AddUser(string name, string password, Guid groupGuid, bool noRequirePasswordAtLocalConnect)
        {
            lock (m_Locker)
            {
                // A duplicate name, in any casing, returns null before anything is hashed or
                // saved.
                if (FindByName(name) != null)
                    return null;
                Account account = NewAccount(name, password, groupGuid, noRequirePasswordAtLocalConnect);
                m_Accounts.Add(account);
                Save();
                return Copy(account.Info);
            }
        }

        public UserInfoDO ChangeUser(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect)
        {
            lock (m_Locker)
            {
                Account account = FindById(userInfoDO.UserID);
                if (account == null)
                    return null;
                // A new salt and hash are made even when the password is unchanged. The stored
                // name and group stay as they are, whatever userInfoDO holds.
                SetPassword(account, NewPassword);
                account.Info.IsNotLocalPassword = noRequirePasswordAtLocalConnect;
                Save();
                return Copy(account.Info);
            }
        }

        /// <summary>
        /// Changes the name too; a name another user holds throws VDESLoginIsInUse.
        /// </summary>
        public UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, string NewPassword, bool noRequirePasswordAtLocalConnect)
        {
            lock (m_Locker)
            {
                // The name is checked first, so a rename onto another user's name throws before
                // the account is touched. A user keeping its own name, or changing only its
                // casing, passes.
                Account holder = FindByName(userInfoDO.Name);
                if (holder != null && holder.Info.UserID != userInfoDO.UserID)
                    throw new VDESLoginIsInUse(userInfoDO.Name, "", "ChangeAdmin", "ChangeAdmin", ReportType.Warning, DetailType.Simple);
                Account account = FindById(userInfoDO.UserID);
                if (account == null)
                    return null;
                account.Info.Name = userInfoDO.Name;
                SetPassword(account, NewPassword);
                account.Info.IsNotLocalPassword = noRequirePasswordAtLocalConnect;
                Save();
                return Copy(account.Info);
            }
        }

        public void DeleteUser(UserInfoDO userInfoDO)
        {
            lock (m_Locker)
            {
                // Users are matched by UserID only. The file is rewritten only when a user was
                // removed; an unknown ID changes nothing.
                if (m_Accounts.RemoveAll(a => a.Info.UserID == userInfoDO.UserID) > 0)
                    Save();
            }
        }

        /// <summary>
        /// Creates the third-party SQL login, or gives it a new password, and keeps the password.
        /// False (the failure reported to the event log) when SQL Server refuses it.
        /// </summary>
        public bool SetPrgUser()
        {
            // 18 random bytes give a 24-character Base64 password with no padding; it reaches the
            // batch as a parameter.
            byte[] random = new byte[18];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(random);
            }
            string password = Convert.ToBase64String(random);
            // The SQL call runs outside m_Locker. Only a successful call replaces the stored
            // password, so after a failure the previous password stays in memory and in the file.
            try
            {
                using (SqlConnection connection = SQLConnector.SQLConnect("master"))
                using (SqlCommand cmd = new SqlCommand(SetPrgLoginSql, connection))
                {
                    cmd.Parameters.AddWithValue("@name", PrgUserName);
                    cmd.Parameters.AddWithValue("@password", password);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                VDException.Report(new VDException(ex));
                return false;
            }
            lock (m_Locker)
            {
                m_PrgPassword = password;
                Save();
            }
            return true;
        }

        /// <summary>
        /// [user, password] of the third-party SQL login, set first if it never was; null when it
        /// cannot be set.
        /// </summary>
        public string[] GetPrgUser()
        {
            // Only a call made while no password is kept goes to SQL Server; after one success the
            // kept password is returned directly.
            if (m_PrgPassword == null && !SetPrgUser())
                return null;
            return new string[] { PrgUserName, m_PrgPassword };
        }

        public bool CheckUserName(string RijndaelName)
        {
            lock (m_Locker)
            {
                // The name arrives encrypted with CryptoData. Unlike the array overload of
                // CheckUser, this method does not catch a decryption error, so the error reaches
                // the caller.
                return FindByName(CryptoData.DecryptData(RijndaelName)) != null;
            }
        }

        public bool CheckAdministratorName(string RijndaelName)
        {
            lock (m_Locker)
            {
                GroupInfoDO group = GroupOf(FindByName(CryptoData.DecryptData(RijndaelName)));
                // A user counts as an administrator when its group's rights hold A. Among the
                // fixed groups only Administrators (AMESRW) qualifies; an unknown user or group
                // gives false.
                return group != null && group.GroupRights.Contains("A");
            }
        }

        /// <summary>
        /// Null means the user does not pass authentication: an unknown name, or a wrong password
        /// where one is required (a local connection of a user whose IsNotLocalPassword is set
        /// needs none).
        /// </summary>
        public ClientHandler CheckUser(string Name, string Password, bool IsLocalConnect)
        {
            lock (m_Locker)
            {
                Account account = FindByName(Name);
                if (account == null)
                    return null;
                // The hash check is skipped only for a local connection of a user with
                // IsNotLocalPassword set. Otherwise the given password is hashed with the stored
                // salt and compared with the stored hash as Base64 text.
                if (!(IsLocalConnect && account.Info.IsNotLocalPassword)
                    && HashOf(Password, Convert.FromBase64String(account.Salt)) != account.Hash)
                    return null;
                GroupInfoDO group = GroupOf(account);
                // A user whose group is not among the fixed groups still logs on, but with an
                // empty rights string, so every CheckUserRights call that asks for a right fails.
                ClientHandler handler = Issue(group != null ? group.GroupRights : string.Empty);
                handler.ClientName = account.Info.Name;
                return handler;
            }
        }

        /// <summary>
        /// The name and the password, each encrypted with CryptoData.
        /// </summary>
        public ClientHandler CheckUser(string[] crStrings, bool IsLocalConnect)
        {
            string name, password;
            try
            {
                name = CryptoData.DecryptData(crStrings[0]);
                password = CryptoData.DecryptData(crStrings[1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return null;
            }
            return CheckUser(name, password, IsLocalConnect);
        }

        public void GetSQLServerAccessParameters(out string Name, out string Password)
        {
            // The server's own SQL login comes from CommonConstants, not from the user store.
            Name = CommonConstants.DBUser;
            Password = CommonConstants.DefAcc;
        }

        public List<GroupInfoDO> GetGroupsList()
        {
            // Returns copies, so a caller that changes a returned GroupInfoDO cannot change
            // s_Groups.
            return new List<GroupInfoDO>(Array.ConvertAll(s_Groups, g => NewGroup(g.GroupID, g.GroupName, g.GroupRights)));
        }

        public List<UserInfoDO> GetUsersList()
        {
            lock (m_Locker)
            {
                return m_Accounts.ConvertAll(a => Copy(a.Info));
            }
        }

        /// <summary>
        /// Empty for an unknown user.
        /// </summary>
        public string GetGroupName(string UserName)
        {
            lock (m_Locker)
            {
                GroupInfoDO group = GroupOf(FindByName(UserName));
                return group != null ? group.GroupName : string.Empty;
            }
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
                // Only the lookup needs the lock; a rights string is not changed after Issue
                // stores it.
                if (!m_IssuedRights.TryGetValue(Handler.ClientId, out rights))
                    return false;
            }

            if (right == null)
                return true;

            // The name of the enum member is searched for in the rights string. ReqRights.S
            // against Operators (ESRW) finds index 1 and passes; ReqRights.E against Observers
            // (SR) gives -1 and fails.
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
            lock (m_Locker)
            {
                // An internal handler belongs to no account and gets the fixed SRW rights. It is
                // recorded like a user's handler, so CheckUserRights accepts it.
                return Issue(InternalRights);
            }
        }

        /// <summary>
        /// Called under m_Locker.
        /// </summary>
        private ClientHandler Issue(string rights)
        {
            // AcData gives the rights string to whoever holds the handler, while m_IssuedRights
            // keeps the copy that CheckUserRights and GetUserRights read.
            ClientHandler handler = new ClientHandler();
            handler.AcData = rights;
            m_IssuedRights[handler.ClientId] = rights;
            return handler;
        }
    }
}
