/*
 * Mutable record for one inspection run on a device. It holds the operation and converter handles,
 * the inspection file, the related file names, three status flags, a percent value, start and end
 * times and a logical number. Being a class, one instance is shared by every holder of the
 * reference, unlike the struct records nearby.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal class InspectionOperationItem
    {
        public string DeviceName;
        public IAstdDevOperation Operation;
        public IAstdDevConverter Converter;
        public Astd3InspectionFile InspectionFile;
        public bool UseDeviceData;
        public string FileName;
        public string ConverterFileName;
        public bool IsFailed;
        public bool IsRequestFinished;
        /// <summary>
        /// IsFailed, IsRequestFinished and IsFinished are independent flags, and nothing here keeps
        /// them consistent with one another.
        /// </summary>
        public bool IsFinished;
        public uint Percent;
        public DateTime BeginInspectionTime;
        public DateTime EndInspectionTime;
        public uint LogicalNumber;
        
        /// <summary>
        /// Both times start at DateTime.MinValue, and the file names start as empty strings rather
        /// than null.
        /// </summary>
        public InspectionOperationItem( string deviceName )
        {
            DeviceName = deviceName;
            Operation = null;
            Converter = null;
            InspectionFile = null;
            UseDeviceData = false;
            FileName = "";
            ConverterFileName = "";
            IsFailed = false;
            IsRequestFinished = false;
            IsFinished = false;
            Percent = 0;
            BeginInspectionTime = DateTime.MinValue;
            EndInspectionTime = DateTime.MinValue;
            LogicalNumber = 0;
        }
    }
}
