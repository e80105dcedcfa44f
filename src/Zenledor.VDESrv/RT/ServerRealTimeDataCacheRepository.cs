/*
 * Server-side cache repository that inherits all its behaviour from its base class.
 */
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
	class ServerRealTimeDataCacheRepository : RealTimeDataCacheRepository
	{
		public ServerRealTimeDataCacheRepository()
		{
		}

		
	}
}
