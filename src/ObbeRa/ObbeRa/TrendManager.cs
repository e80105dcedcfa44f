/*
 * Wraps a native trend manager and its tag view behind managed methods. Zero results from native
 * calls become InvalidOperationException. Activity and inactivity handler registration goes to the
 * tag view. Tag activation, axis range updates, counts and lifecycle go to the manager.
 */
using System;
using Zenledor.DomainObjects;

namespace ObbeRa
{
	internal sealed unsafe partial class TrendManager : IDisposable
	{
		private CTrendManager* m_pTrendManager;
		private CTrendTagView* m_pTrendTagView;

		public CTrendManager* GetTrendManagerObject()
		{
			return m_pTrendManager;
		}

        public void AddTrendActivatedHandler(TrendActivityChangedDelegate handler)
        {
            m_pTrendTagView->AddActivityHandler(handler);
        }

        public void RemoveTrendActivatedHandler(TrendActivityChangedDelegate handler)
        {
            m_pTrendTagView->RemoveActivityHandler(handler);
        }

        public void AddTrendDeactivatedHandler(TrendActivityChangedDelegate handler)
        {
            m_pTrendTagView->AddInactivityHandler(handler);
        }

        public void RemoveTrendDeactivatedHandler(TrendActivityChangedDelegate handler)
        {
            m_pTrendTagView->RemoveInactivityHandler(handler);
        }

		public void SetTagActive(long tagID, bool active)
		{
			uint tagCount = m_pTrendManager->GetTagCount();

			// Counts down from tagCount-1 to 0. The test reads the value before decrementing, so a
			// count of 3 visits 2, 1, 0 and a count of 0 skips the loop.
			while (tagCount-- > 0)
			{
				CTrendTag* pTag = m_pTrendManager->GetTag(tagCount);

				// A null tag stops the whole search with an exception, even if a later index would
				// have matched.
				if (pTag == null)
				{
					throw new InvalidOperationException("m_pTrendManager->getTag()");
				}

				// Only the first match found from the end is changed. If no tag has this ID, the
				// method returns without error.
				if (pTag->TagId() == tagID)
				{
					// The flag reaches native code as 1 or 0, and a result of 0 is treated as
					// failure.
					if (m_pTrendManager->ActivateTag(pTag, active ? 1 : 0) == 0)
					{
						throw new InvalidOperationException("m_pTrendManager->ActivateTag()");
					}

					break;
				}
			}
		}

		/// <summary>
		/// The native axis result is cast to CTrendTagAxis* without checks. UpdateAxisRange treats
		/// a null result as an error.
		/// </summary>
		public CTrendTagAxis* GetAxe(int axeIndex)
		{
			return (CTrendTagAxis*)m_pTrendManager->GetAxis((uint)axeIndex);
		}

		public void UpdateAxisRange()
		{
            uint axeCount = m_pTrendManager->GetAxisCount();
			// Axes are updated from the last index to the first. A null axis or a zero update
			// result throws at once, so axes after it in this order keep their old range.
			while (axeCount-- > 0)
			{
				CTrendTagAxis* pAxe = GetAxe((int)axeCount);

				if (pAxe == null)
				{
					throw new InvalidOperationException("GetAxe()");
				}

				if (pAxe->UpdateAxisRange() == 0)
				{
					throw new InvalidOperationException("pAxe->UpdateAxisRange()");
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Pass true in dispose method to clean managed resources too and say GC to skip finalize in future.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		public void Create()
		{
            if (m_pTrendManager->Create() == 0)
            {
				throw new InvalidOperationException("m_pTrendManager->Create()");
			}
        }

		public void Destroy()
		{
            m_pTrendManager->Destroy();
		}

		public int GetAxeCount()
		{
			int axisCount = (int)(m_pTrendManager->GetAxisCount());
			return axisCount;
		}

		public void DestroyAxes()
		{
            if (m_pTrendManager->DestroyAxes() == 0)
            {
				throw new InvalidOperationException("m_pTrendManager->DestroyAxises()");
			}
        }

		public int GetTagCount()
		{	
			int tagCount = (int)m_pTrendManager->GetTagCount();
			return tagCount;
		}

		#region Destructor
		
		// Protected implementation of Dispose pattern. 
		protected void Dispose(bool b)
		{
			// Both branches call TrendManager_Dispose, so disposal does the same work however it
			// is reached.
			if (b)
				this.TrendManager_Dispose();
			else 
			{
				this.TrendManager_Dispose();
			}
		}

        #endregion
    }
};
