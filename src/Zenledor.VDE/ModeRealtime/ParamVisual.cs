/*
 * A single row in the parameter list: a description label, a value label with its unit, a coloured
 * bar and a small round mark. The bar and the mark are painted straight onto the control surface
 * rather than being child controls. Hovering over the row or any of its labels selects it, and
 * leaving its client area deselects it; the Selected property does the same from code. Each change
 * raises OnParamVisualSelected or OnParamVisualDeselected. The nested shapes keep their own
 * rectangle and colour and repaint through CreateGraphics whenever a property changes and on every
 * Paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE.ModeRealtime {
public class ParamVisual : UserControl, IComparable<ParamVisual>, IEquatable<ParamVisual> {
	
	#region константы
	
	/// <summary>
	/// Bar heights in pixels. The selected bar (1) is thinner than the unselected one (3), and the
	/// selected drawing adds a 1 px frame around it.
	/// </summary>
	private const int HEIGHT_OF_SELECTED_CONTROL = 1;
	private const int HEIGHT_OF_UNSELECTED_CONTROL = 3;
	/// <summary>
	/// Divisors of the row width: the bar is a quarter of the width, and its left offset is a
	/// tenth.
	/// </summary>
	private const int WIDTH_PART_OF_OWNER = 4;
	private const int LEFT_SHIF_OF_OWNER = 10;
	/// <summary>
	/// The mark is drawn in a square with sides of twice this radius.
	/// </summary>
	private const int ROUND_RADIUS = 4;
	/// <summary>
	/// Mark colour until MarkColor is set.
	/// </summary>
	private readonly Color NOT_ACTIVATED_COLOR = Color.Transparent;
	
	#endregion

	private readonly long m_ControlID;
	private bool m_Selected;
	private Object m_Value;
	private string m_ValueAsText;
	private bool m_ShowText;
	
	private readonly FilledRectangle m_ColoredRectangle;
	private readonly FilledEllipse m_ColoredRound;
	
	public event EventHandler<System.EventArgs> OnParamVisualSelected;
	public event EventHandler<System.EventArgs> OnParamVisualDeselected;

	public ParamVisual(long controlID, Color barColor, string description, string dimension) {
		InitializeComponent();
		m_ControlID = controlID;
		Description = description;
		lblDimension.Text = dimension;
		m_ShowText = true;
		m_Value = null;
		ValueAsText = "";
		// At the designer size of 231 by 39 with a 17 px description label and the single border
		// still on, w = 57, leftBorder = 23 and middleVerticalOffset = 0 + 17 + 37 = 54, which
		// places the mark's top at (54 + 3) / 2 - 4 = 24.
		int w = Width / WIDTH_PART_OF_OWNER;
		int leftBorder = Width / LEFT_SHIF_OF_OWNER;
		int middleVerticalOffset = lblDescription.Top + lblDescription.Height + ClientRectangle.Height;
		m_ColoredRectangle = new FilledRectangle(this, new Rectangle(leftBorder, middleVerticalOffset, w, HEIGHT_OF_UNSELECTED_CONTROL), barColor);
		m_ColoredRound = new FilledEllipse(this, new Rectangle(ROUND_RADIUS, (middleVerticalOffset + HEIGHT_OF_UNSELECTED_CONTROL) / 2 - ROUND_RADIUS, ROUND_RADIUS * 2, ROUND_RADIUS * 2), NOT_ACTIVATED_COLOR);
		// Forces the unselected layout even though m_Selected is already false. The deselect event
		// it raises has no subscribers yet.
		_SelectDeselectViewer(false, true);
		// Hover and leave handlers go on every child label, so pointing at a label also selects
		// the row. The row's own handlers are attached in InitializeComponent.
		foreach(Control Ctl in Controls) {
			Ctl.MouseHover += new EventHandler(ParamVisual_MouseHover);
			Ctl.MouseLeave += new EventHandler(ParamVisual_MouseLeave);
		}
	}
	
	/// <summary>
	/// The int ID is widened to long, and both texts start empty.
	/// </summary>
	public ParamVisual(int controlID, Color barColor) : this(controlID, barColor, "", "") {
	}

	public string Description {
		get {
			return lblDescription.Text;
		}
		set {
			lblDescription.Text = value;
		}
	}

	public Color BarColor { 
		get {
			return m_ColoredRectangle.BackColor;
		}
	}
	
	/// <summary>
	/// Every row returns the same colour: the outer frame colour of a selected bar.
	/// </summary>
	public Color SelectedParamColor {
		get {
			return FilledRectangle.SELECTED_PARAM_COLOR;
		}
	}
	
	public long ControlID { 
		get {
			return m_ControlID;
		}
	}
	
	public string Dimension { 
		get {
			return lblDimension.Text;
		}
		set {
			lblDimension.Text = value;
		}
	}
	
	/// <summary>
	/// The text is always stored, but the label is updated only while ShowText is true.
	/// </summary>
	public string ValueAsText {
		get {
			return m_ValueAsText;
		}
		set {
			m_ValueAsText = value;
			if (m_ShowText) {
				lblValue.Text = m_ValueAsText;
			}
		}
	}
	
	public Object Value {
		get {
			return m_Value;
		}
		set {
			m_Value = value;
		}
	}
	
	public bool ShowText {
		get {
			return m_ShowText;
		}
		// Turning text on shows the stored text again; turning it off blanks the label without
		// losing the text.
		set {
			m_ShowText = value;
			lblValue.Text = m_ShowText ? m_ValueAsText : "";
		}
	}
	
	public Color ValueBackColor {
		get {
			return lblValue.BackColor;
		}
		set {
			lblValue.BackColor = value;
		}
	}
	
	public Color ValueForeColor {
		get {
			return lblValue.ForeColor;
		}
		set {
			lblValue.ForeColor = value;
		}
	}
	
	public Color MarkColor {
		get {
			return m_ColoredRound.BackColor;
		}
		set {
			m_ColoredRound.BackColor = value;
			m_ColoredRound.Redraw(false);
		}
	}
	
	public bool Selected {
		get {
			return m_Selected;
		}
		set {
			// Select() gives the row focus, and it is called only when selecting.
			if (value) Select();
			_SelectDeselectViewer(value, false);
		}
	}
	
	/// <summary>
	/// Устанавливает параметры вывода элемента и запускает событие OnParamVisualSelected
	/// при выделении или OnParamVisualDeselected при снятии выделения. Если состояние
	/// не меняется и updateInAnyCase == false, то ничего не делает.
	/// </summary>
	private void _SelectDeselectViewer(bool setSelect, bool updateInAnyCase) {
		// With updateInAnyCase false, repeated hover events for the same state raise nothing.
		if (m_Selected.Equals(setSelect) && !updateInAnyCase) return;
		if (setSelect) {
			m_ColoredRectangle.Height = HEIGHT_OF_SELECTED_CONTROL;
			BorderStyle = BorderStyle.None;
			lblDescription.Font = new Font(lblDescription.Font, FontStyle.Regular);
			if (OnParamVisualSelected != null) OnParamVisualSelected(this, EventArgs.Empty);
		} else {
			m_ColoredRectangle.Height = HEIGHT_OF_UNSELECTED_CONTROL;
			BorderStyle = BorderStyle.None;
			lblDescription.Font = new Font(lblDescription.Font, FontStyle.Regular);
			if (OnParamVisualDeselected != null) OnParamVisualDeselected(this, EventArgs.Empty);
		}
		// The state is updated after the event is raised, so handlers that read Selected still see
		// the old state. Refresh then repaints the shapes in the new state.
		m_Selected = setSelect;
		this.Refresh();
	}

	private void ParamVisual_MouseLeave(object sender, System.EventArgs e) {
		// MouseLeave also fires when the pointer moves from the row onto one of its labels.
		// Checking the pointer position keeps the row selected in that case.
		Point MousePos = PointToClient(Control.MousePosition);
		if (!ClientRectangle.Contains(MousePos)) {
			_SelectDeselectViewer(false, false);
		}
	}

	private void ParamVisual_MouseHover(object sender, EventArgs e) {
		_SelectDeselectViewer(true, false);
	}

	/// <summary>
	/// The shapes are not child controls, so they must be drawn again on every paint.
	/// </summary>
	private void ParamVisual_Paint(object sender, PaintEventArgs e) {
		m_ColoredRectangle.Redraw(m_Selected);
		m_ColoredRound.Redraw(m_Selected);
	}

	public int CompareTo(ParamVisual other) {
		return ControlID.CompareTo(other.ControlID);
	}

	public bool Equals(ParamVisual other) {
		return ControlID.Equals(other.ControlID);
	}

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent() {
		this.lblDescription = new System.Windows.Forms.Label();
		this.lblValue = new System.Windows.Forms.Label();
		this.lblDimension = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// lblDescription
		// 
		this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
		this.lblDescription.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		this.lblDescription.Location = new System.Drawing.Point(0, 0);
		this.lblDescription.Name = "lblDescription";
		this.lblDescription.Size = new System.Drawing.Size(231, 17);
		this.lblDescription.TabIndex = 0;
		this.lblDescription.Text = "lblDescription";
		this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lblValue
		// 
		this.lblValue.Location = new System.Drawing.Point(138, 22);
		this.lblValue.Name = "lblValue";
		this.lblValue.Size = new System.Drawing.Size(48, 13);
		this.lblValue.TabIndex = 2;
		this.lblValue.Text = "10028000";
		this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// lblDimension
		// 
		this.lblDimension.AutoSize = true;
		this.lblDimension.Location = new System.Drawing.Point(191, 22);
		this.lblDimension.Name = "lblDimension";
		this.lblDimension.Size = new System.Drawing.Size(36, 13);
		this.lblDimension.TabIndex = 3;
		this.lblDimension.Text = "Dimns";
		// 
		// ParamVisual
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.Transparent;
		this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.Controls.Add(this.lblDimension);
		this.Controls.Add(this.lblValue);
		this.Controls.Add(this.lblDescription);
		this.Name = "ParamVisual";
		this.Size = new System.Drawing.Size(231, 39);
		this.MouseLeave += new System.EventHandler(this.ParamVisual_MouseLeave);
		this.Paint += new System.Windows.Forms.PaintEventHandler(this.ParamVisual_Paint);
		this.MouseHover += new System.EventHandler(this.ParamVisual_MouseHover);
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	private System.ComponentModel.IContainer components;
	private Label lblDescription;
	private Label lblValue;
	private Label lblDimension;

	/// <summary>
	/// Shapes drawn on the owner's surface. Setting Rectangle or BackColor repaints the shape at
	/// once in the unselected style.
	/// </summary>
	private abstract class FilledShape {
		protected readonly Control m_Owner;
		protected Rectangle m_Rectangle;
		protected Color m_BackColor;
		
		public FilledShape(Control control, Rectangle rectangle, Color backColor) {
			m_Owner = control;
			m_Rectangle = rectangle;
			m_BackColor = backColor;
		}
		
		public Rectangle Rectangle {
		 	get {
		 		return m_Rectangle;
		 	}
		 	set {
		 		m_Rectangle = value;
		 		Redraw(false);
		 	}
		}
		
		public Color BackColor {
			get {
				return m_BackColor;
			}
			set {
				m_BackColor = value;
				Redraw(false);
			}
		}
		
		public abstract void Redraw(bool IsSelected);
	}

	private class FilledRectangle : FilledShape {
		
		/// <summary>
		/// Fixed at construction, so height changes grow or shrink the bar around one line. With
		/// Top 54 and Height 3 the line is 28: height 1 gives Y 28, and height 3 gives Y 27.
		/// </summary>
		private readonly int m_HorizontalCenterLine;
		public static readonly Color SELECTED_PARAM_COLOR = Color.FromArgb(0, 255, 0);
		private readonly Color SELECTED_PARAM_INTO_COLOR = Color.FromArgb(0, 128, 0);
		
		public FilledRectangle(Control control, Rectangle rectangle, Color backColor) : base(control, rectangle, backColor) {
			m_HorizontalCenterLine = (rectangle.Top + rectangle.Height) / 2;
			Redraw(false);
		}
		
		public int Height {
			set {
				// A negative height is taken as its absolute value.
				int AbsValue = value >= 0 ? value : -value;
		 		m_Rectangle.Y = m_HorizontalCenterLine - AbsValue / 2;
		 		m_Rectangle.Height = AbsValue;
		 		Redraw(false);
			}
			get {
				return m_Rectangle.Height;
			}
		}
		
		public int Width {
			set {
				m_Rectangle.Width = value >= 0 ? value : -value;
		 		Redraw(false);
			}
			get {
				return m_Rectangle.Width;
			}
		}
		
		/// <summary>
		/// Nothing is drawn while the owner is hidden. When selected, the rectangle is first
		/// enlarged by 1 px on every side and filled bright green, then the bar itself is filled
		/// dark green on top, which leaves a frame.
		/// </summary>
		public override void Redraw(bool IsSelected) {
			if (!m_Owner.Visible) return;
			using (Graphics g = m_Owner.CreateGraphics()) {
				if (IsSelected) {
					Rectangle SelectedRect = m_Rectangle;
					SelectedRect.Height += 2;
					SelectedRect.Width += 2;
					Point Loc = SelectedRect.Location;
					Loc.X -= 1;
					Loc.Y -= 1;
					SelectedRect.Location = Loc;
					g.FillRectangle(new SolidBrush(SELECTED_PARAM_COLOR), SelectedRect);
					g.FillRectangle(new SolidBrush(SELECTED_PARAM_INTO_COLOR), m_Rectangle);
				} else {
					g.FillRectangle(new SolidBrush(m_BackColor), m_Rectangle);
				}
			}
		}

	}

	private class FilledEllipse : FilledShape {
		
		private readonly Color ROUND_BORDER_COLOR = Color.LightGray;
		
		public FilledEllipse(Control control, Rectangle rectangle, Color backColor) : base(control, rectangle, backColor) {
			Redraw(false);
		}
		
		/// <summary>
		/// Ignores IsSelected: the ellipse is always filled with BackColor and outlined in light
		/// gray.
		/// </summary>
		public override void Redraw(bool IsSelected) {
			if (!m_Owner.Visible) return;
			using (Graphics g = m_Owner.CreateGraphics()) {
				g.FillEllipse(new SolidBrush(m_BackColor), m_Rectangle);
				g.DrawEllipse(new Pen(ROUND_BORDER_COLOR, 1), m_Rectangle);
			}
		}
	}

}

}
