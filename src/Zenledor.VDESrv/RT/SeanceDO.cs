/*
 * Result of a session: an array of files, each pairing a device-side file name with a local path,
 * plus a flag telling whether an error occurred.
 */
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT
{
    internal class SeanceDO
    {
        public FileDO[] Files;
        public bool ErrorExists;

        public class FileDO
        {

            public string DeviceFileName;
            public string FilePath;

            /// <summary>
            /// 
            /// </summary>
            /// <param name="deviceFileName"></param>
            public FileDO(string deviceFileName)
            {
                DeviceFileName = deviceFileName;
            }

            /// <summary>
            /// FilePath is not set by the constructor, so ToString throws NullReferenceException
            /// until FilePath has been assigned.
            /// </summary>
            public override string ToString()
            {
                return DeviceFileName.ToString() + ": " + FilePath.ToString();
            }
        }
    }
}
