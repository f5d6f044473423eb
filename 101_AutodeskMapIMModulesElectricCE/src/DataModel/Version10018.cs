/*
 * Renames the EL_TRANSFORMER column ID_VOLTAGE_1 to ID_VOLTAGE as the 1.0.18 structure step.
 * UpdateStructure first points TB_RELATIONS rows at the new column name, on both the parent and
 * child side. It then resets the cached relation list, renames the column with ALTER TABLE and
 * reloads the attribute list. Finally it restores the caption and description, reports the rename
 * and rebuilds the views. The work runs only when the feature class exists and has no ID_VOLTAGE
 * attribute yet, so a second run changes nothing.
 */
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10018 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 18); }
        }
        public override string Commentary
        {
            get { return Properties.Resources.Version10018Description; }
        }
        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            //------ Update of FeatureClass EL_TRANSFORMER
            FeatureClass fc = this.TBConnection.FeatureClasses["EL_TRANSFORMER"];
            if (fc != null)
            {
                // An existing ID_VOLTAGE attribute means the rename has already happened, and this
                // guard is what makes the step skip on a rerun.
                if (!fc.Attributes.Contains("ID_VOLTAGE"))
                {
                    Attribute oldAttribute = fc.Attributes["ID_VOLTAGE_1"];
                    // Caption and description are read now because the attribute list is reloaded
                    // after the rename, and both are then written back onto the new attribute
                    // object.
                    string oldCaption = oldAttribute.Caption;
                    string oldDescription = oldAttribute.Description;
                    //------ First update TB_Relations
                    string sql = "update TB_RELATIONS set parent_column_name = :newcolumn where parent_table_name = :origtable and parent_column_name = :oldcolumn";
                    using (Command command = new Command(sql, this.TBConnection))
                    {
                        DataParameter parameter = new DataParameter("origtable", DbDataType.String, "EL_TRANSFORMER", System.Data.ParameterDirection.Input);
                        DataParameter parameter1 = new DataParameter("newcolumn", DbDataType.String, "ID_VOLTAGE", System.Data.ParameterDirection.Input);
                        DataParameter parameter2 = new DataParameter("oldcolumn", DbDataType.String, "ID_VOLTAGE_1", System.Data.ParameterDirection.Input);
                        command.Parameters.Add(parameter);
                        command.Parameters.Add(parameter1);
                        command.Parameters.Add(parameter2);
                        command.ExecuteScalar();
                    }
                    // Same change for rows where EL_TRANSFORMER is on the child side of a
                    // relation, so references from both directions follow the rename.
                    sql = "update TB_RELATIONS set child_column_name = :newcolumn where child_table_name = :origtable and child_column_name = :oldcolumn";
                    using (Command command = new Command(sql, this.TBConnection))
                    {
                        DataParameter parameter = new DataParameter("origtable", DbDataType.String, "EL_TRANSFORMER", System.Data.ParameterDirection.Input);
                        DataParameter parameter1 = new DataParameter("newcolumn", DbDataType.String, "ID_VOLTAGE", System.Data.ParameterDirection.Input);
                        DataParameter parameter2 = new DataParameter("oldcolumn", DbDataType.String, "ID_VOLTAGE_1", System.Data.ParameterDirection.Input);
                        
                        command.Parameters.Add(parameter);
                        command.Parameters.Add(parameter1);
                        command.Parameters.Add(parameter2);
                        command.ExecuteScalar();

                    }

                    //------ The relations are modified throgth SQl Commands thus a reset of the MetaDataList is necessary
                    this.TBConnection.Relations.Reset();

                    //------ Second: Modify the Attribute in the Database
                    sql = "alter table {0} rename column ID_VOLTAGE_1 to {1}";
                    // Table and column names cannot be bound as parameters, so they are formatted
                    // into the text, giving alter table EL_TRANSFORMER rename column ID_VOLTAGE_1
                    // to ID_VOLTAGE.
                    sql = string.Format(sql, "EL_TRANSFORMER", "ID_VOLTAGE");
                    using (Command command = new Command(sql, this.TBConnection))
                    {
                        command.ExecuteScalar();
                    }

                    //------Reload from DB
                    fc.Attributes.Load();
                    oldAttribute = fc.Attributes["ID_VOLTAGE"];
                    oldAttribute.Caption = oldCaption;
                    oldAttribute.Description = oldDescription;
                    //------ Send INFO
                    this.SendUpdateInfoMessage("Renamed {0}.ID_VOLTAGE_1 to {1}", new object[] {"EL_TRANSFORMER", "ID_VOLTAGE"});
                    // Views are recreated or updated only once the column carries its new name and
                    // the attribute metadata has been reloaded.
                    CreateOrReplaceViews.CreateOrUpdate(this);
                }
            }
        }
    }
}
