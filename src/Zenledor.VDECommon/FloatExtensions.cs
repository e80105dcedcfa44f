namespace Zenledor.VDECommon
{
    /// <summary>
    /// Tolerant comparison of float values, called on the value itself.
    /// </summary>
    public static class FloatExtensions
    {
        /// <summary>
        /// Same rule as CommonRoutines.AccuracyEquals: equal when the values differ by less than
        /// CommonConstants.AccuracyComparison; NaN equals nothing.
        /// </summary>
        public static bool AccuracyEquals(this float value1, float value2)
        {
            return CommonRoutines.AccuracyEquals(value1, value2);
        }
    }
}
