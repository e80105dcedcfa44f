namespace Zenledor.AstdMailer
{
    /// <summary>
    /// A message to send: sender and recipient addresses, subject, text and attached files.
    /// </summary>
    public class AstdMailerMessage
    {
        public string From;
        public string To;
        public string Subject;
        public string Body;
        public AstdMailerFile[] Files = new AstdMailerFile[0];
    }
}
