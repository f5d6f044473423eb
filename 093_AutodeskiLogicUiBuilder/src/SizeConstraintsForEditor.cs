/*
 * Bundles a UI element's SizeConstraints with the element, its WinForms control and a units
 * calculator, and converts the constraints to and from one display string. ToString writes the
 * minimum size and then the maximum size. Each size appears as a width alone, or as a width and
 * height when the element's spec uses height, joined by a culture-dependent list separator. Parse
 * reads such a string back into a new instance that has only SizeConstraints set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder {
  internal class SizeConstraintsForEditor {
    static string listSeparator;

    internal SizeConstraints SizeConstraints { get; set; }

    internal DimensionWithUnitsCalculator UnitsCalculator { get; private set; }

    internal UiElement UiElement { get; private set; }

    internal System.Windows.Forms.Control Control { get; private set; }

    internal SizeConstraintsForEditor() {
      SizeConstraints = new SizeConstraints();
    }

    internal SizeConstraintsForEditor(UiElement uiElement, System.Windows.Forms.Control control,
      DimensionWithUnitsCalculator unitsCalculator) {
      UiElement = uiElement;
      // The element's own constraints are used when present; otherwise an empty SizeConstraints is
      // created.
      SizeConstraints = uiElement.SizeConstraints ?? new SizeConstraints();
      UnitsCalculator = unitsCalculator;
      Control = control;
    }

    /// <summary>
    /// Copies references only, so the copy and its source share one SizeConstraints object.
    /// </summary>
    internal SizeConstraintsForEditor(SizeConstraintsForEditor source) {
      SizeConstraints = source.SizeConstraints;
      UnitsCalculator = source.UnitsCalculator;
      UiElement = source.UiElement;
      Control = source.Control;
    }

    public override string ToString() {
      var includeHeight = UiElement.UiElementSpec.SizeConstraintsUseHeight;
      return string.Format("{0}{1} {2}", GetSizeWithUnitsDisplay(SizeConstraints.MinimumSize, includeHeight),
        ListSeparator,
        GetSizeWithUnitsDisplay(SizeConstraints.MaximumSize, includeHeight));
    }

    public static string ListSeparator {
      get {
        if (listSeparator == null) {
          // Computed once and cached. Where "." is the decimal separator the list separator is
          // ","; otherwise it is ";", so a value written as "1,5" is not split.
          listSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." ? "," : ";";
        }

        return listSeparator;
      }
    }

    public static SizeConstraintsForEditor Parse(string s, bool includeHeight) {
      var constraintsForEditor = new SizeConstraintsForEditor();
      if (string.IsNullOrWhiteSpace(s)) {
        return constraintsForEditor;
      }

      // With unit name U and the "," separator, "10 U, 20" splits into "10 U" and " 20".
      // FindFirstUnit makes U the default, so 20 is also read in U.
      var dimensionStrings = s.Split(new[] { ListSeparator }, StringSplitOptions.None);
      var dimensions = new List<DimensionWithUnits>();
      var defaultUnits = UiDimensionUnits.Pixels;
      // If the string uses a different units type than the default, 
      // use that units type as the default
      DimensionWithUnitsStringOperations.FindFirstUnit(s, ref defaultUnits);
      foreach (var param in dimensionStrings) {
        var d = DimensionWithUnitsStringOperations.Parse(param, defaultUnits);
        // Each parsed unit becomes the default for the next piece, so a unit written once applies
        // to the values that follow it.
        defaultUnits = d.Units;
        dimensions.Add(d);
      }

      // Missing entries are padded with empty dimensions so the indexing below stays in range. Any
      // entries beyond four, or beyond two without height, are ignored.
      while (dimensions.Count < (includeHeight ? 4 : 2)) {
        dimensions.Add(new DimensionWithUnits());
      }

      var sizeConstraints = constraintsForEditor.SizeConstraints;
      if (includeHeight) {
        sizeConstraints.MinimumSize.Width = dimensions[0];
        sizeConstraints.MinimumSize.Height = dimensions[1];
        sizeConstraints.MaximumSize.Width = dimensions[2];
        sizeConstraints.MaximumSize.Height = dimensions[3];
      } else {
        sizeConstraints.MinimumSize.Width = dimensions[0];
        sizeConstraints.MaximumSize.Width = dimensions[1];
      }

      return constraintsForEditor;
    }

    static string GetSizeWithUnitsDisplay(SizeWithUnits size, bool includeHeight) {
      if (includeHeight) {
        // An empty size is shown as bare zeros without units, for example "0,0" when height is
        // included.
        return size.IsEmpty ?
          string.Format("0{0}0", ListSeparator) :
          string.Format("{0}{1}{2}", GetDimensionWithUnitsDisplay(size.Width), ListSeparator,
            GetDimensionWithUnitsDisplay(size.Height));
      }

      return size.IsEmpty ? "0" : GetDimensionWithUnitsDisplay(size.Width);
    }

    static string GetDimensionWithUnitsDisplay(DimensionWithUnits d) {
      // Rounds the value to the decimal places used for its units, then appends the unit's display
      // name.
      return string.Format("{0} {1}", Math.Round(d.Value, DimensionWithUnitsForEditor.NumberOfDecimalPlacesToDisplay(d.Units)),
        UiDimensionUnitsWithToString.GetDisplayName(d.Units));
    }
  }
}
