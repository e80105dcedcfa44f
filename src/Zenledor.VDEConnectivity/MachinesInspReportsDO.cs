/*
 * Holds two helper types for spreadsheet reports. One is event arguments carrying a progress value
 * and a description; the other is a plain pair of machine model and device model names.
 */
using System;

using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Both values are set once in the constructor and are readonly afterwards, so handlers can
    /// read but not change them; the range of the progress value is not checked.
    /// </summary>
    public sealed class XlsProgressEventArgs : EventArgs 
    {
        private readonly Int32 m_ProgressValue;
        private readonly String m_Description;
        public XlsProgressEventArgs (String description, Int32 progressValue)
        {
            this.m_ProgressValue = progressValue;
            this.m_Description = description;
        }
        public Int32 ProgressValue 
        {
            get { return this.m_ProgressValue; }
        }
        public String Description
        {
            get { return this.m_Description; }
        }
    }

    /// <summary>
    /// Unlike the other data objects here, it is neither marked Serializable nor derived from
    /// BaseDO; both names are null until set.
    /// </summary>
    public class MachineDescriptionForXlsReportDO
    {
        private string m_MachineModelName;
        public string MachineModelName
        {
            get { return this.m_MachineModelName; }
            set { this.m_MachineModelName = value; }
        }
        private string m_DeviceModelName;
        public string DeviceModelName
        {
            get { return this.m_DeviceModelName; }
            set { this.m_DeviceModelName = value; }
        }
    }
}
