/*
 * Carries one SizeWithUnits together with the units calculator, UI element and control that
 * SizeWithUnitsEditorControl needs to convert and capture sizes. A null size is replaced by a new
 * empty one at construction.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder {
  internal class SizeWithUnitsForEditor {
    internal SizeWithUnits SizeWithUnits { get; set; }
    internal DimensionWithUnitsCalculator UnitsCalculator { get; private set; }
    internal UiElement UiElement { get; private set; }
    internal System.Windows.Forms.Control Control { get; private set; }

    internal SizeWithUnitsForEditor(SizeWithUnits size, DimensionWithUnitsCalculator unitsCalculator, UiElement uiElement, System.Windows.Forms.Control control) {
      SizeWithUnits = size ?? new SizeWithUnits();
      UnitsCalculator = unitsCalculator;
      UiElement = uiElement;
      Control = control;
    }
  }
}
