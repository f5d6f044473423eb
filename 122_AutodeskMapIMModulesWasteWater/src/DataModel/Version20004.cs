using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version20004 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(2, 0, 4);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version20004Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// Replace the manhole section count rules by the after insert / after update rules
		/// and register the section count rule of the line class with a new priority.
		/// </summary>
		public override void UpdateStructure()
		{
			FeatureClass manholeFeatureClass = TBConnection.FeatureClasses["WW_MANHOLE"];
			FeatureClass pointFeatureClass = TBConnection.FeatureClasses["WW_POINT"];
			// The before-insert and before-update rules are removed together with all their
			// bindings; the bindings are removed first and walked backwards because the list
			// shrinks.
			RuleDef ruleDef = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_BI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			if (ruleDef != null)
			{
				RuleBaseList ruleBaseList = TBConnection.RuleBases[ruleDef];
				for (int i = ruleBaseList.Count - 1; i >= 0; i--)
				{
					TBConnection.RuleBases.Remove(ruleBaseList[i]);
				}
				TBConnection.RuleDefs.Remove(ruleDef);
			}
			ruleDef = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_BU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			if (ruleDef != null)
			{
				RuleBaseList ruleBaseList = TBConnection.RuleBases[ruleDef];
				for (int i = ruleBaseList.Count - 1; i >= 0; i--)
				{
					TBConnection.RuleBases.Remove(ruleBaseList[i]);
				}
				TBConnection.RuleDefs.Remove(ruleDef);
			}
			ruleDef = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_AI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			// The after-insert rule is bound to WW_MANHOLE and the after-update rule to WW_POINT.
			TBConnection.RuleBases.Add(ruleDef, manholeFeatureClass);
			ruleDef = TBConnection.RuleDefs["WW_CompNbrOfSectionsManhole_AU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			TBConnection.RuleBases.Add(ruleDef, pointFeatureClass);
			ruleDef = TBConnection.RuleDefs["WW_ComputeNbrOfSections_AIU", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
			// The new default priority is stored first, so the binding added again below picks up
			// 180.
			ruleDef.DefaultPriority = 180;
			TBConnection.RuleDefs.Update(ruleDef);
			FeatureClass lineFeatureClass = TBConnection.FeatureClasses["WW_LINE"];
			RuleBase foundRuleBase = null;
			foreach (RuleBase ruleBase in lineFeatureClass.RuleBases)
			{
				if (ruleBase.RuleDef.ID == ruleDef.ID)
				{
					foundRuleBase = ruleBase;
					break;
				}
			}
			// The line class is rebound only if it already had the rule, so a binding that was
			// never there is not added.
			if (foundRuleBase != null)
			{
				lineFeatureClass.RuleBases.Remove(foundRuleBase);
				TBConnection.RuleBases.Add(ruleDef, lineFeatureClass);
			}
		}
	}
}
