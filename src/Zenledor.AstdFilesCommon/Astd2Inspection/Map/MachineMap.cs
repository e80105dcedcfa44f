/*
 * Collects the measurement points of one machine, keyed by point Id together with suffix, and
 * records which waves, bands and parameters refer to each point. Each Add call looks up the
 * matching point under a lock on the point list, creating it on first use, and forwards the index
 * to that point. New points copy the machine's MinInt and MaxInt when they are created, so those
 * values should be set before the first Add call. Readers get the points split into vibration and
 * parameter groups, each sorted by Id.
 */
using System;
using System.Collections.Generic;

using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

//-----------------------------------------------------------------------------

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
    internal sealed class MachineMap : IMachineMap
	{
		private ushort m_Idx;
		private ushort m_Id;

		/// <summary>
		/// Copied by value into each point when GetPoint creates it; later changes do not reach
		/// points that already exist.
		/// </summary>
		private int m_MinInt;
		private int m_MaxInt;

        /// <summary>
        /// Grows only through GetPoint; nothing in this class removes a point.
        /// </summary>
        private List<PointMap> m_Points;
		//---------------------------------------------------------------------

		internal MachineMap(ushort Id)
		{
			m_Id = Id;
            m_Points = new List<PointMap>();
		}

		//---------------------------------------------------------------------

		public ushort Id
		{	
			get
			{
				return m_Id;
			}
		}
		//---------------------------------------------------------------------

		public ushort Idx
		{		
			set
			{
				m_Idx = value;
			}
			get
			{
				return m_Idx;
			}
		}
		//---------------------------------------------------------------------

		public int MinInt
		{		
			set
			{
				m_MinInt = value;
			}
			get
			{
				return m_MinInt;
			}
		}
		//---------------------------------------------------------------------

		public int MaxInt
		{		
			set
			{
				m_MaxInt = value;
			}
			get
			{
				return m_MaxInt;
			}
		}
		//---------------------------------------------------------------------

		public void AddWave(ushort PointId, string PontSuffix, ushort WaveIdx, ushort Direction)
		{
			PointMap nPntM;
			GetPoint(PointId, PontSuffix, out nPntM);
			nPntM.AddWave(WaveIdx, Direction);
		}
		//---------------------------------------------------------------------

		public void AddBand(ushort PointId, string PontSuffix, ushort BandIdx, ushort Direction)
		{
			PointMap nPntM;
			GetPoint(PointId, PontSuffix, out nPntM);
			nPntM.AddBand(BandIdx, Direction);
		}
		//---------------------------------------------------------------------

		public void AddParameter(ushort PointId, string PontSuffix, ushort ParamIdx)
		{
			PointMap nPntM;
			GetPoint(PointId, PontSuffix, out nPntM);
			nPntM.AddParameter(ParamIdx);
		}
		//---------------------------------------------------------------------

		private void GetPoint(ushort PointId, string PontSuffix, out PointMap subject)
		{
			// A point matches only when both Id and suffix agree, so Id 5 with suffix "A" and Id 5
			// with suffix "B" become two separate points.
			Predicate<PointMap> IsSpotPoint = delegate(PointMap spotPoint)
			{
                return ((spotPoint.Id == PointId) && (spotPoint.Suffix.CompareTo(PontSuffix).Equals(0)));
			};

			lock(m_Points)
			{
				int index = -1;
				// The empty-list branch and the not-found branch both create and append a new
				// point; an existing match is returned as it is.
				if (m_Points.Count == 0)
				{
					subject = new PointMap(PointId, PontSuffix, m_MinInt, m_MaxInt);
					m_Points.Add(subject);
				}
                else if ((index = m_Points.FindIndex(IsSpotPoint)) == -1)
				{
					subject = new PointMap(PointId, PontSuffix, m_MinInt, m_MaxInt);
					m_Points.Add(subject);
				}
				else
				{
                    subject = m_Points[index];
				}
			}
		}
		//---------------------------------------------------------------------

		void IMachineMap.GetVibroPoints(out IPointMap[] subject)
		{
			if (m_Points == null)
                throw new Astd2InspectionFileException("ErrorNoVibroPointsInThisMachine");

            Predicate<PointMap> IsVibroPoint = delegate(PointMap spotPoint)
            {
                return spotPoint.IsVibro;
            };

            lock (m_Points)
            {
                // FindAll returns a new list, so sorting it leaves the stored order of m_Points
                // unchanged.
                List<PointMap> vibroPoints = m_Points.FindAll(IsVibroPoint);
                // An empty result gives an empty array, not null.
                if (vibroPoints.Count.Equals(0))
                    subject = new PointMap[0];
                else
                {
                    // Sorted by Id only. Points that share an Id but differ in suffix compare
                    // equal, and List.Sort does not keep their relative order.
                    vibroPoints.Sort(this.PointMapCompare);
                    subject = vibroPoints.ToArray();
                }
            }
		}

        //---------------------------------------------------------------------

        internal int PointMapCompare(PointMap left, PointMap right)
        {
            // Ascending by Id; the suffix plays no part in the order.
            if (left.Id < right.Id) return -1;
            if (left.Id > right.Id) return 1;
            return 0;
        }
        
		void IMachineMap.GetParameterPoints(out IPointMap[] subject)
		{
			if (m_Points == null)
                throw new Astd2InspectionFileException("ErrorNoParamPointsInThisMachine");

            Predicate<PointMap> IsParameterPoint = delegate(PointMap spotPoint)
            {
                // Every point that is not a vibration point counts as a parameter point, so the
                // two getters together return each point exactly once.
                return !spotPoint.IsVibro;
            };

			lock(m_Points)
			{
                List<PointMap> parameterPoints = m_Points.FindAll(IsParameterPoint);
                if (parameterPoints.Count.Equals(0))
                    subject = new PointMap[0];
                else
                {
                    parameterPoints.Sort(this.PointMapCompare);
                    subject = parameterPoints.ToArray();
                }
			}
		}
    }
}
