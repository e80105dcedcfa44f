using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	//Class that defines the methods needed for working with the DB server
	/// <summary>
	/// Класс для работы с функциями и процедурами сервера БД
	/// </summary>
	public interface IDbSqlPropertiesManager
	{
		/// <summary>
		/// Checks the current db SQL properties.
		/// </summary>
		bool CheckCurrentDbSqlProperties();
		void RepairCurrentDbSqlProperties();
	}
}
