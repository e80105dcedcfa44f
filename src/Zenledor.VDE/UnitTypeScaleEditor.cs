using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
  using AssigningErrorTypes = UnitTypeVisualizationLimits.AssigningErrorTypes;

  /// <summary>
  /// Implement class for visual editing shceme of calculated vibration.
  /// Implemented bindings to property: Description, ParamBorderMinValue, ParamBorderMaxValue
  /// from base class: UnitTypeVisualizationLimits.
  /// </summary>
  public class UnitTypeScaleEditor : Form
  {
    #region Constants
    /// <summary>
    /// These strings must match the bound property names of UnitTypeVisualizationLimits exactly,
    /// because every switch on DataPropertyName routes columns by them; a column whose name matches
    /// none is hidden in the layout pass and throws NotImplementedException in validation, value
    /// reading and reverting.
    /// </summary>
    private const string DescriptionFieldName = "Description";
    private const string ParamBorderMinValueFieldName = "ParamBorderMinValue";
    private const string ParamBorderMaxValueFiledName = "ParamBorderMaxValue"; 
    #endregion

    #region Events
    /// <summary>
    /// Обработчик: Событие - запрос обновления по источникам данных о весах типов единиц измерения..
    /// </summary>
    public event EventHandler<EventArgs> DataRefreshingRequested; 
    #endregion

    #region Components
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGridView dataGridView_UnitTypesData;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnApply;
    private System.Windows.Forms.Button btnCancel;
    #endregion

    #region Classes
    /// <summary>
    /// Провайдер-класс позиции курсора редактирования в DataGridView
    /// </summary>
    private class CellPositionFromDataGridView : IEquatable<CellPositionFromDataGridView>
    {
      #region Field
      private Int32 m_RowIndex;
      private Int32 m_ColumnIndex;
      #endregion

      #region Properties
      /// <summary>
      /// Индекс строки
      /// </summary>
      public Int32 RowIndex
      {
        get { return this.m_RowIndex; }
        set { this.m_RowIndex = value; }
      }

      /// <summary>
      /// Индекс столбца
      /// </summary>
      public Int32 ColumnIndex
      {
        get { return this.m_ColumnIndex; }
        set { this.m_ColumnIndex = value; }
      }
      #endregion

      #region Constructors
      public CellPositionFromDataGridView(Int32 rowIndex, Int32 columnIndex)
      {
        this.RowIndex = rowIndex;
        this.ColumnIndex = columnIndex;
      }
      #endregion

      #region Methods
      /// <summary>
      /// Сравнить себя с параметром
      /// </summary>
      /// <param name="other">Сравниваемый объект</param>
      /// <returns>Результат сравнения</returns>
      public bool Equals(CellPositionFromDataGridView other)
      {
        // Compares both indices, so two separate instances for the same cell count as one key in
        // the cancel buffer.
        return (this.m_RowIndex == other.RowIndex) && (this.m_ColumnIndex == other.ColumnIndex);
      }

      /// <summary>
      /// Получить хеш-код
      /// </summary>
      /// <returns>Хеш-код, на основе номера строки и столбца</returns>
      public override int GetHashCode()
      {
        // Equal positions always give the same hash, as dictionary keys require, but the XOR pairs
        // collide freely: row 0 column 1 gives 1 ^ 2 = 3, and row 1 column 0 gives 2 ^ 1 = 3 as
        // well. Lookups stay correct because Equals separates them.
        return (this.m_RowIndex + 1) ^ (this.m_ColumnIndex + 1);
      }
      #endregion
    }
    #endregion

    #region Fields
    /// <summary>
    /// Источник отображаемых данных. Для DataBindings.
    /// Тип, как того требует конструктор для установки источника DataBindings.
    /// </summary>
    private List<UnitTypeVisualizationLimits> m_SourceData;

    /// <summary>
    /// Буфер исходных данных, которые были до редактирования в этом редакторе. 
    /// Клавиша - позиция ячейки в DataGridView, значение - помещенное туда значение
    /// </summary>
    private Dictionary<CellPositionFromDataGridView, double> m_SourceDataForCancel;

    /// <summary>
    /// Заголовок для столбца Description 
    /// </summary>
    private string m_DescriptionCaption;

    /// <summary>
    /// Заголовок для столбца ParamBorderMinValue 
    /// </summary>
    private string m_MinValueCaption;

    /// <summary>
    /// Заголовок для столбца ParamBorderMaxValue 
    /// </summary>
    private string m_MaxValueCaption;

    /// <summary>
    /// Текущее значение из редактируемой ячейки. 
    /// Актуально для выбранной строки.
    /// </summary>
    private double m_CurrentEditedValue;

    /// <summary>
    /// Признак наличия изменений данных на данный момент
    /// </summary>
    private bool m_IsDataChanged;

    /// <summary>
    /// Цвет выделения строк при ручном выделении и снятии выделения
    /// </summary>
    private readonly Color DefaultSelectionBackColor;
    #endregion

    #region Constructors
    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="sourceData">Источник данных для DataBinding. Не null.</param>
    internal UnitTypeScaleEditor(List<UnitTypeVisualizationLimits> sourceData)
    {
      //Проверим входные данные
      if (sourceData == null)
      {
        throw new ArgumentNullException("UnitTypeScaleEditor: Источник отображаемых данных не может быть null.");
      }

      this.m_SourceData = sourceData;
      this.m_SourceDataForCancel = new Dictionary<CellPositionFromDataGridView, double>();
      this.m_IsDataChanged = false;

      this.InitializeComponent();

      // Assigned after InitializeComponent. Load, which reads this color, runs later.
      this.DefaultSelectionBackColor = Color.SteelBlue;
    }
    #endregion

    #region Methods
    #region Implementation UnitTypeScaleEditor
    /// <summary>
    /// Обработчик события загрузки формы
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Аргумены события</param>
    private void UnitTypeScaleEditor_Load(object sender, EventArgs e)
    {
      //Создадим столбцы в DataGridView и заполним их
      this.dataGridView_UnitTypesData.AutoGenerateColumns = true;

      //Запретим анализ и применение визуальных стилей десктопа к визуальным элементам DataGridView
      this.dataGridView_UnitTypesData.EnableHeadersVisualStyles = false;
      
      //Локализовать текст элементов окна
      this._LocalizeCaptions();

      //Связать источник данных с визуальным контролом
      this._CreateDataBindings();

      //Обновим стиль DataGridView
      this._UpdateDataGridView();
    }

    /// <summary>
    /// Локализовать текст элементов формы
    /// </summary>
    private void _LocalizeCaptions()
    {
      //Заголовок формы
      this.Text = ResourceLoaderStr.GetString("captionUnitTypeScaleEditor");

      //Заголовки столбцов
      this.m_DescriptionCaption = ResourceLoaderStr.GetString("txtDescriptionCaption");
      this.m_MinValueCaption = ResourceLoaderStr.GetString("txtMinValueCaption");
      this.m_MaxValueCaption = ResourceLoaderStr.GetString("txtMaxValueCaption");

      //Текст на кнопках
      this.btnOk.Text = ResourceLoaderStr.GetString("butOKText");
      this.btnApply.Text = ResourceLoaderStr.GetString("butApplyText");
      this.btnCancel.Text = ResourceLoaderStr.GetString("butCancelText");
    }

    /// <summary>
    /// Обновление внешнего вида DataGridView на основании параметров из источника данных
    /// </summary>
    private void _UpdateDataGridView()
    {
      foreach (DataGridViewColumn column in this.dataGridView_UnitTypesData.Columns)
      {
        switch (column.DataPropertyName)
        {
          case UnitTypeScaleEditor.DescriptionFieldName:
            //Запретим редактирование
            column.DisplayIndex = 0;
            column.FillWeight = 100;
            column.HeaderText = this.m_DescriptionCaption;
            column.ReadOnly = true;
            break;

          case UnitTypeScaleEditor.ParamBorderMinValueFieldName:
            //Настроим столбец
            column.DisplayIndex = 1;
            column.HeaderText = this.m_MinValueCaption;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // The "f" format shows two decimal places for the current culture. For example,
            // 3.14159 is displayed as 3.14.
            column.DefaultCellStyle.Format = "f";
            column.ValueType = typeof(double);
            break;

          case UnitTypeScaleEditor.ParamBorderMaxValueFiledName:
            //Настроим столбец
            column.DisplayIndex = 2;
            column.HeaderText = this.m_MaxValueCaption;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column.DefaultCellStyle.Format = "f";
            column.ValueType = typeof(double);

            break;

          default:
            //Скроем ненужные столбцы
            column.Visible = false;
            break;
        }

        //Установим оставлвшиеся столбцы в режим автонастройки ширины столбца
        if (column.Visible)
        {
          // Column settings only exist after binding has generated the columns, so this pass runs
          // after every DataSource assignment.
          column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
          column.HeaderCell.Style.BackColor = Color.LightGray;
          column.HeaderCell.Style.ForeColor = Color.Black;
        }
      }

      //Запретим добавлять строки
      this.dataGridView_UnitTypesData.AllowUserToAddRows = false;

      //Запретим удалять строки
      this.dataGridView_UnitTypesData.AllowUserToDeleteRows = false;

      //Отключим возможность менять размер строк пользвоателю
      this.dataGridView_UnitTypesData.AllowUserToResizeRows = false;

      //Выводим заголовки колонок по центру и делаем перенос строки по словам
      this.dataGridView_UnitTypesData.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.dataGridView_UnitTypesData.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;

      //Нельзя выбирать несколько строк
      this.dataGridView_UnitTypesData.MultiSelect = false;

      //Разрешим выводить заголовки строк
      this.dataGridView_UnitTypesData.RowHeadersVisible = true;

      //Настроим выделение строк при ручном выделении и снятии выделения
      this.dataGridView_UnitTypesData.RowsDefaultCellStyle.SelectionBackColor = this.DefaultSelectionBackColor;
      this.dataGridView_UnitTypesData.RowHeadersDefaultCellStyle.SelectionBackColor = this.DefaultSelectionBackColor;

      //Настроим цвета заголовка
      this.dataGridView_UnitTypesData.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
      this.dataGridView_UnitTypesData.ColumnHeadersDefaultCellStyle.BackColor = Color.LightGray;

      //Зададим основной цвет строк
      this.dataGridView_UnitTypesData.RowsDefaultCellStyle.BackColor = Color.White;

      //Зададим цвет для строк, цвет которых чередуется
      this.dataGridView_UnitTypesData.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
    }

    /// <summary>
    /// Связать данные в DataBindings с параметрами источника данных
    /// </summary>
    private void _CreateDataBindings()
    {
      //Сбросим закешированные привязки
      this.dataGridView_UnitTypesData.SuspendLayout();
      // Setting the source to null first forces the grid to drop its cached columns and bindings,
      // so assigning the same list again still rebuilds them.
      this.dataGridView_UnitTypesData.DataSource = null;
      this.dataGridView_UnitTypesData.DataSource = this.m_SourceData;

      //Устанавливаем внешний вид DataGridView
      this._UpdateDataGridView();

      //Сбрасываем фокуас
      if (this.m_SourceData.Count > 0)
      {
        // Selecting and then clearing the first cell removes the grid's default highlight after
        // rebinding. This needs at least one row, which the count check guarantees.
        this.dataGridView_UnitTypesData[0,0].Selected = true;
        this.dataGridView_UnitTypesData[0,0].Selected = false;
      }

      this.dataGridView_UnitTypesData.ResumeLayout();

      //Обнулим тек. значение
      this.m_CurrentEditedValue = 0;

      //Переключим доступность органов управления
      this._Resfresh();
    }

    /// <summary>
    /// Обновить доступность элементов управления на основании изменений в данных
    /// </summary>
    private void _Resfresh()
    {
      //Сделаем доступной кнопку "Применить" если есть изменения в данных. Иначе - недоступной
      this.btnApply.Enabled = this.m_IsDataChanged;
    }

    /// <summary>
    /// Проверка списка границ для Единиц измерения при конкретных условиях
    /// </summary>
    /// <param name="sender">DataGridView</param>
    /// <param name="e">Аргументы события</param>
    private void dataGridView_UnitTypesData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      //Проверим, если была попытка задать значение заголовка, то отменим операцию без сообщения об ошибке
      if (e.RowIndex < 0)
      {
        return;
      }

      //Выполним приведение типа объекта данных и выясним источник события
      DataGridView grid = sender as DataGridView;

      //Выясним, куда вводится текст и его текущее значение
      List<UnitTypeVisualizationLimits> listUnitTypesParam = grid.DataSource as List<UnitTypeVisualizationLimits>;

      UnitTypeVisualizationLimits.AssigningErrorTypes assigningErrorType = AssigningErrorTypes.NoErrors;

      //Получим строковый эквивалент введнного значения
      string valueFromCell = (e.FormattedValue == null) ? "" : e.FormattedValue.ToString();

      switch (grid.Columns[e.ColumnIndex].DataPropertyName)
      {
        //Проверка минимального значения
        case UnitTypeScaleEditor.ParamBorderMinValueFieldName:
          // The TryParse method both checks the text and reports the error kind. Only a NoErrors
          // result lets the edit finish.
          assigningErrorType = listUnitTypesParam[e.RowIndex].TryParse_ParamBorderMinValue(valueFromCell);
          break;

        //Проверка максимального значения
        case UnitTypeScaleEditor.ParamBorderMaxValueFiledName:
          assigningErrorType = listUnitTypesParam[e.RowIndex].TryParse_ParamBorderMaxValue(valueFromCell);
          break;

        case UnitTypeScaleEditor.DescriptionFieldName:
          return;

        default:
          throw new NotImplementedException(
            string.Format("UnitTypeScaleEditor: Отсутствует код тестирования вводимого значения для поля \"{0}\"", grid.Columns[e.ColumnIndex].DataPropertyName));
      }

      if (assigningErrorType.Equals(AssigningErrorTypes.NoErrors))
      {
        //Проблем нет - завершим тестирование
        return;
      }

      //Получим текст ошибки и выведем его в строку
      grid.Rows[e.RowIndex].ErrorText = UnitTypeVisualizationLimits.GetErrorText(assigningErrorType);

      //Отменим изменения вводимого значения
      e.Cancel = true;
    }

    /// <summary>
    /// Выбор ячейки из существующих с целью ввода
    /// </summary>
    /// <param name="sender">Событие из DataGridView</param>
    /// <param name="e">Параметры события</param>
    private void dataGridView_UnitTypesData_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
      //Проинициализуем параметры для дальнейшей работы с введённой в них информацией
      this._TryGetDoubleValue(e.RowIndex, e.ColumnIndex, out this.m_CurrentEditedValue);
    }

    /// <summary>
    /// После ввода информации
    /// </summary>
    /// <param name="sender">Событие из DataGridView</param>
    /// <param name="e">Данные события</param>
    private void dataGridView_UnitTypesData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      //Снимем ошибку ввода, поскольку в этом месте тестирование всех условий пройдено.
      ((DataGridView)sender).Rows[e.RowIndex].ErrorText = string.Empty;

      //Проановим изменения данных
      double tmpValue;
      
      //Попробуем получить численное значение из ячейки
      //Если не удалось - прерваем операцию
      if (!this._TryGetDoubleValue(e.RowIndex, e.ColumnIndex, out tmpValue))
      {
        return;
      }

      //Изменения данных могли произойти только в случае, если введённое значение отличается от предыдущего
      if (!tmpValue.Equals(this.m_CurrentEditedValue))
      {
        //Есть изменения данных. 
        //Зарезервируем данные прежнего значения
        UnitTypeScaleEditor.CellPositionFromDataGridView cell = new CellPositionFromDataGridView(e.RowIndex, e.ColumnIndex);
        if (!this.m_SourceDataForCancel.ContainsKey(cell))
        {
          // Only the first edit of a cell is buffered, so the value saved is the one from before
          // any editing in this session. Example: 10 changed to 20 and then to 30 keeps 10, and
          // cancel restores 10 rather than 20.
          this.m_SourceDataForCancel.Add(cell, this.m_CurrentEditedValue);
        }

        // Keeps the next change in this same cell compared against the value just committed, not
        // against the value from when the cell was entered.
        this.m_CurrentEditedValue = tmpValue;

        //Зафиксируем факт изменения данных
        this.m_IsDataChanged = true;

        //Обновим страницу
        this._Resfresh();  
      }
    }

    /// <summary>
    /// Попробовать получить параметр типа double из ячейки
    /// </summary>
    /// <param name="rowIndex">Номер строки</param>
    /// <param name="columnIndex">Номер столбца</param>
    /// <param name="valueFromCell">Значение из ячейки, к которому будет применена операция</param>
    /// <returns>Удалось ли получить дальнейшие данные из ячейки</returns>
    private bool _TryGetDoubleValue(int rowIndex, int columnIndex, out double valueFromCell)
    {
      //Инициализуем поля для дальнейшей работы с введённой в них информацией
      valueFromCell = this.m_CurrentEditedValue;

      //Первоначально проверим, в какую ячейку ввелено значение, если значение введено в заголовок - отметим операцию как не требующую обработки
      if ((rowIndex < 0) || (columnIndex < 0))
      {
        return false;
      }

      //Выполним приведение типа объекта данных и выясним источник события
      List<UnitTypeVisualizationLimits> listUnitTypes = this.dataGridView_UnitTypesData.DataSource as List<UnitTypeVisualizationLimits>;

      switch (this.dataGridView_UnitTypesData.Columns[columnIndex].DataPropertyName)
      {
        case UnitTypeScaleEditor.ParamBorderMinValueFieldName:
          valueFromCell = listUnitTypes[rowIndex].ParamBorderMinValue;
          break;

        case UnitTypeScaleEditor.ParamBorderMaxValueFiledName:
          valueFromCell = listUnitTypes[rowIndex].ParamBorderMaxValue;
          break;

        case UnitTypeScaleEditor.DescriptionFieldName:
          //Ничего не делаем
          return false;

        default:
          throw new NotImplementedException(
            string.Format("UnitTypeScaleEditor: Отсутствует код получения значения в ячейке \"{0}\"", this.dataGridView_UnitTypesData.Columns[columnIndex].DataPropertyName));
      }

      return true;
    }

    /// <summary>
    /// Выделить/снять выделение с параметра
    /// </summary>
    /// <param name="select">Да, если статус 'выделить', нет, если 'снять выделение'</param>
    /// <param name="e">Провайдер параметров выделяемого тега</param>
    private void _SelectDeselectRow(bool select, SelectedTagEventArgs e)
    {
      //Определим, какая строка соответствует выбранному тегу
      int rowIndex = this.m_SourceData.FindIndex(x => { return x.UnitType.Equals(e.UnitType); } );
      // A tag whose unit type is not in the current list has no row here and is ignored.
      if (rowIndex < 0)
      {
        return;
      }

      //Определим, есть ли ошибки быделелния в какой либо из строк
      bool isError = false;
      // While any row shows a validation error, selection requests from the chart are ignored, so
      // moving the current cell cannot drop the pending invalid edit.
      for (int i = 0; i < this.dataGridView_UnitTypesData.Rows.Count; ++i)
      {
        if (this.dataGridView_UnitTypesData.Rows[i].ErrorText != string.Empty)
        {
          isError = true;
          break;
        }
      }
      if (isError)
      {
        return;
      }

      if (select)
      {
        //Строка выбрана из списка тегов - придадим ей цвет, соответствующий цвету тега
        this.dataGridView_UnitTypesData.RowHeadersDefaultCellStyle.SelectionBackColor = e.SelectedColor;

        //Установим позицию ввода на строку выделенную строку
        this.dataGridView_UnitTypesData.CurrentCell = this.dataGridView_UnitTypesData.Rows[rowIndex].Cells[0];
      }
      else
      {
        //Строка выбрана снята - уберём назначенный ранее цвет
        this.dataGridView_UnitTypesData.RowHeadersDefaultCellStyle.SelectionBackColor = this.DefaultSelectionBackColor;
      }

      //Выделим или снимем выделенеи строки
      this.dataGridView_UnitTypesData.Rows[rowIndex].Selected = select;
    }
    #endregion

    #region External Implementation
    #region Events from UnitTypeVisualizationLimits
    /// <summary>
    /// Обработчик события изменения изменения источника данных для редактируемой таблицы
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void DataSourceChanged(object sender, UnitTypesCollectionChangedEventArgs e)
    {
      //Если вся семья датчиков - пустая, то закроем окно
      if (e.UnitTypesOfCurrentFamily.Count.Equals(0))
      {
        this.Close();
      }

      //Определились, что изменение источника - внешнее событие.
      //Установим новый источник для данных
      this.m_SourceData = e.UnitTypesOfCurrentFamily;
      
      //Выполним обновление данных
      this._CreateDataBindings();
    }
    #endregion

    #region Events from TrendViewer
    /// <summary>
    /// Обработчик выделения параметра на графике
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Провайдер параметров выделяемого датчика</param>
    internal void OnParameterViewerSelected(object sender, SelectedTagEventArgs e)
    {
      //Определимся, что был выбор датчика
      this._SelectDeselectRow(true, e);
    }

    /// <summary>
    /// Обработчик снятия выделения с параметра на графике
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Провайдер параметров снимаемого с выбора датчика</param>
    internal void OnParameterViewerDeselected(object sender, SelectedTagEventArgs e)
    {
      //Определимся, что был снят датчик с выделения
      this._SelectDeselectRow(false, e);
    }
    #endregion
    #endregion
    #endregion

    #region EventHandlers
    /// <summary>
    /// Обработчик нажатия на кнопку "Применить"
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Параметры события</param>
    private void btnApply_Click(object sender, EventArgs e)
    {
      //Проверим данные события, если подписких на событие нет, то отменим сохранение изменений
      if (this.DataRefreshingRequested == null)
      {
        return;
      }

      //Возбудим событие об обновлении в источниках данных
      this.DataRefreshingRequested(this, EventArgs.Empty);

      //Сбросим признак наличия изменений в данных
      this.m_IsDataChanged = false;

      //Очистим буфер для хранения исходных данных, которые могут потребоваться при принудительном закрытии формы без сохранения
      this.m_SourceDataForCancel.Clear();

      //Обновим страницу
      this._Resfresh();
    }

    /// <summary>
    /// Обработчик нажатия на кнопку "Ok"
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Параметры события</param>
    private void btnOk_Click(object sender, EventArgs e)
    {
      // btnOk has DialogResult OK, and changes are applied before the form closes.
      if (this.m_IsDataChanged)
      {
        //Есть изменения - сохраним их
        this.btnApply_Click(sender, e);
      }

      //Закроем форму
      this.Close();
    }

    /// <summary>
    /// Обработчик нажатия на кнопку "Отменить"
    /// </summary>
    /// <param name="sender">Источник события</param>
    /// <param name="e">Параметры события</param>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      //Проверим наличия изменений в данных
      if (this.m_IsDataChanged)
      {
        //Сохранённые изменения необходимо отменить. Для этого восстановим из буфера изменённые данные
        this.RevertScales();
      }

      //Закроем форму
      this.Close();
    }
    #endregion

    #region Other Implementation
    /// <summary>
    /// Отменить изменения данных путём подстановки значения из буферов с предыдущими значениями
    /// </summary>
    private void RevertScales()
    {
      // Values are written straight to the bound objects, so the grid shows them only after it
      // refreshes. Entries saved before the last Apply were already cleared.
      foreach (UnitTypeScaleEditor.CellPositionFromDataGridView cell in this.m_SourceDataForCancel.Keys)
      {
        // Keys are added only for data cells, so negative indices do not occur in practice. This
        // check only protects indexing.
        if (cell.RowIndex >= 0 && cell.ColumnIndex >= 0)
        {
          //Выполним приведение типа объекта данных
          List<UnitTypeVisualizationLimits> listUnitTypes = this.dataGridView_UnitTypesData.DataSource as List<UnitTypeVisualizationLimits>;

          //В источник установим данные из истории
          switch (this.dataGridView_UnitTypesData.Columns[cell.ColumnIndex].DataPropertyName)
          {
            case UnitTypeScaleEditor.ParamBorderMinValueFieldName:
              //Минимальное значение нужно вернуть в исходное состояние
              listUnitTypes[cell.RowIndex].ParamBorderMinValue = this.m_SourceDataForCancel[cell];
              break;

            case UnitTypeScaleEditor.ParamBorderMaxValueFiledName:
              //Максимальное значение нужно вернуть в исходное состояние
              listUnitTypes[cell.RowIndex].ParamBorderMaxValue = this.m_SourceDataForCancel[cell];
              break;

            case UnitTypeScaleEditor.DescriptionFieldName:
              //Ничего не делаем
              break;
              
            default:
              throw new NotImplementedException(
                string.Format("UnitTypeScaleEditor: Отсутствует код заполнения значения в ячейке \"{0}\"", this.dataGridView_UnitTypesData.Columns[cell.ColumnIndex].DataPropertyName));
          }
        }
      }
    } 
    #endregion

    #region Code Generated by designer
    /// <summary>
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary>
    /// Обязательный метод для поддержки конструктора - не изменяйте
    /// содержимое данного метода при помощи редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.dataGridView_UnitTypesData = new System.Windows.Forms.DataGridView();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnApply = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView_UnitTypesData)).BeginInit();
      this.SuspendLayout();
      // 
      // dataGridView_UnitTypesData
      // 
      this.dataGridView_UnitTypesData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dataGridView_UnitTypesData.BackgroundColor = System.Drawing.SystemColors.Control;
      this.dataGridView_UnitTypesData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView_UnitTypesData.Location = new System.Drawing.Point(0, 0);
      this.dataGridView_UnitTypesData.Name = "dataGridView_UnitTypesData";
      this.dataGridView_UnitTypesData.Size = new System.Drawing.Size(524, 264);
      this.dataGridView_UnitTypesData.TabIndex = 0;
      this.dataGridView_UnitTypesData.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_UnitTypesData_CellValidating);
      this.dataGridView_UnitTypesData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_UnitTypesData_CellEndEdit);
      this.dataGridView_UnitTypesData.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_UnitTypesData_CellEnter);
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(275, 272);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "Ok";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnApply
      // 
      this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnApply.Location = new System.Drawing.Point(356, 272);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new System.Drawing.Size(75, 23);
      this.btnApply.TabIndex = 3;
      this.btnApply.Text = "Применить";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(437, 272);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Отменить";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // UnitTypeScaleEditor
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(524, 303);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.dataGridView_UnitTypesData);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(530, 300);
      this.Name = "UnitTypeScaleEditor";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Редактор масштабов единиц измерения";
      this.Load += new System.EventHandler(this.UnitTypeScaleEditor_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView_UnitTypesData)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
