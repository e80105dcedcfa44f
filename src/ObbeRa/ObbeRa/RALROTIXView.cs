using System;

namespace ObbeRa
{
	/// <summary>
	/// Summary description for RALROTIXView.
	/// </summary>
	internal sealed unsafe partial class RALROTIXView : ObbeRa.ISDKOView, IDisposable
	{
		private ISDKOObjectManager m_ObjectManager;
		private global::ISDKOView* m_pRALROTIXView;

        /// <summary>
        /// Stores the manager and native view pointer as given; neither is checked for null.
        /// </summary>
        public RALROTIXView(ISDKOObjectManager objectManager, global::ISDKOView* pRALROTIXView)
		{
			this.m_ObjectManager = objectManager;
			this.m_pRALROTIXView = pRALROTIXView;
		}

		#region Destructor
		
		// Protected implementation of Dispose pattern. 
		protected void Dispose(bool b)
		{
			// Cleanup is identical whether called from Dispose or a finalizer.
			if (b)
				this.RALROTIXView_Dispose();
			else 
			{
				this.RALROTIXView_Dispose();
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Pass true in dispose method to clean managed resources too and say GC to skip finalize in future.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
};
