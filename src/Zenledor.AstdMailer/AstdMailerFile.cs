namespace Zenledor.AstdMailer
{
    /// <summary>
    /// A file attached to a message: the name the recipient sees and the path it is read from.
    /// </summary>
    public class AstdMailerFile
    {
        public string Name;
        public string Path;
    }
}
