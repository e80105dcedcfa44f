/*
 * Reads one band record of an inspection file: a leading point record, a set of band fields whose
 * presence depends on the format version, optional relative-band and phase parts chosen by a flags
 * word, and a trailing unit-name string. Scan walks the file stream to work out the record's total
 * byte size. Fill then reads exactly that many bytes into m_RawData and records the byte offset of
 * each field. The private accessors decode fields from that buffer at those offsets, and the
 * IBandRaw and IPhaseRaw members forward to them, so Fill must run before any getter or ToString.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    /// <summary>
    /// Класс-строка конструкции
    /// </summary>
    sealed class BandRaw : BaseRaw, IBandRaw, IPhaseRaw
    {
        /// <summary>
        /// Where the leading point record lies: an absolute file position after Scan, an offset
        /// within m_RawData after Fill.
        /// </summary>
        BINARY_DATA m_PointPlace;
        PointRaw m_PointRaw;
        /// <summary>
        /// Same for the relative-bands part, which is set only when flag bit 0 is present.
        /// </summary>
        BINARY_DATA m_RelativeBandsPlace;
        RelativeBandsRaw m_RelativeBandsRaw;

        // Сканирование файла
        private int idx_BandID = -1;
        /// <summary>
        /// Each idx_ field is a byte offset into m_RawData set by Fill; -1 marks a field absent for
        /// this version or flag set, and the accessors for optional fields return a default in that
        /// case.
        /// </summary>
        private int idx_MeasureUnitType = -1;
        private int idx_Type = -1;
        private int idx_TachoPointNumber = -1;
        private int idx_CentralFreq = -1;
        private int idx_Code = -1;
        private int idx_LowRange = -1;
        private int idx_HighRange = -1;
        private int idx_Value = -1;
        private int idx_Flags = -1;
        private int idx_CalcValueType = -1;
        private int idx_RelativeBandsRaw = -1;
        private int idx_PhaseValue = -1;
        private int idx_PhaseUnit = -1;
        private int idx_PhaseUnitString = -1;
        private int idx_MeasureUnitName = -1;
        // ------------

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Version">Версия</param>
        /// <param name="CodePage">Кодовая страница</param>
        /// <param name="TimeBias">Biais с UTC</param>
        internal BandRaw(int Version, int CodePage, long TimeBias)
            : base(Version, CodePage, TimeBias)
        {
            // The point record is created up front because every band starts with one; the
            // relative-bands object is created only when a flags word asks for it.
            m_PointRaw = new PointRaw(Version, CodePage, TimeBias);
        }

        /// <summary>
        /// Сканирование файла
        /// </summary>
        /// <param name="ASTD2InspectionRaw">Интерфейс - модуль, содержащий сырые данные</param>
        /// <param name="spot">Положение и размер</param>
        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
            // Scan reads the stream directly, so the file position must be at the record start
            // before the point record is scanned.
            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

            BINARY_DATA subSpot;
            subSpot = new BINARY_DATA();
            subSpot.Position = spot.Position;
            subSpot.Size = 0;
            // The point record is scanned first at the same start position; its size seeds
            // spot.Size, and every later field is counted after it.
            m_PointRaw.Scan(ASTD2InspectionRaw, ref subSpot);

            m_PointPlace.Position = subSpot.Position;
            m_PointPlace.Size = subSpot.Size;
            spot.Size = m_PointPlace.Size;

            // Field sizes here must match the offsets Fill computes; for example, version 5 with a
            // 20-byte point record gives 20+2+4+6+14 = 46 bytes before the flags word.
            if (m_Version >= 4)
            {
                spot.Size += (2); // ID;
            }
            // Four bytes cover the two 2-byte fields that Fill reads as unit type and band type.
            spot.Size += (4); // Measure unit Type

            if (m_Version >= 2)
            {
                spot.Size += (6); // Tachometric point Type; Central Frequency
            }

            // Two bytes of code plus three 4-byte floats: lower range, upper range and result.
            spot.Size += (14); // Code; Range OT; Range DO; Value

            // читаем далее для определения флагов
            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;

            // читаем версию 4
            UInt16 Flags = 0;
            if (m_Version >= 4)
            {
                // The flags word sits right after the fixed fields, so it is read from the file
                // before its own two bytes are counted; below version 4 Flags stays 0 and no
                // optional part is counted.
                Flags = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16();
                spot.Size += (2); // Flags
            }
            if (m_Version >= 5)
            {
                // The calculated-value type follows the flags, so any optional part starts after
                // it.
                spot.Size += (4); // CalcValueType
            }

            if (m_Version >= 4)
            {
                // Bit 0: a relative-bands sub-record follows; it is scanned at the current end of
                // the record and its size is added.
                if ((Flags & (0x0001)) == 0x0001)
                {
                    subSpot.Position = spot.Position + spot.Size;
                    subSpot.Size = 0;

                    // объект может быть уж создан
                    if (m_RelativeBandsRaw == null)
                    {
                        m_RelativeBandsRaw = new RelativeBandsRaw(m_Version, m_CodePage, m_TimeBias);
                    }

                    m_RelativeBandsRaw.Scan(ASTD2InspectionRaw, ref subSpot);

                    m_RelativeBandsPlace.Position = subSpot.Position;
                    m_RelativeBandsPlace.Size = subSpot.Size;

                    spot.Size = spot.Size + m_RelativeBandsPlace.Size;
                }
                // Bit 1: phase data, a 2-byte unit and a 4-byte value, followed by a
                // length-prefixed unit string whose size is read from the file at that point.
                if ((Flags & (0x0002)) == 0x0002)
                {
                    spot.Size += (2); // Phase Unit
                    spot.Size += (4); // Phase Value
                    ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
                    spot.Size += ASTD2InspectionRaw.ReadStringLength();
                }
            }
            // The unit-name string always ends the record; its size is taken by positioning the
            // stream on it.
            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
            spot.Size += ASTD2InspectionRaw.ReadStringLength();
        }

        /// <summary>
        /// Заполнение объекта внутренней переменной для дальнейшего доступа
        /// </summary>
        /// <param name="ASTD2InspectionRaw">Интерфейс - модуль, содержащий сырые данные</param>
        /// <param name="spot">Положение и размер</param>
        internal override void Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
            // The raw-data module is kept because later getters need its code page.
            m_ASTD2InspectionRaw = ASTD2InspectionRaw;
            m_RawSpot.Position = spot.Position;
            m_RawSpot.Size = spot.Size;

            try
            {
                m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
                // The whole record, as sized by Scan, is copied into m_RawData; all later decoding
                // reads from this buffer instead of the stream.
                m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData, m_RawSpot.Size);
            }
            catch (Exception ex)
            {
                // Errors already of the inspection-file exception type pass through unchanged; any
                // other error is wrapped so callers see one exception type.
                if (ex is Astd2InspectionFileException)
                {
                    throw;
                }
                else
                {
                    throw new Astd2InspectionFileException("ErrorReadingBandRawDataFromFile", ex);
                }
            }

            BINARY_DATA subSpot;
            subSpot = new BINARY_DATA();

            subSpot.Position = 0;
            // The point record is decoded from the start of the buffer, and its reported size is
            // where the band fields begin.
            m_PointRaw.Assume(ref m_RawData, ref subSpot);

            m_PointPlace.Position = subSpot.Position;
            m_PointPlace.Size = subSpot.Size;

            // icur is the offset of the current field and isize the size of the previous one, so
            // each step sets idx = icur + isize and then stores its own size. With a 20-byte point
            // record in version 5: BandID 20, unit type 22, type 24, tacho point 26, central
            // frequency 28, code 32, lower 34, upper 38, result 42, flags 46, calculated type 48.
            int icur = 0;
            int isize = (int)m_PointPlace.Size;

            if (m_Version >= 4)
            {
                idx_BandID = icur = icur + isize;
                isize = 2; // ID
            }
            else
            {
                // Below version 4 isize still holds the point size, so the unit type starts right
                // after the point record.
                idx_BandID = -1;
            }

            // Тип единицы измерений
            idx_MeasureUnitType = icur = icur + isize;
            isize = 2;

            // Тип строки
            idx_Type = icur = icur + isize;
            isize = 2;

            // Without this block the tacho point and central frequency keep offset -1, and their
            // getters return 0.
            if (ASTD2InspectionRaw.Version >= 2)
            {
                // Номер тахоточки
                idx_TachoPointNumber = icur = icur + isize;
                isize = 2;

                // Центральная частота
                idx_CentralFreq = icur = icur + isize;
                isize = 4;
            }
            else
            {
                idx_TachoPointNumber = -1;
                idx_CentralFreq = -1;
            }

            // Код
            idx_Code = icur = icur + isize;
            isize = 2;

            // Нижняя граница отклонения
            idx_LowRange = icur = icur + isize;
            isize = 4;

            // Верхняя граница отклонения
            idx_HighRange = icur = icur + isize;
            isize = 4;

            // Результат
            idx_Value = icur = icur + isize;
            isize = 4;

            // В 3и4 версии проставляется флаг если
            // следующими слеюад есть или ссылки на
            // другие полосы и/или данные для графика фазы
            if (m_Version >= 4)
            {
                idx_Flags = icur = icur + isize;
                isize = 2;
            }

            if (ASTD2InspectionRaw.Version >= 5)
            {
                // Тип вычисленного значения
                idx_CalcValueType = icur = icur + isize;
                isize = 4;
            }
            else
            {
                idx_CalcValueType = -1;
            }

            if (m_Version >= 4)
            {
                idx_RelativeBandsRaw = -1;
                // The flags are read back from the buffer at idx_Flags, the same word Scan read
                // from the file.
                UInt16 Flags = BitConverter.ToUInt16(m_RawData, idx_Flags);
                if ((Flags & (0x0001)) == 0x0001)
                {
                    // ссылки на относительные полосы
                    idx_RelativeBandsRaw = icur = icur + isize;
                    // Relative bands are assumed from the buffer at this offset; their reported
                    // size becomes isize, so the next part starts right after them.
                    subSpot.Position = idx_RelativeBandsRaw;
                    subSpot.Size = 0;

                    // объект может быть уж создан
                    if (m_RelativeBandsRaw == null)
                    {
                        m_RelativeBandsRaw = new RelativeBandsRaw(m_Version, m_CodePage, m_TimeBias);
                    }
                    m_RelativeBandsRaw.Assume(ref m_RawData, ref subSpot);

                    isize = (int)subSpot.Size;

                    m_RelativeBandsPlace.Position = subSpot.Position;
                    m_RelativeBandsPlace.Size = subSpot.Size;
                }
                if ((Flags & (0x0002)) == 0x0002)
                {
                    // данные для фазового графика
                    idx_PhaseUnit = icur = icur + isize;
                    isize = 2;

                    idx_PhaseValue = icur = icur + isize;
                    isize = 4;

                    idx_PhaseUnitString = icur = icur + isize;
                    // The string length is read from the file, not the buffer: spot.Position plus
                    // the buffer offset gives the same byte in the stream.
                    ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + idx_PhaseUnitString;

                    // Whichever optional parts were present, isize ends as the size of the last
                    // one, so the unit-name offset computed next follows it.
                    isize = ASTD2InspectionRaw.ReadStringLength();
                }
            }
            // Тип единицы измерений
            idx_MeasureUnitName = icur = icur + isize;
        }


        /// <summary>
        /// Вернуть текстовое представление
        /// </summary>
        /// <returns>Текстовое представление</returns>
        override public string ToString()
        {
            // Every band field is read through the private accessors, so fields absent for this
            // version print as their defaults (0, or Float for the calculated type).
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format("ИДЕНТИФИКАТОР ИЗМЕРЕНИЯ:\r\n{0}\r\n", _PointRaw().ToString()));
            sb.Append(String.Format("ПОЛОСА:\r\n"));
            sb.Append(String.Format("BandID: \t\t\t{0}\r\n", _BandID().ToString()));
            sb.Append(String.Format("Type: \t\t\t{0}\r\n", _Type().ToString()));
            sb.Append(String.Format("TachoPointNumber: \t{0}\r\n", _TachoPointNumber().ToString()));
            sb.Append(String.Format("CentralFreq: \t\t{0}\r\n", _CentralFreq().ToString()));
            sb.Append(String.Format("Code: \t\t\t{0}\r\n", _Code().ToString()));
            sb.Append(String.Format("LowRange: \t\t{0}\r\n", _LowRange().ToString()));
            sb.Append(String.Format("HighRange: \t\t{0}\r\n", _HighRange().ToString()));
            sb.Append(String.Format("Value: \t\t\t{0}\r\n", _Value().ToString()));
            sb.Append(String.Format("Flags: \t\t\t{0}\r\n", _Flags().ToString()));
            sb.Append(String.Format("CalcValueType: \t\t{0}\r\n", _CalcValueType().ToString()));
            sb.Append(String.Format("MeasureUnitType: \t\t{0}\r\n", _MeasureUnitType().ToString()));
            sb.Append(String.Format("MeasureUnitName: \t\t{0}\r\n", _MeasureUnitName()));

            // Each flag bit prints its own optional part, so both are shown when both bits are set.
            if ((_Flags() & (0x0001)) == 0x0001)
            {
                sb.Append(String.Format("\r\nССЫЛКИ НА ОТНОСИТЕЛЬНЫЕ ПОЛОСЫ: \r\n{0}\r\n", _RelativeBandsRaw().ToString()));
            }
            if ((_Flags() & (0x0002)) == 0x0002)
            {
                StringBuilder sb_phase = new StringBuilder();
                // _PhaseRaw returns this object, so these values come from the phase offsets set
                // in Fill.
                sb_phase.Append(String.Format("Value: \t\t\t{0}\r\n", _PhaseRaw().Value.ToString()));
                sb_phase.Append(String.Format("MeasureUnitType: \t\t{0}\r\n", _PhaseRaw().MeasureUnitType.ToString()));
                sb_phase.Append(String.Format("MeasureUnitName: \t\t{0}\r\n", _PhaseRaw().MeasureUnitName));
                sb.Append(String.Format("\r\nФАЗА: \r\n{0}\r\n", sb_phase));
            }

            return sb.ToString();
        }
        // Методы для компилируемости  IBandRaw

        /// <summary>
        /// Взять ссылку на объект сырых данных точки
        /// </summary>
        private IPointRaw _PointRaw()
        {
            return (IPointRaw)m_PointRaw;
        }

        /// <summary>
        /// Взять идентификатор полосы 
        /// </summary>
        private UInt16 _BandID()
        {
            // -1 means the record predates version 4 and carries no band ID, so 0 is returned.
            if (idx_BandID != -1)
            {
                return BitConverter.ToUInt16(m_RawData, idx_BandID);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Взять идентификатор типа единиц измерений
        /// </summary>
        private UnitTypes _MeasureUnitType()
        {
            // No -1 check is needed: Fill sets this offset in every version.
            return (UnitTypes)BitConverter.ToUInt16(m_RawData, idx_MeasureUnitType);
        }

        /// <summary>
        /// Взять идентификатор типа полосы
        /// </summary>
        private UInt16 _Type()
        {
            return BitConverter.ToUInt16(m_RawData, idx_Type);
        }

        // Таходатчик
        private UInt16 _TachoPointNumber()
        {
            if (idx_TachoPointNumber != -1)
            {
                return BitConverter.ToUInt16(m_RawData, idx_TachoPointNumber);
            }
            else
            {
                return 0;
            }
        }

        // Центральная частота
        private float _CentralFreq()
        {
            if (idx_CentralFreq != -1)
            {
                return BitConverter.ToSingle(m_RawData, idx_CentralFreq);
            }
            else
            {
                return (float)0;
            }
        }

        // Код полосы
        private UInt16 _Code()
        {
            return BitConverter.ToUInt16(m_RawData, idx_Code);
        }

        // Нижняя граница отклонения
        private float _LowRange()
        {
            return BitConverter.ToSingle(m_RawData, idx_LowRange);
        }

        // Верхняя граница отклонения
        private float _HighRange()
        {
            return BitConverter.ToSingle(m_RawData, idx_HighRange);
        }
        
        // Результат
        private float _Value()
        {
            return BitConverter.ToSingle(m_RawData, idx_Value);
        }

        /// <summary>
        /// Флаги 
        /// </summary>
        private UInt16 _Flags()
        {
            // Below version 4 there is no flags word; 0 here means neither optional part is
            // reported.
            if (idx_Flags != -1)
            {
                return BitConverter.ToUInt16(m_RawData, idx_Flags);
            }
            else
            {
                return 0;
            }
        }

        // Тип вычисленного значения
        private ValueTypes _CalcValueType()
        {
            // The calculated-value type exists only from version 5; older records report Float.
            if (idx_CalcValueType != -1)
            {
                return (ValueTypes)BitConverter.ToInt32(m_RawData, idx_CalcValueType);
            }
            else
            {
                return ValueTypes.Float;
            }
        }

        /// <summary>
        /// Взять ссылку на объект относительных полос
        /// </summary>
        private IRelativeBandsRaw _RelativeBandsRaw()
        {
            // Null unless Fill found flag bit 0 and set the relative-bands offset.
            if (idx_RelativeBandsRaw == -1)
            {
                return null;
            }

            UInt16 Flags = BitConverter.ToUInt16(m_RawData, idx_Flags);
            // Only bit 0 is checked, so other flag bits do not hide the relative bands.
            if ((Flags & (0x0001)) != 0x0001)
            {
               return null;
            }

            // да, образец не создан, создаем
            RelativeBandsRaw r = new RelativeBandsRaw(m_Version, m_CodePage, m_TimeBias);
            BINARY_DATA spot = new BINARY_DATA(idx_RelativeBandsRaw, 100);
            r.Fill(m_ASTD2InspectionRaw, ref spot);

            return m_RelativeBandsRaw;
        }

        /// <summary>
        /// Взять ссылку на объект данных графика фазы
        /// </summary>
        private IPhaseRaw _PhaseRaw()
        {
            // Null unless Fill found flag bit 1 and set the phase offsets; otherwise this object
            // itself serves as the phase view through its IPhaseRaw members.
            if (idx_PhaseValue == -1)
            {
                return null;
            }

            UInt16 Flags = BitConverter.ToUInt16(m_RawData, idx_Flags);
            // As with relative bands, only bit 1 is checked to expose the phase data.
            if ((Flags & (0x0002)) != 0x0002)
            {
                return null;
            }

            return (IPhaseRaw)this;
        }

        /// <summary>
        /// Взять текстовый идентификатор типа единиц измерений
        /// </summary>
        private string _MeasureUnitName()
        {
            Encoding encoding = Encoding.GetEncoding(m_ASTD2InspectionRaw.CodePage);
            // The string is length-prefixed: the byte at the offset gives the count, and that many
            // following bytes are decoded with the file's code page; a prefix of 5 decodes the
            // bytes at offset+1 to offset+5.
            return encoding.GetString(m_RawData, idx_MeasureUnitName + 1, m_RawData[idx_MeasureUnitName]);
        }

        // Методы для компилируемости  IBandRaw
        IPointRaw IBandRaw.PointRaw
        {
            // These explicit members only forward to the private accessors, which ToString also
            // uses.
            get { return _PointRaw(); }
        }

        UInt16 IBandRaw.BandID
        {
            get { return _BandID(); }
        }

        UnitTypes IBandRaw.MeasureUnitType
        {
            get { return _MeasureUnitType(); }
        }

        UInt16 IBandRaw.Type
        {
            get { return _Type(); }
        }

        UInt16 IBandRaw.TachoPointNumber
        {
            get { return _TachoPointNumber(); }
        }

        float IBandRaw.CentralFreq
        {
            get { return _CentralFreq(); }
        }

        UInt16 IBandRaw.Code
        {
            get { return _Code(); }
        }

        float IBandRaw.LowRange
        {
            get { return _LowRange(); }
        }

        float IBandRaw.HighRange
        {
            get { return _HighRange(); }
        }

        float IBandRaw.Value
        {
            get { return _Value(); }
        }

        UInt16 IBandRaw.Flags
        {
            get { return _Flags(); }
        }

        ValueTypes IBandRaw.CalcValueType
        {
            get { return _CalcValueType(); }
        }

        IRelativeBandsRaw IBandRaw.RelativeBandsRaw
        {
            get { return _RelativeBandsRaw(); }
        }

        IPhaseRaw IBandRaw.PhaseRaw
        {
            get { return _PhaseRaw(); }
        }

        string IBandRaw.MeasureUnitName
        {
            get { return _MeasureUnitName(); }
        }

        // Методы для компилируемости IPhaseRaw
        UnitTypes IPhaseRaw.MeasureUnitType
        {
            // The phase members have no -1 check of their own; IBandRaw.PhaseRaw returns this
            // object only when their offsets were set.
            get { return (UnitTypes)BitConverter.ToUInt16(m_RawData, idx_PhaseUnit); }
        }

        float IPhaseRaw.Value
        {
            get { return BitConverter.ToSingle(m_RawData, idx_PhaseValue); }
        }

        string IPhaseRaw.MeasureUnitName
        {
            get
            {
                Encoding encoding = Encoding.GetEncoding(m_ASTD2InspectionRaw.CodePage);
                // Same length-prefixed layout as the band's unit name, read at the phase unit
                // string offset.
                return encoding.GetString(m_RawData, idx_PhaseUnitString + 1, m_RawData[idx_PhaseUnitString]);
            }
        }
    }
}
