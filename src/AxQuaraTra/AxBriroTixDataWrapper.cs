/*
 * Holds two sets of shaft graph series, a main one and a reference one, as pinned copies whose
 * addresses are handed to an IShaftCLVO_Data target. SetGraphData and SetRefGraphData each build a
 * fresh GraphData through SetTargetGraphData. SetTargetGraphData copies the requested window of
 * each array, pins the copies and passes their addresses to the given target. The copies must stay
 * pinned while the target may read them, and Clear unpins them and drops the arrays. If copying or
 * handing over fails, the target and the half-built GraphData are both cleared and the exception
 * is passed on.
 */
namespace AxQuaraTra
{
    using QuaraTra;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public class AxBriroTixDataWrapper
    {
        /// <summary>
        /// Both fields start as empty GraphData instances, so Graph and RefGraph are never null.
        /// Each is replaced only after SetTargetGraphData returns.
        /// </summary>
        private GraphData m_Graph;
        private GraphData m_RefGraph;

        public AxBriroTixDataWrapper()
        {
            this.m_Graph = new GraphData();
            this.m_RefGraph = new GraphData();
        }

        /// <summary>
        /// Builds into a new GraphData rather than the stored one, so a failure leaves the current
        /// Graph or RefGraph as it was, because the caller assigns only on success.
        /// </summary>
        private static GraphData SetTargetGraphData(IShaftCLVO_Data target, double[] times, float[] frequencies, float[] values1, float[] values2, int from, int to)
        {
            GraphData data = new GraphData();
            try
            {
                data.SetData(target, times, frequencies, values1, values2, from, to);
                return data;
            }
            catch (Exception)
            {
                // Clear on the partial data frees whichever handles were already pinned and resets
                // it. For example, times and values1 are freed when copying values2 throws. The
                // original exception is then rethrown.
                target.Clear();
                data.Clear();
                throw;
            }
        }

        public GraphData Graph =>
            this.m_Graph;

        public GraphData RefGraph =>
            this.m_RefGraph;

        public void SetGraphData(IShaftCLVO_Data target, double[] times, float[] frequencies, float[] values1, float[] values2, int from, int to)
        {
            this.m_Graph = SetTargetGraphData(target, times, frequencies, values1, values2, from, to);
        }

        public void SetRefGraphData(IShaftCLVO_Data target, double[] times, float[] frequencies, float[] values1, float[] values2, int from, int to)
        {
            this.m_RefGraph = SetTargetGraphData(target, times, frequencies, values1, values2, from, to);
        }

        public class GraphData
        {
            /// <summary>
            /// m_Count is 0 and the arrays are null until SetData runs, and again after Clear.
            /// </summary>
            private int m_Count;
            private double[] m_Times;
            private float[] m_Frequencies;
            private float[] m_Values1;
            private float[] m_Values2;
            /// <summary>
            /// Each handle pins the array beside it so its address stays fixed while the target
            /// reads it. A handle that was never allocated means that series was not set.
            /// </summary>
            private GCHandle m_TimesHandle;
            private GCHandle m_FrequenciesHandle;
            private GCHandle m_Values1Handle;
            private GCHandle m_Values2Handle;

            /// <summary>
            /// Frees only handles that are allocated, so Clear can run twice, or after SetData
            /// failed part way, without freeing a handle twice.
            /// </summary>
            public void Clear()
            {
                if (this.m_TimesHandle.IsAllocated)
                {
                    this.m_TimesHandle.Free();
                }
                if (this.m_FrequenciesHandle.IsAllocated)
                {
                    this.m_FrequenciesHandle.Free();
                }
                if (this.m_Values1Handle.IsAllocated)
                {
                    this.m_Values1Handle.Free();
                }
                if (this.m_Values2Handle.IsAllocated)
                {
                    this.m_Values2Handle.Free();
                }
                this.m_Count = 0;
                this.m_Times = null;
                this.m_Frequencies = null;
                this.m_Values1 = null;
                this.m_Values2 = null;
            }

            /// <summary>
            /// Copies the inclusive window from..to of each series, pins the copies and passes
            /// their addresses to target: times, values1 and values2 as channels 1 and 2, and the
            /// frequencies as rotation values when there are any. The copies stay pinned until
            /// Clear, because target reads them through these addresses.
            /// </summary>
            public unsafe void SetData(IShaftCLVO_Data target, double[] times, float[] frequencies, float[] values1, float[] values2, int from, int to)
            {
                // The window is inclusive at both ends: from 10 and to 14 give a count of 5 and
                // copy elements 10 to 14. Array.Copy throws when from plus count runs past a
                // source array. A negative count, when to is below from minus one, makes the array
                // allocation throw.
                int count = (to - from) + 1;
                this.m_Times = new double[count];
                Array.Copy(times, from, this.m_Times, 0, count);
                this.m_TimesHandle = GCHandle.Alloc(this.m_Times, GCHandleType.Pinned);
                this.m_Values1 = new float[count];
                Array.Copy(values1, from, this.m_Values1, 0, count);
                this.m_Values1Handle = GCHandle.Alloc(this.m_Values1, GCHandleType.Pinned);
                this.m_Values2 = new float[count];
                Array.Copy(values2, from, this.m_Values2, 0, count);
                this.m_Values2Handle = GCHandle.Alloc(this.m_Values2, GCHandleType.Pinned);
                // Frequencies are optional. When they are null, no copy or handle is made and
                // target gets no rotation values.
                if (frequencies != null)
                {
                    this.m_Frequencies = new float[count];
                    Array.Copy(frequencies, from, this.m_Frequencies, 0, count);
                    this.m_FrequenciesHandle = GCHandle.Alloc(this.m_Frequencies, GCHandleType.Pinned);
                }
                this.m_Count = count;

                // Each ref *pointer passes the first element of a pinned copy by reference, so
                // target reads the same memory the Safe arrays expose.
                target.ValueCount = count;
                target.set_TimeValues(ref *this.Times);
                target.set_ChannelCLValues(1, ref *this.Values1);
                target.set_ChannelCLValues(2, ref *this.Values2);
                if (this.m_Frequencies != null)
                {
                    target.set_RotationValues(ref *this.Frequencies);
                }
            }

            public int Count =>
                this.m_Count;

            /// <summary>
            /// The Safe properties return the pinned arrays themselves, so writing into them
            /// changes what target sees through its addresses.
            /// </summary>
            public double[] SafeTimes =>
                this.m_Times;

            public float[] SafeFrequencies =>
                this.m_Frequencies;

            public float[] SafeValues1 =>
                this.m_Values1;

            public float[] SafeValues2 =>
                this.m_Values2;

            /// <summary>
            /// The pointer properties read the handles, so they only work between SetData and
            /// Clear. Frequencies also needs non-null frequencies, since AddrOfPinnedObject fails
            /// on a handle that was never allocated.
            /// </summary>
            public unsafe double* Times =>
                ((double*) this.m_TimesHandle.AddrOfPinnedObject().ToPointer());

            public unsafe float* Frequencies =>
                ((float*) this.m_FrequenciesHandle.AddrOfPinnedObject().ToPointer());

            public unsafe float* Values1 =>
                ((float*) this.m_Values1Handle.AddrOfPinnedObject().ToPointer());

            public unsafe float* Values2 =>
                ((float*) this.m_Values2Handle.AddrOfPinnedObject().ToPointer());
        }
    }
}
