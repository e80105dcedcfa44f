/*
 * Defines the shared vocabulary of the editors' public surface: image slots and user actions as
 * enums, the handler signatures used by IPEEvents, and interfaces for reference tables and UI
 * wiring. A host loads reference items through IPERefTables, registers pictures per PEImage slot
 * and binds its own controls to PEUserAction values through IPEUISetup. Both enums list older
 * alias names after their main members. An alias has the same underlying value as its target, so
 * either name compares equal.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.PointEditors
{       //Enumerations
        /// <summary>
        /// Image slots a host fills with LoadImage; members count up from Wave = 0 in order, so
        /// EditCreate is 10 and EditMoveDown is 17.
        /// </summary>
        public enum PEImage
        {
                                        //  VisibleInContextMenu

                Wave,                   //  - it has sense for IPEParameterCA only
                Envelope,               //  " - " -
                DirectionV,
                DirectionH,
                DirectionA,
                DirectionXY,
                Spectrum,               //  " - " -
                EnvSpectrum,            //  " - " -

                Parameter,            
                Formula,
                EditCreate,
                EditCopy,
                EditPaste,
                EditDelete,
                EditUndo,
                EditRedo,
                EditMoveUp,
                EditMoveDown,
                /// <summary>
                /// Aliases add no new values: IdDelete and DELETE both equal EditDelete (13).
                /// ToString on a value shared by several names may return any of them, so compare
                /// or store the number, not the text.
                /// </summary>
                WAVE = Wave,
                ENVELOPE = Envelope,
                DIRECTION_VERTICAL = DirectionV,
                DIRECTION_HORIZONTAL = DirectionH,
                DIRECTION_AXIAL = DirectionA,
                DIRECTION_ORBIT = DirectionXY,
                SigSpectrum = Spectrum,
                SIGNAL_ADD = EditCreate,
                IdAddSignal = EditCreate,
                IdCopy = EditCopy,
                IdPaste = EditPaste,
                DELETE = EditDelete,
                IdDelete = EditDelete,
                UNDO = EditUndo,
                IdUndo = EditUndo,
                REDO = EditRedo,
                IdRedo = EditRedo,
                IdMoveUp = EditMoveUp,
                IdMoveDown = EditMoveDown,

        } //PEImage

        /// <summary>
        /// Actions a host control can be bound to; channel actions take 0 to 3, parameter creation
        /// actions 4 to 19 and the common edit actions 20 to 26.
        /// </summary>
        public enum PEUserAction
        {
                //!!PECA - only Channels-Additional
                CreateVertChannel,
                CreateHorChannel,
                CreateAxialChannel,
                CreateOrbit,

                //!!PEPA - only Parameters-Additional
                CreateAbsBand,
                CreateRelBandHz,
                CreateRelBandPerc,
                CreateRemainBand,

                CreateModulFactorHz,
                CreateModulFactorPerc,

                CreateAverage,
                CreatePeak,
                CreatePkPk,
                CreateCrest,
                CreateKurtosis,
                CreateSkewness,
                CreateEqPeak,
                CreateEqPeakPeak,
                CreateWaveRms,
                CreateFormula,

                //Common Menu at both PEPA and also PECA
                EditCopy,
                EditPaste,
                EditDelete,
                EditUndo,
                EditRedo,
                EditMoveUp,
                EditMoveDown,
                /// <summary>
                /// Each alias below equals its main member, for example DataFormFormula is
                /// CreateFormula (19).
                /// </summary>
                ADD_SIGNAL_VERTICAL = CreateVertChannel,
                ADD_SIGNAL_HORIZONTAL = CreateHorChannel,
                ADD_SIGNAL_AXIAL = CreateAxialChannel,
                ADD_SIGNAL_ORBIT = CreateOrbit,
                DELETE_SIGNALS = EditDelete,
                UNDO_SIGNALS = EditUndo,
                REDO_SIGNALS = EditRedo,
                DataFormAbsBand = CreateAbsBand,
                DataFormRelBand = CreateRelBandHz,
                DataFormRelBandPerc = CreateRelBandPerc,
                DataFormRemBand = CreateRemainBand,
                DataFormModFactorHz = CreateModulFactorHz,
                DataFormModFactorPerc = CreateModulFactorPerc,
                DataFormAverage = CreateAverage,
                DataFormPeak = CreatePeak,
                DataFormPeakPeak = CreatePkPk,
                DataFormCrest = CreateCrest,
                DataFormKurt = CreateKurtosis,
                DataFormSkew = CreateSkewness,
                DataFormEqPeak = CreateEqPeak,
                DataFormEqPeakPeak = CreateEqPeakPeak,
                DataFormWaveRms = CreateWaveRms,
                DataFormFormula = CreateFormula,
        } //PEUserAction

        //Delegates
        public delegate void PEExceptionHandler(object sender, Exception e);
        public delegate void PEDataChangedHandler(object sender, EventArgs e);
        public delegate void PEEditFormulaEventHandler(object sender, PEEditFormulaEventArgs e);

        //-----------------------------------------------------------------> IInt

        public interface IPERefTables
        {
            void LoadUnits(PERefTItem[] Items);
            void LoadDirections(PERefTItem[] Items);
            void LoadAverageTypes(PERefTItem[] Items);
            void LoadSyncTypes(PERefTItem[] Items);
            void LoadWindowTypes(PERefTItem[] Items);
        } //IPERefTables

        public interface IPEUISetup
        {
            /// <summary>
            /// Ties a host-supplied control, passed untyped as object, to one action;
            /// UnbindFromAction removes that tie by the action alone.
            /// </summary>
            void BindToAction(PEUserAction ActionID, object Button);
            void UnbindFromAction(PEUserAction ActionID);
            void LoadImage(PEImage ImageID, Image Img);
            void SetupMenu(Boolean ShowImages, Boolean ShowHotkeys);
        } //IPEUISetup
        
        //-----------------------------------------------------------------> AOp
}
