using System;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Represents a progress controller base class.
	/// </summary>
	public class BaseProgressController
	{
		#region Protected:
		/// <summary>
		/// Begins a new operation.
		/// </summary>
		/// <param name="OperationName">The operation name.</param>
		protected virtual void BeginProgress(String OperationName)
		{
		}

		/// <summary>
		/// Displays an operation in progress.
		/// </summary>
		/// <param name="operationName">the operation name</param>
		/// <param name="currActivity">current activity name</param>
		/// <param name="progressLevel">the progress percentage</param>
		protected virtual void DisplayProgress(
			String operationName, String currActivity, int progressLevel)
		{
		}

		/// <summary>
		/// Ends the operation.
		/// </summary>
		protected virtual void EndProgress()
		{
		}
		#endregion
	}
}
