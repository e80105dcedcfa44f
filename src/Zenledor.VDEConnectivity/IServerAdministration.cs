using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Интерфейс авторизационной подсистемы
    /// </summary>
    public interface IServerAdministration
    {
        /// <summary>
        /// Lists the groups whose GUIDs AddUser takes.
        /// </summary>
        List<GroupInfoDO> GetGroupsList();

        List<UserInfoDO> GetUsersList();
        /// <summary>
        /// isNoLocalPassword is passed with the password in each add and change call.
        /// </summary>
        UserInfoDO AddUser(String Name, String Password, Guid groupGuid, bool isNoLocalPassword);
        void DeleteUser(UserInfoDO userInfoDO);
        UserInfoDO ChangeUser(UserInfoDO userInfoDO, String NewPassword, bool isNoLocalPassword);
        UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, String NewPassword, bool isNoLocalPassword);

        /// <summary>
        /// Sets the prg user.
        /// </summary>
        /// <returns>The success state.</returns>
        bool SetPrgUser();
        /// <summary>
        /// Returns the name parts (user, pass) of prg user.
        /// </summary>
        /// <returns>The name parts.</returns>
        string[] GetPrgUser();
    }
}
