/*
 * Renders a grid cell as an HTML select list and maps between the cell's stored value and a
 * position in its choice list. The constructor takes the member names and list from the column,
 * falling back to "Key"/"Value" and to the choices of the row's bound DynamicPropertyItem. Setting
 * DataSource rebuilds two parallel lists, one of display texts and one of values, and follows
 * ListChanged on binding lists so they stay current. Value and Index expose a position rather than
 * the stored value: Index finds the base value in the value list, and setting it writes the
 * matching value back to the base cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Reflection;

using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixComboBoxCell : MatrixCell
  {
    #region Fields

    /// <summary>
    /// Placeholders: {0} client id, used both as the name and with an "_editing" suffix as the id;
    /// {1} and {2} matrix font size and family; {3} end-edit event guid; {4} and {5} next-edit and
    /// cancel guids; {6} the option markup.
    /// </summary>
    private const string HtmlTemplate =
@"<select
  id='{0}_editing'
  name='{0}'
  style='width:100%; border:0px; height:16px; font:{1} {2}'
  onblur='EndEditCell(this, event, ""{3}"")'
  onkeypress='EditNextOrCancel(this, event, ""{4}"", ""{5}"")'>
  {6}
</select>
";

    /// <summary>
    /// {0} is the item's position in the lists, {1} its encoded display text, {2} either "selected"
    /// or empty.
    /// </summary>
    private const string ContentHtmlTemplate = "<option value='{0}' {2}>{1}</option>";

    /// <summary>
    /// Filled together with valueItems by InitComboBoxItems, one entry per source item; Text reads
    /// this list at the position Index yields.
    /// </summary>
    private readonly IList displayItems = new List<object>();
    private readonly IList valueItems = new List<object>();

    /// <summary>
    /// Last known position, starting at 0; the Index getter refreshes it only when the base value
    /// is found, so an unmatched value reports the previous position.
    /// </summary>
    private int curIndex;

    private IList dataSource;
    private string displayMember;
    private string valueMember;

    #endregion Fields

    #region Constructor

    public MatrixComboBoxCell(MatrixRow row, MatrixComboBoxColumn column)
      : base(row, column)
    {
      editingControl = "combo";

      // The member names must be set before DataSource, because its setter rebuilds the lists by
      // looking these names up. The defaults match the Key and Value properties of the
      // KeyValuePair items that GetDataSource returns.
      ValueMember = string.IsNullOrEmpty(column.ValueMember) ? "Key" : column.ValueMember;
      DisplayMember = string.IsNullOrEmpty(column.DisplayMember) ? "Value" : column.DisplayMember;
      // A list set on the column wins; otherwise the choices come from the row's bound item.
      DataSource = column.DataSource ?? GetDataSource();
    }

    #endregion Constructor

    #region Properties

    public IList DataSource
    {
      get
      {
        return dataSource;
      }

      set
      {
        // Unhooks the old list so its changes no longer rebuild this cell's items.
        if (dataSource != null && dataSource is IBindingList)
        {
          ((IBindingList)dataSource).ListChanged -= new ListChangedEventHandler(MatrixComboBoxCell_ListChanged);
        }

        dataSource = value;

        if (dataSource != null && dataSource is IBindingList)
        {
          ((IBindingList)dataSource).ListChanged += new ListChangedEventHandler(MatrixComboBoxCell_ListChanged);
        }

        // Runs on every assignment; a null list leaves both item lists empty.
        InitComboBoxItems();
      }
    }

    public string ValueMember
    {
      get
      {
        return valueMember;
      }

      set
      {
        valueMember = value;
      }
    }

    public string DisplayMember
    {
      get
      {
        return displayMember;
      }

      set
      {
        displayMember = value;
      }
    }

    public int Index
    {
      get
      {
        // Linear search with object.Equals. Example: valueItems [10, 20, 30] and base value 20
        // give position 1; a null base value skips the search.
        object curValue = base.Value;

        if (curValue != null)
        {
          for (int i = 0; i < valueItems.Count; i++)
          {
            if (object.Equals(valueItems[i], curValue))
            {
              curIndex = i;
              break;
            }
          }
        }

        return curIndex;
      }

      set
      {
        // Writes only on change, storing valueItems at the new position as the base cell's real
        // value.
        if (curIndex != value)
        {
          curIndex = value;
          base.Value = valueItems[curIndex];
        }
      }
    }

    public override object Value
    {
      get
      {
        // Returns the position, not the stored value, so callers see 0, 1, 2 and so on.
        return Index;
      }

      set
      {
        int newValue;

        // Accepts anything whose text parses as an int, such as the option value "2" posted by the
        // select; text that does not parse is ignored.
        if (int.TryParse(value.ToString(), out newValue))
        {
          Index = newValue;
        }
      }
    }

    public override string Text
    {
      get
      {
        // Empty text when the position lies beyond the display list or its entry is null.
        if (displayItems != null && Index < displayItems.Count && displayItems[Index] != null)
        {
          return displayItems[Index].ToString();
        }
        else
        {
          return "";
        }
      }
    }

    #endregion Properties

    #region Member Methods

    /// <summary>
    /// Lists are cleared first, so a rebuild never appends to old entries.
    /// </summary>
    private void InitComboBoxItems()
    {
      if (valueItems.Count > 0)
      {
        valueItems.Clear();
      }

      if (displayItems.Count > 0)
      {
        displayItems.Clear();
      }

      if (dataSource == null)
      {
        return;
      }

      foreach (object dataItem in dataSource)
      {
        // Descriptor items use Find with ignoreCase true and add a value only when the member
        // exists.
        if (dataItem is ICustomTypeDescriptor)
        {
          ICustomTypeDescriptor item = dataItem as ICustomTypeDescriptor;
          PropertyDescriptorCollection argpdc = item.GetProperties();
          PropertyDescriptor pd = argpdc.Find(DisplayMember, true);

          if (pd != null)
          {
            displayItems.Add(pd.GetValue(item));
          }

          pd = argpdc.Find(ValueMember, true);

          if (pd != null)
          {
            valueItems.Add(pd.GetValue(item));
          }
        }
        else
        {
          // Other items use case-sensitive reflection and fall back to the item itself. Example:
          // KeyValuePair<object, string> yields its Value as display and its Key as value, while a
          // plain string with no such properties fills both lists with the string.
          Type type = dataItem.GetType();
          PropertyInfo pi = type.GetProperty(DisplayMember);

          if (pi != null)
          {
            displayItems.Add(pi.GetValue(dataItem, null));
          }
          else
          {
            displayItems.Add(dataItem);
          }

          pi = type.GetProperty(ValueMember);

          if (pi != null)
          {
            valueItems.Add(pi.GetValue(dataItem, null));
          }
          else
          {
            valueItems.Add(dataItem);
          }
        }
      }
    }

    /// <summary>
    /// Reads the choice list again from the row and rebuilds the items through the DataSource
    /// property.
    /// </summary>
    public void ResetDataSource()
    {
      // The defaults are restored before the DataSource setter runs, so the rebuild reads Key and
      // Value from the fresh choices; any column member names are dropped.
      DisplayMember = "Value";
      ValueMember = "Key";
      DataSource = GetDataSource();
    }

    private IList GetDataSource()
    {
      // Looks up the descriptor named by the column's DataPropertyName on the row's bound item; no
      // such descriptor yields a null list.
      DynamicPropertyItem item = OwningRow.DataBoundItem as DynamicPropertyItem;
      DynamicPropertyDescriptor dpd = item.GetPropertyDescriptor(OwningColumn.DataPropertyName) as DynamicPropertyDescriptor;

      if (dpd == null)
      {
        return null;
      }

      if (!(dpd is IDynamicChoice))
      {
        throw new System.InvalidOperationException(string.Format("Property {0} does not provide a choice list.", DataDescriptor.Name));
      }

      IList<KeyValuePair<object, string>> choices = ((IDynamicChoice)dpd).GetChoices(item);

      if (choices == null)
      {
        // A null choice list becomes empty, so the cell renders no options instead of a null
        // source.
        choices = new List<KeyValuePair<object, string>>();
      }

      // The cast with as yields null for a returned list that lacks the non-generic IList.
      return choices as IList;
    }

    protected override string GetEditingInnerHtml()
    {
      // Read once, because each Index read repeats the search.
      int index = Index;

      StringBuilder content = new StringBuilder();

      for (int i = 0; i < displayItems.Count; i++)
      {
        // The option value is the position, which the Value setter parses back into an Index.
        string attribute = i == index ? "selected" : "";

        // Convert.ToString turns a null display entry into an empty string before it is
        // HTML-encoded.
        content.AppendFormat(ContentHtmlTemplate, i, WebUtility.HtmlEncode(Convert.ToString(displayItems[i])), attribute).AppendLine();
      }

      return string.Format(
        HtmlTemplate,
        string.Format("{0}", ClientID),
        OwningMatrix.FontSize,
        OwningMatrix.FontFamily,
        EndEdit.Guid,
        BeginEditNext.Guid,
        CancelEdit.Guid,
        content);
    }

    #endregion Member Methods

    #region Event Handlers

    /// <summary>
    /// Rebuilds both lists in place; the next Index read finds the position again by value.
    /// </summary>
    private void MatrixComboBoxCell_ListChanged(object sender, ListChangedEventArgs e)
    {
      InitComboBoxItems();
    }

    #endregion Event Handlers
  }
}
