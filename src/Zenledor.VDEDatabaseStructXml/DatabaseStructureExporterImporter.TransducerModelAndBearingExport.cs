/*
 * Reads transducer models, element model IDs and per-point rolling bearing and gearing settings
 * from SQL Server through the shared m_dbConn connection. WriteTransducerModels streams matching
 * model rows into a TransducerModels XML element and reports progress inside a caller-given range.
 * SelectAllElementModels returns the IDs of all element models. The two Get...Data methods fill a
 * caller-owned dictionary, keyed by point setting ID, with bearing or gearing objects for one
 * element model. Each method opens a single reader and closes it before returning, so the calls
 * can run one after another on the same connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

using System.Xml;
using System.Xml.Serialization;

namespace Zenledor.VDEDatabaseStructXml
{
    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Writes one TransducerModel element per row into the writer's current position and fires
        /// progress twice: once at progressValueMin on entry and once at progressValueMax after the
        /// rows are written.
        /// </summary>
        private void WriteTransducerModels(XmlWriter writer, float progressValueMin, float progressValueMax)
        {
            // Maps a 0..100 local scale onto the caller's range; for example, min 20 and max 40
            // give multiplier 0.2, so 0 maps to 20 and 100 maps to 0.2*100+20 = 40.
            float multiplier = (progressValueMax - progressValueMin) / 100.0f;
            float offset = progressValueMin;

            float curProgressValue = 0.0f;
            Int32 nCurProgressValue = Convert.ToInt32(multiplier * curProgressValue + offset);
            this.FireProgressChanged(nCurProgressValue);

            // Selects only models whose ID does not occur among transducers reached through
            // TREGULAR_TRS_LINKS, in ORDER_ID order, so the XML lists them in that order.
            string sQuery = @"
                
                SELECT
                    TRANSDUCER_MODEL_ID, ORDER_ID, TRANSDUCERMODEL_NAME, 
                    UNIT_TYPE_ID, SENSITIVITY_UNIT_TYPE_ID, TRANSDUCER_TYPE_ID, 
                    SENSITIVITYDEF, OFFSETDEF, IS_PLUGANDPLAY	
                FROM
                    TTRANSDUCER_MODELS(NOLOCK)
                WHERE
	                TRANSDUCER_MODEL_ID NOT IN
	                (
		                SELECT DISTINCT
			                T.TRANSDUCER_MODEL_ID
		                FROM
			                TREGULAR_TRS_LINKS(NOLOCK) TTL
				                JOIN TTRANSDUCERS(NOLOCK) T ON TTL.TRANSDUCER_ID=T.TRANSDUCER_ID
	                )
                ORDER BY
                    ORDER_ID";

            SqlCommand command = new SqlCommand(sQuery, m_dbConn);
            // A timeout of 0 lets the command run without a time limit.
            command.CommandTimeout = 0;

            try
            {
                SqlDataReader reader = command.ExecuteReader();

                try
                {
                    // The wrapper element is opened lazily on the first row, so a query with no
                    // rows writes nothing at all rather than an empty TransducerModels element.
                    bool bFirstWrite = true;
                    bool bWrittenSomething = false;

                    while (reader.Read())
                    {
                        if (bFirstWrite)
                        {
                            writer.WriteStartElement("TransducerModels");
                            bFirstWrite = false;
                            bWrittenSomething = true;
                        }
                        
                        // The typed getters throw on DBNull, so every selected column must be
                        // non-null for each returned row.
                        Guid ID = reader.GetGuid(0);
                        int nOrderID = reader.GetInt32(1);
                        string sName = reader.GetString(2);
                        int nUnitID = reader.GetInt32(3);
                        int nSensitivityUnitID = reader.GetInt32(4);
                        int nTransducerType = reader.GetInt32(5);
                        float fSensitivityDef = reader.GetFloat(6);
                        float fOffsetDef = reader.GetFloat(7);
                        // IS_PLUGANDPLAY is read as a 16-bit integer, so the column must be
                        // smallint; any nonzero value becomes true.
                        bool bPlugAndPlay = reader.GetInt16(8) != 0;


                        writer.WriteStartElement("TransducerModel");

                        // Writes the GUID in hyphenated "D" form, upper-cased.
                        writer.WriteAttributeString("ID", ID.ToString("D").ToUpper());
                        writer.WriteAttributeString("Order", nOrderID.ToString());
                        writer.WriteAttributeString("Name", sName);
                        writer.WriteAttributeString("UnitID", nUnitID.ToString());
                        writer.WriteAttributeString("SensitivityUnitID", nSensitivityUnitID.ToString());
                        writer.WriteAttributeString("TransducerType", nTransducerType.ToString());
                        writer.WriteAttributeString("SensitivityDef", fSensitivityDef.ToString());
                        writer.WriteAttributeString("OffsetDef", fOffsetDef.ToString());
                        writer.WriteAttributeString("PlugAndPlay", bPlugAndPlay.ToString());

                        writer.WriteEndElement();
                    }

                    // Closes the TransducerModels element only when it was opened, which keeps
                    // start and end calls balanced when no rows were read.
                    if (bWrittenSomething)
                    {
                        writer.WriteEndElement();
                    }
                }
                finally
                {
                    // The reader is closed before the command is disposed in the outer finally,
                    // and both run even when reading or writing throws.
                    reader.Close();

                    reader.Dispose();
                    reader = null;
                }
            }
            finally
            {
                command.Dispose();
                command = null;
            }

            // Reports the end of the range, which equals progressValueMax.
            curProgressValue = 100.0f;
            nCurProgressValue = Convert.ToInt32(multiplier * curProgressValue + offset);
            this.FireProgressChanged(nCurProgressValue);
        }


        /// <summary>
        /// Returns every ELEMENT_MODEL_SETTING_ID ordered by NAME, or an empty list when the table
        /// is empty; this command keeps the default timeout.
        /// </summary>
        private List<Guid> SelectAllElementModels()
        {
            List<Guid> listRes = new List<Guid>();
            using (SqlCommand command = new SqlCommand(
                @"
                SELECT ELEMENT_MODEL_SETTING_ID
                FROM TELEMENT_MODEL_SETTINGS(NOLOCK)
                ORDER BY NAME",
                m_dbConn))
            {
                SqlDataReader reader = command.ExecuteReader();
                try
                {
                    while (reader.Read())
                    {
                        Guid guidElementID = reader.GetGuid(0);
                        listRes.Add(guidElementID);
                    }
                }
                finally
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }

            return listRes;
        }

        /// <summary>
        /// Groups bearings by point for one element model, appending to the caller's dictionary.
        /// Grouping relies on the ORDER BY POINT_SETTING_ID, which keeps each point's rows
        /// contiguous. Dictionary.Add throws if the dictionary already holds a key being added
        /// mid-loop. Points without any bearing link produce no entry because of the inner joins.
        /// </summary>
        private void GetRollingBearingsData(Guid elementModelID, Dictionary<Guid, List<RollingBearingDO>> result)
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                // Guid.Empty marks "no point seen yet"; it is replaced by the first row's ID.
                Guid currentPointID = Guid.Empty;
                List<RollingBearingDO> listOfCurPoint = new List<RollingBearingDO>();
                
                command = new SqlCommand(
                    @"
                    SELECT 
                        PNTS.POINT_SETTING_ID,
	                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                        RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                        RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                        MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                    RS.ROTATION_NUMBER
                    FROM
	                    TPOINT_SETTINGS(NOLOCK) PNTS
	                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID 
	                    JOIN TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID 
	                    JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = EM_BS.ROLLING_BEARING_SETTING_ID 
                        JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                        JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                        JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                        AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
	                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
                    WHERE
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                    ORDER BY
                        PNTS.POINT_SETTING_ID, PNTS.ORDER_ID",
                        m_dbConn);

                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@ELEMENT_MODEL_SETTING_ID", elementModelID);

                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // POINT_SETTING_ID comes from the join key, so the direct Guid cast does not
                    // meet DBNull.
                    Guid pointID = (Guid)reader["POINT_SETTING_ID"];

                    if (Guid.Empty == currentPointID)
                    {
                        currentPointID = pointID;
                    }
                    else if (currentPointID != pointID)
                    {
                        // A change of point ID closes the previous group. Example: rows for points
                        // A, A, B store A with two bearings when the third row arrives; B is
                        // stored after the loop.
                        result.Add(currentPointID, listOfCurPoint);

                        currentPointID = pointID;
                        listOfCurPoint = new List<RollingBearingDO>();
                    }
                    

                    // Each row becomes a new bearing object, so a bearing linked to a point more
                    // than once appears once per link.
                    RollingBearingDO rollingBearingDO = new RollingBearingDO();
                    ((Description)rollingBearingDO.Properties).Name = (string)reader["NAME"];
                    // A NULL ADDITIONAL_NAME leaves the property at the value the new object
                    // starts with.
                    if (!(reader["ADDITIONAL_NAME"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.AdditionalName = (string)reader["ADDITIONAL_NAME"];
                    }
                    rollingBearingDO.Source = (int)reader["SOURCE"];

                    rollingBearingDO.Properties.BearingManufacturer = (string)reader["MANUFACTURER_NAME"];
                    rollingBearingDO.Properties.BearingType = (string)reader["ROLLING_BEARING_TYPE_NAME"];
                    // These casts unbox directly, so the columns must arrive as single-precision
                    // values, that is, SQL real; a double would make the cast throw.
                    rollingBearingDO.Properties.BPFI = (float)reader["BPFI"];
                    rollingBearingDO.Properties.BPFO = (float)reader["BPFO"];
                    rollingBearingDO.Properties.BSF = (float)reader["BSF"];
                    rollingBearingDO.Properties.FTF = (float)reader["FTF"];

                    // The optional geometry columns use -1 as the stored value when they are NULL,
                    // for both the float diameters and angle and the integer element count.
                    if (!(reader["CONTACT_ANGLE"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.ContactAngle = (float)reader["CONTACT_ANGLE"];
                    }
                    else
                    {
                        rollingBearingDO.Properties.ContactAngle = -1.0f;
                    }

                    if (!(reader["INNER_RING_DIAMETER"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.InnerRingDiameter = (float)reader["INNER_RING_DIAMETER"];
                    }
                    else
                    {
                        rollingBearingDO.Properties.InnerRingDiameter = -1.0f;
                    }
                    if (!(reader["OUTER_RING_DIAMETER"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.OuterRingDiameter = (float)reader["OUTER_RING_DIAMETER"];
                    }
                    else
                    {
                        rollingBearingDO.Properties.OuterRingDiameter = -1.0f;
                    }
                    if (!(reader["ROLLING_ELEMENTS_DIAMETER"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.RollingElementsDiameter = (float)reader["ROLLING_ELEMENTS_DIAMETER"];
                    }
                    else
                    {
                        rollingBearingDO.Properties.RollingElementsDiameter = -1.0f;
                    }
                    // ROLLING_ELEMENTS_NUMBER is unboxed to int, so the column must be a 32-bit
                    // integer type.
                    if (!(reader["ROLLING_ELEMENTS_NUMBER"] is System.DBNull))
                    {
                        rollingBearingDO.Properties.RollingElementsNumber = (int)reader["ROLLING_ELEMENTS_NUMBER"];
                    }
                    else
                    {
                        rollingBearingDO.Properties.RollingElementsNumber = -1;
                    }

                    // ROTATION_NUMBER comes from a LEFT JOIN and may be NULL. In that case the
                    // property keeps whatever value the new object was created with.
                    if (!(reader["ROTATION_NUMBER"] is System.DBNull))
                    {
                        rollingBearingDO.RotationNumber = (int)reader["ROTATION_NUMBER"];
                    }

                    listOfCurPoint.Add(rollingBearingDO);
                }

                // Stores the last group after the loop. The Guid.Empty test skips this when the
                // query returned no rows, and the ContainsKey test avoids a throw when the
                // caller's dictionary already holds that point.
                if ((Guid.Empty != currentPointID) && (!result.ContainsKey(currentPointID)))
                {
                    result.Add(currentPointID, listOfCurPoint);
                }
            }
            finally
            {
                // Both objects may still be null if building or executing the command threw, hence
                // the null checks before cleanup.
                if(null != reader)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }

                if(null != command)
                {
                    command.Dispose();
                    command = null;
                }
            }
        }

        /// <summary>
        /// Builds per-point gearing lists for one element model with the same contiguous-group
        /// logic as GetRollingBearingsData. It reads name, teeth number and an optional rotation
        /// number, and appends to the caller's dictionary.
        /// </summary>
        private void GetGearingsData(
            Guid elementModelID,
            Dictionary<Guid, List<GearingDO>> result)
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                Guid currentPointID = Guid.Empty;
                List<GearingDO> listOfCurPoint = new List<GearingDO>();

                // Inner joins keep only points that have at least one gearing link; the rotation
                // setting is optional through the LEFT JOIN.
                command = new SqlCommand(
                    @"
                    SELECT 
                        PNTS.POINT_SETTING_ID, 
	                    GS.GEARING_NAME, GS.TEETH_NUMBER, 
	                    RS.ROTATION_NUMBER 
                    FROM
	                    TPOINT_SETTINGS(NOLOCK) PNTS
	                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID 
	                    JOIN TEM_POINT_GEARING_SETTINGS_LINKS EM_GS ON EM_GS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID 
	                    JOIN TGEARINGS_SETTINGS GS ON GS.GEARING_SETTING_ID = EM_GS.GEARING_SETTING_ID 
	                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_GS.ROTATION_SETTING_ID
                    WHERE
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                    ORDER BY
                        PNTS.POINT_SETTING_ID, PNTS.ORDER_ID",
                        m_dbConn);

                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@ELEMENT_MODEL_SETTING_ID", elementModelID);

                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    Guid pointID = (Guid)reader["POINT_SETTING_ID"];

                    if (Guid.Empty == currentPointID)
                    {
                        currentPointID = pointID;
                    }
                    else if (currentPointID != pointID)
                    {
                        // The finished group for the previous point is stored when the ID changes;
                        // Add throws if that point is already a key in the caller's dictionary.
                        result.Add(currentPointID, listOfCurPoint);

                        currentPointID = pointID;
                        listOfCurPoint = new List<GearingDO>();
                    }


                    GearingDO gearingDO = new GearingDO();
                    ((Description)gearingDO.Properties).Name = (string)reader["GEARING_NAME"];
                    // TEETH_NUMBER is unboxed to int and must not be NULL.
                    gearingDO.Properties.TeethNumber = (int)reader["TEETH_NUMBER"];
                    // A NULL ROTATION_NUMBER leaves RotationNumber at the value the new object
                    // starts with.
                    if (!(reader["ROTATION_NUMBER"] is System.DBNull))
                    {
                        gearingDO.RotationNumber = (int)reader["ROTATION_NUMBER"];
                    }

                    listOfCurPoint.Add(gearingDO);
                }

                // There is no Guid.Empty test here, so when the query returns no rows the
                // dictionary receives a Guid.Empty key mapped to an empty list, unless that key is
                // already present.
                if (!result.ContainsKey(currentPointID))
                {
                    result.Add(currentPointID, listOfCurPoint);
                }
            }
            finally
            {
                // Cleanup mirrors the bearing method: the reader is closed first, then the command
                // is disposed, each only if it was created.
                if (null != reader)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }

                if (null != command)
                {
                    command.Dispose();
                    command = null;
                }
            }
        }
    }
}
