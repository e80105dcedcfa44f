/*
 * Wraps managed lists as late-bound COM collections that scripts can index by position, count and
 * enumerate, with one class per element type, and bundles several of them into
 * VdfParameterTrendData for one set of trend samples. Managed code fills each object through an
 * Initialize overload that is hidden from COM, and after that scripts only read from it. The List
 * overloads keep the caller's list itself, so later changes to that list show through the
 * collection. The array overloads append to whatever the collection already holds. A position
 * outside the list gives null rather than an error.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDFObjects;

namespace Zenledor.VDFObjects
{
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("CFB91C27-15EB-4CF6-8C52-A428C4296D36")]
  public class VdfObjectCollection: IVdfObjectCollection
  {
    /// <summary>
    /// Enumerates the items in list order, which is the same order the indexer uses.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    public Object this[Object vIndex]
    {
      // Items are handed back as IDispatch, so the stored items are expected to be objects with a
      // dispatch interface, not plain values.
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get
      {
        Object item = null;
        // Convert.ToInt32 rounds a fractional index to the nearest even integer (2.5 gives 2, 3.5
        // gives 4), turns a null index into 0, and throws for text that is not a number.
        int nIndex = Convert.ToInt32(vIndex);
        // An index outside 0..Count-1, for example 5 on a three-item list, returns null instead of
        // throwing, so callers must check the result.
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<Object> items)
    {
      // Keeps a reference to the caller's list rather than copying it, and drops anything added
      // earlier through the array overload.
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(Object[] items)
    {
      // Appends to the current contents, so two calls with three items each leave six items; a
      // null array makes AddRange throw ArgumentNullException.
      m_Items.AddRange(items);
      return true;
    }      

    /// <summary>
    /// Starts as an empty list, so Count and the array overload work before any list is supplied.
    /// </summary>
    private List<Object> m_Items = new List<Object>();
  }



  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("8601585A-EA12-4BC0-BC8B-15CF91DE6E06")]
  public class VdfDateTimeCollection: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    public Object this[Object vIndex]
    {
      // There is no IDispatch marshaling here: the DateTime comes back boxed, so a script receives
      // a date value rather than an object.
      get
      {
        Object item = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<DateTime> items)
    {
      // As in VdfObjectCollection, the caller's list is shared, not copied.
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(DateTime[] items)
    {
      m_Items.AddRange(items);
      return true;
    }

    private List<DateTime> m_Items = new List<DateTime>();
  }



  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("98CB85ED-0BC7-4FD0-9B97-8B59C2F5A02D")]
  public class VdfFloatCollection: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    /// <summary>
    /// Follows the same bounds rule as VdfObjectCollection; each float comes back boxed as a
    /// single-precision number.
    /// </summary>
    public Object this[Object vIndex]
    {
      get
      {
        Object item = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<float> items)
    {
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(float[] items)
    {
      m_Items.AddRange(items);
      return true;
    }

    private List<float> m_Items = new List<float>();
  }


  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("D42A88C4-3B39-4662-A0C0-FFA9E022E0F2")]
  public class VdfIntCollection: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    /// <summary>
    /// VdfParameterTrendData uses this type for both its TimesMSec list and its ValuesAsInt list.
    /// </summary>
    public Object this[Object vIndex]
    {
      get
      {
        Object item = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<int> items)
    {
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(int[] items)
    {
      m_Items.AddRange(items);
      return true;
    }

    private List<int> m_Items = new List<int>();
  }


  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("E2D995C5-C972-42E5-9539-F2D0A8B69179")]
  public class VdfByteCollection: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    /// <summary>
    /// VdfParameterTrendData stores its ValuesAsBool list here as bytes, so each item reaches
    /// scripts as a number.
    /// </summary>
    public Object this[Object vIndex]
    {
      get
      {
        Object item = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<Byte> items)
    {
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(Byte[] items)
    {
      m_Items.AddRange(items);
      return true;
    }

    private List<Byte> m_Items = new List<Byte>();
  }


  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("E49FAF25-E17C-47D7-AC5B-E90F0AA3B73C")]
  public class VdfSByteCollection: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    /// <summary>
    /// Serves both the States list and the Validities list of VdfParameterTrendData.
    /// </summary>
    public Object this[Object vIndex]
    {
      get
      {
        Object item = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Items.Count)
        {
          item = m_Items[nIndex];
        }
        return item;
      }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    [ComVisible(false)]
    public Boolean Initialize(List<SByte> items)
    {
      m_Items = items;
      return true;
    }

    [ComVisible(false)]
    public Boolean Initialize(SByte[] items)
    {
      m_Items.AddRange(items);
      return true;
    }

    private List<SByte> m_Items = new List<SByte>();
  }



  /// <summary>
  /// Groups up to seven sample lists, each exposed to COM as its own collection object; a list that
  /// was never supplied reads back as null.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("047633A5-A588-49F6-A90E-816AA75E6374")]
  public class VdfParameterTrendData
  {
    public int Count
    {
      get
      {
        // Count reflects only the Times list: when no times were supplied it reports 0 even if
        // value lists exist, and the other lists may be longer or shorter.
        if (m_Times != null)
          return m_Times.Count;
        return 0;
      }
    }

    public Object Times
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_Times; }
    }

    public Object TimesMSec
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_TimesMSec; }
    }

    public Object ValuesAsFloat
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_ValuesAsFloat; }
    }

    public Object ValuesAsInt
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_ValuesAsInt; }
    }

    public Object ValuesAsBool
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_ValuesAsBool; }
    }

    public Object States
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_States; }
    }

    public Object Validities
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get { return m_Validities; }
    }


    /// <summary>
    /// Each non-null argument gets a new wrapper, and a null argument leaves that property as it
    /// was: null on a fresh object, or the previous collection after an earlier call.
    /// </summary>
    [ComVisible(false)]
    public Boolean Initialize(List<DateTime> times, List<int> timesMSec,
      List<float> valuesAsFloat, List<int> valuesAsInt, List<Byte> valuesAsBool, List<SByte> states, List<SByte> validities)
    {
      if (times != null)
      {
        m_Times = new VdfDateTimeCollection();
        // The wrapper holds the caller's list itself, so later edits to times appear through
        // Times.
        m_Times.Initialize(times);
      }

      if (timesMSec != null)
      {
        m_TimesMSec = new VdfIntCollection();
        m_TimesMSec.Initialize(timesMSec);
      }

      if (valuesAsFloat != null)
      {
        m_ValuesAsFloat = new VdfFloatCollection();
        m_ValuesAsFloat.Initialize(valuesAsFloat);
      }

      if (valuesAsInt != null)
      {
        m_ValuesAsInt = new VdfIntCollection();
        m_ValuesAsInt.Initialize(valuesAsInt);
      }

      if (valuesAsBool != null)
      {
        m_ValuesAsBool = new VdfByteCollection();
        m_ValuesAsBool.Initialize(valuesAsBool);
      }

      if (states != null)
      {
        m_States = new VdfSByteCollection();
        m_States.Initialize(states);
      }

      if (validities != null)
      {
        m_Validities = new VdfSByteCollection();
        m_Validities.Initialize(validities);
      }

      // Always returns true; nothing here reports failure.
      return true;
    }

    private VdfDateTimeCollection m_Times;
    private VdfIntCollection m_TimesMSec;
    private VdfFloatCollection m_ValuesAsFloat;
    private VdfIntCollection m_ValuesAsInt;
    private VdfByteCollection m_ValuesAsBool;
    private VdfSByteCollection m_States;
    private VdfSByteCollection m_Validities;
  }
}
