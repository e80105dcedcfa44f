namespace Zenledor.VDE
{
    /// <summary>
    /// Constants of the client.
    /// </summary>
    static class VDEConstants
    {
        /// <summary>The code page of UTF-8, in which the point editors' configuration is kept.</summary>
        public const int UNICODE_UTF8_PAGE_NUMBER = 65001;
    }
}
