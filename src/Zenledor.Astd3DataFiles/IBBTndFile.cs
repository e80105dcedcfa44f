/*
 * Describes an index over BB and trend files: each item reports a file name, slice and machine
 * Guids, a first and last time and a Guid array. The index exposes those items and a Scan method
 * that takes a path and returns strings.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C55077CB-BA6D-40a2-A7E4-8F7455DD0ABA")]
    public interface IBBTndFileItem
    {
        string FileName
        {
            get;
        }
        Guid SliceID
        {
            get;
        }
        Guid MachineUniqID
        {
            get;
        }
        DateTime FirstTime
        {
            get;
        }
        DateTime LastTime
        {
            get;
        }
        Guid[] IDs
        {
            get;
        }
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D7D26F7A-FB2A-466b-A3F0-37F86303CC94")]
    public interface IBBTndFilesIndex
    {
        IBBTndFileItem[] Items
        {
            get;
        }
        string[] Scan(string path);
    }
}
