namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// For test operations (TestServer functions)
	/// </summary>
	public interface ITestOperation
	{
		/// <summary>
		/// Starts the operation.
		/// </summary>
		void BeginOperation();
	}
}
