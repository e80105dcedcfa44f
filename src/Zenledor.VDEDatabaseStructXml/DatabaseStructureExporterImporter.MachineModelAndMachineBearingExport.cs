/*
 * Writes machine models as XML and reads the rolling bearings linked to a machine's points from
 * SQL Server, reporting progress within a range the caller gives. WriteMachineModels splits its
 * progress range evenly across the model IDs. For each model, WriteMachineModel gives the first
 * half of that share to FillUpMachineModelData, which supplies the data, and the second half to
 * WriteMachineModelDataToFile, which writes fixed sections in a fixed order and fires progress at
 * set percentages. All writers share one XmlWriter and close every element they open.
 * GetRollingBearingsMachineData queries through the class's m_dbConn and groups the ordered rows
 * by point into a dictionary the caller owns.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEDatabaseStructXml.Exporter;

namespace Zenledor.VDEDatabaseStructXml
{
    /// <summary>
    /// Класс реализует функциональность экспорта/импорта основных структур данных в/из файле.
    /// </summary>
    public partial class DatabaseStructureExporterImporter
    {
        /// <summary>
        /// Запись данных модели агрегата в xml-файл
        /// </summary>
        private void WriteMachineModelDataToFile(XmlWriter writer, MachineModelData machineModelData, float progressValueMin, float progressValueMax)
        {
            // Maps a local 0–100 percent onto the caller's range: with min 20 and max 60, prgCoeff
            // is 0.4, so 25% becomes 25*0.4+20 = 30. Convert.ToInt32 rounds the float to the
            // nearest integer rather than truncating it.
            float prgCoeff = (progressValueMax - progressValueMin) / 100.0f;
            float prgBase = progressValueMin;
            float percent = 0.0f;
            int prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);

            // Reports the bottom of the range before anything is written.
            FireProgressChanged(prgVal);

            #region Запись данных модели агрегата
            // Every section below is a child of this element, which is closed at the end of the
            // method.
            writer.WriteStartElement("MachineModel");
            MachineModel prop = machineModelData.MachineModelDO.Properties;
            // Identifiers use the hyphenated "D" format, upper-cased, and every GUID attribute in
            // this file follows the same convention.
            writer.WriteAttributeString("ID", prop.Identifier.ToString("D").ToUpper());
            writer.WriteAttributeString("Order", prop.OrderNumer.ToString());
            writer.WriteAttributeString("Name", prop.Name);

            // The Picture attribute is always written; it is an empty string when the stream holds
            // no bytes.
            string base64Picture = String.Empty;
            if (prop.Picture.Length > 0)
            {
                // The buffer is sized to the whole stream, and Position is reset to 0 so the read
                // starts at the beginning wherever earlier access left it.
                byte[] rawContent = new byte[prop.Picture.Length];
                prop.Picture.Flush();
                prop.Picture.Position = 0;
                prop.Picture.Read(rawContent, 0, rawContent.Length);
                base64Picture = Convert.ToBase64String(rawContent);
            }
            writer.WriteAttributeString("Picture", base64Picture);

            writer.WriteAttributeString("Manufacturer", prop.Manufacturer);

            // All MachineModel attributes must be written before this child element, because
            // XmlWriter cannot add attributes once element content has started.
            writer.WriteElementString("Comment", prop.Comments);

            //Write model's elements
            if (machineModelData.MachineModelDO.ModelElements.Count > 0)
            {
                // The Elements wrapper is written only when the model has at least one element, so
                // a reader must treat a missing wrapper as an empty list.
                writer.WriteStartElement("Elements");
                foreach (MachineModelElementDO el in machineModelData.MachineModelDO.ModelElements)
                {
                    #region Запись данных элемента модели
                    writer.WriteStartElement("Element");
                    writer.WriteAttributeString("ID", el.Properties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Order", el.Properties.OrderNumer.ToString());
                    writer.WriteAttributeString("Name", el.Properties.Name);
                    // Back-reference to the owning machine model's identifier, repeated on every
                    // element.
                    writer.WriteAttributeString("ModelID", el.Model.Properties.Identifier.ToString("D").ToUpper());

                    //Точки элемента модели
                    if (el.Points != null && el.Points.Length > 0)
                    {
                        // Points is skipped when the array is null or empty.
                        writer.WriteStartElement("Points");
                        foreach (PointDOWeak pt in el.Points)
                        {
                            writer.WriteStartElement("Point");
                            writer.WriteAttributeString("ID", pt.Properties.Identifier.ToString("D").ToUpper());
                            writer.WriteAttributeString("ShortID", pt.Properties.OrderNumer.ToString());
                            // This ModelID is the point's ModelPoint GUID, not the machine model's
                            // identifier as on Element.
                            writer.WriteAttributeString("ModelID", pt.ModelPoint.ToString("D").ToUpper());                            
                            writer.WriteAttributeString("Number", pt.Properties.Number.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    #endregion

                    #region Запись данных о скоростях вращения
                    //Скорости вращения                        
                    List<RotationFreqDO> rotationLinks;
                    // RotationLinks is keyed by element identifier. Rotations is written only when
                    // an entry exists, and an entry holding an empty list still produces an empty
                    // Rotations element.
                    if (machineModelData.RotationLinks.TryGetValue(el.Properties.Identifier, out rotationLinks))
                    {
                        writer.WriteStartElement("Rotations");
                        foreach (RotationFreqDO rotlink in rotationLinks)
                        {
                            writer.WriteStartElement("Rotation");
                            writer.WriteAttributeString("RotationID", rotlink.RotationId.ToString("D").ToUpper());
                            writer.WriteAttributeString("PointChannelID", rotlink.ChannelId.ToString("D").ToUpper());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    #endregion

                    // Closes Element.
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            // Reports 10% of the range once the model elements are written.
            percent = 10.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            #region Запись данных модели связей
            //Write model's connections
            if (machineModelData.OnlineDeviceModels.Count > 0)
            {
                // One DeviceModel is written for each value in OnlineDeviceModels, in the
                // dictionary's enumeration order.
                writer.WriteStartElement("DeviceModels");
                foreach (OnLineDeviceModelDO odm in machineModelData.OnlineDeviceModels.Values)
                {
                    writer.WriteStartElement("DeviceModel");
                    writer.WriteAttributeString("ID", odm.Properties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Name", odm.Properties.Name);
                    // The enum is stored as its integer value, so the enum's numeric values form
                    // part of the file format.
                    writer.WriteAttributeString("DeviceType", ((int)(odm.Properties.DeviceType)).ToString());
                    writer.WriteAttributeString("Order", odm.Properties.OrderNumer.ToString());

                    //Vibro channels
                    if (odm.Vibro.Count > 0)
                    {
                        // Vibro and Tacho channels are written with the same attribute set; each
                        // list is skipped when it is empty.
                        writer.WriteStartElement("VibroChannels");
                        foreach (ChannelConfigDO ch in odm.Vibro)
                        {
                            writer.WriteStartElement("Channel");
                            writer.WriteAttributeString("Number", ch.ChannelNumber.ToString());
                            writer.WriteAttributeString("PointChannelID", ch.PointChannelId.ToString("D").ToUpper());
                            writer.WriteAttributeString("PointID", ch.PointId.ToString("D").ToUpper());
                            writer.WriteAttributeString("Astd2PointNumber", ch.ASTD2PointNumber.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }                    

                    //Tacho channels
                    if (odm.Tacho.Count > 0)
                    {
                        writer.WriteStartElement("TachoChannels");
                        foreach (ChannelConfigDO ch in odm.Tacho)
                        {
                            writer.WriteStartElement("Channel");
                            writer.WriteAttributeString("Number", ch.ChannelNumber.ToString());
                            writer.WriteAttributeString("PointChannelID", ch.PointChannelId.ToString("D").ToUpper());
                            writer.WriteAttributeString("PointID", ch.PointId.ToString("D").ToUpper());
                            writer.WriteAttributeString("Astd2PointNumber", ch.ASTD2PointNumber.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
  
                    //SAU channels
                    if (odm.Sau.Count > 0)
                    {
                        // SAU channels carry Min and Max in addition to the attributes used by
                        // vibro and tacho channels.
                        writer.WriteStartElement("SAUChannels");
                        foreach (SauChannelConfigDO ch in odm.Sau)
                        {
                            writer.WriteStartElement("Channel");
                            writer.WriteAttributeString("Number", ch.ChannelNumber.ToString());
                            writer.WriteAttributeString("PointChannelID", ch.PointChannelId.ToString("D").ToUpper());
                            writer.WriteAttributeString("PointID", ch.PointId.ToString("D").ToUpper());
                            writer.WriteAttributeString("Min", ch.Min.ToString());
                            writer.WriteAttributeString("Max", ch.Max.ToString());
                            writer.WriteAttributeString("Astd2PointNumber", ch.ASTD2PointNumber.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    // Closes DeviceModel.
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            // Reports 25% of the range after the device models.
            percent = 25.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            #region Запись данных семейства параметров
            //Write families
            if (machineModelData.Families.Count > 0)
            {
                // FamilyParameter children sit directly under each Family with no wrapper, so a
                // family with no links is written as an attribute-only element.
                writer.WriteStartElement("Families");
                foreach (FamilyDO fam in machineModelData.Families.Values)
                {
                    writer.WriteStartElement("Family");
                    writer.WriteAttributeString("ID", fam.Properties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Name", fam.Properties.Name);
                    writer.WriteAttributeString("Order", fam.Properties.OrderNumer.ToString());
                    foreach (FamilyLinkDO lnk in fam.Links)
                    {
                        writer.WriteStartElement("FamilyParameter");
                        writer.WriteAttributeString("PointID", lnk.PointId.ToString("D").ToUpper());
                        writer.WriteAttributeString("ChannelID", lnk.ChannelId.ToString("D").ToUpper());
                        writer.WriteAttributeString("ParameterID", lnk.ParameterId.ToString("D").ToUpper());
                        writer.WriteAttributeString("Order", lnk.OrderNumber.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            // Reports 40% of the range after the families.
            percent = 40.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            #region Запись данных о параметрах тахоканалов
            //Write tacho parameters
            if (machineModelData.TachoParameters.Count > 0)
            {
                // Each tacho parameter is written as a nested chain Point > ModelPoint >
                // PointChannel > Signal. The four WriteEndElement calls that follow close these in
                // reverse order.
                writer.WriteStartElement("TachoParameters");
                foreach (ParameterData tp in machineModelData.TachoParameters.Values)
                {
                    writer.WriteStartElement("Point");
                    writer.WriteAttributeString("ID", tp.PointProperties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("ShortID", tp.PointProperties.OrderNumer.ToString());
                    writer.WriteAttributeString("Number", tp.PointProperties.Number.ToString());

                    writer.WriteStartElement("ModelPoint");
                    writer.WriteAttributeString("ID", tp.ModelPointProperties.Identifier.ToString("D").ToUpper());                    
                    writer.WriteAttributeString("Name", tp.ModelPointProperties.Name);
                    writer.WriteAttributeString("Order", tp.ModelPointProperties.OrderNumer.ToString());
                    writer.WriteAttributeString("Suffix", tp.ModelPointProperties.Suffix);

                    writer.WriteStartElement("PointChannel");
                    writer.WriteAttributeString("ID", tp.ChannelProperties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Number", tp.ChannelProperties.OrderNumer.ToString());

                    writer.WriteStartElement("Signal");
                    // The properties are written with the Tacho signal type, and the regions
                    // follow them inside the same Signal element.
                    WriteParameterPropertiesToFile(writer, tp.Properties, SignalTypes.Tacho);
                    WriteRegionsToFile(writer, tp.ParamRegion);
                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    writer.WriteEndElement(); 
                }
                writer.WriteEndElement();
            }
            #endregion

            // Reports 60% of the range after the tacho parameters.
            percent = 60.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            #region Запись данных о измеренных параметрах (кроме тахоканалов)
            //Write Regime parameters
            if (machineModelData.RegimeParameters.Count > 0)
            {
                // Uses the same four-level structure as TachoParameters, but the properties are
                // written with the Regime signal type.
                writer.WriteStartElement("RegimeParameters");
                foreach (ParameterData rp in machineModelData.RegimeParameters.Values)
                {
                    writer.WriteStartElement("Point");
                    writer.WriteAttributeString("ID", rp.PointProperties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("ShortID", rp.PointProperties.OrderNumer.ToString());
                    writer.WriteAttributeString("Number", rp.PointProperties.Number.ToString());

                    writer.WriteStartElement("ModelPoint");
                    writer.WriteAttributeString("ID", rp.ModelPointProperties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Name", rp.ModelPointProperties.Name);
                    writer.WriteAttributeString("Order", rp.ModelPointProperties.OrderNumer.ToString());
                    writer.WriteAttributeString("Suffix", rp.ModelPointProperties.Suffix);

                    writer.WriteStartElement("PointChannel");
                    writer.WriteAttributeString("ID", rp.ChannelProperties.Identifier.ToString("D").ToUpper());
                    writer.WriteAttributeString("Number", rp.ChannelProperties.OrderNumer.ToString());

                    writer.WriteStartElement("Signal");
                    WriteParameterPropertiesToFile(writer, rp.Properties, SignalTypes.Regime);
                    WriteRegionsToFile(writer, rp.ParamRegion);
                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    writer.WriteEndElement(); 
                }
                writer.WriteEndElement();
            }
            #endregion            

            // Reports 80% of the range after the regime parameters.
            percent = 80.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            #region Запись данных о расчетных параметрах
            //Write formulas
            if (machineModelData.Formulas.Count > 0)
            {
                // Each Formula holds its formula text as a FormulaProperties child, then the
                // parameter properties written without a signal type, then its regions.
                writer.WriteStartElement("Formulas");
                foreach (MonitoringFormulaDO f in machineModelData.Formulas.Values)
                {
                    writer.WriteStartElement("Formula");
                    writer.WriteElementString("FormulaProperties", f.Properties.Formula);
                    WriteParameterPropertiesToFile(writer, f.Properties);
                    WriteRegionsToFile(writer, f.ParamRegion);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #endregion

            // At 100% the value equals progressValueMax, which joins up with the next model's
            // starting point in WriteMachineModels.
            percent = 100.0f;
            prgVal = Convert.ToInt32((percent * prgCoeff) + prgBase);
            FireProgressChanged(prgVal);

            // Closes MachineModel.
            writer.WriteEndElement(); //MachineModel
        }

        /// <summary>
        /// Запись модели агрегата в xml-файл 
        /// </summary>
        private void WriteMachineModel(XmlWriter writer, Guid machineModelID, float progressValueMin, float progressValueMax)
        {
            // Splits the range in half: for a range of 0..40, loading reports over 0..20 and
            // writing reports over 20..40.
            float prgCoeff = (progressValueMax - progressValueMin) / 100.0f;
            float prgBase = progressValueMin;

            float pr1 = (0.0f * prgCoeff) + prgBase; //0.0
            float pr2 = (50.0f * prgCoeff) + prgBase;

            MachineModelData machineModelData;
            // Receives the model data through the out parameter and reports progress over the
            // first half of the range.
            FillUpMachineModelData(machineModelID, out machineModelData, pr1, pr2);

            pr1 = pr2;
            pr2 = (100.0f * prgCoeff) + prgBase;
            // Starts at the exact point where loading ended, so progress never moves backwards
            // between the two phases.
            WriteMachineModelDataToFile(writer, machineModelData, pr1, pr2);
        }

        /// <summary>
        /// Запись в xml-файл моделей агрегатов
        /// </summary>
        private void WriteMachineModels(XmlWriter writer, List<Guid> machineModelIDs, float progressValueMin, float progressValueMax)
        {
            float prgCoeff = (progressValueMax - progressValueMin) / 100.0f;
            float prgBase = progressValueMin;

            float percent = 0.0f;

            // The MachineModels element is always written, so an empty ID list produces an empty
            // element instead of nothing.
            writer.WriteStartElement("MachineModels");
            int count = machineModelIDs.Count;
            if (count > 0)
            {
                // Each model gets an equal share of the range: with 4 IDs and a range of 0..80,
                // prstep is 25 and prgCoeff is 0.8, so the second model reports over 20..40. The
                // count > 0 guard prevents a division by zero.
                float prstep = 100.0f / count;
                foreach (Guid id in machineModelIDs)
                {
                    float pr1 = (percent * prgCoeff) + prgBase;
                    float pr2 = ((percent + prstep) * prgCoeff) + prgBase;
                    WriteMachineModel(writer, id, pr1, pr2);
                    percent += prstep;
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Получение дополнительной информации об использовании подшипников
        /// </summary>
        private void GetRollingBearingsMachineData(Guid machineID, Dictionary<Guid, List<RollingBearingDO>> result)
        {
            // These are declared outside the try so the finally block can dispose whichever of
            // them were created, even if the query fails.
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // Guid.Empty serves as the marker for "no row read yet" in the grouping loop
                // below.
                Guid prevPID = Guid.Empty;
                List<RollingBearingDO> pointRollingBetrings = new List<RollingBearingDO>();

                // The query joins the machine's model settings to element points and then to the
                // bearing links for this machine, along with each bearing, its manufacturer and
                // its type. Rotation comes through a LEFT JOIN. Rows are sorted by POINT_NUMBER so
                // that all rows for a point are adjacent, which the grouping loop depends on.
                cmd = new SqlCommand(@"
                SELECT
	                P.POINT_ID,
                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                    RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                    RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                    MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                RS.ROTATION_NUMBER
                FROM TMACHINES M
                -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА АГРЕГАТЕ                
                JOIN TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS MMP_BS ON MMP_BS.POINT_ID = P.POINT_ID AND MMP_BS.MACHINE_ID = @MACHINE_ID 
                JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = MMP_BS.ROLLING_BEARING_SETTING_ID 
                JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = MMP_BS.ROTATION_SETTING_ID 
                WHERE
	                M.MACHINE_ID = @MACHINE_ID 
                ORDER BY P.POINT_NUMBER", m_dbConn);
                cmd.CommandTimeout = 0; //Без ограничений по времени - бывают медленные операции
                // One parameter value serves both places @MACHINE_ID appears in the query.
                cmd.Parameters.AddWithValue("@MACHINE_ID", machineID);
                reader = cmd.ExecuteReader();
                // Rows are grouped by point: when the point ID changes, the finished list is
                // stored under the previous point and a new list begins. For example, rows A, A, B
                // store A with two bearings here, and B is stored after the loop.
                while (reader.Read())
                {
                    // The direct cast requires POINT_ID to be a non-null uniqueidentifier column.
                    Guid pID = (Guid)(reader["POINT_ID"]);

                    if (Guid.Empty == prevPID)
                    {
                        prevPID = pID;
                    }
                    else if (prevPID != pID)
                    {
                        // Dictionary.Add throws if the key is already present. This happens if the
                        // caller's dictionary already holds this point, or if a point's rows are
                        // not adjacent.
                        result.Add(prevPID, pointRollingBetrings);
                        prevPID = pID;
                        pointRollingBetrings = new List<RollingBearingDO>();
                    }

                    // A new bearing object is built for every row, so a point linked to several
                    // bearings gets several entries.
                    RollingBearingDO rb = new RollingBearingDO();
                    // Required columns are cast directly and must not be null. A C# float matches
                    // a SQL real column, so the BPFI through FTF casts fail for any other column
                    // type.
                    rb.Properties.Name = (string)reader["NAME"];
                    if (!(reader["ADDITIONAL_NAME"] is DBNull))
                    {
                        rb.Properties.AdditionalName = (string)reader["ADDITIONAL_NAME"];
                    }
                    rb.Source = (int)reader["SOURCE"];
                    rb.Properties.BearingManufacturer = (string)reader["MANUFACTURER_NAME"];
                    rb.Properties.BearingType = (string)reader["ROLLING_BEARING_TYPE_NAME"];
                    rb.Properties.BPFI = (float)reader["BPFI"];
                    rb.Properties.BPFO = (float)reader["BPFO"];
                    rb.Properties.BSF = (float)reader["BSF"];
                    rb.Properties.FTF = (float)reader["FTF"];
                    // A nullable geometry value that is missing becomes -1, because the float
                    // properties cannot hold null.
                    if (!(reader["CONTACT_ANGLE"] is DBNull))
                    {
                        rb.Properties.ContactAngle = (float)reader["CONTACT_ANGLE"];
                    }
                    else
                    {
                        rb.Properties.ContactAngle = -1.0f;
                    }
                    if (!(reader["INNER_RING_DIAMETER"] is DBNull))
                    {
                        rb.Properties.InnerRingDiameter = (float)reader["INNER_RING_DIAMETER"];
                    }
                    else
                    {
                        rb.Properties.InnerRingDiameter = -1.0f;
                    }
                    if (!(reader["OUTER_RING_DIAMETER"] is DBNull))
                    {
                        rb.Properties.OuterRingDiameter = (float)reader["OUTER_RING_DIAMETER"];
                    }
                    else
                    {
                        rb.Properties.OuterRingDiameter = -1.0f;
                    }
                    if (!(reader["ROLLING_ELEMENTS_DIAMETER"] is DBNull))
                    {
                        rb.Properties.RollingElementsDiameter = (float)reader["ROLLING_ELEMENTS_DIAMETER"];
                    }
                    else
                    {
                        rb.Properties.RollingElementsDiameter = -1.0f;
                    }
                    if (!(reader["ROLLING_ELEMENTS_NUMBER"] is DBNull))
                    {
                        rb.Properties.RollingElementsNumber = (int)reader["ROLLING_ELEMENTS_NUMBER"];
                    }
                    else
                    {
                        // The missing rolling-element count uses the same -1 marker as the float
                        // fields.
                        rb.Properties.RollingElementsNumber = -1;
                    }
                    // ROTATION_NUMBER comes from a LEFT JOIN, so it can be DBNull when the link
                    // has no rotation setting; in that case RotationNumber keeps its default.
                    if (!(reader["ROTATION_NUMBER"] is DBNull))
                    {
                        rb.RotationNumber = (int)reader["ROTATION_NUMBER"];
                    }

                    pointRollingBetrings.Add(rb);
                }
                
                // Stores the last open group after the loop. The Guid.Empty check leaves result
                // untouched when the query returns no rows, and if the key is already present, the
                // final list is not stored.
                if (Guid.Empty != prevPID && !result.ContainsKey(prevPID))
                {
                    result.Add(prevPID, pointRollingBetrings);
                }
            }
            finally
            {
                // The reader is closed before the command is disposed, on both normal and
                // exceptional exit. m_dbConn is left open because the class owns the connection.
                if (null != reader)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (null != cmd)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Получение дополнительной информации об использовании зубчатых зацеплений
        /// </summary>
        private void GetGearingsMachineData(Guid machineID, Dictionary<Guid, List<GearingDO>> result)
        {
        }

    }
}
