/*
 * Maps ControlType values to localized display names and back, using the ControlNames resources so
 * the names match the strings offered by the drop-down converters.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;
using System.Resources;
using System.Text;

namespace Autodesk.iLogic.UiBuilder;

public static class ControlTypeName
{
  /// <summary>
  /// None yields an empty string. Any other value is looked up by its enum member name, so each
  /// member needs a resource entry with the same key.
  /// </summary>
  public static string GetName(ControlType controlType)
  {
    if (controlType == ControlType.None)
      return string.Empty;

    return ControlNames.ResourceManager.GetString(controlType.ToString());
  }

  /// <summary>
  /// Compares exactly against the current resource strings. Any unlisted name, including null,
  /// falls back to None.
  /// </summary>
  public static ControlType GetControlType(string typeName)
  {
    if (typeName == ControlNames.Button)
      return ControlType.Button;
    else if (typeName == ControlNames.TextBox)
      return ControlType.TextBox;
    else if (typeName == ControlNames.MultilineTextBox)
      return ControlType.MultilineTextBox;
    else if (typeName == ControlNames.ComboBox)
      return ControlType.ComboBox;
    else if (typeName == ControlNames.ListBox)
      return ControlType.ListBox;
    else if (typeName == ControlNames.RadioGroup)
      return ControlType.RadioGroup;
    else if (typeName == ControlNames.CheckBox)
      return ControlType.CheckBox;
    else if (typeName == ControlNames.TrueOrFalse)
      return ControlType.TrueOrFalse;
    else if (typeName == ControlNames.TrackBar)
      return ControlType.TrackBar;
    else if (typeName == ControlNames.Picture)
      return ControlType.Picture;
    else
      return ControlType.None; // shouldn't happen, should be validated by property grid
  }
}
