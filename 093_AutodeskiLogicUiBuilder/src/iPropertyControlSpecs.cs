/*
 * Describes controls bound to a document iProperty, identified by property set and name.
 * TestConnection checks that the property exists. UpdateValue reads the value through the Inventor
 * connector and pushes it into the control, and ValueForProperty converts an edited value before
 * it is written back. Derived specs handle text, numbers, a yes/no combo with an override entry,
 * and dates with an undefined-date value. iPropertyIdentifier is a value-equality key for the set
 * and property pair.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Autodesk.iLogic.Common.Utility;
using System.Xml.Serialization;
using System.Windows.Forms;
using DevExpress.Utils;

using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
  /// <summary>
  /// The class decscribes an iProperty control,
  /// that can be put on the layout to display and modify
  /// Inventor document's iProperty.
  /// Its derivatives implement different
  /// types of iProperty - string, bool, int/double, date.
  /// </summary>
  public class iPropertyControlSpec : ValueControlSpec
  {
    /// <summary>
    /// DependsOnParameter treats this name, or an empty name, as a change that affects every
    /// iProperty control.
    /// </summary>
    public const string GenericName = "iProperty";

    public string PropertyName { get; set; }
    public string PropertySetName { get; set; }


    public override string LocalizedTypeName
    {
      get { return UiElementNames.iProperty; }
    }

    public override ModelUiTreeNodeType ModelUiTreeNodeType
    {
      get
      {
        return ModelUiTreeNodeType.iProperty;
      }
    }

    internal override UiElementSpecEditView CreateEditView(InventorConnector connector, DevExpress.XtraTreeList.Nodes.TreeListNode node)
    {
      return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
    }

    /// <summary>
    /// Base conversion returns the edited value unchanged. Numeric and date specs override it.
    /// </summary>
    public virtual object ValueForProperty(object value)
    {
      // Pass-through value.
      return value;
    }

    public override string InventorObjectDisplayName
    {
      get
      {
        return PropertyName;
      }
    }


    public override bool DependsOnParameter(string parameterName)
    {
      return string.IsNullOrEmpty(parameterName) || parameterName == GenericName;
    }

    internal override bool TestConnection(FormSpecificationWithConnector connector)
    {
      return connector.InventorConnector.PropertyExists(PropertySetName, PropertyName);
    }

    internal string NameForEditView
    {
      get
      {
        // Custom set properties show their own name. Names in other sets are mapped to a localized
        // display name.
        if (PropertySetName == "Custom")
          return PropertyName;
        else
          return PropertyLocalizedNames.GetLocalizedName(this.PropertyName);
      }
    }
  }

  /// <summary>
  /// Text iProperty control class.
  /// </summary>
  public class TextPropertyControlSpec : iPropertyControlSpec
  {
    #region control creation
    public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
    {
      DevExpress.XtraEditors.BaseControl textEdit = CreateTextEditControl(controlName, ReadOnly, controlHandlers);
      return textEdit;
    }

    public override void UpdateValue(FormSpecificationWithConnector connector)
    {
      if (connector == null) return;

      DevExpress.XtraEditors.TextEdit textEdit = Control as DevExpress.XtraEditors.TextEdit;
      if (textEdit != null)
      {
        ValueWithOverride<object> v = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName);
        object obj = v.Value;
        // A missing value clears the text box instead of showing stale text.
        if (obj == null)            // Might appear if there are troubles - let's see.
        {
          if (!string.IsNullOrEmpty(textEdit.Text))
          {
            textEdit.Text = string.Empty;
          }
        }
        else
        {
          string str = obj.ToString();
          if (obj is double)        // To display doubles properly
          {
            double d = (double)obj;
            // The IEEE remainder by 1 is zero only for whole numbers, so 5 shows as "5.0" (culture
            // decimal). A value like 2.5 keeps its default string.
            double intpart = Math.IEEERemainder(d, 1.0);

            if (intpart == 0.0)
            {
              str = d.ToString("0.0");
            }
          }

          // Assigns only on a difference, so an unchanged value leaves the editor's text as it is.
          if (textEdit.Text != str)
          {
            textEdit.Text = str;
          }
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Numeric iProperty control class.
  /// </summary>
  public class NumericPropertyControlSpec : TextPropertyControlSpec
  {
    public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
    {
      DevExpress.XtraEditors.BaseControl uc = CreateTextEditControl(controlName, ReadOnly, controlHandlers);

      // Extra validation on top of the shared edit handlers. Display and edit formats are both
      // numeric.
      uc.Validating += controlHandlers.TextEditValidating;

      DevExpress.XtraEditors.TextEdit textEdit = uc as DevExpress.XtraEditors.TextEdit;
      textEdit.Properties.DisplayFormat.FormatType = FormatType.Numeric;
      textEdit.Properties.EditFormat.FormatType = FormatType.Numeric;

      return uc;
    }

    // Make sure we have a valid number, the value is not empty.
    public static bool ExpressionIsValid(string expression)
    {
      // Parses with the current culture. An empty string is rejected before parsing.
      if (string.IsNullOrEmpty(expression))
        return false;

      double value;
      bool result = double.TryParse(expression, out value);
      return result;
    }

    public override object ValueForProperty(object value)
    {
      if (value == null)
        return 0;

      // Numbers already typed as double or int are returned as they are.
      if ((value is double) || (value is int)) // That handling is currently for Length.Value.
        return value;

      string textValue = value.ToString();
      if (string.IsNullOrEmpty(textValue)) // For document without length values on custom properties page.
        return 0;

      int ivalue;
      // Text without a dot or comma is tried as an int first, so "12" becomes int 12. "12.5" goes
      // to the double path. Text that fails both parses becomes 0.0, because TryParse leaves 0 on
      // failure.
      if (!textValue.Contains('.') && !textValue.Contains(',')) // Unambiguously integer
      {
        if (int.TryParse(textValue, out ivalue))
          return ivalue;
      }

      double dvalue;
      double.TryParse(textValue, out dvalue);
      return dvalue;
    }
  }

  /// <summary>
  /// Boolean iProperty control class.
  /// </summary>
  public class BooleanPropertyControlSpec : iPropertyControlSpec
  {
    #region control creation
    public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
    {
      // A read-only spec or read-only handlers leave the selection handler off, so picking an item
      // writes nothing back.
      bool rd = ReadOnly || controlHandlers.ReadOnly;

      ComboBoxEdit comboBoxEdit = new ComboBoxEdit();
      comboBoxEdit.Properties.Items.Add(new YesOrNo(true));
      comboBoxEdit.Properties.Items.Add(new YesOrNo(false));

      comboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

      if (!rd)
      {
        comboBoxEdit.SelectedValueChanged += controlHandlers.ComboBoxEditSelectedValueChanged;
      }

      SetControlProperties(comboBoxEdit, controlName);
      return comboBoxEdit;
    }

    /// <summary>
    /// Records whether item 0 currently holds override text rather than a yes/no choice.
    /// </summary>
    bool hasOverrideInMenu = false;

    public override void UpdateValue(FormSpecificationWithConnector connector)
    {
      ComboBoxEdit comboBox = Control as ComboBoxEdit;
      if (comboBox != null)
      {
        ValueWithOverride<object> v = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName);

        EnsureCorrectMenuItems(v.IsOverridden, v.Value, comboBox);

        // While overridden, the override text at index 0 is shown and the yes/no value is not
        // applied.
        if (v.IsOverridden)  // Display warning item
        {
          comboBox.SelectedIndex = 0;
          return;
        }

        object obj = v.Value;

        // A null or non-bool value displays as No.
        YesOrNo yon = new YesOrNo(false);
        if(obj != null && obj is bool)
        {
          yon.Value = (bool)obj;
        }
        comboBox.SelectedItem = yon;
      }
    }

    private void EnsureCorrectMenuItems(bool needsOverride, object overrideValue, ComboBoxEdit comboBox)
    {
      // Items are rebuilt only when the override state or value changes or the list is short,
      // keeping the current selection stable otherwise.
      if (needsOverride != hasOverrideInMenu || comboBox.Properties.Items.Count < 2  // Like nothing has been added yet.
        || (needsOverride && !Equals(comboBox.Properties.Items[0], overrideValue.ToString())))
      {
        comboBox.Properties.Items.Clear();
        if (needsOverride)
        {
          comboBox.Properties.Items.Add(overrideValue.ToString());
        }
        comboBox.Properties.Items.Add(new YesOrNo(true));
        comboBox.Properties.Items.Add(new YesOrNo(false));

        hasOverrideInMenu = needsOverride;
      }
    }
    #endregion
  }

  /// <summary>
  /// Date iProperty control class.
  /// </summary>
  public class DatePropertyControlSpec : iPropertyControlSpec
  {
    /// <summary>
    /// Starts as default(DateTime) until UpdateValue copies the connector's undefined-date value.
    /// ValueForProperty returns it for a cleared editor.
    /// </summary>
    DateTime undefinedValue = new DateTime();

    #region control creation
    public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
    {
      DevExpress.XtraEditors.DateEdit uc = new DevExpress.XtraEditors.DateEdit();
      uc.Properties.ShowToday = true;
      uc.Properties.ShowClear = true;

      // Unlike the text specs, this one accepts null handlers and creates a date editor without
      // events.
      if (controlHandlers != null)
      {
        controlHandlers.AddBaseEditHandlers(uc);
      }

      if (ReadOnly)
        uc.TabStop = false;

      SetControlProperties(uc, controlName);
      return uc;
    }

    public override void UpdateValue(FormSpecificationWithConnector connector)
    {
      if (connector == null) return;
      undefinedValue = connector.InventorConnector.UndefinedDateValue;

      DevExpress.XtraEditors.DateEdit dateEdit = Control as DevExpress.XtraEditors.DateEdit;
      if (dateEdit != null)
      {
        ValueWithOverride<object> v = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName);
        object obj = v.Value;
        DateTime? objDt = obj as DateTime?;

        // An overridden, missing, non-date or undefined value shows an empty editor. Only a real
        // date is displayed.
        if (v.IsOverridden || obj == null || !(obj is DateTime) || objDt.Value == undefinedValue)
        {
          dateEdit.EditValue = null;
        }
        else
        {
          DateTime dt = (DateTime)obj;
          dateEdit.DateTime = dt;
        }
      }
    }

    #endregion

    public override object ValueForProperty(object value)
    {
      // A cleared date is written back as the undefined-date value last read in UpdateValue.
      if (value == null)
        return undefinedValue;
      else
        return value;

    }
  }

  /// <summary>
  /// Helper class identifying iProperty. It's needed for
  /// fast duplicate check of control handlers.
  /// </summary>
  public class iPropertyIdentifier
  {
    public string PropertySetName { get; private set; }
    public string PropertyName { get; private set; }

    public iPropertyIdentifier(string propertySetName, string propertyName)
    {
      this.PropertySetName = propertySetName;
      this.PropertyName = propertyName;
    }

    public override bool Equals(object obj)
    {
      var other = obj as iPropertyIdentifier;
      if (other == null) return false;
      return Equals(other);
    }

    public bool Equals(iPropertyIdentifier other)
    {
      if (other == null) return false;
      return PropertySetName == other.PropertySetName && PropertyName == other.PropertyName;
    }

    public override int GetHashCode()
    {
      // Adds the two string hashes, so swapped set and property names collide. Equals still tells
      // them apart. Both names must be non-null to hash.
      return PropertySetName.GetHashCode() + PropertyName.GetHashCode();
    }

    public override string ToString()
    {
      // Joins set and name with a colon, for example "Set:Name".
      return PropertySetName + ":" + PropertyName;
    }
  }
}
