/*
 * Wraps a single float handed to COM scripts. The constructor sets the value once, and afterwards
 * it can only be read.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
    /// <summary>
    /// Summary description for ScalarParameter.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("F5D3D2A4-2A15-4F8F-89D5-E0F1D6CD1559")]
    public class ScalarParameter
    {
        private float m_Value;

        public ScalarParameter(float value)
        {
            m_Value = value;
        }

        /// <summary>
        /// Value
        /// </summary>
        [DispId(0)]
        public float Value
        {
            // DispId 0 marks Value as the default member for late-bound callers.
            get { return m_Value; }
        }
    }
}
