/*
 * Marks standard values as supported and exclusive, so the property grid offers a fixed drop-down
 * whose entries subclasses provide.
 */
using System.ComponentModel;

#pragma warning disable IDE0130

namespace Autodesk.iLogic.UiBuilder;

class DropDownListStringConverter : StringConverter
{
  public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
  {
    return true;
  }
  public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
  {
    return true;
  }
}
