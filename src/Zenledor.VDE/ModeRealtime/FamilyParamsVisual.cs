/*
 * A Windows Forms control that shows a vertical, scrollable list of parameter rows, each
 * identified by a numeric control ID and coloured by a keyed visualization criterion.
 * AddParameterViewer only records a row in m_ParamVisuals. The row appears on the panel once
 * ShowMetaData adds every recorded row. ShowValue and ShowValues find a row by ID, apply the
 * criterion for the data's key (falling back to the default criterion) and remember the key
 * actually applied. Selection changes reported by a row are raised again as this control's own
 * events, carrying the row's current value, its criterion and the highlight colour. ClearData
 * unhooks and disposes all rows so the cycle can start again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE.ModeRealtime {
public class FamilyParamsVisual : UserControl, IDisposable {

/// <summary>
/// Everything except Comment is fixed at construction: a key plus the colours and text visibility a
/// row takes while it shows a value under that key.
/// </summary>
public class VisualizationCriteryDO {
	public int Key { get; private set; }
	public Color BackColor { get; private set; }
	public Color ForeColor { get; private set; }
	public Color MarkColor { get; private set; }
	public bool ShowText { get; private set; }
	public string Comment { get; set; }

	public VisualizationCriteryDO(int key, Color backColor, Color foreColor, Color markColor, bool showText, string comment) {
		Key = key;
		BackColor = backColor;
		ForeColor = foreColor;
		MarkColor = markColor;
		ShowText = showText;
		Comment = comment;
	}

	/// <summary>
	/// Comment defaults to an empty string.
	/// </summary>
	public VisualizationCriteryDO(int key, Color backColor, Color foreColor, Color markColor, bool showText)
		: this(key, backColor, foreColor, markColor, showText, "") {
	}
}

/// <summary>
/// One value to display: the target row's ControlID, the criterion key to colour it with, the text
/// for the label and the raw value kept alongside it.
/// </summary>
public class VisualizatedDataDO {
	public long ControlID { get; private set; }
	public int VisualizationCriteryKey { get; private set; }
	public string ValueAsText { get; private set; }
	public Object Value { get; private set; }
	
	public VisualizatedDataDO(long controlID, int visualizationCriteryKey, string valueAsText, Object thisValue) {
		ControlID = controlID;
		VisualizationCriteryKey = visualizationCriteryKey;
		ValueAsText = valueAsText;
		Value = thisValue;
	}

	/// <summary>
	/// Builds data with empty text and a null value.
	/// </summary>
	public VisualizatedDataDO(long controlID, int visualizationCriteryKey)
		: this(controlID, visualizationCriteryKey, "", null) {
	}
}

/// <summary>
/// Built fresh from the row's current state each time a selection event is raised.
/// </summary>
public class ParameterViewerEventArgs : EventArgs {
	public VisualizatedDataDO ParameterData { get; private set; }
	public VisualizationCriteryDO VisualizationCritery { get; private set; }
	public Color BarColor { get; private set; }

	public ParameterViewerEventArgs(VisualizatedDataDO parameterData, VisualizationCriteryDO visualizationCritery, Color barColor) {
		ParameterData = parameterData;
		VisualizationCritery = visualizationCritery;
		BarColor = barColor;
	}
}

/// <summary>
/// Reserved key for the default criterion. It is never stored in the criteria map, and a row that
/// has not yet shown a value is recorded under it.
/// </summary>
public const int DEFAULT_CRITERY_KEY = int.MinValue;

public event EventHandler<ParameterViewerEventArgs> OnParameterViewerSelected;
public event EventHandler<ParameterViewerEventArgs> OnParameterViewerDeselected;

/// <summary>
/// Maps each registered row to the key of the criterion applied to the last value shown in it.
/// </summary>
private readonly Dictionary<ParamVisual, int> m_ParamVisuals;
private Dictionary<int, VisualizationCriteryDO> m_VisualizationCriteriesMap;
private VisualizationCriteryDO m_VisualizationCriteryByDefault;

public FamilyParamsVisual() {
	InitializeComponent();
	flowLayoutPanel1.AutoScroll = true;
	flowLayoutPanel1.WrapContents = false;
	m_ParamVisuals = new Dictionary<ParamVisual, int>();
	m_VisualizationCriteriesMap = new Dictionary<int, VisualizationCriteryDO>();
	// Default criterion: transparent background, black text, a blue mark, and the text is shown.
	m_VisualizationCriteryByDefault = new VisualizationCriteryDO(FamilyParamsVisual.DEFAULT_CRITERY_KEY, Color.Transparent, Color.Black, Color.FromArgb(0, 0, 255), true, "Значение по умолчанию");
}

[Browsable(false)]
public VisualizationCriteryDO VisualizationCriteryByDefault {
	get {
		return m_VisualizationCriteryByDefault;
	}
	// Rejects any criterion whose key differs from DEFAULT_CRITERY_KEY, so
	// GetVisualizationCriteryBy(DEFAULT_CRITERY_KEY) keeps returning a criterion with that key.
	set {
		if (!value.Key.Equals(DEFAULT_CRITERY_KEY)) {
			throw new ArgumentException(String.Format("FamilyParamsVisual: Значение ключа критерия по умолчанию: {0} не равно значению {1}.", value.Key, DEFAULT_CRITERY_KEY));
		}
		m_VisualizationCriteryByDefault = value;
	}
}

[Browsable(false)]
public Dictionary<int, VisualizationCriteryDO> VisualizationCriteriesMap {
	get {
		if (m_VisualizationCriteriesMap == null) {
			m_VisualizationCriteriesMap = new Dictionary<int, VisualizationCriteryDO>();
		}
		return m_VisualizationCriteriesMap;
	}
	// Checks the whole map before replacing it: the default key may not appear, and every entry
	// must be stored under its own criterion's Key. If any check throws, the previous map stays in
	// place.
	set {
		if (value.ContainsKey(DEFAULT_CRITERY_KEY)) {
			throw new ArgumentException(String.Format("FamilyParamsVisual: Карта критериев содержит критерий с ключом критерия по умолчанию {0}.", DEFAULT_CRITERY_KEY));
		}
		foreach(KeyValuePair<int, VisualizationCriteryDO> c in value) {
			if (!c.Key.Equals(c.Value.Key)) {
				throw new ArgumentOutOfRangeException(String.Format("FamilyParamsVisual: Ключ карты критериев {0} не совпадает с ключом критерия {1}.", c.Key, c.Value.Key));
			}
		}
		m_VisualizationCriteriesMap = value;
	}
}

protected IEnumerable<ParamVisual> ParamVisualizers {
	get {
		foreach (Control Ctl in Controls) {
			if (Ctl is ParamVisual) yield return Ctl as ParamVisual;
		}
	}
}

/// <summary>
/// Silently ignores a criterion whose key is already present, or that equals the default key. For
/// two criteria with key 5, only the first one added is kept.
/// </summary>
public void AddVisualizationCritery(VisualizationCriteryDO critery) {
	if (!m_VisualizationCriteriesMap.ContainsKey(critery.Key)) {
		if (!critery.Key.Equals(FamilyParamsVisual.DEFAULT_CRITERY_KEY)) {
			m_VisualizationCriteriesMap.Add(critery.Key, critery);
		}
	}
}

public void AddRangeOfVisualizationCriteries(IEnumerable<VisualizationCriteryDO> criteries) {
	foreach(VisualizationCriteryDO c in criteries) {
		AddVisualizationCritery(c);
	}
}

public void ClearVisualizationCriteriesMap() {
	m_VisualizationCriteriesMap.Clear();
}

/// <summary>
/// Gathers rows both from the registry and from the panel, so rows placed on the panel by other
/// means are also released. Handlers are removed before the rows are disposed, so disposed rows
/// stop calling back into this control.
/// </summary>
public void ClearData() {
	List<ParamVisual> Removed = new List<ParamVisual>(m_ParamVisuals.Keys);
	m_ParamVisuals.Clear();
	flowLayoutPanel1.SuspendLayout();
	foreach(Control c in flowLayoutPanel1.Controls) {
		if (c is ParamVisual) {
			 ((ParamVisual) c).OnParamVisualSelected -= new EventHandler<System.EventArgs>(_ParamVisualSelected);
			((ParamVisual) c).OnParamVisualDeselected -= new EventHandler<System.EventArgs>(_ParamVisualDeselected);
			// A row that is both registered and on the panel is listed once, so it is disposed
			// only once.
			if (!Removed.Contains((ParamVisual) c)) Removed.Add((ParamVisual) c);
		}
	}
	flowLayoutPanel1.Controls.Clear();
	foreach (ParamVisual p in Removed) p.Dispose();
	// Scrolling stays off until ShowMetaData recalculates it.
	flowLayoutPanel1.AutoScroll = false;
	m_ParamVisuals.Clear();
	flowLayoutPanel1.Refresh();
	flowLayoutPanel1.ResumeLayout();
}

/// <summary>
/// механизм установки обработчиков событий в данном случае не подходит, потому что
/// есть явные и неявные способы добавления элементов на контейнер.
/// </summary>
private void _ParamVisualSelected(object sender, System.EventArgs e) {
	if (OnParameterViewerSelected != null) OnParameterViewerSelected(this, _GetParameterViewerEventArgsFor(sender as ParamVisual));
}

/// <summary>
/// механизм установки обработчиков событий в данном случае не подходит, потому что
/// есть явные и неявные способы добавления элементов на контейнер.
/// </summary>
private void _ParamVisualDeselected(object sender, System.EventArgs e) {
	if (OnParameterViewerDeselected != null) OnParameterViewerDeselected(this, _GetParameterViewerEventArgsFor(sender as ParamVisual));
}

/// <summary>
/// Searches the registry rather than the panel, so it also finds rows that are registered but not
/// yet shown. The search is linear in the number of rows.
/// </summary>
private ParamVisual _FindParamVisualBy(long controlID) {
	foreach (ParamVisual ParamVis in m_ParamVisuals.Keys) {
		if (ParamVis.ControlID.Equals(controlID)) {
			return ParamVis;
		}
	}
	return null;
}

/// <summary>
/// Checks only rows already on the panel. The duplicate check in AddParameterViewer therefore does
/// not see rows that are registered but not yet shown by ShowMetaData.
/// </summary>
public bool ContainsViewer(long controlID) {
	foreach (Control Ctl in flowLayoutPanel1.Controls) {
		if (Ctl is ParamVisual) {
			if (((ParamVisual) Ctl).ControlID.Equals(controlID)) return true;
		}
	}
	return false;
}

/// <summary>
/// Creates the row and subscribes to its selection events but does not place it on the panel;
/// ShowMetaData must be called afterwards. The row starts under the default key.
/// </summary>
public void AddParameterViewer(long controlID, Color barColor, string description, string dimension) {
	if (ContainsViewer(controlID)) {
		throw new ArgumentException(String.Format("FamilyParamsVisual: В коллекции отображаемых элементов есть элемент с ключом {0}.", controlID));
	}
	ParamVisual Viewer = new ParamVisual(controlID, barColor, description, dimension);
	// Removing each handler before adding it leaves exactly one subscription.
	Viewer.OnParamVisualSelected -= new EventHandler<EventArgs>(_ParamVisualSelected);
	Viewer.OnParamVisualSelected += new EventHandler<EventArgs>(_ParamVisualSelected);
	Viewer.OnParamVisualDeselected -= new EventHandler<EventArgs>(_ParamVisualDeselected);
	Viewer.OnParamVisualDeselected += new EventHandler<EventArgs>(_ParamVisualDeselected);
	m_ParamVisuals.Add(Viewer, DEFAULT_CRITERY_KEY);
}

/// <summary>
/// Places all registered rows on the panel in one AddRange, then decides whether the panel needs to
/// scroll.
/// </summary>
public void ShowMetaData() {
	flowLayoutPanel1.SuspendLayout();
	ParamVisual[] Buff = new ParamVisual[m_ParamVisuals.Count];
	int i = 0;
	foreach(ParamVisual Elm in m_ParamVisuals.Keys) {
		Buff[i++] = Elm;
	}
	flowLayoutPanel1.Controls.AddRange(Buff);
	int Sum = 0;
	int LastHeight = 0;
	// Each control adds its client height plus 4 px of spacing. Three rows of client height 39
	// give Sum = 129 and LastHeight = 39, so scrolling turns on when the panel's client height is
	// below 168.
	foreach(Control Ctl in flowLayoutPanel1.Controls) {
		Sum += Ctl.ClientRectangle.Height + 4;
		LastHeight = Ctl.ClientRectangle.Height;
	}
	flowLayoutPanel1.AutoScroll = flowLayoutPanel1.ClientRectangle.Height < Sum + LastHeight;
	flowLayoutPanel1.ResumeLayout();
}

/// <summary>
/// Null data and unknown IDs are ignored. If the data's key is not in the map, the default
/// criterion is used and DEFAULT_CRITERY_KEY is recorded, so GetCurrentValueBy reports the key
/// actually applied rather than the one requested.
/// </summary>
public void ShowValue(VisualizatedDataDO data) {
	if (data == null) return;
	ParamVisual Viewer = _FindParamVisualBy(data.ControlID);
	if (Viewer == null) return;
	VisualizationCriteryDO VisualCritery = _GetVisualizationCriteryDO_For(data.VisualizationCriteryKey);
	// ShowText is set before ValueAsText, so the label receives the new text only when the
	// criterion allows text.
	Viewer.ShowText = VisualCritery.ShowText;
	Viewer.ValueBackColor = VisualCritery.BackColor;
	Viewer.ValueForeColor = VisualCritery.ForeColor;
	Viewer.MarkColor = VisualCritery.MarkColor; 
	Viewer.Value = data.Value;
	Viewer.ValueAsText = data.ValueAsText;
	m_ParamVisuals[Viewer] = VisualCritery.Key;
}

/// <summary>
/// Layout is suspended once for the whole batch instead of once per value.
/// </summary>
public void ShowValues(IEnumerable<VisualizatedDataDO> datas) {
	flowLayoutPanel1.SuspendLayout();
	foreach(VisualizatedDataDO d in datas) {
		ShowValue(d);
	}
	flowLayoutPanel1.ResumeLayout();
}

/// <summary>
/// Resets every row on the panel, not only rows under this key, using the colours of the criterion
/// for visualizationCriteryKey (the default if the key is unknown). Text is hidden and the value is
/// cleared, while the mark colour and each row's recorded key stay as they were.
/// </summary>
public void ClearValuesBy(int visualizationCriteryKey) {
	flowLayoutPanel1.SuspendLayout();
	VisualizationCriteryDO VisualCritery = _GetVisualizationCriteryDO_For(visualizationCriteryKey);
	ParamVisual Viewer = null;
	foreach(Control Ctl in flowLayoutPanel1.Controls) {
		if (Ctl is ParamVisual) {
			Viewer = Ctl as ParamVisual;
			Viewer.ShowText = false;
			Viewer.ValueBackColor = VisualCritery.BackColor;
			Viewer.ValueForeColor = VisualCritery.ForeColor;
			Viewer.Value = null;
			Viewer.ValueAsText = "";
		}
	}
	flowLayoutPanel1.ResumeLayout();
}

/// <summary>
/// Returns null when no row on the panel has this ID; rows that are registered but not yet shown
/// are not found.
/// </summary>
public ParamVisual this[long controlID] {
	get {
		foreach (Control Ctl in flowLayoutPanel1.Controls) {
			if (Ctl is ParamVisual) {
				if (((ParamVisual) Ctl).ControlID.Equals(controlID)) {
					return Ctl as ParamVisual;
				}
			}
		}
		return null;
	}
}

/// <summary>
/// Returns null for an unknown ID, otherwise a new snapshot of the row's key, text and value.
/// </summary>
public VisualizatedDataDO GetCurrentValueBy(long controlID) {
	ParamVisual Viewer = _FindParamVisualBy(controlID);
	if (Viewer == null) return null;
	return new VisualizatedDataDO(Viewer.ControlID, m_ParamVisuals[Viewer], Viewer.ValueAsText, Viewer.Value);
}

/// <summary>
/// Returns null for a key that is not in the map instead of falling back. Only DEFAULT_CRITERY_KEY
/// resolves to the default criterion.
/// </summary>
public VisualizationCriteryDO GetVisualizationCriteryBy(int key) {
	if (key.Equals(DEFAULT_CRITERY_KEY)) {
		return m_VisualizationCriteryByDefault;
	}
	if (!m_VisualizationCriteriesMap.ContainsKey(key)) {
		return null;
	}
	return m_VisualizationCriteriesMap[key];
}

/// <summary>
/// Any key missing from the map, DEFAULT_CRITERY_KEY included, resolves to the default criterion.
/// </summary>
private VisualizationCriteryDO _GetVisualizationCriteryDO_For(int visualizationCriteryKey) {
	if (!m_VisualizationCriteriesMap.ContainsKey(visualizationCriteryKey)) {
		return m_VisualizationCriteryByDefault;
	}
	return m_VisualizationCriteriesMap[visualizationCriteryKey];
}

/// <summary>
/// Делает элемент с идентификатором controlID выделенным.
/// Если Элемент с таким идентификатором не найден, то ничего не делает.
/// </summary>
public void SelectParamVisualizer(long controlID) {
	// The row is scrolled into view before it is selected. Setting Selected raises the row's
	// event, which _ParamVisualSelected passes on as OnParameterViewerSelected.
	ParamVisual Param = this[controlID];
	if (Param == null) return;
	if (Param.Selected) return;
	flowLayoutPanel1.ScrollControlIntoView(Param);
	Param.Selected = true;
}

/// <summary>
/// Снимает выделение с элемента с идентификатором controlID.
/// Иначе -- ничего не делает.
/// </summary>
public void DeselectParamVisualizer(long controlID) {
	ParamVisual Param = this[controlID];
	if (Param == null) return;
	if (!Param.Selected) return;
	Param.Selected = false;
}

/// <summary>
/// The sender must be registered in m_ParamVisuals, otherwise the dictionary lookup throws
/// KeyNotFoundException. The criterion can be null if the recorded key has since left the map, for
/// example after ClearVisualizationCriteriesMap.
/// </summary>
private ParameterViewerEventArgs _GetParameterViewerEventArgsFor(ParamVisual sender) {
	VisualizatedDataDO VisualDataDO = new VisualizatedDataDO(sender.ControlID, m_ParamVisuals[sender], sender.ValueAsText, sender.Value);
	VisualizationCriteryDO VisualCriteryDO = GetVisualizationCriteryBy(VisualDataDO.VisualizationCriteryKey);
	return new ParameterViewerEventArgs(VisualDataDO, VisualCriteryDO, sender.SelectedParamColor);
}

/// <summary>
/// Releases and disposes all rows first, then disposes the control itself.
/// </summary>
public void Dispose() {
	this.ClearData();
	base.Dispose(true);
	this.flowLayoutPanel1.Dispose();
}

protected override void Dispose(bool disposing) {
	if (disposing && (components != null)) {
		components.Dispose();
	}
	base.Dispose(disposing);
}

#region Windows Form Designer generated code

/// <summary>
/// The panel fills the control and stacks rows from top to bottom.
/// </summary>
private void InitializeComponent() {
	this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
	this.SuspendLayout();
	// 
	// flowLayoutPanel1
	// 
	this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
	this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
	this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
	this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
	this.flowLayoutPanel1.Name = "flowLayoutPanel1";
	this.flowLayoutPanel1.Size = new System.Drawing.Size(255, 423);
	this.flowLayoutPanel1.TabIndex = 0;
	// 
	// FamilyParamsVisual
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.BackColor = System.Drawing.Color.Transparent;
	this.Controls.Add(this.flowLayoutPanel1);
	this.Name = "FamilyParamsVisual";
	this.Size = new System.Drawing.Size(255, 423);
	this.ResumeLayout(false);
}

#endregion

private System.ComponentModel.IContainer components;
private FlowLayoutPanel flowLayoutPanel1;
}

}
