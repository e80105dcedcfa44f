/*
 * Holds the outcome of a script run: a result value plus an error code, message, operation and
 * 0-based error position, where ErrorCode 0 means success. Reset restores the empty state, and the
 * Set error methods fill in the details from localized strings. GetFormattedErrorMsg turns those
 * details into display text.
 */
using System;
using System.Text;

namespace Zenledor.VDECommon
{
    [Serializable]
	public struct ScriptResultInfo
	{
        private const int ErrorCodeTimeout = 258;

		public object Result;
		public int ErrorCode;
		public string ErrorMsg;
		public string Operation;
		public int ErrorLineNumber;
		public int ErrorCharPos;
		public string ErrorLineText;

        public bool IsTimedOut { get { return ErrorCode == ErrorCodeTimeout; } }

		public string GetFormattedErrorMsg()
		{
			string msg;
			if( ErrorCode == 0 )
			{
				msg = "";
			}
			else
			{
				msg = String.Format( ResourceLoaderStr.GetString( "ResultInfoFullMessageFmt" ), ErrorLineNumber+1, ErrorCharPos+1, ErrorMsg, (int)ErrorCode, Operation );
			}

			return msg;
		}

		public void Reset()
		{
			Result = null;
			ErrorCode = 0;
			ErrorMsg = null;
			Operation = null;
			// -1 marks that there is no position.
			ErrorLineNumber = -1;
			ErrorCharPos = -1;
			ErrorLineText = null;
		}

		public void SetResultVarNotFoundError( string name )
		{
			ErrorCode = unchecked( (int)0x80020006 );
			ErrorMsg = String.Format( ResourceLoaderStr.GetString( "ResultVarNotFoundErrorFmt" ), name );
			Operation = ResourceLoaderStr.GetString( "ScriptExecution" );
		}

		public void SetTimeoutError( int timeOut )
		{
			ErrorCode = ErrorCodeTimeout;
			ErrorMsg = String.Format( ResourceLoaderStr.GetString( "TimeOutErrorMessageFmt" ), timeOut );
			Operation = ResourceLoaderStr.GetString( "ScriptExecution" );
		}
	}
}
