/*
 * Builds event log records for export and import operations and passes each one to an
 * IVDEventLogWriter. The constructor keeps the writer and, the first time, runs
 * LoadLocalizationData to fill the static text fields. Each Write method then reads those fields
 * through getOperationName and getMessage, builds one VDEventLogRecord with the current time and a
 * severity, and makes exactly one Write call. The texts are shared by all instances, while each
 * instance owns its writer reference. Calling LoadLocalizationData again reassigns every field in
 * place, and later records pick up the new texts.
 */
using System;
using System.Text;
using System.Resources;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommonSrv;

namespace Zenledor.VDEDatabaseStructXml
{
    /// <summary>
    /// Turns an operation kind plus a message id into a localized event log record and hands it to
    /// the event log writer given at construction. All localized texts are static, so every
    /// instance shares one copy loaded from the resource strings.
    /// </summary>
    internal class LogWriter
    {
        /// <summary>
        /// Every record produced by this instance goes to this writer; the class never creates or
        /// disposes it.
        /// </summary>
        readonly IVDEventLogWriter m_eventLog;
                
        /// <summary>
        /// Set only at the end of LoadLocalizationData, so a load that throws partway leaves it
        /// false and the next constructor retries the whole load.
        /// </summary>
        static bool m_fLocalizationLoaded = false;

        #region Локализуемые тексты
        /// <summary>
        /// Written into the source column of every record except exception records, which take the
        /// source from the exception instead.
        /// </summary>
        static string m_txtSourceName;
        
        /// <summary>
        /// Operation names returned by getOperationName, one per LogOperationType case.
        /// </summary>
        static string m_txtOperationXmlFileLoading;
        /// <summary>
        /// Used for LogOperationType.DBParamsLoading, a case that the OperationType enum in
        /// Utils.cs lacks.
        /// </summary>
        static string m_txtOperationDBParamsLoading;
        
        /// <summary>
        /// Plural and singular names are separate fields, so a batch operation and a single model
        /// handled on its own can be told apart in the operation column.
        /// </summary>
        static string m_txtOperationExportMachineModels;
        static string m_txtOperationExportMachineModel;
        static string m_txtOperationExportElementModels;
        static string m_txtOperationExportElementModel;
        static string m_txtOperationExportPortableDevices;

        /// <summary>
        /// LogOperationType has only four import cases, so only these three fields plus
        /// m_txtOperationImportDatabase hold import names. The organization, plant, division, shop
        /// and machine levels have export names only.
        /// </summary>
        static string m_txtOperationImportMachineModels;
        static string m_txtOperationImportElementModels;
        static string m_txtOperationImportPortableDevices;

        /// <summary>
        /// Database and hierarchy-level names; getOperationName lists these cases right after
        /// DBParamsLoading, in the same order as LogOperationType.
        /// </summary>
        static string m_txtOperationExportDatabase;
        static string m_txtOperationImportDatabase;
        static string m_txtOperationExportOrganization;
        static string m_txtOperationExportPlant;
        static string m_txtOperationExportDivision;
        static string m_txtOperationExportShop;
        static string m_txtOperationExportMachine;
        
        /// <summary>
        /// Message texts returned by getMessage. The error, warning and info prefixes only group
        /// them by the severity they are usually logged with; the severity actually used depends on
        /// which Write method the caller picks.
        /// </summary>
        static string m_errXmlOpenFileError;
        static string m_errXmlWrongFileFormat;
        static string m_errXmlWrongCRC;
        static string m_errXmlWrongSignature;
        static string m_errXmlWrongVersion;
        static string m_errXmlWrongCalcNotation;
        /// <summary>
        /// These two messages have no ErrorCodes counterpart; their LogMessage numbers, 7 and 8,
        /// come only from implicit numbering.
        /// </summary>
        static string m_errXmlWrongLocale;
        static string m_errXmlInformationNotFound;

        

        
        /// <summary>
        /// Read for the three DBParamsLoading ids. LogMessage declares those ids last, while
        /// getMessage checks them right after the XML errors; this changes nothing, because the
        /// switch matches by value.
        /// </summary>
        static string m_warningDBParamsLoadingNoDBVersion;
        static string m_warningDBParamsLoadingNoDBLocaleID;
        static string m_warningDBParamsLoadingNoDBCurrentNotation;

        


        /// <summary>
        /// The fields here run Start, Abort, Finish, while LogMessage declares Start, Finish,
        /// Abort. getMessage pairs them by name, so the differing order has no effect.
        /// </summary>
        static string m_infoExportPortableDevicesStart;
        static string m_infoExportPortableDevicesAbort;
        static string m_infoExportPortableDevicesFinish;
        
        static string m_infoImportPortableDevicesStart;
        static string m_infoImportPortableDevicesAbort;
        static string m_infoImportPortableDevicesFinish;
        /// <summary>
        /// Import has two outcomes that export lacks: an item that is already present, and an empty
        /// set to import.
        /// </summary>
        static string m_infoImportPortableDevicesDeviceAlreadyExist;
        static string m_infoImportPortableDevicesNothingToImport;

        static string m_infoExportElementModelsStart;
        static string m_infoExportElementModelsAbort;
        static string m_infoExportElementModelsFinish;

        /// <summary>
        /// Kept apart from the ExportElementModels texts above, so the start, finish or abort of a
        /// single model reads differently from that of the whole batch.
        /// </summary>
        static string m_infoExportOneElementModelStart;
        static string m_infoExportOneElementModelAbort;
        static string m_infoExportOneElementModelFinish;

        static string m_infoImportElementModelsStart;
        static string m_infoImportElementModelsAbort;
        static string m_infoImportElementModelsFinish;
        /// <summary>
        /// Name and guid clashes have separate ids, so a record shows which of the two matched an
        /// existing model.
        /// </summary>
        static string m_infoImportElementModelsModelNameAlreadyExist;
        static string m_infoImportElementModelsModelGuidAlreadyExist;
        static string m_infoImportElementModelsNothingToImport;

        static string m_infoExportMachineModelsStart;
        static string m_infoExportMachineModelsAbort;
        static string m_infoExportMachineModelsFinish;
        static string m_infoExportOneMachineModelStart;
        static string m_infoExportOneMachineModelAbort;
        static string m_infoExportOneMachineModelFinish;
        static string m_infoImportMachineModelsStart;
        static string m_infoImportMachineModelsAbort;
        static string m_infoImportMachineModelsFinish;
        static string m_infoImportMachineModelsModelNameAlreadyExist;
        static string m_infoImportMachineModelsModelGuidAlreadyExist;
        /// <summary>
        /// Machine model import also reports clashes for element models. It uses its own name and
        /// guid texts, distinct from the ImportElementModels ones.
        /// </summary>
        static string m_infoImportMachineModelsElementModelNameAlreadyExist;
        static string m_infoImportMachineModelsElementModelGuidAlreadyExist;
        static string m_infoImportMachineModelsModelRemovedFromImporting;
        static string m_infoImportMachineModelsNothingToImport;

        /// <summary>
        /// The database and hierarchy levels have only Start, Finish and Abort texts, with no clash
        /// or empty-input messages like the model and device imports.
        /// </summary>
        static string m_infoExportDatabaseStart;
        static string m_infoExportDatabaseFinish;
        static string m_infoExportDatabaseAbort;

        static string m_infoImportDatabaseStart;
        static string m_infoImportDatabaseFinish;
        static string m_infoImportDatabaseAbort;

        static string m_infoExportOrganizationStart;
        static string m_infoExportOrganizationFinish;
        static string m_infoExportOrganizationAbort;

        static string m_infoExportPlantStart;
        static string m_infoExportPlantFinish;
        static string m_infoExportPlantAbort;

        static string m_infoExportDivisionStart;
        static string m_infoExportDivisionFinish;
        static string m_infoExportDivisionAbort;

        static string m_infoExportShopStart;
        static string m_infoExportShopFinish;
        static string m_infoExportShopAbort;

        static string m_infoExportMachineStart;
        static string m_infoExportMachineFinish;
        static string m_infoExportMachineAbort;
        #endregion


        /// <summary>
        /// The first instance created triggers loading of the localized texts; later instances
        /// reuse the static fields. The check and the load are not guarded by a lock, so two
        /// threads constructing the first instances together may both load, which only assigns the
        /// same values twice.
        /// </summary>
        public LogWriter(IVDEventLogWriter eventLog)
        {
            // Not checked for null. A null writer is accepted here and only fails, with
            // NullReferenceException, at the first Write call.
            m_eventLog = eventLog;
            
            // Nothing in this class sets the flag back to false, so after one complete load every
            // later construction skips this block.
            if (m_fLocalizationLoaded == false)
            {
                // An exception from the load leaves the constructor, so no instance is created and
                // the flag stays false.
                LoadLocalizationData();
            }
        }

        #region public void WriteError(...)
        /// <summary>
        /// Writes the message text as is, without formatting, so braces in the resource text stay
        /// literal. The record gets the current local time, error severity, the fixed -1 in the
        /// numeric slot and empty strings in the remaining text slots.
        /// </summary>
        public void WriteError(LogOperationType ot, LogMessage logmsg)
        {
            // A call with only an operation and a message id binds to this overload rather than
            // the params one, because C# prefers a method that applies without expanding params.
            // So WriteError(ot, msg) never goes through String.Format.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Error,
                                            -1,
                                            m_txtSourceName,
                                            getMessage(logmsg),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty);

            // One Write call per record. Nothing is caught here, so an exception from the writer
            // reaches the caller after the record has been built.
            m_eventLog.Write(evr);
        }

        /// <summary>
        /// The resource text is used as a composite format string with args. It throws
        /// FormatException if the text refers to more placeholders than args supplies, or contains
        /// a brace that is not part of a placeholder. An unknown message id yields an empty format,
        /// which gives an empty message whatever args holds.
        /// </summary>
        public void WriteError(LogOperationType ot, LogMessage logmsg, params object[] args)
        {
            // For a text "{0} of {1}" with args 3 and 5, the message becomes "3 of 5". A text
            // "{1}" with one arg makes String.Format throw FormatException, and a null text throws
            // ArgumentNullException; either way this happens before the record exists.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Error,
                                            -1,
                                            m_txtSourceName,
                                            String.Format(getMessage(logmsg), args),
                                            "",
                                            "",
                                            ""
                                            );
            // Reached only if formatting succeeded. A lone null argument binds to args as a null
            // array, not as one null element, and String.Format then throws ArgumentNullException,
            // so nothing is written.
            m_eventLog.Write(evr);
        }
        #endregion

        #region public void WriteWarning(...)
        /// <summary>
        /// Same record layout as WriteError but with warning severity; the text is not formatted.
        /// </summary>
        public void WriteWarning(LogOperationType ot, LogMessage logmsg)
        {
            // The record layout is repeated in every Write method instead of being shared, so a
            // change to it has to be made in each method separately.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Warning,
                                            -1,
                                            m_txtSourceName,
                                            getMessage(logmsg),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty);

            // The writer gets a fresh record on every call; this class keeps no reference to it
            // afterwards.
            m_eventLog.Write(evr);
        }

        /// <summary>
        /// Warning with the resource text used as a format string; the same FormatException rules
        /// apply as for the formatted WriteError.
        /// </summary>
        public void WriteWarning(LogOperationType ot, LogMessage logmsg, params object[] args)
        {
            // Args beyond the highest placeholder are ignored: the text "{0}" with args "a" and
            // "b" gives "a".
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Warning,
                                            -1,
                                            m_txtSourceName,
                                            String.Format(getMessage(logmsg), args),
                                            "",
                                            "",
                                            ""
                                            );
            // An exception thrown by the writer passes through unchanged. A caller logging from
            // inside its own catch block has that exception replaced by the new one.
            m_eventLog.Write(evr);
        }
        #endregion

        #region public void WriteInfo(...)
        /// <summary>
        /// Information severity; the message text is written unformatted.
        /// </summary>
        public void WriteInfo(LogOperationType ot, LogMessage logmsg)
        {
            // The -1 here is the same constant in every Write method, so that slot never
            // distinguishes one record from another.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Information,
                                            -1,
                                            m_txtSourceName,
                                            getMessage(logmsg),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty);

            m_eventLog.Write(evr);
        }
        
        /// <summary>
        /// Information with the resource text formatted by args; a mismatch between placeholders
        /// and args throws before anything is written.
        /// </summary>
        public void WriteInfo(LogOperationType ot, LogMessage logmsg, params object[] args)
        {
            // Texts are read from the static fields on each call, so a LoadLocalizationData call
            // between two writes changes the wording of the second record.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Information,
                                            -1,
                                            m_txtSourceName,
                                            String.Format(getMessage(logmsg), args),
                                            "",
                                            "",
                                            ""
                                            );
            m_eventLog.Write(evr);
        }
        #endregion

        #region public void WriteException(...)
        /// <summary>
        /// Logs an exception as an error. The exception's own Source and Message replace the
        /// localized source name and message text, and its stack trace fills the last text slot. ex
        /// must not be null, because its members are read before the record is built.
        /// </summary>
        public void WriteException(Exception ex, LogOperationType ot)
        {
            // Source and StackTrace are taken from the exception as they are. An exception that
            // was created but never thrown has a null StackTrace, so that slot receives null.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            MessageType.Error,
                                            -1,
                                            ex.Source,
                                            ex.Message,
                                            String.Empty,
                                            String.Empty,
                                            ex.StackTrace);


            // Apart from the operation name, no localized text goes into this record, so its
            // content does not depend on the resource strings.
            m_eventLog.Write(evr);

        }

        /// <summary>
        /// Same as the other overload, except that the caller chooses the severity through logType
        /// instead of it always being an error.
        /// </summary>
        public void WriteException(Exception ex, LogOperationType ot, LogMessageType logType)
        {
            // The cast keeps the number: Error passes 4, Warning 2 and Information 1, and the
            // record gets whichever MessageType member has that number. A value outside these
            // three that has been cast into LogMessageType is passed on the same way.
            VDEventLogRecord evr = new VDEventLogRecord(
                                            DateTime.Now,
                                            String.Empty,
                                            getOperationName(ot),
                                            (MessageType)logType,
                                            -1,
                                            ex.Source,
                                            ex.Message,
                                            String.Empty,
                                            String.Empty,
                                            ex.StackTrace);


            // Only ex itself is logged; its InnerException is not read, so nested causes do not
            // appear in the record.
            m_eventLog.Write(evr);

        }
        #endregion

        /// <summary>
        /// Maps a message id to its loaded localized text. Ids without a case here give an empty
        /// string rather than an exception, so adding a LogMessage value without adding a case here
        /// produces records with a blank message.
        /// </summary>
        private string getMessage(LogMessage logMessage)
        {
            // The case order does not matter; each id returns its own field and nothing falls
            // through.
            switch (logMessage)
            {
                // Ids 1 to 6 share their numbers with ErrorCodes. So
                // (LogMessage)ErrorCodes.XmlError_WrongCRC, which is 3, lands on the WrongCRC case
                // and returns m_errXmlWrongCRC. ErrorCodes.Default, which is -1, matches no case
                // and gives an empty string.
                case LogMessage.XmlError_OpenFileError:
                    return m_errXmlOpenFileError;

                case LogMessage.XmlError_WrongFileFormat:
                    return m_errXmlWrongFileFormat;
                
                case LogMessage.XmlError_WrongCRC:
                    return m_errXmlWrongCRC;
                
                case LogMessage.XmlError_WrongSignature:
                    return m_errXmlWrongSignature;
                
                case LogMessage.XmlError_WrongVersion:
                    return m_errXmlWrongVersion;
                
                case LogMessage.XmlError_WrongCalcNotation:
                    return m_errXmlWrongCalcNotation;

                // From here on the ids have no ErrorCodes value; XmlError_WrongLocale is 7 only
                // through implicit numbering.
                case LogMessage.XmlError_WrongLocale:
                    return m_errXmlWrongLocale;

                case LogMessage.XmlError_InformationNotFound:
                    return m_errXmlInformationNotFound;

                case LogMessage.DBParamsLoading_NoDBVersion:
                    return m_warningDBParamsLoadingNoDBVersion;

                case LogMessage.DBParamsLoading_NoDBLocaleID:
                    return m_warningDBParamsLoadingNoDBLocaleID;

                case LogMessage.DBParamsLoading_NoDBCurrentNotation:
                    return m_warningDBParamsLoadingNoDBCurrentNotation;


                // Every value declared in LogMessage has a case in this switch, so the default
                // branch is reached only by a number cast into LogMessage that names no member.
                case LogMessage.ExportPortableDevices_Start:
                    return m_infoExportPortableDevicesStart;

                case LogMessage.ExportPortableDevices_Abort:
                    return m_infoExportPortableDevicesAbort;

                case LogMessage.ExportPortableDevices_Finish:
                    return m_infoExportPortableDevicesFinish;

                // The import cases put the two extra outcomes between Start and the Abort and
                // Finish pair. Only the returned field matters, not the position.
                case LogMessage.ImportPortableDevices_Start:
                    return m_infoImportPortableDevicesStart;

                case LogMessage.ImportPortableDevices_DeviceAlreadyExist:
                    return m_infoImportPortableDevicesDeviceAlreadyExist;

                case LogMessage.ImportPortableDevices_NothingToImport:
                    return m_infoImportPortableDevicesNothingToImport;
                    
                case LogMessage.ImportPortableDevices_Abort:
                    return m_infoImportPortableDevicesAbort;

                case LogMessage.ImportPortableDevices_Finish:
                    return m_infoImportPortableDevicesFinish;



                case LogMessage.ExportElementModels_Start:
                    return m_infoExportElementModelsStart;

                case LogMessage.ExportElementModels_Abort:
                    return m_infoExportElementModelsAbort;

                case LogMessage.ExportElementModels_Finish:
                    return m_infoExportElementModelsFinish;




                // Single-model and batch texts are distinct fields, so each case has to return the
                // field of its own set. Returning a batch field here would log batch wording for a
                // single model.
                case LogMessage.ExportOneElementModel_Start:
                    return m_infoExportOneElementModelStart;

                case LogMessage.ExportOneElementModel_Abort:
                    return m_infoExportOneElementModelAbort;

                case LogMessage.ExportOneElementModel_Finish:
                    return m_infoExportOneElementModelFinish;



                case LogMessage.ImportElementModels_Start:
                    return m_infoImportElementModelsStart;

                case LogMessage.ImportElementModels_ModelNameAlreadyExist:
                    return m_infoImportElementModelsModelNameAlreadyExist;

                case LogMessage.ImportElementModels_ModelGuidAlreadyExist:
                    return m_infoImportElementModelsModelGuidAlreadyExist;

                case LogMessage.ImportElementModels_NothingToImport:
                    return m_infoImportElementModelsNothingToImport;
               
                case LogMessage.ImportElementModels_Abort:
                    return m_infoImportElementModelsAbort;

                case LogMessage.ImportElementModels_Finish:
                    return m_infoImportElementModelsFinish;



                // In this group Finish is checked before Abort, unlike the element model groups;
                // the result is the same either way.
                case LogMessage.ExportMachineModels_Start:
                    return m_infoExportMachineModelsStart;

                case LogMessage.ExportMachineModels_Finish:
                    return m_infoExportMachineModelsFinish;
                
                case LogMessage.ExportMachineModels_Abort:
                    return m_infoExportMachineModelsAbort;



                case LogMessage.ExportOneMachineModel_Start:
                    return m_infoExportOneMachineModelStart;

                case LogMessage.ExportOneMachineModel_Finish:
                    return m_infoExportOneMachineModelFinish;

                case LogMessage.ExportOneMachineModel_Abort:
                    return m_infoExportOneMachineModelAbort;



                // Machine model import has nine cases: start, finish and abort, name and guid
                // clashes for both model kinds, a removed model and an empty import.
                case LogMessage.ImportMachineModels_Start:
                    return m_infoImportMachineModelsStart;
                
                case LogMessage.ImportMachineModels_Finish:
                    return m_infoImportMachineModelsFinish;

                case LogMessage.ImportMachineModels_Abort:
                    return m_infoImportMachineModelsAbort;

                // The element model clash ids under machine model import return their own fields,
                // not the fields used by the ImportElementModels clash cases.
                case LogMessage.ImportMachineModels_ModelNameAlreadyExist:
                    return m_infoImportMachineModelsModelNameAlreadyExist;

                case LogMessage.ImportMachineModels_ModelGuidAlreadyExist:
                    return m_infoImportMachineModelsModelGuidAlreadyExist;

                case LogMessage.ImportMachineModels_ElementModelNameAlreadyExist:
                    return m_infoImportMachineModelsElementModelNameAlreadyExist;

                case LogMessage.ImportMachineModels_ElementModelGuidAlreadyExist:
                    return m_infoImportMachineModelsElementModelGuidAlreadyExist;

                case LogMessage.ImportMachineModels_ModelRemovedFromImporting:
                    return m_infoImportMachineModelsModelRemovedFromImporting;

                case LogMessage.ImportMachineModels_NothingToImport:
                    return m_infoImportMachineModelsNothingToImport;



                // The database, hierarchy and machine levels each have exactly one Start, one
                // Finish and one Abort case.
                case LogMessage.ExportDatabase_Start:
                    return m_infoExportDatabaseStart;

                case LogMessage.ExportDatabase_Finish:
                    return m_infoExportDatabaseFinish;

				case LogMessage.ExportDatabase_Abort:
					return m_infoExportDatabaseAbort;



                case LogMessage.ImportDatabase_Start:
                    return m_infoImportDatabaseStart;

                case LogMessage.ImportDatabase_Finish:
                    return m_infoImportDatabaseFinish;

                case LogMessage.ImportDatabase_Abort:
                    return m_infoImportDatabaseAbort;



                case LogMessage.ExportOrganization_Start:
                    return m_infoExportOrganizationStart;

                case LogMessage.ExportOrganization_Finish:
                    return m_infoExportOrganizationFinish;

                case LogMessage.ExportOrganization_Abort:
                    return m_infoExportOrganizationAbort;



                case LogMessage.ExportPlant_Start:
                    return m_infoExportPlantStart;

                case LogMessage.ExportPlant_Finish:
                    return m_infoExportPlantFinish;

                case LogMessage.ExportPlant_Abort:
                    return m_infoExportPlantAbort;



                case LogMessage.ExportDivision_Start:
                    return m_infoExportDivisionStart;

                case LogMessage.ExportDivision_Finish:
                    return m_infoExportDivisionFinish;

                case LogMessage.ExportDivision_Abort:
                    return m_infoExportDivisionAbort;



                case LogMessage.ExportShop_Start:
                    return m_infoExportShopStart;

                case LogMessage.ExportShop_Finish:
                    return m_infoExportShopFinish;

                case LogMessage.ExportShop_Abort:
                    return m_infoExportShopAbort;



                // Last mapped group. A LogMessage member added after
                // DBParamsLoading_NoDBCurrentNotation reaches the default below unless it gets its
                // own case.
                case LogMessage.ExportMachine_Start:
                    return m_infoExportMachineStart;

                case LogMessage.ExportMachine_Finish:
                    return m_infoExportMachineFinish;

                case LogMessage.ExportMachine_Abort:
                    return m_infoExportMachineAbort;


    
                // An empty string for an unmapped id; in the formatted Write overloads this
                // becomes an empty format and the args are dropped.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps an operation kind to its localized name; an unmapped kind gives an empty operation
        /// column instead of failing.
        /// </summary>
        private string getOperationName(LogOperationType enOperationType)
        {
            // Every declared LogOperationType value, 0 to 16, has a case, so the default serves
            // only casts. (LogOperationType)OperationType.ExportDatabase is 1 and lands on
            // DBParamsLoading, because the two enums are numbered differently.
            switch(enOperationType)
            {
                case LogOperationType.XmlFileLoading:
                    return m_txtOperationXmlFileLoading;
                
                case LogOperationType.DBParamsLoading:
                    return m_txtOperationDBParamsLoading;

                case LogOperationType.ExportDatabase:
                    return m_txtOperationExportDatabase;

                case LogOperationType.ExportOrganization:
                    return m_txtOperationExportOrganization;

                case LogOperationType.ExportPlant:
                    return m_txtOperationExportPlant;

                case LogOperationType.ExportDivision:
                    return m_txtOperationExportDivision;

                case LogOperationType.ExportShop:
                    return m_txtOperationExportShop;

                case LogOperationType.ExportMachine:
                    return m_txtOperationExportMachine;

                case LogOperationType.ExportMachineModels:
                    return m_txtOperationExportMachineModels;
                
                case LogOperationType.ExportMachineModel:
                    return m_txtOperationExportMachineModel;

                
                case LogOperationType.ExportElementModels:
                    return m_txtOperationExportElementModels;

                case LogOperationType.ExportElementModel:
                    return m_txtOperationExportElementModel;



                case LogOperationType.ExportPortableDevices:
                    return m_txtOperationExportPortableDevices;

                
                case LogOperationType.ImportDatabase:
                    return m_txtOperationImportDatabase;

                case LogOperationType.ImportMachineModels:
                    return m_txtOperationImportMachineModels;
                
                case LogOperationType.ImportElementModels:
                    return m_txtOperationImportElementModels;
                
                case LogOperationType.ImportPortableDevices:
                    return m_txtOperationImportPortableDevices;

                // New LogOperationType values need a case here, or their records show a blank
                // operation name.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Fills every static text field from the string resources. A key missing from an existing
        /// resource set gives null rather than a placeholder, so that field's records show a blank
        /// text. The flag is set last, so the texts count as loaded only after every lookup has
        /// finished.
        /// </summary>
        public static void LoadLocalizationData()
        {
            // Each lookup is a separate call. If one throws, the fields assigned before it hold
            // new values while the rest keep their previous ones, which on a first load are null,
            // since static string fields start as null.
            m_txtSourceName = ResourceLoaderStr.GetString("txtSourceName");

            // Each key is the field name without the m_ prefix. A new text needs its field, a line
            // here with the matching key, and a case in getMessage or getOperationName; otherwise
            // it stays null or is never returned.
            m_txtOperationXmlFileLoading = ResourceLoaderStr.GetString("txtOperationXmlFileLoading");
            m_txtOperationDBParamsLoading = ResourceLoaderStr.GetString("txtOperationDBParamsLoading");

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

            // Each line writes a different field, so the order of these assignments has no effect
            // on the loaded texts.
            m_errXmlOpenFileError = ResourceLoaderStr.GetString("errXmlOpenFileError");
            m_errXmlWrongFileFormat = ResourceLoaderStr.GetString("errXmlWrongFileFormat");
            m_errXmlWrongCRC = ResourceLoaderStr.GetString("errXmlWrongCRC");
            m_errXmlWrongSignature = ResourceLoaderStr.GetString("errXmlWrongSignature");
            m_errXmlWrongVersion = ResourceLoaderStr.GetString("errXmlWrongVersion");
            m_errXmlWrongCalcNotation = ResourceLoaderStr.GetString("errXmlWrongCalcNotation");
            m_errXmlWrongLocale = ResourceLoaderStr.GetString("errXmlWrongLocale");
            m_errXmlInformationNotFound = ResourceLoaderStr.GetString("errXmlInformationNotFound");

            // Warning texts, returned by getMessage for the three DBParamsLoading ids.
            m_warningDBParamsLoadingNoDBVersion = ResourceLoaderStr.GetString("warningDBParamsLoadingNoDBVersion");
            m_warningDBParamsLoadingNoDBLocaleID = ResourceLoaderStr.GetString("warningDBParamsLoadingNoDBLocaleID"); 
            m_warningDBParamsLoadingNoDBCurrentNotation = ResourceLoaderStr.GetString("warningDBParamsLoadingNoDBCurrentNotation");

            m_infoExportPortableDevicesStart = ResourceLoaderStr.GetString("infoExportPortableDevicesStart");
            m_infoExportPortableDevicesAbort = ResourceLoaderStr.GetString("infoExportPortableDevicesAbort");
            m_infoExportPortableDevicesFinish = ResourceLoaderStr.GetString("infoExportPortableDevicesFinish");

            m_infoImportPortableDevicesStart = ResourceLoaderStr.GetString("infoImportPortableDevicesStart");
            m_infoImportPortableDevicesAbort = ResourceLoaderStr.GetString("infoImportPortableDevicesAbort");
            m_infoImportPortableDevicesFinish = ResourceLoaderStr.GetString("infoImportPortableDevicesFinish");
            m_infoImportPortableDevicesDeviceAlreadyExist = ResourceLoaderStr.GetString("infoImportPortableDevicesDeviceAlreadyExist");
            m_infoImportPortableDevicesNothingToImport = ResourceLoaderStr.GetString("infoImportPortableDevicesNothingToImport");

            m_infoExportElementModelsStart = ResourceLoaderStr.GetString("infoExportElementModelsStart");
            m_infoExportElementModelsAbort = ResourceLoaderStr.GetString("infoExportElementModelsAbort");
            m_infoExportElementModelsFinish = ResourceLoaderStr.GetString("infoExportElementModelsFinish");

            m_infoExportOneElementModelStart = ResourceLoaderStr.GetString("infoExportOneElementModelStart");
            m_infoExportOneElementModelAbort = ResourceLoaderStr.GetString("infoExportOneElementModelAbort");
            m_infoExportOneElementModelFinish = ResourceLoaderStr.GetString("infoExportOneElementModelFinish");

            m_infoImportElementModelsStart = ResourceLoaderStr.GetString("infoImportElementModelsStart");
            m_infoImportElementModelsAbort = ResourceLoaderStr.GetString("infoImportElementModelsAbort");
            m_infoImportElementModelsFinish = ResourceLoaderStr.GetString("infoImportElementModelsFinish");
            m_infoImportElementModelsModelNameAlreadyExist = ResourceLoaderStr.GetString("infoImportElementModelsModelNameAlreadyExist");
            m_infoImportElementModelsModelGuidAlreadyExist = ResourceLoaderStr.GetString("infoImportElementModelsModelGuidAlreadyExist");
            m_infoImportElementModelsNothingToImport = ResourceLoaderStr.GetString("infoImportElementModelsNothingToImport");

            // Machine model export loads its batch and single-model texts together, six keys in a
            // row.
            m_infoExportMachineModelsStart = ResourceLoaderStr.GetString("infoExportMachineModelsStart");
            m_infoExportMachineModelsAbort = ResourceLoaderStr.GetString("infoExportMachineModelsAbort");
            m_infoExportMachineModelsFinish = ResourceLoaderStr.GetString("infoExportMachineModelsFinish");
            m_infoExportOneMachineModelStart = ResourceLoaderStr.GetString("infoExportOneMachineModelStart");
            m_infoExportOneMachineModelAbort = ResourceLoaderStr.GetString("infoExportOneMachineModelAbort");
            m_infoExportOneMachineModelFinish = ResourceLoaderStr.GetString("infoExportOneMachineModelFinish");

            // Nine keys, one for each ImportMachineModels case in getMessage.
            m_infoImportMachineModelsStart = ResourceLoaderStr.GetString("infoImportMachineModelsStart");
            m_infoImportMachineModelsAbort = ResourceLoaderStr.GetString("infoImportMachineModelsAbort");
            m_infoImportMachineModelsFinish = ResourceLoaderStr.GetString("infoImportMachineModelsFinish");
            m_infoImportMachineModelsModelNameAlreadyExist = ResourceLoaderStr.GetString("infoImportMachineModelsModelNameAlreadyExist");
            m_infoImportMachineModelsModelGuidAlreadyExist = ResourceLoaderStr.GetString("infoImportMachineModelsModelGuidAlreadyExist");
            m_infoImportMachineModelsElementModelNameAlreadyExist = ResourceLoaderStr.GetString("infoImportMachineModelsElementModelNameAlreadyExist");
            m_infoImportMachineModelsElementModelGuidAlreadyExist = ResourceLoaderStr.GetString("infoImportMachineModelsElementModelGuidAlreadyExist");
            m_infoImportMachineModelsModelRemovedFromImporting = ResourceLoaderStr.GetString("infoImportMachineModelsModelRemovedFromImporting");
            m_infoImportMachineModelsNothingToImport = ResourceLoaderStr.GetString("infoImportMachineModelsNothingToImport");

            // The remaining keys follow one pattern: info, then the level, then Start, Finish or
            // Abort, matching the names of the fields they fill.
            m_infoExportDatabaseStart = ResourceLoaderStr.GetString("infoExportDatabaseStart");
            m_infoExportDatabaseFinish = ResourceLoaderStr.GetString("infoExportDatabaseFinish");
            m_infoExportDatabaseAbort = ResourceLoaderStr.GetString("infoExportDatabaseAbort");
            
            m_infoImportDatabaseStart = ResourceLoaderStr.GetString("infoImportDatabaseStart");
            m_infoImportDatabaseFinish = ResourceLoaderStr.GetString("infoImportDatabaseFinish");
            m_infoImportDatabaseAbort = ResourceLoaderStr.GetString("infoImportDatabaseAbort");

            m_infoExportOrganizationStart = ResourceLoaderStr.GetString("infoExportOrganizationStart");
            m_infoExportOrganizationFinish = ResourceLoaderStr.GetString("infoExportOrganizationFinish");
            m_infoExportOrganizationAbort = ResourceLoaderStr.GetString("infoExportOrganizationAbort");

            m_infoExportPlantStart = ResourceLoaderStr.GetString("infoExportPlantStart");
            m_infoExportPlantFinish = ResourceLoaderStr.GetString("infoExportPlantFinish");
            m_infoExportPlantAbort = ResourceLoaderStr.GetString("infoExportPlantAbort");

            m_infoExportDivisionStart = ResourceLoaderStr.GetString("infoExportDivisionStart");
            m_infoExportDivisionFinish = ResourceLoaderStr.GetString("infoExportDivisionFinish");
            m_infoExportDivisionAbort = ResourceLoaderStr.GetString("infoExportDivisionAbort");

            m_infoExportShopStart = ResourceLoaderStr.GetString("infoExportShopStart");
            m_infoExportShopFinish = ResourceLoaderStr.GetString("infoExportShopFinish");
            m_infoExportShopAbort = ResourceLoaderStr.GetString("infoExportShopAbort");

            m_infoExportMachineStart = ResourceLoaderStr.GetString("infoExportMachineStart");
            m_infoExportMachineFinish = ResourceLoaderStr.GetString("infoExportMachineFinish");
            m_infoExportMachineAbort = ResourceLoaderStr.GetString("infoExportMachineAbort");

            // Set only after every field is assigned, so a partial load is never treated as
            // complete.
            m_fLocalizationLoaded = true;
        }
    }
}
