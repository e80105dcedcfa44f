using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Saves the new rows of an Organization data set into the new database.
	/// </summary>
	internal class OrganizationHelper : DataSetSaver
	{
		public OrganizationHelper(SqlConnection dbConn) : base(dbConn)
		{
		}

		/// <summary>
		/// Inserts the Added rows of dsOrganizations on the helper's connection, within transaction when
		/// one is given, reporting progress across percentInterval.
		/// </summary>
		public void SaveOrganizations(Organization dsOrganizations, SqlTransaction transaction, ProgressInterval percentInterval)
		{
			SaveAddedRows(dsOrganizations, transaction, percentInterval);
		}
	}
}
