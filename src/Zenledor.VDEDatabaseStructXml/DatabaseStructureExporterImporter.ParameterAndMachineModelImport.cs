/*
 * Imports machine models from an XML document into the database. Each method reads attributes of
 * one XML node, binds them to a command object held in a field of the partial class, and runs it
 * once with ExecuteNonQuery. ReadMachineModel passes each MachineModel node to AddMachineModel,
 * which stores the model id in m_MachineModelID before the other inserts, because element, point
 * and parameter links read that field. Under a model the data is written in this order: the model
 * row, tacho and regime points, elements with their points and rotations, formulas with their
 * parameters and regions, device models, and families. Every command is reused: its parameter
 * collection is cleared and refilled on each call, so two inserts must not share one command at
 * the same time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml {
    /// <summary>
    /// Класс, который занимается экспортом и импортом различных сущностей в XML и обратно.
    /// </summary>
    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Добавление конверта в БД.
        /// </summary>
        /// <param name="parameterId">идентификатор параметра.</param>
        /// <param name="wnode">Xml-сущность конверта.</param>
        /// <param name="spnode">Xml-сущность спектра конверта.</param>
        private void AddEnvelopeToDB(Guid parameterId, XmlNode wnode, XmlNode spnode) {
            // Writes one envelope row, then its pass bands, then the spectrum settings from
            // spnode. All three are keyed by the envelope id weId. Numeric attributes go through
            // Convert with the current culture, so their text must match that culture's number
            // format. A required attribute that is missing gives a NullReferenceException when its
            // Value is read.
            var wattrs = wnode.Attributes;
            var welemId = wattrs["ID"];
            var whighF = wattrs["HighFrequency"];
            var wlowF = wattrs["LowFrequency"];
            var wSamples = wattrs["Samples"];
            var wavgType = wattrs["AverageType"];
            var wavgSyncType = wattrs["AverageSyncType"];
            var wAvgNum = wattrs["AverageNumber"];
            var wAvgAttn = wattrs["AverageAttenuation"];
            var lowPassF = wattrs["PassLowFrequency"];
            var highPassF = wattrs["PassHighFrequency"];

            // The envelope id comes from the XML rather than being generated, so re-importing the
            // same document reuses the same key. Text that is not a valid GUID throws
            // FormatException.
            Guid weId = new Guid(welemId.Value);
            m_CmdAddEnvelopeCommand.Parameters.Clear();
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@EnvelopeSettingId", weId);
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@ParameterSettingId", parameterId);
            // IsSyncro is always bound as 0 on this path, whatever the XML says.
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@IsSyncro", 0);
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@HighFrequency", Convert.ToSingle(whighF.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@LowFrequency", Convert.ToSingle(wlowF.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@Samples", Convert.ToInt32(wSamples.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@AverageTypeId", Convert.ToInt32(wavgType.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@AverageSyncTypeId", Convert.ToInt32(wavgSyncType.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@AverageNumber", Convert.ToInt32(wAvgNum.Value));
            m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@AverageAttenuation", Convert.ToSingle(wAvgAttn.Value));
            // Only the presence of PassLowFrequency is checked. When it is present,
            // PassHighFrequency must also exist. When it is absent, both columns get DBNull.
            if (lowPassF != null) {
                m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@PASS_LOW_FREQUENCY", Convert.ToSingle(lowPassF.Value));
                m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@PASS_HIGH_FREQUENCY", Convert.ToSingle(highPassF.Value));
            } else {
                m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@PASS_LOW_FREQUENCY", DBNull.Value);
                m_CmdAddEnvelopeCommand.Parameters.AddWithValue("@PASS_HIGH_FREQUENCY", DBNull.Value);
            }

            m_CmdAddEnvelopeCommand.ExecuteNonQuery();

            // Each PassBands/PassBand child becomes its own row tied to weId, in document order.
            // When there are none, the list is empty and the loop does not run.
            var passBands = wnode.SelectNodes("PassBands/PassBand");
            if (null != passBands) {
                for (int k = 0; k < passBands.Count; k++) {
                    var pbnode = passBands.Item(k);
                    if (null != pbnode) {
                        var pbattrs = pbnode.Attributes;
                        // The lowPassF and highPassF variables are reused here. The envelope row
                        // has already been executed, so overwriting them does not change it. Each
                        // band needs both attributes.
                        lowPassF = pbattrs["PassLowFrequency"];
                        highPassF = pbattrs["PassHighFrequency"];

                        // The pass-band command is cleared for every band, so bindings from the
                        // previous band never leak into the next.
                        m_CmdAddPassBandCommand.Parameters.Clear();
                        m_CmdAddPassBandCommand.Parameters.AddWithValue("@EnvelopeSettingId", weId);
                        m_CmdAddPassBandCommand.Parameters.AddWithValue("@PASS_LOW_FREQUENCY", Convert.ToSingle(lowPassF.Value));
                        m_CmdAddPassBandCommand.Parameters.AddWithValue("@PASS_HIGH_FREQUENCY", Convert.ToSingle(highPassF.Value));
                        m_CmdAddPassBandCommand.ExecuteNonQuery();
                    }
                }
            }

            // The spectrum comes from a separate node. It carries its own ID as @SpectrumId and is
            // linked back to the envelope through weId.
            var spattrs = spnode.Attributes;
            var spelemId = spattrs["ID"];
            var spectrumType = spattrs["SpectrumType"];
            var sphighFreq = spattrs["HighFrequency"];
            var splowFreq = spattrs["LowFrequency"];
            var splines = spattrs["Lines"];
            var sppwindowType = spattrs["WindowType"];
            var spovValue = spattrs["OverlapValue"];
            var spavgType = spattrs["AverageType"];
            var spavgSyncType = spattrs["AverageSyncType"];
            var spavgNum = spattrs["AverageNumber"];
            var spavgAttn = spattrs["AverageAttenuation"];

            m_CmdAddSpectrumEnvelopeCommand.Parameters.Clear();

            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpectrumId", new Guid(spelemId.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@EnvelopeId", weId);
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpectrumTypeId", Convert.ToInt32(spectrumType.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@HighFreq", Convert.ToSingle(sphighFreq.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@LowFreq", Convert.ToSingle(splowFreq.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@Lines", Convert.ToInt32(splines.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@WindowTypeId", Convert.ToInt32(sppwindowType.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@OverlapValue", Convert.ToSingle(spovValue.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpecAverageTypeId", Convert.ToInt32(spavgType.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpecAverageSyncTypeId", Convert.ToInt32(spavgSyncType.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpecAverageAttenuation", Convert.ToSingle(spavgAttn.Value));
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@SpecAverageNumber", Convert.ToInt32(spavgNum.Value));
            // The spectrum comment is always stored as an empty string.
            m_CmdAddSpectrumEnvelopeCommand.Parameters.AddWithValue("@Comment", "");

            m_CmdAddSpectrumEnvelopeCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление параметра в БД.
        /// </summary>
        /// <param name="parnode">Xml-сущность параметра.</param>
        /// <returns>идентификатор параметра в БД.</returns>
        private Guid AddParameterToDB(XmlNode parnode) {
            // Inserts one parameter row built from the node's attributes and returns the GUID from
            // its ID attribute. Callers use that id to attach formulas, regions and links. Every
            // listed attribute must be present.
            var parattrs = parnode.Attributes;

            var parameterId = parattrs["ID"];
            var parOrder = parattrs["Order"];
            var parName = parattrs["Name"];
            var parSignalType = parattrs["SignalType"];
            var parValueType = parattrs["ValueType"];
            var parDataType = parattrs["DataType"];
            var parLength = parattrs["DataSize"];
            var parUnitId = parattrs["UnitID"];
            var parIsCalculated = parattrs["Calculated"];

            m_CmdAddParameterCommand.Parameters.Clear();

            // The id is taken from the XML, not generated, so a parameter keeps the identity it
            // had in the exported document.
            Guid idd = new Guid(parameterId.Value);
            // A Phase-valued parameter with an empty Name gets a localized default name. The
            // default is written back into the XML attribute itself, so the loaded document is
            // changed too. If Name is missing altogether, parName is null and this line throws.
            if (Convert.ToInt32(parValueType.Value) == (int)ValueTypes.Phase && String.IsNullOrEmpty(parName.Value)) {
                parName.Value = ResourceLoaderStr.GetString("DefaultPhaseName");
            }
            m_CmdAddParameterCommand.Parameters.AddWithValue("@ParameterId", idd);
            m_CmdAddParameterCommand.Parameters.AddWithValue("@Name", parName.Value);
            m_CmdAddParameterCommand.Parameters.AddWithValue("@Comment", "");
            m_CmdAddParameterCommand.Parameters.AddWithValue("@ValueTypeId", Convert.ToInt32(parValueType.Value));
            m_CmdAddParameterCommand.Parameters.AddWithValue("@UnitTypeId", Convert.ToInt32(parUnitId.Value));
            m_CmdAddParameterCommand.Parameters.AddWithValue("@OrderId", Convert.ToInt32(parOrder.Value));
            m_CmdAddParameterCommand.Parameters.AddWithValue("@DataTypeId", Convert.ToInt32(parDataType.Value));
            m_CmdAddParameterCommand.Parameters.AddWithValue("@DataSizeId", Convert.ToInt32(parLength.Value));
            m_CmdAddParameterCommand.Parameters.AddWithValue("@SignalTypeId", Convert.ToInt32(parSignalType.Value));
            // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case. Text
            // such as "1" throws FormatException.
            m_CmdAddParameterCommand.Parameters.AddWithValue("@IsCalculated", Convert.ToBoolean(parIsCalculated.Value));

            m_CmdAddParameterCommand.ExecuteNonQuery();

            return idd;
        }

        /// <summary>
        /// Добавление полосы в БД.
        /// </summary>
        /// <param name="parameterId">идентификатор параметра.</param>
        /// <param name="bandnode">Xml-сущность полосы.</param>
        private void AddBandToDB(Guid parameterId, XmlNode bandnode) {
            // Writes one band for a parameter, plus an extra row for REM bands or for Speed and
            // Acceleration bands. The band id is always new, so importing the same node twice
            // creates two distinct bands.
            var battrs = bandnode.Attributes;
            var bandType = battrs["BandType"];
            var bandLowRange = battrs["LowBandRange"];
            var bandHighRange = battrs["HighBandRange"];
            var bandRotationId = battrs["RotationID"];
            var bandKoefficient = battrs["Koefficient"];
            var bandTypeRanges = battrs["TypeRanges"];

            m_CmdAddBandCommand.Parameters.Clear();

            Guid bandId = Guid.NewGuid();
            // The integer is cast to BandTypes without a range check. An unknown value is still
            // written and matches none of the special cases below.
            BandTypes bandtype = (BandTypes)Convert.ToInt32(bandType.Value);

            m_CmdAddBandCommand.Parameters.AddWithValue("@BandSettingId", bandId);
            m_CmdAddBandCommand.Parameters.AddWithValue("@ParameterId", parameterId);
            m_CmdAddBandCommand.Parameters.AddWithValue("@LowBandRange", Convert.ToSingle(bandLowRange.Value));
            m_CmdAddBandCommand.Parameters.AddWithValue("@HighBandRange", Convert.ToSingle(bandHighRange.Value));
            m_CmdAddBandCommand.Parameters.AddWithValue("@BandTypeId", bandtype);

            m_CmdAddBandCommand.ExecuteNonQuery();

            // A REM band also gets a link row pointing to a freshly generated REM id.
            if (bandtype == BandTypes.REM) {
                m_CmdAddRemBandToBandLink.Parameters.Clear();
                m_CmdAddRemBandToBandLink.Parameters.AddWithValue("@BAND_ID", bandId);
                m_CmdAddRemBandToBandLink.Parameters.AddWithValue("@REM_ID", Guid.NewGuid());

                m_CmdAddRemBandToBandLink.ExecuteNonQuery();
            }

            // Only Speed and Acceleration bands read RotationID, Koefficient and TypeRanges. For
            // these types the three attributes are required. Other band types ignore them.
            if (bandtype == BandTypes.Speed || bandtype == BandTypes.Acceleration) {
                m_CmdAddRelBandCommand.Parameters.Clear();
                m_CmdAddRelBandCommand.Parameters.AddWithValue("@RelbandId", Guid.NewGuid());
                m_CmdAddRelBandCommand.Parameters.AddWithValue("@BandId", bandId);
                m_CmdAddRelBandCommand.Parameters.AddWithValue("@RotationId", new Guid(bandRotationId.Value));
                m_CmdAddRelBandCommand.Parameters.AddWithValue("@Koefficient", Convert.ToSingle(bandKoefficient.Value));
                m_CmdAddRelBandCommand.Parameters.AddWithValue("@TypeRangesId", Convert.ToInt32(bandTypeRanges.Value));

                m_CmdAddRelBandCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Links a REM-band parameter to a relative-band parameter by binding the two ids. No XML
        /// is read here.
        /// </summary>
        private void AddRemBandLinkToRelBand(Guid remBandParameterID, Guid relBandParameterID) {
            m_CmdAddRemBandToRelBandLink.Parameters.Clear();
            m_CmdAddRemBandToRelBandLink.Parameters.AddWithValue("@REM_BAND_PARAM_ID", remBandParameterID);
            m_CmdAddRemBandToRelBandLink.Parameters.AddWithValue("@REL_BAND_PARAM_ID", relBandParameterID);

            m_CmdAddRemBandToRelBandLink.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление области в БД.
        /// </summary>
        /// <param name="parameterId">идентификатор параметра.</param>
        /// <param name="regionnode">Xml-сущность области.</param>
        private void AddRegionToDB(Guid parameterId, XmlNode regionnode) {
            // Writes one region for a parameter. The region type decides which level and interval
            // values come from the XML. Every level has a matching Have flag: 1 when the value
            // came from the XML, and 0 with a placeholder of 0 otherwise.
            var rattrs = regionnode.Attributes;
            var regionType = rattrs["RegionType"];
            var regionHH = rattrs["HighAlarmLevel"];
            var regionLA = rattrs["LowAlarmLevel"];
            var regionHW = rattrs["HighWarningLevel"];
            var regionLW = rattrs["LowWarningLevel"];
            var regionInterval = rattrs["TimeInterval"];

            // The cast has no range check. A value that is none of Limits, Trend or REM binds none
            // of the level or interval parameters, only the shared ones added after the branches.
            ParamRegionTypes paramregiontype = (ParamRegionTypes)Convert.ToInt32(regionType.Value);

            m_CmdAddRegion.Parameters.Clear();
            // A region id is generated on each call. Regions are identified only by the parameter
            // they belong to.
            m_CmdAddRegion.Parameters.AddWithValue("@RegionId", System.Guid.NewGuid());
            m_CmdAddRegion.Parameters.AddWithValue("@ParameterId", parameterId);
            m_CmdAddRegion.Parameters.AddWithValue("@ParamRegionTypeId", paramregiontype);

            // Limits regions have no time interval, and each of the four levels is optional.
            // Example: a node with only HighAlarmLevel="10" stores 10 with HaveHighAlarmLevel 1.
            // The other three levels are stored as 0 with their flags at 0.
            if (paramregiontype == ParamRegionTypes.Limits) {
                m_CmdAddRegion.Parameters.AddWithValue("@TimeInterval", 0.0);

                if (regionHH != null) {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighAlarmLevel", Convert.ToSingle(regionHH.Value));
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighAlarmLevel", (short)1);
                } else {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighAlarmLevel", 0f);
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighAlarmLevel", (short)0);
                }

                if (regionLA != null) {
                    m_CmdAddRegion.Parameters.AddWithValue("@LowAlarmLevel", Convert.ToSingle(regionLA.Value));
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveLowAlarmLevel", (short)1);
                } else {
                    m_CmdAddRegion.Parameters.AddWithValue("@LowAlarmLevel", 0f);
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveLowAlarmLevel", (short)0);
                }

                if (regionHW != null) {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighWarningLevel", Convert.ToSingle(regionHW.Value));
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighWarningLevel", (short)1);
                } else {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighWarningLevel", 0f);
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighWarningLevel", (short)0);
                }

                if (regionLW != null) {
                    m_CmdAddRegion.Parameters.AddWithValue("@LowWarningLevel", Convert.ToSingle(regionLW.Value));
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveLowWarningLevel", (short)1);
                } else {
                    m_CmdAddRegion.Parameters.AddWithValue("@LowWarningLevel", 0f);
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveLowWarningLevel", (short)0);
                }
            }

            // Trend and REM regions must have TimeInterval. Only HighWarningLevel may come from
            // the XML. Both alarm levels and the low warning level are always stored as 0 with
            // their flags at 0.
            if (paramregiontype == ParamRegionTypes.Trend || paramregiontype == ParamRegionTypes.REM) {
                m_CmdAddRegion.Parameters.AddWithValue("@TimeInterval", Convert.ToSingle(regionInterval.Value));

                m_CmdAddRegion.Parameters.AddWithValue("@HighAlarmLevel", 0f);
                m_CmdAddRegion.Parameters.AddWithValue("@HaveHighAlarmLevel", (short)0);
                m_CmdAddRegion.Parameters.AddWithValue("@LowAlarmLevel", 0f);
                m_CmdAddRegion.Parameters.AddWithValue("@HaveLowAlarmLevel", (short)0);
                if (regionHW != null) {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighWarningLevel", Convert.ToSingle(regionHW.Value));
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighWarningLevel", (short)1);
                } else {
                    m_CmdAddRegion.Parameters.AddWithValue("@HighWarningLevel", 0f);
                    m_CmdAddRegion.Parameters.AddWithValue("@HaveHighWarningLevel", (short)0);
                }
                m_CmdAddRegion.Parameters.AddWithValue("@LowWarningLevel", 0f);
                m_CmdAddRegion.Parameters.AddWithValue("@HaveLowWarningLevel", (short)0);
            }

            // Every imported region is marked active, whatever its type.
            m_CmdAddRegion.Parameters.AddWithValue("@IsActive", (short)1);

            // The delay, the four hysteresis values and the remaining life are not read from the
            // XML. Every region gets -1 for each of them.
            m_CmdAddRegion.Parameters.AddWithValue("@TimeDelay", -1f);
            m_CmdAddRegion.Parameters.AddWithValue("@HighAlarmHysteresis", -1f);
            m_CmdAddRegion.Parameters.AddWithValue("@LowAlarmHysteresis", -1f);
            m_CmdAddRegion.Parameters.AddWithValue("@HighWarningHysteresis", -1f);
            m_CmdAddRegion.Parameters.AddWithValue("@LowWarningHysteresis", -1f);
            m_CmdAddRegion.Parameters.AddWithValue("@LifeRemaining", -1f);
            m_CmdAddRegion.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление вращения в БД.
        /// </summary>
        /// <param name="modelElement">идентификатор элемента модели.</param>
        /// <param name="rotnode">Xml-сущность вращения.</param>
        private void AddRotationToDB(Guid modelElement, XmlNode rotnode) {
            // Inserts one rotation for a model element, using the rotation's own ID and Number
            // from the XML.
            var rattrs = rotnode.Attributes;

            var rotationId = rattrs["ID"];
            var rotNumber = rattrs["Number"];
            // The XmlNodeList indexer returns null when there is no element, so a missing Comment
            // child falls back to an empty comment below.
            var CommentNode = rotnode.SelectNodes("Comment")[0];

            m_CmdAddRotationCommand.Parameters.Clear();
            m_CmdAddRotationCommand.Parameters.AddWithValue("@rotationId", new Guid(rotationId.Value));
            m_CmdAddRotationCommand.Parameters.AddWithValue("@elementModelId", modelElement);
            m_CmdAddRotationCommand.Parameters.AddWithValue("@number", Convert.ToInt32(rotNumber.Value));
            m_CmdAddRotationCommand.Parameters.AddWithValue("@comment", CommentNode != null ? CommentNode.InnerText : "");

            m_CmdAddRotationCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление связи элемента со скоростью в БД.
        /// </summary>
        /// <param name="elementModel">Хранилище отдельно взятого элемента.</param>
        /// <param name="srcParameter">Параметр источник.</param>
        /// <param name="dstParameter">Параметр назначения.</param>
        private void ParamsInEMLink(Guid elementModel, Guid srcParameter, Guid dstParameter) {
            // Binds the element model id and a source and destination parameter id into one link
            // row.
            m_CmdAddParametersEMLinks.Parameters.Clear();
            m_CmdAddParametersEMLinks.Parameters.AddWithValue("@ModelSettingId", elementModel);
            m_CmdAddParametersEMLinks.Parameters.AddWithValue("@SrcParameterId", srcParameter);
            m_CmdAddParametersEMLinks.Parameters.AddWithValue("@DstParameterId", dstParameter);

            m_CmdAddParametersEMLinks.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление связи параметра с каналом в БД.
        /// </summary>
        /// <param name="parentChanId">Канал.</param>
        /// <param name="parameterId">Параметр.</param>
        private void ChannelParameterLink(Guid parentChanId, Guid parameterId) {
            // Links a parameter to a channel through the channel-parameter command.
            m_CmdChannelParameterLinks.Parameters.Clear();
            m_CmdChannelParameterLinks.Parameters.AddWithValue("@ChannelSettingId", parentChanId);
            m_CmdChannelParameterLinks.Parameters.AddWithValue("@ParameterSettingId", parameterId);

            m_CmdChannelParameterLinks.ExecuteNonQuery();
        }

        /// <summary>
        /// Binds the same two parameter names as ChannelParameterLink but runs a separate command
        /// object, so the two links are stored independently.
        /// </summary>
        private void ParentChannelParameterLink(Guid parentChanId, Guid parameterId) {
            m_CmdParentChannelParameterLinks.Parameters.Clear();
            m_CmdParentChannelParameterLinks.Parameters.AddWithValue("@ChannelSettingId", parentChanId);
            m_CmdParentChannelParameterLinks.Parameters.AddWithValue("@ParameterSettingId", parameterId);

            m_CmdParentChannelParameterLinks.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление формулы в БД.
        /// </summary>
        /// <param name="parid">Параметр по которому создаться формула.</param>
        /// <param name="formulanode">Формула.</param>
        private void AddFormula(Guid parid, XmlNode formulanode) {
            // Stores the formula text for a parameter. A new formula id is generated each time.
            // The text is the node's InnerText, so any nested markup is reduced to its text
            // content.
            m_CmdAddFormula.Parameters.Clear();
            m_CmdAddFormula.Parameters.AddWithValue("@FormulaSettingId", Guid.NewGuid());
            m_CmdAddFormula.Parameters.AddWithValue("@ParameterSetingId", parid);
            m_CmdAddFormula.Parameters.AddWithValue("@Formula", formulanode.InnerText);

            m_CmdAddFormula.ExecuteNonQuery();
        }

        /// <summary>
        /// Добавление фазы в БД.
        /// </summary>
        /// <param name="parameterId">Параметр.</param>
        private void AddPhaseToDB(Guid parameterId) {
            // Creates one phase row for a parameter with a fresh phase id. Nothing else is bound.
            m_CmdAddPhase.Parameters.Clear();
            m_CmdAddPhase.Parameters.AddWithValue("@PhaseId", Guid.NewGuid());
            m_CmdAddPhase.Parameters.AddWithValue("@ParameterId", parameterId);

            m_CmdAddPhase.ExecuteNonQuery();
        }

        /// <summary>
        /// Чтение модели машины из XML-документа
        /// </summary>
        /// <param name="XmlDoc">Документ XML</param>
        private void ReadMachineModel(XmlDocument XmlDoc) {

            // Only the first MachineModels element in the whole document is used. If there is
            // none, the indexer yields null and the next line throws.
            XmlNode StructNode = XmlDoc.GetElementsByTagName("MachineModels")[0];
            // Only direct MachineModel children are imported, one after another in document order.
            XmlNodeList nodelist = StructNode.SelectNodes("MachineModel");
            for (int i = 0; i < nodelist.Count; i++) {
                AddMachineModel(nodelist[i]);
            }
        }

        private void AddMachineModel(XmlNode machineModelNode) {
            // Imports one machine model and everything nested under it. Steps that create a
            // parameter run before the steps that link to that parameter's id.
            var mnattrs = machineModelNode.Attributes;

            var machineElementModelId = mnattrs["ID"];
            var machineElementModelOrder = mnattrs["Order"];
            var machineElementModelName = mnattrs["Name"];
            var machineElementModelManufacturer = mnattrs["Manufacturer"];
            var machineElementModelPicture = mnattrs["Picture"];
            // Unlike the rotation comment, this Comment child is required: its InnerText is read
            // below without a null check.
            var machineElementModelComment = machineModelNode.SelectNodes("Comment")[0];

            // Stored in a field before any other insert, because AddMachineModelElement,
            // AddMMPointLink and the region links below read m_MachineModelID. It keeps this value
            // until the next model is imported.
            m_MachineModelID = new Guid(machineElementModelId.Value);

            // The Picture attribute must be present. An empty value becomes a zero-length byte
            // array rather than DBNull.
            string encodedDataAsBase64 = machineElementModelPicture.Value;
            byte[] encodedAsBytes = new byte[0];
            // Invalid base64 text throws FormatException before any row of this model has been
            // written.
            if (!string.IsNullOrEmpty(encodedDataAsBase64))
                encodedAsBytes = System.Convert.FromBase64String(encodedDataAsBase64);

            m_CmdAddMachineModel.Parameters.Clear();
            m_CmdAddMachineModel.Parameters.AddWithValue("@Id", m_MachineModelID);
            m_CmdAddMachineModel.Parameters.AddWithValue("@Name", machineElementModelName.Value);
            m_CmdAddMachineModel.Parameters.AddWithValue("@Comment", machineElementModelComment.InnerText);
            m_CmdAddMachineModel.Parameters.AddWithValue("@OrderId", Convert.ToInt32(machineElementModelOrder.Value));
            m_CmdAddMachineModel.Parameters.AddWithValue("@Manufacturer", machineElementModelManufacturer.Value);
            // The picture parameter is built by hand so that it has the Image type. AddWithValue
            // would infer the type from the byte array.
            var sqlParameter = new SqlParameter("@Picture", SqlDbType.Image) {
                IsNullable = true,
                Direction = ParameterDirection.Input,
                Value = encodedAsBytes
            };
            m_CmdAddMachineModel.Parameters.Add(sqlParameter);
            m_CmdAddMachineModel.ExecuteNonQuery();

            // Tacho points and regime points both go through AddRegimeTachoPoints. The list
            // variable is simply reused for the second group.
            XmlNodeList RegimeTachoPoint = machineModelNode.SelectNodes("TachoParameters/Point");
            for (int p = 0; p < RegimeTachoPoint.Count; p++) {
                AddRegimeTachoPoints(RegimeTachoPoint[p]);
            }

            RegimeTachoPoint = machineModelNode.SelectNodes("RegimeParameters/Point");
            for (int p = 0; p < RegimeTachoPoint.Count; p++) {
                AddRegimeTachoPoints(RegimeTachoPoint[p]);
            }

            // Elements are added after the model row, since each one is bound to m_MachineModelID.
            XmlNodeList MachineModelElements = machineModelNode.SelectNodes("Elements/Element");
            for (int u = 0; u < MachineModelElements.Count; u++) {
                AddMachineModelElement(MachineModelElements[u]);
            }

            XmlNodeList Formulas = machineModelNode.SelectNodes("Formulas/Formula");
            for (int j = 0; j < Formulas.Count; j++) {
                // Each formula is first stored as a parameter. That parameter's id is then used
                // for the formula text, the link to the model and the dependency rows, so those
                // three steps must follow the insert.
                var parid = AddParameterToDB(Formulas[j].SelectNodes("ParameterProperties")[0]);
                AddFormula(parid, Formulas[j].SelectNodes("FormulaProperties")[0]);
                ParameterMMLink(parid);
                // Dependencies are built from the same FormulaProperties node, using the
                // connection field m_dbConn.
                BuildFormulaDependence(parid, Formulas[j].SelectNodes("FormulaProperties")[0], m_dbConn);

                XmlNodeList Regions = Formulas[j].SelectNodes("Regions/Region");
                for (int k = 0; k < Regions.Count; k++) {
                    // Each region under a formula is itself a parameter. It is linked to the
                    // formula's parameter within the current model, and then its region settings
                    // are stored against that region parameter's id.
                    var regid = AddParameterToDB(Regions[k].SelectNodes("ParameterProperties")[0]);
                    AddMMParameterLink(m_MachineModelID, parid, regid);
                    AddRegionToDB(regid, Regions[k].SelectNodes("RegionProperties")[0]);
                }
            }

            // Device models and families come last, after all elements and formulas of this model.
            XmlNodeList DeviceModels = machineModelNode.SelectNodes("DeviceModels/DeviceModel");
            for (int i = 0; i < DeviceModels.Count; i++) {
                AddDeviceModel(DeviceModels[i]);
            }

            // Добавление в модель машины секции с описанием системы
            XmlNodeList Family = machineModelNode.SelectNodes("Families/Family");
            for (int famcnt = 0; famcnt < Family.Count; famcnt++) {
                AddFamily(Family[famcnt]);
            }
        }


        /// <summary>
        /// Добавление элемента машины ввиде он описан в XML
        /// </summary>
        /// <param name="elementnode">Узел</param>
        private void AddMachineModelElement(XmlNode elementnode) {

            // Inserts one model element under the current machine model, then its measurement
            // points and rotations, all keyed by the element's own ID.
            var mnattrs = elementnode.Attributes;

            var elementId = mnattrs["ID"];
            var elementOrder = mnattrs["Order"];
            var elementName = mnattrs["Name"];
            var elementModelId = mnattrs["ModelID"];

            Guid melemId = new Guid(elementId.Value);

            m_CmdAddMachineModelElement.Parameters.Clear();

            m_CmdAddMachineModelElement.Parameters.AddWithValue("@ElementModelSettingId", melemId);
            // Reads the shared m_MachineModelID, so this must run only after AddMachineModel has
            // set it for the current model.
            m_CmdAddMachineModelElement.Parameters.AddWithValue("@MachineModelId", m_MachineModelID);
            // The ModelID attribute is stored as @ElementId, the element type this entry refers
            // to. Its own ID is stored as @ElementModelSettingId.
            m_CmdAddMachineModelElement.Parameters.AddWithValue("@ElementId", new Guid(elementModelId.Value));
            m_CmdAddMachineModelElement.Parameters.AddWithValue("@Name", elementName.Value);
            m_CmdAddMachineModelElement.Parameters.AddWithValue("@OrderId", Convert.ToInt32(elementOrder.Value));
            m_CmdAddMachineModelElement.ExecuteNonQuery();

            XmlNodeList Points = elementnode.SelectNodes("Points/Point");
            for (int t = 0; t < Points.Count; t++) {
                // Guid.Empty is only the fallback point setting. It is used when the point node
                // has no ModelID attribute. Each point is linked to the element right after it is
                // inserted.
                Guid sensorId = AddMachinePoint(Guid.Empty, Points[t]);
                AddMachinePointLink(sensorId, melemId);
            }

            XmlNodeList Rotations = elementnode.SelectNodes("Rotations/Rotation");
            for (int t = 0; t < Rotations.Count; t++) {
                // Each Rotation child is handed to AddRotationLink together with the element id.
                AddRotationLink(melemId, Rotations[t]);
            }
        }

        /// <summary>
        /// Добавление точки измерения в модель машины согласно XML
        /// </summary>
        /// <param name="mpointnode">Узел описывающий точку в XML</param>
        private Guid AddMachinePoint(Guid pointSettings, XmlNode mpointnode) {
            // Inserts one measurement point and returns its ID from the XML. The pointSettings
            // argument is used only when the node has no ModelID.
            var mpnattrs = mpointnode.Attributes;

            var pointId = mpnattrs["ID"];
            var pointShortId = mpnattrs["ShortID"];
            var pointModelId = mpnattrs["ModelID"];
            var pointNumber = mpnattrs["Number"];

            m_CmdAddMachinePoint.Parameters.Clear();

            m_CmdAddMachinePoint.Parameters.AddWithValue("@PointId", new Guid(pointId.Value));
            // ShortID is parsed as a 16-bit integer. Values outside -32768..32767 throw
            // OverflowException.
            m_CmdAddMachinePoint.Parameters.AddWithValue("@ShortPointId", Convert.ToInt16(pointShortId.Value));
            // ModelID wins when present. Otherwise the caller's pointSettings is stored, which is
            // Guid.Empty when called from AddMachineModelElement.
            m_CmdAddMachinePoint.Parameters.AddWithValue("@PointSettingId", pointModelId != null ? new Guid(pointModelId.Value) : pointSettings);
            m_CmdAddMachinePoint.Parameters.AddWithValue("@PointNumber", Convert.ToInt32(pointNumber.Value));
            m_CmdAddMachinePoint.Parameters.AddWithValue("@Comment", "");
            m_CmdAddMachinePoint.ExecuteNonQuery();

            // The returned id is parsed again from the same attribute, so it equals the @PointId
            // just inserted.
            return new Guid(pointId.Value);
        }

        /// <summary>
        /// Links a point to a model element by binding the two ids.
        /// </summary>
        private void AddMachinePointLink(Guid pointId, Guid mmelementId) {
            m_CmdAddMachinePointElementLink.Parameters.Clear();
            m_CmdAddMachinePointElementLink.Parameters.AddWithValue("@PointId", pointId);
            m_CmdAddMachinePointElementLink.Parameters.AddWithValue("@ElementSettingId", mmelementId);
            m_CmdAddMachinePointElementLink.ExecuteNonQuery();
        }

        /// <summary>
        /// Links a point to the machine model currently held in m_MachineModelID.
        /// </summary>
        private void AddMMPointLink(Guid pointId) {
            m_CmdAddPointMMLinks.Parameters.Clear();
            m_CmdAddPointMMLinks.Parameters.AddWithValue("@PointId", pointId);
            m_CmdAddPointMMLinks.Parameters.AddWithValue("@MachineModelId", m_MachineModelID);
            m_CmdAddPointMMLinks.ExecuteNonQuery();
        }


        /// <summary>
        /// Inserts a model point template from its ID, Name, Suffix and Order, then its point
        /// channels. It returns the template id so callers can refer to it.
        /// </summary>
        private Guid AddMachineModelPointToDB(XmlNode mpnode) {
            var mpnattrs = mpnode.Attributes;

            var mpId = mpnattrs["ID"];
            var mpName = mpnattrs["Name"];
            var mpOrder = mpnattrs["Order"];
            var suffix = mpnattrs["Suffix"];

            Guid mpsId = new Guid(mpId.Value);

            m_CmdAddModelPointCommand.Parameters.Clear();
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@PointSettingId", mpsId);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Name", mpName.Value);
            // Suffix is required: a missing attribute throws NullReferenceException here.
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Suffix", suffix.Value);
            // Order is bound as the raw attribute string, not converted with Convert.ToInt32 as
            // the other Order values are. Any conversion to the column type is left to the server.
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@OrderId", mpOrder.Value);
            m_CmdAddModelPointCommand.Parameters.AddWithValue("@Comment", "");
            m_CmdAddModelPointCommand.ExecuteNonQuery();

            // Each direct PointChannel child is stored under this template's id. This runs after
            // the template row has been inserted.
            XmlNodeList AddPointChannel = mpnode.SelectNodes("PointChannel");
            for (int i = 0; i < AddPointChannel.Count; i++) {
                AddMachineModelChannelToDB(mpsId, AddPointChannel[i]);
            }
            return mpsId;
        }
    }
}
