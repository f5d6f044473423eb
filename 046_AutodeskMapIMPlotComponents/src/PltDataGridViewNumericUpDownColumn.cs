using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// A grid column whose whole-number cells (such as the number of copies of a batch plot) are
  /// edited in a numeric up-down box.
  /// </summary>
  public class PltDataGridViewNumericUpDownColumn : DataGridViewColumn
  {
    /// <summary>
    /// Creates an instance of <see cref="PltDataGridViewNumericUpDownColumn"/>.
    /// </summary>
    public PltDataGridViewNumericUpDownColumn()
      : base(new PltDataGridViewNumericUpDownCell())
    {
    }
  }

  /// <summary>
  /// The cell of a <see cref="PltDataGridViewNumericUpDownColumn"/>.
  /// </summary>
  public class PltDataGridViewNumericUpDownCell : DataGridViewTextBoxCell
  {
    /// <inheritdoc/>
    public override Type EditType
    {
      get { return typeof(PltNumericUpDownEditingControl); }
    }

    /// <inheritdoc/>
    public override Type ValueType
    {
      get { return typeof(int); }
    }

    /// <inheritdoc/>
    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
      var control = (PltNumericUpDownEditingControl)DataGridView.EditingControl;
      decimal value;
      control.Value = decimal.TryParse(Convert.ToString(Value), out value)
        ? Math.Max(control.Minimum, Math.Min(control.Maximum, value))
        : control.Minimum;
    }
  }

  /// <summary>
  /// The up-down box a <see cref="PltDataGridViewNumericUpDownCell"/> is edited in.
  /// </summary>
  public class PltNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
  {
    /// <summary>
    /// Creates an instance of <see cref="PltNumericUpDownEditingControl"/>: whole numbers from 1.
    /// </summary>
    public PltNumericUpDownEditingControl()
    {
      DecimalPlaces = 0;
      Minimum = 1;
      Maximum = int.MaxValue;
    }

    /// <inheritdoc/>
    public DataGridView EditingControlDataGridView { get; set; }

    /// <inheritdoc/>
    public object EditingControlFormattedValue
    {
      get { return ((int)Value).ToString(); }
      set
      {
        decimal number;
        if (decimal.TryParse(Convert.ToString(value), out number))
          Value = Math.Max(Minimum, Math.Min(Maximum, number));
      }
    }

    /// <inheritdoc/>
    public int EditingControlRowIndex { get; set; }

    /// <inheritdoc/>
    public bool EditingControlValueChanged { get; set; }

    /// <inheritdoc/>
    public Cursor EditingPanelCursor
    {
      get { return base.Cursor; }
    }

    /// <inheritdoc/>
    public bool RepositionEditingControlOnValueChange
    {
      get { return false; }
    }

    /// <inheritdoc/>
    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
      Font = dataGridViewCellStyle.Font;
    }

    /// <inheritdoc/>
    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Up:
        case Keys.Down:
        case Keys.Home:
        case Keys.End:
        case Keys.Left:
        case Keys.Right:
          return true;
        default:
          return !dataGridViewWantsInputKey;
      }
    }

    /// <inheritdoc/>
    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
      return EditingControlFormattedValue;
    }

    /// <inheritdoc/>
    public void PrepareEditingControlForEdit(bool selectAll)
    {
      if (selectAll)
        Select(0, Text.Length);
    }

    /// <inheritdoc/>
    protected override void OnValueChanged(EventArgs e)
    {
      base.OnValueChanged(e);
      EditingControlValueChanged = true;
      if (null != EditingControlDataGridView)
        EditingControlDataGridView.NotifyCurrentCellDirty(true);
    }
  }
}
