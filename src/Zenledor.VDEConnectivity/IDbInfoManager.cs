using System;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Definition of methods for connections to the Server (for DBManager)
	/// </summary>
	public interface IDbInfoManager
	{
		#region Configuration 


		/// <summary>
		/// Получает данные реф. таблицы.
		/// </summary>
		/// <returns></returns>
		RefTable GetRefTable();

        /// <summary>
        /// Gets the state of the event log.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="timeFrom">The time from.</param>
        /// <returns></returns>
        bool GetEventLogState(out MessageType messageType, DateTime timeFrom);

		/// <summary>
		/// ”дал¤ет историю изменений событий из кэша RT-данных
		/// </summary>
		void DisposeRtCache();

		void SetDatabaseSettings(DbSettingsDO mDO);
		DbSettingsDO GetDatabaseSettings();
		DBPropertiesDO GetDBProperties();
		
		/// <summary>
		/// Decrease version of DB sql procedures and functions, if some different lower version has been found
		/// </summary>
		/// <param name="lowerVersion">actual version of DB</param>
		void DecreaseDBVersion(int lowerVersion);
        #endregion
	}
}
