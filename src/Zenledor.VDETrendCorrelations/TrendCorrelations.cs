using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEaxTndVO;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VdeMath;

namespace Zenledor.VDETrendCorrelations
{
    public enum CorrType
    {
        RR,
        RV,
        VV
    }

    /// <summary>
    /// Менеджер корреляций трендов.
    /// </summary>
    public class TrendCorrelations : IDisposable
    {
        /// <summary>
        /// Тренды семейства, для которого отображаются коррелляции.
        /// </summary>
        readonly TrendsFamilyData m_Trends;

        /// <summary>
        /// Начальная дата трендов.
        /// </summary>
        readonly DateTime m_FromDate;

        /// <summary>
        /// Конечная дата трендов.
        /// </summary>
        readonly DateTime m_ToDate;

        /// <summary>
        /// Узел иерархии.
        /// </summary>
        readonly MachineNode m_MachineNode;

        /// <summary>
        /// Справочник единиц измерения.
        /// </summary>
        readonly RefTableUnits m_Units;

        #region Regime2Regime
        /// <summary>
        /// Корреляции между регимными параметрами.
        /// </summary>
        Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>> m_R2RCorrelations;

        /// <summary>
        /// Плавающая панель для отображения корреляций между режимными параметрами.
        /// </summary>
        DlgR2RCorrelations m_DlgR2RCorrelations;
        #endregion

        #region Regime2Vibro
        /// <summary>
        /// Корреляции между регимными и вибрационными параметрами.
        /// </summary>
        Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>> m_R2VCorrelations;

        /// <summary>
        /// Фиксации режимных (для подсчета корреляций R2V) параметров.
        /// </summary>
        Dictionary<TrendParamBaseDO, RegimeParameterFixation> m_R2VFixations;

        /// <summary>
        /// Подсчитанные слайсы для фиксаций режимных (для подсчета корреляций R2V) параметров.
        /// </summary>
        List<DateTime> m_R2VSlicesForFixations;

        /// <summary>
        /// Плавающая панель для отображения корреляций между режимными и вибрационными параметрами.
        /// </summary>
        DlgR2VCorrelations m_DlgR2VCorrelations;
        #endregion

        #region Vibro2Vibro
        /// <summary>
        /// Корреляции между вибрационными параметрами.
        /// </summary>
        Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>> m_V2VCorrelations;

        /// <summary>
        /// Плавающая панель для отображения корреляций между вибрационными параметрами.
        /// </summary>
        DlgV2VCorrelations m_DlgV2VCorrelations;
        #endregion

        /// <summary>
        /// Единицы измерения, считающиеся формульными вибропараметрами.
        /// </summary>
        readonly List<UnitTypes> m_FormulaVibroUnits = new List<UnitTypes>();

        /// <summary>
        /// Индексы режимных параметов в семействе.
        /// </summary>
        readonly List<Int32> m_RegimeIndices = new List<Int32>();

        /// <summary>
        /// Индексы вибрационных параметров в семействе.
        /// </summary>
        readonly List<Int32> m_VibroIndices = new List<Int32>();


        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="trends">Данные трендов.</param>
        /// <param name="machineNode">Узел иерархии.</param>
        /// <param name="units">Справочник единиц измерения.</param>
        public TrendCorrelations(TrendsFamilyData trends, MachineNode machineNode, RefTableUnits units)
        {
            // Only trends is checked here. Units is used immediately below, and the machine node
            // is only passed on to the dialogs.
            if (trends == null)
                throw new ArgumentNullException();

            m_Trends = trends;
            m_MachineNode = machineNode;
            m_Units = units;
            // The date range is taken once from the trend statistics and passed unchanged to every
            // dialog.
            m_FromDate = m_Trends.Family.TrendStatistics.FirstTime;
            m_ToDate = m_Trends.Family.TrendStatistics.LastTime;

            // The list of velocity units must be filled before the classification loop below,
            // because both predicates read it. A null units table fails here.
            foreach (RefTableUnit unit in m_Units.GetUnits(m_Units.GetCurrentNotation(), UnitGroups.UNIT_GROUP_VELOCITY))
                m_FormulaVibroUnits.Add(unit.UnitID);

            // Indices refer to positions in Family.Parameters and are fixed for the lifetime of
            // this object.
            for (int i = 0; i < m_Trends.Family.Parameters.Count; i++)
            {
                if (IsRegimeParam(m_Trends.Family.Parameters[i]))
                    m_RegimeIndices.Add(i);
                else if (IsVibroParam(m_Trends.Family.Parameters[i]))
                    m_VibroIndices.Add(i);
            }
        }

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        public void Dispose()
        {
            #region R2R
            // Every block is guarded by a null check, so Dispose works whether or not any window
            // was shown and can be repeated.
            if (m_DlgR2RCorrelations != null)
            {
                // Owner is read before Close, because a form shown with Show is disposed when it
                // is closed.
                Form owner = m_DlgR2RCorrelations.Owner;

                // The owner is repainted after the floating window disappears. Dispose after Close
                // is still allowed.
                m_DlgR2RCorrelations.Close();
                if (owner != null)
                    owner.Refresh();
                m_DlgR2RCorrelations.Dispose();
                m_DlgR2RCorrelations = null;
            }

            if (m_R2RCorrelations != null)
            {
                m_R2RCorrelations.Clear();
                m_R2RCorrelations = null;
            }
            #endregion

            #region R2V
            // панель отчета
            if (m_DlgR2VCorrelations != null)
            {
                Form owner = m_DlgR2VCorrelations.Owner;

                m_DlgR2VCorrelations.Close();
                if (owner != null)
                    owner.Refresh();
                m_DlgR2VCorrelations.Dispose();
                m_DlgR2VCorrelations = null;
            }

            if (m_R2VCorrelations != null)
            {
                m_R2VCorrelations.Clear();
                m_R2VCorrelations = null;
            }

            // фиксации
            if (m_R2VFixations != null)
            {
                m_R2VFixations.Clear();
                m_R2VFixations = null;
            }

            if (m_R2VSlicesForFixations != null)
            {
                m_R2VSlicesForFixations.Clear();
                m_R2VSlicesForFixations = null;
            }
            #endregion

            #region V2V
            if (m_DlgV2VCorrelations != null)
            {
                Form owner = m_DlgV2VCorrelations.Owner;

                m_DlgV2VCorrelations.Close();
                if (owner != null)
                    owner.Refresh();
                m_DlgV2VCorrelations.Dispose();
                m_DlgV2VCorrelations = null;
            }

            if (m_V2VCorrelations != null)
            {
                m_V2VCorrelations.Clear();
                m_V2VCorrelations = null;
            }
            #endregion
        }

        #region R2RCorrelations
        /// <summary>
        /// Получить Возможность подсчета корреляций между всеми "регимными" параметрами.
        /// </summary>
        public Boolean HasRegimeToRegimeCorrelations()
        {
            // Callers are expected to check this before ShowRegimeToRegimeCorrelations. The grid
            // sizing there assumes at least two regime parameters.
            return (m_RegimeIndices.Count >= 2 && m_Trends.TrendsDataPresence);
        }

        /// <summary>
        /// Показать корреляции между ВСЕМИ регимными парами.
        /// </summary>
        /// <param name="owner">Родительское окно.</param>
        public void ShowRegimeToRegimeCorrelations(IWin32Window owner)
        {
            // Results are calculated once and reused until HideRegimeToRegimeCorrelations clears
            // them. The next show after a hide recalculates.
            if (m_R2RCorrelations == null)
                CalculateR2RCorrelations();


            // A new dialog is created on every call and replaces the reference held in this field.
            m_DlgR2RCorrelations = new DlgR2RCorrelations(m_MachineNode, m_Units, m_FromDate, m_ToDate);
            FillInR2RCorrelations(m_DlgR2RCorrelations.dgvCorrelations);

            // показываем периодически бегущие по ним тренды не модально такие папочки можно делать сколько понадобится
            m_DlgR2RCorrelations.Show(owner);
        }

        /// <summary>
        /// Закрыть корреляции между ВСЕМИ регимными парами.
        /// Не показывать корреляции между режимными параметрами.
        /// </summary>
        public void HideRegimeToRegimeCorrelations()
        {
            // Hide applies only to a visible window. Calling it for a window that is closed or
            // never shown throws.
            if (!IsRegimeToRegimeCorrelationsShowing())
                throw new InvalidOperationException("!IsRegimeToRegimeCorrelationsShowing");

            m_DlgR2RCorrelations.Hide();
            m_DlgR2RCorrelations.Dispose();
            m_DlgR2RCorrelations = null;

            // анализ данных закрыт, очищаем данные
            m_R2RCorrelations.Clear();
            m_R2RCorrelations = null;
        }

        /// <summary>
        /// Показать ли корреляции между режимными параметрами?
        /// </summary>
        public Boolean IsRegimeToRegimeCorrelationsShowing()
        {
            if (m_DlgR2RCorrelations == null)
                return false;

            return m_DlgR2RCorrelations.Visible;
        }
        #endregion


        #region R2VCorrelations
        /// <summary>
        /// Получить Возможность подсчета корреляций между всеми "регимными" и всеми вибрационными параметрами.
        /// </summary>
        public Boolean HasRegimeToVibroCorrelations()
        {
            // At least one parameter is needed on each side before a regime/vibration table can be
            // built.
            return (m_RegimeIndices.Count >= 1 && m_VibroIndices.Count >= 1 && m_Trends.TrendsDataPresence);
        }

        /// <summary>
        /// Показать корреляции между ВСЕМИ регимными и всеми вибрационными параметрами.
        /// </summary>
        /// <param name="owner">Родительское окно.</param>
        public void ShowRegimeToVibroCorrelations(IWin32Window owner)
        {
            // Each show starts with no fixations and an empty table, so earlier fixations are not
            // carried over.
            m_R2VFixations = new Dictionary<TrendParamBaseDO, RegimeParameterFixation>(m_RegimeIndices.Count);
            m_R2VSlicesForFixations = null;
            m_R2VCorrelations = new Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>>(m_RegimeIndices.Count);

            CalculateR2VCorrelations();

            m_DlgR2VCorrelations = new DlgR2VCorrelations(m_MachineNode, m_Units, m_FromDate, m_ToDate);

            // Each show starts with no fixations, so the intersection is every slice.
            // CalculateR2VCorrelations above ran with a null slice list, which gives the same
            // result.
            R2VIntersectFixationsIndices();

            FillInR2VCorrelations(true);

            // показываем периодически бегущие по ним тренды не модально такие папочки можно делать сколько понадобится
            m_DlgR2VCorrelations.Show(owner);

            // The handlers are attached only after the initial fill and Show, so anything the
            // dialog raises before this point reaches no handler here.
            m_DlgR2VCorrelations.FixationAdded += R2VFixationAddedEventHandler;
            m_DlgR2VCorrelations.FixationDeleted += R2VFixationDeletedEventHandler;
            m_DlgR2VCorrelations.FixationChanged += R2VFixationChangedEventHandler;
        }

        /// <summary>
        /// Закрыть корреляции между ВСЕМИ регимными и всеми вибрационными параметрами.
        /// Не показывать корреляции между режимными и вибрационными параметрами.
        /// </summary>
        public void HideRegimeToVibroCorrelations()
        {
            if (!IsRegimeToVibroCorrelationsShowing())
                throw new InvalidOperationException("!IsRegimeToVibroCorrelationsShowing");

            m_DlgR2VCorrelations.Hide();
            m_DlgR2VCorrelations.Dispose();
            m_DlgR2VCorrelations = null;

            // анализ данных закрыт, очищаем данные
            m_R2VCorrelations.Clear();
            m_R2VCorrelations = null;
            m_R2VFixations.Clear();
            m_R2VFixations = null;
        }

        /// <summary>
        /// Показать ли корреляции между режимными и вибрационными параметрами?
        /// </summary>
        public Boolean IsRegimeToVibroCorrelationsShowing()
        {
            if (m_DlgR2VCorrelations == null)
                return false;

            return m_DlgR2VCorrelations.Visible;
        }
        #endregion


        #region V2VCorrelations
        /// <summary>
        /// Получить Возможность подсчета корреляций между всеми вибрационными параметрами.
        /// </summary>
        public Boolean HasVibroToVibroCorrelations()
        {
            return (m_VibroIndices.Count >= 2 && m_Trends.TrendsDataPresence);
        }

        /// <summary>
        /// Показать корреляции между ВСЕМИ вибрациоными парами.
        /// </summary>
        /// <param name="owner">Родительское окно.</param>
        public void ShowVibroToVibroCorrelations(IWin32Window owner)
        {
            // As with R2R, results are cached until HideVibroToVibroCorrelations clears them.
            if (m_V2VCorrelations == null)
                CalculateV2VCorrelations();


            m_DlgV2VCorrelations = new DlgV2VCorrelations(m_MachineNode, m_Units, m_FromDate, m_ToDate);
            FillInV2VCorrelations(m_DlgV2VCorrelations.dgvCorrelations);

            // показываем периодически бегущие по ним тренды не модально такие папочки можно делать сколько понадобится
            m_DlgV2VCorrelations.Show(owner);
        }

        /// <summary>
        /// Закрыть корреляции между ВСЕМИ вибрационными парами.
        /// Не показывать корреляции между вибрационными параметрами.
        /// </summary>
        public void HideVibroToVibroCorrelations()
        {
            if (!IsVibroToVibroCorrelationsShowing())
                throw new InvalidOperationException("!IsVibroToVibroCorrelationsShowing");

            m_DlgV2VCorrelations.Hide();
            m_DlgV2VCorrelations.Dispose();
            m_DlgV2VCorrelations = null;

            // анализ данных закрыт, очищаем данные
            m_V2VCorrelations.Clear();
            m_V2VCorrelations = null;
        }

        /// <summary>
        /// Показать ли корреляции между вибрационными параметрами?
        /// </summary>
        public Boolean IsVibroToVibroCorrelationsShowing()
        {
            if (m_DlgV2VCorrelations == null)
                return false;

            return m_DlgV2VCorrelations.Visible;
        }
        #endregion

        /// <summary>
        /// Проверка необходимости считать параметр регимным.
        /// Регимный параметр - т.е. любой аналоговый параметр, который не является вибрационным,
        /// а так же любой интегральный параметр.
        /// Вибрационным считается любой аналоговый параметр с вибро-величиной.
        /// </summary>
        /// <param name="tp">Параметр тренда.</param>
        /// <returns>Параметр считается регимным?</returns>
        private Boolean IsRegimeParam(TrendParamBaseDO tp)
        {
            ContinuousTrendParamDO ctp = tp as ContinuousTrendParamDO;
            if (ctp == null)
                return false;

            // A non-continuous parameter is neither regime nor vibration and is left out of every
            // table. Regime is tested first in the constructor, so a PER_REGIME or
            // PER_FALSE_REGIME signal is regime even when its value type is a vibration one.
            return ctp.SignalType == SignalTypes.PER_REGIME || ctp.SignalType == SignalTypes.PER_FALSE_REGIME ||
                (ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_FORMULA && !m_FormulaVibroUnits.Contains(ctp.ParamProps.UnitType));
        }

        /// <summary>
        /// Проверка необходимости считать параметр вибрационным.
        /// Вибрационным считается любой аналоговый параметр с вибро-величиной.
        /// </summary>
        /// <param name="tp">Параметр тренда.</param>
        /// <returns>Параметр считается вибрационным?</returns>
        private Boolean IsVibroParam(TrendParamBaseDO tp)
        {
            ContinuousTrendParamDO ctp = tp as ContinuousTrendParamDO;
            if (ctp == null)
                return false;

            // Formula parameters are split by unit. Units of the velocity group in the current
            // notation count as vibration, and every other formula parameter counts as regime.
            return
                ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_ZMAX ||
                ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_LOCALSPECTR ||
                ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_PHASE ||
                ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_REGIMPRM ||
                ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_GENERALSPECTR ||
                (ctp.ParamProps.ParameterValueType == ValueTypes.AVVAL_FORMULA && m_FormulaVibroUnits.Contains(ctp.ParamProps.UnitType));
        }

        /// <summary>
        /// Загрузить срезы для указанных типов параметров.
        /// </summary>
        /// <param name="regime">Грузить режимные параметры?</param>
        /// <param name="vibro">Грузить вибрационные параметры?</param>
        private void LoadTrendsSlices(bool regime, bool vibro)
        {
            List<DataIdentifierDO> dis = new List<DataIdentifierDO>();

            if (regime)
                foreach (Int32 rIdx in m_RegimeIndices)
                    dis.Add(m_Trends.Family.Parameters[rIdx].DIdentifier);

            if (vibro)
                foreach (Int32 vIdx in m_VibroIndices)
                    dis.Add(m_Trends.Family.Parameters[vIdx].DIdentifier);


            m_Trends.LoadTrendsSlices(dis);
        }

        /// <summary>
        /// Посчитать и добавить корреляцию между парой параметров.
        /// </summary>
        /// <param name="paramIdx1">Индекс в семействе первого параметра.</param>
        /// <param name="paramIdx2">Индекс в семействе второго параметра.</param>
        /// <param name="corline">Словарь с рассчитанной корреляцией.</param>
        /// <param name="usingDataSlices">Срезы, по которым производится расчет корреляции.</param>
        private void AddPairCorrelation(
            int paramIdx1, int paramIdx2,
            Dictionary<TrendParamBaseDO, float> corline,
            List<DateTime> usingDataSlices)
        {
            // A parameter is never correlated with itself. This is what leaves the diagonal cells
            // of the R2R and V2V grids at "-".
            if (paramIdx1 == paramIdx2)
                return;

            // данные для расчета на отдельных регимах сточек  по стольку по скольку есть на обоих параметрах оба - вот числа уже будут разными небось
            DataIdentifierDO diCol1 = m_Trends.Family.Parameters[paramIdx1].DIdentifier;
            DataIdentifierDO diCol2 = m_Trends.Family.Parameters[paramIdx2].DIdentifier;

            List<float> vectorX = new List<float>(m_Trends.Slices.Count);
            List<float> vectorY = new List<float>(m_Trends.Slices.Count);

            foreach (KeyValuePair<DateTime, TrendsSliceDO> pair in m_Trends.Slices)
            {
                // A null list means every loaded slice is used. An empty list means none is, so
                // every pair ends with no result.
                if (usingDataSlices != null && !usingDataSlices.Contains(pair.Key))
                    continue;

                float val1, val2;
                // A slice counts only if both parameters have a value in it. The two series can
                // therefore be shorter than Slices and differ from pair to pair.
                if (pair.Value.Values.TryGetValue(diCol1, out val1) && pair.Value.Values.TryGetValue(diCol2, out val2))
                {
                    vectorX.Add(val1);
                    vectorY.Add(val2);
                }
            }

            // With fewer than two common points no coefficient is stored, so the pair has no entry
            // and the grid shows "-" for it.
            if (vectorX.Count < 2)
                return;

            float coef = 0f;
            // Each ToArray makes a new array, and the wrapper gets a reference to its first
            // element plus the count. Both arrays always have the same length because values are
            // added in pairs.
            int retCode = FunctionCallWrapper.CalculateCorrelationCoeff(
                ref vectorX.ToArray()[0], ref vectorY.ToArray()[0], vectorX.Count, ref coef);
            
            // Если все хорошо
            if (retCode == (int)eRC.RC_SUCCESS)
                corline.Add(m_Trends.Family.Parameters[paramIdx2], coef);
        }

        #region Regime2Regime
        /// <summary>
        /// Посчитать все корреляции режимных параметров с режимными трендами.
        /// </summary>
        private void CalculateR2RCorrelations()
        {
            if (m_RegimeIndices.Count < 2)
            {
                m_R2RCorrelations = new Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>>(0);
                return;
            }

            LoadTrendsSlices(true, false);

            // заполняем таблицу корреляций
            m_R2RCorrelations = new Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>>(m_RegimeIndices.Count - 1);

            for (int i1 = 0; i1 < m_RegimeIndices.Count - 1; i1++)
            {
                Dictionary<TrendParamBaseDO, float> corline =
                    new Dictionary<TrendParamBaseDO, float>(m_RegimeIndices.Count - i1 - 1);
                m_R2RCorrelations.Add(m_Trends.Family.Parameters[m_RegimeIndices[i1]], corline);

                // Column i2 of the grid corresponds to regime index i2. This loop fills every cell
                // of row i1, including those left of and on the diagonal.
                for (int i2 = 1; i2 < m_RegimeIndices.Count; i2++)
                    AddPairCorrelation(m_RegimeIndices[i1], m_RegimeIndices[i2], corline, null);
            }
        }

        /// <summary>
        /// Заполнить панель вывода корреляций между режимными параметрами.
        /// </summary>
        /// <param name="dataGridView">Объект панели с таблицей корреляций.</param>
        private void FillInR2RCorrelations(DataGridView dataGridView)
        {
            //заполняем табицу, где вывод чучуть получше, но непонятно как хардкорить ее визуальную составляющую
            //как разбить столбцы на две группы - это вопрос
            dataGridView.RowCount = m_RegimeIndices.Count - 1;
            dataGridView.ColumnCount = m_RegimeIndices.Count;

            // Grid layout for three regime parameters A, B, C: rows A and B; column 0 holds names,
            // columns 1 and 2 are headed B and C. Row B / column B shows "-".
            for (int i1 = 0; i1 < m_RegimeIndices.Count - 1; i1++)
            {
                dataGridView.Rows[i1].Cells[0].Value = m_Trends.Family.Parameters[m_RegimeIndices[i1]].ParamProps.Name;

                DataGridViewColumn dgvColumn = dataGridView.Columns[i1 + 1];
                     dgvColumn.HeaderText = m_Trends.Family.Parameters[m_RegimeIndices[i1 + 1]].ParamProps.Name;
                     dgvColumn.Resizable = DataGridViewTriState.True;
                     dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                     dgvColumn.Width = 140;


                TrendParamBaseDO tp1 = m_Trends.Family.Parameters[m_RegimeIndices[i1]];
                for (int i2 = 1; i2 < m_RegimeIndices.Count; i2++)
                {
                    string val = "-";
                    TrendParamBaseDO tp2 = m_Trends.Family.Parameters[m_RegimeIndices[i2]];

                    // A pair missing from the row dictionary, because of too few points or a
                    // failed calculation, is displayed as "-".
                    if (m_R2RCorrelations[tp1].ContainsKey(tp2))
                        val = m_R2RCorrelations[tp1][tp2].ToString("N6");

                    dataGridView.Rows[i1].Cells[i2].Value = val;
                }
            }
        }
        #endregion

        #region Regime2Vibro
        /// <summary>
        /// Посчитать все корреляции режимных параметров с вибрационными трендами.
        /// </summary>
        private void CalculateR2VCorrelations()
        {
            // Old results are dropped, so after each fixation change the dictionary holds only
            // rows for parameters that are not fixed.
            m_R2VCorrelations.Clear();

            // With no vibration parameters the table stays empty.
            if (m_VibroIndices.Count == 0)
                return;

            LoadTrendsSlices(true, true);

            for (int i1 = 0; i1 < m_RegimeIndices.Count; i1++)
            {
                TrendParamBaseDO tp1 = m_Trends.Family.Parameters[m_RegimeIndices[i1]];
                // A fixed parameter gets no correlation row. Its grid row shows "-" and is marked
                // in the check-box column instead.
                if (m_R2VFixations.ContainsKey(tp1))
                    continue;

                // заполняем таблицу корреляций
                Dictionary<TrendParamBaseDO, float> corline = new Dictionary<TrendParamBaseDO, float>(m_VibroIndices.Count);
                m_R2VCorrelations.Add(tp1, corline);

                for (int i2 = 0; i2 < m_VibroIndices.Count; i2++)
                    AddPairCorrelation(m_RegimeIndices[i1], m_VibroIndices[i2], corline, m_R2VSlicesForFixations);
            }
        }

        /// <summary>
        /// Заполнить панель вывода корреляций между режимными и вибрационными параметрами.
        /// </summary>
        /// <param name="reFillFixations">Необходимо перезаполнять фиксации? false - необходимо скорректировать существующие значения фиксаций.</param>
        private void FillInR2VCorrelations(bool reFillFixations)
        {
            DlgR2VCorrelations dlg = m_DlgR2VCorrelations;

            // заполняем таблицу, где вывод чуть получше, но непонятно как хардкорить ее визуальную составляющую
            // как разбить столбцы на две группы - это вопрос
            dlg.dgvCorrelations.RowCount = m_RegimeIndices.Count;
            // Each row's Tag holds its parameter. The fixation event handlers map a row back to
            // its parameter through this Tag.
            for (int i1 = 0; i1 < m_RegimeIndices.Count; i1++)
            {
                TrendParamBaseDO tp = m_Trends.Family.Parameters[m_RegimeIndices[i1]];
                dlg.dgvCorrelations.Rows[i1].Cells[0].Value = tp.ParamProps.Name;
                dlg.dgvCorrelations.Rows[i1].Tag = tp;
            }

            // Column 0 holds the parameter name, column 1 the fixation check box, and vibration
            // parameters start at column 2.
            dlg.dgvCorrelations.ColumnCount = m_VibroIndices.Count + 2;
            for (int i1 = 0; i1 < m_VibroIndices.Count; i1++)
            {
                DataGridViewColumn dgvColumn = dlg.dgvCorrelations.Columns[i1 + 2];
                     dgvColumn.HeaderText = m_Trends.Family.Parameters[m_VibroIndices[i1]].ParamProps.Name;
                     dgvColumn.Resizable = DataGridViewTriState.True;
                     dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                     dgvColumn.Width = 80;
            }

            // With false, the fixation grid keeps its rows and any values the user has just edited
            // there. Only the unfixed correlation rows are rewritten.
            if (reFillFixations)
                dlg.dgvFixations.Rows.Clear();

            for (int i1 = 0; i1 < m_RegimeIndices.Count; i1++)
            {
                TrendParamBaseDO tp1 = m_Trends.Family.Parameters[m_RegimeIndices[i1]];

                // Rows of fixed parameters are rewritten only on a full refill. On a partial
                // refill they keep the "-" cells and the check mark set earlier.
                if (m_R2VFixations.ContainsKey(tp1))
                {
                    if (reFillFixations)
                    {
                        (dlg.dgvCorrelations.Rows[i1].Cells[1] as DataGridViewCheckBoxCell).Value = true;

                        for (int i2 = 0; i2 < m_VibroIndices.Count; i2++)
                            dlg.dgvCorrelations.Rows[i1].Cells[i2 + 2].Value = "-";

                        RegimeParameterFixation rpf = m_R2VFixations[tp1];

                        int idx = dlg.dgvFixations.Rows.Add();
                        DataGridViewRow row = dlg.dgvFixations.Rows[idx];
                            row.Tag = tp1;
                            row.Cells[0].Value = m_Trends.Family.Parameters[m_RegimeIndices[i1]].ParamProps.Name;
                            // Fixation grid layout: 0 name, 1 mean, 2 minimum, 3 maximum, 4 level,
                            // 5 delta, 6 matching/total slice count.
                            // R2VFixationChangedEventHandler reads cells 4 and 5 and writes cell 6
                            // by these positions.
                            row.Cells[1].Value = rpf.Avg.ToString("N3");
                            row.Cells[2].Value = rpf.Min.ToString("N3");
                            row.Cells[3].Value = rpf.Max.ToString("N3");
                            row.Cells[4].Value = rpf.Level.ToString("N3");
                            row.Cells[5].Value = rpf.Delta.ToString("N3");
                            row.Cells[6].Value = String.Format("  {0} / {1}", rpf.ValSlices.Count, rpf.ValTotal);
                    }
                }
                else
                {
                    for (int i2 = 0; i2 < m_VibroIndices.Count; i2++)
                    {
                        string val = "-";
                        TrendParamBaseDO tp2 = m_Trends.Family.Parameters[m_VibroIndices[i2]];

                        if (m_R2VCorrelations[tp1].ContainsKey(tp2))
                            val = m_R2VCorrelations[tp1][tp2].ToString("N6");

                        dlg.dgvCorrelations.Rows[i1].Cells[i2 + 2].Value = val;
                    }
                }
            }
        }

        private void R2VFixationAddedEventHandler(object sender, DataGridViewRowEventArgs e)
        {
            // добавляем фиксированный параметр
            m_R2VFixations.Add(e.Row.Tag as TrendParamBaseDO, new RegimeParameterFixation(m_Trends, e.Row.Tag as TrendParamBaseDO));

            // переопределяем список фиксаций
            R2VIntersectFixationsIndices();
            // This must run after R2VIntersectFixationsIndices, because the calculation reads
            // m_R2VSlicesForFixations.
            CalculateR2VCorrelations();

            // заполняем таблицу выводом корреляций
            FillInR2VCorrelations(true);
        }

        private void R2VFixationDeletedEventHandler(object sender, DataGridViewRowEventArgs e)
        {
            // удаляем фиксированный параметр
            m_R2VFixations.Remove(e.Row.Tag as TrendParamBaseDO);

            // переопределяем список фиксаций
            R2VIntersectFixationsIndices();
            // As in the add handler, the slice intersection has to be rebuilt before the
            // correlations that use it.
            CalculateR2VCorrelations();

            // заполняем таблицу выводом корреляций
            FillInR2VCorrelations(true);
        }

        private void R2VFixationChangedEventHandler(object sender, DataGridViewRowEventArgs e)
        {
            // проверяем значения
            RegimeParameterFixation rcf = m_R2VFixations[e.Row.Tag as TrendParamBaseDO];

            float level = rcf.Level;
            // On failure TryParse writes 0 into the out variable, so the earlier assignment is
            // lost and the current level has to be restored again.
            if (!float.TryParse(e.Row.Cells[4].Value.ToString(), out level))
                level = rcf.Level;
            e.Row.Cells[4].Value = level.ToString("N3");


            float delta = rcf.Delta;
            if (!float.TryParse(e.Row.Cells[5].Value.ToString(), out delta))
                delta = rcf.Delta;
            // A negative tolerance is turned into its absolute value, so the band is never empty
            // because of sign alone.
            if (delta < 0)
                delta = -delta;
            e.Row.Cells[5].Value = delta.ToString("N3");


            // корректируем значения
            if (rcf.SetLevelAndDelta(level, delta))
            {
                // Everything below runs only when the set of matching slices actually changed.
                // Editing to an equivalent value does not recompute or refill the table.
                e.Row.Cells[6].Value = String.Format("  {0} / {1}", rcf.ValSlices.Count, rcf.ValTotal);
                R2VIntersectFixationsIndices();
                CalculateR2VCorrelations();
                // заполняем таблицу выводом корреляций
                FillInR2VCorrelations(false);
            }
        }

        /// <summary>
        /// Определить по фиксациям инедексы срезов, которые могут быть использованы для подсчета корреляций R2V.
        /// </summary>
        private void R2VIntersectFixationsIndices()
        {
            m_R2VSlicesForFixations = new List<DateTime>(m_Trends.Slices.Count);

            foreach (KeyValuePair<DateTime, TrendsSliceDO> slice in m_Trends.Slices)
            {
                bool allFixed = true;
                foreach (KeyValuePair<TrendParamBaseDO, RegimeParameterFixation> fixPair in m_R2VFixations)
                {
                    // A slice survives only if it is in every fixation's ValSlices. With no
                    // fixations the loop is empty, so every slice is kept.
                    if (!fixPair.Value.ValSlices.Contains(slice.Key))
                    {
                        allFixed = false;
                        break;
                    }
                }

                if (allFixed)
                    m_R2VSlicesForFixations.Add(slice.Key);
            }

            // The label is updated only when the dialog already exists. That is why
            // ShowRegimeToVibroCorrelations creates the dialog before calling this method.
            if (m_DlgR2VCorrelations != null)
                m_DlgR2VCorrelations.lblFixAmountNum.Text = m_R2VSlicesForFixations.Count.ToString();
        }
        #endregion

        #region Vibro2Vibro
        /// <summary>
        /// Посчитать все корреляции между вибрационными параметрами.
        /// </summary>
        private void CalculateV2VCorrelations()
        {
            if (m_VibroIndices.Count < 2)
            {
                m_V2VCorrelations = new Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>>(0);
                return;
            }

            LoadTrendsSlices(false, true);

            // заполняем таблицу корреляций
            m_V2VCorrelations = new Dictionary<TrendParamBaseDO, Dictionary<TrendParamBaseDO, float>>(m_VibroIndices.Count - 1);

            for (int i1 = 0; i1 < m_VibroIndices.Count - 1; i1++)
            {
                Dictionary<TrendParamBaseDO, float> corline =
                    new Dictionary<TrendParamBaseDO, float>(m_VibroIndices.Count - i1 - 1);
                m_V2VCorrelations.Add(m_Trends.Family.Parameters[m_VibroIndices[i1]], corline);

                // Same layout as the R2R table: column i2 corresponds to vibration index i2, and
                // the self-pair stays empty.
                for (int i2 = 1; i2 < m_VibroIndices.Count; i2++)
                    AddPairCorrelation(m_VibroIndices[i1], m_VibroIndices[i2], corline, null);
            }
        }

        /// <summary>
        /// Заполнить панель вывода корреляций между вибрационными параметрами.
        /// </summary>
        /// <param name="dataGridView">Объект панели с таблицей корреляций.</param>
        private void FillInV2VCorrelations(DataGridView dataGridView)
        {
            // заполняем таблицу, где вывод чучуть получше, но непонятно как хардкорить ее визуальную составляющую
            // как разбить столбцы на две группы - это вопрос
            dataGridView.RowCount = m_VibroIndices.Count - 1;
            dataGridView.ColumnCount = m_VibroIndices.Count;

            // Row i1 is the i1-th vibration parameter and column c is headed by the c-th one.
            // Column 0 is left for names.
            for (int i1 = 0; i1 < m_VibroIndices.Count - 1; i1++)
            {
                dataGridView.Rows[i1].Cells[0].Value = m_Trends.Family.Parameters[m_VibroIndices[i1]].ParamProps.Name;

                DataGridViewColumn dgvColumn = dataGridView.Columns[i1 + 1];
                     dgvColumn.HeaderText = m_Trends.Family.Parameters[m_VibroIndices[i1 + 1]].ParamProps.Name;
                     dgvColumn.Resizable = DataGridViewTriState.True;
                     dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                     dgvColumn.Width = 140;


                TrendParamBaseDO tp1 = m_Trends.Family.Parameters[m_VibroIndices[i1]];
                for (int i2 = 1; i2 < m_VibroIndices.Count; i2++)
                {
                    string val = "-";
                    TrendParamBaseDO tp2 = m_Trends.Family.Parameters[m_VibroIndices[i2]];

                    if (m_V2VCorrelations[tp1].ContainsKey(tp2))
                        val = m_V2VCorrelations[tp1][tp2].ToString("N6");

                    dataGridView.Rows[i1].Cells[i2].Value = val;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds a regime parameter to a band around Level and records which slices fall inside it. The
    /// statistics are taken once from the slices loaded at construction time.
    /// </summary>
    internal class RegimeParameterFixation
    {
        #region Данные
        /// <summary>
        /// Данные о нормальных режимах и виброрежимах, которых ищем в фиксациях.
        /// </summary>
        readonly TrendsFamilyData m_Trends;

        /// <summary>
        /// Параметр, последовательность которого имеем в виду.
        /// </summary>
        readonly TrendParamBaseDO m_Parameter;

        /// <summary>
        /// Желаемый уровень параметра для нормального или виброрежима.
        /// </summary>
        float m_Level;

        /// <summary>
        /// Допустимое отклонение параметра для нормального или виброрежима.
        /// </summary>
        float m_Delta;

        /// <summary>
        /// Индексы срезов, для которых такая фиксированность есть.
        /// </summary>
        List<DateTime> m_ValSlices;

        #endregion


        #region Научно-популярные факты
        public readonly float Avg;
        public readonly float Min;
        public readonly float Max;
        public readonly int ValTotal;
        #endregion


        #region Конструктор
        /// <summary>
        /// Конструктор - инициализирует границы уровней и задает первоначальные уровни.
        /// </summary>
        /// <param name="trends">Данные о нормальных режимах и виброрежимах, которых ищем в фиксациях.</param>
        /// <param name="parameter">Параметр, который фиксируем.</param>
        public RegimeParameterFixation(TrendsFamilyData trends, TrendParamBaseDO parameter)
        {
            m_Trends = trends;
            m_Parameter = parameter;

            // начальные значения
            Avg = Single.NaN;
            Min = Single.NaN;
            Max = Single.NaN;
            ValTotal = 0;

            // подсчет успешных срезов и значений
            double sum = 0;
            // Only slices that have a value for this parameter count toward ValTotal, Min, Max and
            // the mean.
            foreach (KeyValuePair<DateTime, TrendsSliceDO> pair in m_Trends.Slices)
            {
                Single value;
                if (pair.Value.Values.TryGetValue(parameter.DIdentifier, out value))
                {
                    ValTotal++;
                    sum += value;

                    // Min and Max start as NaN, so the first value found initialises them. With no
                    // values they stay NaN.
                    if (Single.IsNaN(Min))
                        Min = value;
                    else if (value < Min)
                        Min = value;

                    if (Single.IsNaN(Max))
                        Max = value;
                    else if (value > Max)
                        Max = value;
                }
            }

            // The sum is kept in double and cast to float only for the final mean. With ValTotal
            // 0, Avg stays NaN.
            if (ValTotal != 0)
                Avg = (Single)(sum / ValTotal);

            m_ValSlices = new List<DateTime>();
            // The default band is ±2 % of the absolute mean. With Avg = 50, Delta = 1 and the band
            // is (49, 51). With Avg = 0, Delta is 0 and the strict comparisons keep no slice. With
            // no values at all, Avg stays NaN, and SetLevelAndDelta returns before filtering.
            SetLevelAndDelta(Avg, Math.Abs(Avg * 0.02f));
        }
        #endregion


        #region Просто данные
        /// <summary>
        /// Желаемый уровень параметра.
        /// </summary>
        public float Level
        {
            get { return m_Level; }
        }

        /// <summary>
        /// Допустимое отклонение параметра.
        /// </summary>
        public float Delta
        {
            get { return m_Delta; }
        }

        /// <summary>
        /// Изменить уровень и допустимое значение фиксации.
        /// </summary>
        /// <returns>Произошли ли изменения в набор индексов срезов?</returns>
        public bool SetLevelAndDelta(float level, float delta)
        {
            // Level and Delta are stored even when there is no data, so the fixation grid still
            // shows what was entered.
            m_Level = level;
            m_Delta = delta;

            // Without any values no slice can match. ValSlices keeps its previous contents, and
            // the method reports no change.
            if (ValTotal == 0)
                return false;

            bool differ = false;
            // A slice is kept only when its value lies strictly between Level - Delta and Level +
            // Delta, whatever the two local names suggest. With Level 50 and Delta 1, the values
            // 49.5 and 50.9 pass, while 49 and 51 do not.
            float limUp = m_Level - m_Delta;
            float limDown = m_Level + m_Delta;
            // Slices are collected in the enumeration order of Slices. The change check below
            // compares position by position, so the same set in another order would count as
            // changed.
            List<DateTime> newValSlices = new List<DateTime>(ValTotal);

            foreach (KeyValuePair<DateTime, TrendsSliceDO> pair in m_Trends.Slices)
            {
                Single value;
                if (pair.Value.Values.TryGetValue(m_Parameter.DIdentifier, out value) && value < limDown && value > limUp)
                    newValSlices.Add(pair.Key);
            }

            if (newValSlices.Count != m_ValSlices.Count)
                differ = true;
            else for (int i = 0; i < newValSlices.Count; i++)
                if (newValSlices[i] != m_ValSlices[i])
                {
                    differ = true;
                    break;
                }

            // The list is replaced rather than edited in place, so a list obtained earlier from
            // ValSlices keeps its old contents.
            m_ValSlices = newValSlices;

            return differ;
        }

        /// <summary>
        /// Индексы срезов, для которых такая фиксированность есть.
        /// </summary>
        public List<DateTime> ValSlices
        {
            get { return m_ValSlices; }
        }
        #endregion
    }
}
