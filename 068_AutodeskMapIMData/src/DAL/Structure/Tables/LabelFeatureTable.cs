/*
 * Builds the table of a label feature class on top of a geometry feature table. The constructor
 * adds six columns: parent feature id, label definition id, label text, orientation and horizontal
 * and vertical alignment. When the feature table has been created, OnFeatureTableCreated writes a
 * row into the labels table linking the new table's id to the parent feature class. The static
 * column names let other code address these columns without repeating the strings.
 */
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated feature table of a label feature class: point geometry with the labelled
    /// parent feature, the label definition, the text, its orientation and its alignment.
    /// </summary>
    internal class LabelFeatureTable : GeometryFeatureTable
    {
        /// <summary>
        /// The base constructor runs first, so these six columns come after the geometry table's
        /// own columns.
        /// </summary>
        internal LabelFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // The parent feature id and the label definition id are both numbers given 10 and 0 as
            // their size arguments.
            this.Attributes.Add(DEFAULT_PARENT_FID_COLUMN,
                StructureResources.ColumnParentFIDCaption, StructureResources.ColumnParentFIDDescription,
                MeasuringUnitType.Unknown, DataType.Number, 10, 0, true, null);
            this.Attributes.Add(DEFAULT_LABEL_DEF_ID_COLUMN,
                StructureResources.ColumnLabelDefIDCaption, StructureResources.ColumnLabelDefIDDescription,
                MeasuringUnitType.Unknown, DataType.Number, 10, 0, true, null);
            // The text column is Varchar2 with a size of 2000.
            this.Attributes.Add(DEFAULT_LABEL_TEXT_COLUMN,
                StructureResources.ColumnLabelTextCaption, StructureResources.ColumnLabelTextDescription,
                MeasuringUnitType.Unknown, DataType.Varchar2, 2000, true, null);
            // Reuses the point table's orientation column name; unlike the other columns it passes
            // false and the connection's DefaultOrientation as the last two arguments, and it is
            // the only column measured as an angle.
            this.Attributes.Add(PointFeatureTable.DEFAULT_ORIENTATION_COLUMN,
                StructureResources.ColumnORIENTATIONCaption, StructureResources.ColumnORIENTATIONDescription,
                MeasuringUnitType.Angle, DataType.Number, 6, 3, false, featureClass.Connection.DefaultOrientation);
            // Both alignment columns are Varchar2 with a size of 1, so one character per
            // alignment.
            this.Attributes.Add(DEFAULT_HORIZONTAL_ALIGNMENT_COLUMN,
                StructureResources.ColumnHorAliCaption, StructureResources.ColumnHorAliDescription,
                MeasuringUnitType.Unknown, DataType.Varchar2, 1, true, null);
            this.Attributes.Add(DEFAULT_VERTICAL_ALIGNMENT_COLUMN,
                StructureResources.ColumnVerAliCaption, StructureResources.ColumnVerAliDescription,
                MeasuringUnitType.Unknown, DataType.Varchar2, 1, true, null);
        }

        /// <summary>
        /// Registers the new label class with its parent class in TB_LABEL, where the labels meta list
        /// (<see cref="FeatureClass.LabelFeatureClass"/>, the label definitions' LABEL_ID) finds it.
        /// </summary>
        protected override void OnFeatureTableCreated(object sender, TidEventArgs e)
        {
            // The labels table is opened through TBConnection, the same connection that supplies
            // the new row's id.
            DBTable labelTable = new DBTable(this.TBConnection, Labels.TABLE_NAME);
            // The id comes from GetNextID on the labels table's ID column before the row is built.
            Row row = labelTable.CreateRow(this.TBConnection.GetNextID(Labels.TABLE_NAME, Label.ATTR_ID));
            // e.TID is the id of the feature table just created, stored as the label class's table
            // id.
            row.Attributes.Get(Label.ATTR_TBL_F_CLASS_ID).Value = e.TID;
            row.Attributes.Get(Label.ATTR_PARENT_F_CLASS_ID).Value = this.FeatureClass.ParentFeatureClassID;
            // Passed by ref, as with every InsertRow call, so the row may be replaced by the
            // insert.
            labelTable.InsertRow(ref row);
        }

        /// <summary>
        /// These names are the columns the constructor adds; they are static readonly, not const.
        /// </summary>
        public static readonly string DEFAULT_PARENT_FID_COLUMN = "FID_PARENT";

        public static readonly string DEFAULT_LABEL_DEF_ID_COLUMN = "LABEL_DEF_ID";

        public static readonly string DEFAULT_LABEL_TEXT_COLUMN = "LABEL_TEXT";

        public static readonly string DEFAULT_HORIZONTAL_ALIGNMENT_COLUMN = "HORIZONTAL_ALIGNMENT";

        public static readonly string DEFAULT_VERTICAL_ALIGNMENT_COLUMN = "VERTICAL_ALIGNMENT";
    }
}
