namespace Zenledor.VDE
{
    /// <summary>
    /// Work levels of the registration from which parts of the interface are offered.
    /// </summary>
    static class InterfaceWorkLevel
    {
        /// <summary>The level of the analysis extras (as the compare windows, level 3).</summary>
        public const int Medium = 3;
    }
}
