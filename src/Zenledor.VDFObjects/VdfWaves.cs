/*
 * Exposes a set of VdfWave objects to COM, reachable either by position or by a point number and
 * channel direction that VdfUtils.MakeInt64Key folds into one 64-bit key. Initialize supplies the
 * sorted list and must run before any other member, because m_Waves starts unset.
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
  [Guid("033B0B73-96EA-49CF-989E-E772EA21324E")]
  public class VdfWaves: IVdfObjectCollection
  {
    public IEnumerator GetEnumerator()
    {
      return m_Waves.Values.GetEnumerator();
    }

    public object this[Object vIndex]
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get
      {
        VdfWave wave = null;
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_Waves.Count)
        {
          // Position counts in ascending key order, since SortedList keeps Values sorted by key.
          wave = m_Waves.Values[nIndex];
        }
        return wave;
      }
    }

    public int Count
    {
      get { return m_Waves.Count; }
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object GetWave(int pointNum, int channelDirection)
    {
      VdfWave wave = null;
      long key = VdfUtils.MakeInt64Key(pointNum, channelDirection);

      // When no wave has that key, TryGetValue leaves wave null, so a missing pair returns null.
      m_Waves.TryGetValue(key, out wave);

      return wave;
    }

    [ComVisible(false)]
    public bool Initialize(SortedList<long, VdfWave> waves)
    {
      m_Waves = waves;
      return true;
    }

    private SortedList<long, VdfWave> m_Waves;
  }
}
