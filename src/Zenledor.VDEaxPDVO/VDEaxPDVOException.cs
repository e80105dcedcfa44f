/*
 * Exception whose message is looked up from the string resources by ID, optionally wrapping an
 * inner cause.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace Zenledor.VDEaxPDVO
{
	public sealed class VDEaxPDVOException : Exception
    {
		public VDEaxPDVOException  ( string ResStrID, Exception cause ) : 
					base ( ResourceLoaderStr.GetString ( ResStrID ), cause )
		{
		}
	
		public VDEaxPDVOException ( string ResStrID ) : 
					base ( ResourceLoaderStr.GetString ( ResStrID ) )
		{
		}
	}
}
