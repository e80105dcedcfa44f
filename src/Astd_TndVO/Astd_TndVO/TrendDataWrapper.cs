using System;
using System.Runtime.InteropServices;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
  /// <summary>Обертка для данных для тренда.</summary>
  internal partial class TrendDataWrapper : IDisposable
  {
    private TrendAcquireRange m_AcquireRange;

    // Количество значений в каждом из массивов.
    private Int32 m_ValuesCount;

    // Тип значений, хранимых в массивах - они должны совпадать для FirstValues, LastValues, MinValues, MaxValues, 
    // но в принципе могут быть другого типа для Arguments. А вот тип значений для ValueStyles должен быть DWORD.
    private VARENUM m_ValuesType;

    // Дескрипторы закрепленных в памяти массивов значений.

    // Аргументы (x-значения) значений.
    private GCHandle m_Arguments;

    // Стили значений.
    private GCHandle m_ValueStyles;

    // Минимальные значения.
    private GCHandle m_MinValues;

    // Максимальные значения.
    private GCHandle m_MaxValues;

    // Первые значения.
    private GCHandle m_FirstValues;

    // Последние значения.
    private GCHandle m_LastValues;

    // Данные для прогноза.
    private ITrendPrognosis m_Prognosis;

    // Начальное значение аргумента, от которого начинается отсчет столбцов гистограммы.
    private float m_HistogramBeginArg;

    // Шаг по аргументу между столбцами гистограммы.
    private float m_HistogramDeltaArg;

    // Количество столбцов в гистограмме.
    private Int32 m_HistogramBarsCount;

    // "Выпрямленный" вектор значений для столбцов гистограммы.
    private GCHandle m_HistogramBars;

    /// <summary>Общий конструктор, который позволяет работать с массивами значений.</summary>
    public TrendDataWrapper (TrendBase trend, ITrendData trendData, ITrendHistogram trendHistogram,
      VARENUM argumentsType, VARENUM valuesType, TrendAcquireRange acquireRange)
    {
      // The range mode is stored before the null check, so even an empty wrapper reports it.
      m_AcquireRange = acquireRange;

      // Это означает, что тренд "пуст", все данные переинициализированы в дефолтные состояния.
      m_ValuesCount = 0;
      m_HistogramBarsCount = 0;
      m_Prognosis = null;
      // With no data the wrapper stays empty: count 0, no handles allocated, every pointer
      // property refers to an unallocated handle.
      if (trendData == null)
      {
        return;
      }

      // Длина основного массива - количество значений тренда.
      Int32 iLength = GetArrayLength (trendData.Arguments);

      // Проверка указанной пользователем длины массива стиля значений тренда.
      Int32 iStyles = GetArrayLength (trendData.ValueStyles);
      // All arrays must match the argument array's length; a null array counts as length 0, so
      // all-null data passes with length 0.
      if (iStyles != iLength)
        ThrowArrayLengthException (trend, "Стили значений", iStyles, iLength);

      // Проверка указанной пользователем длины массива минимальных значений тренда.
      Int32 iMinValues = GetArrayLength (trendData.MinValues);
      if (iMinValues != iLength)
        ThrowArrayLengthException (trend, "Минимальные значения", iMinValues, iLength);

      // Проверка указанной пользователем длины массива максимальных значений тренда.
      Int32 iMaxValues = GetArrayLength (trendData.MaxValues);
      if (iMaxValues != iLength)
        ThrowArrayLengthException (trend, "Максимальные значения", iMaxValues, iLength);

      // Проверка указанной пользователем длины массива первых значений тренда.
      Int32 iFirstValues = GetArrayLength (trendData.FirstValues);
      if (iFirstValues != iLength)
        ThrowArrayLengthException (trend, "Первые значения", iFirstValues, iLength);

      // Проверка указанной пользователем длины массива последних значений тренда.
      Int32 iLastValues = GetArrayLength (trendData.LastValues);
      if (iLastValues != iLength)
        ThrowArrayLengthException (trend, "Последние значения", iLastValues, iLength);

      // !!!ВНИМАНИЕ: для Counting тренда все значения могут быть null!!!
      m_ValuesType = GetArrayElemType (trendData.FirstValues);
      // VT_EMPTY means FirstValues is null; then the other value arrays must be null too, since
      // their VT_EMPTY has to match.
      if (m_ValuesType != VARENUM.VT_EMPTY && m_ValuesType != valuesType)
      {
        ThrowArrayElemTypeException (trend, "Первые значения",
          m_ValuesType, valuesType);
      }

      // Проверка типа значений в массиве последних значений тренда.
      VARENUM t = GetArrayElemType (trendData.LastValues);
      // Last, min and max arrays must have exactly the same element type as FirstValues, so the
      // drawing code can read all four through one pointer type.
      if (t != m_ValuesType)
      {
        ThrowArrayElemTypeException (trend, "Последние значения",
          t, m_ValuesType);
      }

      // Проверка типа значений в массиве минимальных значений тренда.
      t = GetArrayElemType (trendData.MinValues);
      if (t != m_ValuesType)
      {
        ThrowArrayElemTypeException (trend, "Минимальные значения",
          t, m_ValuesType);
      }

      // Проверка типа значений в массиве максимальных значений тренда.
      t = GetArrayElemType (trendData.MaxValues);
      if (t != m_ValuesType)
      {
        ThrowArrayElemTypeException (trend, "Максимальные значения",
          t, m_ValuesType);
      }

      // Проверка правильности указанных типов.
      object oArgs = ConvertArray (trendData.Arguments);
      t = GetArrayElemType (oArgs);
      // A null argument array is accepted whatever argumentsType was asked for.
      if (t != VARENUM.VT_EMPTY && t != argumentsType)
      {
        ThrowArrayElemTypeException (trend, "Аргументы значений",
          t, argumentsType);
      }

      // Массив значений для гистограммы.
      if (trendHistogram != null && trendHistogram.Bars != null)
      {
        t = GetArrayElemType (trendHistogram.Bars);
        // Histogram bars must be float[], because HistogramBars hands them out as a float pointer.
        if (t != VARENUM.VT_R4)
        {
          ThrowArrayElemTypeException (trend, "Значения гистограммы",
            t, VARENUM.VT_R4);
        }

        // Значения столбиков гистограммы.
        m_HistogramBeginArg = trendHistogram.BeginArg;
        m_HistogramDeltaArg = trendHistogram.DeltaArg;
        m_HistogramBarsCount = GetArrayLength (trendHistogram.Bars);
        // The bars are pinned before the value arrays; if a later check or Alloc throws, this
        // handle is already taken and nothing in the constructor frees it.
        m_HistogramBars = GCHandle.Alloc (trendHistogram.Bars, GCHandleType.Pinned);
      }

      // Закреплением всех массивов, т.к. от компонентов 
      // их класса. Брать исходные массивы чревато "утерей"
      // данных, если сборщик мусора выполнит перемещение
      // массива в памяти - исходник может стать невалидным...
      m_Arguments = GCHandle.Alloc (oArgs, GCHandleType.Pinned);
      m_ValueStyles = GCHandle.Alloc (trendData.ValueStyles, GCHandleType.Pinned);
      m_MinValues = GCHandle.Alloc (trendData.MinValues, GCHandleType.Pinned);
      m_MaxValues = GCHandle.Alloc (trendData.MaxValues, GCHandleType.Pinned);
      m_FirstValues = GCHandle.Alloc (trendData.FirstValues, GCHandleType.Pinned);
      m_LastValues = GCHandle.Alloc (trendData.LastValues, GCHandleType.Pinned);

      // The count is set last, so it is nonzero only once every array has passed its checks and
      // been pinned.
      m_ValuesCount = iLength;
      m_Prognosis = trendData.Prognosis;
    }

    // Режим получения данных.
    public TrendAcquireRange AcquireRange { get { return m_AcquireRange; } }

    // Количество значений в векторе.
    public Int32 ValuesCount { get { return m_ValuesCount; } }

    // Тип значений в векторе.
    public VARENUM ValuesType { get { return m_ValuesType; } }

    // Возвращает указатель на первый элемент массива значений аргументов.
    public unsafe void* Arguments { get { return GetHandlePointer (m_Arguments); } }

    // Возвращает указатель на первый элемент массива стилей значений тренда.
    public unsafe UInt32* ValueStyles { get { return (UInt32*)GetHandlePointer (m_ValueStyles); } }

    // Возвращает указатель на первый элемент массива минимальных значений тренда.
    public unsafe void* MinValues { get { return GetHandlePointer (m_MinValues); } }

    // Возвращает указатель на первый элемент массива максимальных значений тренда.
    public unsafe void* MaxValues { get { return GetHandlePointer (m_MaxValues); } }

    // Возвращает указатель на первый элемент массива первых значений тренда.
    public unsafe void* FirstValues { get { return GetHandlePointer (m_FirstValues); } }

    // Возвращает указатель на первый элемент массива последних значений тренда.
    public unsafe void* LastValues { get { return GetHandlePointer (m_LastValues); } }

    // Данные для построения прогноза.
    public ITrendPrognosis Prognosis
    {
      get { return m_Prognosis; }
      set { m_Prognosis = value; }
    }

    // Начальное значение аргумента, от которого начинается отсчет столбцов гистограммы.
    public float HistogramBeginArg { get { return m_HistogramBeginArg; } }

    // Шаг по аргументу между столбцами гистограммы.
    public float HistogramDeltaArg { get { return m_HistogramDeltaArg; } }

    // Количество столбцов в гистограмме.
    public Int32 HistogramBarsCount { get { return m_HistogramBarsCount; } }

    // "Выпрямленный" вектор значений для столбцов гистограммы.
    public unsafe float* HistogramBars { get { return (float*)GetHandlePointer (m_HistogramBars); } }

    // Вспомогательная функция для "округления" излишней точности данных
    // до ближайшей секунды. Необходима для сравнения аргументов тренда
    // между собой.
    public static DateTime RoundDateTime (DateTime value)
    {
      // Rounds half up to the whole second: 12:00:00.500 becomes 12:00:01, 12:00:00.499 becomes
      // 12:00:00. Ticks below a millisecond are left in place.
      int iMilliSeconds = value.Millisecond;
      if (iMilliSeconds >= 500)
      {
        value = value.AddSeconds (1.0);
      }

      // The millisecond value read before the AddSeconds step is still right afterwards, because
      // adding a whole second leaves the milliseconds unchanged.
      DateTime dtSeconds = value.AddMilliseconds (-iMilliSeconds);
      return dtSeconds;
    }

    /// <summary>Сообщение об ошибке при несовпадении длин массивов типа Array.</summary>
    private static void ThrowArrayLengthException (TrendBase trend, string arrayName, 
      int actualLen, int expectLen)
    {
      throw new ArgumentException ("Массив '" + arrayName + 
        "' содержит недопустимое количество элементов - " + Convert.ToString (actualLen) +
        ", требуется - " + Convert.ToString (expectLen) + "\n" +
        trend.TndHeader.Name + " (" + trend.TndHeader.ID + ")");
    }

    /// <summary>Сообщение об ошибке при несовпадении типов элементов массивов.</summary>
    private static void ThrowArrayElemTypeException (TrendBase trend, string arrayName, 
      VARENUM actualType, VARENUM expectType)
    {
      throw new ArgumentException ("Массив '" + arrayName + 
        "' имеет недопустимый тип элементов - " + Convert.ToString ((Int32)actualType) +
        ", требуется - " + Convert.ToString ((Int32)expectType) + "\n" +
        trend.TndHeader.Name + " (" + trend.TndHeader.ID + ")");
    }

    /// <summary>Вычисляет длину массива типа Array.</summary>
    private static int GetArrayLength (object arr)
    {
      // A null array counts as empty, so its length is 0; any other object that is not an Array
      // throws.
      Array values = null;
      if (arr == null)
        ;
      else if ((values = arr as Array) != null)
        return values.Length;
      else
        throw new ArgumentException ("Объект не является массивом");

      return 0;
    }

    /// <summary>Определяет тип содержимого элемента типа Array.</summary>
    private static VARENUM GetArrayElemType (object arr)
    {
      Type type = null;
      Array values = null;
      if (arr == null)
        return VARENUM.VT_EMPTY;
      else if ((values = arr as Array) != null &&
        (type = values.GetType ()) != null)
      {
        // Only these exact array types are recognised; double[] is reported as VT_DATE because
        // ConvertArray turns dates into doubles.
        if (type == typeof (float[]))
          return VARENUM.VT_R4;
        else if (type == typeof (Int32[]))
          return VARENUM.VT_I4;
        else if (type == typeof (double[]))
          return VARENUM.VT_DATE;
      }

      throw new ArgumentException ("Тип элементов массива не поддерживается");
    }

    /// <summary>
    /// Turns DateTime[] into a new double[] of OLE Automation dates and returns every other input,
    /// null included, unchanged.
    /// </summary>
    private static object ConvertArray (object arr)
    {
      DateTime[] aDateTimes = arr as DateTime[];
      if (arr == null)
        return arr;
      else if (aDateTimes != null)
      {
        double[] aDoubles = new double[aDateTimes.Length];
        for (int i = 0; i < aDoubles.Length; i++)
          aDoubles[i] = aDateTimes[i].ToOADate ();

        return aDoubles;
      }
      else
        return arr;
    }

    // Внутренняя реализация (сборка мусора, обработка вызова Dispose).
    protected virtual unsafe void Dispose ([MarshalAs (UnmanagedType.U1)] bool bDisposing)
    {
      // Для случая, когда вызываемый оператору не освободил тренд
      // вызовом метода Dispose, освободить закрепленные массивы автоматически
      // сборщиком мусора - если сборщик мусора все это еще не сделал ранее.
      if (bDisposing)
      {
        // Освобождение управлемых ресурсов, выделенных в Dispose.
        if (m_Arguments.IsAllocated)
          m_Arguments.Free ();

        // Each handle is checked before Free, because a handle that was never allocated, or is
        // already freed, cannot be freed again.
        if (m_ValueStyles.IsAllocated)
          m_ValueStyles.Free ();

        if (m_MinValues.IsAllocated)
          m_MinValues.Free ();

        if (m_MaxValues.IsAllocated)
          m_MaxValues.Free ();

        if (m_FirstValues.IsAllocated)
          m_FirstValues.Free ();

        if (m_LastValues.IsAllocated)
          m_LastValues.Free ();

        if (m_HistogramBars.IsAllocated)
          m_HistogramBars.Free ();
      }
      // Освобождение закрепленных массивов при сборке мусора.
      else
      {
        if (m_Arguments.IsAllocated)
          m_Arguments.Free ();

        if (m_ValueStyles.IsAllocated)
          m_ValueStyles.Free ();

        if (m_MinValues.IsAllocated)
          m_MinValues.Free ();

        if (m_MaxValues.IsAllocated)
          m_MaxValues.Free ();

        if (m_FirstValues.IsAllocated)
          m_FirstValues.Free ();

        if (m_LastValues.IsAllocated)
          m_LastValues.Free ();

        if (m_HistogramBars.IsAllocated)
          m_HistogramBars.Free ();
      }
    }

    public void Dispose ()
    {
      // After the handles are released the pointer properties must no longer be used.
      Dispose (true);
      GC.SuppressFinalize (this);
    }
  }
}
