/*
 * Imports portable-device and transducer data from an XML document into SQL Server tables, and
 * declares the private enums and the progress delegate of the exporter/importer class.
 * StoreTransducerModels copies each TransducerModels/TransducerModel element into
 * TTRANSDUCER_MODELS and keeps the ID from the XML. StorePortableDevices walks each
 * PortableDevices/PortableDevice element and its nested Transducers. For each device it inserts a
 * device row, then for each transducer a model row, a transducer row and a link row, all with
 * newly generated Guids. Both methods prepare parameterized commands once on the shared m_dbConn
 * connection, set new values for each element, and dispose the commands in finally blocks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEDatabaseStructXml.Exporter;

namespace Zenledor.VDEDatabaseStructXml
{
    /// <summary>
    /// class to export(import) db structure into into(from) XML file
    /// </summary>
    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Inserts one TTRANSDUCER_MODELS row for each TransducerModels/TransducerModel element
        /// under the root, reading every column from attributes. The attributes ID, Order, Name,
        /// UnitID, SensitivityUnitID, TransducerType, SensitivityDef, OffsetDef and PlugAndPlay are
        /// required: GetNamedItem returns null for a missing one, so .Value throws. A parse failure
        /// also stops the loop, and rows already inserted are not removed by this method.
        /// </summary>
        void StoreTransducerModels(XmlDocument doc)
        {
            // The command runs on the class's m_dbConn connection, which must already be open for
            // Prepare to succeed.
            SqlCommand cmd = new SqlCommand(@"
                INSERT INTO	TTRANSDUCER_MODELS
                    (TRANSDUCER_MODEL_ID, ORDER_ID, TRANSDUCERMODEL_NAME, UNIT_TYPE_ID,
                    SENSITIVITY_UNIT_TYPE_ID, TRANSDUCER_TYPE_ID, SENSITIVITYDEF, OFFSETDEF, IS_PLUGANDPLAY)
                VALUES
                    (@TrancducerModelID, @OrderID, @TrancducerModelName, @UnitTypeID,
                    @SensitivityUnitTypeID, @TransducerTypeID, @SensitivityDef, @OffsetDef, @IsPlugAndPlay)", m_dbConn);

            // These parameter names must match, spelling included, the indexer lookups in the loop
            // below, or the lookup fails at run time.
            cmd.Parameters.Add(new SqlParameter("TrancducerModelID", SqlDbType.UniqueIdentifier));
            cmd.Parameters.Add(new SqlParameter("OrderID", SqlDbType.Int));
            // Prepare requires an explicit size for variable-length types, so each NVarChar
            // parameter carries one; a name longer than 128 characters is rejected by SqlClient.
            cmd.Parameters.Add(new SqlParameter("TrancducerModelName", SqlDbType.NVarChar, 128));
            cmd.Parameters.Add(new SqlParameter("UnitTypeID", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("SensitivityUnitTypeID", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("TransducerTypeID", SqlDbType.Int));
            cmd.Parameters.Add(new SqlParameter("SensitivityDef", SqlDbType.Float));
            cmd.Parameters.Add(new SqlParameter("OffsetDef", SqlDbType.Float));
            cmd.Parameters.Add(new SqlParameter("IsPlugAndPlay", SqlDbType.SmallInt));

            // The statement is prepared once and then executed for every element, with only the
            // parameter values changing between executions.
            cmd.Prepare();
            // A timeout of 0 removes the time limit, so a slow insert waits instead of failing.
            cmd.CommandTimeout = 0;

            try
            {
                // The XPath is relative to the root element; if nothing matches, the list is empty
                // and no row is written.
                XmlNodeList transducerModelNodes = doc.DocumentElement.SelectNodes("TransducerModels/TransducerModel");
                XmlAttributeCollection atts;
                foreach (XmlNode node in transducerModelNodes)
                {
                    atts = node.Attributes;
                    // new Guid(string) throws FormatException for text that is not a valid Guid.
                    cmd.Parameters["TrancducerModelID"].Value = new Guid(atts.GetNamedItem("ID").Value);
                    cmd.Parameters["OrderID"].Value = int.Parse(atts.GetNamedItem("Order").Value);
                    cmd.Parameters["TrancducerModelName"].Value = atts.GetNamedItem("Name").Value;
                    cmd.Parameters["UnitTypeID"].Value = int.Parse(atts.GetNamedItem("UnitID").Value);
                    cmd.Parameters["SensitivityUnitTypeID"].Value = int.Parse(atts.GetNamedItem("SensitivityUnitID").Value);
                    cmd.Parameters["TransducerTypeID"].Value = int.Parse(atts.GetNamedItem("TransducerType").Value);
                    // float.Parse uses the current thread culture, so the decimal separator it
                    // expects depends on that culture; the float is widened when stored into the
                    // Float (double) column.
                    cmd.Parameters["SensitivityDef"].Value = float.Parse(atts.GetNamedItem("SensitivityDef").Value);
                    cmd.Parameters["OffsetDef"].Value = float.Parse(atts.GetNamedItem("OffsetDef").Value);
                    // bool.Parse accepts "True" or "False" in any letter case, and the result is
                    // stored as 1 or 0, so "true" becomes 1; any other text throws
                    // FormatException.
                    cmd.Parameters["IsPlugAndPlay"].Value = (short)(bool.Parse(atts.GetNamedItem("PlugAndPlay").Value) ? 1 : 0);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs whether or not the loop throws, so the prepared command is released on
                // every path.
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Unlike StoreTransducerModels, this method ignores any IDs in the XML and generates a new
        /// Guid for every device, model and transducer, so importing the same document twice gives
        /// separate rows. The inserts for each device run in order: device row first, then for each
        /// transducer a model row, a transducer row that uses the model's id, and a link row that
        /// uses both the transducer and device ids.
        /// </summary>
        void StorePortableDevices(XmlDocument doc)
        {
            // Four commands are prepared up front on m_dbConn and reused for every element; each
            // keeps its own parameter collection.
            SqlCommand cmdPortableDevice = new SqlCommand(@"

                INSERT INTO TPORTABLEDEVICES(PORTABLEDEVICE_ID, PORTABLEDEVICE_TYPE_ID, PORTABLEDEVNAME,
			                                 VERSION, SOFTVERSION_MAJOR, SOFTVERSION_MINOR, SOFTVERSION_RELEASE, 
			                                 SOFTVERSION_REVISION, SERIAL_NUMBER, COMMENT)
                VALUES(@PortableDeviceID, @PortableDeviceTypeID, @PortableDeviceName, @Version,
                       @SoftVersionMajor, @SoftVersionMinor, @SoftVersionRelease, @SoftVersionRevision,
                       @SerialNumber, @Comment)", m_dbConn);

            cmdPortableDevice.Parameters.Add(new SqlParameter("PortableDeviceID", SqlDbType.UniqueIdentifier));
            cmdPortableDevice.Parameters.Add(new SqlParameter("PortableDeviceTypeID", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("PortableDeviceName", SqlDbType.NVarChar, 128));
            cmdPortableDevice.Parameters.Add(new SqlParameter("Version", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("SoftVersionMajor", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("SoftVersionMinor", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("SoftVersionRelease", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("SoftVersionRevision", SqlDbType.Int));
            cmdPortableDevice.Parameters.Add(new SqlParameter("SerialNumber", SqlDbType.NVarChar, 128));
            cmdPortableDevice.Parameters.Add(new SqlParameter("Comment", SqlDbType.NVarChar, 1024));

            cmdPortableDevice.Prepare();
            cmdPortableDevice.CommandTimeout = 0;

            // The column list places ORDER_ID last, unlike the statement in StoreTransducerModels;
            // this is harmless because values bind by parameter name, not by position.
            SqlCommand cmdTransducerModel = new SqlCommand(@"

                INSERT INTO TTRANSDUCER_MODELS(TRANSDUCER_MODEL_ID, TRANSDUCERMODEL_NAME, UNIT_TYPE_ID, SENSITIVITY_UNIT_TYPE_ID,
                                               TRANSDUCER_TYPE_ID, SENSITIVITYDEF, OFFSETDEF, IS_PLUGANDPLAY, ORDER_ID)
                VALUES(@TransducerModelID, @TransducerModelName, @UnitTypeID, @SensitivityUnitTypeID, @TransducerTypeID, 
                       @SensitivityDef, @OffsetDef, @IsPlugAndPlay, @OrderID)", m_dbConn);

            cmdTransducerModel.Parameters.Add(new SqlParameter("TransducerModelID", SqlDbType.UniqueIdentifier));
            cmdTransducerModel.Parameters.Add(new SqlParameter("TransducerModelName", SqlDbType.NVarChar, 128));
            cmdTransducerModel.Parameters.Add(new SqlParameter("UnitTypeID", SqlDbType.Int));
            cmdTransducerModel.Parameters.Add(new SqlParameter("SensitivityUnitTypeID", SqlDbType.Int));
            cmdTransducerModel.Parameters.Add(new SqlParameter("TransducerTypeID", SqlDbType.Int));
            cmdTransducerModel.Parameters.Add(new SqlParameter("SensitivityDef", SqlDbType.Float));
            cmdTransducerModel.Parameters.Add(new SqlParameter("OffsetDef", SqlDbType.Float));
            cmdTransducerModel.Parameters.Add(new SqlParameter("IsPlugAndPlay", SqlDbType.SmallInt));
            cmdTransducerModel.Parameters.Add(new SqlParameter("OrderID", SqlDbType.Int));

            cmdTransducerModel.Prepare();
            cmdTransducerModel.CommandTimeout = 0;

            // Each transducer row refers to its model only through TransducerModelID, which is set
            // to the Guid used for the model insert just before it.
            SqlCommand cmdTransducer = new SqlCommand(@"
                INSERT INTO TTRANSDUCERS(TRANSDUCER_ID, TRANSDUCER_MODEL_ID, SENSITIVITY, OFFSET, SERIAL_NUMBER)
                VALUES(@TransducerID, @TransducerModelID, @Sensitivity, @Offset, @SerialNumber)", m_dbConn);

            cmdTransducer.Parameters.Add(new SqlParameter("TransducerID", SqlDbType.UniqueIdentifier));
            cmdTransducer.Parameters.Add(new SqlParameter("TransducerModelID", SqlDbType.UniqueIdentifier));
            cmdTransducer.Parameters.Add(new SqlParameter("Sensitivity", SqlDbType.Float));
            cmdTransducer.Parameters.Add(new SqlParameter("Offset", SqlDbType.Float));
            cmdTransducer.Parameters.Add(new SqlParameter("SerialNumber", SqlDbType.NVarChar, 128));

            cmdTransducer.Prepare();
            cmdTransducer.CommandTimeout = 0;

            // The link row is the only connection between a transducer and its portable device,
            // holding the two Guids generated in this method.
            SqlCommand cmdTransducerLink = new SqlCommand(@"
                INSERT INTO TREGULAR_TRS_LINKS(TRANSDUCER_ID, PORTABLEDEVICE_ID)
                VALUES(@TransducerID, @PortableDeviceID)", m_dbConn);

            cmdTransducerLink.Parameters.Add(new SqlParameter("TransducerID", SqlDbType.UniqueIdentifier));
            cmdTransducerLink.Parameters.Add(new SqlParameter("PortableDeviceID", SqlDbType.UniqueIdentifier));

            cmdTransducerLink.Prepare();
            cmdTransducerLink.CommandTimeout = 0;

            try
            {
                XmlAttributeCollection atts;
                // No PortableDevice elements means no rows at all; a device without Transducers
                // children still gets its device row.
                XmlNodeList portableDevicesNodes = doc.DocumentElement.SelectNodes("PortableDevices/PortableDevice");
                foreach (XmlNode deviceNode in portableDevicesNodes)
                {
                    atts = deviceNode.Attributes;
                    // The device id is kept in a local because each link row for this device's
                    // transducers needs it.
                    Guid portableDeviceId = Guid.NewGuid();

                    cmdPortableDevice.Parameters["PortableDeviceID"].Value = portableDeviceId;
                    cmdPortableDevice.Parameters["PortableDeviceTypeID"].Value = int.Parse(atts.GetNamedItem("DeviceType").Value);
                    // The name and the version fields are fixed literals written for every device,
                    // not values read from the XML.
                    cmdPortableDevice.Parameters["PortableDeviceName"].Value = "";
                    cmdPortableDevice.Parameters["Version"].Value = -1;
                    cmdPortableDevice.Parameters["SoftVersionMajor"].Value = -1;
                    cmdPortableDevice.Parameters["SoftVersionMinor"].Value = 1;
                    cmdPortableDevice.Parameters["SoftVersionRelease"].Value = 1;
                    cmdPortableDevice.Parameters["SoftVersionRevision"].Value = 1;
                    // Only DeviceType, SerialNumber and the Comment child are taken from the XML
                    // for the device row.
                    cmdPortableDevice.Parameters["SerialNumber"].Value = atts.GetNamedItem("SerialNumber").Value;
                    // A Comment child element is required: Item(0) returns null when there is
                    // none, and .InnerText then throws. If there are several, only the first is
                    // used, with all of its text content joined together.
                    cmdPortableDevice.Parameters["Comment"].Value = deviceNode.SelectNodes("Comment").Item(0).InnerText;

                    cmdPortableDevice.ExecuteNonQuery();

                    XmlNodeList transducersNodes = deviceNode.SelectNodes("Transducers/Transducer");
                    foreach (XmlNode trsNode in transducersNodes)
                    {
                        // atts now points to the transducer's attributes; from here on the device
                        // is identified only by portableDeviceId.
                        atts = trsNode.Attributes;
                        // Each transducer gets its own new model row, even when two transducers
                        // carry identical model attributes, so models are never shared between
                        // transducers or with those from StoreTransducerModels.
                        Guid transducerModelId = Guid.NewGuid();
                        Guid transducerId = Guid.NewGuid();

                        //import transducer model
                        cmdTransducerModel.Parameters["TransducerModelID"].Value = transducerModelId;
                        // Model rows created here always have an empty name; the other model
                        // columns come from the Transducer element's attributes.
                        cmdTransducerModel.Parameters["TransducerModelName"].Value = "";
                        cmdTransducerModel.Parameters["UnitTypeID"].Value = int.Parse(atts.GetNamedItem("UnitID").Value);
                        cmdTransducerModel.Parameters["SensitivityUnitTypeID"].Value = int.Parse(atts.GetNamedItem("SensitivityUnitID").Value);
                        cmdTransducerModel.Parameters["TransducerTypeID"].Value = int.Parse(atts.GetNamedItem("TransducerType").Value);
                        cmdTransducerModel.Parameters["SensitivityDef"].Value = float.Parse(atts.GetNamedItem("SensitivityDef").Value);
                        cmdTransducerModel.Parameters["OffsetDef"].Value = float.Parse(atts.GetNamedItem("OffsetDef").Value);
                        cmdTransducerModel.Parameters["IsPlugAndPlay"].Value = (short)(bool.Parse(atts.GetNamedItem("PlugAndPlay").Value) ? 1 : 0);
                        cmdTransducerModel.Parameters["OrderID"].Value = int.Parse(atts.GetNamedItem("Order").Value);

                        cmdTransducerModel.ExecuteNonQuery();

                        //import transducer
                        cmdTransducer.Parameters["TransducerID"].Value = transducerId;
                        cmdTransducer.Parameters["TransducerModelID"].Value = transducerModelId;
                        // Sensitivity and Offset are the transducer's own values, read separately
                        // from the SensitivityDef and OffsetDef defaults stored on its model row.
                        cmdTransducer.Parameters["Sensitivity"].Value = float.Parse(atts.GetNamedItem("Sensitivity").Value);
                        cmdTransducer.Parameters["Offset"].Value = float.Parse(atts.GetNamedItem("Offset").Value);
                        cmdTransducer.Parameters["SerialNumber"].Value = atts.GetNamedItem("SerialNumber").Value;
                        
                        cmdTransducer.ExecuteNonQuery();

                        //import transducer link
                        cmdTransducerLink.Parameters["TransducerID"].Value = transducerId;
                        cmdTransducerLink.Parameters["PortableDeviceID"].Value = portableDeviceId;
                        // If this insert throws, the model and transducer rows above stay in the
                        // table and the rest of the loop is skipped.
                        cmdTransducerLink.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                // All four prepared commands are disposed here, even when an exception stopped the
                // import partway through.
                cmdPortableDevice.Dispose();
                cmdTransducerModel.Dispose();
                cmdTransducer.Dispose();
                cmdTransducerLink.Dispose();
            }
        }

        #region private enums

        /// <summary>
        /// Enum members without explicit values are numbered from 0 in declaration order, so
        /// Comment is 4 here; inserting or reordering a member shifts the value of every member
        /// after it.
        /// </summary>
        enum OrganizationIndexes
        {
            OrganizationID,
            Name,
            Code,
            OrderNumber,
            Comment
        }

        /// <summary>
        /// Some member names repeat from OrganizationIndexes with different values: Name is 2 here
        /// but 1 there, so members of one enum do not stand in for another.
        /// </summary>
        enum PlantIndexes
        {
            OrganizationID,
            PlantID,
            Name,
            Code,
            OrderNumber,
            Comment
        }

        /// <summary>
        /// Unlike the neighbouring enums, this one has no Code or Comment member and ends at
        /// OrderNumber = 5.
        /// </summary>
        enum DivisionIndexes
        {
            OrganizationID,
            PlantID,
            DivisionID,
            SubDivisionID,
            Name,
            OrderNumber
        }

        enum WorkShopIndexes
        {
            OrganizationID,
            PlantID,
            DivisionID,
            ShopID,
            Name,
            Code,
            OrderNumber,
            Comment,
            Address
        }

        /// <summary>
        /// Twelve members, 0 to 11; IsSendMail is 11.
        /// </summary>
        enum MachineIndexes
        {
            OrganizationID,
            PlantID,
            ShopID,
            MachineID,
            ShortMachineID,
            Number,
            OrderID,
            Name,
            SerialNumber,
            MachineModelSettingID,
            Comment,
            IsSendMail
        }

        enum MachineModelIndexes
        {
            MachineModelSettingID,
            Name,
            Picture,
            Manufacturer,
            Comment,
            OrderNumber
        }

        enum MachineElementIndexes
        {
            OrganizationID,
            PlantID,
            ShopID,
            MachineID,
            ElementID,
            ElementModelInMMSettingID,
            SerialNumber,
            /// <summary>
            /// The trailing comma is allowed by C# and adds no member; Comment remains 7, the last
            /// value.
            /// </summary>
            Comment,
        }

        enum ElementModelIndexes
        {
            ElementModelSettingID,
            Name,
            Picture,
            Manufacturer,
            Comment,
            OrderID,
            DeviceTypeID,
            IsSameMeasures,
            IsSameBands
        }

        /// <summary>
        /// Seventeen members; RotationSettingID is 16.
        /// </summary>
        enum ParameterIndexes
        {
            PointSettingID,
            OrderID,
            SignalType,
            SrcParameterSettingID,
            ParameterSettingID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            BandTypeID,
            HighBandRange,
            LowBandRange,
            Koefficient,
            RotationSettingID
        }

        /// <summary>
        /// Each Have flag directly follows its level, for example HighAlarmLevel 10 and
        /// HaveHighAlarmLevel 11, up to TimeInterval 19.
        /// </summary>
        enum RegionIndexes
        {
            SrcParameterSettingID,
            ParameterSettingID,
            OrderID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            ParamRegionTypeID,
            TimeInterval
        }

        /// <summary>
        /// Its twelve members have the same names and order as the first twelve of
        /// ParameterIndexes, so PointSettingID to UnitTypeID have the values 0 to 11 in both.
        /// </summary>
        enum PhaseIndexes
        {
            PointSettingID,
            OrderID,
            SignalType,
            SrcParameterSettingID,
            ParameterSettingID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID
        }

        /// <summary>
        /// This enum has no SrcParameterSettingID, so from ParameterSettingID on each value is one
        /// lower than in PhaseIndexes: ParameterSettingID is 3 here, 4 there.
        /// </summary>
        enum FormulaIndexes
        {
            PointSettingID,
            OrderID,
            SignalType,
            ParameterSettingID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            Formula
        }

        /// <summary>
        /// Thirty-six members: wave settings take 17 to 24, spectrum settings 25 to 35, and
        /// WindowTypeID is 35.
        /// </summary>
        enum ChannelIndexes
        {
            PointSettingID,
            ChannelNumber,
            ChannelSettingID,
            ChannelName,
            DirectionTypeID,
            SynchroGroupID,
            Angle,
            OrderID,
            ParameterSettingID,
            ParameterName,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            SignalTypeID,
            ValueTypeID,
            UnitTypeID,
            WaveSettingID,
            WaveAverageNumber,
            WaveAverageAttenuation,
            WaveAverageTypeID,
            WaveAverageSyncTypeID,
            WaveHighFrequency,
            WaveLowFrequency,
            Samples,
            SpectrumSettingID,
            SpectrumTypeID,
            SpectrumAverageNumber,
            SpectrumAverageAttenuation,
            SpectrumAverageTypeID,
            SpectrumAverageSyncTypeID,
            SpectrumHighFrequency,
            SpectrumLowFrequency,
            Lines,
            OverlapValue,
            WindowTypeID
        }

        /// <summary>
        /// OrderID comes first here (0), unlike most enums in this file, where an identifier comes
        /// first.
        /// </summary>
        enum PointModelIndexes
        {
            OrderID,
            PointSettingID,
            Name,
            Suffix,
            Comment,
            Gap,
            TransducerValue1,
            TransducerValue2,
            InverseTrnsValues,
            RotationNumber
        }

        /// <summary>
        /// The transducer members take the last five values: TransducerID 11, Offset 12,
        /// Sensitivity 13, SerialNumber 14, TransducerModelID 15.
        /// </summary>
        enum RoutePointIndexes
        {
            OrganizationID,
            PlantID,
            ShopID,
            RouteID,
            OrderID,
            MachineID,
            PointID,
            ChannelSettingID,
            RotationID,
            SyncChannelID,
            SyncPointID,
            TransducerID,
            Offset,
            Sensitivity,
            SerialNumber,
            TransducerModelID
        }

        enum RouteIndexes
        {
            OrganizationID,
            PlantID,
            ShopID,
            RouteID,
            OrderID,
            Name,
            DeviceTypeID,
            IsRotationsInput,
            IsRegimeInput
        }

        enum OnlineDeviceIndexes
        {
            OrganizationID,
            PlantID,
            ShopID,
            MachineID,
            OnlineDeviceID,
            LogicalNumber,
            SerialNumber,
            Port,
            Speed,
            Address,
            OnlineDeviceModelID,
            OrderNumber,
            Dns_Name,
            TCP_Port,
            FTP_Port,
            GroupTypeID
        }

        /// <summary>
        /// Members follow the column order of the INSERT in StoreTransducerModels, from
        /// TransducerModelID 0 to IsPlugAndPlay 8.
        /// </summary>
        enum TransducerModelIndexes
        {
            TransducerModelID,
            OrderID,
            TransducerModelName,
            UnitTypeID,
            SensitivityUnitTypeID,
            TransducerTypeID,
            SensitivityDef,
            OffsetDef,
            IsPlugAndPlay
        }

        /// <summary>
        /// Covers the device fields that StorePortableDevices reads or generates; the fixed name
        /// and version literals have no member.
        /// </summary>
        enum PortableDeviceIndexes
        {
            PortableDeviceID,
            PortableDeviceTypeID,
            SerialNumber,
            Comment
        }

        /// <summary>
        /// One flat set that joins the device id (0), the transducer fields (1 to 5) and the model
        /// fields (6 to 12), which StorePortableDevices writes as three separate inserts.
        /// </summary>
        enum PortableDeviceTransducerIndexes
        {
            PortableDeviceID,
            TransducerID,
            Sensitivity,
            Offset,
            SerialNumber,
            TransducerModelID,
            OrderID,
            UnitTypeID,
            SensitivityUnitTypeID,
            TransducerTypeID,
            SensitivityDef,
            OffsetDef,
            IsPlugAndPlay
        }

        enum MMFamiliesIndexes
        {
            FamilyID,
            Name,
            OrderNumber
        }

        enum MMFamilyLinksIndexes
        {
            FamilyID,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            OrderNumber
        }

        enum MMElementsIndexes
        {
            ElementModelInMMSettingID,
            OrderNumber,
            Name,
            ElementModelSettingID
        }

        enum MMPointsIndexes
        {
            ElementModelInMMSettingID,
            PointNumber,
            PointID,
            PointSettingID,
            ShortPointID
        }

        /// <summary>
        /// Matches RegionIndexes except that SrcSignalTypeID and SrcValueTypeID are inserted at 1
        /// and 2, so each later member is two higher: ParameterSettingID is 3 here and 1 there.
        /// </summary>
        enum MMRegionIndexes
        {
            SrcParameterSettingID,
            SrcSignalTypeID,
            SrcValueTypeID,
            ParameterSettingID,
            OrderID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            ParamRegionTypeID,
            TimeInterval
        }

        /// <summary>
        /// The same kind of fields as FormulaIndexes, in a different order and without the point
        /// members: Formula is 9 here and 11 there.
        /// </summary>
        enum MMFormulaIndexes
        {
            ParameterSettingID,
            OrderID,
            Name,
            SignalTypeID,
            ValueTypeID,
            DataTypeID,
            DataSizeID,
            UnitTypeID,
            IsCalculated,
            Formula
        }

        enum MMRotationLinksIndexes
        {
            ElementModelInMMSettingID,
            RotationSettingID,
            ChannelSettingID
        }

        /// <summary>
        /// Eighteen members, 0 to 17; IsCalculated is last.
        /// </summary>
        enum MMParameterIndexes
        {
            PointID,
            ShortPointID,
            PointNumber,
            PointSettingID,
            PointSettingOrderID,
            PointSettingName,
            Suffix,
            ChannelSettingID,
            ChannelNumber,
            ParameterSettingID,
            ParameterOrderID,
            ParameterName,
            SignalTypeID,
            ValueTypeID,
            DataTypeID,
            DataSizeID,
            UnitTypeID,
            IsCalculated
        }

        enum MMOnlineDeviceIndexes
        {
            OnlineDeviceModelID,
            Name,
            DeviceTypeID,
            OrderNumber
        }

        enum MMOnlineDeviceChannelLinksIndexes
        {
            OnlineDeviceModelID,
            PointID,
            ChannelSettingID,
            ChannelNumber,
            Astd2PointNumber
        }

        /// <summary>
        /// MinValue 4 and MaxValue 5 push Astd2PointNumber to 6, compared with 4 in
        /// MMOnlineDeviceChannelLinksIndexes.
        /// </summary>
        enum MMOnlineDeviceSAUChannelLinksIndexes
        {
            OnlineDeviceModelID,
            PointID,
            ChannelSettingID,
            ChannelNumber,
            MinValue,
            MaxValue,
            Astd2PointNumber
        }
        #endregion

        #region public delegat+events delcaration

        /// <summary>
        /// used to indicate changes in progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ProgressChangedDelegate(Object sender, ProgressEventArgs e);
        #endregion
    }
}
