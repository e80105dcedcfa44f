namespace DeviceConnection_MsgReport
{
    /// <summary>
    /// One line of the report shown after a route was loaded into a device: the point, what was
    /// not loaded and why.
    /// </summary>
    public class ErrorReport_Item
    {
        private ErrorReport_Item_Type m_ReportType;
        private string m_Point;
        private string m_Description;
        private string m_Reason;

        public ErrorReport_Item_Type ReportType
        {
            get { return m_ReportType; }
            set { m_ReportType = value; }
        }

        public string Point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }
    }
}
