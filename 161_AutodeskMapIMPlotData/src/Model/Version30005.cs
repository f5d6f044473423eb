/*
 * Schema step 3.0.5 builds the PLT_V_GRID_EXTLINE_TBL view over grid extension line labels,
 * registers it as a feature class and makes the grid extension line class its parent. The view
 * joins each label to its extension line and that line to its map, so every label row also carries
 * the map's FID_PARENT_PLOT. A missing table or column during view creation becomes a
 * StructureUpdateException, and a failed parent save becomes an UpdateFailedException.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version30005 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(3, 0, 5);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version30005Description;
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
    try
    {
      this.SendUpdateInfoMessage(Resources.MsgCreatingGridLineLabelView((object) "PLT_V_GRID_EXTLINE_TBL"));
      ISchemaInfo schemaInfo = this.TBConnection.GetSchemaInfo();
      ITable viewTable = schemaInfo.GetTable("PLT_PLOT_GRID_EXTLINE");
      ITable table1 = schemaInfo.GetTable("PLT_PLOT_GRID_EXTLINE_TBL");
      ITable table2 = schemaInfo.GetTable("PLT_PLOT_MAP");
      // Nine columns come from the label table and one, FID_PARENT_PLOT, comes from the map table.
      List<IAttribute> viewAttributes = new List<IAttribute>(10);
      viewAttributes.Add(table1.GetAttribute("FID"));
      viewAttributes.Add(table1.GetAttribute("GEOM"));
      viewAttributes.Add(table1.GetAttribute("FID_PARENT"));
      viewAttributes.Add(table1.GetAttribute("LABEL_TEXT"));
      viewAttributes.Add(table1.GetAttribute("HORIZONTAL_ALIGNMENT"));
      viewAttributes.Add(table1.GetAttribute("VERTICAL_ALIGNMENT"));
      viewAttributes.Add(table1.GetAttribute("ORIENTATION"));
      viewAttributes.Add(table1.GetAttribute("PRE"));
      viewAttributes.Add(table1.GetAttribute("SUF"));
      viewAttributes.Add(table2.GetAttribute("FID_PARENT_PLOT"));
      // Each pair runs from child column to parent column: label FID_PARENT to extension line FID,
      // then extension line FID_PARENT_MAP to map FID.
      List<KeyValuePair<IAttribute, IAttribute>> childParentRelations = new List<KeyValuePair<IAttribute, IAttribute>>(3);
      childParentRelations.Add(new KeyValuePair<IAttribute, IAttribute>(table1.GetAttribute("FID_PARENT"), viewTable.GetAttribute("FID")));
      childParentRelations.Add(new KeyValuePair<IAttribute, IAttribute>(viewTable.GetAttribute("FID_PARENT_MAP"), table2.GetAttribute("FID")));
      schemaInfo.CreateView("PLT_V_GRID_EXTLINE_TBL", (IList<IAttribute>) viewAttributes, (ICollection<KeyValuePair<IAttribute, IAttribute>>) childParentRelations);
    }
    catch (TableNotFoundException ex)
    {
      throw new StructureUpdateException(Resources.UpdateMessageViewCreationFailed((object) "PLT_V_GRID_EXTLINE_TBL"), (System.Exception) ex);
    }
    catch (FieldNotFoundException ex)
    {
      throw new StructureUpdateException(Resources.UpdateMessageViewCreationFailed((object) "PLT_V_GRID_EXTLINE_TBL"), (System.Exception) ex);
    }
    FeatureClass featureClass1 = this.TBConnection.FeatureClasses["PLT_PLOT_GRID_EXTLINE"];
    // The view's feature class is added with type 4, and the extension line feature class is
    // passed along with it.
    ViewsUtil.AddFeatureClassForView(this, "PLT_V_GRID_EXTLINE_TBL", (FeatureClassType) 4, featureClass1);
    FeatureClass featureClass2 = this.GetFeatureClass("PLT_PLOT_GRID_EXTLINE", true);
    FeatureClass featureClass3 = this.GetFeatureClass("PLT_V_GRID_EXTLINE_TBL", true);
    FeatureClass parentFeatureClass = featureClass3.ParentFeatureClass;
    // The parent is set only when the view class has none or still points at the label table
    // class. Any other parent is kept, and the method returns without changes.
    if (!object.ReferenceEquals(parentFeatureClass, null) && !object.ReferenceEquals(parentFeatureClass, this.GetFeatureClass("PLT_PLOT_GRID_EXTLINE_TBL", true)))
      return;
    this.SendUpdateInfoMessage(Resources.MsgSetParentForFeatureClass((object) "PLT_V_GRID_EXTLINE_TBL", (object) "PLT_PLOT_GRID_EXTLINE_TBL", (object) "PLT_PLOT_GRID_EXTLINE"));
    featureClass3.ParentFeatureClassID = featureClass2.ID;
    // An Update that returns false counts as a failure and is raised as an UpdateFailedException
    // naming both classes.
    if (featureClass3.Update())
      return;
    throw new UpdateFailedException(Resources.error_UnableToResetAsChildFeatureClass((object) "PLT_V_GRID_EXTLINE_TBL", (object) "PLT_PLOT_GRID_EXTLINE"));
  }

  public Version30005()
  {
  }
}
