/*
 * Reads every portable device row and builds a PortableDevice array, giving each device its
 * regular transducers. The transducers are found by looking up the device's linked transducer IDs
 * and then querying each ID joined with its transducer model. DoExecute does all database work
 * over m_SQLConnection and stores the array in m_PortableDevices, which GetResult then hands out.
 * Any exception is reported with the client and database names and rethrown, and the finally block
 * disposes whichever of the three commands were created.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal class GetPortableDevicesListOperation : BaseOperation
    {
        /// <summary>
        /// Stays null until DoExecute allocates it, so GetResult returns null if DoExecute has not
        /// run.
        /// </summary>
        private PortableDevice[] m_PortableDevices = null;

        public GetPortableDevicesListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPortableDevicesListOperation");
            // The operation is declared as a structure read, with block state BlockForStructRead
            // and rights S, and it sets m_UseSQL because DoExecute queries m_SQLConnection.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // The commands are declared outside the try so that the finally block can dispose any
            // that were created before a failure.
            SqlCommand cmd = null;
            SqlCommand cmdPortTrs = null;
            SqlCommand cmdLink = null;
            try
            {
                cmd = new SqlCommand("SELECT * FROM  dbo.TPORTABLEDEVICES(NOLOCK)", m_SQLConnection);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);
                // Fill names its first result table "Table", so this lookup gets the device rows.
                DataTable Tbl = ds.Tables["Table"];
                // Slot i holds the device built from row i, so the array length always equals the
                // device row count.
                m_PortableDevices = new PortableDevice[Tbl.Rows.Count];

                // The transducer query and the link query are each built once and reused for every
                // device, with their parameters cleared before each execution.
                cmdPortTrs = new SqlCommand(@"SELECT * FROM TTRANSDUCER_MODELS(NOLOCK)
                    INNER JOIN TTRANSDUCERS(NOLOCK) ON TTRANSDUCER_MODELS.TRANSDUCER_MODEL_ID = TTRANSDUCERS.TRANSDUCER_MODEL_ID
                    WHERE dbo.TTRANSDUCERS.TRANSDUCER_ID = @TransducerID", m_SQLConnection);

                cmdLink = new SqlCommand(@"SELECT TRANSDUCER_ID FROM  TREGULAR_TRS_LINKS (NOLOCK) 
                        WHERE PORTABLEDEVICE_ID = @PortDevID", m_SQLConnection);

                for (int i = 0; i < Tbl.Rows.Count; i++)
                {
                    DataRow row = Tbl.Rows[i];
                    if (row != null)
                    {
                        PortableDevice m_POD = new PortableDevice();
                        // These direct casts throw InvalidCastException on a database NULL. For
                        // example, a NULL COMMENT aborts the whole read, and the catch block
                        // reports and rethrows it.
                        m_POD.Identifier = (Guid)row["PORTABLEDEVICE_ID"];
                        m_POD.DeviceType = (DataSourceTypes)row["PORTABLEDEVICE_TYPE_ID"];
                        m_POD.Version = (int)row["VERSION"];
                        m_POD.SoftVersionMajor = (int)row["SOFTVERSION_MAJOR"];
                        m_POD.SoftVersionMinor = (int)row["SOFTVERSION_MINOR"];
                        m_POD.SoftVersionRelease = (int)row["SOFTVERSION_RELEASE"];
                        m_POD.SoftVersionRevision = (int)row["SOFTVERSION_REVISION"];
                        m_POD.SerialNumber = (string)row["SERIAL_NUMBER"];
                        m_POD.Comments = (string)row["COMMENT"];
                        m_POD.Name = (string)row["PORTABLEDEVNAME"];
                        // Without Clear, the reused command would carry a second @PortDevID
                        // parameter from the previous device.
                        cmdLink.Parameters.Clear();
                        cmdLink.Parameters.AddWithValue("@PortDevID", m_POD.Identifier);
                        SqlDataAdapter da1 = new SqlDataAdapter(cmdLink);
                        DataSet ds1 = new DataSet();
                        da1.Fill(ds1);
                        DataTable Tbl1 = ds1.Tables["Table"];
                        // Sized to the number of link rows, with slot j filled from link row j. A
                        // link that is skipped or matches no transducer leaves its slot null.
                        m_POD.RegularTransducers = new Transducer[Tbl1.Rows.Count];
                        for (int j = 0; j < Tbl1.Rows.Count; j++)
                        {
                            DataRow row1 = Tbl1.Rows[j];
                            if (row1 != null)
                            {
                                Guid m_TrsID = new Guid();
                                // If the TRANSDUCER_ID column is missing, m_TrsID stays Guid.Empty
                                // and the link is skipped below.
                                int iIndex = Tbl1.Columns.IndexOf("TRANSDUCER_ID");
                                if (iIndex != -1)
                                {
                                    m_TrsID = (Guid)row1.ItemArray[iIndex];
                                }

                                // An empty ID means no usable transducer link, so slot j stays
                                // null.
                                if (m_TrsID == Guid.Empty)
                                    continue;

                                cmdPortTrs.Parameters.Clear();
                                cmdPortTrs.Parameters.AddWithValue("@TransducerID", m_TrsID);

                                SqlDataAdapter daPort = new SqlDataAdapter(cmdPortTrs);
                                DataSet dsPort = new DataSet();
                                daPort.Fill(dsPort);
                                DataTable tbl = dsPort.Tables["Table"];
                                // Every joined row writes to the same slot j. If the query returns
                                // two rows, the second overwrites the first; if it returns none,
                                // the slot stays null.
                                for (int k = 0; k < tbl.Rows.Count; k++)
                                {
                                    Transducer m_Transducer = new Transducer();
                                    m_Transducer.Model = new TransducerModel();
                                    DataRow rw = tbl.Rows[k];
                                    if (rw != null)
                                    {
                                        m_Transducer.Identifier = (Guid)rw["TRANSDUCER_ID"];
                                        m_Transducer.Model.Identifier = (Guid)rw["TRANSDUCER_MODEL_ID"];
                                        m_Transducer.Sensitivity = (float)rw["SENSITIVITY"];
                                        m_Transducer.Offset = (float)rw["OFFSET"];
                                        m_Transducer.SerialNumber = (string)rw["SERIAL_NUMBER"];
                                        m_Transducer.Model.Name = (string)rw["TRANSDUCERMODEL_NAME"];
                                        m_Transducer.Model.SensorUnitType = (UnitTypes)rw["UNIT_TYPE_ID"];
                                        m_Transducer.Model.SensitivityUnitType = (UnitTypes)rw["SENSITIVITY_UNIT_TYPE_ID"];
                                        m_Transducer.Model.TransducerType = (TransducerTypes)rw["TRANSDUCER_TYPE_ID"];
                                        // The flag is read as a short, and only the value 1 maps
                                        // to true. A stored 2, for example, yields false.
                                        m_Transducer.Model.IsPlugAndPlay = ((short)rw["IS_PLUGANDPLAY"] == 1);
                                        m_POD.RegularTransducers[j] = m_Transducer;
                                    }
                                }
                            }
                        }
                        // The device is stored only after all of its linked transducers have been
                        // read.
                        m_PortableDevices[i] = m_POD;
                    }
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // A bare throw keeps the original stack trace after reporting.
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cmdLink != null)
                {
                    cmdLink.Dispose();
                }
                if (cmdPortTrs != null)
                {
                    cmdPortTrs.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the stored array reference itself, not a copy, and always reports success.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_PortableDevices;
            return true;
        }
    }
}
