/*
 * Turns the signal view control's raw COM event payloads into sealed EventArgs objects whose
 * readonly fields are filled once in the constructor. The constructors are internal, so only this
 * assembly can build these objects from control events. Each field is an int, float, bool or enum,
 * so the values stay fixed after construction.
 */
using System;


using System.Windows.Forms;

using AxASTD_SVO;
using ASTD_SVO;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;


using Zenledor.VDEHModel;

namespace Zenledor.VDEaxSVO
{
    public sealed class ActiveSignalChangedEventArgs:EventArgs
    {
        public readonly int SignalId;
        internal ActiveSignalChangedEventArgs(_IAstd_SignalViewObjectEvents_activeSignalChangedEvent e)
        {
            // The id comes from the DataId attribute of the signal in the event; a null pSignal
            // would throw NullReferenceException here.
            this.SignalId = e.pSignal.Attributes.DataId;
        }
    }

    public sealed class RunSpeedValueChangedEventArgs:EventArgs
    {
        public readonly int SignalId;
        public readonly int RunSpeedId;
        public readonly float RunSpeedValue;

        internal RunSpeedValueChangedEventArgs(_IAstd_SignalViewObjectEvents_runSpeedValueChangedEvent e)
        {
            this.SignalId = e.nSignalIdent;
            this.RunSpeedId = e.nRunSpeedIdent;
            this.RunSpeedValue = e.rRunSpeedValue;
        }
    }

    public sealed class SignalSortChangedEventArgs:EventArgs
    {
        public readonly bool ByDateTimeFirstly;
        public readonly bool DateTimeAscending;
        public readonly bool RunSpeedAscending;

        internal SignalSortChangedEventArgs(_IAstd_SignalViewObjectEvents_signalSortChangedEvent e)
        {
            this.DateTimeAscending = e.fDateTimeAsc;
            this.RunSpeedAscending = e.fRunSpeedAsc;
            // Any dwType value other than 1 leaves ByDateTimeFirstly false.
            this.ByDateTimeFirstly = (e.dwType == 1); // See the SVO docs why '1'
        }
    }

    public sealed class SignalTypeChangedEventArgs:EventArgs
    {
        public readonly ViewSignalType SignalType;

        internal SignalTypeChangedEventArgs(_IAstd_SignalViewObjectEvents_signalTypeChangedEvent e)
        {
            // The cast is unchecked, so a value outside 0–3 gives an unnamed ViewSignalType value
            // instead of an exception.
            this.SignalType = (ViewSignalType) e.nSignalType;
        }

        public enum ViewSignalType
        {
            Wave         = 0,
            Spectrum     = 1,
            EnvSpectrum  = 2,
            Cepstrum     = 3,
        }
    }

    public sealed class UnitTypeChangedEventArgs:EventArgs
    {
        public readonly UnitTypes UnitType;

        internal UnitTypeChangedEventArgs(_IAstd_SignalViewObjectEvents_unitTypeChangedEvent e)
        {
            // The cast is unchecked, so an unknown unit code becomes an unnamed UnitTypes value.
            this.UnitType = (UnitTypes)e.nUnitType;
        }
    }
}
