/*
 * Numeric identifiers for this assembly's logging and error reporting. The log side has operation
 * kinds, severities and message ids. A parallel error side mirrors it, along with the public
 * ErrorCodes. LogMessage and ErrMessage pin their first six members to the ErrorCodes values, so
 * an ErrorCodes value cast to either enum lands on the member with the same name. The two
 * operation enums look alike but are numbered differently, since only LogOperationType has
 * DBParamsLoading.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Security.Cryptography;
using System.Windows.Forms;
using Zenledor.VDECommonSrv;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDEDatabaseStructXml
{
    #region Logging constants
    /// <summary>
    /// Numbered 0 to 16 with no gaps. LogWriter maps each value to a localized operation name, and
    /// a number cast in that names no member gets an empty name.
    /// </summary>
    internal enum LogOperationType
    {
        XmlFileLoading = 0,
        DBParamsLoading = 1,
        ExportDatabase = 2,
        ExportOrganization = 3,
        ExportPlant = 4,
        ExportDivision = 5,
        ExportShop = 6,
        ExportMachine = 7,
        ExportMachineModels = 8,
        ExportMachineModel = 9,
        ExportElementModels = 10,
        ExportElementModel = 11,
        ExportPortableDevices = 12,
        ImportDatabase = 13,
        ImportMachineModels = 14,
        ImportElementModels = 15,
        ImportPortableDevices = 16,
    }

    /// <summary>
    /// LogWriter.WriteException casts these numbers straight to MessageType, so the record gets
    /// whichever MessageType member has the same number.
    /// </summary>
    internal enum LogMessageType
    {
        Error = 4,
        Warning = 2,
        Information = 1
    }
    
    internal enum LogMessage
    {
        XmlError_OpenFileError = (int)ErrorCodes.XmlError_OpenFileError,
        XmlError_WrongFileFormat = (int)ErrorCodes.XmlError_WrongFileFormat,
        XmlError_WrongCRC = (int)ErrorCodes.XmlError_WrongCRC,
        XmlError_WrongSignature = (int)ErrorCodes.XmlError_WrongSignature,
        XmlError_WrongVersion = (int)ErrorCodes.XmlError_WrongVersion,
        XmlError_WrongCalcNotation = (int)ErrorCodes.XmlError_WrongCalcNotation,
        /// <summary>
        /// From here on the values are implicit and continue after 6: XmlError_WrongLocale is 7,
        /// XmlError_InformationNotFound is 8 and ExportPortableDevices_Start is 9. Inserting a
        /// member therefore shifts every number after it.
        /// </summary>
        XmlError_WrongLocale,
        XmlError_InformationNotFound,
        ExportPortableDevices_Start,
        ExportPortableDevices_Finish,
        ExportPortableDevices_Abort,
        ImportPortableDevices_Start,
        ImportPortableDevices_DeviceAlreadyExist,
        ImportPortableDevices_NothingToImport,
        ImportPortableDevices_Finish,
        ImportPortableDevices_Abort,
        ExportElementModels_Start,
        ExportElementModels_Finish,
        ExportElementModels_Abort,
        ExportOneElementModel_Start,
        ExportOneElementModel_Finish,
        ExportOneElementModel_Abort,
        ImportElementModels_Start,
        ImportElementModels_Finish,
        ImportElementModels_Abort,
        ImportElementModels_ModelNameAlreadyExist,
        ImportElementModels_ModelGuidAlreadyExist,
        ImportElementModels_NothingToImport,
        ExportMachineModels_Start,
        ExportMachineModels_Finish,
        ExportMachineModels_Abort,
        ExportOneMachineModel_Start,
        ExportOneMachineModel_Finish,
        ExportOneMachineModel_Abort,
        ImportMachineModels_Start,
        ImportMachineModels_Finish,
        ImportMachineModels_Abort,
        ImportMachineModels_ModelNameAlreadyExist,
        ImportMachineModels_ModelGuidAlreadyExist,
        ImportMachineModels_ElementModelNameAlreadyExist,
        ImportMachineModels_ElementModelGuidAlreadyExist,
        ImportMachineModels_ModelRemovedFromImporting,
        ImportMachineModels_NothingToImport,
        ExportDatabase_Start,
        ExportDatabase_Finish,
        ExportDatabase_Abort,
        ImportDatabase_Start,
        ImportDatabase_Finish,
        ImportDatabase_Abort,
        ExportOrganization_Start,
        ExportOrganization_Finish,
        ExportOrganization_Abort,
        ExportPlant_Start,
        ExportPlant_Finish,
        ExportPlant_Abort,
        ExportDivision_Start,
        ExportDivision_Finish,
        ExportDivision_Abort,
        ExportShop_Start,
        ExportShop_Finish,
        ExportShop_Abort,
        ExportMachine_Start,
        ExportMachine_Finish,
        ExportMachine_Abort,
        DBParamsLoading_NoDBVersion,
        DBParamsLoading_NoDBLocaleID,
        DBParamsLoading_NoDBCurrentNotation
    }

    #endregion Logging constants
    #region Exception constants
    /// <summary>
    /// Same cases as LogOperationType but without DBParamsLoading, so from ExportDatabase on each
    /// number is one lower. A number cast from one enum into the other lands on a different case: 1
    /// means ExportDatabase here and DBParamsLoading there.
    /// </summary>
    internal enum OperationType
    {
        XmlFileLoading = 0,
        ExportDatabase = 1,
        ExportOrganization = 2,
        ExportPlant = 3,
        ExportDivision = 4,
        ExportShop = 5,
        ExportMachine = 6,
        ExportMachineModels = 7,
        ExportMachineModel = 8,
        ExportElementModels = 9,
        ExportElementModel = 10,
        ExportPortableDevices = 11,
        ImportDatabase = 12,
        ImportMachineModels = 13,
        ImportElementModels = 14,
        ImportPortableDevices = 15
    }

    /// <summary>
    /// Shares the numbers 2 and 4 with LogMessageType but has no information level.
    /// </summary>
    internal enum ErrMessageType
    {
        Warning = 2,
        Error = 4
    }
    
    /// <summary>
    /// The same six members and numbers as the first six of LogMessage, without the implicit
    /// members that follow there.
    /// </summary>
    internal enum ErrMessage 
    {
        XmlError_OpenFileError = (int)ErrorCodes.XmlError_OpenFileError,
        XmlError_WrongFileFormat = (int)ErrorCodes.XmlError_WrongFileFormat,
        XmlError_WrongCRC = (int)ErrorCodes.XmlError_WrongCRC,
        XmlError_WrongSignature = (int)ErrorCodes.XmlError_WrongSignature,
        XmlError_WrongVersion = (int)ErrorCodes.XmlError_WrongVersion,
        XmlError_WrongCalcNotation = (int)ErrorCodes.XmlError_WrongCalcNotation
    }

    public enum ErrorCodes
    {
        /// <summary>
        /// Lies outside the 1 to 6 range, so it has no LogMessage or ErrMessage counterpart; cast
        /// into LogMessage, it gets an empty message from LogWriter.
        /// </summary>
        Default = -1,
        XmlError_OpenFileError = 1,
        XmlError_WrongFileFormat = 2,
        XmlError_WrongCRC = 3,
        XmlError_WrongSignature = 4,
        XmlError_WrongVersion = 5,
        XmlError_WrongCalcNotation = 6
    }
    #endregion Exception constants
}
