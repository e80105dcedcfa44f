namespace Zenledor.ASTDMessages
{
	/// <summary>
	/// State of the operation a progress form shows. Setting CanClose closes the form.
	/// </summary>
	public enum OperationStateInProgressForm
	{
		/// <summary>The operation runs; the form takes this state each time it is shown.</summary>
		InProgress,
		/// <summary>The operation is over and the form closes.</summary>
		CanClose
	}
}
