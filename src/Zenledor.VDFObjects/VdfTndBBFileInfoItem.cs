using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using TrendTypes = Zenledor.Astd3DataFiles.TrendTypes;
using Zenledor.TagConversionUtilsLib;
using Astd3DataFileLib;

namespace Zenledor.VDFObjects
{
  /// <summary>
  /// Информация по файлу данных ТНД или ББ
  /// </summary>
  public class VdfTndBBFileInfoItem
  {
    /// <summary>
    /// Имя файла
    /// </summary>
    string m_FileName = string.Empty;

    /// <summary>
    /// Тип файла
    /// </summary>
    Astd3DataFileTypes m_FileType = Astd3DataFileTypes.Unknown;

    /// <summary>
    /// Признак того, что файл открыт
    /// </summary>
    bool m_fOpened = false;

    /// <summary>
    /// Объект доступа к файлу
    /// </summary>
    Astd3DataFilesBase m_File;

    /// <summary>
    /// Связи каналов расшифровки виброканалов и точек
    /// </summary>
    SortedDictionary<int, long> m_VchLinks;

    /// <summary>
    /// Связи каналов расшифровки тахоканалов и точек
    /// </summary>
    SortedDictionary<int, int> m_TchLinks;

    /// <summary>
    /// Связи каналов расшифровки каналов режима и точек
    /// </summary>
    SortedDictionary<int, int> m_SauLinks;

    /// <summary>
    /// Интервал изменения времени в миллисекундах для файлов данных ББ. 
    /// Для файлов ТНД значение равно 0.
    /// </summary>
    uint m_Step = 0;

    /// <summary>
    /// Время начала записи в файле
    /// </summary>
    System.DateTime m_FirstTime = DateTime.MaxValue;

    /// <summary>
    /// Время конца записи в файле
    /// </summary>
    System.DateTime m_LastTime = DateTime.MinValue;

    /// <summary>
    /// Параметры, записанные в файле
    /// </summary>
    SortedList<VdfFileParamIdentifier, Int64> m_Parameters = null;

    /// <summary>
    /// Инициализация информации по файлу
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <param name="fileType">Тип файла</param>
    /// <param name="vchLinks">Связи каналов расшифровки виброканалов и точек</param>
    /// <param name="tchLinks">Связи каналов расшифровки тахоканалов и точек</param>
    /// <param name="sauLinks">Связи каналов расшифровки каналов режима и точек</param>
    public void  Initialize(
      string fileName,
      Astd3DataFileTypes fileType,
      SortedDictionary<int, long> vchLinks,
      SortedDictionary<int, int> tchLinks,
      SortedDictionary<int, int> sauLinks)
    {
      m_FileName = fileName;
      m_FileType = fileType;

      m_VchLinks = vchLinks;
      m_TchLinks = tchLinks;
      m_SauLinks = sauLinks;

      // В зависимости от типа файла получим некоторую базовую информацию по нему
      if (fileType == Astd3DataFileTypes.ProtecTND64 ||
          fileType == Astd3DataFileTypes.ProtecTND64b)
      {
        m_File = new Zenledor.Astd3DataFiles.Astd3TndFile3(fileType);

        m_File.Open(fileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FOM_READ_ONLY);

        m_FirstTime = ((ITndFile3)m_File).BeginTime;
        m_LastTime = ((ITndFile3)m_File).EndTime;
        m_Step = 0;

        // The file is closed again after the header is read. m_fOpened stays false, so later reads
        // reopen the file lazily.
        m_File.Close();
      }
      else if (fileType == Astd3DataFileTypes.ProtecTND)
      {
        m_File = new Zenledor.Astd3DataFiles.Astd3TndFile();

        m_File.Open(fileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FOM_READ_ONLY);

        m_FirstTime = ((IASTD3TndFile)m_File).TmData.FirstTime;
        m_LastTime = ((IASTD3TndFile)m_File).TmData.LastTime;
        m_Step = 0;

        m_File.Close();
      }
      else if (fileType == Astd3DataFileTypes.ProtecBB)
      {
        m_File = new Zenledor.Astd3DataFiles.Astd3BBFile();

        m_File.Open(fileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FOM_READ_ONLY);

        // Эти значения могут уточняться по данным параметров
        m_FirstTime = ((IASTD3BBFile)m_File).TmData.FirstTime;
        m_LastTime = ((IASTD3BBFile)m_File).TmData.LastTime;
        // Интервал записи
        uint rc = ((IASTD3BBFile)m_File).RecordsCount;
        // Record spacing is the recorded span divided by the gaps between records. For example, 10
        // records over 9000 ms give 9000 / 9 = 1000 ms. With 0 or 1 record there is no gap, so the
        // step stays 0. The span is truncated to whole milliseconds before the division.
        m_Step = (uint)((rc > 1) ? ((uint)(m_LastTime - m_FirstTime).TotalMilliseconds / (rc - 1)) : 0);

        m_File.Close();
      }
    }
    
    /// <summary>
    /// Финализация информации по файлу
    /// </summary>
    public void _Finalize()
    {
      // Only a file opened through the lazy path is closed here. Initialize already closes its own
      // opening.
      if (m_fOpened)
      {
        m_File.Close();
        m_fOpened = false;
      }
    }

    /// <summary>
    /// Получение данных по тренду
    /// </summary>
    /// <param name="tndIndex">Индекс тренда</param>
    /// <param name="timeTndIndex">Индекс временного тренда</param>
    /// <param name="beginTime">Нижняя граница временного диапазона выборки</param>
    /// <param name="endTime">Верхняя граница временного диапазона выборки</param>
    /// <param name="times">Время</param>
    /// <param name="timesMSec">Миллисекунды</param>
    /// <param name="valuesAsFloat">Значения</param>
    /// <param name="valuesAsInt">Значения</param>
    /// <param name="valuesAsBool">Значения</param>
    /// <param name="states">Состояния</param>
    /// <param name="validities">Достоверности</param>
    public void GetTrendData(
      int tndIndex,
      int timeTndIndex,
      DateTime beginTime,
      DateTime endTime,
      ref DateTime[] times,
      ref int[] timesMSec,
      ref float[] valuesAsFloat,
      ref int[] valuesAsInt,
      ref byte[] valuesAsBool,
      ref sbyte[] states,
      ref sbyte[] validities)
    {
      // Outputs are cleared first so that an unrecognised file type returns nulls rather than
      // stale arrays.
      times = null;
      valuesAsFloat = null;
      valuesAsInt = null;
      valuesAsBool = null;
      states = null;
      validities = null;

      // The file is opened on first data access and stays open until _Finalize is called.
      if (!m_fOpened)
      {
        m_File.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FOM_READ_ONLY);
        m_fOpened = true;
      }
      // В зависимости от типа файла получим данные
      if (m_FileType == Astd3DataFileTypes.ProtecTND64 ||
          m_FileType == Astd3DataFileTypes.ProtecTND64b)
      {
        GetTnd64Data(tndIndex, timeTndIndex, beginTime, endTime, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
      }
      else if (m_FileType == Astd3DataFileTypes.ProtecTND)
      {
        GetTndData(tndIndex, beginTime, endTime, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
      }
      else if (m_FileType == Astd3DataFileTypes.ProtecBB)
      {
        GetBBData(tndIndex, beginTime, endTime, ref times, ref timesMSec, ref valuesAsFloat, ref valuesAsInt, ref valuesAsBool, ref states, ref validities);
      }
    }
    
    /// <summary>
    /// Получение всех данных по тренду
    /// </summary>
    /// <param name="tndIndex">Индекс тренда</param>
    /// <param name="timeTndIndex">Индекс временного тренда</param>
    /// <param name="times">Время</param>
    /// <param name="timesMSec">Миллисекунды</param>
    /// <param name="valuesAsFloat">Значения</param>
    /// <param name="valuesAsInt">Значения</param>
    /// <param name="valuesAsBool">Значения</param>
    /// <param name="states">Состояния</param>
    /// <param name="validities">Достоверности</param>
    public void GetAllTrendData(
      int tndIndex,
      int timeTndIndex,
      ref DateTime[] times,
      ref int[] timesMSec,
      ref float[] valuesAsFloat,
      ref int[] valuesAsInt,
      ref byte[] valuesAsBool,
      ref sbyte[] states,
      ref sbyte[] validities)
    {
      // MinValue and MaxValue bound the span, so every value is returned except one stamped
      // exactly at DateTime.MaxValue.
      GetTrendData(
        tndIndex,
        timeTndIndex,
        DateTime.MinValue,
        DateTime.MaxValue,
        ref times,
        ref timesMSec,
        ref valuesAsFloat,
        ref valuesAsInt,
        ref valuesAsBool,
        ref states,
        ref validities);
    }

    /// <summary>
    /// Получение номера точки и направления по числу тега SCADA 3.0
    /// </summary>
    /// <param name="tag">Тег SCADA 3.0</param>
    /// <param name="pointNumber">Номер точки</param>
    /// <param name="channelDirection">Направление контроля</param>
    /// <returns>Нашлось или нет</returns>
    public bool GetPointNumberAndDirectionFromScada30Tag(UInt32 tag, ref int pointNumber, ref DirectionTypes channelDirection)
    {
      Int64 pk = 0;

      // Integer division drops the last three digits of the tag before the offset is applied. For
      // example, tag 23045 gives 23045 / 1000 = 23, then 23 - 20 + 1 = 4, which is the key looked
      // up in m_VchLinks.
      int vt = (int)(tag / 1000 - 20 + 1);

      // Получим информацию по точке
      bool fFound = m_VchLinks.TryGetValue(vt, out pk);

      // Нашли
      if (fFound)
      {
        // Распакуем ключ в него
        int dir = -1;
        VdfUtils.ParseInt64Key(pk, out pointNumber, out dir);
        channelDirection = (DirectionTypes)dir;
      }

      return fFound;
    }

    /// <summary>
    /// Получение номера точки и направления по числу тега SCADA 3.0
    /// </summary>
    /// <param name="tag">Тег SCADA 3.0</param>
    /// <param name="pointNumber">Номер точки</param>
    /// <returns>Нашлось или нет</returns>
    bool GetTachoPointNumberFromTagScada30(UInt32 tag, ref int pointNumber)
    {
      // Tacho tags are mapped to 1-based link keys. For example, tag 207 gives 207 - 205 + 1 = 3.
      int ti = (int)tag - 205 + 1;
      // Попробуем найти связь
      return m_TchLinks.TryGetValue(ti, out pointNumber);
    }

    /// <summary>
    /// Получение номера точки, на которой контролируется режим по числу тега SCADA 3.0
    /// </summary>
    /// <param name="tag">Тег SCADA 3.0</param>
    /// <param name="pointNumber">Номер точки</param>
    /// <returns>Нашлось или нет</returns>
    bool GetRegimePointNumberFromTagScada30(UInt32 tag, ref int pointNumber)
    {
      // Regime tags are mapped to 1-based link keys. For example, tag 402 gives 402 - 400 + 1 = 3.
      int ti = (int)tag - 400 + 1;
      // Попробуем найти связь
      return m_SauLinks.TryGetValue(ti, out pointNumber);
    }

    /// <summary>
    /// Формирование идентификатора файлового относительного диапазона
    /// </summary>
    /// <param name="remBandTag">Тег остаточного диапазона</param>
    /// <param name="paramProps">Свойства параметра</param>
    /// <param name="rbDesc">Описатель файлового относительного диапазона</param>
    /// <returns>Идентификатор файлового относительного диапазона</returns>
    VdfFileParamIdentifier MakeFileRelBandIdentifier(Int64 remBandTag, ParameterProperties paramProps, IRelBandDescriptor3 rbDesc)
    {
      RelBandProperties rbProps = rbDesc.RBProperties;
      BandProperties bProps = ((IBandDescriptor3)rbDesc).BProperties;

      // Точка, которой принадлежит остаточный диапазон
      int bPoint = 0;
      // Контролируемое направление
      DirectionTypes bDir = DirectionTypes.Unknown;

      if (!VdfUtils.GetPointNumberAndDirectionFromTag(remBandTag, ref bPoint, ref bDir))
      {
        // A null is returned when the band's point or its tacho point cannot be resolved from the
        // tags.
        return null;
      }

      // Точка тахоканала, поставляющего обороты, для этого диапазона
      int tchPoint = 0;

      if (!VdfUtils.GetTachoPointNumberFromTag(rbDesc.TachoParameterTag.TagID, ref tchPoint))
      {
        return null;
      }

      // Сформируем свойства параметра
      VdfParameterProperties pp = new VdfParameterProperties();
      pp.Initialize(
        TagConverter.Invalid_Tag_Value,
        string.Empty,
        paramProps.UnitType,
        paramProps.IsCalculated,
        ((ITrendDescriptor3)rbDesc).SignalType,
        paramProps.ParameterValueType,
        bProps.BandType,
        bProps.LowBandRange,
        bProps.HighBandRange,
        tchPoint,
        rbProps.Multiplier,
        false,
        true);

      return new VdfFileParamIdentifier(bPoint, bDir, pp, VdfWordParamTypes.Vibro);
    }
    
    /// <summary>
    /// Формирование параметров в файле Tnd64
    /// </summary>
    void MakeTnd64Parameters()
    {
      ITndFile3 tf = (ITndFile3)m_File;

      // Индекс тренда - идентификация Astd3 параметра
      SortedDictionary<int, VdfFileParamIdentifier> indexes = new SortedDictionary<int, VdfFileParamIdentifier>();
      // Тег остаточного диапазона - соответствующие ему файловые относительные диапазоны
      SortedDictionary<Int64, List<VdfFileParamIdentifier>> remBands = new SortedDictionary<Int64,List<VdfFileParamIdentifier>>();
      // Идентификатор параметра относительного диапазона - свойства параметра
      SortedDictionary<VdfFileParamIdentifier, VdfParameterProperties> originTags = new SortedDictionary<VdfFileParamIdentifier, VdfParameterProperties>();
      // Тег параметра фазы - свойства параметра, которому принадлежит тег
      SortedDictionary<Int64, VdfParameterProperties> phaseTags = new SortedDictionary<Int64, VdfParameterProperties>();
      // Тег параметра - индекс временного тренда, описывающего параметр
      SortedDictionary<Int64, int> timeTags = new SortedDictionary<Int64, int>();

      // Пройдем по всем трендам
      for (int i = 0; i < tf.TrendCount; i++)
      {
        // Тренд
        ITrendDescriptor3 td = tf.GetTrendDescriptor(i);
        // Свойстыва параметра
        ParameterProperties pp = td.PProperties;
        
        // Произессти ли дополнительные расчеты
        bool calcPhase = false;

        // Тег
        Int64 tag = tf.ParamTags[i].Tag64.TagID;
        // Тег временного тренда
        Int64 timeTag = tf.ParamTags[i].TimeTag.TagID;

        // Тренд
        TrendTypes tt = td.TrendType;
        // Тип данных тренда
        DataTypes dt = td.TrendDataType;

        // Описание канала
        string descr = td.Description;
        // Единицы измерения
        UnitTypes ut = pp.UnitType;
        // Рассчитывается ли параметр
        bool fCalculated = false;
        // Тип сигнала
        SignalTypes st = td.SignalType;
        // Тип значения параметра
        ValueTypes pvt = pp.ParameterValueType;

        // Тип диапазона
        BandTypes bt = BandTypes.Unknown;
        // Нижняя граница
        float lb = 0;
        // Верхняя граница
        float hb = 0;

        // Точка тахоканала (только для остаточного диапазона)
        int tp = 0;
        // Кратность частоте вращения (только для остаточного диапазона)
        float m = 0;

        // Если есть тренд и тип не враш.зазор
        if ((tt != TrendTypes.TrendTypeUndefined) &&
            (dt != DataTypes.IEC104Values))
        {
          // Время
          if (timeTag != TagConverter.Invalid_Tag_Value)
          {
            int iTt = tf.GetIndexByTag(timeTag);
            // The time trend's position is recorded under the parameter tag for the final key
            // packing.
            timeTags[tag] = iTt;
          }

          // Тег фазы
          Int64 phaseTag = TagConverter.Invalid_Tag_Value;

          // Если данные диапазона
          IBandDescriptor3 wig = td as IBandDescriptor3;
          if (wig != null)
          {
            BandProperties bProps = wig.BProperties;

            // Тип диапазона
            bt = bProps.BandType;
            // Нижняя граница
            lb = bProps.LowBandRange;
            // Верхняя граница
            hb = bProps.HighBandRange;
          }

          // Данные относительного диапазона
          IRelBandDescriptor3 relBand = td as IRelBandDescriptor3;
          if (relBand != null)
          {
            // Точка тахоканала
            VdfUtils.GetTachoPointNumberFromTag(relBand.TachoParameterTag.TagID, ref tp);
            // Кратность
            m = relBand.RBProperties.Multiplier;

            // Тег фазы
            if (relBand.PhaseTag != null)
            {
              phaseTag = relBand.PhaseTag.TagID;
            }
            // Any relative band is marked for phase linking even when it has no phase tag of its
            // own.
            calcPhase = true;
          }

          // Данные тренда остаточного диапазона
          IRemaiderBandDescriptor3 remBand = td as IRemaiderBandDescriptor3;
          if (remBand != null)
          {
            // Связи остаточного диапазона с его файловыми остаточными диапазонами
            List<VdfFileParamIdentifier> rfIds = new List<VdfFileParamIdentifier>();
            // The list is registered before it is filled. It may contain null entries when
            // MakeFileRelBandIdentifier cannot resolve a band.
            remBands[tag] = rfIds;

            // Пройдем по всем файловым остаточным диапазонам
            foreach (IRelBandDescriptor3 rbDesc in remBand.ExcludedBands)
            {
              VdfFileParamIdentifier fpi = MakeFileRelBandIdentifier(tag, pp, rbDesc);
              rfIds.Add(fpi);
            }
          }

          bool fPointFound = false;
          VdfWordParamTypes wpt = VdfWordParamTypes.Unknown;
          int pf = 0;
          DirectionTypes df = DirectionTypes.Unknown;
          // Пакет свойств
          VdfParameterProperties paramProp = new VdfParameterProperties();

          TagPrefixes tagPrefix = TagConverter.ExtractTagPrefix(tag);
          if (tagPrefix == TagPrefixes.TagPrefixVibro)
          { 
            // Получим точку и направление
            if (!VdfUtils.GetPointNumberAndDirectionFromTag(tag, ref pf, ref df))
            {
              // A vibro trend whose point cannot be resolved is skipped entirely and does not
              // appear in Parameters.
              continue;
            }
            fPointFound = true;
            wpt = VdfWordParamTypes.Vibro;
          }
          else if (tagPrefix == TagPrefixes.TagPrefixTacho)
          { 
            // Получим точку
            if (!VdfUtils.GetTachoPointNumberFromTag(tag, ref pf))
            {
              continue;
            }
            fPointFound = true;
            wpt = VdfWordParamTypes.Tacho;
          }
          else if (tagPrefix == TagPrefixes.TagPrefixRegime)
          {
            // Получим точку
            if (!VdfUtils.GetRegimePointNumberFromTag(tag, ref pf))
            {
              continue;
            }
            fPointFound = true;
            wpt = VdfWordParamTypes.Regime;
          }
          else if (tagPrefix == TagPrefixes.TagPrefixDevice)
          {
            // Признак того, что тег является тегом частоты тахо
            fPointFound = VdfUtils.IsDeviceFrequencyTag(tag);
          }

          // Проинициализируем свойства параметра
          paramProp.Initialize(
            tag, 
            descr, 
            ut, 
            fCalculated, 
            st, 
            pvt, 
            bt, 
            lb, 
            hb, 
            tp, 
            m,
            false,
            fPointFound);

          // Идентификатор параметра
          VdfFileParamIdentifier pi = new VdfFileParamIdentifier(pf, df, paramProp, wpt);

          // Запомним идентификатор в индексы
          indexes[i] = pi;
          // Если фаза рассчитывается
          if (calcPhase)
          {
            // Запомним в связи
            originTags[pi] = paramProp;
          }
          // Если есть тег фазы
          if (phaseTag != TagConverter.Invalid_Tag_Value)
          {
            // Запомним в связи
            phaseTags[phaseTag] = paramProp;
          }
        }
      }

      // Пройдем по всем параметрам
      foreach (VdfFileParamIdentifier pi in indexes.Values)
      {
        // Свойства параметра
        VdfParameterProperties pp = pi.ParameterProperties;

        // Свойства параметра фазы
        VdfParameterProperties pp1 = null;
        // Phase links are resolved in a second pass because a phase trend can appear before or
        // after the trend that owns it.
        if (phaseTags.TryGetValue(pp.Tag, out pp1))
        {
          pp.InitializePhase(pp1);
        }
        // Если остаточный диапазон
        if (pp.BandType == 4)
        {
          // Файловые остаточные диапазоны
          List<VdfFileParamIdentifier> rf;
          // Получим файловые диапазоны
          if (remBands.TryGetValue(pp.Tag, out rf))
          {
            foreach (VdfFileParamIdentifier bf in rf)
            {
              // The excluded band is looked up by the identifier built in
              // MakeFileRelBandIdentifier. The dictionary indexer throws if no entry exists for
              // it.
              if (bf != null)
              {
                pp.AddExcludedBand(originTags[bf]);
              }
            }
          }
        }
      }

      // Capacity is set once up front so the sorted list does not regrow while it is being filled.
      m_Parameters.Capacity = indexes.Count;


      foreach (KeyValuePair<int, VdfFileParamIdentifier> kvp in indexes)
      {
        int ti = kvp.Key;
        VdfFileParamIdentifier pi = kvp.Value;

        // Индекс временного тренда
        int ti1 = -1;
        // A parameter with no time trend is stored with -1, which makes GetTnd64Data fall back to
        // step-based times.
        if (!timeTags.TryGetValue(pi.ParameterProperties.Tag, out ti1))
        {
          ti1 = -1;
        }

        // Пакуем индексы
        m_Parameters[pi] = VdfUtils.MakeInt64Key(ti, ti1);
      }
    }

    /// <summary>
    /// Формирование параметров в файле Tnd или ББ
    /// </summary>
    /// <param name="fTndFile">Признак того, что это ТНД</param>
    void MakeTndBBParameters(bool fTndFile)
    {
      int mdc = 0;

      if (fTndFile)
      {
        mdc = ((IASTD3TndFile)m_File).TrendMetaData.Length;
      }
      else
      {
        mdc = ((IASTD3BBFile)m_File).BBMetaData.Length;
      }

      // Индекс тренда - идентификация Astd3 параметра
      SortedDictionary<int, VdfFileParamIdentifier> indexes = new SortedDictionary<int, VdfFileParamIdentifier>();
      // Тег остаточного диапазона - соответствующие ему файловые относительные диапазоны
      SortedDictionary<UInt32, List<UInt32>> remBands = new SortedDictionary<UInt32, List<UInt32>>();
      // Номер тахоканала - свойства параметра
      SortedDictionary<UInt32, VdfParameterProperties> originTags = new SortedDictionary<UInt32, VdfParameterProperties>();
      // Тег параметра фазы - свойства параметра, которому принадлежит тег
      SortedDictionary<Int64, VdfParameterProperties> phaseTags = new SortedDictionary<Int64, VdfParameterProperties>();

      // Пройдем по всем трендам
      for (int i = 0; i < mdc; i++)
      {
        // Тренд
        IParamASTD3Data td = null;

        if (fTndFile)
        {
          td = ((IASTD3TndFile)m_File).TrendMetaData[i];
        }
        else
        {
          td = ((IASTD3BBFile)m_File).BBMetaData[i];
        }

        // Свойства параметра
        ParameterProperties pp = td.PProperties;

        // Произессти ли дополнительные расчеты
        bool calcPhase = false;

        // Тег
        UInt32 tag = td.ParamTag.TagID;

        // Описание канала
        string descr = ((Description)pp).Name;
        // Единицы измерения
        UnitTypes ut = pp.UnitType;
        // Рассчитывается ли параметр
        bool fCalculated = false;
        // Тип сигнала
        SignalTypes st = td.SignalType;
        // Тип значения параметра
        ValueTypes pvt = pp.ParameterValueType;

        // Тип диапазона
        BandTypes bt = BandTypes.Unknown;
        // Нижняя граница
        float lb = 0;
        // Верхняя граница
        float hb = 0;

        // Точка тахоканала (только для остаточного диапазона)
        int tp = 0;
        // Кратность частоте вращения (только для остаточного диапазона)
        float mlt = 0;

        // Номер тахоканала
        UInt32 tch = 0;
        // Тег фазы
        UInt32 phsTag = 0;

        // Если данные относительного диапазона
        IBandASTD3Data wig = td as IBandASTD3Data;
        if (wig != null)
        {
          BandProperties bProps = wig.BProperties;

          // Тип диапазона
          bt = bProps.BandType;
          // Нижняя граница
          lb = bProps.LowBandRange;
          // Верхняя граница
          hb = bProps.HighBandRange;

          // Данные относительного диапазона
          IRelBandASTD3Data relBand = td as IRelBandASTD3Data;
          if (relBand != null)
          {
            // Тег тахоканала
            tch = (uint)relBand.TachoChannelNumber;
            // The indexer throws KeyNotFoundException if the tacho channel has no link to a point.
            tp = m_TchLinks[(int)tch];
            // Кратность
            mlt = relBand.RBProperties.Multiplier;
            // Тег фазы
            if (relBand.PhaseTag != null)
            {
              phsTag = relBand.PhaseTag.TagID;
            }

            calcPhase = true;
          }

          // Данные тренда остаточного диапазона
          IRemainBandASTD3Data remBand = td as IRemainBandASTD3Data;
          if (remBand != null)
          {
            // Связи остаточного диапазона с его файловыми остаточными диапазонами
            List<uint> rfIds = new List<uint>();
            remBands[tag] = rfIds;

            // Пройдем по всем файловым остаточным диапазонам
            foreach (IRelativeBandProperties rbDesc in remBand.Bands)
            {
              // Excluded bands are identified only by tacho channel number and are matched through
              // originTags below.
              rfIds.Add((uint)rbDesc.TachoChannelNumber);
            }
          }
        }

        // Произошла ли идентификация точки и направления
        bool fPointFound = false;
        VdfWordParamTypes wpt = VdfWordParamTypes.Unknown;
        // Точка
        int pf = 0;
        // Контролируемое направление
        DirectionTypes df = DirectionTypes.Unknown;
        // Пакет свойств
        VdfParameterProperties paramProp = new VdfParameterProperties();

        // Tag classification uses the SCADA 3.0 numbering. An unclassified tag is kept with point
        // 0 and no point found.
        if (VdfUtils.IsVibroScada30Tag(tag))
        {
          // Получим точку и направление
          if (!GetPointNumberAndDirectionFromScada30Tag(tag, ref pf, ref df))
          {
            continue;
          }
          fPointFound = true;
          wpt = VdfWordParamTypes.Vibro;
        }
        else if (VdfUtils.IsTachoScada30Tag(tag))
        {
          // Получим точку
          if (!GetTachoPointNumberFromTagScada30(tag, ref pf))
          {
            continue;
          }
          fPointFound = true;
          wpt = VdfWordParamTypes.Tacho;
        }
        else if (VdfUtils.IsRegimeScada30Tag(tag))
        {
          // Получим точку
          if (!GetRegimePointNumberFromTagScada30(tag, ref pf))
          {
            continue;
          }
          fPointFound = true;
          wpt = VdfWordParamTypes.Regime;
        }

        // Проинициализируем свойства параметра
        paramProp.Initialize(
          tag,
          descr,
          ut,
          fCalculated,
          st,
          pvt,
          bt,
          lb,
          hb,
          tp,
          mlt,
          false,
          fPointFound);

        // Идентификатор параметра
        VdfFileParamIdentifier pi = new VdfFileParamIdentifier(pf, df, paramProp, wpt);

        // Запомним идентификатор в индексы
        indexes[i] = pi;
        // Если фаза рассчитывается
        if (calcPhase)
        {
          // Запомним в связи
          originTags[tch] = paramProp;
        }

        // Если есть тег фазы
        if (VdfUtils.IsVibroScada30Tag(phsTag))
        {
          // Запомним в связи
          phaseTags[phsTag] = paramProp;
        }
      }

      // Пройдем по всем параметрам
      foreach (VdfFileParamIdentifier pi in indexes.Values)
      {
        // Свойства параметра
        VdfParameterProperties pp = pi.ParameterProperties;

        // Свойства параметра фазы
        VdfParameterProperties pp1 = null;
        if (phaseTags.TryGetValue(pp.Tag, out pp1))
        {
          pp.InitializePhase(pp1);
        }
        // Если остаточный диапазон
        if (pp.BandType == 4)
        {
          // Файловые остаточные диапазоны
          List<UInt32> rf;
          // Получим файловые диапазоны
          if (remBands.TryGetValue(Convert.ToUInt32(pp.Tag), out rf))
          {
            foreach (uint bf in rf)
            {
              pp.AddExcludedBand(originTags[bf]);
            }
          }
        }
      }

      m_Parameters.Capacity = indexes.Count;

      foreach (KeyValuePair<int, VdfFileParamIdentifier> kvp in indexes)
      {
        int ti = kvp.Key;

        VdfFileParamIdentifier pi = kvp.Value;
      
        // Пакуем индексы
        m_Parameters[pi] = VdfUtils.MakeInt64Key(ti, -1);
      }
    }

    /// <summary>
    /// Формирование параметров
    /// </summary>
    void MakeParameters()
    {
      if (!m_fOpened)
      {
        m_File.Open(m_FileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FOM_READ_ONLY);
        m_fOpened = true;
      }

      // Each build starts from an empty list, so Parameters reflects only the current file
      // contents.
      m_Parameters = new SortedList<VdfFileParamIdentifier, long>();

      // В зависимости от типа файла сформируем параметры
      if (m_FileType == Astd3DataFileTypes.ProtecTND64 ||
          m_FileType == Astd3DataFileTypes.ProtecTND64b)
      {
        MakeTnd64Parameters();
      }
      else if (m_FileType == Astd3DataFileTypes.ProtecTND)
      {
        MakeTndBBParameters(true);
      }
      else if (m_FileType == Astd3DataFileTypes.ProtecBB)
      {
        MakeTndBBParameters(false);
      }
    }
    
    /// <summary>
    /// Получить данные из файла Tnd64
    /// </summary>
    /// <param name="tndIndex">Индекс тренда</param>
    /// <param name="timeTndIndex">Индекс временного тренда</param>
    /// <param name="beginTime">Нижняя граница временного диапазона выборки</param>
    /// <param name="endTime">Верхняя граница временного диапазона выборки</param>
    /// <param name="times">Время</param>
    /// <param name="timesMSec">Миллисекунды</param>
    /// <param name="valuesAsFloat">Значения</param>
    /// <param name="valuesAsInt">Значения</param>
    /// <param name="valuesAsBool">Значения</param>
    /// <param name="states">Состояния</param>
    /// <param name="validities">Достоверности</param>
    void GetTnd64Data(
      int tndIndex, 
      int timeTndIndex, 
      DateTime beginTime,
      DateTime endTime,
      ref DateTime[] times,
      ref int[] timesMSec,
      ref float[] valuesAsFloat,
      ref int[] valuesAsInt,
      ref byte[] valuesAsBool,
      ref sbyte[] states,
      ref sbyte[] validities)
    {
      ITndFile3 tf = (ITndFile3)m_File;
      // The descriptor gives the maximum count, which is then narrowed by the actual array
      // lengths.
      ITrendDescriptor3 td = tf.GetTrendDescriptor(tndIndex);
      ITrendData3 tc = tf.GetTrendData(tndIndex);
      int ec = td.MaxValuesCount;
      valuesAsFloat = null;
      valuesAsInt = null;
      valuesAsBool = null;

      switch (td.TrendDataType)
      {
        case DataTypes.FloatValues:
          valuesAsFloat = tc.GetFloatValues();
          // ec is kept as the minimum length across every array read, so later loops never index
          // past any one of them.
          ec = System.Math.Min(ec, valuesAsFloat.Length);
        break;
        case DataTypes.IntValues:
          valuesAsInt = tc.GetInt32Values();
          ec = System.Math.Min(ec, valuesAsInt.Length);
        break;
        case DataTypes.BoolValues:
          {
            int[] vsi = tc.GetInt32Values();

            valuesAsBool = new byte[vsi.Length];
            for (int i = 0; i < vsi.Length; i++)
            {
              // Any nonzero value is normalized to 1, so callers see only 0 or 1.
              valuesAsBool[i] = vsi[i] == 0 ? (byte)0 : (byte)1;
            }
            ec = System.Math.Min(ec, valuesAsBool.Length);
          }
        break;
        case DataTypes.UIntValues:
          {
            UInt32[] vsi = tc.GetUInt32Values();
            valuesAsInt = new int[vsi.Length];
            for (int i = 0; i < vsi.Length; i++)
            {
              // The cast is unchecked, so values above int.MaxValue come out negative.
              valuesAsInt[i] = (int)vsi[i];
            }
            ec = System.Math.Min(ec, valuesAsInt.Length);
          } 
        break;
        case DataTypes.FloatIntValues:
          // When float boundaries are present the values are read as floats. Otherwise the raw
          // 16-bit integers are widened to int.
          if (td.FloatBoundaries != null)
          {
            valuesAsFloat = tc.GetFloatValues();
            ec = System.Math.Min(ec, valuesAsFloat.Length);
          }
          else
          {
            short[] vsi = tc.GetInt16Values();
            valuesAsInt = new int[vsi.Length];
            for (int i = 0; i < vsi.Length; i++)
            {
              valuesAsInt[i] = vsi[i];
            }
            ec = System.Math.Min(ec, valuesAsInt.Length);
          }
          break;
        case DataTypes.FloatUIntValues:
          if (td.FloatBoundaries != null)
          {
            valuesAsFloat = tc.GetFloatValues();
            ec = System.Math.Min(ec, valuesAsFloat.Length);
          }
          else
          {
            UInt16[] vsi = tc.GetUInt16Values();
            valuesAsInt = new int[vsi.Length];
            for (int i = 0; i < vsi.Length; i++)
            {
              valuesAsInt[i] = vsi[i];
            }
            ec = System.Math.Min(ec, valuesAsInt.Length);
          }
          break;
        case DataTypes.Int8Values:
          {
            byte []vs = tc.GetByteValues();

            valuesAsInt = new int[vs.Length];
            for (int i = 0; i < vs.Length; i++)
            {
              valuesAsInt[i] = (int)vs[i];
            }
            ec = System.Math.Min(ec, valuesAsInt.Length);
          }
          break;
        case DataTypes.Int16Values:
          {
            short[] vs = tc.GetInt16Values();

            valuesAsInt = new int[vs.Length];
            for (int i = 0; i < vs.Length; i++)
            {
              valuesAsInt[i] = (int)vs[i];
            }
            ec = System.Math.Min(ec, valuesAsInt.Length);
          }
          break;

      }

      // Per-value states come from the file when present, and the count is narrowed again to their
      // length.
      if (tc.HaveStates)
      {
        states = tc.GetStates();
        ec = System.Math.Min(ec, states.Length);
      }
      else
      {
        // When the file has no states, every value gets the None state so that states always has
        // one entry per value.
        states = new sbyte[ec];
        for (int i = 0; i < ec; i++)
        {
          states[i] = Convert.ToSByte(EventStatusTypes.None);
        }
      }
      if (tc.HaveValidities)
      {
        validities = tc.GetValidities();
        ec = System.Math.Min(ec, validities.Length);
      }
      else
      {
        // When the file has no validities, every value is marked Good.
        validities = new sbyte[ec];
        for (int i = 0; i < ec; i++)
        {
          validities[i] = Convert.ToSByte(ValidityDataTypes.Good);
        }
      }

      // Сформируем шкалу времени
      int b = int.MaxValue;
      int e = int.MinValue;
      // A negative time trend index means there is no time trend, and the times are computed from
      // TimeStep instead.
      if (timeTndIndex >= 0)
      {
        ITrendData3 fm = tf.GetTrendData(timeTndIndex);
        long[] vlt = fm.GetDateTimeValues();
        ec = System.Math.Min(ec, vlt.Length);
        times = new DateTime[ec];
        timesMSec = new int[ec];
        for (int i = 0; i < ec; i++)
        {
          // The stored values are FILETIME ticks and are converted to local time. The milliseconds
          // are split off into timesMSec because the times array keeps the value without them.
          DateTime dt = DateTime.FromFileTime(vlt[i]);
          times[i] = VdfUtils.RemoveMilliSeconds(dt);
          timesMSec[i] = dt.Millisecond;
          // The time filter is half-open: beginTime is included and endTime is excluded.
          if (dt >= beginTime && dt < endTime)
          {
            b = System.Math.Min(b, i);
            e = System.Math.Max(e, i);
          }
        }
      }
      else
      {
        IParamTag3 pt = tf.ParamTags[tndIndex];
        times = new DateTime[ec];
        timesMSec = new int[ec];
        for (int i = 0; i < ec; i++)
        {
          // When there is no time trend, sample times are derived from the parameter's begin time
          // plus i steps of TimeStep ticks.
          DateTime dt = pt.BeginTime.AddTicks(i * td.TimeStep);
          times[i] = VdfUtils.RemoveMilliSeconds(dt);
          timesMSec[i] = dt.Millisecond;
          if (dt >= beginTime && dt < endTime)
          {
            b = System.Math.Min(b, i);
            e = System.Math.Max(e, i);
          }
        }
      }
      // The result window runs from the first to the last index whose time fell inside the
      // requested span, and is capped by the shortest source array. For example, b = 3 and e = 7
      // give 5 values.
      ec = (e < b) ? 0 : System.Math.Max(System.Math.Min(ec, e - b + 1), 0);

      // Обрежем данные
      if (b > 0)
      {
        // The shift copies in place from index i + b down to i. Every source index is at or above
        // its destination, so no value is overwritten before it is read.
        for (int i = 0; i < ec; i++)
        {
          times[i] = times[i + b];
          timesMSec[i] = timesMSec[i + b];
          if (valuesAsFloat != null)
          {
            valuesAsFloat[i] = valuesAsFloat[i + b];
          }
          if (valuesAsInt != null)
          {
            valuesAsInt[i] = valuesAsInt[i + b];
          }
          if (valuesAsBool != null)
          {
            valuesAsBool[i] = valuesAsBool[i + b];
          }
          states[i] = states[i + b];
          validities[i] = validities[i + b];
        }
      }

      // Обрежем под количество значений
      if (times.Length != ec)
      {
        // Arrays are trimmed only when their length differs, so in-range data from the start of
        // the file is not copied again.
        Array.Resize(ref times, ec);
      }
      if (timesMSec.Length != ec)
      {
        Array.Resize(ref timesMSec, ec);
      }
      if (valuesAsFloat != null && valuesAsFloat.Length != ec)
      {
        Array.Resize(ref valuesAsFloat, ec);
      }
      if (valuesAsInt != null && valuesAsInt.Length != ec)
      {
        Array.Resize(ref valuesAsInt, ec);
      }
      if (valuesAsBool != null && valuesAsBool.Length != ec)
      {
        Array.Resize(ref valuesAsBool, ec);
      }
      if (states.Length != ec)
      {
        Array.Resize(ref states, ec);
      }
      if (validities.Length != ec)
      {
        Array.Resize(ref validities, ec);
      }
    }
    
    /// <summary>
    /// Получить данные из файла Tnd
    /// </summary>
    /// <param name="tndIndex">Индекс тренда</param>
    /// <param name="beginTime">Нижняя граница временного диапазона выборки</param>
    /// <param name="endTime">Верхняя граница временного диапазона выборки</param>
    /// <param name="times">Время</param>
    /// <param name="timesMSec">Миллисекунды</param>
    /// <param name="valuesAsFloat">Значения</param>
    /// <param name="valuesAsInt">Значения</param>
    /// <param name="valuesAsBool">Значения</param>
    /// <param name="states">Состояния</param>
    /// <param name="validities">Достоверности</param>
    void GetTndData(
      int tndIndex, 
      DateTime beginTime,
      DateTime endTime,
      ref DateTime[] times,
      ref int[] timesMSec,
      ref float[] valuesAsFloat,
      ref int[] valuesAsInt,
      ref byte[] valuesAsBool,
      ref sbyte[] states,
      ref sbyte[] validities)
    {
      IASTD3TndFile tf = (IASTD3TndFile)m_File;
      // TND trends are read by their own value count. Records are not shared across trends as in
      // buffer files.
      ITndValues ad = tf.TrendData[tndIndex];
      UInt32 ec = ad.ValuesCount;

      UInt32 vc = 0;
      times = new DateTime[ec];
      timesMSec = new int[ec];
      valuesAsFloat = new float[ec];
      valuesAsInt = null;
      valuesAsBool = null;
      states = new sbyte[ec];
      validities = new sbyte[ec];

      // Пройдем по всем значениям
      for (UInt32 i = 0; i < ec; i++)
      {
        DateTime dt = ad.GetValueTime(i);

        // Values outside the requested span are skipped. vc counts only the values kept.
        if (dt < beginTime || dt >= endTime)
        {
          continue;
        }

        // Достоверность
        ValidityDataTypes vty;
        vty = ad.GetValueValidity(i);

        // Состояние
        EventStatusTypes est = EventStatusTypes.None;
        // Значение
        float vl;
        vl = ad.GetFloatValue(i);

        // Значения
        times[vc] = VdfUtils.RemoveMilliSeconds(dt);
        timesMSec[vc] = dt.Millisecond;
        valuesAsFloat[vc] = vl;
        states[vc] = (sbyte)est;
        validities[vc] = (sbyte)vty;
        vc++;
      }

      // Обрежем под количество значений
      if (vc < ec)
      {
        Array.Resize(ref times, (int)vc);
        Array.Resize(ref timesMSec, (int)vc);
        Array.Resize(ref valuesAsFloat, (int)vc);
        Array.Resize(ref states, (int)vc);
        Array.Resize(ref validities, (int)vc);
      }
    }

    /// <summary>
    /// Получить данные из файла ББ
    /// </summary>
    /// <param name="tndIndex">Индекс тренда</param>
    /// <param name="beginTime">Нижняя граница временного диапазона выборки</param>
    /// <param name="endTime">Верхняя граница временного диапазона выборки</param>
    /// <param name="times">Время</param>
    /// <param name="timesMSec">Миллисекунды</param>
    /// <param name="valuesAsFloat">Значения</param>
    /// <param name="valuesAsInt">Значения</param>
    /// <param name="valuesAsBool">Значения</param>
    /// <param name="states">Состояния</param>
    /// <param name="validities">Достоверности</param>
    void GetBBData(
      int tndIndex, 
      DateTime beginTime,
      DateTime endTime,
      ref DateTime[] times,
      ref int[] timesMSec,
      ref float[] valuesAsFloat,
      ref int[] valuesAsInt,
      ref byte[] valuesAsBool,
      ref sbyte[] states,
      ref sbyte[] validities)
    {
      IASTD3BBFile tf = (IASTD3BBFile)m_File;

      // Массив описаний параметров
      IParamASTD3Data[] pr = tf.BBMetaData;
      // Количество записей
      UInt32 rc = tf.RecordsCount;

      UInt32 vc = 0;

      // Будем заполнять результирующее значение по формуле y=kx + b
      // где x - считанное целое
      // k = (f2-f1)/(i2-i1), b = (f1*i2 - f2*i1)/(i2-i1)
      // f1 = floatBoundaries.MinFloat, f2 = floatBoundaries.MaxFloat
      // i1 = floatBoundaries.MinInt, i2 = floatBoundaries.MaxInt
      float f1 = pr[tndIndex].FAges.MinFloat;
      float f2 = pr[tndIndex].FAges.MaxFloat;
      float i1 = pr[tndIndex].IAges.MinInt;
      float i2 = pr[tndIndex].IAges.MaxInt;
      // This maps the raw integer range linearly onto the float range. For example, with i1 = 0,
      // i2 = 1000, f1 = 0 and f2 = 10, k = 0.01 and b = 0, so a raw value of 500 becomes 5.
      float k = (f2 - f1) / (i2 - i1);
      float b = (f1 * i2 - f2 * i1) / (i2 - i1);

      times = new DateTime[rc];
      timesMSec = new int[rc];
      valuesAsFloat = new float[rc];
      valuesAsInt = null;
      valuesAsBool = null;
      states = new sbyte[rc];
      validities = new sbyte[rc];

      // Пройдем по всем записям
      for (UInt32 i = 0; i < rc; i++)
      {
        IDataRecord dr = null;
        tf.GetRecord(i, out dr);

        DateTime dt = dr.RecordTime;

        // Records are read one by one and filtered by their own time, not by Step.
        if (dt < beginTime || dt >= endTime)
        {
          continue;
        }

        // Достоверность
        ValidityDataTypes vty;
        // The trend index doubles as the value position inside each record.
        vty = dr.GetValueValidity((UInt32)tndIndex);

        // Состояние
        EventStatusTypes est = EventStatusTypes.None;

        // Значение
        float vl;
        // The raw record value is converted to float before scaling.
        vl = k * Convert.ToSingle(dr.GetValue((UInt32)tndIndex)) + b;

        // Значения
        times[vc] = VdfUtils.RemoveMilliSeconds(dt);
        timesMSec[vc] = dt.Millisecond;
        valuesAsFloat[vc] = vl;
        states[vc] = (sbyte)est;
        validities[vc] = (sbyte)vty;
        vc++;
      }

      // Обрежем под количество значений
      if (vc < rc)
      {
        Array.Resize(ref times, (int)vc);
        Array.Resize(ref timesMSec, (int)vc);
        Array.Resize(ref valuesAsFloat, (int)vc);
        Array.Resize(ref states, (int)vc);
        Array.Resize(ref validities, (int)vc);
      }
    }

    #region Свойства

      /// <summary>
      /// Имя файла
      /// </summary>
      public string FileName
      {
        get
        {
          return m_FileName;
        }
      }

      /// <summary>
      /// Тип файла
      /// </summary>
      public Astd3DataFileTypes FileType
      {
        get
        {
          return m_FileType;
        }
      }

      /// <summary>
      /// Время начала записи в файле
      /// </summary>
      public System.DateTime FirstTime
      {
        get
        {
          return m_FirstTime;
        }
      }

      /// <summary>
      /// Время конца записи в файле
      /// </summary>
      public System.DateTime LastTime
      {
        get
        {
          return m_LastTime;
        }
      }

      /// <summary>
      /// Интервал изменения времени в миллисекундах для файлов данных ББ. 
      /// Для файлов ТНД значение равно 0.
      /// </summary>
      public uint Step
      {
        get
        {
          return m_Step;
        }
      }

      /// <summary>
      /// Параметры, записанные в файле
      /// </summary>
      public SortedList<VdfFileParamIdentifier, Int64> Parameters
      {
        get
        {
          // Parameters are built on first access, which opens the file and leaves it open.
          if (m_Parameters == null)
          {
            MakeParameters();
          }
          return m_Parameters;
        }
      }
#endregion Свойства
  }
}
