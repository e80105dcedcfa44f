/*
 * Static conversions between the inspection data-type enum, the device file-type enum,
 * folder-style type names and the online device mode enum, plus a parser that turns a fixed-layout
 * file name into a DateTime. The inspection and file-type conversions accept only Inspection and
 * Trend and throw InvalidCastException for anything else. The device-mode conversion instead falls
 * back to Undefined.
 */
using System;

using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT {
    partial class BusinessLogic {
        #region Контрактные типы BL

        public class ConverterTypes {
            /// <summary>
            /// Inverse of ConvertDevFileTypeToInspectionDataTypes: together they round-trip
            /// Inspection and Trend, and both throw InvalidCastException for any other value.
            /// </summary>
            public static E_ASTDDEV_FILE_TYPE ConvertInspectionDataTypesToDevFileType(SeanceDescriptionDO.InspectionDataTypes inspectionDataType) {
                switch (inspectionDataType) {
                    case SeanceDescriptionDO.InspectionDataTypes.Inspection:
                        return E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_INSPECTION;
                    case SeanceDescriptionDO.InspectionDataTypes.Trend:
                        return E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_TREND;
                    default:
                        throw new InvalidCastException("Не возможно преобразовать тип из SeanceDescriptionDO.InspectionDataTypes в E_ASTDDEV_FILE_TYPE");
                }
            }


            public static SeanceDescriptionDO.InspectionDataTypes ConvertDevFileTypeToInspectionDataTypes(E_ASTDDEV_FILE_TYPE devFileType) {
                switch (devFileType) {
                    case E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_INSPECTION:
                        return SeanceDescriptionDO.InspectionDataTypes.Inspection;
                    case E_ASTDDEV_FILE_TYPE.E_ASTDDEV_FILE_TYPE_TREND:
                        return SeanceDescriptionDO.InspectionDataTypes.Trend;
                    default:
                        throw new InvalidCastException("Не возможно преобразовать тип из E_ASTDDEV_FILE_TYPE в SeanceDescriptionDO.InspectionDataTypes");
                }
            }


            /// <summary>
            /// The name must have at least 16 characters laid out as yyMMdd, one ignored character
            /// at index 6, then HHmmss and three millisecond digits. For example, two leading
            /// digits nn give year 2000 + nn, so only years 2000 to 2099 are possible. A name that
            /// is too short throws ArgumentOutOfRangeException, non-digit fields throw
            /// FormatException, and a field out of range, such as month 13, makes the DateTime
            /// constructor throw.
            /// </summary>
            public static DateTime ConvertFileName1401ToString(string fileName) {
                return new DateTime(2000 + Convert.ToInt32(fileName.Substring(0, 2)),
                                    Convert.ToInt32(fileName.Substring(2, 2)),
                                    Convert.ToInt32(fileName.Substring(4, 2)),
                                    Convert.ToInt32(fileName.Substring(7, 2)),
                                    Convert.ToInt32(fileName.Substring(9, 2)),
                                    Convert.ToInt32(fileName.Substring(11, 2)),
                                    Convert.ToInt32(fileName.Substring(13, 3)));
            }


            /// <summary>
            /// Gives the lower-case plural names "inspections" and "trends"; any other type throws
            /// InvalidCastException.
            /// </summary>
            public static string ConvertInspectionDataTypesToString(SeanceDescriptionDO.InspectionDataTypes type) {
                switch (type) {
                    case SeanceDescriptionDO.InspectionDataTypes.Inspection:
                        return "inspections";
                    case SeanceDescriptionDO.InspectionDataTypes.Trend:
                        return "trends";
                    default:
                        throw new InvalidCastException("ConvertInspectionDataTypesToString: не возможно преобразовать тип");
                }
            }


            /// <summary>
            /// Each known device mode maps to the state of the same name, and any mode not listed
            /// becomes Undefined instead of throwing.
            /// </summary>
            public static RTOnlineDeviceRegimeStates ConvertOnlineDeviceModeToDeviceModes(Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes deviceModes) {
                switch (deviceModes) {
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Initialization:
                        return RTOnlineDeviceRegimeStates.Initialization;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Stopped:
                        return RTOnlineDeviceRegimeStates.Stopped;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Running:
                        return RTOnlineDeviceRegimeStates.Running;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.RunPreparation:
                        return RTOnlineDeviceRegimeStates.RunPreparation;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.StopPreparation:
                        return RTOnlineDeviceRegimeStates.StopPreparation;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.WaitRestart:
                        return RTOnlineDeviceRegimeStates.WaitRestart;
                    case Zenledor.OnlineDevices.CTD_1410Lib.DeviceModes.Error:
                        return RTOnlineDeviceRegimeStates.Error;
                    default:
                        return RTOnlineDeviceRegimeStates.Undefined;
                }
            }
        }
        #endregion
    }
}
