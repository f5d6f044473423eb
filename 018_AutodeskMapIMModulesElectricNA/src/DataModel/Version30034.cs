/*
 * Adds label regeneration to EL_SNAPPOINT: each registered entry maps a changed snap point to the
 * EL_CS_ORIGIN record it references. UpdateStructure first checks the origin class's label feature
 * class. It then collects the label definition ids already registered for snap points. For each id
 * in a fixed range that is still missing, AddRegenerationDefinition inserts the select statement
 * and attaches the regenerate-label rules.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Update;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 3.0.34
	/// </summary>
	public class Version30034 : DocumentStructureUpdateVersionBase
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(3, 0, 34); }
		}

		/// <inheritdoc/>
		public override string Commentary
		{
			get { return Properties.Resources.Version30034Description; }
		}

		/// <inheritdoc/>
		public override bool UpdateCondition
		{
			// this is not a build/define version. We always have to evaluate this update version.
			get { return true; }
		}

		/// <inheritdoc/>
		public override void UpdateStructure()
		{
			var cs_origin = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
		    var cs_origin_label = cs_origin.LabelFeatureClass;
		    // When EL_CS_ORIGIN has no label feature class, the update returns before touching
		    // EL_SNAPPOINT.
		    if (cs_origin_label == null)
		    {
                // already performed.
		        return;
		    }
            
			var snapPointFC = this.TBConnection.FeatureClasses["EL_SNAPPOINT"];
			ICollection<RegenerateLabel> labels = this.TBConnection.RegenerateLabelList.GetLabels(snapPointFC);
			// The set holds the ids already registered, so running the update again inserts no
			// duplicate entries.
			HashSet<long> existingLabelIds = new HashSet<long>();
			
			foreach (RegenerateLabel label in labels)
			{
				existingLabelIds.Add(label.LabelDefID);
			}

			// The range is inclusive, 890 through 897, which is eight ids; only ids missing from
			// existingLabelIds are inserted.
			for (long labelDefId = 890; labelDefId <= 897; labelDefId++)
			{
				if (!existingLabelIds.Contains(labelDefId))
				{
					this.AddRegenerationDefinition(labelDefId, snapPointFC);
				}
			}
		}

		private void AddRegenerationDefinition(long labelDefId, FeatureClass featureClass)
		{
			// $id stands for the fid of the changed snap point. The join returns the distinct fid
			// of the EL_CS_ORIGIN row that matches that snap point's fid_cs_origin.
			const string STATEMENT =
@"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_snappoint
WHERE
  el_cs_origin.fid = el_snappoint.fid_cs_origin
AND
  el_snappoint.fid = $id";
			this.TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, STATEMENT, "", true);

			// The rules are added inside the per-id path, so they are attached only when at least
			// one definition was inserted.
			this.AddRules(featureClass);
		}

		private void AddRules(FeatureClass fc)
		{
			// The rules class is referenced by assembly file and full class name as strings, not
			// by a delegate as in the other update steps.
			const string AssemblyName = @"Autodesk.Map.IM.BaseFeatureRules.dll";
			const string FeatureRulesNamespace = "Autodesk.Map.IM.BaseFeatureRules";
			const string FeatureRulesClassName = FeatureRulesNamespace + ".RegenerateLabelRules";

			this.AddFeatureRule("RegenerateLabel_AI", AssemblyName, FeatureRulesClassName, fc);
			this.AddFeatureRule("RegenerateLabel_BU", AssemblyName, FeatureRulesClassName, fc);
			this.AddFeatureRule("RegenerateLabel_AU", AssemblyName, FeatureRulesClassName, fc);
			this.AddFeatureRule("RegenerateLabel_BD", AssemblyName, FeatureRulesClassName, fc);
			this.AddFeatureRule("RegenerateLabel_AD", AssemblyName, FeatureRulesClassName, fc);
		}
	}
}
