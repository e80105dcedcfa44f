using System;
using System.Collections.Generic;

namespace ObbeRa
{
    /// <summary>
    /// Summary description for RALROTIXObjectManager.
    /// </summary>
    internal sealed unsafe partial class RALROTIXObjectManager: ISDKOObjectManager, IDisposable
    {
        #region ISDKOObjectManager Members
        private KeyValuePair<ISDKOObject, IntPtr> m_LongTrendObject;
        private KeyValuePair<ISDKOObject, IntPtr> m_InstantTrendObject;
        #region Destructor

        // Protected implementation of Dispose pattern. 
        protected void Dispose(bool b)
        {
            // Disposal simply clears both slots, destroying any native objects still held.
            if (b)
                this.RALROTIXObjectManager_Dispose();
            else
            {
                this.RALROTIXObjectManager_Dispose();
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
        private void RALROTIXObjectManager_Dispose()
        {
            Clear();
        }

        #endregion

        public global::ISDKOObject* GetRALROTIXObject(ISDKOObject RALROTIXObject)
        {
            // Matches by reference on the managed key; the instant-trend slot is checked first,
            // and an unknown object yields null.
            if (m_InstantTrendObject.Key == RALROTIXObject)
            {
                return(global::ISDKOObject*)m_InstantTrendObject.Value.ToPointer();
            }

            if (m_LongTrendObject.Key == RALROTIXObject)
            {
                return(global::ISDKOObject*)m_LongTrendObject.Value.ToPointer();
            }
            return null;
        }

        #endregion
        public void Clear()
        {
            // A zero pointer marks an empty slot, so Clear can run repeatedly and on a fresh
            // instance.
            if (m_InstantTrendObject.Value != new IntPtr(0))
            {
                ((CSDKOObjectImpl*)m_InstantTrendObject.Value.ToPointer())->DestroyObject(1u);
            }
            // Key and pointer are reset together so GetRALROTIXObject cannot hand back a destroyed
            // native object.
            m_InstantTrendObject = new KeyValuePair<ISDKOObject, IntPtr>(null, new IntPtr(0));

            if (m_LongTrendObject.Value != new IntPtr(0))
            {
                ((CSDKOObjectImpl*)m_LongTrendObject.Value.ToPointer())->DestroyObject(1u);
            }
            m_LongTrendObject = new KeyValuePair<ISDKOObject, IntPtr>(null, new IntPtr(0));
        }
    }
};
