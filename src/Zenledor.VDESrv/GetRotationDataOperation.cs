/*
 * Looks up the rotation value recorded at one machine point for one event and returns it in RPM as
 * a float. DoExecute runs one query that joins the machine model's points down to parameter values
 * and reads only the first row. When the value's unit differs from RPM, it converts the value
 * through the units table and FunctionCallWrapper. GetResult hands back m_Result, which stays 0
 * until a run succeeds.
 */
using System;
using System.Data.SqlClient;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VdeMath;

namespace Zenledor.VDESrv
{
    /// <summary> 
    /// Operation GetRotationDataOperation.
    /// </summary>	
    internal class GetRotationDataOperation : BaseOperation
    {
        #region Private fileds

        private readonly Guid m_MachineID;
        private readonly int m_PointNumber;
        private readonly Guid m_EventID;
        /// <summary>
        /// Holds the RPM value; it is assigned directly when the unit is already RPM, or written
        /// through the out argument of ConvertUnitValue.
        /// </summary>
        float m_Result;

        #endregion

        #region Constructor

        public GetRotationDataOperation(BaseOperation parentOperation, //Parent operation
            IDCObject_MainProperties contextObject,                   //Connection information
            Guid machineID,
            int pointNumber,
            Guid eventID
            )
            : base(parentOperation, contextObject)
        {
            m_MachineID = machineID;
            m_PointNumber = pointNumber;
            m_EventID = eventID;
            m_Result = 0;
            
			m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
		}

        #endregion

        #region BaseOperation Members

        /// <summary>
        /// Основная функциональность операции (метод не должен содержать UserCall-ов)
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                // Defaults used when the query returns no row: unit Undefined and value 0, which
                // then pass through the same unit check as a real row.
                UnitTypes unitTypeRot = UnitTypes.Undefined;
                float valueRot = 0;

                // Selects parameter values with SIGNAL_TYPE_ID 5 for the event's measurements at
                // the machine point with the given number. The point is matched by POINT_NUMBER
                // through the machine model links, not by point id.
                command = new SqlCommand(@"SELECT PS.UNIT_TYPE_ID, PV.VALUE
                    FROM TMACHINES M
                    INNER JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) PEMML ON PEMML.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT(NOLOCK) P ON P.POINT_ID = PEMML.POINT_ID
                    INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                    INNER JOIN TMEASUREMENTS(NOLOCK) MEAS ON MEAS.POINT_ID = P.POINT_ID AND MEAS.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                        AND MEAS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID AND MEAS.MACHINE_EVENT_ID = @EVENT_ID
                    INNER JOIN TPARAM_VALUES(NOLOCK) PV ON PV.MEASUREMENT_ID = MEAS.MEASUREMENT_ID
                    WHERE
                    PS.SIGNAL_TYPE_ID = 5 AND M.MACHINE_ID = @MACHINEID AND P.POINT_NUMBER = @POINTNUMBER
                    ORDER BY P.POINT_NUMBER", m_SQLConnection);

                
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@EVENT_ID", m_EventID);
                command.Parameters.AddWithValue("@MACHINEID", m_MachineID);
                command.Parameters.AddWithValue("@POINTNUMBER", m_PointNumber);
                // Only the first row is read; any further rows, for example from several matching
                // parameters, are ignored.
                reader = command.ExecuteReader();
                if (reader != null && reader.Read())
                {
                    valueRot = Convert.ToSingle(reader["VALUE"]);
                    // UNIT_TYPE_ID is unboxed straight to UnitTypes, so the stored value's type
                    // must match the enum's underlying type.
                    unitTypeRot = (UnitTypes)reader["UNIT_TYPE_ID"];
                }
                // Example: a value already in RPM is copied as is, and a value in a unit the units
                // table reports as convertible to RPM is converted. Any other unit throws.
                if (unitTypeRot != UnitTypes.utRPM)
                {
                    if (m_ContextObject.ReferenseTable.UnitsTables.IsUnitsConvertable(unitTypeRot, UnitTypes.utRPM))
                    {
                        int res = FunctionCallWrapper.ConvertUnitValue(valueRot, (int)unitTypeRot, (int)UnitTypes.utRPM, out m_Result);
                        // A return code other than RC_SUCCESS counts as a failed conversion and
                        // raises the same exception as a unit that cannot be converted.
                        if (res != (int)eRC.RC_SUCCESS)
                        {
                            throw new VDSrvException(new Exception("IsUnitsConvertable = false"));
                        }
                    }
                    else
                    {
                        throw new VDSrvException(new Exception("IsUnitsConvertable = false"));
                    }
                }
                else
                {
                    m_Result = valueRot;
                }
            }
            catch (Exception excp)
            {
                // Reports the failure with the client and database names, then rethrows the
                // original exception.
                VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Здесь из своей ветки наследования по возможности получается Result для this (для отдачи при завершении операции Finish);
        /// </summary>
        /// <param name="Result">полученый в результате work результат</param>
        /// <returns>
        /// в случае если есть result возвращается true, иначе возвращается false
        /// это позволяет не посылать пустой результат на верхние уровни
        /// вообще эта особенность позволит делать более интелектуальную проверку целостности
        /// полученных от сервера пакетов
        /// </returns>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion
    }
}
