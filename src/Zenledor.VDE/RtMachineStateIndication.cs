/*
 * A tool strip item that paints two indicators side by side inside a disabled push-button frame:
 * on the left, a gradient circle coloured by machine state, and on the right, an icon for the
 * machine regime. Setting MachineState or MachineRegime hands the value to a nested renderer,
 * which also looks up a display name in the reference tables given through SetRefTables. While its
 * table is null, a renderer ignores new values. Mouse movement works out which half is under the
 * pointer and shows that renderer's text as a tooltip. The item's size is worked out from the
 * regime icon size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms.VisualStyles;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    class RtMachineStateIndication : ToolStripItem
    {
        /// <summary>
        /// Each renderer keeps its own current value and display text, and draws itself into
        /// whatever rectangle OnPaint gives it.
        /// </summary>
        private readonly MachineStateRenderer _machineStateRenderer = new MachineStateRenderer();
        private readonly MachineRegimeRenderer _machineRegimeRenderer = new MachineRegimeRenderer();
        private readonly ToolTip _toolTip = new ToolTip();

        /// <summary>
        /// Trimmed from the top and bottom before the frame is drawn, and from the left and right
        /// of the frame before the indicators are laid out.
        /// </summary>
        private readonly int _VSpace = 4;   // vertical spacing
        private readonly int _HSpace = 4;   // horisontal spacing

        /// <summary>
        /// These record which half's tooltip is showing, so moving within the same half does not
        /// show it again; OnMouseLeave clears both.
        /// </summary>
        private bool _toolTipStateShown = false;
        private bool _toolTipRegimeShown = false;

        public RtMachineStateIndication()
        {
            InitializeItem();
        }

        /// <summary>
        /// Passing null makes a renderer fall back to the unknown text but keeps its current value;
        /// a non-null table does not update the text until the value next changes.
        /// </summary>
        public void SetRefTables(VDEFacade.RefTableMachineStates machineStateTypes, VDEFacade.RefTableMachineRegimes machineRegimeTypes)
        {
            _machineStateRenderer.RefMachineStateTypes = machineStateTypes;
            _machineRegimeRenderer.RefMachineRegimeTypes = machineRegimeTypes;
        }

        public MachineStateTypes MachineState
        {
            get { return _machineStateRenderer.MachineState; }
            set
            {
                // Invalidate runs whenever the value differs, even if the renderer has no table
                // yet and drops the value, so the repaint then shows the old state.
                if (_machineStateRenderer.MachineState != value)
                {
                    _machineStateRenderer.MachineState = value;
                    Invalidate();
                }
            }
        }

        public MachineRegimeTypes MachineRegime
        {
            get { return _machineRegimeRenderer.MachineRegime; }
            set
            {
                if (_machineRegimeRenderer.MachineRegime != value)
                {
                    _machineRegimeRenderer.MachineRegime = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The constraining size is ignored, so the item always asks for the size computed from the
        /// regime icon.
        /// </summary>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            return PreferredSize;
        }

        /// <summary>
        /// Layout example for a 64x28 item: vertical trimming gives y 4, height 20, which is where
        /// the frame goes; horizontal trimming gives x 4, width 56; the state half is then x 4,
        /// width 28, and the regime half is offset by 28 to x 32.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // if we are not in a parent, we can't paint yet
            if (Owner == null) return;

            Graphics g = e.Graphics;

            Rectangle bounds = Bounds;
            // Bounds is in owner coordinates, while e.Graphics draws relative to the item, so the
            // location is cleared.
            bounds.Location = Point.Empty;

            // align vertically
            bounds.Inflate(0, -_VSpace);
            DrawGroupBox(g, bounds);
            bounds.Inflate(-_HSpace, 0);

            Rectangle stateRect = bounds;
            stateRect.Width = bounds.Width / 2;
            _machineStateRenderer.Draw(g, stateRect);

            Rectangle regimeRect = stateRect;
            regimeRect.Offset(bounds.Width / 2, 0);
            _machineRegimeRenderer.Draw(g, regimeRect);
        }

        /// <summary>
        /// The hit test uses the item's full bounds split in half, not the trimmed halves used when
        /// painting; for a 64-wide item, any x below 32 counts as the state half.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mea)
        {
            if (ToolTipEnabled)
            {
                Rectangle stateRect = Bounds;
                stateRect.Location = Point.Empty;
                stateRect.Width /= 2;
                if (stateRect.Contains(mea.Location))
                {
                    if (!_toolTipStateShown)
                    {
                        // The rectangle is moved to Bounds.Location so that ShowToolTip places the
                        // tooltip in the owner's coordinates.
                        Rectangle bounds = Bounds;
                        stateRect.Location = bounds.Location;
                        ShowToolTip(stateRect, _machineStateRenderer.MachineStateText);
                        _toolTipRegimeShown = false;
                        _toolTipStateShown = true;
                    }
                }
                else
                {
                    // Every point outside the state half, including the right half and anything
                    // past it, shows the regime tooltip.
                    if (!_toolTipRegimeShown)
                    {
                        Rectangle bounds = Bounds;
                        stateRect.Location = bounds.Location;
                        Rectangle regimeRect = stateRect;
                        regimeRect.Offset(Bounds.Width / 2, 0);
                        ShowToolTip(regimeRect, _machineRegimeRenderer.MachineRegimeText);
                        _toolTipRegimeShown = true;
                        _toolTipStateShown = false;
                    }
                }
            }
            base.OnMouseMove(mea);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _toolTipRegimeShown = false;
            _toolTipStateShown = false;

            _toolTip.Active = false;
            base.OnMouseLeave(e);
        }
        
        /// <summary>
        /// True only when the owner shows item tooltips and the text that the standard tooltip
        /// would use is empty: Text when AutoToolTip is set, ToolTipText otherwise.
        /// </summary>
        protected bool ToolTipEnabled
        {
            get
            {
                if (Owner == null)
                    return false;

                if (!Owner.ShowItemToolTips)
                    return false;

                if (AutoToolTip)
                    return (Text == null || Text.Length == 0);
                else
                    return (ToolTipText == null || ToolTipText.Length == 0);
            }
        }

        /// <summary>
        /// The tooltip is turned off and shown with an empty string, then turned back on and shown
        /// at the rectangle's bottom-right corner for 1000 milliseconds.
        /// </summary>
        private void ShowToolTip(Rectangle rect, string message)
        {
            Control c = Owner;
            if (c == null)
                return;

            _toolTip.Active = false;
            _toolTip.Show("", c);
            _toolTip.Active = true;
            _toolTip.Show(message, c, rect.Right, rect.Bottom, 1000);
        }

        private void InitializeItem()
        {
            // This runs in the constructor, before the item has an Owner, so PreferredSize uses
            // the large icon size here.
            Size = PreferredSize;
            AutoSize = true;
            // With DisplayStyle set to None, the base item draws no text or image of its own over
            // the custom painting.
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        /// <summary>
        /// Example with a 24x24 icon: Padding(-2) has size (-4,-4), so subtracting it gives 28x28;
        /// the width then becomes 2*(28+4) = 64, giving 64x28. With a 16x16 small icon the result
        /// is 48x20. The small icon is chosen when the owner's image list is smaller than the large
        /// icon in either dimension.
        /// </summary>
        private Size PreferredSize
        {
            get
            {
                Size iconSize = _machineRegimeRenderer.IconSize;
                if (Owner != null && Owner.ImageList != null)
                {
                    if (Owner.ImageList.ImageSize.Height < iconSize.Height ||
                        Owner.ImageList.ImageSize.Width  < iconSize.Width)
                    {
                        iconSize = _machineRegimeRenderer.SmallIconSize;
                    }
                }
                iconSize -= _machineRegimeRenderer.Padding.Size;
                iconSize.Width = 2 * (iconSize.Height + _HSpace);
                return iconSize;
            }
        }

        private static void DrawGroupBox(Graphics g, Rectangle bounds)
        {
            // A disabled push button serves only as a sunken background frame behind both
            // indicators.
            ButtonRenderer.DrawButton(g, bounds, PushButtonState.Disabled);
        }

        class MachineStateRenderer
        {
            /// <summary>
            /// These static pens are shared by every instance and are used for the rim drawn around
            /// the circle.
            /// </summary>
            private static readonly Pen _boundsPenLight = new Pen(ControlPaint.Light(Color.Black, 1.0f));
            private static readonly Pen _boundsPenDark = new Pen(ControlPaint.Dark(Color.Black, 0.0f));

            private MachineStateTypes _machineState = MachineStateTypes.Unknown;
            private string _machineStateText = ResourceLoaderStr.GetString("tbbMachineStateTypeUnknown");
            /// <summary>
            /// Negative padding makes Draw shrink the squared rectangle by 4 on each side.
            /// </summary>
            private Padding _padding = new Padding(-4);
        
            /// <summary>
            /// Saves the graphics smoothing mode and restores it on Dispose, so anti-aliasing
            /// applies only inside Draw's using block.
            /// </summary>
            class AntiAliasHelper : IDisposable
            {
                private readonly Graphics _g;
                private readonly SmoothingMode _oldMode;

                public AntiAliasHelper(Graphics g)
                {
                    _g = g;
                    _oldMode = g.SmoothingMode;
                    _g.SmoothingMode = SmoothingMode.AntiAlias;
                }

                public void Dispose()
                {
                    _g.SmoothingMode = _oldMode;
                }
            }

            public VDEFacade.RefTableMachineStates RefMachineStateTypes
            {
                set
                {
                    m_MachineStateTypes = value;
                    if (m_MachineStateTypes == null)
                        _machineStateText = ResourceLoaderStr.GetString("tbbMachineStateTypeUnknown");
                }
            }
            
            private VDEFacade.RefTableMachineStates m_MachineStateTypes;

            public MachineStateTypes MachineState
            {
                get { return _machineState; }
                set
                {
                    // With no table, the value is dropped rather than stored. For example, setting
                    // Normal before SetRefTables leaves the state as Unknown. A value missing from
                    // the table gets the text "?(n)", where n is its integer value.
                    if( _machineState != value)
                    {
                        if (m_MachineStateTypes == null)
                            return;
                        _machineState = value;
                        VDEFacade.RefTableMachineState machineState = m_MachineStateTypes.GetMachineState(_machineState);
                        _machineStateText = machineState != null ? machineState.Name : string.Format("?({0})", (int)_machineState);
                    }
                }
            }

            public string MachineStateText
            {
                get { return StateText; }
            }

            /// <summary>
            /// In the 64x28 example, the 28x20 state half has diff 8, so it becomes 20x20 at x 8;
            /// the padding then shrinks it to 12x12 at (12,8), centred in the square.
            /// </summary>
            public void Draw(Graphics g, Rectangle bounds)
            {
                using (new AntiAliasHelper(g))
                {
                    // make square
                    int diff = (bounds.Width - bounds.Height);
                    if (diff > 0)
                    {
                        bounds.Width -= diff;
                        bounds.Offset(diff / 2, 0);
                    }
                    else
                    {
                        // When the rectangle is taller than it is wide, diff is zero or negative:
                        // the height shrinks by the excess and the rectangle moves down half of
                        // it. For example, 20x30 becomes 20x20, moved down 5.
                        bounds.Height += diff;
                        bounds.Offset(0, -diff / 2);
                    }
                    bounds.Size += _padding.Size;
                    bounds.Offset(-_padding.Left, -_padding.Top);

                    // The brush is disposed after use. The ellipse gets three outlines: a light
                    // one 1 pixel inside, a dark one on the edge, and a light one 1 pixel outside,
                    // which together form a rim.
                    using (LinearGradientBrush stateBrush = GetGradientBrush(bounds))
                    {
                        g.FillEllipse(stateBrush, bounds);

                        Rectangle innerBounds = bounds;
                        innerBounds.Inflate(-1, -1);

                        g.DrawEllipse(_boundsPenLight, innerBounds);
                        g.DrawEllipse(_boundsPenDark, bounds);

                        Rectangle outerBounds = bounds;
                        outerBounds.Inflate(+1, +1);
                        g.DrawEllipse(_boundsPenLight, outerBounds);
                    }
                }
            }

            private LinearGradientBrush GetGradientBrush(Rectangle bounds)
            {
                Color tc = Color.LightGray;
                Color bc = Color.Gray;
                // An angle of 360 degrees is the same as 0, so the gradient runs horizontally from
                // tc on the left to bc on the right.
                const float angle = 360f;

                // Unknown, and any state not listed here, keeps the gray gradient.
                switch (_machineState)
                {
                    case MachineStateTypes.Normal:
                        tc = Color.LightGreen;
                        bc = Color.Green;
                        break;
                    case MachineStateTypes.ToWarning:
                        tc = Color.LightYellow;
                        bc = Color.Yellow;
                        break;
                    case MachineStateTypes.ToFault:
                        tc = Color.Pink;
                        bc = Color.Red;
                        break;
                }

                return new LinearGradientBrush(bounds, tc, bc, angle);
            }

            private string StateText
            {
                get { return _machineStateText; }
            }
        }

        class MachineRegimeRenderer
        {
            private MachineRegimeTypes _machineRegime = MachineRegimeTypes.Unknown;
            private string _machineRegimeText = ResourceLoaderStr.GetString("tbbMachineRegimeTypeUnknown");
            private Padding _padding = new Padding(-2);
            private readonly Image _imgRunning;
            private readonly Image _imgRunning_small;
            private readonly Image _imgStopped;
            private readonly Image _imgStopped_small;
            private readonly Image _imgUnknown;
            private readonly Image _imgUnknown_small;
            private readonly ImageAttributes _imgAttr = new ImageAttributes();

            public MachineRegimeRenderer()
            {
                // When drawn with these attributes, pixels of exactly this colour become
                // transparent.
                _imgAttr.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255));

                _imgRunning = ResourceLoaderGra.GetBitmap("MachineRegimeTypeRunning_24x24");
                _imgStopped = ResourceLoaderGra.GetBitmap("MachineRegimeTypeStopped_24x24");
                _imgUnknown = ResourceLoaderGra.GetBitmap("MachineRegimeTypeUnknown_24x24");
                _imgRunning_small = ResourceLoaderGra.GetBitmap("MachineRegimeTypeRunning_16x16");
                _imgStopped_small = ResourceLoaderGra.GetBitmap("MachineRegimeTypeStopped_16x16");
                _imgUnknown_small = ResourceLoaderGra.GetBitmap("MachineRegimeTypeUnknown_16x16");
            }

            /// <summary>
            /// Follows the same rules as the state table setter: null resets the text, and a new
            /// table does not update the text until the regime next changes.
            /// </summary>
            public VDEFacade.RefTableMachineRegimes RefMachineRegimeTypes
            {
                set
                {
                    m_MachineRegimeTypes = value;
                    if (m_MachineRegimeTypes == null)
                        _machineRegimeText = ResourceLoaderStr.GetString("tbbMachineRegimeTypeUnknown");
                }
            }
            
            private VDEFacade.RefTableMachineRegimes m_MachineRegimeTypes;

            public MachineRegimeTypes MachineRegime
            {
                get { return _machineRegime; }
                set
                {
                    // As with the state, a value set before the table is present is dropped. A
                    // regime missing from the table gets the text "?(n)".
                    if( _machineRegime != value)
                    {
                        if (m_MachineRegimeTypes == null)
                            return;
                        _machineRegime = value;
                        VDEFacade.RefTableMachineRegime machineRegime = m_MachineRegimeTypes.GetMachineRegime(_machineRegime);
                        _machineRegimeText = machineRegime != null ? machineRegime.Name : string.Format("?({0})", (int)_machineRegime);
                    }
                }
            }

            public string MachineRegimeText
            {
                get { return RegimeText; }
            }

            public Padding Padding
            {
                get { return _padding; }
            }

            /// <summary>
            /// Both sizes come from the Unknown images; PreferredSize uses them on the assumption
            /// that all regime images match.
            /// </summary>
            public Size IconSize
            {
                get { return _imgUnknown.Size; }
            }
            
            public Size SmallIconSize
            {
                get { return _imgUnknown_small.Size; }
            }

            /// <summary>
            /// Continuing the 64x28 example, the regime half at x 32, width 28 is squared to 20x20
            /// at x 36, then shrunk by the -2 padding to 16x16 at (38,6). This is smaller than a
            /// 24x24 large image, so the small image is chosen.
            /// </summary>
            public void Draw(Graphics g, Rectangle bounds)
            {
                int diff = (bounds.Width - bounds.Height);
                if (diff > 0)
                {
                    bounds.Width -= diff;
                    bounds.Offset(diff / 2, 0);
                }
                else
                {
                    bounds.Height += diff;
                    bounds.Offset(0, -diff / 2);
                }
                bounds.Size += _padding.Size;
                bounds.Offset(-_padding.Left, -_padding.Top);

                Image imgRegime = GetRegimeImage(bounds);
                // The whole source image is scaled into the target rectangle, so whichever image
                // is chosen is stretched or shrunk to fit exactly.
                g.DrawImage(imgRegime, bounds, 0, 0, imgRegime.Width, imgRegime.Height, 
                    GraphicsUnit.Pixel, _imgAttr);
            }

            private Image GetRegimeImage(Rectangle bounds)
            {
                switch (_machineRegime)
                {
                    case MachineRegimeTypes.Running:
                        return GetAppropriateImage(_imgRunning_small, _imgRunning, bounds);
                    case MachineRegimeTypes.Stopped:
                        return GetAppropriateImage(_imgStopped_small, _imgStopped, bounds);
                    default:
                        // Unknown, and any regime not listed here, uses the Unknown images.
                        return GetAppropriateImage(_imgUnknown_small, _imgUnknown, bounds);
                }
            }

            /// <summary>
            /// The large image is used only if it fits in both width and height; otherwise the
            /// small image is used, even if it too is larger than the bounds.
            /// </summary>
            private static Image GetAppropriateImage(Image imgSmall, Image imgLarge, Rectangle bounds)
            {
                Size sz = bounds.Size;
                return sz.Height >= imgLarge.Size.Height &&
                       sz.Width  >= imgLarge.Size.Width 
                            ? imgLarge
                            : imgSmall;
            }

            private string RegimeText
            {
                get { return _machineRegimeText; }
            }
        }
    }
}
