/*
 * Imports a database structure from an XML file into SQL Server through one shared SqlConnection.
 * It also provides the file helpers CreateXmlWriter and FinalizeXmlWriter, which create a file,
 * open its root element and, on success, close the document and pass the stream to XmlSigner.
 * ImportDatabase opens the document, builds a set of reusable SqlCommand objects, then calls the
 * Store... and Read... steps in a fixed order, raising progress events between them. Element model
 * import inserts each model, then its rotations and points, and then each point's channels, slide
 * bearing, rolling bearings and gearings. For models that share bands but not measures, it then
 * copies parameter links from the first populated channel and signal maps to the empty ones.
 * Per-model state lives in m_ModelElementID and the m_AddedUnder... maps, which are reset for
 * every model. Failures are logged and rethrown as VDEDBStructXmlException, and the input stream
 * is closed in every case.
 */
namespace Zenledor.VDEDatabaseStructXml
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Xml;
    using System.Collections.Generic;
    using Zenledor.VDECommonSrv;

    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Raised by FireProgressChanged with a percentage already clamped to 0..100.
        /// ImportDatabase raises it only at fixed milestones (0, 10, 20, 30, 60, 70, 95 and 100),
        /// so subscribers see coarse steps, not continuous progress.
        /// </summary>
        public event ProgressChangedDelegate ProgressChanged;

        /// <summary>
        /// Id of the element model being imported. AddElementModelToDB sets it before adding
        /// rotations and points, and LinkParamsAndFormulas passes it to ParamsInEMLink. After the
        /// loop it still holds the last model's id.
        /// </summary>
        private System.Guid m_ModelElementID = Guid.Empty;
        private System.Guid m_ChannelID = Guid.Empty;
        private System.Guid m_MachineModelID = Guid.Empty;

        /// <summary>
        /// Cleared by ReadModelElements before each element model, so its entries never carry over
        /// from one model to the next.
        /// </summary>
        private readonly Dictionary<System.Guid, int> m_AddedParameters = new Dictionary<Guid, int>();

        /// <summary>
        /// Map from a key to an inner Guid-to-int map, cleared at the start of each model and read
        /// after all of that model's points are added. A key whose inner map is empty receives the
        /// parameter keys of the first non-empty inner map. The int values are not read in this
        /// code.
        /// </summary>
        private readonly Dictionary<System.Guid, Dictionary<System.Guid, int>> m_AddedUnderWChannel =
            new Dictionary<Guid, Dictionary<Guid, int>>();

        /// <summary>
        /// Same shape and rule as the wave-channel map, used for envelope channels; the two maps
        /// are linked separately and never mixed.
        /// </summary>
        private readonly Dictionary<System.Guid, Dictionary<System.Guid, int>> m_AddedUnderEChannel =
            new Dictionary<Guid, Dictionary<Guid, int>>();

        /// <summary>
        /// Like the channel maps, but the inner values are Guids. LinkParamsAndFormulas passes each
        /// inner value, together with its key, to ParentChannelParameterLink.
        /// </summary>
        private readonly Dictionary<System.Guid, Dictionary<System.Guid, System.Guid>> m_AddedUnderWave =
            new Dictionary<Guid, Dictionary<Guid, Guid>>();

        /// <summary>
        /// Envelope counterpart of the wave map, paired with the envelope-channel map when links
        /// are copied.
        /// </summary>
        private readonly Dictionary<System.Guid, Dictionary<System.Guid, System.Guid>> m_AddedUnderEnvelope =
            new Dictionary<Guid, Dictionary<Guid, Guid>>();

        /// <summary>
        /// Only stores the connection and the name. Nothing here opens the connection, and every
        /// ExecuteNonQuery below needs it open. Localization data for VDEDBStructXmlException is
        /// loaded now, so its messages are ready before any import or export can fail.
        /// </summary>
        public DatabaseStructureExporterImporter(SqlConnection dbConnection, String dbName, IVDEventLogWriter dbEventLog)
        {
            this.m_dbConn = dbConnection;
            this.m_dbName = dbName;
            this.m_logWriter = new LogWriter(dbEventLog);

            VDEDBStructXmlException.LoadLocalizationData();
        }

        /// <summary>
        /// Runs a full import from the XML file at tmpFilePath. The steps run strictly in sequence
        /// on the same connection, and nothing in this method opens a transaction.
        /// </summary>
        public void ImportDatabase(string tmpFilePath)
        {
            try
            {
                FireProgressChanged(0);

                // Must run before any reading step, because the Add... helpers execute these
                // command objects. The commands are rebuilt on every import.
                InitElementModelCommands();
                // If parsing fails, OpenXmlDocument deletes the file before the exception reaches
                // the catch blocks below.
                XmlDocument XmlDoc = OpenXmlDocument(tmpFilePath);

                FireProgressChanged(10);

                // Fixed order: transducer models and portable devices come first, then element
                // models, machine models and the plant, then the remaining settings.
                StoreTransducerModels(XmlDoc);
                FireProgressChanged(20);
                StorePortableDevices(XmlDoc);

                FireProgressChanged(30);

                ReadModelElements(XmlDoc);

                FireProgressChanged(60);

                ReadMachineModel(XmlDoc);

                FireProgressChanged(70);
                ReadPlant(XmlDoc);

                FireProgressChanged(95);
                // No progress event is raised between these last reads; progress jumps from 95 to
                // 100 only after all of them succeed.
                ReadRecomendations(XmlDoc);

                ReadOutgoingMail(XmlDoc);
                ReadSendingSettings(XmlDoc);
                ReadStoreData(XmlDoc);

                FireProgressChanged(100);

                m_logWriter.WriteInfo(LogOperationType.ImportDatabase, LogMessage.ImportDatabase_Finish);
            }
            catch (VDEDBStructXmlException exception)
            {
                // An exception that is already of this type is logged only as an abort warning,
                // not in full, and is then wrapped again with the database name and the operation.
                m_logWriter.WriteWarning(LogOperationType.ImportDatabase, LogMessage.ImportDatabase_Abort);

                throw new VDEDBStructXmlException(exception, m_dbName, OperationType.ImportDatabase);
            }
            catch (Exception exception)
            {
                // Any other exception is written to the log in full before the abort warning. It
                // is then wrapped, so callers only ever see VDEDBStructXmlException.
                m_logWriter.WriteException(exception, LogOperationType.ImportDatabase);
                m_logWriter.WriteWarning(LogOperationType.ImportDatabase, LogMessage.ImportDatabase_Abort);

                throw new VDEDBStructXmlException(exception, m_dbName, OperationType.ImportDatabase);
            }
            finally
            {
                // Runs on success and on failure. If OpenXmlDocument had already closed the
                // stream, closing a FileStream a second time does nothing.
                CloseXmlDocument();
            }
        }

        public void ImportMachineModels(string tmpFilePath)
        {
        }

        public void ImportElementModels(string tmpFilePath)
        {
        }

        public void ImportPortableDevices(string tmpFilePath)
        {
        }

        /// <summary>
        /// Creates xmlFileName, or truncates it if it exists, and returns a writer positioned
        /// inside the root element VDEDatabaseStructure. Callers write child elements and must then
        /// call FinalizeXmlWriter. The path and stream are kept in m_xmlFileName and m_xmlFS, which
        /// FinalizeXmlWriter depends on, so only one file can be in progress at a time.
        /// </summary>
        private XmlWriter CreateXmlWriter(string xmlFileName)
        {
            m_xmlFileName = xmlFileName;
            m_xmlFS = new FileStream(m_xmlFileName, FileMode.Create, FileAccess.ReadWrite);
            try
            {
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                // Entitize writes line breaks in text as character references, so they are kept
                // exactly when the file is read back.
                writerSettings.NewLineHandling = NewLineHandling.Entitize;
                XmlWriter writer = XmlWriter.Create(m_xmlFS, writerSettings);

                writer.WriteStartElement("VDEDatabaseStructure");
                // The root carries a vs attribute filled from XmlSigner.GetNullHash at creation.
                // After the body is written, FinalizeXmlWriter passes the same stream to
                // XmlSigner.ComputeAndWriteFileHash.
                writer.WriteAttributeString("vs", XmlSigner.GetNullHash());

                return writer;
            }
            catch
            {
                // Cleanup
                m_xmlFS.Close();
                // If the writer cannot be set up, the newly created file is removed so no file
                // without a root element is left behind.
                System.IO.File.Delete(m_xmlFileName);
                
                throw;
            }
        }

        /// <summary>
        /// Finalize creation of xml document.
        /// </summary>
        /// <remarks>
        /// When an error has occured, no tags may be written. Otherwise the method writes closing ones.
        /// In addition, the file is destroyed as being invalid.
        /// </remarks>
        private void FinalizeXmlWriter(XmlWriter writer, bool fError)
        {
            try
            {
                if (!fError)
                {
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    // Closing the XmlWriter leaves m_xmlFS open, because CloseOutput defaults to
                    // false. This keeps the stream available for the hash step that follows.
                    writer.Close();

                    XmlSigner.ComputeAndWriteFileHash(m_xmlFS);
                }
            }
            catch
            {
                // Marks the file as invalid, so the finally block deletes it when closing tags,
                // flushing or hashing throws, and not only when the caller reported an error. The
                // original exception still propagates.
                fError = true;
                throw;
            }
            finally
            {
                // The stream is closed in every case; the file is deleted afterwards when fError
                // was set, either by the caller or by the catch block.
                m_xmlFS.Close();

                if (fError)
                    System.IO.File.Delete(m_xmlFileName);
            }
        }

        /// <summary>
        /// Opens xmlFileName read-only and loads the whole file into an XmlDocument. The stream
        /// stays open in m_xmlFS until CloseXmlDocument is called.
        /// </summary>
        private XmlDocument OpenXmlDocument(string xmlFileName)
        {
            m_xmlFileName = xmlFileName;
            m_xmlFS = new FileStream(m_xmlFileName, FileMode.Open, FileAccess.Read);
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.Load(m_xmlFS);

                return doc;
            }
            catch
            {
                m_xmlFS.Close();
                // On a load failure the input file itself is deleted after its stream is closed,
                // and the exception is then rethrown.
                System.IO.File.Delete(m_xmlFileName);

                throw;
            }
        }

        /// <summary>
        /// Closes whatever stream m_xmlFS holds. The field is not reset to null afterwards.
        /// </summary>
        private void CloseXmlDocument()
        {
            if (m_xmlFS != null)
                m_xmlFS.Close();
        }
#region ProgressIndicator
        /// <summary>
        /// Exposes the same field that FireProgressChanged updates; setting it directly raises no
        /// event.
        /// </summary>
        protected int currentProgress
        {
            get { return m_nCurrentProgressPercents; }
            set { m_nCurrentProgressPercents = value; }
        }

        private void FireProgressChanged(int percent)
        {
            // Clamps the value to 0..100, so 120 becomes 100 and -5 becomes 0. Both the stored
            // value and the event argument use the clamped number.
            percent = Math.Min(Math.Max(percent, 0), 100);
            this.m_nCurrentProgressPercents = percent;

            // The stored progress is updated even when nothing has subscribed to the event.
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs(percent));
            }
        }
        #endregion


        #region Database Structure Loading

        /// <summary>
        /// Builds one SqlCommand per command text, all bound to m_dbConn. Each Add... helper reuses
        /// its command and clears Parameters before adding new ones, so parameters from one row
        /// never leak into the next.
        /// </summary>
        private void InitElementModelCommands()
        {
            m_CmdAddElementModel = new SqlCommand(m_StrAddElementModelCommand, m_dbConn);
            m_CmdAddModelPointCommand = new SqlCommand(m_StrAddModelPointCommand, m_dbConn);
            m_CmdAddElementSlideBearingCommand = new SqlCommand(m_StrAddElementSlideBearingCommand, m_dbConn);
            m_CmdAddElementRollingBearingCommand = new SqlCommand(m_StrAddElementRollingBearingCommand, m_dbConn);
            m_CmdDeleteElementRollingBearingsCommand = new SqlCommand(m_StrDeleteElementRollingBearingsCommand, m_dbConn);
            m_CmdAddElementGearingCommand = new SqlCommand(m_StrAddElementGearingCommand, m_dbConn);
            m_CmdDeleteElementGearingsCommand = new SqlCommand(m_StrDeleteElementGearingsCommand, m_dbConn);
            m_CmdAddModelPointLinkCommand = new SqlCommand(m_StrAddModelPointLinkCommand, m_dbConn);
            m_CmdAddChannelCommand = new SqlCommand(m_StrAddChannelCommand, m_dbConn);
            m_CmdAddParameterCommand = new SqlCommand(m_StrAddParameterCommand, m_dbConn);
            m_CmdAddWaveCommand = new SqlCommand(m_StrAddWaveCommand, m_dbConn);
            m_CmdAddSpectrumWaveCommand = new SqlCommand(m_StrAddSpectrumWaveCommand, m_dbConn);
            m_CmdAddEnvelopeCommand = new SqlCommand(m_StrAddEnvelopeCommand, m_dbConn);
            m_CmdAddPassBandCommand = new SqlCommand(m_StrAddPassBandCommand, m_dbConn);
            m_CmdAddSpectrumEnvelopeCommand = new SqlCommand(m_StrAddSpectrumEnvelopeCommand, m_dbConn);
            m_CmdChannelParameterLinks = new SqlCommand(m_StrChannelParameterLinks, m_dbConn);
            m_CmdParentChannelParameterLinks = new SqlCommand(m_StrParentChannelParameterLinks, m_dbConn);
            m_CmdAddBandCommand = new SqlCommand(m_StrAddBandCommand, m_dbConn);
            m_CmdAddRelBandCommand = new SqlCommand(m_StrAddRelBandCommand, m_dbConn);
            m_CmdAddRemBandToBandLink = new SqlCommand(m_StrAddRemBandToBandLink, m_dbConn);
            m_CmdAddRemBandToRelBandLink = new SqlCommand(m_StrAddRemBandToRelBandLink, m_dbConn);
            m_CmdAddRotationCommand = new SqlCommand(m_StrAddRotationCommand, m_dbConn);
            m_CmdAddParametersEMLinks = new SqlCommand(m_StrAddParametersEMLinks, m_dbConn);

            m_CmdAddRegion = new SqlCommand(m_StrAddRegion, m_dbConn);

            m_CmdAddMachineModel = new SqlCommand(m_StrAddMachineModel, m_dbConn);
            m_CmdAddMachinePoint = new SqlCommand(m_StrAddMachinePoint, m_dbConn);
            m_CmdAddMachinePointElementLink = new SqlCommand(m_StrAddMachinePointElementLink, m_dbConn);
            m_CmdAddMachineModelElement = new SqlCommand(m_StrAddMachineModelElement, m_dbConn);
            m_CmdAddParametersMMLinks = new SqlCommand(m_StrAddParametersMMLinks, m_dbConn);
            m_CmdAddPointMMLinks = new SqlCommand(m_StrAddPointMMLinks, m_dbConn);

            m_CmdAddDeviceModel = new SqlCommand(m_StrAddDeviceModel, m_dbConn);
            m_CmdAddDeviceModelLink = new SqlCommand(m_StrAddDeviceModelLink, m_dbConn);
            m_CmdAddDeviceVibroCh = new SqlCommand(m_StrAddDeviceVibroCh, m_dbConn);
            m_CmdAddDeviceTachoCh = new SqlCommand(m_StrAddDeviceTachoCh, m_dbConn);
            m_CmdAddDeviceSauCh = new SqlCommand(m_StrAddDeviceSauCh, m_dbConn);

            m_CmdAddFamily = new SqlCommand(m_StrAddFamily, m_dbConn);
            m_CmdAddFamilyParameter = new SqlCommand(m_StrAddFamilyParameter, m_dbConn);

            m_CmdAddOrganization = new SqlCommand(m_StrAddOrganization, m_dbConn);
            m_CmdAddPlant = new SqlCommand(m_StrAddPlant, m_dbConn);
            m_CmdAddDivision = new SqlCommand(m_StrAddDivision, m_dbConn);
            m_CmdAddShop = new SqlCommand(m_StrAddShop, m_dbConn);
            m_CmdAddMachine = new SqlCommand(m_StrAddMachine, m_dbConn);
            m_CmdAddMachineElement = new SqlCommand(m_StrAddMachineElement, m_dbConn);
            m_CmdAddRoute = new SqlCommand(m_StrAddRoute, m_dbConn);
            m_CmdAddRoutePoint = new SqlCommand(m_StrAddRoutePoint, m_dbConn);
            m_CmdAddRouteTransducer = new SqlCommand(m_StrAddRouteTransducer, m_dbConn);
            m_CmdAddOnlineDevice = new SqlCommand(m_StrAddOnlineDevice, m_dbConn);
            m_CmdAddExtendedOnlineDevice = new SqlCommand(m_StrAddExtendedOnlineDevice, m_dbConn);
            m_CmdAddMachineBearings = new SqlCommand(m_StrAddMachineBearings, m_dbConn);
            m_CmdAddMachineRollingBearings = new SqlCommand(m_StrAddMachineRollingBearings, m_dbConn);
            m_CmdDeleteMachineRollingBearings = new SqlCommand(m_StrDeleteMachineRollingBearings, m_dbConn);

            m_CmdAddFormula = new SqlCommand(m_StrAddFormula, m_dbConn);
            m_CmdParameterMMLink = new SqlCommand(m_StrParameterMMLink, m_dbConn);
            m_CmdRotationLink = new SqlCommand(m_StrRotationLink, m_dbConn);

            m_CmdAddShopServer = new SqlCommand(m_StrAddShopServer, m_dbConn);

            m_CmdAddPhase = new SqlCommand(m_StrAddPhase, m_dbConn);
        }

        /// <summary>
        /// Uses only the first ElementModels element in the document. If there is none, the indexer
        /// returns null and SelectNodes throws, which ImportDatabase reports as an aborted import.
        /// </summary>
        private void ReadModelElements(XmlDocument XmlDoc)
        {
            XmlNode models = XmlDoc.GetElementsByTagName("ElementModels")[0];
            // Only direct ElementModel children are read, in document order.
            XmlNodeList list = models.SelectNodes("ElementModel");

            for (int i = 0; i < list.Count; i++)
            {
                XmlNode xmlModel = list.Item(i);
                m_AddedParameters.Clear();
                AddElementModelToDB(xmlModel);
            }
        }

        /// <summary>
        /// Inserts one element model and everything under it. The four m_AddedUnder... maps are
        /// cleared first, so link copying at the end sees only this model's entries. Every
        /// attribute read below is required: a missing one leaves its variable null, and reading
        /// Value then throws.
        /// </summary>
        private void AddElementModelToDB(XmlNode mnode)
        {
            m_AddedUnderEChannel.Clear();
            m_AddedUnderWChannel.Clear();
            m_AddedUnderEnvelope.Clear();
            m_AddedUnderWave.Clear();

            XmlAttributeCollection attrs = mnode.Attributes;
            XmlAttribute attrID = attrs["ID"];
            XmlAttribute attrName = attrs["Name"];
            XmlAttribute attrOrder = attrs["Order"];
            XmlAttribute attrManufacturer = attrs["Manufacturer"];
            XmlAttribute attrDevTypeID = attrs["DeviceType"];
            XmlAttribute attrMeasures = attrs["SameMeasures"];
            XmlAttribute attrBands = attrs["SameBands"];
            XmlNode xmlComment = mnode.SelectNodes("Comment")[0];

            m_CmdAddElementModel.Parameters.Clear();

            // new Guid throws FormatException if ID is not valid Guid text.
            Guid modelID = new Guid(attrID.Value);

            // Stored so that LinkParamsAndFormulas can pass this model's id to ParamsInEMLink.
            m_ModelElementID = modelID;

            // Convert.ToBoolean accepts True or False in any letter case; other text, such as 1,
            // throws FormatException.
            bool isSameMeasures = Convert.ToBoolean(attrMeasures.Value);
            bool isSameBands = Convert.ToBoolean(attrBands.Value);

            m_CmdAddElementModel.Parameters.AddWithValue("@Id", modelID);
            m_CmdAddElementModel.Parameters.AddWithValue("@Name", attrName.Value);
            // A missing Comment child is stored as an empty string, not as NULL.
            m_CmdAddElementModel.Parameters.AddWithValue("@Comment", xmlComment == null ? "" : xmlComment.InnerText);
            m_CmdAddElementModel.Parameters.AddWithValue("@OrderId", attrOrder.Value);
            m_CmdAddElementModel.Parameters.AddWithValue("@DevTypeId", attrDevTypeID.Value);
            m_CmdAddElementModel.Parameters.AddWithValue("@IsSameMeasures", isSameMeasures);
            m_CmdAddElementModel.Parameters.AddWithValue("@IsSameBands", isSameBands);
            m_CmdAddElementModel.Parameters.AddWithValue("@Manufacturer", attrManufacturer.Value);

            // The model row is written before its rotations and points, all of which receive
            // modelID.
            m_CmdAddElementModel.ExecuteNonQuery();

            //add rotations
            XmlNodeList rotNodes = mnode.SelectNodes("Rotations/Rotation");
            for (int i = 0; i < rotNodes.Count; i++)
            {
                AddRotationToDB(modelID, rotNodes[i]);
            }

            //add ElementModelPoint
            XmlNodeList mpnodes = mnode.SelectNodes("ModelPoints/ModelPoint");
            for (int j = 0; j < mpnodes.Count; j++)
            {
                AddModelPointToDB(modelID, mpnodes[j]);
            }

            // Links are copied only when SameMeasures is false and SameBands is true. In the other
            // three combinations, the links stay as each point added them.
            if (!isSameMeasures)
            {
                if (isSameBands)
                {
                    // Picks the first inner map, in enumeration order, that is non-empty. If every
                    // entry is empty, the variable ends up as the last (empty) map and nothing is
                    // copied; if the outer map has no entries, it stays null. Example: {A: {p1,
                    // p2}, B: {}} selects A's map, so B is later linked to p1 and p2.
                    Dictionary<Guid, int> firstEChannel = null;
                    foreach (KeyValuePair<Guid, Dictionary<Guid, int>> pair in m_AddedUnderEChannel)
                    {
                        firstEChannel = pair.Value;
                        if (firstEChannel.Count != 0)
                            break;
                    }

                    Dictionary<Guid, int> firstWChannel = null;
                    foreach (KeyValuePair<Guid, Dictionary<Guid, int>> pair in m_AddedUnderWChannel)
                    {
                        firstWChannel = pair.Value;
                        if (firstWChannel.Count != 0)
                            break;
                    }

                    // Same search over the signal maps, whose inner values are used later by
                    // ParentChannelParameterLink.
                    Dictionary<Guid, Guid> firstEnv = null;
                    foreach (KeyValuePair<Guid, Dictionary<Guid, Guid>> pair in m_AddedUnderEnvelope)
                    {
                        firstEnv = pair.Value;
                        if (firstEnv.Count != 0)
                            break;
                    }

                    Dictionary<Guid, Guid> firstWave = null;
                    foreach (KeyValuePair<Guid, Dictionary<Guid, Guid>> pair in m_AddedUnderWave)
                    {
                        firstWave = pair.Value;
                        if (firstWave.Count != 0)
                            break;
                    }

                    /***********Update links for all channels and signals***********/
                    LinkParamsAndFormulas(m_AddedUnderEChannel, firstEChannel,
                                          m_AddedUnderEnvelope, firstEnv);
                    // Wave channels are paired with wave signals, just as envelope channels are
                    // paired with envelope signals in the call above.
                    LinkParamsAndFormulas(m_AddedUnderWChannel, firstWChannel,
                                          m_AddedUnderWave, firstWave);
                }
            }
        }

        /// <summary>
        /// Copies links into every entry whose own inner map is empty, using chParams for channels
        /// and sgnParams for signals. Entries that are not empty, including the one the source map
        /// came from, are left as they are. chParams or sgnParams is null only when its outer map
        /// has no entries, so the loop that would read it never runs.
        /// </summary>
        private void LinkParamsAndFormulas(Dictionary<Guid, Dictionary<Guid, int>> underCh, Dictionary<Guid, int> chParams,
                                           Dictionary<Guid, Dictionary<Guid, Guid>> underSgn, Dictionary<Guid, Guid> sgnParams)
        {
            foreach (KeyValuePair<Guid, Dictionary<Guid, int>> pair in underCh)
            {
                if (pair.Value.Count == 0)
                {
                    foreach (KeyValuePair<Guid, int> formulaPair in chParams)
                    {
                        // Each empty channel gets two links per parameter key, made by
                        // ChannelParameterLink and ParentChannelParameterLink, with the channel
                        // key passed first to both.
                        ChannelParameterLink(pair.Key, formulaPair.Key);
                        ParentChannelParameterLink(pair.Key, formulaPair.Key);
                    }
                }
            }

            //Change for envelopes, waves and bands 

            foreach (KeyValuePair<Guid, Dictionary<Guid, Guid>> pair in underSgn)
            {
                if (pair.Value.Count == 0)
                {
                    foreach (KeyValuePair<Guid, Guid> formulaPair in sgnParams)
                    {
                        // For signals, ParentChannelParameterLink receives the inner value, not
                        // the signal key, in first position. ParamsInEMLink receives the current
                        // model id, the signal key and the parameter key.
                        ParentChannelParameterLink(formulaPair.Value, formulaPair.Key);
                        ParamsInEMLink(m_ModelElementID, pair.Key, formulaPair.Key);
                    }
                }
            }
        }


        /// <summary>
        /// Inserts one model point with an empty comment and links it to parentModel. It then adds
        /// the point's channels, slide bearing, rolling bearings and gearings in that order, all
        /// keyed by the ID attribute as pointID.
        /// </summary>
        private void AddModelPointToDB(System.Guid parentModel, System.Xml.XmlNode mpnode)
        {
            XmlAttributeCollection attrs = mpnode.Attributes;
            XmlAttribute attrID = attrs["ID"];
            XmlAttribute attrName = attrs["Name"];
            XmlAttribute attrOrder = attrs["Order"];
            XmlAttribute attrSuffix = attrs["Suffix"];

            Guid pointID = new Guid(attrID.Value);

            m_CmdAddModelPointCommand.Parameters.Clear();
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@PointSettingId", pointID);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Name", attrName.Value);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Suffix", attrSuffix.Value);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@OrderId", attrOrder.Value);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Comment", "");
            m_CmdAddModelPointCommand.ExecuteNonQuery();

            m_CmdAddModelPointLinkCommand.Parameters.Clear();
            m_CmdAddModelPointLinkCommand.Parameters.AddWithValue("@PointSettingId", pointID);
            m_CmdAddModelPointLinkCommand.Parameters.AddWithValue("@ElementModelSettingId", parentModel);
            m_CmdAddModelPointLinkCommand.ExecuteNonQuery();

            //add waveChannel and other
            XmlNodeList wcnodes = mpnode.SelectNodes("PointChannel");
            if (wcnodes != null)
            {
                for (int i = 0; i < wcnodes.Count; i++)
                {
                    AddWaveChannelToDB(pointID, wcnodes[i]);
                }
            }

            XmlNodeList ecnodes = mpnode.SelectNodes("EnvelopePointChannel");
            if (ecnodes != null)
            {
                for (int i = 0; i < ecnodes.Count; i++)
                {
                    AddEnvelopeChannelToDB(pointID, ecnodes[i]);
                }
            }

            // At most one SlideBearing is read per point, and all five of its attributes are
            // required.
            XmlNode xmlSlideBearing = mpnode.SelectSingleNode("SlideBearing");
            if (xmlSlideBearing != null)
            {
                XmlAttribute attrClearance = xmlSlideBearing.Attributes["Gap"];
                XmlAttribute attrTransducerValue1 = xmlSlideBearing.Attributes["TransducerValue1"];
                XmlAttribute attrTransducerValue2 = xmlSlideBearing.Attributes["TransducerValue2"];
                XmlAttribute attrInverseValue = xmlSlideBearing.Attributes["InverseValue"];
                XmlAttribute attrRotationNumber = xmlSlideBearing.Attributes["RotationNumber"];

                m_CmdAddElementSlideBearingCommand.Parameters.Clear();
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);
                // Convert.ToSingle and Convert.ToInt16 parse using the current culture's number
                // format. InverseValue must be integer text; True or False throws FormatException.
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@CLEARANCE", Convert.ToSingle(attrClearance.Value));
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@TRNS_REF_VALUE_1", Convert.ToSingle(attrTransducerValue1.Value));
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@TRNS_REF_VALUE_2", Convert.ToSingle(attrTransducerValue2.Value));
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@INVERSE_TRNS_VALUES", Convert.ToInt16(attrInverseValue.Value));
                m_CmdAddElementSlideBearingCommand.Parameters.AddWithValue("@ROTATION_NUMBER", Convert.ToInt16(attrRotationNumber.Value));
                m_CmdAddElementSlideBearingCommand.ExecuteNonQuery();
            }

            XmlNodeList rollingBearings = mpnode.SelectNodes("RollingBearing");
            if (rollingBearings != null) {
                // The delete command runs only when the file lists at least one RollingBearing,
                // and it always runs before the inserts. With no RollingBearing elements, it does
                // not run and no rows are added.
                if (rollingBearings.Count > 0) {
                    m_CmdDeleteElementRollingBearingsCommand.Parameters.Clear();
                    m_CmdDeleteElementRollingBearingsCommand.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);
                    m_CmdDeleteElementRollingBearingsCommand.ExecuteNonQuery();
                }
                for (int i = 0; i < rollingBearings.Count; i++)
                    AddRollingBearingToDB(pointID, rollingBearings[i]);
            }

            XmlNodeList gears = mpnode.SelectNodes("Gearing");
            if (gears != null) {
                // Same rule for gearings: the delete runs only when at least one Gearing is
                // listed, and before any insert.
                if (gears.Count > 0) {
                    m_CmdDeleteElementGearingsCommand.Parameters.Clear();
                    m_CmdDeleteElementGearingsCommand.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);
                    m_CmdDeleteElementGearingsCommand.ExecuteNonQuery();
                }
                for (int i = 0; i < gears.Count; i++)
                    AddGearingToDB(pointID, gears[i]);
            }
        }

        /// <summary>
        /// Inserts one rolling bearing for pointId. All sixteen attributes are required, and a
        /// missing one throws when its Value is read. Numeric text is parsed with the current
        /// culture.
        /// </summary>
        private void AddRollingBearingToDB(Guid pointId, XmlNode rbNode) {
            XmlAttribute attrName = rbNode.Attributes["Name"];
            XmlAttribute attrManufName = rbNode.Attributes["Manufacturer"];
            XmlAttribute attrRbType = rbNode.Attributes["Type"];
            XmlAttribute attrSource = rbNode.Attributes["Source"];
            XmlAttribute attrBPFI = rbNode.Attributes["BPFI"];
            XmlAttribute attrBPFO = rbNode.Attributes["BPFO"];
            XmlAttribute attrBSF = rbNode.Attributes["BSF"];
            XmlAttribute attrFTF = rbNode.Attributes["FTF"];
            XmlAttribute attrAdditionalName = rbNode.Attributes["AdditionalName"];
            XmlAttribute attrComments = rbNode.Attributes["Comments"];
            XmlAttribute attrInnerRingDiam = rbNode.Attributes["InnerRingDiameter"];
            XmlAttribute attrOuterRingDiam = rbNode.Attributes["OuterRingDiameter"];
            XmlAttribute attrContactAngle = rbNode.Attributes["ContactAngle"];
            XmlAttribute attrRollingElementsDiam = rbNode.Attributes["RollingElementsDiameter"];
            XmlAttribute attrRollingElementsNum = rbNode.Attributes["RollingElementsNumber"];
            XmlAttribute attrRotationNumber = rbNode.Attributes["RotationNumber"];

            m_CmdAddElementRollingBearingCommand.Parameters.Clear();

            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@POINT_SETTING_ID", pointId);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@NAME", attrName.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@MANUFACTURER_NAME", attrManufName.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@ROLLING_BEARING_TYPE_NAME", attrRbType.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@SOURCE", attrSource.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@BPFI", Convert.ToSingle(attrBPFI.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@BPFO", Convert.ToSingle(attrBPFO.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@BSF", Convert.ToSingle(attrBSF.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@FTF", Convert.ToSingle(attrFTF.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@ADDITIONAL_NAME", attrAdditionalName.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@COMMENT", attrComments.Value);
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@INNER_RING_DIAMETER", Convert.ToSingle(attrInnerRingDiam.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@OUTER_RING_DIAMETER", Convert.ToSingle(attrOuterRingDiam.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@CONTACT_ANGLE", Convert.ToSingle(attrContactAngle.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@ROLLING_ELEMENTS_DIAMETER", Convert.ToSingle(attrRollingElementsDiam.Value));
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@ROLLING_ELEMENTS_NUMBER", Convert.ToSingle(attrRollingElementsNum.Value));
            // ROTATION_NUMBER must fit in Int16; text such as 40000 throws OverflowException and
            // aborts the whole import.
            m_CmdAddElementRollingBearingCommand.Parameters.AddWithValue("@ROTATION_NUMBER", Convert.ToInt16(attrRotationNumber.Value));

            m_CmdAddElementRollingBearingCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one gearing for pointId. TeethNumber is parsed as Int32 and RotationNumber as
        /// Int16, so a rotation number above 32767, such as 70000, throws OverflowException.
        /// </summary>
        private void AddGearingToDB(Guid pointId, XmlNode gearingNode) {
            XmlAttribute attrName = gearingNode.Attributes["Name"];
            XmlAttribute attrTeethNum = gearingNode.Attributes["TeethNumber"];
            XmlAttribute attrRotationNumber = gearingNode.Attributes["RotationNumber"];

            m_CmdAddElementGearingCommand.Parameters.Clear();
            m_CmdAddElementGearingCommand.Parameters.AddWithValue("@POINT_SETTING_ID", pointId);
            m_CmdAddElementGearingCommand.Parameters.AddWithValue("@GEARING_NAME", attrName.Value);
            m_CmdAddElementGearingCommand.Parameters.AddWithValue("@TEETH_NUMBER", Convert.ToInt32(attrTeethNum.Value));
            m_CmdAddElementGearingCommand.Parameters.AddWithValue("@ROTATION_NUMBER", Convert.ToInt16(attrRotationNumber.Value));

            m_CmdAddElementGearingCommand.ExecuteNonQuery();
        }

        #endregion
    }
}
