using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.Astd3DataFiles;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Represents a controller of AsyncOperation for inspections calculations.
	/// </summary>
	sealed public class AOCCalcInspection : AsyncOperationController
	{
		/// <summary>
		/// Set after the first fetch so later calls leave the stored result untouched.
		/// </summary>
		bool m_ResultHasSet;
		/// <summary>
		/// Defaults to true, and Result returns true until the server result has been read.
		/// </summary>
		bool m_Result= true;
		
		
		
		public AOCCalcInspection(ConnectionController cc):base(cc)
		{}

		public bool Result
		{
			get {return m_Result;}
		}

		
		/// <summary>
		/// Reads the server result only once. A result other than a boolean, including null,
		/// leaves the stored result unset.
		/// </summary>
		protected override void GetOperationResult()
		{			
			object operationResult=null;
			if (!m_ResultHasSet)
			{
				m_AsyncOperation.GetOperationResult(out operationResult);												
				if (operationResult is bool)
				{
					m_Result=(bool)operationResult;
					m_ResultHasSet=true;
				}
			}
		}
		
	}

    /// <summary>
    /// Класс AOCCalcFastTrend
    /// </summary>
    sealed public class AOCCalcFastTrend : AsyncOperationController
    {
        /// <summary>
        /// Set after the first fetch so later calls leave the stored result untouched.
        /// </summary>
        bool m_ResultHasSet;
        /// <summary>
        /// Defaults to true, and Result returns true until the server result has been read.
        /// </summary>
        bool m_Result = true;

        public AOCCalcFastTrend(ConnectionController cc)
            : base(cc)
        { }

        public bool Result
        {
            get { return m_Result; }
        }

        /// <summary>
        /// Reads the server result only once. A result other than a boolean, including null,
        /// leaves the stored result unset.
        /// </summary>
        protected override void GetOperationResult()
        {
            object operationResult = null;
            if (!m_ResultHasSet)
            {
                m_AsyncOperation.GetOperationResult(out operationResult);
                if (operationResult is bool)
                {
                    m_Result = (bool)operationResult;
                    m_ResultHasSet = true;
                }
            }
        }
    }
}
