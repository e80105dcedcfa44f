/*
 * Handles onto a synchronous wave stored in the file object. Neither class keeps sample data: each
 * read and write forwards the slot index to the Astd3InspectionRouteFilesBase, SynchroWave for the
 * tachometer channel and reference count, SynchroWaveData for resolution and values. The two share
 * one index, and both get the lock flags from SynchroWave.SetModifyFags.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class SynchroWave : InspectionRouteObjectBase, ISynchroWave
	{
		private readonly Astd3InspectionRouteFilesBase m_File;
		private int m_Index;
		private readonly ISynchroWaveData m_Data;


		internal SynchroWave(Astd3InspectionRouteFilesBase file, int index)
		{
			m_File = file;
            m_Index = index;
            m_Data = new SynchroWaveData(file, index);
        }

        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            (m_Data as SynchroWaveData).SetModifyFags(fCanModify, fCanAddNewEntity);
        }


        /// <summary>
        /// The index can be changed after construction; m_Data is given the new index too.
        /// </summary>
        internal int Index
		{
			get
			{
				return m_Index;
			}
			// No flag check guards this; it changes which file slot both handles address.
			set
			{
				m_Index = value;
				(m_Data as SynchroWaveData).SetIndex(value);
			}
		}

		/// <summary>
		/// Forwards to the file, which keeps the count per slot index.
		/// </summary>
		internal void AddReferenceCount()
		{
			m_File.AddSynchroWaveReferenceCount(m_Index);
		}

		#region ISynchroWave members

		UInt16 ISynchroWave.TachoChannelNumber
		{
			get
			{
				return m_File.GetTachoChannelNumber(m_Index);
			}

			set
			{
				CheckModify();
				m_File.SetTachoChannelNumber(m_Index, value);
            }
		}

        ISynchroWaveData ISynchroWave.Data
		{
			get
			{
                return m_Data;
			}
		}
		#endregion
	}


	internal class SynchroWaveData : InspectionRouteObjectBase, ISynchroWaveData
	{
		private readonly Astd3InspectionRouteFilesBase m_File;
		private int m_Index;


		internal SynchroWaveData(Astd3InspectionRouteFilesBase file, int index)
		{
			m_File = file;
			m_Index = index;
		}

		internal void SetIndex(int index)
		{
			m_Index = index;
		}

		#region ISynchroWaveData members

		UInt32 ISynchroWaveData.Resolution
		{
			get
			{
				return m_File.GetResolution(m_Index);
			}

			set
			{
				CheckModify();
				m_File.SetResolution(m_Index, value);
            }
		}

		UInt32[] ISynchroWaveData.Values
		{
			get
			{
				// Each get asks the file again instead of returning a cached array.
				return m_File.ReadSynchroWaveData(m_Index);
			}

			set
			{
				CheckModify();
				m_File.WriteSynchroWaveData(m_Index, value);
			}
		}

		#endregion
	}
}
