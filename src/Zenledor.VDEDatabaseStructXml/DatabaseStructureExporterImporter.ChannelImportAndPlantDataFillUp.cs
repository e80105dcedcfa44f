/*
 * Imports the channels of an element model point from XML into the database, and reads the whole
 * plant structure back out of the database for export. On import, a channel node is written first,
 * then its signal parameter with its wave or envelope settings, then the parameters under
 * ControlParameters. Parameters are written once per id, tracked in m_AddedParameters, while links
 * are made again for every channel. The SQL commands are held in fields and reused, so each write
 * clears their parameters first. On export, FillUpWholePlantStructureData queries each level of
 * the hierarchy after its parent level and attaches rows through dictionaries built by the earlier
 * queries, reporting progress at fixed steps.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml
{
    public partial class DatabaseStructureExporterImporter
    {
        #region Element model channels (import)

        /// <summary>
        /// Adds a &lt;PointChannel&gt; of a model point: the channel, its wave signal (parameter,
        /// wave and spectrum settings) and the control parameters, bands and formulas under it.
        /// </summary>
        private void AddWaveChannelToDB(Guid pointID, XmlNode chnode)
        {
            // AddChannelToDB also stores this channel's id in m_ChannelID before the signal and
            // control parameters are processed.
            Guid channelID = AddChannelToDB(pointID, chnode);

            // Signal and its ParameterProperties are dereferenced at once, so a channel node
            // without them throws a NullReferenceException, and an ID that is not a GUID throws a
            // FormatException.
            XmlNode signalNode = chnode.SelectSingleNode("Signal");
            XmlNode signalParamNode = signalNode.SelectSingleNode("ParameterProperties");
            Guid signalParamID = new Guid(signalParamNode.Attributes["ID"].Value);

            // The channels of one point share their signal parameter, so its rows are written
            // for the first channel only; every channel gets its own links.
            if (!m_AddedParameters.ContainsKey(signalParamID))
            {
                AddParameterToDB(signalParamNode);
                // The value stored is the count before the add, so it records insertion order: the
                // first parameter added gets 0, the next 1, and so on.
                m_AddedParameters.Add(signalParamID, m_AddedParameters.Count);
                // AddWaveToDB reads attributes of both the WaveProperties and the Spectrum node,
                // so a new signal parameter needs both.
                AddWaveToDB(signalParamID, signalNode.SelectSingleNode("WaveProperties"), signalNode.SelectSingleNode("Spectrum"));
            }
            // These two links are outside the if, so a second channel of the same point still gets
            // its own links to the shared signal parameter.
            ChannelParameterLink(channelID, signalParamID);
            ParentChannelParameterLink(channelID, signalParamID);

            // The vibration type and the wave dictionaries keep what this channel adds apart from
            // the entries of envelope channels, which pass their own dictionaries.
            AddChannelControlParametersToDB(channelID, signalParamID, SignalTypes.Vibration,
                chnode.SelectSingleNode("ControlParameters"), m_AddedUnderWChannel, m_AddedUnderWave);
        }

        /// <summary>
        /// Adds an &lt;EnvelopePointChannel&gt; of a model point, as AddWaveChannelToDB does for a
        /// wave channel, with envelope settings, pass bands and envelope spectrum.
        /// </summary>
        private void AddEnvelopeChannelToDB(Guid pointID, XmlNode chnode)
        {
            Guid channelID = AddChannelToDB(pointID, chnode);

            XmlNode signalNode = chnode.SelectSingleNode("Signal");
            XmlNode signalParamNode = signalNode.SelectSingleNode("ParameterProperties");
            Guid signalParamID = new Guid(signalParamNode.Attributes["ID"].Value);

            if (!m_AddedParameters.ContainsKey(signalParamID))
            {
                AddParameterToDB(signalParamNode);
                m_AddedParameters.Add(signalParamID, m_AddedParameters.Count);
                // Unlike the wave path, the settings come from EnvelopeProperties, and the signal
                // type below is Envelope.
                AddEnvelopeToDB(signalParamID, signalNode.SelectSingleNode("EnvelopeProperties"), signalNode.SelectSingleNode("Spectrum"));
            }
            ChannelParameterLink(channelID, signalParamID);
            ParentChannelParameterLink(channelID, signalParamID);

            AddChannelControlParametersToDB(channelID, signalParamID, SignalTypes.Envelope,
                chnode.SelectSingleNode("ControlParameters"), m_AddedUnderEChannel, m_AddedUnderEnvelope);
        }

        /// <summary>
        /// Inserts one channel row from the node's attributes and returns the channel id. Name is
        /// always written empty. Direction, SynchroGroup, Number and Angle must be present and hold
        /// integer text, or the call throws before the insert.
        /// </summary>
        private Guid AddChannelToDB(Guid pointID, XmlNode chnode)
        {
            XmlAttributeCollection attrs = chnode.Attributes;

            Guid channelID = new Guid(attrs["ID"].Value);
            m_ChannelID = channelID;

            // The command object is shared by every channel, so without Clear the parameters of
            // the previous channel would remain and the names would repeat.
            m_CmdAddChannelCommand.Parameters.Clear();
            m_CmdAddChannelCommand.Parameters.AddWithValue("@ChannelSettingId", channelID);
            m_CmdAddChannelCommand.Parameters.AddWithValue("@PointSettingId", pointID);
            m_CmdAddChannelCommand.Parameters.AddWithValue("@Name", "");
            m_CmdAddChannelCommand.Parameters.AddWithValue("@DirectionTypeId", Convert.ToInt32(attrs["Direction"].Value));
            m_CmdAddChannelCommand.Parameters.AddWithValue("@SyncGroupId", Convert.ToInt32(attrs["SynchroGroup"].Value));
            m_CmdAddChannelCommand.Parameters.AddWithValue("@ChannelNumber", Convert.ToInt32(attrs["Number"].Value));
            m_CmdAddChannelCommand.Parameters.AddWithValue("@Angle", Convert.ToInt32(attrs["Angle"].Value));
            // The row is inserted before the id is returned, so the links the callers make next
            // refer to a channel already written.
            m_CmdAddChannelCommand.ExecuteNonQuery();

            return channelID;
        }

        private void AddWaveToDB(Guid parameterId, XmlNode wnode, XmlNode spnode)
        {
            XmlAttributeCollection wattrs = wnode.Attributes;
            Guid waveId = new Guid(wattrs["ID"].Value);

            m_CmdAddWaveCommand.Parameters.Clear();
            m_CmdAddWaveCommand.Parameters.AddWithValue("@WaveSettingId", waveId);
            m_CmdAddWaveCommand.Parameters.AddWithValue("@ParameterSettingId", parameterId);
            // Imported waves are always written as not synchronous.
            m_CmdAddWaveCommand.Parameters.AddWithValue("@IsSyncro", 0);
            // Convert.ToSingle on a string parses it with the current culture, so these attribute
            // values must use that culture's number format.
            m_CmdAddWaveCommand.Parameters.AddWithValue("@HighFrequency", Convert.ToSingle(wattrs["HighFrequency"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@LowFrequency", Convert.ToSingle(wattrs["LowFrequency"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@Samples", Convert.ToInt32(wattrs["Samples"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@AverageTypeId", Convert.ToInt32(wattrs["AverageType"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@AverageSyncTypeId", Convert.ToInt32(wattrs["AverageSyncType"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@AverageNumber", Convert.ToInt32(wattrs["AverageNumber"].Value));
            m_CmdAddWaveCommand.Parameters.AddWithValue("@AverageAttenuation", Convert.ToSingle(wattrs["AverageAttenuation"].Value));
            m_CmdAddWaveCommand.ExecuteNonQuery();

            // The spectrum attribute names differ from the parameter names. For example,
            // HighFrequency fills @HighFreq, and AverageType fills @SpecAverageTypeId.
            XmlAttributeCollection spattrs = spnode.Attributes;
            m_CmdAddSpectrumWaveCommand.Parameters.Clear();
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpectrumId", new Guid(spattrs["ID"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@WaveId", waveId);
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpectrumTypeId", Convert.ToInt32(spattrs["SpectrumType"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@HighFreq", Convert.ToSingle(spattrs["HighFrequency"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@LowFreq", Convert.ToSingle(spattrs["LowFrequency"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@Lines", Convert.ToInt32(spattrs["Lines"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@WindowTypeId", Convert.ToInt32(spattrs["WindowType"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@OverlapValue", Convert.ToSingle(spattrs["OverlapValue"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpecAverageTypeId", Convert.ToInt32(spattrs["AverageType"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpecAverageSyncTypeId", Convert.ToInt32(spattrs["AverageSyncType"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpecAverageAttenuation", Convert.ToSingle(spattrs["AverageAttenuation"].Value));
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@SpecAverageNumber", Convert.ToInt32(spattrs["AverageNumber"].Value));
            // The spectrum comment is always written empty.
            m_CmdAddSpectrumWaveCommand.Parameters.AddWithValue("@Comment", "");
            m_CmdAddSpectrumWaveCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds the children of &lt;ControlParameters&gt;: calculated parameters and bands hang off
        /// the signal parameter (TPARAMS_IN_EM_LINKS), formulas off the channel
        /// (TCHANNEL_PARAMETER_LINKS). A parameter already added for another channel of the model
        /// is only linked again. What each channel and signal received is recorded for the
        /// same-bands linking in AddElementModelToDB.
        /// </summary>
        private void AddChannelControlParametersToDB(Guid channelID, Guid signalParamID, SignalTypes signalType, XmlNode controlNode,
            Dictionary<Guid, Dictionary<Guid, int>> addedUnderChannel, Dictionary<Guid, Dictionary<Guid, Guid>> addedUnderSignal)
        {
            // Gets or creates the channel's record. It is created even when there are no control
            // parameters, so every imported channel has an entry, possibly empty.
            Dictionary<Guid, int> channelParams;
            if (!addedUnderChannel.TryGetValue(channelID, out channelParams))
            {
                channelParams = new Dictionary<Guid, int>();
                addedUnderChannel.Add(channelID, channelParams);
            }

            // The same get-or-create is done for the signal parameter. Channels that share a
            // signal also share this one dictionary.
            Dictionary<Guid, Guid> signalParams;
            if (!addedUnderSignal.TryGetValue(signalParamID, out signalParams))
            {
                signalParams = new Dictionary<Guid, Guid>();
                addedUnderSignal.Add(signalParamID, signalParams);
            }

            // This return comes after both entries exist, so a channel without ControlParameters
            // still appears in both dictionaries.
            if (controlNode == null)
                return;

            // A remaining band refers to relative bands that may follow it, so its links are made
            // once every band of the channel is in the database.
            List<KeyValuePair<Guid, Guid>> remBandLinks = new List<KeyValuePair<Guid, Guid>>();

            // ChildNodes also yields comments and text nodes. Only elements are handled.
            foreach (XmlNode node in controlNode.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;

                XmlNode parnode = node.SelectSingleNode("ParameterProperties");
                Guid parameterID = new Guid(parnode.Attributes["ID"].Value);
                // isNew decides whether rows are written. Links below are made on every pass, so a
                // parameter met again on another channel is only linked.
                bool isNew = !m_AddedParameters.ContainsKey(parameterID);
                if (isNew)
                {
                    AddParameterToDB(parnode);
                    m_AddedParameters.Add(parameterID, m_AddedParameters.Count);
                }

                // A Formula element hangs off the channel. Any other element name is handled as a
                // calculated parameter or band on the signal parameter.
                if (node.Name == "Formula")
                {
                    XmlNode formulaNode = node.SelectSingleNode("FormulaProperties");
                    // The formula row is written with the parameter only. The dependence below is
                    // built for every channel.
                    if (isNew)
                        AddFormula(parameterID, formulaNode);
                    ChannelParameterLink(channelID, parameterID);
                    ParentChannelParameterLink(channelID, parameterID);
                    BuildFormulaDependenceME(signalType, signalParamID, channelID, parameterID, formulaNode, m_dbConn);
                    // The value is the position within this channel. For example, the first
                    // formula of a channel gets 0 and the second gets 1.
                    if (!channelParams.ContainsKey(parameterID))
                        channelParams.Add(parameterID, channelParams.Count);
                }
                else
                {
                    // The link uses m_ModelElementID, so the current element model id must be set
                    // before channels are imported.
                    ParamsInEMLink(m_ModelElementID, signalParamID, parameterID);
                    ParentChannelParameterLink(channelID, parameterID);
                    // The first channel that brings a parameter is kept. Later channels with the
                    // same signal do not replace it.
                    if (!signalParams.ContainsKey(parameterID))
                        signalParams.Add(parameterID, channelID);

                    XmlNode bandNode = node.SelectSingleNode("BandProperties");
                    // A node without BandProperties is a plain calculated parameter. Band rows,
                    // phases and relative band links are handled only when the parameter is new.
                    if (bandNode != null && isNew)
                    {
                        AddBandToDB(parameterID, bandNode);

                        // A band may carry a Phase, which has its own parameter. The phase is
                        // written, linked to the band parameter and given its regions only when
                        // its id is new, so a phase seen before gets no further links from this
                        // channel.
                        XmlNode phaseNode = bandNode.SelectSingleNode("Phase");
                        if (phaseNode != null)
                        {
                            XmlNode phaseParNode = phaseNode.SelectSingleNode("ParameterProperties");
                            Guid phaseID = new Guid(phaseParNode.Attributes["ID"].Value);
                            if (!m_AddedParameters.ContainsKey(phaseID))
                            {
                                AddParameterToDB(phaseParNode);
                                m_AddedParameters.Add(phaseID, m_AddedParameters.Count);
                                AddPhaseToDB(phaseID);
                                ParamsInEMLink(m_ModelElementID, parameterID, phaseID);
                                ParentChannelParameterLink(channelID, phaseID);
                                AddParameterRegionsToDB(channelID, phaseID, phaseNode);
                            }
                        }

                        // RelBand elements are read from the control element itself, not from
                        // BandProperties. Each one is kept as a pair of this band's id and the id
                        // in ParameterSettingID.
                        XmlNodeList relBands = node.SelectNodes("RelBand");
                        for (int i = 0; i < relBands.Count; i++)
                        {
                            remBandLinks.Add(new KeyValuePair<Guid, Guid>(parameterID,
                                new Guid(relBands[i].Attributes["ParameterSettingID"].Value)));
                        }
                    }
                }

                // Regions come after the parameter's formula or band rows and are written only for
                // a new parameter.
                if (isNew)
                    AddParameterRegionsToDB(channelID, parameterID, node);
            }

            // The loop runs after every child has been processed, so a relative band that appears
            // later in the XML is already in the database when it is linked.
            foreach (KeyValuePair<Guid, Guid> link in remBandLinks)
            {
                AddRemBandLinkToRelBand(link.Key, link.Value);
            }
        }

        /// <summary>
        /// Each region of a parameter gets its own parameter, linked to the parameter within the
        /// element model, before the region row is written.
        /// </summary>
        private void AddParameterRegionsToDB(Guid channelID, Guid parameterID, XmlNode node)
        {
            // A node with no Regions/Region elements gives an empty list, and nothing is written.
            XmlNodeList regions = node.SelectNodes("Regions/Region");
            for (int i = 0; i < regions.Count; i++)
            {
                // The region parameter is added with the id AddParameterToDB returns and is not
                // entered in m_AddedParameters, so nothing here skips it on a repeated call.
                Guid regionParamID = AddParameterToDB(regions[i].SelectSingleNode("ParameterProperties"));
                ParamsInEMLink(m_ModelElementID, parameterID, regionParamID);
                ParentChannelParameterLink(channelID, regionParamID);
                AddRegionToDB(regionParamID, regions[i].SelectSingleNode("RegionProperties"));
            }
        }

        #endregion

        #region Plant structure (export)

        /// <summary>
        /// Reads organisations, plants, divisions, shops (with their server address), machines
        /// (elements, online devices, slide and rolling bearings, gearings) and routes (points,
        /// channels and transducers) from the database into the export containers.
        /// </summary>
        private void FillUpWholePlantStructureData(out Dictionary<Guid, Exporter.OrganizationData> organizations,
            float progressValueMin, float progressValueMax)
        {
            // Maps the 0 to 100 steps used below onto the caller's range. For example, with min 10
            // and max 50 the factor is 0.4, so step 20 reports 10 + 8 = 18.
            float factor = (progressValueMax - progressValueMin) / 100;
            // The out parameter is assigned first, and every level below is attached to objects
            // reachable from it.
            organizations = new Dictionary<Guid, Exporter.OrganizationData>();
            Dictionary<Guid, Exporter.PlantData> plants = new Dictionary<Guid, Exporter.PlantData>();
            Dictionary<Guid, Exporter.WorkShopData> shops = new Dictionary<Guid, Exporter.WorkShopData>();
            Dictionary<Guid, Exporter.MachineData> machines = new Dictionary<Guid, Exporter.MachineData>();

            FireProgressChanged(Convert.ToInt32(progressValueMin));

            // NOLOCK reads the table without shared locks, so rows from uncommitted transactions
            // may be seen.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT ORGANIZATION_ID, NAME, CODE, COMMENT, ORDER_NUMBER
                FROM TORGANIZATIONS(NOLOCK)
                ORDER BY ORDER_NUMBER", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Organization organization = new Organization();
                    organization.Identifier = (Guid)reader["ORGANIZATION_ID"];
                    organization.Name = ToStr(reader["NAME"]);
                    // Text columns pass through ToStr, which maps NULL to an empty string.
                    // Convert.ToInt32 throws on DBNull, so CODE and ORDER_NUMBER must not be NULL.
                    organization.Code = Convert.ToInt32(reader["CODE"]);
                    organization.Comments = ToStr(reader["COMMENT"]);
                    organization.OrderNumer = Convert.ToInt32(reader["ORDER_NUMBER"]);
                    // Dictionary.Add throws on a duplicate key, so each organization id must occur
                    // once. The same holds for the plant, shop, machine and route dictionaries
                    // below.
                    organizations.Add(organization.Identifier, new Exporter.OrganizationData(organization));
                }
            }

            using (SqlCommand cmd = new SqlCommand(@"
                SELECT PLANT_ID, NAME, CODE, COMMENT, ORDER_NUMBER, ORGANIZATION_ID
                FROM TPLANTS(NOLOCK)
                ORDER BY ORDER_NUMBER", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.OrganizationData organization;
                    // A plant whose organization was not loaded is skipped, and so are its
                    // divisions, shops and everything below them, since those look their parent up
                    // in the flat dictionaries.
                    if (!organizations.TryGetValue((Guid)reader["ORGANIZATION_ID"], out organization))
                        continue;

                    Plant plant = new Plant();
                    plant.Identifier = (Guid)reader["PLANT_ID"];
                    plant.Name = ToStr(reader["NAME"]);
                    plant.Code = Convert.ToInt32(reader["CODE"]);
                    plant.Comments = ToStr(reader["COMMENT"]);
                    plant.OrderNumer = Convert.ToInt32(reader["ORDER_NUMBER"]);
                    Exporter.PlantData plantData = new Exporter.PlantData(plant);
                    organization.Plants.Add(plant.Identifier, plantData);
                    // The flat plants dictionary lets divisions and shops find their plant
                    // directly, without walking the organizations.
                    plants.Add(plant.Identifier, plantData);
                }
            }

            using (SqlCommand cmd = new SqlCommand(@"
                SELECT DIVISION_ID, NAME, ORDER_NUMBER, SUBDIVISION_ID, PLANT_ID
                FROM TDIVISIONS(NOLOCK)
                ORDER BY ORDER_NUMBER", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.PlantData plant;
                    if (!plants.TryGetValue((Guid)reader["PLANT_ID"], out plant))
                        continue;

                    Division division = new Division();
                    division.Identifier = (Guid)reader["DIVISION_ID"];
                    division.Name = ToStr(reader["NAME"]);
                    division.OrderNumer = Convert.ToInt32(reader["ORDER_NUMBER"]);
                    // A NULL SUBDIVISION_ID becomes Guid.Empty through ToGuid.
                    plant.Divisions.Add(division.Identifier, new Exporter.DivisionData(division, ToGuid(reader["SUBDIVISION_ID"])));
                }
            }

            // The subquery returns one server address per shop, or NULL when the shop has none. No
            // order is given, so with several servers any one of them may be chosen.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT S.SHOP_ID, S.NAME, S.CODE, S.COMMENT, S.ORDER_NUMBER, S.PLANT_ID, S.DIVISION_ID,
                    (SELECT TOP 1 SS.ADDRESS FROM TSHOP_SERVERS(NOLOCK) SS WHERE SS.SHOP_ID = S.SHOP_ID) AS ADDRESS
                FROM TSHOPS(NOLOCK) S
                ORDER BY S.ORDER_NUMBER", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.PlantData plant;
                    if (!plants.TryGetValue((Guid)reader["PLANT_ID"], out plant))
                        continue;

                    WorkShop shop = new WorkShop();
                    shop.Identifier = (Guid)reader["SHOP_ID"];
                    shop.Name = ToStr(reader["NAME"]);
                    shop.Code = Convert.ToInt32(reader["CODE"]);
                    shop.Comments = ToStr(reader["COMMENT"]);
                    shop.OrderNumer = Convert.ToInt32(reader["ORDER_NUMBER"]);
                    // A shop with no server row gets the SHOP_SERVER_NOT_FOUND text instead of an
                    // address.
                    string address = reader["ADDRESS"] is DBNull ? SHOP_SERVER_NOT_FOUND : (string)reader["ADDRESS"];
                    Exporter.WorkShopData shopData = new Exporter.WorkShopData(shop, address, ToGuid(reader["DIVISION_ID"]));
                    plant.WorkShops.Add(shop.Identifier, shopData);
                    shops.Add(shop.Identifier, shopData);
                }
            }

            // Organizations, plants, divisions and shops make up the first 20 percent of the
            // range.
            FireProgressChanged(Convert.ToInt32(factor * 20 + progressValueMin));

            using (SqlCommand cmd = new SqlCommand(@"
                SELECT MACHINE_ID, NAME, SERIAL_NUMBER, NUMBER, ORDER_ID, MACHINE_MODEL_SETTING_ID,
                    SHOP_ID, COMMENT, SHORT_MACHINE_ID, IS_SEND_MAIL
                FROM TMACHINES(NOLOCK)
                ORDER BY ORDER_ID", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.WorkShopData shop;
                    if (!shops.TryGetValue((Guid)reader["SHOP_ID"], out shop))
                        continue;

                    MachineDO machineDO = new MachineDO();
                    machineDO.Properties.Identifier = (Guid)reader["MACHINE_ID"];
                    machineDO.Properties.Name = ToStr(reader["NAME"]);
                    machineDO.Properties.SerialNumber = ToStr(reader["SERIAL_NUMBER"]);
                    machineDO.Properties.Number = Convert.ToInt32(reader["NUMBER"]);
                    machineDO.Properties.OrderNumer = Convert.ToInt32(reader["ORDER_ID"]);
                    machineDO.Properties.Comments = ToStr(reader["COMMENT"]);
                    machineDO.MachineModelID = (Guid)reader["MACHINE_MODEL_SETTING_ID"];
                    machineDO.ShortMachineId = Convert.ToInt32(reader["SHORT_MACHINE_ID"]);
                    // A NULL IS_SEND_MAIL leaves IsSendMail at whatever MachineDO sets by default.
                    // Any nonzero value means true.
                    if (!(reader["IS_SEND_MAIL"] is DBNull))
                        machineDO.IsSendMail = Convert.ToInt32(reader["IS_SEND_MAIL"]) != 0;
                    Exporter.MachineData machineData = new Exporter.MachineData(machineDO);
                    shop.Machines.Add(machineDO.Properties.Identifier, machineData);
                    machines.Add(machineDO.Properties.Identifier, machineData);
                }
            }

            // No ORDER BY is given, so elements are added to their machine in whatever order the
            // server returns them.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT ELEMENT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_ID, SERIAL_NUMBER, COMMENT
                FROM TELEMENTS(NOLOCK)", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.MachineData machine;
                    if (!machines.TryGetValue((Guid)reader["MACHINE_ID"], out machine))
                        continue;

                    ElementDO element = new ElementDO();
                    element.Properties.Identifier = (Guid)reader["ELEMENT_ID"];
                    element.ElementModelId = (Guid)reader["ELEMENT_MODEL_IN_MM_SETTING_ID"];
                    element.Properties.SerialNumber = ToStr(reader["SERIAL_NUMBER"]);
                    element.Properties.Comments = ToStr(reader["COMMENT"]);
                    machine.Elements.Add(element.Properties.Identifier, element);
                }
            }

            // The device group of the device type decides between a plain and an extended
            // (network) device, as the device list of the server does.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT OD.ONLINE_DEVICE_ID, OD.SERIAL_NUMBER, OD.PORT, OD.SPEED, OD.ADDRESS, OD.ONLINE_DEVICE_MODEL_ID,
                    OD.MACHINE_ID, OD.LOGICAL_NUMBER, OD.DNS_NAME, OD.TCP_PORT, OD.FTP_PORT, DT.GROUP_TYPE_ID
                FROM TONLINE_DEVICES(NOLOCK) OD
                    JOIN TONLINE_DEVICE_MODELS(NOLOCK) ODM ON ODM.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID
                    JOIN TDEVICE_TYPES(NOLOCK) DT ON DT.DEVICE_TYPE_ID = ODM.DEVICE_TYPE_ID", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.MachineData machine;
                    if (!machines.TryGetValue((Guid)reader["MACHINE_ID"], out machine))
                        continue;

                    // The device group from the joined type table is passed to the OnLineDeviceDO
                    // constructor. The runtime type of device.Properties is then tested to choose
                    // which columns are read.
                    OnLineDeviceDO device = new OnLineDeviceDO((DeviceGroups)EnumerationConverter.ConvertToEnumValue(
                        typeof(DeviceGroups), Convert.ToInt32(reader["GROUP_TYPE_ID"])));
                    bool isExtended = device.Properties is ExtendedOnlineDevice;
                    device.Properties.Identifier = (Guid)reader["ONLINE_DEVICE_ID"];
                    device.Properties.SerialNumber = ToStr(reader["SERIAL_NUMBER"]);
                    device.Properties.Port = Convert.ToInt32(reader["PORT"]);
                    device.Properties.BaudRate = Convert.ToInt32(reader["SPEED"]);
                    device.Properties.Address = Convert.ToInt32(reader["ADDRESS"]);
                    device.Properties.LogicalNumber = Convert.ToInt32(reader["LOGICAL_NUMBER"]);
                    device.OnLineDeviceModelId = (Guid)reader["ONLINE_DEVICE_MODEL_ID"];
                    if (isExtended)
                    {
                        ExtendedOnlineDevice extended = (ExtendedOnlineDevice)device.Properties;
                        extended.DNS_Name = ToStr(reader["DNS_NAME"]);
                        // NULL TCP or FTP ports become -1, and these columns are read only for
                        // extended devices.
                        extended.TCP_Port = reader["TCP_PORT"] is DBNull ? -1 : Convert.ToInt32(reader["TCP_PORT"]);
                        extended.FTP_Port = reader["FTP_PORT"] is DBNull ? -1 : Convert.ToInt32(reader["FTP_PORT"]);
                    }
                    machine.OnlineDevices.Add(device.Properties.Identifier, device);
                }
            }

            // Slide bearings come from a link table and are keyed by point.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT L.MACHINE_ID, L.POINT_ID, BS.GAP, BS.TRANSDUCER_VALUE1, BS.TRANSDUCER_VALUE2, BS.INVERSE_TRNS_VALUES
                FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS(NOLOCK) L
                    JOIN TBEARING_SETTINGS(NOLOCK) BS ON BS.BEARING_SETTING_ID = L.BEARING_SETTING_ID", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.MachineData machine;
                    if (!machines.TryGetValue((Guid)reader["MACHINE_ID"], out machine))
                        continue;

                    SlideBearingDO bearing = new SlideBearingDO();
                    bearing.Properties.Clearance = Convert.ToSingle(reader["GAP"]);
                    bearing.Properties.TrnsRefValue1 = Convert.ToSingle(reader["TRANSDUCER_VALUE1"]);
                    bearing.Properties.TrnsRefValue2 = Convert.ToSingle(reader["TRANSDUCER_VALUE2"]);
                    bearing.Properties.TheNearerShaftTheGreaterTrnsValue = Convert.ToInt32(reader["INVERSE_TRNS_VALUES"]) != 0;
                    // The indexer assigns rather than adds, so a second row for the same point
                    // replaces the first without an exception.
                    machine.SlideBearing[(Guid)reader["POINT_ID"]] = bearing;
                }
            }

            // Slide bearings and everything before them end at 40 percent of the range.
            FireProgressChanged(Convert.ToInt32(factor * 40 + progressValueMin));

            // Rolling bearings and gearings are loaded by two calls per machine, which fill the
            // machine's own collections.
            foreach (Exporter.MachineData machine in machines.Values)
            {
                GetRollingBearingsMachineData(machine.MachineDO.Properties.Identifier, machine.RollingBearings);
                GetGearingsMachineData(machine.MachineDO.Properties.Identifier, machine.Gearings);
            }

            // The per-machine loads end at 70 percent, and routes and route points fill the rest
            // of the range.
            FireProgressChanged(Convert.ToInt32(factor * 70 + progressValueMin));

            Dictionary<Guid, Exporter.RouteData> routes = new Dictionary<Guid, Exporter.RouteData>();
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT ROUTE_ID, NAME, IS_ROTATIONS_INPUT, IS_REGIME_INPUT, DEVICE_TYPE_ID, ORDER_ID, SHOP_ID
                FROM TROUTES(NOLOCK)
                ORDER BY ORDER_ID", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Exporter.WorkShopData shop;
                    if (!shops.TryGetValue((Guid)reader["SHOP_ID"], out shop))
                        continue;

                    RouteDO routeDO = new RouteDO();
                    routeDO.Properties.Identifier = (Guid)reader["ROUTE_ID"];
                    routeDO.Properties.Name = ToStr(reader["NAME"]);
                    routeDO.Properties.IsRotationsInput = Convert.ToBoolean(reader["IS_ROTATIONS_INPUT"]);
                    routeDO.Properties.IsRegimeInput = Convert.ToBoolean(reader["IS_REGIME_INPUT"]);
                    // The integer is cast to DataSourceTypes without a range check.
                    routeDO.Properties.DeviceTypeID = (DataSourceTypes)Convert.ToInt32(reader["DEVICE_TYPE_ID"]);
                    routeDO.Properties.OrderNumer = Convert.ToInt32(reader["ORDER_ID"]);
                    Exporter.RouteData routeData = new Exporter.RouteData(routeDO);
                    shop.Routes.Add(routeDO.Properties.Identifier, routeData);
                    routes.Add(routeDO.Properties.Identifier, routeData);
                }
            }

            // One link row per channel; the rows of one route point (same order number, machine
            // and point) follow each other and become the channels of one RoutePointDO.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT RCL.ROUTE_ID, RCL.ORDER_ID, RCL.MACHINE_ID, RCL.POINT_ID, RCL.ROTATION_ID,
                    RCL.CHANNEL_SETTING_ID, RCL.SYNC_CHANNEL_ID, RCL.SYNC_POINT_ID,
                    T.TRANSDUCER_ID, T.TRANSDUCER_MODEL_ID, T.SENSITIVITY, T.OFFSET, T.SERIAL_NUMBER
                FROM TROUTE_CHANNEL_LINKS(NOLOCK) RCL
                    LEFT JOIN TTRANSDUCERS(NOLOCK) T ON T.TRANSDUCER_ID = RCL.TRANSDUCER_ID
                ORDER BY RCL.ROUTE_ID, RCL.ORDER_ID", m_dbConn))
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                // point is the route point being filled across rows. Its route is kept in
                // pointRouteID because a point from another route must not receive these channels.
                RoutePointDO point = null;
                Guid pointRouteID = Guid.Empty;
                while (reader.Read())
                {
                    Exporter.RouteData route;
                    Guid routeID = (Guid)reader["ROUTE_ID"];
                    // Rows of a route that was not loaded are skipped without touching point. The
                    // next loaded route has a different id, so it still starts a new point.
                    if (!routes.TryGetValue(routeID, out route))
                        continue;

                    int order = Convert.ToInt32(reader["ORDER_ID"]);
                    Guid machineID = (Guid)reader["MACHINE_ID"];
                    Guid pointID = (Guid)reader["POINT_ID"];
                    // A new point starts whenever the route, order number, machine or point
                    // differs from the current one. For example, rows (R1,1,M,P), (R1,1,M,P) and
                    // (R1,2,M,P) give two points, the first with two channels. Rows are sorted
                    // only by route and order, so same-order rows that alternate between points
                    // become separate points.
                    if (point == null || pointRouteID != routeID || point.RoutePointNumber != order
                        || point.MachineId != machineID || point.PointId != pointID)
                    {
                        point = new RoutePointDO();
                        point.RoutePointNumber = order;
                        point.MachineId = machineID;
                        point.PointId = pointID;
                        // The rotation is taken from the first row of a point. Later rows of the
                        // same point do not change it.
                        point.RotationId = ToGuid(reader["ROTATION_ID"]);
                        pointRouteID = routeID;
                        route.Points.Add(point);
                    }

                    RouteChannelDO channel = new RouteChannelDO();
                    channel.ChannelId = (Guid)reader["CHANNEL_SETTING_ID"];
                    channel.SyncChannelId = ToGuid(reader["SYNC_CHANNEL_ID"]);
                    channel.SyncPointId = ToGuid(reader["SYNC_POINT_ID"]);
                    // The LEFT JOIN gives a NULL TRANSDUCER_ID when the link has no transducer or
                    // the transducer row is missing. Such a channel is added without a transducer.
                    if (!(reader["TRANSDUCER_ID"] is DBNull))
                    {
                        Transducer transducer = new Transducer();
                        transducer.Identifier = (Guid)reader["TRANSDUCER_ID"];
                        transducer.Model = new TransducerModel();
                        transducer.Model.Identifier = (Guid)reader["TRANSDUCER_MODEL_ID"];
                        transducer.Sensitivity = Convert.ToSingle(reader["SENSITIVITY"]);
                        transducer.Offset = Convert.ToSingle(reader["OFFSET"]);
                        transducer.SerialNumber = ToStr(reader["SERIAL_NUMBER"]);
                        channel.ChannelTransducer = transducer;
                    }
                    point.Channels.Add(channel);
                }
            }

            // Progress ends exactly at the maximum, whatever rounding the earlier steps had.
            FireProgressChanged(Convert.ToInt32(progressValueMax));
        }

        /// <summary>
        /// DBNull becomes an empty string. Any other value is cast to string, which throws
        /// InvalidCastException if the column is not text.
        /// </summary>
        private static string ToStr(object value)
        {
            return value is DBNull ? string.Empty : (string)value;
        }

        /// <summary>
        /// DBNull becomes Guid.Empty, so callers cannot tell a NULL column from a stored empty
        /// GUID.
        /// </summary>
        private static Guid ToGuid(object value)
        {
            return value is DBNull ? Guid.Empty : (Guid)value;
        }

        #endregion
    }
}
