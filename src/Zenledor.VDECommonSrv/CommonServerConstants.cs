namespace Zenledor.VDECommonSrv
{
    /// <summary>
    /// Folder names carry a backslash on both sides, so they are appended directly to a root path
    /// and a file name can follow without another separator. The formulas extension includes its
    /// leading dot.
    /// </summary>
    public static class CommonServerConstants
    {
        #region Public fields
        /// <summary>
        /// Название папки для Трендов
        /// </summary>
        public const string DirectoryNameWithTrends = @"\Trends\";

        /// <summary>
        /// Название папки в которой хранятся BumpTest'ы
        /// </summary>
        public const string DirectoryNameWithBumpTests = @"\BumpTest\";

        /// <summary>
        /// Название папки для записей БЧ
        /// </summary>
        public const string DirectoryNameWithBlackBoxes = @"\BlackBox\";

        /// <summary>
        /// Название папки для АЧХ и Волн
        /// </summary>
        public const string DirectoryNameWithWaves = @"\Waves\";

        /// <summary>
        /// Название папки для библиотеки АПФ
        /// </summary>
        public const string DirectoryNameWithDeviceAPF = @"\DeviceAPF\";

        /// <summary>
        /// Расширение файла с формулами
        /// </summary>
        public const string FORMULAS_EXTENSION = ".formulas.tnd";

        #endregion
    }
}
