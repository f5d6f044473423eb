/*
 * Schema step 1.0.3 replaces the old English captions of six plot feature classes with localized
 * text. Any caption that no longer matches its old value is left alone.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version10003 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(1, 0, 3);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version10003Description;
    }
  }

  public override bool UpdateCondition
  {
    get
    {
      return true;
    }
  }

  public override void UpdateStructure()
  {
    foreach (KeyValuePair<string, KeyValuePair<string, string>> keyValuePair1 in ObsoleteStrings.obsoleteFeatureClassCaptions)
    {
      FeatureClass featureClass = this.GetFeatureClass(keyValuePair1.Key, true);
      KeyValuePair<string, string> keyValuePair2 = keyValuePair1.Value;
      // A caption is replaced only while it still equals the old text. For example, a class still
      // captioned "Grid lines" gets the string stored under fcPLT_PLOT_GRID, while a renamed class
      // keeps its name.
      if (featureClass.Caption.Equals(keyValuePair2.Value))
      {
        featureClass.Caption = VersionUtils.GetString(keyValuePair2.Key);
        featureClass.Update();
      }
    }
  }

  public Version10003()
  {
  }
}
