using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Saves the new rows of an ElementModel data set into the new database.
	/// </summary>
	internal class ElementModelHelper : DataSetSaver
	{
		public ElementModelHelper(SqlConnection dbConn) : base(dbConn)
		{
		}

		/// <summary>
		/// Inserts the Added rows of dsElementModels on the helper's connection, within transaction when
		/// one is given, reporting progress across percentInterval.
		/// </summary>
		public void SaveElementModels(ElementModel dsElementModels, SqlTransaction transaction, ProgressInterval percentInterval)
		{
			SaveAddedRows(dsElementModels, transaction, percentInterval);
		}
	}
}
