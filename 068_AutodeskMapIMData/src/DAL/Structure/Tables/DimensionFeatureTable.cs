/*
 * Sets up a dimension feature class. Its own table gets a one-character DIMENSION_TYPE column, and
 * once that table exists, the handler creates the companion classes that hold the dimension's
 * lines, points, labels and label help lines. The handler runs when FeatureTable.Create raises
 * FeatureTableCreated, which the base constructor wires to OnFeatureTableCreated, and it receives
 * the new class ID as e.TID. Each companion class is named by appending a suffix to the dimension
 * class name and is linked through TB_RELATIONS entries. The main class IDs are recorded together
 * in one TB_DIMENSION row.
 */
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
	/// <summary>
    /// Auto-generated feature table that contains attributes for a dimension feature class
	/// </summary>
	/// <remarks>
    ///  Stores necessary dimension information, relationship with objects, mode
	/// of dimension based on user selection.
	/// </remarks>
	internal class DimensionFeatureTable : AttributeFeatureTable
	{
		/// <summary>
        /// Initializes a new instance of the <see cref="DimensionFeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
		internal DimensionFeatureTable(FeatureClass featureClass)
            : base(featureClass)
		{
			// Length 1 is enough for the single-letter codes TYPE_ALIGNED and TYPE_ORTHOGONAL; the
			// column is nullable.
			this.Attributes.Add(DEFAULT_DIMENSION_TYPE_COLUMN,
                                StructureResources.ColumnDIMENSIONTYPECaption,
                                StructureResources.ColumnDIMENSIONTYPEDescription,
                                MeasuringUnitType.Unknown,
						        DataType.Varchar2, 1, true);
		}

        /// <summary>
        /// Called when [feature table created].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Events.TidEventArgs"/> instance containing the event data.</param>
        protected override void OnFeatureTableCreated(object sender, Events.TidEventArgs e)
        {
            // Steps run in a fixed order because each label or help-line class is built with the
            // ID returned by an earlier Create call, and the TB_DIMENSION row needs those IDs. For
            // a class named DIM the companion classes are DIM_L, DIM_TBL, DIM_HL, DIM_P and
            // DIM_P_TBL.
            TBConnection con = this.FeatureClass.Connection;
            
            // connect the dimension, the lines and points
            string featureClassName = this.FeatureClass.Name + SFX_DIMENSION_LINE_CLASS;

            string featureClassCaption = this.FeatureClass.Caption + " (" + StructureResources.CaptionLine + ")";
            FeatureClass lineclass = new FeatureClass(con, featureClassName,
                featureClassCaption, Data.FeatureClassType.LineString, this.FeatureClass.ParentTopic, e.TID);

            // FID_PARENT is non-nullable with default -1; the relation entry below links it to the
            // dimension's FID.
            lineclass.Attributes.Add("FID_PARENT", StructureResources.ColumnParentFIDCaption, "", MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, -1);
            lineclass.Attributes.Add("LINE_TYPE", StructureResources.ColumnLineTypeCaption, "", MeasuringUnitType.Unknown, DataType.Varchar2, 5, false, "");
            lineclass.Attributes.Add("OFFSET", StructureResources.ColumnOffsetCaption, "", MeasuringUnitType.Unknown, DataType.Number, 20, 8, true, null);
            // measured oblique
            lineclass.Attributes.Add("MEASURED_A", StructureResources.ColumnMeasuredACaption, "", MeasuringUnitType.Unknown, DataType.Number, 20, 8, true, null);
            // measured orthogonal
            lineclass.Attributes.Add("MEASURED_O", StructureResources.ColumnMeasuredOCaption, "", MeasuringUnitType.Unknown, DataType.Number, 20, 8, true, null);
            // calculated oblique
            lineclass.Attributes.Add("CALCULATED_A", StructureResources.ColumnCalculatedACaption, "", MeasuringUnitType.Unknown, DataType.Number, 20, 8, true, null);
            // calculated orthogonal
            lineclass.Attributes.Add("CALCULATED_O", StructureResources.ColumnCalculatedOCaption, "", MeasuringUnitType.Unknown, DataType.Number, 20, 8, true, null);
            
            // Create returns the new class ID, which is passed as the last constructor argument of
            // the label class and stored as LINE_F_CLASS_ID.
            IFeatureClass attClass = Factory.GetInstance(this.Connection).CreateFeatureClass(con, lineclass);
            long attClassClassID = attClass.Create( false );

            // The same relation type "D" is used for all four links made in this method.
            this.CreateTBRelationEntry(this.FeatureClass.Name, FeatureTable.DEFAULT_FID_COLUMN, lineclass.Name, "FID_PARENT", "D");	
			
			featureClassName = this.FeatureClass.Name + SFX_DIMENSION_LABEL_CLASS;
            featureClassCaption = this.FeatureClass.Caption + " (" + StructureResources.CaptionLabel + ")";
            // The label class is tied to the line class ID rather than to e.TID, and its own ID is
            // kept for the help lines and for TB_DIMENSION.
            FeatureClass labelclass = new FeatureClass(con, featureClassName,
                featureClassCaption, Data.FeatureClassType.Label, this.FeatureClass.ParentTopic, attClassClassID);
            
            IFeatureClass labelClass = Factory.GetInstance(this.Connection).CreateFeatureClass(con, labelclass);
            long labelClassID = labelClass.Create(false);

            featureClassName = this.FeatureClass.Name + SFX_DIMENSION_LABEL_LINE_CLASS;
            featureClassCaption = this.FeatureClass.Caption + " (" + StructureResources.CaptionHelp+" "+StructureResources.CaptionLine + ")";
            FeatureClass labelHelpLineClass = new FeatureClass(con, featureClassName,
                featureClassCaption, Data.FeatureClassType.LineString, this.FeatureClass.ParentTopic, labelClassID);

            // Help lines point to their label through FID_PARENT, with the same -1 default as the
            // line class.
            labelHelpLineClass.Attributes.Add("FID_PARENT", StructureResources.ColumnParentFIDCaption, "", MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, -1);

            IFeatureClass labelHelpLinesClass = Factory.GetInstance(this.Connection).CreateFeatureClass(con, labelHelpLineClass);
            labelHelpLinesClass.Create(false);

            this.CreateTBRelationEntry(labelclass.Name, FeatureTable.DEFAULT_FID_COLUMN, labelHelpLineClass.Name, "FID_PARENT", "D");	

            featureClassName = this.FeatureClass.Name + SFX_DIMENSION_POINT_CLASS;
            featureClassCaption = this.FeatureClass.Caption + " (" + StructureResources.CaptionPoint + ")";
            // The point class is tied to e.TID, like the line class.
            FeatureClass pointclass = new FeatureClass(con, featureClassName,
                featureClassCaption, Data.FeatureClassType.Point, this.FeatureClass.ParentTopic, e.TID);

            pointclass.Attributes.Add("FID_PARENT", StructureResources.ColumnParentFIDCaption, "", MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, -1);
            pointclass.Attributes.Add("POINT_TYPE", StructureResources.ColumnPointTypeCaption, StructureResources.ColumnDimPointTypeDesc, MeasuringUnitType.Unknown, DataType.Varchar2, 5, false, "");
            // FID_LINE is nullable, so a point need not belong to a dimension line.
            pointclass.Attributes.Add("FID_LINE", StructureResources.ColumnLineFIDCaption, "", MeasuringUnitType.Unknown, DataType.Number, 10, 0, true, null);
			
            IFeatureClass pointClass = Factory.GetInstance(this.Connection).CreateFeatureClass(con, pointclass);
            long pointClassID = pointClass.Create( false );

			// Points get two relations: to the dimension through FID_PARENT, and to a row of the
			// line class through FID_LINE.
			this.CreateTBRelationEntry(this.FeatureClass.Name, FeatureTable.DEFAULT_FID_COLUMN, pointclass.Name, "FID_PARENT", "D");
			this.CreateTBRelationEntry(lineclass.Name, "FID", pointclass.Name, "FID_LINE", "D");

            // The suffix "_P_TBL" equals SFX_DIMENSION_POINT_CLASS followed by
            // SFX_DIMENSION_LABEL_CLASS. This point label class is tied to pointClassID, and its
            // ID is not written to TB_DIMENSION.
            featureClassName = this.FeatureClass.Name + "_P_TBL";
            featureClassCaption = this.FeatureClass.Caption + " (" + StructureResources.CaptionPoint + " " + StructureResources.CaptionLabel + ")";
            FeatureClass labelclass2 = new FeatureClass(con, featureClassName,
                featureClassCaption, Data.FeatureClassType.Label, this.FeatureClass.ParentTopic, pointClassID);

            IFeatureClass labelClass2 = Factory.GetInstance(this.Connection).CreateFeatureClass(con, labelclass2);
            labelClass2.Create(false);

            // One TB_DIMENSION row registers the dimension class together with its line, point and
            // label class IDs.
            DBTable dictionaryTable = new DBTable(con, "TB_DIMENSION");

            Row dictionaryRow = dictionaryTable.CreateRow();

            dictionaryRow.Attributes.Get("DIMENSION_F_CLASS_ID").Value = e.TID;
            dictionaryRow.Attributes.Get("LINE_F_CLASS_ID").Value = attClassClassID;
            dictionaryRow.Attributes.Get("POINT_F_CLASS_ID").Value = pointClassID;
            dictionaryRow.Attributes.Get("LABEL_F_CLASS_ID").Value = labelClassID;

            dictionaryTable.InsertRow(ref dictionaryRow);
        }

        /// <summary>
        /// Suffixes appended to the dimension class name to name its companion classes.
        /// </summary>
        public static readonly string DEFAULT_DIMENSION_TYPE_COLUMN = "DIMENSION_TYPE";
        public const string SFX_DIMENSION_LINE_CLASS = "_L";
        public const string SFX_DIMENSION_POINT_CLASS = "_P";
		public const string SFX_DIMENSION_LABEL_CLASS = "_TBL";
        public const string SFX_DIMENSION_LABEL_LINE_CLASS = "_HL";

        /// <summary>
        /// One-character codes that fit the DIMENSION_TYPE column's length of 1.
        /// </summary>
        public const string TYPE_ALIGNED = "A";
        public const string TYPE_ORTHOGONAL = "O";
    }


}
