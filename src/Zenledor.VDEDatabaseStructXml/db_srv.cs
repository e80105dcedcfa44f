/*
 * Defines two serializable exception types for XML database-structure work. They turn enum-coded
 * operations and error kinds into localized texts and numeric codes before handing them to their
 * base exceptions. Each class keeps its texts in static fields filled by its own
 * LoadLocalizationData. Until that runs, those fields are null, so constructors pass a null source
 * name and null texts for any enum they look up. The first type carries a database name and covers
 * export and import operations. The second omits the database name and maps only XML file loading
 * and three file errors. Constructor overloads differ only in whether they wrap an inner
 * exception, take an enum or a raw message, and override severity.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Security.Cryptography;
using System.Windows.Forms;
using Zenledor.VDECommonSrv;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDEDatabaseStructXml
{
    #region exception

    /// <summary>
    /// Exception for database-level XML operations. Every constructor except the deserializing one
    /// passes an empty first argument and the given dbName to VDSrvException, with two empty
    /// strings and ReportType.rptNone fixed at the end.
    /// </summary>
    [Serializable]
    public class VDEDBStructXmlException : VDSrvException
    {
        #region localisation messages
        /// <summary>
        /// These texts live in static fields, which serializing an instance never carries. A
        /// process that deserializes this exception has to load its own copies through
        /// LoadLocalizationData.
        /// </summary>
        [NonSerialized]
        private static string m_txtSourceName;
        [NonSerialized]
        private static string m_txtOperationXmlFileLoading;
        [NonSerialized]
        private static string m_txtOperationExportDatabase;
        [NonSerialized]
        private static string m_txtOperationExportMachineModels;
        [NonSerialized]
        private static string m_txtOperationExportMachineModel;
        [NonSerialized]
        private static string m_txtOperationExportElementModels;
        [NonSerialized]
        private static string m_txtOperationExportElementModel;
        [NonSerialized]
        private static string m_txtOperationExportPortableDevices;
        [NonSerialized]
        private static string m_txtOperationImportDatabase;
        [NonSerialized]
        private static string m_txtOperationImportMachineModels;
        [NonSerialized]
        private static string m_txtOperationImportElementModels;
        [NonSerialized]
        private static string m_txtOperationImportPortableDevices;
        [NonSerialized]
        private static string m_txtOperationExportOrganization;
        [NonSerialized]
        private static string m_txtOperationExportPlant;
        [NonSerialized]
        private static string m_txtOperationExportDivision;
        [NonSerialized]
        private static string m_txtOperationExportShop;
        [NonSerialized]
        private static string m_txtOperationExportMachine;
        [NonSerialized]
        private static string m_errDefaultErrorText;
        [NonSerialized]
        private static string m_errXmlOpenFileError;
        [NonSerialized]
        private static string m_errXmlWrongFileFormat;
        [NonSerialized]
        private static string m_errXmlWrongCRC;
        [NonSerialized]
        private static string m_errXmlWrongSignature;
        [NonSerialized]
        private static string m_errXmlWrongVersion;
        [NonSerialized]
        private static string m_errXmlWrongCalcNotation;
        /// <summary>
        /// Set to true only after every text above is read, so the lookups happen once. It is
        /// separate from the flag in VDEDBStructXmlFileCheckerException, so each class has to be
        /// loaded on its own.
        /// </summary>
        [NonSerialized]
        private static bool m_fLocalizationLoaded = false;
        #endregion localisation messages

        #region constructors

        /// <summary>
        /// Deserialization constructor for the Serializable pattern. It rebuilds the instance from
        /// the base's stored state and reads none of the static texts.
        /// </summary>
        protected VDEDBStructXmlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Default-message form. Severity is MessageType.Error, the code is -1, and the text is the
        /// localized default error whatever operation is given.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, OperationType enOperationType) : 
            base("", dbName, getOperationName(enOperationType),
                      MessageType.Error, -1,
                      VDEDBStructXmlException.m_txtSourceName, VDEDBStructXmlException.m_errDefaultErrorText,
                      "", "", ReportType.rptNone)
        {
        }

        /// <summary>
        /// Enum-message form. errMessage picks both the code and the text through getErrCode and
        /// getMessage, so the two stay matched. For example, XmlError_WrongCRC gives
        /// ErrorCodes.XmlError_WrongCRC and the loaded errXmlWrongCRC text.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, OperationType enOperationType, ErrMessage errMessage) :
            base("", dbName, getOperationName(enOperationType),
                        MessageType.Error, (int)getErrCode(errMessage),
                        VDEDBStructXmlException.m_txtSourceName, getMessage(errMessage),
                        "", "", ReportType.rptNone)
        { }

        /// <summary>
        /// Same as the previous overload, but severity comes from errType. It is converted to
        /// MessageType by its underlying integer value, as C# enum casts do.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, OperationType enOperationType, ErrMessage errMessage, ErrMessageType errType) :
            base("", dbName, getOperationName(enOperationType),
                        (MessageType)errType, (int)getErrCode(errMessage), 
                        VDEDBStructXmlException.m_txtSourceName, getMessage(errMessage),
                        "", "", ReportType.rptNone)
        { }

        /// <summary>
        /// Caller-supplied text replaces the message lookup, so the code is fixed at -1. The
        /// operation name and source name are still the localized ones.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, OperationType enOperationType, string strMessage) :
            base("", dbName, getOperationName(enOperationType),
                      MessageType.Error, -1,
                      VDEDBStructXmlException.m_txtSourceName, strMessage,
                      "", "", ReportType.rptNone)
        {
        }

        /// <summary>
        /// Combines a caller-supplied text and code -1 with errType as the severity, cast the same
        /// way as above.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, OperationType enOperationType, string strMessage, ErrMessageType errType) :
            base("", dbName, getOperationName(enOperationType),
                      (MessageType)errType, -1, 
                      VDEDBStructXmlException.m_txtSourceName, strMessage,
                      "", "", ReportType.rptNone)
        {
        }

        /// <summary>
        /// The wrapping forms from here on pass inner first and DetailType.dtLastInStack last to
        /// the base. Otherwise each mirrors the non-wrapping overload with the same trailing
        /// parameters.
        /// </summary>
        internal VDEDBStructXmlException(Exception inner, string dbName, OperationType enOperationType) :
            base(inner, "", dbName, getOperationName(enOperationType),
                               MessageType.Error, -1, 
                               VDEDBStructXmlException.m_txtSourceName, VDEDBStructXmlException.m_errDefaultErrorText,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        internal VDEDBStructXmlException(Exception inner, string dbName, OperationType enOperationType, ErrMessage errMessage) :
            base(inner, "", dbName, getOperationName(enOperationType),
                               MessageType.Error, (int)getErrCode(errMessage), 
                               VDEDBStructXmlException.m_txtSourceName, getMessage(errMessage),
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        { }

        internal VDEDBStructXmlException(Exception inner, string dbName, OperationType enOperationType, ErrMessage errMessage, ErrMessageType errType) :
            base(inner, "", dbName, getOperationName(enOperationType),
                               (MessageType)errType, (int)getErrCode(errMessage),
                               VDEDBStructXmlException.m_txtSourceName, getMessage(errMessage),
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        { }

        internal VDEDBStructXmlException(Exception inner, string dbName, OperationType enOperationType, string strMessage) :
            base(inner, "", dbName, getOperationName(enOperationType),
                               MessageType.Error, -1, 
                               VDEDBStructXmlException.m_txtSourceName, strMessage,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        internal VDEDBStructXmlException(Exception inner, string dbName, OperationType enOperationType, string strMessage, ErrMessageType errType) :
            base(inner, "", dbName, getOperationName(enOperationType),
                               (MessageType)errType, -1,
                               VDEDBStructXmlException.m_txtSourceName, strMessage,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        /// <summary>
        /// Only overload that takes an operation name and an error code directly. Neither lookup
        /// runs, so strOperationName and erCode reach the base unchanged, while the source name is
        /// still the loaded static text.
        /// </summary>
        internal VDEDBStructXmlException(string dbName, string strOperationName, int erCode, string strMessage, ErrMessageType errType) :
            base("", dbName, strOperationName, (MessageType)errType, erCode,
                 VDEDBStructXmlException.m_txtSourceName, strMessage,
                 "", "", ReportType.rptNone)
        {
        }
        #endregion constructors

        /// <summary>
        /// Maps each listed operation one-to-one to its loaded text field. Any unlisted
        /// OperationType value returns an empty string rather than throwing.
        /// </summary>
        private static string getOperationName(OperationType enOperationType)
        {
            switch (enOperationType)
            {
                case OperationType.XmlFileLoading:
                    return m_txtOperationXmlFileLoading;
                case OperationType.ExportDatabase:
                    return m_txtOperationExportDatabase;
                case OperationType.ExportOrganization:
                    return m_txtOperationExportOrganization;
                case OperationType.ExportPlant:
                    return m_txtOperationExportPlant;
                case OperationType.ExportDivision:
                    return m_txtOperationExportDivision;
                case OperationType.ExportShop:
                    return m_txtOperationExportShop;
                case OperationType.ExportMachine:
                    return m_txtOperationExportMachine;
                case OperationType.ExportMachineModels:
                    return m_txtOperationExportMachineModels;
                case OperationType.ExportMachineModel:
                    return m_txtOperationExportMachineModel;
                case OperationType.ExportElementModels:
                    return m_txtOperationExportElementModels;
                case OperationType.ExportElementModel:
                    return m_txtOperationExportElementModel;
                case OperationType.ExportPortableDevices:
                    return m_txtOperationExportPortableDevices;
                case OperationType.ImportDatabase:
                    return m_txtOperationImportDatabase;
                case OperationType.ImportMachineModels:
                    return m_txtOperationImportMachineModels;
                case OperationType.ImportElementModels:
                    return m_txtOperationImportElementModels;
                case OperationType.ImportPortableDevices:
                    return m_txtOperationImportPortableDevices;
                default: return "";
            }
        }
        /// <summary>
        /// Unlisted ErrMessage values yield an empty text. getErrCode below maps the same six
        /// members, so an unlisted value gives both an empty message and ErrorCodes.Default.
        /// </summary>
        private static string getMessage(ErrMessage errMessage)
        {
            switch(errMessage)
            {
                case ErrMessage.XmlError_OpenFileError:
                    return m_errXmlOpenFileError;
                case ErrMessage.XmlError_WrongFileFormat:
                    return m_errXmlWrongFileFormat;
                case ErrMessage.XmlError_WrongCRC:
                    return m_errXmlWrongCRC;
                case ErrMessage.XmlError_WrongSignature:
                    return m_errXmlWrongSignature;
                case ErrMessage.XmlError_WrongVersion:
                    return m_errXmlWrongVersion;
                case ErrMessage.XmlError_WrongCalcNotation:
                    return m_errXmlWrongCalcNotation;
                default: return "";
            }
        }
        /// <summary>
        /// Translates each ErrMessage to the ErrorCodes member of the same name. The constructors
        /// cast the result to int before passing it on.
        /// </summary>
        private static ErrorCodes getErrCode(ErrMessage errMessage)
        {
            switch (errMessage)
            {
                case ErrMessage.XmlError_OpenFileError:
                    return ErrorCodes.XmlError_OpenFileError;
                case ErrMessage.XmlError_WrongFileFormat:
                    return ErrorCodes.XmlError_WrongFileFormat;
                case ErrMessage.XmlError_WrongCRC:
                    return ErrorCodes.XmlError_WrongCRC;
                case ErrMessage.XmlError_WrongSignature:
                    return ErrorCodes.XmlError_WrongSignature;
                case ErrMessage.XmlError_WrongVersion:
                    return ErrorCodes.XmlError_WrongVersion;
                case ErrMessage.XmlError_WrongCalcNotation:
                    return ErrorCodes.XmlError_WrongCalcNotation;
                default: return ErrorCodes.Default;
            }
        }
        /// <summary>
        /// Public so callers can fill the static texts before the first exception is built. The
        /// flag turns repeated calls into no-ops.
        /// </summary>
        public static void LoadLocalizationData()
        {
            if (!m_fLocalizationLoaded)
            {
                // The source-name key here differs from the one the file-checker class reads. The
                // other keys match that class's keys wherever both classes have the text.
                m_txtSourceName = ResourceLoaderStr.GetString("txtSourceName");
                m_txtOperationXmlFileLoading = ResourceLoaderStr.GetString("txtOperationXmlFileLoading");
                m_txtOperationExportDatabase = ResourceLoaderStr.GetString("txtOperationExportDatabase");
                m_txtOperationExportOrganization = ResourceLoaderStr.GetString("txtOperationExportOrganization");
                m_txtOperationExportPlant = ResourceLoaderStr.GetString("txtOperationExportPlant");
                m_txtOperationExportDivision = ResourceLoaderStr.GetString("txtOperationExportDivision");
                m_txtOperationExportShop = ResourceLoaderStr.GetString("txtOperationExportShop");
                m_txtOperationExportMachine = ResourceLoaderStr.GetString("txtOperationExportMachine");
                m_txtOperationExportMachineModels = ResourceLoaderStr.GetString("txtOperationExportMachineModels");
                m_txtOperationExportMachineModel = ResourceLoaderStr.GetString("txtOperationExportMachineModel");
                m_txtOperationExportElementModels = ResourceLoaderStr.GetString("txtOperationExportElementModels");
                m_txtOperationExportElementModel = ResourceLoaderStr.GetString("txtOperationExportElementModel");
                m_txtOperationExportPortableDevices = ResourceLoaderStr.GetString("txtOperationExportPortableDevices");
                m_txtOperationImportDatabase = ResourceLoaderStr.GetString("txtOperationImportDatabase");
                m_txtOperationImportMachineModels = ResourceLoaderStr.GetString("txtOperationImportMachineModels");
                m_txtOperationImportElementModels = ResourceLoaderStr.GetString("txtOperationImportElementModels");
                m_txtOperationImportPortableDevices = ResourceLoaderStr.GetString("txtOperationImportPortableDevices");
                m_errDefaultErrorText = ResourceLoaderStr.GetString("errDefaultErrorText");
                m_errXmlOpenFileError = ResourceLoaderStr.GetString("errXmlOpenFileError");
                m_errXmlWrongFileFormat = ResourceLoaderStr.GetString("errXmlWrongFileFormat");
                m_errXmlWrongCRC = ResourceLoaderStr.GetString("errXmlWrongCRC");
                m_errXmlWrongSignature = ResourceLoaderStr.GetString("errXmlWrongSignature");
                m_errXmlWrongVersion = ResourceLoaderStr.GetString("errXmlWrongVersion");
                m_errXmlWrongCalcNotation = ResourceLoaderStr.GetString("errXmlWrongCalcNotation");
                // Set last. If a lookup throws, the flag stays false and the next call retries
                // every key.
                m_fLocalizationLoaded = true;
            }
        }
    }

    /// <summary>
    /// Variant for XML file checking with no database context. Its constructors take no dbName and
    /// go straight to VDException, with the operation name as the first argument.
    /// </summary>
    [Serializable]
    public class VDEDBStructXmlFileCheckerException : VDException
    {
        #region localisation messages
        /// <summary>
        /// Holds only the texts this class can produce: its own source name, the XML file-loading
        /// operation name, the default error and three file errors.
        /// </summary>
        [NonSerialized]
        private static string m_txtSourceName;
        [NonSerialized]
        private static string m_txtOperationXmlFileLoading;
        [NonSerialized]
        private static string m_errDefaultErrorText;
        [NonSerialized]
        private static string m_errXmlOpenFileError;
        [NonSerialized]
        private static string m_errXmlWrongFileFormat;
        [NonSerialized]
        private static string m_errXmlWrongCRC;
        /// <summary>
        /// Independent of the flag in VDEDBStructXmlException, so calling that class's
        /// LoadLocalizationData leaves these fields null.
        /// </summary>
        [NonSerialized]
        private static bool m_fLocalizationLoaded = false;
        #endregion localisation messages

        #region constructors

        /// <summary>
        /// Deserialization constructor. It restores the base state only and reads none of the
        /// static texts.
        /// </summary>
        protected VDEDBStructXmlFileCheckerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Overloads mirror those of VDEDBStructXmlException minus dbName. For example, passing
        /// OperationType.ExportDatabase here yields an empty operation name, since getOperationName
        /// below knows only XmlFileLoading.
        /// </summary>
        internal VDEDBStructXmlFileCheckerException(OperationType enOperationType) :
            base(getOperationName(enOperationType),
                      MessageType.Error, -1,
                      VDEDBStructXmlFileCheckerException.m_txtSourceName, VDEDBStructXmlFileCheckerException.m_errDefaultErrorText,
                      "", "", ReportType.rptNone)
        {
        }

        internal VDEDBStructXmlFileCheckerException(OperationType enOperationType, ErrMessage errMessage) :
            base(getOperationName(enOperationType),
                        MessageType.Error, (int)getErrCode(errMessage),
                        VDEDBStructXmlFileCheckerException.m_txtSourceName, getMessage(errMessage),
                        "", "", ReportType.rptNone)
        { }

        /// <summary>
        /// Severity comes from errType, converted to MessageType by its underlying integer value.
        /// </summary>
        internal VDEDBStructXmlFileCheckerException(OperationType enOperationType, ErrMessage errMessage, ErrMessageType errType) :
            base(getOperationName(enOperationType),
                        (MessageType)errType, (int)getErrCode(errMessage),
                        VDEDBStructXmlFileCheckerException.m_txtSourceName, getMessage(errMessage),
                        "", "", ReportType.rptNone)
        { }

        internal VDEDBStructXmlFileCheckerException(OperationType enOperationType, string strMessage) :
            base(getOperationName(enOperationType),
                      MessageType.Error, -1,
                      VDEDBStructXmlFileCheckerException.m_txtSourceName, strMessage,
                      "", "", ReportType.rptNone)
        {
        }

        internal VDEDBStructXmlFileCheckerException(OperationType enOperationType, string strMessage, ErrMessageType errType) :
            base(getOperationName(enOperationType),
                      (MessageType)errType, -1,
                      VDEDBStructXmlFileCheckerException.m_txtSourceName, strMessage,
                      "", "", ReportType.rptNone)
        {
        }

        /// <summary>
        /// Wrapping forms pass inner first and DetailType.dtLastInStack last. Otherwise each
        /// matches the non-wrapping overload with the same trailing parameters.
        /// </summary>
        internal VDEDBStructXmlFileCheckerException(Exception inner, OperationType enOperationType) :
            base(inner, getOperationName(enOperationType),
                               MessageType.Error, -1,
                               VDEDBStructXmlFileCheckerException.m_txtSourceName, VDEDBStructXmlFileCheckerException.m_errDefaultErrorText,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        internal VDEDBStructXmlFileCheckerException(Exception inner, OperationType enOperationType, ErrMessage errMessage) :
            base(inner, getOperationName(enOperationType),
                               MessageType.Error, (int)getErrCode(errMessage),
                               VDEDBStructXmlFileCheckerException.m_txtSourceName, getMessage(errMessage),
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        { }

        internal VDEDBStructXmlFileCheckerException(Exception inner, OperationType enOperationType, ErrMessage errMessage, ErrMessageType errType) :
            base(inner, getOperationName(enOperationType),
                               (MessageType)errType, (int)getErrCode(errMessage),
                               VDEDBStructXmlFileCheckerException.m_txtSourceName, getMessage(errMessage),
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        { }

        internal VDEDBStructXmlFileCheckerException(Exception inner, OperationType enOperationType, string strMessage) :
            base(inner, getOperationName(enOperationType),
                               MessageType.Error, -1,
                               VDEDBStructXmlFileCheckerException.m_txtSourceName, strMessage,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        internal VDEDBStructXmlFileCheckerException(Exception inner, OperationType enOperationType, string strMessage, ErrMessageType errType) :
            base(inner, getOperationName(enOperationType),
                               (MessageType)errType, -1,
                               VDEDBStructXmlFileCheckerException.m_txtSourceName, strMessage,
                               "", "", ReportType.rptNone, DetailType.dtLastInStack)
        {
        }

        /// <summary>
        /// Bypasses both lookups: strOperationName and erCode reach the base unchanged, and only
        /// the source name comes from the static field.
        /// </summary>
        internal VDEDBStructXmlFileCheckerException(string strOperationName, int erCode, string strMessage, ErrMessageType errType) :
            base(strOperationName, (MessageType)errType, erCode,
                 VDEDBStructXmlFileCheckerException.m_txtSourceName, strMessage,
                 "", "", ReportType.rptNone)
        {
        }
        #endregion constructors

        /// <summary>
        /// Only XmlFileLoading resolves to text; every other operation maps to an empty string.
        /// </summary>
        private static string getOperationName(OperationType enOperationType)
        {
            switch (enOperationType)
            {
                case OperationType.XmlFileLoading:
                    return m_txtOperationXmlFileLoading;
                default: return "";
            }
        }
        /// <summary>
        /// Covers just three messages. XmlError_WrongSignature, XmlError_WrongVersion or
        /// XmlError_WrongCalcNotation fall to the default here and give an empty text, even though
        /// VDEDBStructXmlException maps them.
        /// </summary>
        private static string getMessage(ErrMessage errMessage)
        {
            switch (errMessage)
            {
                case ErrMessage.XmlError_OpenFileError:
                    return m_errXmlOpenFileError;
                case ErrMessage.XmlError_WrongFileFormat:
                    return m_errXmlWrongFileFormat;
                case ErrMessage.XmlError_WrongCRC:
                    return m_errXmlWrongCRC;
                default: return "";
            }
        }
        /// <summary>
        /// The mapped set matches getMessage above, so the other three ErrMessage values give
        /// ErrorCodes.Default together with an empty text.
        /// </summary>
        private static ErrorCodes getErrCode(ErrMessage errMessage)
        {
            switch (errMessage)
            {
                case ErrMessage.XmlError_OpenFileError:
                    return ErrorCodes.XmlError_OpenFileError;
                case ErrMessage.XmlError_WrongFileFormat:
                    return ErrorCodes.XmlError_WrongFileFormat;
                case ErrMessage.XmlError_WrongCRC:
                    return ErrorCodes.XmlError_WrongCRC;
                default: return ErrorCodes.Default;
            }
        }
        /// <summary>
        /// Reads six keys once. Run it before constructing this exception to get non-null texts;
        /// loading VDEDBStructXmlException does not trigger it.
        /// </summary>
        public static void LoadLocalizationData()
        {
            if (!m_fLocalizationLoaded)
            {
                // Reads the source name from a key of its own, so this class's source text can
                // differ from VDEDBStructXmlException's. The remaining five keys are the same as
                // that class's.
                m_txtSourceName = ResourceLoaderStr.GetString("txtSourceNameFileChecker");
                m_txtOperationXmlFileLoading = ResourceLoaderStr.GetString("txtOperationXmlFileLoading");
                m_errDefaultErrorText = ResourceLoaderStr.GetString("errDefaultErrorText");
                m_errXmlOpenFileError = ResourceLoaderStr.GetString("errXmlOpenFileError");
                m_errXmlWrongFileFormat = ResourceLoaderStr.GetString("errXmlWrongFileFormat");
                m_errXmlWrongCRC = ResourceLoaderStr.GetString("errXmlWrongCRC");
                m_fLocalizationLoaded = true;
            }
        }
    }

    #endregion
}
