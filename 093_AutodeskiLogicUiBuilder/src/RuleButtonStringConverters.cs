using System.ComponentModel;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;

#pragma warning disable IDE0130

namespace Autodesk.iLogic.UiBuilder;

/// <summary>
/// Each converter limits the drop-down to the control types that suit one kind of value.
/// </summary>
class ValueListControlStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
      ControlNames.ComboBox, ControlNames.ListBox, ControlNames.RadioGroup
    });
  }
}
class NumericControlStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
      ControlNames.TextBox, ControlNames.TrackBar
    });
  }
}
class TextControlStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
      ControlNames.TextBox, ControlNames.MultilineTextBox
    }); ;
  }
}

class BooleanControlStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
      ControlNames.CheckBox, ControlNames.TrueOrFalse
    });
  }
}

/// <summary>
/// Display names only; the order here is the order the user sees.
/// </summary>
class PredefinedButtonsStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
      PredefinedButtonNames.Done,
      PredefinedButtonNames.OkCancelApply,
      PredefinedButtonNames.OkCancel,
      PredefinedButtonNames.None,
    });
  }
}

/// <summary>
/// Every name here must be matched in RuleButtonBehaviorName.GetEnumValue, or it falls back to
/// RunRule.
/// </summary>
class RuleButtonBehaviorStringConverter : DropDownListStringConverter
{
  public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
  {
    // Have to recreate these, as the spec class uses instances stored by property grid..
    return new TypeConverter.StandardValuesCollection(new string[] {
        PredefinedButtonNames.RunRule,
        PredefinedButtonNames.CloseAndRunRule,
        PredefinedButtonNames.ApplyValuesAndRunRule,
        PredefinedButtonNames.ApplyValuesCloseAndRunRule,
    });
  }

}
