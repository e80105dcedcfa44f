/*
 * Defines the contracts between comparison windows and their data: three data-source interfaces
 * turn an orbit, signal or trend descriptor, or a set of them, into transfer objects returned
 * through out parameters, and three compare interfaces accept those transfer objects, remove
 * entries by descriptor and report whether a descriptor is being compared. The enum names three
 * window kinds numbered 1 to 3.
 */
using System.Collections.Generic;

using Zenledor.VDECommon;

namespace Zenledor.VDECompare
{
    /// <summary>
    /// Members start at 1, so the default value 0 of this enum matches none of them.
    /// </summary>
    public enum enCompareWindowsType
    {
        CwtSignalCompareWindow = 1,
        CwtOrbitCompareWindow = 2,
        CwtTrendCompareWindow = 3
    }

	public interface ICompareOrbitDataSource
	{
		void GetOrbitData(OrbitDescriptor od, out OrbitTransferDO odo);
		void GetOrbitData(DescriptorSet<OrbitDescriptor> odSet, out IEnumerable<OrbitTransferDO> odoList);
	}
	public interface ICompareSignalDataSource
	{
		void GetSignalData(SignalDescriptor						sd,  out SignalTransferDO		sdo);
		void GetSignalData(DescriptorSet<SignalDescriptor>		sdSet, out IEnumerable<SignalTransferDO>	sdoList);
	}
	public interface ICompareTrendDataSource
	{
		void GetTrendData(TrendDescriptor						td,  out TrendTransferDO		tdo);
		void GetTrendData(DescriptorSet<TrendDescriptor>		tdSet, out IEnumerable<TrendTransferDO>		tdoList);
	}

	public interface IOrbitCompare
	{
		void		AddDataToCompare(OrbitTransferDO			odo);
		void		AddDataToCompare(IEnumerable<OrbitTransferDO>		odoList);
		
		/// <summary>
		/// Removal takes the descriptor, not the transfer object, so a caller needs only the key it
		/// fetched the data with.
		/// </summary>
		void		RemoveDataFromCompare(OrbitDescriptor		od);
		void		RemoveDataFromCompare(IEnumerable<OrbitDescriptor>	odList);

        bool CheckDataComparing(OrbitDescriptor od);
	}

	public interface ISignalCompare
	{
		void		AddDataToCompare(SignalTransferDO			sdo);
		void		AddDataToCompare(IEnumerable<SignalTransferDO>	sdoList);

		void		RemoveDataFromCompare(SignalDescriptor		sd);
		void		RemoveDataFromCompare(IEnumerable<SignalDescriptor>	sdList);

        bool CheckDataComparing(SignalDescriptor sd);
	}

	public interface ITrendCompare
	{
		void		AddDataToCompare(TrendTransferDO			tdo);
		void		AddDataToCompare(IEnumerable<TrendTransferDO>		tdoList);
		
		void		RemoveDataFromCompare(TrendDescriptor		td);
		void		RemoveDataFromCompare(IEnumerable<TrendDescriptor>	tdList);

        bool CheckDataComparing(TrendDescriptor td);
	}
}
