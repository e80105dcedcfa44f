namespace Zenledor.VDEReports
{
    /// <summary>
    /// A parameter of a point in the inspection report: its name, value text and alarm level text.
    /// </summary>
    internal class InspParameters
    {
        public string ParameterName { get; private set; }
        public string ParameterValue { get; private set; }
        public string ParameterAlarmValue { get; private set; }

        public InspParameters(string parameterName, string parameterValue, string parameterAlarmValue)
        {
            ParameterName = parameterName;
            ParameterValue = parameterValue;
            ParameterAlarmValue = parameterAlarmValue;
        }
    }
}
