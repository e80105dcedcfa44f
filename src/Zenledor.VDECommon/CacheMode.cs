/*
 * Defines cache modes with only two distinct values: Client is 0, and every other member is an
 * alias of Server except System, which equals Client.
 */
namespace Zenledor.VDECommon
{
    public enum CacheMode
    {
        Client = 0,
        Server,
        AutoClose = Server,
        CacheRemovableDisk = Server,
        CreateFileInCacheToSave = Server,
        Import = Server,
        LocalMachineTemp = Server,
        NotUniqueCache = Server,
        OnlyManagedDataCache = Server,
        ServiceDataTransfer = Server,
        Temporar = Server,
        Temporary = Server,
        Wav = Server,
        WebModule = Server,
        System = Client,
        OpenEmpty = Server,
    }
}
