/*
 * Describes an FTP client and the file entries it reports. Each operation returns void and takes
 * an IFtpDataReceiver. The outcome is exposed through the OperationComplete wait handle and the
 * OperationException property, and CancelOperation is also available.
 */
using System;
using System.Threading;

namespace Zenledor.OnlineDevices
{
    public interface IFtpFile
    {
        bool IsDirectory
        {
            get;
            set;
        }
        string Name
        {
            get;
            set;
        }
        long Size
        {
            get;
            set;
        }
        DateTime DateTime
        {
            get;
            set;
        }
    }

    public interface IFtpDriver
    {
        string Host
        {
            get;
            set;
        }
        string UserName
        {
            get;
            set;
        }
        string Password
        {
            get;
            set;
        }
        bool UseSSL
        {
            get;
            set;
        }
        /// <summary>
        /// Read-only. A caller can wait on this handle and then read OperationException to see
        /// whether the operation failed.
        /// </summary>
        EventWaitHandle OperationComplete
        {
            get;
        }
        Exception OperationException
        {
            get;
        }
        void CancelOperation();
        string CombinePath(string path1, string path2);
        void ListDirectory(string path, IFtpDataReceiver dataReceiver);
        void DownloadFile(string path, IFtpDataReceiver dataReceiver);
        void RemoveDirectory(string path, IFtpDataReceiver dataReceiver);
        void DeleteFile(string path, IFtpDataReceiver dataReceiver);
        /// <summary>
        /// Builds a parser from a raw directory-listing response string.
        /// </summary>
        IFtpDirectoryListParser GetDirectoryListParser(string responseString);
    }
}
