namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// ImportFiles interface definition.
	/// </summary>
	public interface IImportFiles
	{
		#region Methods

		/// <summary>
		/// Imports the files.
		/// </summary>
		/// <param name="filesCount">The files count.</param>
		/// <param name="importInspections">if set to <c>true</c> import inspections.</param>
		/// <param name="importFastTrends">if set to <c>true</c> import fast trends.</param>
		/// <param name="importDiagReports">if set to <c>true</c> [import diag reports].</param>
		void ImportFiles(int filesCount, bool importInspections, bool importFastTrends, bool importDiagReports);

		#endregion	// Methods
	}
}
