/*
 * Sends one message over SMTP on a background thread while callers poll its progress. Send marks
 * the mailer busy under m_Lock and starts a thread that runs SendMessage. SendMessage adds the
 * attachments, moving progress up to 50 percent, then sends. Under the lock it then stores any
 * error, sets 100 percent and clears the busy flag. GetCurrentState copies that state under the
 * same lock and, once work has stopped, rethrows a stored error. m_Work, the progress fields and
 * m_Error are read and written only inside m_Lock.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace Zenledor.AstdMailer
{
    /// <summary>
    /// Sends one message at a time over SMTP in the background. Send starts the sending and
    /// returns; GetCurrentState tells how far it got, and once it stopped, an error of the sending
    /// is thrown from GetCurrentState.
    /// </summary>
    public class AstdMailerSMTP
    {
        private readonly AstdMailerOptions m_Options = new AstdMailerOptions();
        private readonly object m_Lock = new object();
        private bool m_Work;
        private int m_ProgressPercent;
        private string m_ProgressCaption = string.Empty;
        private Exception m_Error;

        public AstdMailerOptions Options
        {
            get { return m_Options; }
        }

        public void Send(AstdMailerMessage message)
        {
            lock (m_Lock)
            {
                // The check and the set of m_Work share one lock, so two concurrent Send calls
                // cannot both start a sending.
                if (m_Work)
                    throw new InvalidOperationException("AstdMailerSMTP: a message is being sent");
                m_Work = true;
                m_Error = null;
                SetState(0, message.Subject);
            }
            Thread thread = new Thread(delegate() { SendMessage(message); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void GetCurrentState(AstdMailerStateData stateData)
        {
            lock (m_Lock)
            {
                stateData.Work = m_Work;
                stateData.ProgressPercent = m_ProgressPercent;
                stateData.ProgressCaption = m_ProgressCaption;
                if (!m_Work && m_Error != null)
                {
                    Exception error = m_Error;
                    // The error is cleared before it is thrown, so only one GetCurrentState call
                    // reports it; later calls see just the stopped state.
                    m_Error = null;
                    throw error;
                }
            }
        }

        private void SendMessage(AstdMailerMessage message)
        {
            Exception error = null;
            try
            {
                using (MailMessage mail = new MailMessage(message.From, message.To, message.Subject, message.Body))
                {
                    // A null Files array counts as no files. With 4 files, progress after the
                    // second attachment is 50 * 2 / 4 = 25, and after the last it reaches 50.
                    int files = message.Files == null ? 0 : message.Files.Length;
                    for (int i = 0; i < files; i++)
                    {
                        Attachment attachment = new Attachment(message.Files[i].Path);
                        attachment.Name = message.Files[i].Name;
                        mail.Attachments.Add(attachment);
                        lock (m_Lock)
                            SetState(50 * (i + 1) / files, message.Files[i].Name);
                    }
                    using (SmtpClient client = new SmtpClient(m_Options.Address, m_Options.Port))
                    {
                        // An empty or null login sends without credentials.
                        if (!string.IsNullOrEmpty(m_Options.Login))
                            client.Credentials = new NetworkCredential(m_Options.Login, m_Options.Password);
                        lock (m_Lock)
                            SetState(50, message.To);
                        client.Send(mail);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreadable attachment path or a refusal by the server,
                // is kept for GetCurrentState. It does not escape the background thread, where an
                // unhandled exception would end the process.
                error = ex;
            }
            lock (m_Lock)
            {
                m_Error = error;
                SetState(100, string.Empty);
                // m_Work is cleared last, in the same lock as m_Error, so a caller that sees Work
                // false also sees the error.
                m_Work = false;
            }
        }

        /// <summary>
        /// Callers must hold m_Lock.
        /// </summary>
        private void SetState(int percent, string caption)
        {
            m_ProgressPercent = percent;
            m_ProgressCaption = caption ?? string.Empty;
        }
    }
}
