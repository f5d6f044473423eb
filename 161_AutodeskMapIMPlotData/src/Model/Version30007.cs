/*
 * Schema step 3.0.7 seeds three public reference records for plot decoration text, each fixing a
 * text size ID and a text style ID. The import runs only when the class has no reference records
 * yet, and record names are made unique with a numeric suffix.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version30007 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(3, 0, 7);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version30007Description;
    }
  }

  /// <summary>
  /// UpdateCondition is not overridden here, so whether this step runs is left to the base class.
  /// </summary>
  public override void UpdateStructure()
  {
    this.CreateDecoTextReferenceRecords();
  }

  private void CreateDecoTextReferenceRecords()
  {
    ReferenceRows referenceRows = this.TBConnection.ReferenceRows;
    FeatureClass featureClass = this.GetFeatureClass("PLT_PLOT_DECORATION_TEXT", true);
    this.SendUpdateInfoMessage(Resources.MsgSearchingForReferenceRecords((object) featureClass.Caption));
    // Even a single existing record skips the whole import, so a rerun does not add a second set.
    if (referenceRows[(Table) featureClass].Count > 0)
    {
      this.SendUpdateInfoMessage(Resources.MsgSkippingReferenceRecordImport((object) featureClass.Caption));
    }
    else
    {
      this.SendUpdateInfoMessage(Resources.MsgImportingReferenceRecords((object) featureClass.Caption));
      // Each entry pairs a (text size ID, text style ID) key with a resource name: (1, 1) for the
      // default text, (10, 5) for heading style 1 and (5, 1) for heading style 2.
      List<KeyValuePair<KeyValuePair<int, int>, string>> source = new List<KeyValuePair<KeyValuePair<int, int>, string>>();
      source.Add(new KeyValuePair<KeyValuePair<int, int>, string>(new KeyValuePair<int, int>(1, 1), Resources.text_DefaultText));
      source.Add(new KeyValuePair<KeyValuePair<int, int>, string>(new KeyValuePair<int, int>(10, 5), Resources.text_HeadingStyle1));
      source.Add(new KeyValuePair<KeyValuePair<int, int>, string>(new KeyValuePair<int, int>(5, 1), Resources.text_HeadingStyle2));
      foreach (KeyValuePair<KeyValuePair<int, int>, string> keyValuePair in source)
      {
        string aName = keyValuePair.Value;
        int suffix = 2;
        // If the name is taken, TextStyleIndexRowNameFormat builds a new one from the base name
        // and suffix 2, then 3 and so on, until ExistsReferenceRow finds no match.
        while (referenceRows.ExistsReferenceRow((Table) featureClass, aName))
        {
          aName = Resources.TextStyleIndexRowNameFormat((object) keyValuePair.Value, (object) suffix);
          ++suffix;
        }
        ReferenceRow referenceRow = new ReferenceRow((Table) featureClass)
        {
          Name = aName,
          IsPublic = true,
          SetLastValue = false
        };
        KeyValuePair<int, int> key = keyValuePair.Key;
        Autodesk.Map.IM.Data.Reference.ReferenceAttributes referenceAttributes1 = referenceRow.ReferenceAttributes;
        Autodesk.Map.IM.Data.Attribute attribute1 = ((Table) featureClass).Attributes["ID_TEXT_SIZE"];
        referenceAttributes1.Add(attribute1);
        // The value is set on the entry the reference attributes return for the table attribute
        // just added, not on the table attribute itself.
        Autodesk.Map.IM.Data.Attribute referenceAttribute1 = referenceAttributes1[attribute1];
        referenceAttribute1.Value = (object) key.Key;
        Autodesk.Map.IM.Data.Attribute attribute2 = ((Table) featureClass).Attributes["ID_TEXT_STYLE"];
        referenceAttributes1.Add(attribute2);
        Autodesk.Map.IM.Data.Attribute referenceAttribute2 = referenceAttributes1[attribute2];
        referenceAttribute2.Value = (object) key.Value;
        referenceRow.Create();
      }
      referenceRows.DeleteSelection((Table) featureClass);
    }
  }

  public Version30007()
  {
  }
}
