namespace Zenledor.AstdMailer
{
    /// <summary>
    /// Where AstdMailerSMTP sends: the SMTP server address and port, and the login and password
    /// (an empty login sends without authentication).
    /// </summary>
    public class AstdMailerOptions
    {
        public string Address;
        public int Port = 25;
        public string Login;
        public string Password;
    }
}
