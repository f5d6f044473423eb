/*
 * Applies the 1.0.7 structure step, which moves the sub drain area from line and point references
 * to end-point and section references. UpdateStructure adds two integer attributes when they are
 * absent and corrects the WW_SITE self relation. It then creates relations from those attributes
 * to the end-point classes and WW_SECTION, and finally drops the FID_LINE and FID_POINT attributes
 * and their relations. Captions and descriptions are read through GetString, which loads a
 * database resource set on first use and caches it in _resourcesManager.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	using System.Resources;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Modules.WasteWater.Properties;
	using Autodesk.Map.IM.Update;

	/// <summary>
	/// DocumentStructureUpdateBase class for version 1.0.7.
	/// </summary>
	public class Version10007 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// backing field
		/// </summary>
		private ResourceManager _resourcesManager;

		/// <summary>
		/// Gets the document structure version.
		/// </summary>
		public override VersionNumber Version
		{
			get { return new VersionNumber(1, 0, 7); }
		}

		/// <summary>
		/// Gets a text string with explanations of the update.
		/// </summary>
		public override string Commentary
		{
			get { return Resources.Version10007Description; }
		}

		/// <summary>
		/// Gets a value indicating whether the update must be performed or not.
		/// </summary>
		public override bool UpdateCondition
		{
			get { return true; }
		}

		/// <summary>
		/// Creates the ResourceManager on the first call only and reuses it afterwards. Lookups use
		/// Resources.Culture, and when no entry matches the key, ResourceManager returns null, so
		/// the caption or description is set to null.
		/// </summary>
		private string GetString(string englishName)
		{
			if (_resourcesManager == null)
			{
				// The resource set is found by its base name in the assembly that contains this
				// class's runtime type.
				_resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", this.GetType().Assembly);
			}

			string ret = _resourcesManager.GetString(englishName, Resources.Culture);

			return ret;
		}

		/// <summary>
		/// Update the underlying (database) structures.
		/// </summary>
		public override void UpdateStructure()
		{
          
			// Add FID_SECTION and FID_END_POINT_ATTR on LInE Sub drain area

			Attribute att;

			FeatureClass subDrain = this.TBConnection.FeatureClasses["WW_SUB_DRAIN_AREA"];
			// Each attribute is added only when missing, so running the step on a schema that
			// already has it leaves that attribute unchanged.
			if (!subDrain.Attributes.Contains("FID_END_POINT_ATTR"))
			{
				att = new Attribute(subDrain, "FID_END_POINT_ATTR", DataType.Integer);
				// Precision 10 with scale 0 describes a whole-number column up to ten digits wide.
				att.Precision = 10; att.Scale = 0;
				att.Caption = GetString("attrFID_END_POINT_ATTRCaption");
				att.Description = GetString("attrFID_END_POINT_ATTRDescription");

				subDrain.Attributes.Add(att);
			}

			if (!subDrain.Attributes.Contains("FID_SECTION"))
			{
				// FID_SECTION is built the same way as the attribute above, and both are added
				// before the relations below that name them.
				att = new Attribute(subDrain, "FID_SECTION", DataType.Integer);
				att.Precision = 10; att.Scale = 0;
				att.Caption = GetString("attrFID_SECTIONCaption");
				att.Description = GetString("attrFID_SECTIONDescription");

				subDrain.Attributes.Add(att);
			}

            // correct relation type of WW_SITE
            Relation relation = this.TBConnection.Relations["WW_SITE", "FID_SITE", "WW_SITE", "FID"];
            // The relation is looked up with WW_SITE as both source and target; when it is found,
            // its type is set to "N" and written back with Update.
            if (relation != null)
            {
                relation.RelationType = "N";
                relation.Update();
            }

			// Add some relations for the sub drain area

            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_DISCHARGE", "FID", "D");
            // FID_END_POINT_ATTR is related to the FID of nine different end-point tables, one
            // call each, and every relation is created with type "D".
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_DISPOSAL_TANK", "FID", "D");
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_GREASE_TRAP", "FID", "D");
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_GRIT_CHAMBER", "FID", "D");
			AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_MANHOLE", "FID", "D"); 
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_NEUTRALIZER", "FID", "D");
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_OIL_WATER_SEP", "FID", "D");
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_OUTFALL", "FID", "D");
            // FID_SECTION gets a single relation, to WW_SECTION.
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_SECTION", "WW_SECTION", "FID", "D");
            AddAttributeRelation("WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", "WW_SEPTIC_TANK", "FID", "D");

            // Remove some relations to the old geometry

			att = subDrain.Attributes["FID_LINE"];
			// The old attributes and relations are removed only when found, so a schema that lacks
			// them passes through unchanged.
			if (att != null)
			{
				subDrain.Attributes.Remove(att);
			}
			att = subDrain.Attributes["FID_POINT"];
			if (att != null)
			{
				subDrain.Attributes.Remove(att);
			}
			relation = this.TBConnection.Relations["WW_SUB_DRAIN_AREA", "FID_LINE", "WW_LINE", "FID"];
			if (relation != null)
			{
				this.TBConnection.Relations.Remove(relation);
			}
			relation = this.TBConnection.Relations["WW_SUB_DRAIN_AREA", "FID_POINT", "WW_POINT", "FID"];
			if (relation != null)
			{
				this.TBConnection.Relations.Remove(relation);
			} 
		}
	}
}
