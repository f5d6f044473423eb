using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

#pragma warning restore CA1303

namespace Autodesk.Map.IM.Plot.Data.Model
{
  /// <summary>
  /// Provides complete commentary and (version specific) update methods for
  /// plotting functionality.
  /// </summary>
  public class Version30010 : DocumentStructureUpdateVersionBase
  {
    /// <summary>
    /// Captures the quoted column name as COLUMNNAME; the trailing .*? is lazy, so it stops at the
    /// first closing parenthesis after the column name, leaving later code on the line untouched.
    /// </summary>
    private const string GetOrientationUnitCaptionRegex =
      @"me\.GetOrientationUnitCaption\(""(?<COLUMNNAME>[\w]+)"".*?\)";

    private const string GetLengthUnitSymbolRegex = @"me\.GetLengthUnitSymbol\(""(?<COLUMNNAME>[\w]+)"".*?\)";

    private const string ColumnNameGroup = "COLUMNNAME";
    /// <summary>
    /// Compiled and case-insensitive, so "ME.getOrientationUnitCaption(" matches too; the instance
    /// regexes are rebuilt for every update object.
    /// </summary>
    private Regex orientationRegex = new Regex(GetOrientationUnitCaptionRegex, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

    private Regex lengthUnitRegex = new Regex(GetLengthUnitSymbolRegex, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

    /// <summary>
    /// Gets Structure Update Version from which this Version will be executed
    /// </summary>
    public override VersionNumber Version => new VersionNumber(3, 00, 10);

    /// <summary>
    /// Gets commentary for this Structure Update Step
    /// </summary>
    public override string Commentary => Properties.Resources.Version30010Description;

    /// <summary>
    /// Replaces calls to obsolete unit methods in the formula controls of plot dialogs
    /// </summary>
    public override void UpdateStructure()
    {
      // Changes are collected first and written only after all dialogs are scanned, so the
      // DialogList and Controls collections are not modified while they are being enumerated.
      var updatedFormulaControls = new List<KeyValuePair<FormulaControl, string>>();
      foreach (Dialog dialog in TBConnection.DialogList)
      {
        string dialogTable = dialog.TableName;
        // A dialog without a table name cannot be matched to a feature class; it is reported and
        // skipped rather than failing the whole step.
        if (string.IsNullOrEmpty(dialogTable))
        {
          SendUpdateInfoMessage(Properties.Resources.MsgNoTableNameFoundForDialog(dialog.ID));
          continue;
        }

        FeatureClass dialogFc = dialog.FeatureClass;
        if (dialogFc == null || !DMConst.IsPlotTopicFeatureClass(dialogFc.Name, TBConnection))
        {
          // Skip this dialog as the dialog table is not a plot type feature class (may not be found):
          continue;
        }

        foreach (Control dialogControl in dialog.Controls)
        {
          if (dialogControl is not FormulaControl formulaControl)
          {
            // Not a FormulaControl => Nothing to do
            continue;
          }

          // Replace calls to obsoleted methods GetOrientationUnitCaption and GetLengthUnitSymbol
          // in formula to meaningful replacements:
          string currentFormula = formulaControl.Formula;
          // Empty formulas are skipped; only controls whose formula actually changed are queued.
          if (!string.IsNullOrEmpty(currentFormula) && ReplaceObsoleteFormula(currentFormula, out string newFormula))
          {
            updatedFormulaControls.Add(new KeyValuePair<FormulaControl, string>(formulaControl, newFormula ?? string.Empty));
          }
        }
      }

      int numUpdatedFormulaControls = updatedFormulaControls.Count;
      // With nothing to replace the step reports this and writes nothing to the database.
      if (numUpdatedFormulaControls == 0)
      {
        SendUpdateInfoMessage(Properties.Resources.MsgNoDialogControlsToUpdate);
        return;
      }

      SendUpdateInfoMessage(Properties.Resources.MsgFoundFormulaControlsToUpdate(numUpdatedFormulaControls));
      foreach (KeyValuePair<FormulaControl, string> updatedFormulaControl in updatedFormulaControls)
      {
        FormulaControl formulaControlToUpdate = updatedFormulaControl.Key;
        string newFormula = updatedFormulaControl.Value;
        // Setting Formula alone only changes the object; Update persists it.
        formulaControlToUpdate.Formula = newFormula;
        formulaControlToUpdate.Update();
      }

      SendUpdateInfoMessage(Properties.Resources.MsgFormulaControlsUpdated(numUpdatedFormulaControls));
    }

    // Finds and tries to change existing functions for ObsoleteMethod.
    private bool ReplaceObsoleteFormula([NotNull] string currentFormula, out string newFormula)
    {
      // Both replacements are applied in sequence: the orientation result becomes the input of the
      // length-unit pass, so a formula containing both calls gets both rewritten.
      bool orientationCaptionReplaced = ReplaceFormula(currentFormula, orientationRegex, "me.GetUnitCaption(\"{0}\")", out newFormula);
      string replacedFormula = newFormula;
      if (orientationCaptionReplaced && !string.IsNullOrEmpty(newFormula))
      {
        currentFormula = replacedFormula;
      }

      // newFormula is overwritten here, which is why the orientation result was saved in
      // replacedFormula above.
      bool lengthUnitReplaced = ReplaceFormula(currentFormula, lengthUnitRegex, "me.GetUnitSymbol(\"{0}\")", out newFormula);
      bool formulaReplaced = orientationCaptionReplaced || lengthUnitReplaced;
      if (!formulaReplaced)
      {
        newFormula = null;
        return false;
      }

      // If only the orientation call was found, the length pass returned null, so the saved
      // orientation result is returned instead.
      if (!lengthUnitReplaced || string.IsNullOrEmpty(newFormula))
      {
        newFormula = replacedFormula;
      }

      return true;
    }

    // Replaces formula parts denoted with formulaRegex with formatString. One {0} parameter in formatString is replaced with COLUMNNAME match group from formulaRegex
    private bool ReplaceFormula([NotNull] string currentFormula, [NotNull] Regex formulaRegex, [NotNull] string formatString, out string newFormula)
    {
      // Rebuilds the string piecewise: text between matches is copied verbatim, each match is
      // replaced by formatString with the column name. Example:
      // "a+me.GetLengthUnitSymbol(\"LEN\")" with format "me.GetUnitSymbol(\"{0}\")" gives
      // "a+me.GetUnitSymbol(\"LEN\")".
      newFormula = null;
      int currentFormulaLength = currentFormula.Length;

      var sb = new System.Text.StringBuilder();
      MatchCollection matchCollection = formulaRegex.Matches(currentFormula);
      int numMatches = matchCollection.Count;
      if (numMatches == 0)
      {
        // Not found, nothing to do
        return false;
      }

      int copiedUpToSourceIndex = 0;
      foreach (Match match in matchCollection)
      {
        Group geGroup = match.Groups[ColumnNameGroup];
        string columnName = geGroup.Value;

        int matchIndex = match.Index;
        // A match at index 0 has no preceding text to copy.
        if (matchIndex > 0)
        {
          sb.Append(currentFormula.Substring(copiedUpToSourceIndex, matchIndex - copiedUpToSourceIndex));
        }

        sb.AppendFormat(formatString, columnName);
        // Tracks the end of the last match so the next gap and the final tail are copied exactly
        // once.
        copiedUpToSourceIndex = matchIndex + match.Length;
      }

      // Copies any text after the last match.
      if (copiedUpToSourceIndex < currentFormulaLength)
      {
        sb.Append(currentFormula.Substring(copiedUpToSourceIndex, currentFormulaLength - copiedUpToSourceIndex));
      }

      newFormula = sb.ToString();
      // Returns false if the whole formula was a match that produced an empty result, which cannot
      // happen with a non-empty format string.
      return !string.IsNullOrEmpty(newFormula);
    }
  }
}
