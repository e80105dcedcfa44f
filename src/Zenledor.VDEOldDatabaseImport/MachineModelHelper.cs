using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Saves the new rows of a MachineModel data set into the new database.
	/// </summary>
	internal class MachineModelHelper : DataSetSaver
	{
		public MachineModelHelper(SqlConnection dbConn) : base(dbConn)
		{
		}

		/// <summary>
		/// Inserts the Added rows of dsMachineModels on the helper's connection, within transaction when
		/// one is given, reporting progress across percentInterval.
		/// </summary>
		public void SaveMachineModels(MachineModel dsMachineModels, SqlTransaction transaction, ProgressInterval percentInterval)
		{
			SaveAddedRows(dsMachineModels, transaction, percentInterval);
		}
	}
}
