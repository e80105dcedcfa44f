/*
 * Read-only view of parsed FTP directory entries as arrays: all entries, only files, only
 * directories.
 */
using System.Collections.Generic;

namespace Zenledor.OnlineDevices
{
    public interface IFtpDirectoryListParser
    {
        IFtpFile[] List { get; }
        
        IFtpFile[] FileList { get; }
        
        IFtpFile[] DirectoryList { get; }
        
    }
}
