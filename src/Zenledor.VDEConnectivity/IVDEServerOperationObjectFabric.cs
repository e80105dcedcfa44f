namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Interface to get an XML operation object for execution on the server
	/// </summary>
	public interface IVDEServerOperationObjectFabric
	{
		/// <summary>
		/// Gets the operation object.
		/// </summary>
		/// <returns></returns>
		CommonConnectivityType GetOperationObject();
	}
}
