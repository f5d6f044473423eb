/*
 * Shows a cell as a lookup input box whose choices come from the row's dynamic choice property,
 * keeping the cell value and the box's selected key in step. Keys come from the box as strings,
 * and KeyToValue turns them into longs, using long.MinValue when a key does not parse. The Value
 * setter stores long.MinValue as DBNull. An empty choice list gets a single long.MinValue entry
 * and disables the box. The editing HTML is the box's own markup plus a script that registers its
 * events on window load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.LookupInputBoxWeb;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixLookupInputBoxCell : MatrixCell
  {
    #region Fields

    /// <summary>
    /// Built with KeyToValue as its key converter; its width and enabled state follow the cell.
    /// </summary>
    private readonly LookupInputBox<object> lookupInputBox;

    /// <summary>
    /// {0} is the box's client id; {1} to {3} are the end-edit, next-edit and cancel event guids.
    /// </summary>
    private const string HtmlTemplate =
@"<script language='javascript' type='text/javascript'>
  Event.observe(window, 'load', RegisterLookupInputBoxEvent.bind(null, '{0}', '{1}', '{2}', '{3}'));
</script>
";

    #endregion Fields

    #region Constructor

    public MatrixLookupInputBoxCell(MatrixRow row, MatrixColumn column)
      : base(row, column)
    {
      editingControl = "lookup";

      lookupInputBox = new LookupInputBox<object>(KeyToValue);
      lookupInputBox.Width = column.Width;
      lookupInputBox.Enabled = Enabled;
      lookupInputBox.AbsolutePositioned = false;

      // Runs after the box is configured, and may disable it again when no choices exist.
      InitializeDataSource();
    }

    #endregion Constructor

    #region Properties

    public override bool Enabled
    {
      set
      {
        base.Enabled = value;
        // Passes the value read back from Enabled rather than the assigned value.
        lookupInputBox.Enabled = Enabled;
      }
    }

    private void InitializeDataSource()
    {
      DynamicPropertyItem item = OwningRow.DataBoundItem as DynamicPropertyItem;
      DynamicPropertyDescriptor dpd = item.GetPropertyDescriptor(OwningColumn.DataPropertyName) as DynamicPropertyDescriptor;

      // Without a descriptor the box keeps whatever list it has, and the null and empty checks
      // below still apply.
      if (dpd != null)
      {
        if (!(dpd is IDynamicChoice))
        {
          throw new System.InvalidOperationException(string.Format("Property {0} does not provide a choice list.", DataDescriptor.Name));
        }

        lookupInputBox.DataSource = ((IDynamicChoice)dpd).GetChoices(item);
      }

      if (lookupInputBox.DataSource == null)
      {
        lookupInputBox.DataSource = new List<KeyValuePair<object, string>>(1);
      }

      if (lookupInputBox.DataSource.Count == 0)
      {
        // The placeholder key long.MinValue lets the DataDescriptor setter select an entry for a
        // null or DBNull value.
        KeyValuePair<object, string> kvp = new KeyValuePair<object, string>(long.MinValue, null);

        lookupInputBox.DataSource.Add(kvp);
        lookupInputBox.Enabled = false;
      }
    }

    public override string Text
    {
      get
      {
        DynamicPropertyDescriptor dpd = DataDescriptor as DynamicPropertyDescriptor;
        FeaturePropertyItem item = OwningRow.DataBoundItem as FeaturePropertyItem;

        // Formatted text is used only when the column names an attribute of the bound feature and
        // the descriptor supplies choices; otherwise the text comes from the box's selected item.
        if (dpd != null && item != null && item.Feature.Attributes.Contains(OwningColumn.Name) && dpd is IDynamicChoice)
        {
          object formattedValue = ((IDynamicChoice)dpd).GetFormattedValue(Value, item);

          if (formattedValue != null)
          {
            return formattedValue.ToString();
          }
          else
          {
            return "";
          }
        }
        else
        {
          return lookupInputBox.SelectedItem.Value;
        }
      }
    }

    public override object Value
    {
      set
      {
        // long.MinValue is stored as DBNull, and the box's selected key is then set to the stored
        // value.
        base.Value = value.Equals(long.MinValue) ? DBNull.Value : value;
        lookupInputBox.SelectedKey = base.Value;
      }
    }

    public override PropertyDescriptor DataDescriptor
    {
      get
      {
        return base.DataDescriptor;
      }

      set
      {
        // MatrixRow assigns this for each cell after building the cells, and the selection below
        // is synced at that point.
        base.DataDescriptor = value;

        if (base.Value == DBNull.Value || base.Value == null)
        {
          // A null or DBNull value selects the placeholder entry; when no entry matches, the
          // current selection stays.
          foreach (KeyValuePair<object, string> kvp in lookupInputBox.DataSource)
          {
            if (kvp.Key.Equals(long.MinValue))
            {
              lookupInputBox.SelectedItem = kvp;
              break;
            }
          }
        }
        else
        {
          foreach (KeyValuePair<object, string> kvp in lookupInputBox.DataSource)
          {
            if (kvp.Key.Equals(base.Value))
            {
              lookupInputBox.SelectedItem = kvp;
              break;
            }
          }
        }
      }
    }

    #endregion Properties

    #region Member Methods

    protected override string GetEditingInnerHtml()
    {
      // Resyncs the box before rendering, in case the value changed through the base cell.
      if (!object.Equals(lookupInputBox.SelectedKey, Value))
      {
        lookupInputBox.SelectedKey = Value;
      }

      // The width is read again because the column may have been resized since construction.
      lookupInputBox.Width = OwningColumn.Width;

      LookupInputBoxWeb<object> lookupInputBoxWeb = lookupInputBox.Web as LookupInputBoxWeb<object>;

      StringBuilder html = new StringBuilder(lookupInputBoxWeb.ToHtmlString());

      html.AppendFormat(
        HtmlTemplate,
        lookupInputBoxWeb.ClientID,
        EndEdit.Guid,
        BeginEditNext.Guid,
        CancelEdit.Guid);

      return html.ToString();
    }

    #endregion Member Methods

    #region Static Non-Public Members

    /// <summary>
    /// For example, "42" gives 42L, while "abc" or an empty key gives long.MinValue, which the
    /// Value setter turns into DBNull.
    /// </summary>
    static object KeyToValue(string key)
    {
      long longKey;

      if (long.TryParse(key, out longKey))
      {
        return longKey;
      }
      else
      {
        return long.MinValue;
      }
    }

    #endregion Static Non-Public Members
  }
}
