/*
 * Collects the possible values of three discrete trend parameters as pairs of an integer value and
 * a display name, grouped by DiscreteTrendRefTableIDs. The constructor seeds m_Result with an
 * empty list for every member of that enum. DoExecute then fills the machine regime list from
 * TMACHINE_REGIME_TYPES, and the machine state and channel validity lists from fixed
 * value-to-resource-key tables through ReadDiscreteTrendResourceValues. GetResult returns the
 * dictionary itself, and any failure is reported, wrapped and rethrown.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using Zenledor.VDESrv.TrendsBBFile;

    /// <summary>
    /// Реализует операцию получения возможных значений дискретных параметров для трендов.
    /// </summary>
    internal sealed class GetDiscreteTrendValuesOperation : BaseOperation
    {
        /// <summary>
        /// Результат операции.
        /// </summary>
        private readonly Dictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<Int32, String>>> m_Result;

        /// <summary>
        /// Конструктор класса GetDiscreteTrendValuesOperation.
        /// </summary>
        /// <param name="parentOperation">Parent operation.</param>
        /// <param name="contextObject">Основные свойства объекта в текущем контексте.</param>
        public GetDiscreteTrendValuesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
         : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetDiscreteTrendValuesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
			m_Result = new Dictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<Int32, String>>>();
            // A key is added for each enum member, so the readers can index m_Result directly
            // without a KeyNotFoundException. Any member that no reader fills keeps an empty list.
            foreach (DiscreteTrendRefTableIDs refTableID in Enum.GetValues(typeof(DiscreteTrendRefTableIDs)))
            {
                m_Result.Add(refTableID, new List<KeyValuePair<Int32, String>>());
            }
        }

        /// <summary>
        /// Полный алгоритм выполнения операции.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // The three readers fill separate keys, so their order matters only on failure: an
                // exception stops the remaining readers and leaves their lists empty.
                ReadMachineRegimeValues();
                ReadMachineStateValues();
                ReadChannelValidityValues();
            }
            catch (Exception ex)
            {
                // The exception is wrapped and reported under the client and database names. The
                // wrapper is then thrown, so the caller also sees the failure.
                VDSrvException vdEx = new VDSrvException(ex);
                VDException.Report(vdEx, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdEx;
            } // catch
        }// Execute

        /// <summary>
        /// Получение результата выполненного действия.
        /// </summary>
        /// <param name="Result">Результат выполнения.</param>
        /// <returns>Признак возможности получения результата.</returns>
        public override Boolean GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Читает режимы работы машинмы и переименовывает значения.
        /// </summary>
        private void ReadMachineRegimeValues()
        {
            // Only the four listed regime types are selected. Their enum values are formatted into
            // the IN list as integer literals, so the query text holds nothing from outside input.
            String snSQLQueryStr = String.Format(
                @"
                    SELECT MRT.MACHINE_REGIME_TYPE_ID, MRT.MACHINE_REGIME_TYPE_NAME
                        FROM TMACHINE_REGIME_TYPES MRT
                    WHERE
                        MRT.MACHINE_REGIME_TYPE_ID IN ({0}, {1}, {2}, {3})",
                (Int32)VDEMachineRegimeType.Undefined,
                (Int32)VDEMachineRegimeType.StartStop,
                (Int32)VDEMachineRegimeType.CoastDown,
                (Int32)VDEMachineRegimeType.POUSE);

            using (SqlCommand snSQLCommand = new SqlCommand(snSQLQueryStr, m_SQLConnection))
            {
                // 0 removes the command time limit.
                snSQLCommand.CommandTimeout = 0;
                using (SqlDataReader snSQLReader = snSQLCommand.ExecuteReader())
                {
                    ICollection<KeyValuePair<Int32, String>> machinRegimeResVals = m_Result[DiscreteTrendRefTableIDs.MachinRegime];

                    MachineRegimeParamValueConverter snMachRegimeConverter = new MachineRegimeParamValueConverter();
                    while (snSQLReader.Read())
                    {
                        // Column positions come from ReadMachineRegimeValuesColIndexes, with ID at
                        // 0 and Name at 1 to match the SELECT order. GetInt32 and GetString throw
                        // if the column holds NULL.
                        Int32 valId = snSQLReader.GetInt32((Int32)ReadMachineRegimeValuesColIndexes.ID);
                        String valName = snSQLReader.GetString((Int32)ReadMachineRegimeValuesColIndexes.Name);
                        // The stored key is the converter's output for the database ID, not the
                        // raw ID, while the name is kept as the table's text.
                        machinRegimeResVals.Add(
                            new KeyValuePair<Int32, String>(snMachRegimeConverter.GetConvertedDiscreteValue(valId), valName));
                    }
                } // using SqlDataReader
            } // using SqlCommand
        }

        /// <summary>
        /// Читает состояния МСС и переименовывает значения.
        /// </summary>
        private void ReadMachineStateValues()
        {
            // Machine states come from constants, not a query. Each pair holds the constant's
            // integer value and a resource key that ReadDiscreteTrendResourceValues replaces with
            // the loaded text.
            KeyValuePair<Int32, String>[] resVals = new[]
            {
                new KeyValuePair<Int32, String>((Int32)MachineStateConstants.Undefined, @"MachineStateUndefined"),
                new KeyValuePair<Int32, String>((Int32)MachineStateConstants.Fair, @"MachineStateFair"),
                new KeyValuePair<Int32, String>((Int32)MachineStateConstants.Serious, @"MachineStateSerious"),
                new KeyValuePair<Int32, String>((Int32)MachineStateConstants.Critical, @"MachineStateCritical"),
                new KeyValuePair<Int32, String>((Int32)MachineStateConstants.Unknown, @"MachineStateUnknown")
            };

            ReadDiscreteTrendResourceValues(DiscreteTrendRefTableIDs.MachinState, resVals);
        }

        /// <summary>
        /// Читает значения признака годности канала и переименовывает их.
        /// </summary>
        private void ReadChannelValidityValues()
        {
            // Channel validity is handled as a boolean: 0 maps to the false resource and 1 to the
            // true resource.
            KeyValuePair<Int32, String>[] resVals = new[]
            {
                new KeyValuePair<Int32, String>(0, @"BooleanParamValueFalse"),
                new KeyValuePair<Int32, String>(1, @"BooleanParamValueTrue")
            };

            ReadDiscreteTrendResourceValues(DiscreteTrendRefTableIDs.ChannelValidity, resVals);
        }

        /// <summary>
        /// Читает ресурсы для значений дискретных параметров и наполняет
        /// результат операции.
        /// </summary>
        /// <param name="refTableID">Идентификатор таблицы референса,
        /// откуда читать описание параметра</param>
        /// <param name="values">Значение параметра и ключ ресурса.</param>
        private void ReadDiscreteTrendResourceValues(
            DiscreteTrendRefTableIDs refTableID,
            IEnumerable<KeyValuePair<Int32, String>> values)
        {
            // Entries are appended to the list that is already there, so calling this twice for
            // the same key would store each pair twice.
            ICollection<KeyValuePair<Int32, String>> machinRegimeResVals = m_Result[refTableID];
            foreach (KeyValuePair<Int32, String> val in values)
            {
                // The integer key is kept as given, and only the resource key in Value is looked
                // up. For example, the pair (1, BooleanParamValueTrue) becomes (1, the string
                // loaded for that key).
                machinRegimeResVals.Add(new KeyValuePair<Int32, String>(
                                            val.Key, ResourceLoaderStr.GetString(val.Value)));
            }
        }

        /// <summary>
        /// Содержит индексы колонок результата запроса. Определяется порядком дескрипторов выборки.
        /// </summary>
        private enum ReadMachineRegimeValuesColIndexes
        {
            /// <summary>
            /// Значение параметра.
            /// </summary>
            ID,

            /// <summary>
            /// Обозначение значения.
            /// </summary>
            Name
        }
    }
}
