/*
 * Loads one machine model's full configuration from SQL Server into in-memory domain objects for
 * export, running one parameterized query per kind of data on the shared connection m_dbConn. The
 * queries cover the model header, its elements and their points, rotation-frequency links, online
 * device models with their vibro, tacho and SAU channel links, families with their parameter
 * links, RPM and regime parameters, monitoring formulas, and parameter regions. Later steps look
 * up objects that earlier steps stored in local dictionaries, so the order of the regions matters.
 * After each step a progress value between the caller's bounds is raised, and at the end
 * everything is bundled into one MachineModelData.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Xml.Schema;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDatabaseStructXml.Exporter;
using Zenledor.VDEFacade;

#endregion

namespace Zenledor.VDEDatabaseStructXml
{
    public partial class DatabaseStructureExporterImporter
    {
        #region

        #region Private Methods

        /// <summary>
        /// Reads every table for the machine model whose MACHINE_MODEL_SETTING_ID equals
        /// machineModelID, then returns the result through the out parameter. The out value is
        /// assigned only at the very end, so if any query, cast or dictionary lookup throws, the
        /// exception leaves the method and no MachineModelData is produced. Progress is reported as
        /// integers that rise from progressValueMin toward progressValueMax over thirteen fixed
        /// checkpoints.
        /// </summary>
        private void FillUpMachineModelData(Guid machineModelID, out MachineModelData machineModelData, float progressValueMin, float progressValueMax)
        {
            // One percent of the caller's progress range, in caller units. For example, with min
            // 20 and max 60 the step is 0.4, so the 25% checkpoint reports 0.4 * 25 + 20 = 30. If
            // max is below min, the step is negative and the reported values count down.
            float progressStep = (progressValueMax - progressValueMin) / 100f;
            // Stays at progressValueMin for the whole method, so every checkpoint is measured from
            // the lower bound rather than from the previous checkpoint.
            float curProgressValue = progressValueMin;
            float progressPercentages;
            int intProgressValue;

            // Model elements keyed by ELEMENT_MODEL_IN_MM_SETTING_ID. The point step later finds
            // elements here by key and attaches their points, so this dictionary must be filled
            // before the point query runs.
            Dictionary<Guid, MachineModelElementDO> modelElements = new Dictionary<Guid, MachineModelElementDO>();
            MachineModelDO machineModelDO = new MachineModelDO();
            // Rotation-frequency links grouped by element id. Each element has a list holding the
            // rows in query order. This dictionary is only filled here and is passed straight into
            // MachineModelData.
            Dictionary<Guid, List<RotationFreqDO>> rotationFreqData = new Dictionary<Guid, List<RotationFreqDO>>();
            // Online device models keyed by device model id. The vibro, tacho and SAU link steps
            // index into this dictionary, so it must be loaded before them.
            Dictionary<Guid, OnLineDeviceModelDO> deviceModelData = new Dictionary<Guid, OnLineDeviceModelDO>();
            // Families keyed by FAMILY_ID. The family-link step appends to each family's Links, so
            // it must be loaded first.
            Dictionary<Guid, FamilyDO> familyData = new Dictionary<Guid, FamilyDO>();
            // Parameters whose signal type is RPMParameter, keyed by PARAMETER_SETTING_ID. The
            // region step looks them up here when it attaches regions.
            Dictionary<Guid, ParameterData> channelParameterData = new Dictionary<Guid, ParameterData>();
            // Parameters whose signal type is RegimeParameter, keyed by PARAMETER_SETTING_ID. The
            // region step sends here every region whose source is neither a formula nor an RPM
            // parameter.
            Dictionary<Guid, ParameterData> directParameterData = new Dictionary<Guid, ParameterData>();
            // Monitoring formulas keyed by PARAMETER_SETTING_ID. This dictionary is checked first
            // when regions are attached, before either parameter dictionary.
            Dictionary<Guid, MonitoringFormulaDO> monitoringFormulaData = new Dictionary<Guid, MonitoringFormulaDO>();

            // These three variables are reused by every step. Each step replaces the command and
            // reader and disposes both before the next step starts.
            string sqlCommand;
            SqlCommand dbCommand;
            SqlDataReader dbReader;
            #region MachineModelDO

            // Header row of the machine model. At most one row is used. If the id matches nothing,
            // machineModelDO keeps its freshly constructed defaults and the later steps still run.
            sqlCommand =
                @"
                
                SELECT 
                    MACHINE_MODEL_SETTING_ID, NAME, PICTURE,
                    MANUFACTURER, COMMENT, ORDER_NUMBER
                FROM 
                    TMACHINE_MODEL_SETTINGS(NOLOCK)
                WHERE
                    MACHINE_MODEL_SETTING_ID=@MachineModelSettingID";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            // The same id is bound by name in every query of this method. Binding it as a
            // parameter keeps the id out of the SQL text.
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                // Every reader in this method is closed in a finally block before the next command
                // runs. That keeps no more than one open reader at a time on the shared connection
                // m_dbConn.
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    // Read is called once rather than looped, so only the first row is used if the
                    // key were ever duplicated.
                    if (dbReader.Read())
                    {
                        machineModelDO.Properties.Identifier = dbReader.GetGuid(0);
                        // GetString throws on a database NULL, so NAME, MANUFACTURER and COMMENT
                        // must be non-null for the load to succeed. Only PICTURE has a NULL check.
                        machineModelDO.Properties.Name = dbReader.GetString(1);

                        // A NULL picture becomes null, and so does a zero-length one in practice,
                        // because the length test below skips both. In those cases the Picture
                        // stream is left untouched.
                        byte[] picture = dbReader.IsDBNull(2) ? null : dbReader.GetSqlBinary(2).Value;
                        if (picture != null && picture.Length > 0)
                        {
                            // The stream is rewound to position 0 before the bytes are written, so
                            // the picture starts at the beginning of the Picture stream.
                            machineModelDO.Properties.Picture.Flush();
                            machineModelDO.Properties.Picture.Position = 0;
                            machineModelDO.Properties.Picture.Write(picture, 0, picture.Length);
                        }
                        machineModelDO.Properties.Manufacturer = dbReader.GetString(3);
                        machineModelDO.Properties.Comments = dbReader.GetString(4);
                        // ORDER_NUMBER is stored in the OrderNumer property, the spelling used by
                        // these domain objects throughout.
                        machineModelDO.Properties.OrderNumer = dbReader.GetInt32(5);
                    }
                }
                finally
                {
                    // Close then Dispose runs even when a GetXxx call throws midway, so a failed
                    // row does not leave the reader open.
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                // The command is disposed in an outer finally block, which also covers the case
                // where ExecuteReader itself throws.
                dbCommand.Dispose();
            }

            // Fixed checkpoint percentages follow each step: 5, 10, 25, 30, 35, 40, 45, 50, 55,
            // 60, 75, 85 and finally 100. The last one reports exactly progressValueMax, up to
            // rounding.
            progressPercentages = 5;
            // Convert.ToInt32 on a float rounds to the nearest integer, with halves going to the
            // even neighbour. For example, a step of 0.3 at 35% with min 0 gives 10.5, which
            // reports 10.
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);
            #endregion

            #region MachineModelElementDO
            // Elements placed in this machine model, ordered by ORDER_NUMBER. Column 3 is the id
            // of the element model they are based on, and it is stored as a reference only.
            sqlCommand =
                @"

                SELECT
	                ELEMENT_MODEL_IN_MM_SETTING_ID, ORDER_NUMBER, NAME, ELEMENT_MODEL_SETTING_ID
                FROM
	                TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK)
                WHERE
                    MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                ORDER_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        MachineModelElementDO modelElementDO = new MachineModelElementDO();

                        modelElementDO.Properties.Identifier = dbReader.GetGuid(0);
                        modelElementDO.Properties.OrderNumer = dbReader.GetInt32(1);
                        modelElementDO.Properties.Name = dbReader.GetString(2);
                        // Only the identifier of the referenced element model is filled here. Its
                        // other properties are not loaded by this method.
                        modelElementDO.Model.Properties.Identifier = dbReader.GetGuid(3);

                        // Dictionary.Add throws ArgumentException on a repeated element id, which
                        // would abort the whole load.
                        modelElements.Add(modelElementDO.Properties.Identifier, modelElementDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 10;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region PointDO
            // Points of all elements of this model, joined through the point-element link table
            // and sorted by element order and then point number. Each row carries the element id
            // so the rows can be grouped.
            sqlCommand =
                @"

                SELECT
	                EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID, P.SHORT_POINT_ID
                FROM
	                TPOINT(NOLOCK) P
		                JOIN TPOINT_SETTINGS(NOLOCK) PS ON P.POINT_SETTING_ID=PS.POINT_SETTING_ID
		                JOIN TPOINT_ELEMENT_MM_LINKS(NOLOCK) PEML ON P.POINT_ID=PEML.POINT_ID
		                JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
                    MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                EMIMS.ORDER_NUMBER, P.POINT_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    // Groups points by element id before attaching them. An element's Points is
                    // therefore set once as a complete array instead of growing row by row.
                    Dictionary<Guid, List<PointDOWeak>> ElementMachineModelPoints = new Dictionary<Guid, List<PointDOWeak>>();
                    while (dbReader.Read())
                    {
                        PointDOWeak pointDO = new PointDOWeak();
                        Guid elementModelInMachineModelSettingID = dbReader.GetGuid(0);
                        // Each column lands in its own property: POINT_NUMBER goes to Number,
                        // POINT_ID to Identifier, and POINT_SETTING_ID to ModelPoint.
                        // SHORT_POINT_ID is stored as OrderNumer.
                        pointDO.Properties.Number = dbReader.GetInt32(1);
                        pointDO.Properties.Identifier = dbReader.GetGuid(2);
                        pointDO.ModelPoint = dbReader.GetGuid(3);
                        pointDO.Properties.OrderNumer = dbReader.GetInt32(4);

                        List<PointDOWeak> machineModelElementPoints;
                        // This get-or-create step appends rows in query order. Because of the
                        // ORDER BY, each element's list ends up sorted by point number.
                        if (!ElementMachineModelPoints.TryGetValue(elementModelInMachineModelSettingID, out machineModelElementPoints))
                        {
                            machineModelElementPoints = new List<PointDOWeak>();
                            ElementMachineModelPoints.Add(elementModelInMachineModelSettingID, machineModelElementPoints);
                        }
                        machineModelElementPoints.Add(pointDO);
                    }
                    // Runs after every row has been read, so each element receives all of its
                    // points in one assignment.
                    foreach (KeyValuePair<Guid, List<PointDOWeak>> pair in ElementMachineModelPoints)
                    {
                        // The indexer throws KeyNotFoundException if a point's element id was not
                        // loaded by the element step. Elements with no point rows are not visited,
                        // so their Points stays as the element object was constructed.
                        MachineModelElementDO machineModelElement = modelElements[pair.Key];
                        machineModelElement.Points = pair.Value.ToArray();
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 25;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region RotationFrequency DO
            // Rotation-frequency links of every element in this model. Each row pairs a rotation
            // setting with a channel setting and is grouped by element id into rotationFreqData.
            sqlCommand =
                @"

                SELECT
	                RFL.ELEMENT_MODEL_IN_MM_SETTING_ID, RFL.ROTATION_SETTING_ID, RFL.CHANNEL_SETTING_ID
                FROM
	                TROTATION_FREQUENCY_LINKS(NOLOCK) RFL
		                JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EMIMS ON RFL.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
	                EMIMS.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                RFL.ELEMENT_MODEL_IN_MM_SETTING_ID, RFL.ROTATION_SETTING_ID, RFL.CHANNEL_SETTING_ID";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        RotationFreqDO rotationFreqDO = new RotationFreqDO();
                        Guid elementModelInMachineModelSettingID = dbReader.GetGuid(0);
                        rotationFreqDO.RotationId = dbReader.GetGuid(1);
                        rotationFreqDO.ChannelId = dbReader.GetGuid(2);

                        List<RotationFreqDO> rotationFreqDOs;
                        // Same get-or-create grouping as the point step. Elements with no links
                        // get no entry at all rather than an empty list.
                        if (!rotationFreqData.TryGetValue(elementModelInMachineModelSettingID, out rotationFreqDOs))
                        {
                            rotationFreqDOs = new List<RotationFreqDO>();
                            rotationFreqData.Add(elementModelInMachineModelSettingID, rotationFreqDOs);
                        }
                        rotationFreqDOs.Add(rotationFreqDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 30;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region OnLineDeviceModelDO
            // Online device models attached to this machine model through the device-model link
            // table, ordered by ORDER_NUMBER.
            sqlCommand =
                @"

                SELECT
	                ODM.ONLINE_DEVICE_MODEL_ID, ODM.NAME, ODM.DEVICE_TYPE_ID, ODM.ORDER_NUMBER
                FROM
	                TONLINE_DEVICE_MODELS(NOLOCK) ODM
		                JOIN TONL_DEV_MODEL_MM_SETTING_LINKS(NOLOCK) ODMMS ON ODM.ONLINE_DEVICE_MODEL_ID=ODMMS.ONLINE_DEVICE_MODEL_ID
                WHERE
	                ODMMS.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                ODM.ORDER_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        OnLineDeviceModelDO onLineDeviceModelDO = new OnLineDeviceModelDO();

                        onLineDeviceModelDO.Properties.Identifier = dbReader.GetGuid(0);
                        onLineDeviceModelDO.Properties.Name = dbReader.GetString(1);
                        // DEVICE_TYPE_ID is cast straight to DataSourceTypes without a range
                        // check. An unknown number becomes an undefined enum value rather than an
                        // error.
                        onLineDeviceModelDO.Properties.DeviceType = (DataSourceTypes)dbReader.GetInt32(2);
                        onLineDeviceModelDO.Properties.OrderNumer = dbReader.GetInt32(3);

                        // The device id is the key that the three channel-link steps use to reach
                        // this object's Vibro, Tacho and Sau collections.
                        deviceModelData.Add(onLineDeviceModelDO.Properties.Identifier, onLineDeviceModelDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 35;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);
            #endregion

            #region Device links
            //Collection : TONL_DEV_VIBRO_CH_LINKS
            sqlCommand =
                @"

                SELECT
                    ODVCL.ONLINE_DEVICE_MODEL_ID, ODVCL.POINT_ID, ODVCL.CHANNEL_SETTING_ID, ODVCL.CHANNEL_NUMBER, APL.ASTD2_POINT_NUMBER
                FROM
                    TONL_DEV_VIBRO_CH_LINKS ODVCL
                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ODMMS ON ODVCL.ONLINE_DEVICE_MODEL_ID=ODMMS.ONLINE_DEVICE_MODEL_ID
                    LEFT JOIN TASTD2_POINT_LINKS APL on 
                        APL.ONLINE_DEVICE_MODEL_ID = ODVCL.ONLINE_DEVICE_MODEL_ID AND 
                        APL.CHANNEL_SETTING_ID = ODVCL.CHANNEL_SETTING_ID AND 
                        APL.CHANNEL_NUMBER = ODVCL.CHANNEL_NUMBER
                WHERE
                    ODMMS.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
                    ODVCL.ONLINE_DEVICE_MODEL_ID, ODVCL.CHANNEL_NUMBER";
            // Vibro channel links of the devices in this model. The LEFT JOIN to the ASTD2 point
            // links matches on device, channel setting and channel number, and yields NULL column
            // 4 when no such link exists.
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        ChannelConfigDO channelConfigDO = new ChannelConfigDO();
                        Guid onLineDeviceModelID = dbReader.GetGuid(0);
                        channelConfigDO.PointId = dbReader.GetGuid(1);
                        channelConfigDO.PointChannelId = dbReader.GetGuid(2);
                        channelConfigDO.ChannelNumber = dbReader.GetInt32(3);
                        // When the ASTD2 link is missing, ASTD2PointNumber is left at whatever
                        // ChannelConfigDO initialises it to.
                        if (dbReader[4] != DBNull.Value)
                        {
                            channelConfigDO.ASTD2PointNumber = dbReader.GetInt32(4);
                        }
                        // The indexer throws KeyNotFoundException if the device was not loaded by
                        // the device-model step. Both queries filter through the same link table
                        // for this machine model.
                        deviceModelData[onLineDeviceModelID].Vibro.Add(channelConfigDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 40;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            //Collection: TONL_DEV_TACHO_CH_LINKS
            sqlCommand =
                @"

                SELECT
                    ODTCL.ONLINE_DEVICE_MODEL_ID, ODTCL.POINT_ID, ODTCL.CHANNEL_SETTING_ID, ODTCL.CHANNEL_NUMBER, APL.ASTD2_POINT_NUMBER
                FROM
                    TONL_DEV_TACHO_CH_LINKS(NOLOCK) ODTCL
                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS(NOLOCK) ODMMS ON ODTCL.ONLINE_DEVICE_MODEL_ID=ODMMS.ONLINE_DEVICE_MODEL_ID
                    LEFT JOIN TASTD2_POINT_LINKS APL on 
                        APL.ONLINE_DEVICE_MODEL_ID = ODTCL.ONLINE_DEVICE_MODEL_ID AND 
                        APL.CHANNEL_SETTING_ID = ODTCL.CHANNEL_SETTING_ID AND 
                        APL.CHANNEL_NUMBER = ODTCL.CHANNEL_NUMBER
                WHERE
                    ODMMS.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
                    ODTCL.ONLINE_DEVICE_MODEL_ID, ODTCL.CHANNEL_NUMBER";
            // Tacho channel links. This uses the same shape, LEFT JOIN and ordering by device and
            // channel number as the vibro step.
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        ChannelConfigDO channelConfigDO = new ChannelConfigDO();
                        Guid onLineDeviceModelID = dbReader.GetGuid(0);
                        channelConfigDO.PointId = dbReader.GetGuid(1);
                        channelConfigDO.PointChannelId = dbReader.GetGuid(2);
                        channelConfigDO.ChannelNumber = dbReader.GetInt32(3);
                        // Tacho links also have an optional ASTD2 number, which is set only when
                        // column 4 is not NULL.
                        if (dbReader[4] != DBNull.Value)
                        {
                            channelConfigDO.ASTD2PointNumber = dbReader.GetInt32(4);
                        }
                        // Appends to the Tacho collection, which is kept separate from Vibro and
                        // Sau even when the device is the same.
                        deviceModelData[onLineDeviceModelID].Tacho.Add(channelConfigDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 45;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            //Collection : TONL_DEV_SAU_CH_LINKS
            sqlCommand =
                @"

                SELECT
                    ODSCL.ONLINE_DEVICE_MODEL_ID, ODSCL.POINT_ID, ODSCL.CHANNEL_SETTING_ID, ODSCL.CHANNEL_NUMBER, MIN_VALUE, MAX_VALUE,
                    APL.ASTD2_POINT_NUMBER
                FROM
                    TONL_DEV_SAU_CH_LINKS(NOLOCK) ODSCL
                    JOIN TONL_DEV_MODEL_MM_SETTING_LINKS(NOLOCK) ODMMS ON ODSCL.ONLINE_DEVICE_MODEL_ID=ODMMS.ONLINE_DEVICE_MODEL_ID
                    LEFT JOIN TASTD2_POINT_LINKS APL on 
                        APL.ONLINE_DEVICE_MODEL_ID = ODSCL.ONLINE_DEVICE_MODEL_ID AND 
                        APL.CHANNEL_SETTING_ID = ODSCL.CHANNEL_SETTING_ID AND 
                        APL.CHANNEL_NUMBER = ODSCL.CHANNEL_NUMBER
                WHERE
                    ODMMS.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
                    ODSCL.ONLINE_DEVICE_MODEL_ID, ODSCL.CHANNEL_NUMBER";
            // SAU channel links. These add MIN_VALUE and MAX_VALUE before the optional ASTD2
            // number, which shifts that number to column 6.
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        SauChannelConfigDO sauChannelConfigDO = new SauChannelConfigDO();
                        Guid onLineDeviceModelID = dbReader.GetGuid(0);
                        sauChannelConfigDO.PointId = dbReader.GetGuid(1);
                        sauChannelConfigDO.PointChannelId = dbReader.GetGuid(2);
                        sauChannelConfigDO.ChannelNumber = dbReader.GetInt32(3);
                        // GetFloat reads the column as a single-precision value and throws on
                        // NULL, so both limits must be present on every SAU link.
                        sauChannelConfigDO.Min = dbReader.GetFloat(4);
                        sauChannelConfigDO.Max = dbReader.GetFloat(5);
                        // The NULL check is on column 6 here because the two limit columns come
                        // before it.
                        if (dbReader[6] != DBNull.Value)
                        {
                            sauChannelConfigDO.ASTD2PointNumber = dbReader.GetInt32(6);
                        }
                        // Appends to the device's Sau collection, which holds SauChannelConfigDO
                        // rows with limits rather than plain ChannelConfigDO rows.
                        deviceModelData[onLineDeviceModelID].Sau.Add(sauChannelConfigDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 50;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region FamilyDO

            // Families defined for this machine model, ordered by ORDER_NUMBER. They must be
            // loaded before their links below.
            sqlCommand =
@"

                SELECT
	                FAMILY_ID, NAME, ORDER_NUMBER
                FROM
	                TFAMILY(NOLOCK)
                WHERE
	                MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                ORDER_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        FamilyDO familyDO = new FamilyDO();

                        familyDO.Properties.Identifier = dbReader.GetGuid(0);
                        familyDO.Properties.Name = dbReader.GetString(1);
                        familyDO.Properties.OrderNumer = dbReader.GetInt32(2);

                        // Adding the same family id twice throws ArgumentException.
                        familyData.Add(familyDO.Properties.Identifier, familyDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 55;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region FamilyLinkDO
            // Parameter links of every family in this model, sorted by family and then link order.
            // Each family's Links list is therefore filled in ORDER_NUMBER order.
            sqlCommand =
                @"

                SELECT
	                PFL.FAMILY_ID, PFL.POINT_ID, PFL.CHANNEL_SETTING_ID, PFL.PARAMETER_SETTING_ID, PFL.ORDER_NUMBER
                FROM
	                TPARAMETERS_FAMILY_LINKS(NOLOCK) PFL
		                JOIN TFAMILY(NOLOCK) F ON PFL.FAMILY_ID=F.FAMILY_ID
                WHERE
	                F.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
	                PFL.FAMILY_ID, PFL.ORDER_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        FamilyLinkDO familyLinkDO = new FamilyLinkDO();
                        Guid familyID = dbReader.GetGuid(0);
                        familyLinkDO.PointId = dbReader.GetGuid(1);
                        familyLinkDO.ChannelId = dbReader.GetGuid(2);
                        familyLinkDO.ParameterId = dbReader.GetGuid(3);
                        familyLinkDO.OrderNumber = dbReader.GetInt32(4);
                        // Throws KeyNotFoundException if a link refers to a family the family step
                        // did not load. The join on TFAMILY with the same machine model filter
                        // ties each link to such a family.
                        familyData[familyID].Links.Add(familyLinkDO);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 60;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region ParameterData - RPM
            // Loads every parameter of this model's points whose signal type is RPM or regime,
            // together with its point, point-setting and channel context. Rows come sorted by
            // signal type and then point number.
            sqlCommand =
                @"

                SELECT
                    P.POINT_ID, P.SHORT_POINT_ID, P.POINT_NUMBER,
	                PNTS.POINT_SETTING_ID, PNTS.ORDER_ID, PNTS.NAME, PNTS.SUFFIX, 
	                CS.CHANNEL_SETTING_ID, CS.CHANNEL_NUMBER,
	                PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID, 
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.UNIT_TYPE_ID, PS.IS_CALCULATED
                FROM 
                    TPARAMETER_SETTINGS(NOLOCK) PS	
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_SETTINGS(NOLOCK) PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT(NOLOCK) P ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) PMSL ON P.POINT_ID=PMSL.POINT_ID
                WHERE
                    PMSL.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID AND 
                    (PS.SIGNAL_TYPE_ID=@SignalTypeRPM OR PS.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter)
                ORDER BY
                    PS.SIGNAL_TYPE_ID, P.POINT_NUMBER";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            // Enum values are passed as ints because SIGNAL_TYPE_ID is compared as a number in
            // SQL.
            dbCommand.Parameters.Add(new SqlParameter("SignalTypeRPM", (int)SignalTypes.RPMParameter));
            dbCommand.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", (int)SignalTypes.RegimeParameter));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        ParameterData values = new ParameterData();

                        values.PointProperties.Identifier = dbReader.GetGuid(0);
                        // SHORT_POINT_ID is stored as the point's OrderNumer, while POINT_NUMBER
                        // goes to Number.
                        values.PointProperties.OrderNumer = dbReader.GetInt32(1);
                        values.PointProperties.Number = dbReader.GetInt32(2);
                        // Columns 3 to 6 describe the model point (point setting) and columns 7
                        // and 8 describe the channel. Each goes into its own property group of
                        // ParameterData.
                        values.ModelPointProperties.Identifier = dbReader.GetGuid(3);
                        values.ModelPointProperties.OrderNumer = dbReader.GetInt32(4);
                        values.ModelPointProperties.Name = dbReader.GetString(5);
                        values.ModelPointProperties.Suffix = dbReader.GetString(6);
                        values.ChannelProperties.Identifier = dbReader.GetGuid(7);
                        values.ChannelProperties.OrderNumer = dbReader.GetInt32(8);
                        values.Properties.Identifier = dbReader.GetGuid(9);
                        values.Properties.OrderNumer = dbReader.GetInt32(10);
                        values.Properties.Name = dbReader.GetString(11);

                        // The signal type is not stored on the parameter. It is used only to
                        // choose which dictionary the row goes into.
                        SignalTypes signalType = (SignalTypes)dbReader.GetInt32(12);
                        values.Properties.ParameterValueType = (ValueTypes)dbReader.GetInt32(13);
                        values.Properties.DataType = (DataTypes)dbReader.GetInt32(14);
                        values.Properties.DataSize = (DataSizes)dbReader.GetInt32(15);
                        values.Properties.UnitType = (UnitTypes)dbReader.GetInt32(16);
                        // IS_CALCULATED is read as a 16-bit integer, and any non-zero value means
                        // true.
                        values.Properties.IsCalculated = dbReader.GetInt16(17) == 0 ? false : true;

                        // The query admits only the two signal types, so every row that is not RPM
                        // is a regime parameter and goes into directParameterData.
                        if (signalType == SignalTypes.RPMParameter)
                        {
                            // Keyed by PARAMETER_SETTING_ID. If the joins return the same
                            // parameter for two points, the second Add throws ArgumentException.
                            channelParameterData.Add(values.Properties.Identifier, values);
                        }
                        else
                        {
                            directParameterData.Add(values.Properties.Identifier, values);
                        }
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 75;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            #region MonitorirngFormulaDO
            // Formula parameters linked to this machine model, with their formula text, ordered by
            // ORDER_ID.
            sqlCommand =
                @"

                SELECT
                    PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID, 
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.UNIT_TYPE_ID, PS.IS_CALCULATED, FS.FORMULA
                FROM 
	                TFORMULA_SETTINGS(NOLOCK) FS
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMETER_MM_SETTINGS_LINKS(NOLOCK) PMSL ON PS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
                WHERE
                    PMSL.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID
                ORDER BY
                    PS.ORDER_ID";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        MonitoringFormulaDO monitoringFormula = new MonitoringFormulaDO();
                        monitoringFormula.Properties.Identifier = dbReader.GetGuid(0);
                        monitoringFormula.Properties.OrderNumer = dbReader.GetInt32(1);
                        monitoringFormula.Properties.Name = dbReader.GetString(2);
                        // Column 3 (SIGNAL_TYPE_ID) is selected but skipped, so reading resumes at
                        // column 4 for the value type.
                        monitoringFormula.Properties.ParameterValueType = (ValueTypes)dbReader.GetInt32(4);
                        monitoringFormula.Properties.DataType = (DataTypes)dbReader.GetInt32(5);
                        monitoringFormula.Properties.DataSize = (DataSizes)dbReader.GetInt32(6);
                        monitoringFormula.Properties.UnitType = (UnitTypes)dbReader.GetInt32(7);
                        // Any non-zero IS_CALCULATED value means true, the same rule as for the
                        // parameters above.
                        monitoringFormula.Properties.IsCalculated = dbReader.GetInt16(8) == 0 ? false : true;
                        monitoringFormula.Properties.Formula = dbReader.GetString(9);

                        // Keyed by PARAMETER_SETTING_ID. This is the first dictionary the region
                        // step consults.
                        monitoringFormulaData.Add(monitoringFormula.Properties.Identifier, monitoringFormula);
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            progressPercentages = 85;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion ParameterDO

            #region ParamRegionDO
            // Region settings of destination parameters (PS) that are linked in this model to a
            // source parameter (PS1) which is RPM, regime or formula-valued. The source's id,
            // signal type and value type decide where each region is attached.
            sqlCommand =
                @"

                SELECT 
	                PS1.PARAMETER_SETTING_ID, PS1.SIGNAL_TYPE_ID, PS1.VALUE_TYPE_ID,
                    PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
                    RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
                    TREGION_SETTINGS(NOLOCK) RS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON RS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_MM_LINKS(NOLOCK) PIML ON PS.PARAMETER_SETTING_ID=PIML.DST_PARAMETER_SETTING_ID
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS1 ON PIML.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                WHERE
                    PIML.MACHINE_MODEL_SETTING_ID=@MachineModelSettingID AND
	                (PS1.SIGNAL_TYPE_ID=@SignalTypeRPM OR PS1.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter OR PS1.VALUE_TYPE_ID=@ValueTypeFormula)
                ORDER BY
                    PIML.SRC_PARAMETER_SETTING_ID, RS.PARAM_REGION_TYPE_ID";
            dbCommand = new SqlCommand(sqlCommand, m_dbConn);
            dbCommand.Parameters.Add(new SqlParameter("MachineModelSettingID", machineModelID));
            dbCommand.Parameters.Add(new SqlParameter("SignalTypeRPM", (int)SignalTypes.RPMParameter));
            dbCommand.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", (int)SignalTypes.RegimeParameter));
            // The formula value type is added to the filter here so that regions of formula
            // parameters are returned alongside RPM and regime ones.
            dbCommand.Parameters.Add(new SqlParameter("ValueTypeFormula", (int)ValueTypes.Formula));
            try
            {
                dbReader = dbCommand.ExecuteReader();
                try
                {
                    while (dbReader.Read())
                    {
                        // The source parameter id is used only for routing. The region's own
                        // identity comes from the destination parameter in column 3.
                        Guid parameterID = dbReader.GetGuid(0);
                        ValueTypes parameterValueType = (ValueTypes)dbReader.GetInt32(2);
                        SignalTypes signalType = (SignalTypes)dbReader.GetInt32(1);
                        // PARAM_REGION_TYPE_ID chooses the properties subclass. Only the absolute
                        // and relative difference types receive TIME_INTERVAL.
                        ParamRegionTypes paramRegionType = (ParamRegionTypes)dbReader.GetInt32(20);
                        int timeInterval = dbReader.GetInt32(21);

                        ParamRegionDO paramRegionDO = new ParamRegionDO();
                        // For any other region type neither branch runs. The Properties that
                        // ParamRegionDO already holds are filled in, and the time interval is
                        // dropped.
                        if (paramRegionType == ParamRegionTypes.AbsDiffRegion)
                        {
                            paramRegionDO.Properties = new AbsDiffParamRegionProperties();
                            (paramRegionDO.Properties as AbsDiffParamRegionProperties).TimeInterval = timeInterval;
                        }
                        else if (paramRegionType == ParamRegionTypes.RelDiffRegion)
                        {
                            // The relative difference type gets its own subclass but stores the
                            // same TIME_INTERVAL value as the absolute type.
                            paramRegionDO.Properties = new RelDiffParamRegionProperties();
                            (paramRegionDO.Properties as RelDiffParamRegionProperties).TimeInterval = timeInterval;
                        }

                        // Columns are read by index, so the order of these calls does not matter.
                        // Each GetFloat and GetInt16 throws if its column is NULL.
                        paramRegionDO.Properties.OrderNumer = dbReader.GetInt32(4);
                        paramRegionDO.Properties.Identifier = dbReader.GetGuid(3);
                        paramRegionDO.Properties.Name = dbReader.GetString(5);
                        paramRegionDO.Properties.Comments = dbReader.GetString(6);
                        paramRegionDO.Properties.IsCalculated = dbReader.GetInt16(7) == 0 ? false : true;
                        paramRegionDO.Properties.DataType = (DataTypes)dbReader.GetInt32(8);
                        paramRegionDO.Properties.DataSize = (DataSizes)dbReader.GetInt32(9);
                        paramRegionDO.Properties.ParameterValueType = (ValueTypes)dbReader.GetInt32(10);
                        paramRegionDO.Properties.UnitType = (UnitTypes)dbReader.GetInt32(11);
                        // Each level is paired with a Have flag read as a 16-bit integer, where
                        // any non-zero value means true. The level is stored even when its flag is
                        // false.
                        paramRegionDO.Properties.HighAlarmLevel = dbReader.GetFloat(12);
                        paramRegionDO.Properties.HaveHighAlarmLevel = dbReader.GetInt16(13) == 0 ? false : true;
                        paramRegionDO.Properties.HighWarningLevel = dbReader.GetFloat(14);
                        paramRegionDO.Properties.HaveHighWarningLevel = dbReader.GetInt16(15) == 0 ? false : true;
                        paramRegionDO.Properties.LowAlarmLevel = dbReader.GetFloat(16);
                        paramRegionDO.Properties.HaveLowAlarmLevel = dbReader.GetInt16(17) == 0 ? false : true;
                        paramRegionDO.Properties.LowWarningLevel = dbReader.GetFloat(18);
                        paramRegionDO.Properties.HaveLowWarningLevel = dbReader.GetInt16(19) == 0 ? false : true;

                        // The value type is checked before the signal type. For example, a source
                        // with value type Formula and signal type RPM sends its region to the
                        // formula, not to channelParameterData.
                        if (parameterValueType == ValueTypes.Formula)
                        {
                            // Throws KeyNotFoundException if the source formula was not loaded by
                            // the formula step, which filters by a different link table.
                            monitoringFormulaData[parameterID].ParamRegion.Add(paramRegionDO);
                        }
                        else if (signalType == SignalTypes.RPMParameter)
                        {
                            // RPM sources must already be present in channelParameterData from the
                            // RPM step, or this lookup throws.
                            channelParameterData[parameterID].ParamRegion.Add(paramRegionDO);
                        }
                        else
                        {
                            // The remaining rows passed the SQL filter as regime parameters, so
                            // they are looked up in directParameterData.
                            directParameterData[parameterID].ParamRegion.Add(paramRegionDO);
                        }
                    }
                }
                finally
                {
                    dbReader.Close();
                    dbReader.Dispose();
                }
            }
            finally
            {
                dbCommand.Dispose();
            }

            // Final checkpoint: progressStep * 100 + progressValueMin equals progressValueMax,
            // apart from float rounding.
            progressPercentages = 100;
            intProgressValue = Convert.ToInt32(progressStep * progressPercentages + curProgressValue);
            FireProgressChanged(intProgressValue);

            #endregion

            // Elements are attached only now, after the point step has filled their Points arrays.
            machineModelDO.ModelElements.AddRange(modelElements.Values);
            // The dictionaries are handed over as they are, without copies being made here.
            // MachineModelData receives the same instances this method filled.
            machineModelData = new MachineModelData(
                machineModelDO, rotationFreqData, deviceModelData,
                familyData, channelParameterData, directParameterData, monitoringFormulaData
              );
        }

        #endregion
        #endregion
    }
}
