/*
 * Supplies the ellipse-specific part of a trend descriptor factory. Both creation overloads pass
 * their arguments straight to the matching base-class method with TrendTypes.Ellipse added, so the
 * base class does the actual construction. XConvertTrendData builds an EllipseData3 from a generic
 * TrendData3 and gives it separate X and Y value arrays, each sized from the input's value count
 * and data type.
 */
using System.Text;
using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal sealed class EllipseDescFact3:TrendDescriptorFact3
	{
		internal EllipseDescFact3(Astd3DataFileTypes fileType)
								 :base(fileType)
		{

		}


		/// <summary>
		/// Only adds TrendTypes.Ellipse to the base overload's arguments; the three out values come
		/// back from the base call as they are.
		/// </summary>
		internal override void   CreateXTrendDescriptor    (ITndFile3			file, 
															ProcessDataReader	pdr, 
															Encoding			desc_encoding, 
															E_REC_TRAN_TYPE		tran_rec_type, 
															CompressionTypes	compressionType, 
															DataTypes			trendDataType, 
															BandTypes			bandType, 
															out IParamTag3		paramTag, 
															out ITrendDescriptor3 trendDescriptor, 
															out ITrendData3		trendData)
		{
			this.CreateXTrendDescriptor
				(file,
				 pdr,
				 desc_encoding,
				 tran_rec_type,
				 compressionType,
				 trendDataType,
				 bandType,
				 TrendTypes.Ellipse,
				 out paramTag, 
				 out trendDescriptor, 
				 out trendData);

		}


		/// <summary>
		/// Same forwarding for data loaded from an older format: the old descriptor and data are
		/// handed to the base method together with TrendTypes.Ellipse.
		/// </summary>
		internal override void CreateXTrendDescriptorLoadedByNewVersion(ITndFile3				file, 
																		EllipseDescriptor3		trendDesctiptorOldVersion, 
																		EllipseData3			trendDataOldVersion, 
																		out IParamTag3			iParamTag, 
																		out ITrendDescriptor3	iTrendDescriptor,
																		out ITrendData3			iTrendData)
		{
			this.CreateXTrendDescriptorLoadedByNewVersion
				(file,
				 trendDesctiptorOldVersion,
				 trendDataOldVersion,
				  TrendTypes.Ellipse,
				  out iParamTag,
				  out iTrendDescriptor,
				  out iTrendData);

		}

		internal override void XConvertTrendData(TrendData3 inputData, out EllipseData3 outputData)
		{
			// The cast needs the input's descriptor to be an EllipseDescriptor3; any other
			// descriptor type throws InvalidCastException here.
			outputData = new EllipseData3((EllipseDescriptor3)inputData.TrendDescriptor);
			// X and Y each get their own array request with the same length and type, so an input
			// of 100 values of type REAL yields two 100-entry requests.
			outputData.XTrendValueArray = this.GetNewValuesArray(inputData.GetValuesLength(), inputData.TrendDescriptor.TrendDataType);
			outputData.YTrendValueArray = this.GetNewValuesArray(inputData.GetValuesLength(), inputData.TrendDescriptor.TrendDataType);
			
		}

	}
}
