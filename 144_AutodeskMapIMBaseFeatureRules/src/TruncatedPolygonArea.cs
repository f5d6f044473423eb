/*
 * Writes a polygon's area into AREA_NOMINAL after truncating it to a configured count of decimals.
 * One rule reads AREA and the other EXACT_AREA. Both run on insert or update of GEOM and take the
 * decimal count from their first parameter, declared with a default of 0. They share
 * TruncateToDecimals for the arithmetic. A feature lacking either attribute, or with a null source
 * value, is left unchanged.
 */
using System;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.BaseFeatureRules {
	/// <summary>
	/// Calculates truncated polygon area in case when rounding is required. 
	/// </summary>
	public class TruncatedPolygonArea : ServerSideReplacement {

		private const string RuleVersion = "8.00.08";
		private const string ATTR_AREA = "AREA";
		private const string ATTR_AREA_NOMINAL = "AREA_NOMINAL";
		private const string EXACT_AREA = "EXACT_AREA";

		[BeforeInsertUpdateFeatureRuleDef(45, "Truncate area", "CalculateTruncatedPolygonAreaFromArea", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, RuleVersion, Column = "GEOM", FixedRuleDefId = 23L)]
		[RuleParameter(1, "number of decimals to truncate", DefaultValue = "0")]
		[RuleFeatureClassType(FeatureClassType.Polygon), RuleFeatureClassType(FeatureClassType.CompoundPolygon)]
		private void CalculateTruncatedPolygonAreaFromArea(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			// Read once per batch and applied to every feature in it.
			int decimalNumber = ParseIntParameterValue(parameters, 0, 0);

			foreach (FeatureCancelEventArgs args in eventArgs) {
				Feature feature = args.Feature;
				Attribute attrArea = feature.Attributes[ATTR_AREA];
				Attribute attrAreaNominal = feature.Attributes[ATTR_AREA_NOMINAL];
				if (attrArea != null && attrAreaNominal != null) {
					if (!attrArea.IsDBNull) {
						double area = attrArea.ValueDouble;
						// The value is truncated toward zero at the given count of decimals.
						// With 0 decimals, 12.5 gives 12, 13.5 gives 13 and 12.7 gives 12. A
						// negative count is treated as 0.
						attrAreaNominal.Value = TruncateToDecimals(area, decimalNumber);
					}
				}
			}
		}

		[BeforeInsertUpdateFeatureRuleDef(45, "Truncate exact_area", "CalculateTruncatedPolygonAreaFromExactArea", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, RuleVersion, Column = "GEOM", FixedRuleDefId = 24L)]
		[RuleParameter(1, "number of decimals to truncate", DefaultValue = "0")]
		[RuleFeatureClassType(FeatureClassType.Polygon), RuleFeatureClassType(FeatureClassType.CompoundPolygon)]
		private void CalculateTruncatedPolygonAreaFromExactArea(FeatureCancelEventArgs[] eventArgs, params string[] parameters) {
			int decimalNumber = ParseIntParameterValue(parameters, 0, 0);

			foreach (FeatureCancelEventArgs args in eventArgs) {
				Feature feature = args.Feature;
				Attribute attrArea = feature.Attributes[EXACT_AREA];
				Attribute attrAreaNominal = feature.Attributes[ATTR_AREA_NOMINAL];
				if (attrArea != null && attrAreaNominal != null) {
					if (!attrArea.IsDBNull) {
						double area = attrArea.ValueDouble;
						// Writes the same AREA_NOMINAL attribute as the AREA rule, so where both
						// rules apply to a class they write the same target.
						attrAreaNominal.Value = TruncateToDecimals(area, decimalNumber);
					}
				}
			}
		}

		/// <summary>
		/// Builds the factor by multiplying by 10 once per decimal, then scales, truncates and
		/// divides back in decimal. Example with 2 decimals: factor 100, 12.3456 becomes 1234.56,
		/// truncates to 1234, and gives 12.34. Converting a NaN, an infinity or a value beyond
		/// decimal range throws OverflowException. So does a decimal count large enough to overflow
		/// the factor.
		/// </summary>
		private static double TruncateToDecimals(double value, int decimals) {
			decimal factor = 1m;
			for (int i = 0; i < decimals; i++) {
				factor *= 10m;
			}
			return (double)(Math.Truncate((decimal)value * factor) / factor);
		}
	}
}
