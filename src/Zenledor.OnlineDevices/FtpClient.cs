/*
 * Talks to a device over FTP with FtpWebRequest, one request at a time. A public call such as
 * DownloadFile returns at once: StartOperation cancels any running request, resets the shared
 * state and starts a worker whose Run sends the request and hands the reply to the receiver in
 * blocks. Callers wait on OperationComplete, then read OperationException, which stays null on
 * success and after a cancel.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// FTP channel of the device. Each operation runs on its own worker thread, hands every
    /// received block to the data receiver, keeps a failure in OperationException and sets
    /// OperationComplete when it ends. A new operation cancels the one still running.
    /// </summary>
    internal class FtpClient : IFtpDriver
    {
        #region Constants
        private const int BUFFER_SIZE = 4096;
        #endregion

        #region Members
        private string m_Host;
        private string m_UserName;
        private string m_Password;
        private bool m_UseSSL;
        /// <summary>
        /// Created signalled, so a wait before any operation has started returns at once.
        /// </summary>
        private EventWaitHandle m_OperationComplete = new ManualResetEvent(true);
        private Exception m_OperationException;
        private FtpWebRequest m_Request;
        private Thread m_Thread;
        /// <summary>
        /// Set by CancelOperation so that Run neither sends a request it has not yet published nor
        /// records the exception that aborting it causes.
        /// </summary>
        private bool m_Cancelled;
        /// <summary>
        /// Guards m_Cancelled, m_Request, m_Thread and m_OperationException between the caller's
        /// thread and the worker.
        /// </summary>
        private object m_Lock = new object();
        #endregion

        #region IFtpDriver Members
        public string Host
        {
            get { return m_Host; }
            set { m_Host = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public bool UseSSL
        {
            get { return m_UseSSL; }
            set { m_UseSSL = value; }
        }

        public EventWaitHandle OperationComplete
        {
            get { return m_OperationComplete; }
        }

        public Exception OperationException
        {
            get { return m_OperationException; }
        }

        /// <summary>
        /// Aborts the running request and waits for its worker thread to end.
        /// </summary>
        public void CancelOperation()
        {
            FtpWebRequest request;
            Thread thread;
            // The request and thread are taken under the lock but aborted and joined outside it,
            // because Run's finally needs the lock before it can end; joining while holding it
            // would deadlock.
            lock (m_Lock)
            {
                m_Cancelled = true;
                request = m_Request;
                thread = m_Thread;
                m_Thread = null;
            }
            if (request != null)
            {
                request.Abort();
            }
            if (thread != null)
            {
                thread.Join();
            }
        }

        public string CombinePath(string path1, string path2)
        {
            // Trims every slash on the joining side, e.g. "dev/" and "/logs/a.dat" give
            // "dev/logs/a.dat".
            return path1.TrimEnd('/') + "/" + path2.TrimStart('/');
        }

        public void ListDirectory(string path, IFtpDataReceiver dataReceiver)
        {
            // Returns before the transfer is done; the listing text arrives in blocks through the
            // receiver.
            StartOperation(path, WebRequestMethods.Ftp.ListDirectoryDetails, dataReceiver);
        }

        public void DownloadFile(string path, IFtpDataReceiver dataReceiver)
        {
            StartOperation(path, WebRequestMethods.Ftp.DownloadFile, dataReceiver);
        }

        public void RemoveDirectory(string path, IFtpDataReceiver dataReceiver)
        {
            StartOperation(path, WebRequestMethods.Ftp.RemoveDirectory, dataReceiver);
        }

        public void DeleteFile(string path, IFtpDataReceiver dataReceiver)
        {
            StartOperation(path, WebRequestMethods.Ftp.DeleteFile, dataReceiver);
        }

        public IFtpDirectoryListParser GetDirectoryListParser(string responseString)
        {
            return new FtpDirectoryListParser(responseString);
        }
        #endregion

        #region Private Methods
        private void StartOperation(string path, string method, IFtpDataReceiver dataReceiver)
        {
            // Cancelling first keeps a single worker, and its join lets the old worker's finally
            // set OperationComplete before the reset below.
            CancelOperation();
            lock (m_Lock)
            {
                m_Cancelled = false;
                m_OperationException = null;
                // Reset before the new thread starts, so a caller waiting after this call does not
                // see the signal left by the previous operation.
                m_OperationComplete.Reset();
                m_Thread = new Thread(delegate() { Run(path, method, dataReceiver); });
                m_Thread.Start();
            }
        }

        /// <summary>
        /// Worker: sends one request to ftp://Host/path and passes the reply on block by block.
        /// </summary>
        private void Run(string path, string method, IFtpDataReceiver dataReceiver)
        {
            try
            {
                // With Host "dev" and path "/trend/f1.dat" the text after the ftp scheme is
                // "dev/trend/f1.dat".
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + CombinePath(m_Host, path));
                request.Method = method;
                request.UseBinary = true;
                request.EnableSsl = m_UseSSL;
                // Without a user name no credentials are set and the request keeps its defaults.
                if (m_UserName != null)
                {
                    request.Credentials = new NetworkCredential(m_UserName, m_Password);
                }
                lock (m_Lock)
                {
                    // A cancel that came between StartOperation and here ends the worker without
                    // sending anything; finally still signals completion.
                    if (m_Cancelled)
                    {
                        return;
                    }
                    m_Request = request;
                }
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    byte[] buffer = new byte[BUFFER_SIZE];
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // The buffer is reused by the next Read, so each block is copied into an
                        // array of exactly count bytes; the reply ends when Read returns 0.
                        byte[] data = new byte[count];
                        Array.Copy(buffer, data, count);
                        dataReceiver.OnReceiveFtpData(data);
                    }
                }
            }
            catch (Exception ex)
            {
                lock (m_Lock)
                {
                    // After a cancel the failure, such as the one Abort raises, is dropped so
                    // OperationException stays null.
                    if (!m_Cancelled)
                    {
                        m_OperationException = ex;
                    }
                }
            }
            finally
            {
                lock (m_Lock)
                {
                    m_Request = null;
                }
                m_OperationComplete.Set();
            }
        }
        #endregion
    }
}
