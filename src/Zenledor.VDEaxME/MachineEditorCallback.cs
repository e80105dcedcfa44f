/*
 * Relays the machine editor grid's COM state notifications to .NET events. A selection raises
 * EditorPointSelected with the object as an IPoint, a deletion is ignored, and every other state
 * raises EditorDataChanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Jalveno_MachineEditorLib;



namespace Zenledor.VDEaxME
{
    public class MachineEditorCallback : IMachineCallback
    {
        public event System.EventHandler<PointSelectedEventArgs> EditorPointSelected;
        public event System.EventHandler EditorDataChanged;

        void IMachineCallback.StateChanged(uint eState, object pIObject)
        {
            switch (eState)
            {
                case (uint)_MACHINE_CALLBACK_STATES.MEC_STATE_SELECTED:
                    // Handlers are optional; with none attached, the state is still handled and
                    // the release below still runs.
                    if (EditorPointSelected != null)
                        EditorPointSelected(this, new PointSelectedEventArgs(pIObject));
                    break;

                // Returns before the release below, so a deleted object's reference is left as it
                // is.
                case (uint)_MACHINE_CALLBACK_STATES.MEC_STATE_DELETED:
                    // system's object deleted
                    return;

                default:
                    // data changed
                    if (EditorDataChanged != null)
                        EditorDataChanged(this, EventArgs.Empty);
                    break;
            }

            // release bacause was addreft from COM Outer
            Marshal.Release(Marshal.GetIUnknownForObject(pIObject));
        }

        public class PointSelectedEventArgs : EventArgs
        {
            public readonly IPoint Point;

            public PointSelectedEventArgs(object pIObject)
            {
                // Point is null when the object does not implement IPoint.
                Point = pIObject as IPoint;
            }
        }
    }
}
