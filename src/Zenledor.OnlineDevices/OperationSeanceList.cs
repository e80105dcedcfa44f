/*
 * Fetches the device's session list in two calls: the first asks only for the required byte count,
 * and the second fills a buffer of that size. The bytes are decoded as ASCII and passed to
 * SetDataObject. Any non-OK status, or a reported size of zero, raises a COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Zenledor.OnlineDevices.CTD_1410Lib;

namespace Zenledor.OnlineDevices
{

	internal class OperationSeanceList : OperationBaseTcp
	{

		public OperationSeanceList(IEthernetDriver portAccessObject, int langID) : base(portAccessObject, langID)
		{
		} 


		protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, Object varParams)
		{
			base.OnInitialize(pIAstdDevConverter, varParams);
		} 


		protected override void StartOperation()
		{
			MvStatus		eStatus			= 0;
			uint			ulSizeList		= 0;
			byte[]			arrSessionList	= null;

			// A null buffer makes this call report only the needed size in ulSizeList.
			eStatus = MV03MSock.MV_GetSessionList(  arrSessionList, ref ulSizeList );
			if (eStatus != MvStatus.OK)	
			{
				throw new COMException("MV_GetSessionList() CheckSize", (int)eStatus);
			}

			if (ulSizeList > 0)
			{
				arrSessionList = new byte[ ulSizeList ];
				eStatus = MV03MSock.MV_GetSessionList( arrSessionList, ref ulSizeList);
				if (eStatus != MvStatus.OK)	
				{
					throw new COMException("MV_GetSessionList() SessionList", (int)eStatus);
				}
				string	strSessionList	= Encoding.ASCII.GetString(arrSessionList);
				SetDataObject(strSessionList);
			}
			else
			{
				// Reached only when the reported size is zero, because a uint cannot be negative.
				throw new COMException("MV_GetSessionList() ListSize<0");
			}

		} 

	} 

}
