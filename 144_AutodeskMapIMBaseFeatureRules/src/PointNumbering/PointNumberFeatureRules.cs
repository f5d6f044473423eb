using System;
using System.Globalization;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.PNAutomaticSetting;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering
{
  /// <summary>
  /// Containe methods to increase and update the pointnumbers for a newly inserted feature
  /// </summary>
  public class PointNumberFeatureRules : FeatureRulePlugIn
  {
    /// <summary>
    /// Logger shared by all instances of this rule class; used only to report features that could
    /// not get an automatic point number.
    /// </summary>
    private static ILog Log = LogManager.GetLogger(typeof(PointNumberFeatureRules));
    /// <summary>
    /// Name of the system attribute that holds the point number; a feature class without this
    /// attribute is not numbered.
    /// </summary>
    internal const string SYSTEMATTRIBUTEPOINTNUMBER = "TB_POINTNUMBER";

    internal const string GROUPAUTOPOINTNUMBER = "AutomaticPointNumber";


    #region Automatic point number

    /// <summary>
    /// Automatically insert a point number on insert
    /// </summary>
    /// <param name="eventArgs">The event args</param>
    /// <param name="parameters">The parameters</param>
    [BeforeInsertUpdateFeatureRuleDef(90, "AutomaticPointNumber_BI", "FeatureRuleDescrAutomaticPointNumberInsert", RuleTriggerEvent.BeforeInsert, "1.00.00", Group = GROUPAUTOPOINTNUMBER)]
    [RuleFeatureClassType(FeatureClassType.Point)]
    public void AutomaticPointNumber_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      // Insert mode: a point number is only generated here, when the attribute arrives empty.
      AutomaticPointNumber(eventArgs, true);
    }

    /// <summary>
    /// Automatically update a point number on update
    /// </summary>
    /// <param name="eventArgs">The event args</param>
    /// <param name="parameters">The parameters</param>
    [BeforeInsertUpdateFeatureRuleDef(90, "AutomaticPointNumber_BU", "FeatureRuleDescrAutomaticPointNumberUpdate", RuleTriggerEvent.BeforeUpdate, "1.00.00", Group = GROUPAUTOPOINTNUMBER, Column = PointNumberFeatureRules.SYSTEMATTRIBUTEPOINTNUMBER)]
    [RuleFeatureClassType(FeatureClassType.Point)]
    public void AutomaticPointNumber_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      // Update mode: no number is generated; a manually changed number only advances the stored
      // counter.
      AutomaticPointNumber(eventArgs, false);
    }

    /// <summary>
    /// Automatically set or update pointnumber on insert/update existing features
    /// </summary>
    /// <param name="eventArgs">Event</param>
    /// <param name="isInsert">Is insert</param>
    private void AutomaticPointNumber(FeatureCancelEventArgs[] eventArgs, bool isInsert)
    {
      // The layer decides the numbering type, the prefix and the increment width for every feature
      // in this batch.
      PointNumberLayer pointNumberLayer = PointNumberLayer.GetInstance(Connection);

      // With numbering switched off, nothing in the batch is touched, not even the counters.
      if (pointNumberLayer.ActiveType == PointNumberType.None) return;

      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature feature = e.Feature;
        Attribute attribute = ((Row)feature).Attributes[SYSTEMATTRIBUTEPOINTNUMBER];
        // This leaves the whole loop, so later features in the same batch are not processed
        // either.
        if (null == attribute) return;
        FeatureClass featureClass = feature.FeatureClass;

        // Counters are kept per point number group; a feature class that has no group is skipped.
        PointNumberGroup pointNumberGroup = Connection.PointNumberGroups.GetRelatedPointNumberGroup(featureClass);
        if (null != pointNumberGroup)
        {
          // An existing value is never overwritten, so a number typed in by the user wins over the
          // automatic one.
          if (attribute.IsDBNull)
          {
            if (isInsert)
              attribute.Value = GetPointNumber(feature, pointNumberLayer, pointNumberGroup);
          }
          else
          {
            // Only a changed number can move the counter, which keeps later automatic numbers from
            // colliding with it.
            if (attribute.Modified)
              CheckPointNumberIncrement(feature, pointNumberLayer, pointNumberGroup);
          }
        }
      }
    }

    /// <summary>
    /// Get the automatic point number
    /// </summary>
    /// <param name="feature">The feature</param>
    /// <param name="pointNumberLayer">The point number layer</param>
    /// <param name="pointNumberGroup">The point number group</param>
    /// <returns>The point number</returns>
    private string GetPointNumber(Feature feature, PointNumberLayer pointNumberLayer, PointNumberGroup pointNumberGroup)
    {
      // An empty or null prefix skips the regular counter and goes straight to the exception
      // prefix.
      string prefix = pointNumberLayer.ActiveLayer.GetPrefix(feature);

      long? increment = null;
      if (!string.IsNullOrEmpty(prefix))
        increment = pointNumberGroup.GetNextIncrementValue(prefix);

      // Discard the increment if out of range
      if (increment != null && !pointNumberLayer.ValidateIncrementValue(increment))
        increment = null;

      // The exception counter is drawn only when the regular increment is missing or out of range,
      // so it is not advanced needlessly.
      long? exceptionIncrement = null;
      if (increment == null && !string.IsNullOrEmpty(pointNumberLayer.ActiveLayer.ExceptionPrefix))
        exceptionIncrement = pointNumberGroup.GetNextIncrementValue(pointNumberLayer.ActiveLayer.ExceptionPrefix);

      // Example: prefix "AB", increment 17 and IncrementSize 4 give "AB0017". A value wider than
      // IncrementSize is not cut.
      if (increment != null)
        return prefix + increment.Value.ToString("D" + pointNumberLayer.ActiveLayer.IncrementSize.ToString(), CultureInfo.InvariantCulture);
      else if (exceptionIncrement != null && pointNumberLayer.ValidateIncrementValue(exceptionIncrement))
        return pointNumberLayer.ActiveLayer.ExceptionPrefix + exceptionIncrement.Value.ToString("D" + pointNumberLayer.ActiveLayer.IncrementSize.ToString(), CultureInfo.InvariantCulture);
      else
      {
        //In this case, no pointnumber will be assigned to the feature, which may cause issue.
        Log.Warn(String.Format("Can't set an automatic point number for feature[FID {0}] in feature class '{1}'. Failed to get the increment for point number type '{2}' and prefix '{3}'.",
                           feature.FID, feature.FeatureClass.Caption, pointNumberLayer.ActiveLayer.Name, prefix));
        // A null result leaves the attribute empty on insert; the feature is still saved without a
        // number.
        return null;
      }
    }

    #endregion

    
    /// <summary>
    /// Check and update the increment value if necessary with point number inserted by drawing
    /// </summary>
    /// <param name="feature">The feature</param>
    /// <param name="pointNumberLayer">Active PN layer</param>
    /// <param name="pointNumberGroup">PN Group</param>
    private void CheckPointNumberIncrement(Feature feature, PointNumberLayer pointNumberLayer, PointNumberGroup pointNumberGroup)
    {
      Attribute pointnumber = ((Row)feature).Attributes[SYSTEMATTRIBUTEPOINTNUMBER];
      if (null == pointnumber || pointnumber.IsDBNull)
        return;

      string pointnumberValue = pointnumber.ValueString;

      if (string.IsNullOrEmpty(pointnumberValue))
        return;
      //The length of pointNumber must be longer than the length of Increment.
      if (pointnumberValue.Length <= pointNumberLayer.ActiveLayer.IncrementSize)
        return;

      // Splits off the last IncrementSize characters. Example: "AB0017" with size 4 gives the
      // prefix "AB" and the increment "0017", that is 17.
      int prefixLength = pointnumberValue.Length - pointNumberLayer.ActiveLayer.IncrementSize;
      string pointPrefix = pointnumberValue.Substring(0, prefixLength);
      string pointIncrement = pointnumberValue.Substring(prefixLength);

      //Check if the increment value is valid, if not it will be filtered here.
      long incrementValue;
      // Values with non-numeric increments, such as "ABX017", are ignored and leave the counter
      // unchanged.
      bool isValidIncrement = long.TryParse(pointIncrement, NumberStyles.Integer, CultureInfo.InvariantCulture, out incrementValue);

      if (!isValidIncrement) return;
      // A number with no prefix part is not tied to any counter.
      if (string.IsNullOrEmpty(pointPrefix)) return;
      pointNumberGroup.CheckAndUpdateNextIncrementValue(pointPrefix, incrementValue);
    }
  }
}
