/*
 * Stores a LabelDef as a row of TB_LABEL_DEF and runs the SQL statements it holds. Create inserts
 * a row keyed by a sequence value, Update writes the same set of columns onto the existing row,
 * and Drop removes the row's regenerate flags and then the row itself inside one transaction.
 * GetLabelText and GetScaleFactor replace the "$id" placeholder in the stored statements with a
 * feature FID and run them as scalar queries. The default-statement helpers build SQL from the
 * parent feature class of a label class.
 */
namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    using System;
    using Autodesk.Map.IM.Data.Provider;
    using JetBrains.Annotations;

    /// <summary>
    /// Represents a common implementation of the <see cref="ILabelDef"/> interface.
    /// </summary>
    public class CommonLabelDef : ILabelDef
    {
        /// <summary>
        /// Default SQL statement to identify geometries.
        /// </summary>
        [NotNull]
        private const string DefaultGeomStatement = "select FID, GEOM from GEOMETRY_TABLE_NAME where FID = (select PARENT_FID_ATTRIBUTE from TABLE_NAME where FID = ?)";

        /// <summary>
        /// Transaction-based connection.
        /// </summary>
        [NotNull]
        private readonly TBConnection tbConnection;

        /// <summary>
        /// LabelDef instance.
        /// </summary>
        [NotNull]
        private readonly LabelDef labelDef;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection">TB connection</param>
        /// <param name="labelDef"><see cref="LabelDef"/>LabelDef</param>
        public CommonLabelDef([NotNull] TBConnection connection, [NotNull] LabelDef labelDef)
        {
            // Both arguments are required; they are stored once, never reassigned, and reached by
            // subclasses through the protected properties below.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (labelDef == null)
            {
                throw new ArgumentNullException(nameof(labelDef));
            }

            tbConnection = connection;
            this.labelDef = labelDef;
        }

        /// <summary>
        /// Transaction-based connection.
        /// </summary>
        [NotNull]
        protected TBConnection TBConnection
        {
            get
            {
                return tbConnection;
            }
        }

        /// <summary>
        /// LabelDef instance.
        /// </summary>
        [NotNull]
        protected LabelDef LabelDef
        {
            get
            {
                return labelDef;
            }
        }

        /// <summary>
        /// Drops this LabelDef (and all its regenerate flags).
        /// </summary>
        public virtual void Drop()
        {
            // Both tables use the same connection, so the two deletes below run in the one
            // transaction opened next.
            DBTable regenerateTable = new DBTable(tbConnection, "TB_REGENERATE_LABEL");
            DBTable labelDefTable = new DBTable(tbConnection, "TB_LABEL_DEF");

            using (Transaction trans = tbConnection.BeginTransaction())
            {
                try
                {
                    // Regenerate flags are matched with a text condition comparing the column
                    // named by CommonLabelDefFeature.LABEL_DEF_ID to this definition's ID, and are
                    // deleted before the definition row itself.
                    regenerateTable.DeleteRow(CommonLabelDefFeature.LABEL_DEF_ID + " = " + labelDef.ID);
                    labelDefTable.DeleteRow(labelDef.ID);
                    trans.Commit();
                }
                catch (Exception)
                {
                    // A failure in either delete undoes both, and the original exception is then
                    // rethrown to the caller unchanged.
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates this LabelDef.
        /// </summary>
        /// <returns>True or false</returns>
        public virtual bool Update()
        {
            DBTable table = new DBTable(tbConnection, "TB_LABEL_DEF");
            // Update only edits an existing row; if no row has labelDef.ID, it returns false and
            // nothing is written.
            Row row = table.GetRow(labelDef.ID);
            if (row == null)
            {
                return false;
            }

            // This column-to-property mapping matches the one in Create, so a column added to one
            // method has to be added to the other as well.
            row.Attributes.Get("LABEL_ID").Value = labelDef.LabelID;
            row.Attributes.Get("NAME").Value = labelDef.Name;
            row.Attributes.Get("SELECT_STATEMENT").Value = labelDef.SelectStatement;
            row.Attributes.Get("EXAMPLE").Value = labelDef.Example;

            row.Attributes.Get("POSITION_ALONG_OBJECT").Value = labelDef.PositionAlongObject;
            row.Attributes.Get("ABSOLUTE_OFFSET_Y").Value = labelDef.AbsoluteOffsetY;
            row.Attributes.Get("ABSOLUTE_OFFSET_X").Value = labelDef.AbsoluteOffsetX;
            row.Attributes.Get("RELATIVE_OFFSET_Y").Value = labelDef.RelativeOffsetY;
            row.Attributes.Get("RELATIVE_OFFSET_X").Value = labelDef.RelativeOffsetX;
            row.Attributes.Get("HORIZONTAL_ALIGNMENT").Value = labelDef.HorizontalAlignment;
            row.Attributes.Get("VERTICAL_ALIGNMENT").Value = labelDef.VerticalAlignment;
            row.Attributes.Get("ORIENTATION").Value = labelDef.Orientation;
            row.Attributes.Get("IS_RELATIVE_ORIENTATION").Value = labelDef.IsRelativeOrientation;

            // Boolean properties are stored as the numbers 1 or 0, while TextReadable and
            // IsRelativeOrientation are assigned as they are.
            row.Attributes.Get("AUTO_LABEL").Value = labelDef.AutoLabel ? 1 : 0;
            row.Attributes.Get("USER_SELECTS_POSITION").Value = labelDef.UserSelectsPosition ? 1 : 0;
            row.Attributes.Get("OVERWRITE_LABEL_TEXT_WITH_NULL").Value = labelDef.OverwriteLabelTextWithNull ? 1 : 0;
            row.Attributes.Get("SCALE_SELECT_STATEMENT").Value = labelDef.ScaleSelectStatement;
            row.Attributes.Get("SELECT_STATEMENT_GEOMETRY").Value = labelDef.GeomSelectStatement;
            row.Attributes.Get("SCALE").Value = labelDef.Scale ? 1 : 0;
            row.Attributes.Get("PRE").Value = labelDef.Prefix;
            row.Attributes.Get("SUF").Value = labelDef.Suffix;
            row.Attributes.Get("ACTIVE").Value = labelDef.Active ? 1 : 0;
            row.Attributes.Get("TEXT_READABLE_ON_LAYOUT").Value = labelDef.TextReadable;

            // The row is passed by ref, and the result of UpdateRow is returned directly as the
            // success flag.
            return table.UpdateRow(ref row);
        }

        /// <summary>
        /// Creates this LabelDef.
        /// </summary>
        /// <returns>ID for this label def.</returns>
        public virtual long Create()
        {
            // -1 is the result whenever the row cannot be created or inserted.
            long id = -1;

            DBTable table = new DBTable(tbConnection, "TB_LABEL_DEF");

            // the row key is taken from the structure support's sequence
            IStructureSupport structureSupport = Factory.GetInstance(tbConnection).CreateStructureSupport(tbConnection);
            // The sequence is advanced on every call, even if the insert below then fails, so a
            // failed Create still uses up one value.
            object seqValue = structureSupport.GetSequenceValueAndIncrement("Tb_LABELDEF_S");
            Row row = table.CreateRow(seqValue);
            if (row == null)
            {
                return id;
            }

            // After the row is created with the sequence value, the ID column is written from
            // labelDef.ID; the ID read back after the insert is what Create returns.
            row.Attributes.Get("ID").Value = labelDef.ID;
            row.Attributes.Get("LABEL_ID").Value = labelDef.LabelID;
            row.Attributes.Get("NAME").Value = labelDef.Name;
            row.Attributes.Get("SELECT_STATEMENT").Value = labelDef.SelectStatement;
            row.Attributes.Get("EXAMPLE").Value = labelDef.Example;
            row.Attributes.Get("POSITION_ALONG_OBJECT").Value = labelDef.PositionAlongObject;
            row.Attributes.Get("ABSOLUTE_OFFSET_Y").Value = labelDef.AbsoluteOffsetY;
            row.Attributes.Get("ABSOLUTE_OFFSET_X").Value = labelDef.AbsoluteOffsetX;
            row.Attributes.Get("RELATIVE_OFFSET_Y").Value = labelDef.RelativeOffsetY;
            row.Attributes.Get("RELATIVE_OFFSET_X").Value = labelDef.RelativeOffsetX;
            row.Attributes.Get("HORIZONTAL_ALIGNMENT").Value = labelDef.HorizontalAlignment;
            row.Attributes.Get("VERTICAL_ALIGNMENT").Value = labelDef.VerticalAlignment;
            row.Attributes.Get("ORIENTATION").Value = labelDef.Orientation;
            row.Attributes.Get("IS_RELATIVE_ORIENTATION").Value = labelDef.IsRelativeOrientation;
            row.Attributes.Get("AUTO_LABEL").Value = labelDef.AutoLabel ? 1 : 0;
            row.Attributes.Get("USER_SELECTS_POSITION").Value = labelDef.UserSelectsPosition ? 1 : 0;
            row.Attributes.Get("OVERWRITE_LABEL_TEXT_WITH_NULL").Value = labelDef.OverwriteLabelTextWithNull ? 1 : 0;
            row.Attributes.Get("SCALE_SELECT_STATEMENT").Value = labelDef.ScaleSelectStatement;
            row.Attributes.Get("SELECT_STATEMENT_GEOMETRY").Value = labelDef.GeomSelectStatement;
            row.Attributes.Get("SCALE").Value = labelDef.Scale ? 1 : 0;
            row.Attributes.Get("PRE").Value = labelDef.Prefix;
            row.Attributes.Get("SUF").Value = labelDef.Suffix;
            row.Attributes.Get("ACTIVE").Value = labelDef.Active ? 1 : 0;
            row.Attributes.Get("TEXT_READABLE_ON_LAYOUT").Value = labelDef.TextReadable;

            // InsertRow also takes the row by ref, so the final ID is read from the row as the
            // insert leaves it.
            if (!table.InsertRow(ref row))
            {
                return id;
            }

            return row.Attributes.Get("ID").ValueLong;
        }

        /// <summary>
        /// Gets the scale factor to be used with a specific feature.
        /// </summary>
        /// <param name="fid">FID of the feature.</param>
        /// <returns>Scale factor.</returns>
        public virtual double GetScaleFactor(long fid)
        {
            // Without a scale statement the factor is 1, meaning no scaling.
            if (!string.IsNullOrEmpty(labelDef.ScaleSelectStatement))
            {
                // The whole statement is lowercased before the replacement, so "$ID" in any case
                // is found, and any string literals in the SQL are lowercased as well; for FID 57,
                // "where FID = $id" becomes "where fid = 57".
                string statement = labelDef.ScaleSelectStatement.ToLower().Replace("$id", fid.ToString());

                using (Command cmd = new Command(statement, tbConnection))
                {
                    object o = cmd.ExecuteScalar();
                    // A missing row or a NULL column gives the default factor of 1.
                    if (o != null && o != DBNull.Value)
                    {
                        // The stored number is divided by 1000, so a result of 2500 yields a
                        // factor of 2.5.
                        return Convert.ToDouble(o) / 1000.0;
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Gets the label text of a specific feature.
        /// </summary>
        /// <param name="fid">FID of the feature.</param>
        /// <returns>Label text</returns>
        public virtual string GetLabelText(long fid)
        {
            if (!string.IsNullOrEmpty(labelDef.SelectStatement))
            {
                // Unlike GetScaleFactor, the case of the statement is kept, so only a lowercase
                // "$id" is replaced.
                string statement = labelDef.SelectStatement.Replace("$id", fid.ToString());

                using (Command cmd = new Command(statement, tbConnection))
                {
                    object o = cmd.ExecuteScalar();
                    // DBNull is not filtered here, so a NULL column comes back as an empty string
                    // rather than null.
                    if (o != null)
                    {
                        return o.ToString();
                    }
                }
            }

            // null means either no statement is defined or the query returned no row.
            return null;
        }

        /// <summary>
        /// Returns the default statement to select the label text from a specific featureclass.
        /// </summary>
        /// <param name="labelClass"><see cref="FeatureClass"/>Featureclass</param>
        /// <returns>Default statement</returns>
        public virtual string GetDefaultSelectStatement(FeatureClass labelClass)
        {
            if (labelClass == null)
            {
                throw new ArgumentNullException(nameof(labelClass));
            }

            // The "$id" placeholder is left in the returned SQL for GetLabelText to fill in later.
            return "select FID from " + labelClass.ParentFeatureClass.Name + " where FID = $id";
        }

        /// <summary>
        /// Returns the default statement to select the geometry from a specific featureclass.
        /// </summary>
        /// <param name="labelClass"><see cref="FeatureClass"/>Featureclass</param>
        /// <returns>Default statement</returns>
        public virtual string GetDefaultGeomStatement(FeatureClass labelClass)
        {
            // A null label class does not throw here; it goes straight to the generic template.
            if (labelClass != null)
            {
                FeatureClass pfc = labelClass.ParentFeatureClass;
                // A parent that is not an attribute table and has its own geometry attribute is
                // queried directly, with "?" as the parameter for the FID.
                if ((!pfc.IsAttributeTable) && (pfc.Attributes.Geometry != null))
                {
                    return "select FID, " + pfc.Attributes.Geometry.Name + " from " + pfc.Name + " where FID = ?";
                }
                else
                {
                    // Otherwise the dictionaries of the connection's utilities are searched for
                    // the entry whose attribute feature class is the parent, and its geometry
                    // class is queried through FID_ATTR; the first match is returned.
                    foreach (Utility util in labelClass.Connection.Utilities)
                    {
                        foreach (UtilityEntity entity in util.Dictionary)
                        {
                            if (entity.AttrFeatureClass.ID == pfc.ID)
                            {
                                return "select FID, " + entity.GeomFeatureClass.Attributes.Geometry.Name + " from " + entity.GeomFeatureClass.Name + " where FID_ATTR = ?";
                            }
                        }
                    }
                }
            }

            // If no entry matches, the generic template with placeholder table and column names is
            // returned unchanged.
            return DefaultGeomStatement;
        }
    }
}
