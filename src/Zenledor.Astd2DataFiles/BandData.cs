/*
 * Band parameter types layered on ParamData. BandData exposes the shared properties object cast to
 * BandProperties. RelBandData adds a tacho channel number, a tacho parameter tag and a phase tag,
 * and RemainBandData adds an array of tags. Each TndB subclass only chooses the concrete
 * properties object in its constructor.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for BandData.
	/// </summary>
	internal class BandData : ParamData, IBandASTD2Data
	{
		internal BandData(Astd2TndBBFilesBase file)
			:
			base(file)
		{
		}
		public BandProperties BProperties
		{
			// Because this uses "as", it returns null when m_PProperties is not a BandProperties.
			get { return m_PProperties as BandProperties; }
		}
	}

	internal class BandDataTndBB : BandData
	{
		internal BandDataTndBB(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_PProperties = new BandProperties();
		}
	}

	/// <summary>
	/// Summary description for RelBandData.
	/// </summary>
	internal class RelBandData : BandData, IRelBandASTD2Data
	{
		internal int m_TachoChannelNumber;
		internal Tag m_TahcoParameterTag;
		/// <summary>
		/// Stays null until it is assigned through the internal PhaseTag setter.
		/// </summary>
		internal Tag m_PhaseTag = null;

		internal RelBandData(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_TahcoParameterTag = new Tag();
		}
		public RelBandProperties RBProperties
		{
			get { return m_PProperties as RelBandProperties; }
		}
		public int TachoChannelNumber
		{
			get { return m_TachoChannelNumber; }
			set { throw new NotSupportedException(); }
		}
		public Tag TahcoParameterTag { get { return m_TahcoParameterTag; } }
		public Tag PhaseTag
		{
			get { return m_PhaseTag; }
			internal set { m_PhaseTag = value; }
		}
	}

	internal class RelBandDataTndBB : RelBandData
	{
		internal RelBandDataTndBB(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_PProperties = new RelBandProperties();
		}
	}

	/// <summary>
	/// Summary description for RemainBandData.
	/// </summary>
	internal class RemainBandData : BandData, IRemainBandASTD2Data
	{
		Tag[] m_BandTags;
		internal RemainBandData(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			// Starts as an empty array rather than null, so BandTags can be enumerated before it
			// is assigned.
			m_BandTags = new Tag[0];
		}
		public Tag[] BandTags
		{
			get { return m_BandTags; }
			internal set { m_BandTags = value; }
		}
	}

	internal class RemainBandDataTndBB : RemainBandData
	{
		internal RemainBandDataTndBB(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_PProperties = new BandProperties();
		}
	}
}
