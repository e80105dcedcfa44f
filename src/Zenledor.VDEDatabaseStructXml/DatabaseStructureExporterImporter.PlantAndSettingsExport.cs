/*
 * Serializes the monitored plant's hierarchy, its portable devices and a few database-wide
 * settings into XML through one shared XmlWriter, as the export half of a partial class.
 * ExportDatabase drives a fixed sequence of sections and gives each a slice of a 0–100 progress
 * scale, which the progress-reporting methods map back through a factor. The plant part is nested:
 * organizations hold plants, plants hold root divisions and root workshops, divisions recursively
 * hold child divisions and workshops matched by id, and workshops hold machines and routes. The
 * settings and portable-device sections query m_dbConn directly. Every Write method opens its
 * element and closes it itself, so the calls are balanced and can be nested in any parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEDatabaseStructXml
{
    /// <summary>
    /// This class is responsible for database structure export and import.
    /// </summary>
    public partial class DatabaseStructureExporterImporter
    {
        #region Export

        /// <summary>
        /// Emits one Machine element with its identity attributes and a Comment child, then up to
        /// four child sections (Elements, OnlineDevices, SlideBearings, RollingBearings), each
        /// written only when its collection is non-empty, so an importer must treat a missing
        /// section as empty. Guids use the "D" format upper-cased, for example a hyphenated
        /// 36-character string such as 0A1B...-... in capitals.
        /// </summary>
        private void WriteMachineDataToFile(XmlWriter writer, Exporter.MachineData machine)
        {
            // write <Machine>
            writer.WriteStartElement("Machine");

            // set Machine ID attribute
            writer.WriteAttributeString("ID", machine.MachineDO.Properties.Identifier.ToString("D").ToUpper());
            // set short Machine ID attribute
            writer.WriteAttributeString("ShortID", machine.MachineDO.ShortMachineId.ToString());
            // set Machine number
            writer.WriteAttributeString("Number", machine.MachineDO.Properties.Number.ToString());
            // set Machine order
            writer.WriteAttributeString("Order", machine.MachineDO.Properties.OrderNumer.ToString());
            // set Machine name
            writer.WriteAttributeString("Name", machine.MachineDO.Properties.Name);
            // set Machine serial number
            writer.WriteAttributeString("SerialNumber", machine.MachineDO.Properties.SerialNumber);
            // set Machine model ID attribute
            writer.WriteAttributeString("MachineModelID", machine.MachineDO.MachineModelID.ToString("D").ToUpper());
            // set Machine IsSendMail attribute
            int isSendMail = Convert.ToInt32(machine.MachineDO.IsSendMail);
            // IsSendMail is converted to an integer so the attribute reads "1" or "0", unlike
            // RotationsInput and RegimeInput on routes, which are written with bool.ToString and
            // read "True" or "False".
            writer.WriteAttributeString("IsSendMail", isSendMail.ToString());

            // write <Comment>
            writer.WriteElementString("Comment", machine.MachineDO.Properties.Comments);


            //write Elements
            if (machine.Elements.Count > 0)
            {
                // write <Elements>
                writer.WriteStartElement("Elements");

                //write Element
                foreach (ElementDO element in machine.Elements.Values)
                {
                    // write <Element>
                    writer.WriteStartElement("Element");

                    // set Element ID attribute
                    writer.WriteAttributeString("ID", element.Properties.Identifier.ToString("D").ToUpper());
                    // set Element model ID attribute
                    writer.WriteAttributeString("ElementInMachineModelID", element.ElementModelId.ToString("D").ToUpper());
                    // set ELement serial number
                    writer.WriteAttributeString("SerialNumber", element.Properties.SerialNumber);

                    // write <Comment>
                    writer.WriteElementString("Comment", element.Properties.Comments);

                    // write </Element>
                    writer.WriteEndElement();
                }

                // write </Elements>
                writer.WriteEndElement();
            }


            // write OnlineDevices
            if (machine.OnlineDevices.Count > 0)
            {
                // write <OnlineDevices>
                writer.WriteStartElement("OnlineDevices");

                // write OnlineDevice
                foreach (OnLineDeviceDO onlineDev in machine.OnlineDevices.Values)
                {
                    // write <OnlineDevice>
                    writer.WriteStartElement(onlineDev.Properties is ExtendedOnlineDevice ? "ExtendedOnlineDevice" : "OnlineDevice");

                    // set device ID attribute
                    writer.WriteAttributeString("ID", onlineDev.Properties.Identifier.ToString("D").ToUpper());
                    // set device number attribute
                    writer.WriteAttributeString("LogicalNumber", onlineDev.Properties.LogicalNumber.ToString());
                    // set device serial number attribute
                    writer.WriteAttributeString("SerialNumber", onlineDev.Properties.SerialNumber);
                    // set device port attribute
                    writer.WriteAttributeString("Port", onlineDev.Properties.Port.ToString());
                    // set device speed attribute
                    writer.WriteAttributeString("Speed", onlineDev.Properties.BaudRate.ToString());
                    // set device address attribute
                    writer.WriteAttributeString("Address", onlineDev.Properties.Address.ToString());

                    // set device model ID attribute
                    writer.WriteAttributeString("OnlineDeviceModelID", onlineDev.OnLineDeviceModelId.ToString("D").ToUpper());

                    // if device was extended online device
                    if (onlineDev.Properties is ExtendedOnlineDevice)
                    {
                        // The element name chosen above already tells a reader the kind, so the
                        // DNS_Name, TCP_Port and FTP_Port attributes appear only inside
                        // ExtendedOnlineDevice elements; the as-cast cannot yield null here
                        // because the is-check just passed.
                        ExtendedOnlineDevice extendedOns = onlineDev.Properties as ExtendedOnlineDevice;

                        // set extended device DNS name attribute
                        writer.WriteAttributeString("DNS_Name", extendedOns.DNS_Name);
                        // set exteneded device TCP port
                        writer.WriteAttributeString("TCP_Port", extendedOns.TCP_Port.ToString());
                        // set extended device FTP port
                        writer.WriteAttributeString("FTP_Port", extendedOns.FTP_Port.ToString());
                    }

                    // write </OnlineDevice>
                    writer.WriteEndElement();
                }

                // write </OnlineDevices>
                writer.WriteEndElement();
            }


            // write slide bearings
            if (machine.SlideBearing.Count > 0)
            {
                // write <SlideBearings>
                writer.WriteStartElement("SlideBearings");

                // write SlideBearings
                foreach (KeyValuePair<Guid, SlideBearingDO> brgGrp in machine.SlideBearing)
                {
                    // write <SlideBearing>
                    writer.WriteStartElement("SlideBearing");

                    // The boolean is stored as 1 or 0 so the InverseValue attribute stays numeric;
                    // the dictionary key, not a property of the bearing, supplies the PointID.
                    int inverseVal = (brgGrp.Value.Properties.TheNearerShaftTheGreaterTrnsValue) ? 1 : 0;

                    // set describes measpoint id attribute
                    writer.WriteAttributeString("PointID", brgGrp.Key.ToString("D").ToUpper());
                    // set bearing clearance value
                    writer.WriteAttributeString("Gap", brgGrp.Value.Properties.Clearance.ToString());
                    // set transdcuer first reference value
                    writer.WriteAttributeString("TransducerValue1", brgGrp.Value.Properties.TrnsRefValue1.ToString());
                    // set transdcuer second reference value
                    writer.WriteAttributeString("TransducerValue2", brgGrp.Value.Properties.TrnsRefValue2.ToString());
                    // set variable holds is reference reversed
                    writer.WriteAttributeString("InverseValue", inverseVal.ToString());


                    // write </SlideBearing>
                    writer.WriteEndElement();
                }

                // write </SlideBearings>
                writer.WriteEndElement();
            }

            // write rolling bearings
            if (machine.RollingBearings.Count > 0)
            {
                // write <RollingBearings>
                writer.WriteStartElement("RollingBearings");

                // write rolling bearings
                foreach (KeyValuePair<Guid, List<RollingBearingDO>> brgGrp in machine.RollingBearings)
                {
                    // write RollingBearingData
                    writer.WriteStartElement("RollingBearingData");
                    // set measpoint id attribute
                    writer.WriteAttributeString("PointID", brgGrp.Key.ToString("D").ToUpper());

                    // for each RollingBearing in collection
                    foreach (RollingBearingDO brg in brgGrp.Value)
                    {
                        // Rolling bearings are grouped by measurement point, so one
                        // RollingBearingData element can hold several RollingBearing children, one
                        // per entry in that point's list, in list order.
                        writer.WriteStartElement("RollingBearing");
                        writer.WriteAttributeString("Name", brg.Properties.Name);
                        writer.WriteAttributeString("Manufacturer", brg.Properties.BearingManufacturer);
                        writer.WriteAttributeString("Type", brg.Properties.BearingType);
                        writer.WriteAttributeString("Source", brg.Source.ToString());
                        // The defect frequencies and the geometry values below are written with
                        // plain ToString, which formats using the current culture, so the same
                        // data can produce different decimal separators on machines set to
                        // different cultures.
                        writer.WriteAttributeString("BPFI", brg.Properties.BPFI.ToString());
                        writer.WriteAttributeString("BPFO", brg.Properties.BPFO.ToString());
                        writer.WriteAttributeString("BSF", brg.Properties.BSF.ToString());
                        writer.WriteAttributeString("FTF", brg.Properties.FTF.ToString());
                        writer.WriteAttributeString("AdditionalName", brg.Properties.AdditionalName);
                        writer.WriteAttributeString("Comments", brg.Properties.Comments);
                        writer.WriteAttributeString("InnerRingDiameter", brg.Properties.InnerRingDiameter.ToString());
                        writer.WriteAttributeString("OuterRingDiameter", brg.Properties.OuterRingDiameter.ToString());
                        writer.WriteAttributeString("ContactAngle", brg.Properties.ContactAngle.ToString());
                        writer.WriteAttributeString("RollingElementsDiameter", brg.Properties.RollingElementsDiameter.ToString());
                        writer.WriteAttributeString("RollingElementsNumber", brg.Properties.RollingElementsNumber.ToString());
                        // RotationNumber comes from the bearing object itself rather than from its
                        // Properties, unlike every other attribute of this element.
                        writer.WriteAttributeString("RotationNumber", brg.RotationNumber.ToString());
                        writer.WriteEndElement();
                    }

                    // write </RollingBearingData>
                    writer.WriteEndElement();
                }

                // write </RollingBearings>
                writer.WriteEndElement();
            }

            // write </Machine>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Route element with its identity and input flags; DeviceTypeID is cast to its
        /// integer value so the attribute holds a number rather than an enum name.
        /// </summary>
        private void WriteRouteDataToFile(XmlWriter writer, Exporter.RouteData route)
        {
            // write <Route>
            writer.WriteStartElement("Route");

            // set Route ID attribute
            writer.WriteAttributeString("ID", route.RouteDO.Properties.Identifier.ToString("D").ToUpper());
            // set Route order attribute
            writer.WriteAttributeString("Order", route.RouteDO.Properties.OrderNumer.ToString());
            // set Route name attribute
            writer.WriteAttributeString("Name", route.RouteDO.Properties.Name);

            // set Route device type attribute
            writer.WriteAttributeString("DeviceType", ((Int32)route.RouteDO.Properties.DeviceTypeID).ToString());

            // set Route is rotations input attribute
            writer.WriteAttributeString("RotationsInput", route.RouteDO.Properties.IsRotationsInput.ToString());
            // set Route is regime input attribute
            writer.WriteAttributeString("RegimeInput", route.RouteDO.Properties.IsRegimeInput.ToString());

            // write route points
            if (route.Points.Count > 0)
            {
                // write <RoutePoints>
                writer.WriteStartElement("RoutePoints");

                // write RoutePoint elements to file
                foreach (RoutePointDO routeMeasPoint in route.Points)
                {
                    // Route points are flattened per channel: each channel becomes its own
                    // RoutePoint element that repeats the point-level Order, MachineID, PointID
                    // and RotationID. A point with two channels yields two RoutePoint elements
                    // with the same Order, and a point with no channels yields none.
                    foreach (RouteChannelDO routeChannel in routeMeasPoint.Channels)
                    {
                        // write <RoutePoint>
                        writer.WriteStartElement("RoutePoint");

                        // set point order number attribute
                        writer.WriteAttributeString("Order", routeMeasPoint.RoutePointNumber.ToString());
                        // set MachineID attribute
                        writer.WriteAttributeString("MachineID", routeMeasPoint.MachineId.ToString("D").ToUpper());
                        // set PointID attribute
                        writer.WriteAttributeString("PointID", routeMeasPoint.PointId.ToString("D").ToUpper());
                        // set ChannelID attribute
                        writer.WriteAttributeString("ChannelID", routeChannel.ChannelId.ToString("D").ToUpper());
                        // set RotationID attribute
                        writer.WriteAttributeString("RotationID", routeMeasPoint.RotationId.ToString("D").ToUpper());

                        // set SyncChannelID attribute
                        writer.WriteAttributeString("SyncChannelID", routeChannel.SyncChannelId.ToString("D").ToUpper());
                        // set SyncPointID attribute
                        writer.WriteAttributeString("SyncPointID", routeChannel.SyncPointId.ToString("D").ToUpper());

                        // if channel transducer info is set
                        if (routeChannel.ChannelTransducer != null)
                        {
                            // write <Transducer>
                            writer.WriteStartElement("Transducer");

                            // set transducer ID attribute
                            writer.WriteAttributeString("ID", routeChannel.ChannelTransducer.Identifier.ToString("D").ToUpper());
                            // set transducer offset attribute
                            writer.WriteAttributeString("Offset", routeChannel.ChannelTransducer.Offset.ToString());
                            // set transducer sensitivity attribute
                            writer.WriteAttributeString("Sensitivity", routeChannel.ChannelTransducer.Sensitivity.ToString());
                            // set transducer serial number attribute
                            writer.WriteAttributeString("SerialNumber", routeChannel.ChannelTransducer.SerialNumber);

                            // set sensor model id attribute
                            writer.WriteAttributeString("TransducerModelID", routeChannel.ChannelTransducer.Model.Identifier.ToString("D").ToUpper());


                            // write </Transducer>
                            writer.WriteEndElement();
                        }


                        // write </RoutePoint>
                        writer.WriteEndElement();
                    }
                }

                // write </RoutePoints>
                writer.WriteEndElement();

            }

            // write </Route>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Shop element: attributes, Comment, an optional ShopServer child, then
        /// Machines and Routes sections, each only when non-empty. ShopServer is skipped when
        /// ServerAddress equals the SHOP_SERVER_NOT_FOUND marker, so a shop without a server simply
        /// lacks that child.
        /// </summary>
        private void WriteWorkShopDataToFile(XmlWriter writer, Exporter.WorkShopData workshop)
        {
            // write <Shop>
            writer.WriteStartElement("Shop");

            // set shop ID attribute
            writer.WriteAttributeString("ID", workshop.Properties.Identifier.ToString("D").ToUpper());
            // set shop code attribute
            writer.WriteAttributeString("Code", workshop.Properties.Code.ToString());
            // set shop order attribute
            writer.WriteAttributeString("Order", workshop.Properties.OrderNumer.ToString());
            // set shop name attribute
            writer.WriteAttributeString("Name", workshop.Properties.Name);

            // write <Comment>
            writer.WriteElementString("Comment", workshop.Properties.Comments);


            // write ShopServer element
            if (workshop.ServerAddress != SHOP_SERVER_NOT_FOUND)
            {
                // write <ShopServer> element
                writer.WriteStartElement("ShopServer");

                // set server address attribute
                writer.WriteAttributeString("Address", workshop.ServerAddress);

                // write </ShopServer> element
                writer.WriteEndElement();
            }


            // write Machines element
            if (workshop.Machines.Count > 0)
            {
                // write <Machines> element
                writer.WriteStartElement("Machines");

                // write Machine element
                foreach (Exporter.MachineData machine in workshop.Machines.Values)
                {
                    // Each machine's whole subtree is written inside the shared Machines element
                    // by WriteMachineDataToFile, which opens and closes its own Machine element.
                    WriteMachineDataToFile(writer, machine);
                }

                // write </Machines>
                writer.WriteEndElement();
            }


            // write Routes element
            if (workshop.Routes.Count > 0)
            {
                //write <Routes> element
                writer.WriteStartElement("Routes");

                // write Route element
                foreach (Exporter.RouteData route in workshop.Routes.Values)
                {
                    // Routes follow the machines within the same Shop, each emitted by
                    // WriteRouteDataToFile.
                    WriteRouteDataToFile(writer, route);
                }

                // write </Routes> element
                writer.WriteEndElement();
            }

            // write </Shop>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a Division and, recursively, everything below it, so the XML nesting mirrors the
        /// ParentDivisionID links. Children are found by scanning all of the plant's divisions and
        /// workshops on each call instead of using an index, and child divisions are always written
        /// before the division's workshops.
        /// </summary>
        private void WriteDivisionDataToFile(XmlWriter writer, Exporter.DivisionData division, Exporter.PlantData plant)
        {
            // write <Division>
            writer.WriteStartElement("Division");

            // set Division ID attribute
            writer.WriteAttributeString("ID", division.Properties.Identifier.ToString("D").ToUpper());
            // set Division order attribute
            writer.WriteAttributeString("Order", division.Properties.OrderNumer.ToString());
            // set Division name attribute
            writer.WriteAttributeString("Name", division.Properties.Name);

            // lookup for child Divisions
            foreach (Exporter.DivisionData chDivision in plant.Divisions.Values)
            {
                // A division is a child here when its parent id equals this division's id; root
                // divisions, whose parent is Guid.Empty, are handled by WritePlantDataToFile
                // instead.
                if (chDivision.ParentDivisionID == division.Properties.Identifier)
                {
                    // The same plant is passed down so the recursive call can search the full
                    // division and workshop sets again for its own children.
                    WriteDivisionDataToFile(writer, chDivision, plant);
                }
            }

            // lookup for child WorkShops
            foreach (Exporter.WorkShopData chWorkshop in plant.WorkShops.Values)
            {
                // Workshops attach to the division whose id they carry; those with DivisionID
                // equal to Guid.Empty belong directly to the plant and are written there.
                if (chWorkshop.DivisionID == division.Properties.Identifier)
                {
                    // The workshop's full content, including machines and routes, is written
                    // inside this Division element.
                    WriteWorkShopDataToFile(writer, chWorkshop);
                }
            }

            // write </Division>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Plant element and starts the division recursion from the plant's top level.
        /// Root divisions are written before root workshops, so in the output a plant's direct
        /// workshops follow all of its division subtrees.
        /// </summary>
        private void WritePlantDataToFile(XmlWriter writer, Exporter.PlantData plant)
        {
            // write <Plant>
            writer.WriteStartElement("Plant");

            // set Plant ID attribute
            writer.WriteAttributeString("ID", plant.Properties.Identifier.ToString("D").ToUpper());
            // set plant code attribute
            writer.WriteAttributeString("Code", plant.Properties.Code.ToString());
            // set plant order attribute
            writer.WriteAttributeString("Order", plant.Properties.OrderNumer.ToString());
            // set plant name attribute
            writer.WriteAttributeString("Name", plant.Properties.Name);
            // write <Comment> (read back as a child element, like the other levels)
            writer.WriteElementString("Comment", plant.Properties.Comments);

            // lookup for root Divisions
            foreach (Exporter.DivisionData division in plant.Divisions.Values)
            {
                // Guid.Empty as parent marks a top-level division; every deeper division is
                // reached only through the recursion in WriteDivisionDataToFile.
                if (division.ParentDivisionID == Guid.Empty)
                {
                    WriteDivisionDataToFile(writer, division, plant);
                }
            }

            // lookup for root WorkShops
            foreach (Exporter.WorkShopData workshop in plant.WorkShops.Values)
            {
                // Only workshops with no division are written here; all others appear beneath
                // their division.
                if (workshop.DivisionID == Guid.Empty)
                {
                    WriteWorkShopDataToFile(writer, workshop);
                }
            }

            // write </Plant>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Organization element with its attributes and Comment, followed by one Plant
        /// element per entry in the organization's Plants dictionary.
        /// </summary>
        private void WriteOrganizationDataToFile(XmlWriter writer, Exporter.OrganizationData organization)
        {
            // write <Organization>
            writer.WriteStartElement("Organization");

            // set Organization ID attribute
            writer.WriteAttributeString("ID", organization.Properties.Identifier.ToString("D").ToUpper());
            // set Organization number attribute
            writer.WriteAttributeString("Code", organization.Properties.Code.ToString());
            // set Organization order attribute
            writer.WriteAttributeString("Order", organization.Properties.OrderNumer.ToString());
            // set Organization name attribute
            writer.WriteAttributeString("Name", organization.Properties.Name);

            // write <Comment>
            writer.WriteElementString("Comment", organization.Properties.Comments);

            // write Plant
            foreach (Exporter.PlantData plant in organization.Plants.Values)
            {
                // Each plant carries its own divisions and workshops, so no lookup across plants
                // is needed here.
                WritePlantDataToFile(writer, plant);
            }

            // write </Organization>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the whole plant tree, then writes it, mapping local progress 0–100 onto the
        /// caller's range: loading takes local 0–50 and writing takes 50–100. factor scales local
        /// units into the caller's range; with the 85 to 95 range used by ExportDatabase, factor is
        /// 0.1.
        /// </summary>
        private void WriteWholePlantStructure(XmlWriter writer, float progressValueMin, float progressValueMax)
        {
            float factor = (progressValueMax - progressValueMin) / 100;
            float progressBoftom = progressValueMin;
            float currentValue;
            int intValue;

            // The sub-range bounds for the loading step are rounded to whole numbers by
            // Convert.ToInt32, which rounds to the nearest integer; with 85 to 95 they become 85
            // and 90.
            float progressValueStep1Min = Convert.ToInt32(factor * 0 + progressBoftom);
            float progressValueStep1Max = Convert.ToInt32(factor * 50 + progressBoftom);
            Dictionary<Guid, Exporter.OrganizationData> vdeOrganizationsData = null;

            // Fills the organization dictionary and reports its own progress between the two
            // bounds just computed; the dictionary is read only after this returns.
            FillUpWholePlantStructureData(out vdeOrganizationsData, progressValueStep1Min, progressValueStep1Max);

            // The Organizations element is written even when no organizations exist, so the output
            // always has this container.
            writer.WriteStartElement("Organizations");

            int numberOfOrganizations = vdeOrganizationsData.Count;
            if (numberOfOrganizations > 0)
            {
                // The remaining 50 local units are split evenly across organizations; the count
                // check above keeps this division away from zero. With 4 organizations diff is
                // 12.5, and after the first one currentValue is 62.5, which maps to 0.1 × 62.5 +
                // 85 = 91.25 and is reported as 91.
                float diff = 50.0f / numberOfOrganizations;
                currentValue = 50.0f;

                foreach (Exporter.OrganizationData organizationData in vdeOrganizationsData.Values)
                {
                    WriteOrganizationDataToFile(writer, organizationData);

                    // Progress is advanced after an organization is fully written, so the last
                    // organization brings currentValue to exactly 100.
                    currentValue += diff;
                    intValue = Convert.ToInt32(factor * currentValue + progressBoftom);

                    FireProgressChanged(intValue);
                }
            }

            // Closes Organizations before the final progress report, so the report happens only
            // after the whole section is written.
            writer.WriteEndElement();

            // The range end is reported unconditionally, so with no organizations progress jumps
            // straight from the loading step's end to the maximum (95 in ExportDatabase).
            currentValue = 100;
            intValue = Convert.ToInt32(factor * currentValue + progressBoftom);
            FireProgressChanged(intValue);
        }

        /// <summary>
        /// Writes the Database settings block in a fixed order: Recomendations, then SendData
        /// holding OutgoingMail and SendingSettings, then WriteData. These sections take no
        /// progress range and report none.
        /// </summary>
        private void WriteDatabaseSettings(XmlWriter writer)
        {
            // write <Database>
            writer.WriteStartElement("Database");

            // write <Recomendations>
            WriteRecomendations(writer);

            // write SendData
            writer.WriteStartElement("SendData");

            // write OutgoingMail
            WriteOutgoingMail(writer);

            // write SendingSettings
            WriteSendingSettings(writer);

            // write </SendData> end tag
            writer.WriteEndElement();

            // WriteData
            WriteStoreData(writer);

            // write </Database>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Lists only recommendations whose IS_SYSTEMRECOM is 0, as ID/Name pairs; a NULL column
        /// turns into an empty attribute because DBNull.ToString returns an empty string.
        /// </summary>
        private void WriteRecomendations(XmlWriter writer)
        {
            // write <Recomendations> element
            writer.WriteStartElement("Recomendations");

            using (SqlCommand command = new SqlCommand(@"
                    SELECT RECOMENDATION_ID, RECOMENDATION_NAME
                    FROM TRECOMENDATIONS
                    WHERE IS_SYSTEMRECOM = 0", m_dbConn))
            {
                // A CommandTimeout of 0 lets the query run without a time limit; the same setting
                // is used by the other settings queries.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataTable tbl = new DataTable();
                adapter.Fill(tbl);

                foreach (DataRow dRow in tbl.Rows)
                {
                    // write <Recomendation> element
                    writer.WriteStartElement("Recomendation");

                    // set recomendation ID attribute
                    writer.WriteAttributeString("ID", dRow["RECOMENDATION_ID"].ToString());
                    // set recomendation Name attribute
                    writer.WriteAttributeString("Name", dRow["RECOMENDATION_NAME"].ToString());

                    // write </Recomendation> element
                    writer.WriteEndElement();
                }
            }

            // write </Recomendations> element
            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies mail server settings into the attributes of OutgoingMail. Only the first row of
        /// TMAIL_SETTINGS is used, and when the table is empty the element is still written but has
        /// no attributes.
        /// </summary>
        private void WriteOutgoingMail(XmlWriter writer)
        {
            // write <OutgoingMail> element
            writer.WriteStartElement("OutgoingMail");

            using (SqlCommand command = new SqlCommand(@"
                    SELECT HOST, PORT, LOGIN, PASSWORD, HOST_POP3, PORT_POP3, SENDER, ENABLE
                    FROM TMAIL_SETTINGS", m_dbConn))
            {
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataTable tbl = new DataTable();
                adapter.Fill(tbl);
                if (tbl.Rows.Count != 0)
                {
                    // Any further rows in the table are ignored; the values, including PASSWORD,
                    // are copied as stored in their string form.
                    DataRow dRow = tbl.Rows[0];

                    // set enable attribute
                    writer.WriteAttributeString("Enable", dRow["ENABLE"].ToString());
                    // setSMTP server
                    writer.WriteAttributeString("SMTPServer", dRow["HOST"].ToString());
                    //set SMTP port
                    writer.WriteAttributeString("SMTPPort", dRow["PORT"].ToString());
                    // set login
                    writer.WriteAttributeString("Login", dRow["LOGIN"].ToString());
                    // set password
                    writer.WriteAttributeString("Password", dRow["PASSWORD"].ToString());
                    //set POP3 server
                    writer.WriteAttributeString("POP3Server", dRow["HOST_POP3"].ToString());
                    //set POP3 port
                    writer.WriteAttributeString("POP3Port", dRow["PORT_POP3"].ToString());
                    //set sender
                    writer.WriteAttributeString("Sender", dRow["SENDER"].ToString());
                }
            }

            // write </OutgoingMail> element
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the first TMAIL_TASKS row as SendingSettings, splitting the FLAGS bit mask into
        /// five separate "0"/"1" attributes; an empty table yields an element with no attributes.
        /// </summary>
        private void WriteSendingSettings(XmlWriter writer)
        {
            // write <SendingSettings> element
            writer.WriteStartElement("SendingSettings");

            using (SqlCommand command = new SqlCommand(@"SELECT TYPE_ID, RECIPIENT, SUBJECT, FLAGS FROM TMAIL_TASKS", m_dbConn))
            {
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataTable tbl = new DataTable();
                adapter.Fill(tbl);
                if (tbl.Rows.Count != 0)
                {
                    DataRow dRow = tbl.Rows[0];

                    // set type IDattribute
                    writer.WriteAttributeString("TypeID", dRow["TYPE_ID"].ToString());
                    // set recipient attribute
                    writer.WriteAttributeString("RecipientMail", dRow["RECIPIENT"].ToString());
                    // set subject attribute
                    writer.WriteAttributeString("Subject", dRow["SUBJECT"].ToString());

                    // The direct cast requires FLAGS to arrive as a 32-bit integer. The bits are
                    // 0x01 portable, 0x02 online, 0x04 shop monitor, 0x08 external and 0x10
                    // imported, so the attribute order below does not follow bit order. For
                    // example, flags 10 (0x0A) gives SendOnlineInspections "1",
                    // SendExternalInspections "1" and the other three "0".
                    int flags = (Int32)dRow["FLAGS"];
                    // set SendPortableInspections attribute
                    writer.WriteAttributeString("SendPortableInspections", ((flags & 0x0001) == 0) ? "0" : "1");
                    // set SendOnlineInspections attribute
                    writer.WriteAttributeString("SendOnlineInspections", ((flags & 0x0002) == 0) ? "0" : "1");
                    // set SendShopMonitorInspections attribute
                    writer.WriteAttributeString("SendShopMonitorInspections", ((flags & 0x0004) == 0) ? "0" : "1");
                    // set SendImportedInspections attribute
                    writer.WriteAttributeString("SendImportedInspections", ((flags & 0x0010) == 0) ? "0" : "1");
                    // set SendExternalInspections attribute
                    writer.WriteAttributeString("SendExternalInspections", ((flags & 0x0008) == 0) ? "0" : "1");
                }
            }

            // write </SendingSettings>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the single WRITE_STOP_MACHINE_INSP setting as an attribute of WriteData,
        /// defaulting to 0.
        /// </summary>
        private void WriteStoreData(XmlWriter writer)
        {
            // write <WriteData>
            writer.WriteStartElement("WriteData");

            using (SqlCommand command = new SqlCommand(@"SELECT WRITE_STOP_MACHINE_INSP FROM TDB_WRITE_DATA_SETTINGS", m_dbConn))
            {
                command.CommandTimeout = 0;
                // ExecuteScalar returns the first column of the first row, or null when the query
                // returns no rows, in which case value stays at 0.
                object objVal = command.ExecuteScalar();
                short value = 0;

                if (objVal != null)
                {
                    // Unboxing to Int16 requires the column to come back as a smallint; any other
                    // boxed type fails the cast.
                    value = (Int16)objVal;
                }

                // set WriteStopMachineInsp attribute
                writer.WriteAttributeString("WriteStopMachineInsp", value.ToString());
            }

            // write </WriteData>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Exports portable devices and their regular transducers in three phases: load the
        /// devices, attach the transducers, write the XML. Progress is reported at local 0, 33, 66
        /// and 100. With the 95 to 100 range used by ExportDatabase, factor is 0.05, so the reports
        /// are 95, 97 (96.65 rounded), 98 (98.3 rounded) and 100.
        /// </summary>
        private void WritePortableDevices(XmlWriter writer, float progressValueMin, float progressValueMax)
        {
            float factor = (progressValueMax - progressValueMin) / 100;
            float progressBoftom = progressValueMin;
            float currentValue;
            int intValue;

            // Devices are keyed by id so the transducer pass can attach its rows to the right
            // device.
            Dictionary<Guid, PortableDevice> devices = new Dictionary<Guid, PortableDevice>();

            //-------------------------------
            currentValue = 0;
            intValue = Convert.ToInt32(factor * currentValue + progressBoftom);
            FireProgressChanged(intValue);
            //-------------------------------

            const string QUERY_1 = @"
                
                SELECT
	                PD.PORTABLEDEVICE_ID, PD.PORTABLEDEVICE_TYPE_ID, PD.SERIAL_NUMBER, PD.COMMENT
                FROM
                    TPORTABLEDEVICES(NOLOCK) PD
		                JOIN TPORTABLEDEVICE_TYPES(NOLOCK) PDT ON PD.PORTABLEDEVICE_TYPE_ID=PDT.PORTABLEDEVICE_TYPE_ID
		                JOIN TDEVICE_TYPES(NOLOCK) DT ON PDT.DEVICE_TYPE_ID=DT.DEVICE_TYPE_ID
                ORDER BY
                    DT.DEVICE_TYPE_SHORTNAME";

            // The first query loads every portable device whose type resolves through both joins;
            // devices lacking a matching type row are not loaded and so are never exported.
            using (SqlCommand cmd = new SqlCommand(QUERY_1, m_dbConn))
            {
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PortableDevice device = new PortableDevice();
                        device.Identifier = reader.GetGuid(0);
                        device.DeviceType = (DataSourceTypes)reader.GetInt32(1);
                        // GetString expects SERIAL_NUMBER and COMMENT to be non-NULL;
                        // SqlDataReader throws on a NULL value here.
                        device.SerialNumber = reader.GetString(2);
                        device.Comments = reader.GetString(3);

                        // Dictionary.Add throws on a repeated id, so each PORTABLEDEVICE_ID must
                        // appear only once in the result.
                        devices.Add(device.Identifier, device);
                    }
                }
            }

            //-------------------------------
            currentValue = 33;
            intValue = Convert.ToInt32(factor * currentValue + progressBoftom);
            FireProgressChanged(intValue);
            //-------------------------------

            const string QUERY_2 = @"
                
                SELECT
	                TTL.PORTABLEDEVICE_ID, T.TRANSDUCER_ID, T.SENSITIVITY, T.OFFSET, T.SERIAL_NUMBER,
	                TM.TRANSDUCER_MODEL_ID, TM.ORDER_ID, TM.UNIT_TYPE_ID, TM.SENSITIVITY_UNIT_TYPE_ID,
	                TM.TRANSDUCER_TYPE_ID, TM.SENSITIVITYDEF, TM.OFFSETDEF, TM.IS_PLUGANDPLAY
                FROM
                    TTRANSDUCERS T
		                JOIN TTRANSDUCER_MODELS(NOLOCK) TM ON T.TRANSDUCER_MODEL_ID=TM.TRANSDUCER_MODEL_ID
		                JOIN TREGULAR_TRS_LINKS(NOLOCK) TTL ON T.TRANSDUCER_ID=TTL.TRANSDUCER_ID
                ORDER BY
                    TTL.PORTABLEDEVICE_ID, TM.ORDER_ID";

            // Transducer rows come sorted by device id, so each device's rows form one contiguous
            // run. The loop collects a run and flushes it into the previous device when the id
            // changes. For rows A, A, B: on reaching B, device A receives two transducers and the
            // list is cleared, and the flush after the loop gives B its one.
            using (SqlCommand cmd = new SqlCommand(QUERY_2, m_dbConn))
            {
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // Guid.Empty marks that no run has started yet, so the first row does not
                    // trigger a flush.
                    Guid currentDeviceId = Guid.Empty;
                    List<Transducer> transducers = new List<Transducer>();
                    while (reader.Read())
                    {
                        Guid deviceId = reader.GetGuid(0);
                        if (deviceId != currentDeviceId)
                        {
                            if (currentDeviceId != Guid.Empty)
                            {
                                // The indexer requires the linked device to have been loaded by
                                // the first query and throws otherwise; ToArray copies the list,
                                // so clearing it afterwards leaves the stored array intact.
                                devices[currentDeviceId].RegularTransducers = transducers.ToArray();
                                transducers.Clear();
                            }

                            currentDeviceId = deviceId;
                        }

                        Transducer transducer = new Transducer();
                        transducer.Model = new TransducerModel();
                        transducer.Identifier = reader.GetGuid(1);
                        transducer.Sensitivity = reader.GetFloat(2);
                        transducer.Offset = reader.GetFloat(3);
                        transducer.SerialNumber = reader.GetString(4);
                        transducer.Model.Identifier = reader.GetGuid(5);
                        transducer.Model.OrderNumer = reader.GetInt32(6);
                        transducer.Model.SensorUnitType = (UnitTypes)reader.GetInt32(7);
                        transducer.Model.SensitivityUnitType = (UnitTypes)reader.GetInt32(8);
                        transducer.Model.TransducerType = (TransducerTypes)reader.GetInt32(9);
                        transducer.Model.SensitivityDef = reader.GetFloat(10);
                        transducer.Model.OffsetDef = reader.GetFloat(11);
                        // IS_PLUGANDPLAY is read as a 16-bit value, and any non-zero value counts
                        // as true.
                        transducer.Model.IsPlugAndPlay = reader.GetInt16(12) == 0 ? false : true;

                        transducers.Add(transducer);
                    }

                    // The last run is not followed by an id change inside the loop, so it is
                    // flushed here; with no rows currentDeviceId stays empty and nothing is
                    // assigned.
                    if (currentDeviceId != Guid.Empty)
                    {
                        devices[currentDeviceId].RegularTransducers = transducers.ToArray();
                        transducers.Clear();
                    }
                }
            }

            //-------------------------------
            currentValue = 66;
            intValue = Convert.ToInt32(factor * currentValue + progressBoftom);
            FireProgressChanged(intValue);
            //-------------------------------

            if (devices.Count > 0)
            {
                // Nothing is written when no devices were loaded, so PortableDevices can be absent
                // from the file.
                writer.WriteStartElement("PortableDevices");

                foreach (PortableDevice dev in devices.Values)
                {
                    writer.WriteStartElement("PortableDevice");

                    // Devices are identified in the XML by type number and serial number only; the
                    // database ids of devices and transducers are not exported.
                    writer.WriteAttributeString("DeviceType", ((Int32)dev.DeviceType).ToString());
                    writer.WriteAttributeString("SerialNumber", dev.SerialNumber);
                    writer.WriteElementString("Comment", dev.Comments);

                    // The Transducers container is written for every device, even when its array
                    // is empty.
                    writer.WriteStartElement("Transducers");

                    foreach (Transducer transducer in dev.RegularTransducers)
                    {
                        writer.WriteStartElement("Transducer");

                        // Order is the transducer model's ORDER_ID, which also decided the order
                        // of transducers within each device.
                        writer.WriteAttributeString("Order", transducer.Model.OrderNumer.ToString());
                        writer.WriteAttributeString("Sensitivity", transducer.Sensitivity.ToString());
                        writer.WriteAttributeString("Offset", transducer.Offset.ToString());
                        writer.WriteAttributeString("SerialNumber", transducer.SerialNumber);
                        writer.WriteAttributeString("UnitID", ((Int32)transducer.Model.SensorUnitType).ToString());
                        writer.WriteAttributeString("SensitivityUnitID", ((Int32)transducer.Model.SensitivityUnitType).ToString());
                        // PlugAndPlay is written with bool.ToString, so it reads "True" or "False"
                        // rather than 1 or 0.
                        writer.WriteAttributeString("PlugAndPlay", transducer.Model.IsPlugAndPlay.ToString());
                        writer.WriteAttributeString("TransducerType", ((Int32)transducer.Model.TransducerType).ToString());
                        writer.WriteAttributeString("SensitivityDef", transducer.Model.SensitivityDef.ToString());
                        writer.WriteAttributeString("OffsetDef", transducer.Model.OffsetDef.ToString());

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            // Reported after the XML is written, so the caller sees the range maximum (100 in
            // ExportDatabase) only once this section is complete.
            currentValue = 100;
            intValue = Convert.ToInt32(factor * currentValue + progressBoftom);
            FireProgressChanged(intValue);
        }

        /// <summary>
        /// Exports entire Database to XML file
        /// </summary>
        /// <param name="tmpFilePath">Temporary file path</param>
        public void ExportDatabase(string tmpFilePath)
        {
            // The flag starts true and is cleared only after every section has been written, so
            // any exception leaves it set when FinalizeXmlWriter runs.
            bool isDraftFile = true; // Flag, indicating does output file to delete

            // The writer is created before the try, so a failure while creating it propagates
            // without the logging and wrapping below and without finalization.
            XmlWriter writer = CreateXmlWriter(tmpFilePath);
            try
            {
                // The progress ranges chain without gaps: header 0–1, transducer models 1–5,
                // element models 5–45, machine models 45–85, plant structure 85–95, portable
                // devices 95–100. Database settings follow last and report no progress.
                WriteHeader(writer, 0, 1);

                // Write Transducer Models
                WriteTransducerModels(writer, 1, 5);

                // The element and machine model ids are gathered first and then written, each
                // batch with its own progress slice.
                List<Guid> elementModels = SelectAllElementModels();
                WriteElementModels(writer, elementModels, 5, 45);

                List<Guid> machineModels = SelectAllMachineModels();
                WriteMachineModels(writer, machineModels, 45, 85);

                WriteWholePlantStructure(writer, 85, 95);

                WritePortableDevices(writer, 95, 100);

                WriteDatabaseSettings(writer);

                isDraftFile = false;
            }
            catch (VDEDBStructXmlException)
            {
                // An exception already of the export's own type is logged as an abort and rethrown
                // unchanged, so it is not wrapped twice.
                m_logWriter.WriteWarning(LogOperationType.ExportDatabase, LogMessage.ExportDatabase_Abort);
                throw;
            }
            catch (Exception exc)
            {
                // Any other exception is logged in full, marked as an abort, and wrapped with the
                // database name and operation type, so callers only ever receive
                // VDEDBStructXmlException from this method.
                m_logWriter.WriteException(exc, LogOperationType.ExportDatabase);
                m_logWriter.WriteWarning(LogOperationType.ExportDatabase, LogMessage.ExportDatabase_Abort);
                throw new VDEDBStructXmlException(exc, m_dbName, OperationType.ExportDatabase);
            }
            finally
            {
                // Runs on success and on every failure that happens after the writer exists,
                // passing the draft flag so the writer's finalization can tell a complete export
                // from an aborted one.
                FinalizeXmlWriter(writer, isDraftFile);
            }
        }

        #endregion
    }
}
