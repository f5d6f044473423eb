/*
 * Turns free text such as a number followed by a unit name into a DimensionWithUnits, and finds
 * which unit name appears earliest in a string. The static constructor builds two case-insensitive
 * lookup tables once, from the display name of each UiDimensionUnits value. One table maps a full
 * name to its unit and the other maps a name's first character to its unit. Parse tries the full
 * name first and falls back to the first-character table when the full name is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder {
  internal class DimensionWithUnitsStringOperations {
    static Dictionary<string, UiDimensionUnits> unitsDictionary;

    static Dictionary<string, UiDimensionUnits> unitsFirstLetterDictionary;

    static DimensionWithUnitsStringOperations() {
      InitializeDictionary();
    }

    public static DimensionWithUnits Parse(string s, UiDimensionUnits defaultUnits) {
      DimensionWithUnits dimensionWithUnits = new DimensionWithUnits(0d, defaultUnits);
      // An empty separator array splits on whitespace, and RemoveEmptyEntries drops the gaps, so
      // "12   U" becomes ["12", "U"].
      string[] tokens = s.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
      // A single token such as "12U" has no space, so it is cut at its first letter into "12" and
      // "U" before parsing.
      if (tokens.Length == 1) {
        int letterIndex = FindLetter(tokens[0]);
        if (letterIndex >= 0) {
          tokens = new string[2]
          {
            tokens[0].Substring(0, letterIndex),
            tokens[0].Substring(letterIndex)
          };
        }
      }

      // If the number does not parse, or the text is empty, the result stays 0 in defaultUnits. An
      // unknown unit keeps the parsed value with the default units.
      if (tokens.Length != 0 && double.TryParse(tokens[0], out var result)) {
        dimensionWithUnits.Value = result;
        if (tokens.Length > 1) {
          if (unitsDictionary.TryGetValue(tokens[1], out var value)) {
            dimensionWithUnits.Units = value;
          } else if (tokens[1].Length > 0 && unitsFirstLetterDictionary.Count > 0 &&
                     unitsFirstLetterDictionary.TryGetValue(tokens[1].Substring(0, 1), out value)) {
            dimensionWithUnits.Units = value;
          }
        }
      }

      return dimensionWithUnits;
    }

    /// <summary>
    /// Returns the index of the first letter, or -1 when the string has none.
    /// </summary>
    internal static int FindLetter(string s) {
      for (int i = 0; i < s.Length; i++) {
        if (char.IsLetter(s[i])) {
          return i;
        }
      }

      return -1;
    }

    internal static bool FindFirstUnit(string s, ref UiDimensionUnits unit) {
      // int.MaxValue marks "nothing found yet", and each unit name found earlier in the string
      // replaces the current choice. When no name occurs, unit is left as the caller passed it,
      // which lets Parse callers keep their default.
      var location = int.MaxValue;
      foreach (var keyValue in unitsDictionary) {
        var index = s.IndexOf(keyValue.Key, StringComparison.OrdinalIgnoreCase);
        if (index >= 0 && index < location) {
          location = index;
          unit = keyValue.Value;
        }
      }

      return location < int.MaxValue;
    }

    static void InitializeDictionary() {
      unitsDictionary = new Dictionary<string, UiDimensionUnits>(StringComparer.OrdinalIgnoreCase);
      unitsFirstLetterDictionary = new Dictionary<string, UiDimensionUnits>(StringComparer.OrdinalIgnoreCase);
      foreach (UiDimensionUnits u in Enum.GetValues(typeof(UiDimensionUnits)).Cast<UiDimensionUnits>()) {
        var s = UiDimensionUnitsWithToString.GetDisplayName(u);
        unitsDictionary[s] = u;
        if (!string.IsNullOrWhiteSpace(s)) {
          unitsFirstLetterDictionary[s.Substring(0, 1)] = u;
        }
      }

      // The fallback is usable only when both tables end up the same size. A shared first
      // character, or a blank display name, makes the sizes differ, so the fallback is disabled
      // rather than left ambiguous.
      if (unitsFirstLetterDictionary.Count != unitsDictionary.Count) {
        unitsFirstLetterDictionary.Clear();
      }
    }
  }
}
