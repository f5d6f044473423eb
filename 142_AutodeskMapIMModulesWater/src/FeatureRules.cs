/*
 * Registers seven feature rules with the host and implements them. One rule cancels inserting or
 * moving a point when a feature of the configured utility classes lies within a radius of it. The
 * others fill the FID_PRESSUREZONE or FID_SUPPLYZONE attribute of an attribute feature with the
 * zone polygon that its geometry features interact with. A Hashtable kept per event container
 * through GetValue/SetValue caches the utility features and the resolved zone, keyed by
 * DictEntries. The geometry BIU rules only fill that cache, and the AIU rules read it back from
 * the cache alone. If several zones are hit, a selector dialog may ask the user which one to use.
 */
using System;
using System.Globalization;
using System.Collections;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Modules.Water.Forms;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;
// the zone chooser is gas's (131 lets 142 see it), as no part holds a water copy
using FeatureSelector = Autodesk.Map.IM.Modules.Gas.Forms.FeatureSelector;

namespace Autodesk.Map.IM.Modules.Water
{
	public class FeatureRules : FeatureRulePlugIn
	{
		/// <summary>
		/// Used as the default value of every yes/no parameter, and again in ConvertYesNoToBool as
		/// a fallback that is not localized.
		/// </summary>
		const string DEFAULT_YES_NO_ANSWER = "YES";
		/// <summary>
		/// These rule names are also passed to SetZone_AIU, which writes the zone only when the
		/// attribute class carries the rule of that name.
		/// </summary>
		const string NAME_OF_SET_PRESSURE_ZONE_BI = "SetPressureZone_BI";
		const string NAME_OF_SET_SUPPLY_ZONE_BI = "SetSupplyZone_BI";

		/// <summary>
		/// Keys of the per-container cache. A key is also stored as its own value to mean "looked
		/// up, nothing found", since a missing key and a null value both read back as null.
		/// </summary>
		private enum DictEntries
		{
			GeomFeature,
			AttrFeature,
			PressureZone,
			SupplyZone
		}

		/// <summary>
		/// Fallback radius for RejectDuplicatePoints_BIU. It is assigned only in GetRules, so it
		/// stays 0 until GetRules has run.
		/// </summary>
		double defaultRadius;

		public FeatureRules()
		{ }

		public override FeatureRuleDef[] GetRules()
		{
			defaultRadius = 0.0005;
			FeatureRuleDef[] defs = new FeatureRuleDef[7];

			defs[0] = new FeatureRuleDef(15,
																		"RejectDuplicatePoints_BIU",
																		Resources.FeatureRuleDescription_RejectDuplicatePoints_BIU,
																		RuleTriggerEvent.BeforeInsertUpdate,
																		"GEOM",
																		RejectDuplicatePoints_BIU,
																		new VersionNumber("1.00.00"));
			// RejectDuplicatePoints_BIU reads these by position: parameters[0] is the radius, [1]
			// the comma-separated class names and [2] the show-error flag, so their order must not
			// change.
			defs[0].AddParameter(new ParameterDef(Resources.FeatureRuleParameterRadius, defaultRadius.ToString(CultureInfo.CurrentCulture)));
			defs[0].AddParameter(new ParameterDef(Resources.FeatureRuleParameterOtherUtilityFeatureClasses, ""));
			defs[0].AddParameter(new ParameterDef(Resources.FeatureRuleParameterShowError, DEFAULT_YES_NO_ANSWER));
			defs[0].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

			// SetPressureZone_XXX
			defs[1] = new FeatureRuleDef(75,
																		NAME_OF_SET_PRESSURE_ZONE_BI,
																		Resources.FeatureRuleDescription_SetPressureZone_BI,
																		RuleTriggerEvent.BeforeInsert,
																		SetPressureZone_BI,
																		new VersionNumber("1.00.00"));
			// The BI rules work on attribute classes and take one parameter, parameters[0], which
			// says whether the zone selector may be shown.
			defs[1].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Attribute));
			defs[1].AddParameter(new ParameterDef(Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

			defs[2] = new FeatureRuleDef(75,
																		"SetPressureZone_BIU",
																		Resources.FeatureRuleDescription_SetPressureZone_BIU,
																		RuleTriggerEvent.BeforeInsertUpdate,
																		"GEOM",
																		SetPressureZone_BIU,
																		"SetPressureZone",
																		new VersionNumber("1.00.00"));
			// The pressure zone geometry rules cover points and line strings, while the supply
			// zone geometry rules (defs[5], defs[6]) cover line strings only.
			defs[2].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));
			defs[2].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			defs[3] = new FeatureRuleDef(155,
																		"SetPressureZone_AIU",
																		Resources.FeatureRuleDescription_SetPressureZone_AIU,
																		RuleTriggerEvent.AfterInsertUpdate,
																		SetPressureZone_AIU,
																		"SetPressureZone",
																		new VersionNumber("1.00.00"));
			defs[3].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));
			defs[3].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));
			defs[3].AddParameter(new ParameterDef(Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

			// SetSupplyZone_XXX
			defs[4] = new FeatureRuleDef(76,
																		NAME_OF_SET_SUPPLY_ZONE_BI,
																		Resources.FeatureRuleDescription_SetSupplyZone_BI,
																		RuleTriggerEvent.BeforeInsert,
																		SetSupplyZone_BI,
																		new VersionNumber("1.00.00"));
			defs[4].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Attribute));
			defs[4].AddParameter(new ParameterDef(Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

			defs[5] = new FeatureRuleDef(76,
																		"SetSupplyZone_BIU",
																		Resources.FeatureRuleDescription_SetSupplyZone_BIU,
																		RuleTriggerEvent.BeforeInsertUpdate,
																		"GEOM",
																		SetSupplyZone_BIU,
																		"SetSupplyZone",
																		new VersionNumber("1.00.00"));
			defs[5].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

			defs[6] = new FeatureRuleDef(156,
																		"SetSupplyZone_AIU",
																		Resources.FeatureRuleDescription_SetSupplyZone_AIU,
																		RuleTriggerEvent.AfterInsertUpdate,
																		SetSupplyZone_AIU,
																		"SetSupplyZone",
																		new VersionNumber("1.00.00"));
			defs[6].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));
			defs[6].AddParameter(new ParameterDef(Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

			return defs;
		}

		#region RejectDuplicatePoints_BIU

		/// <summary>
		/// For each event with a geometry, this maps each configured utility class to its geometry
		/// class and queries features that interact with the point within the radius. It cancels
		/// the event when a hit other than the edited feature belongs to a configured class.
		/// </summary>
		public void RejectDuplicatePoints_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (FeatureCancelEventArgs e in eventArgs)
			{
				Feature feature = e.Feature;

				// A null feature throws and stops the remaining events in the batch from being
				// checked.
				if (feature == null)
				{
					throw new ArgumentException("Parameter contains a null reference instead of a feature.", "eventArgs");
				}

				if (feature.Geometry != null)
				{
					// An empty class list turns the check off for this event.
					if (parameters[1].Length == 0) continue;

					// Read radius parameter.
					double radius = Double.NaN;
					try
					{
						// The radius is parsed with the current culture; if parsing fails, radius
						// stays NaN.
						radius = Convert.ToDouble(parameters[0], CultureInfo.CurrentCulture);
					}
					catch (FormatException) { }
					catch (OverflowException) { }

					// For example, "abc" stays NaN and "-1" is negative, so both fall back to
					// defaultRadius (0.0005 after GetRules). A radius of "0" is kept.
					if (Double.IsNaN(radius) || radius < 0)
					{
						radius = defaultRadius;
					}

					// Create points hash.
					MultiHash fcClassHash = new MultiHash();
					// Names are split on commas as they stand. A name that has no feature class,
					// or whose class gives no utility class, is skipped.
					foreach (string className in parameters[1].Split(','))
					{
						FeatureClass fc = Connection.FeatureClasses[className];
						if (fc != null)
						{
							UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(fc);
							if (ufc != null)
							{
								// Several utility classes can share one geometry class, which is
								// why a MultiHash is used instead of a plain dictionary.
								fcClassHash.Add(ufc.GeomFeatureClass, ufc);
							}
						}
					}

					// Iterate over points
					foreach (FeatureClass fc in fcClassHash.Keys)
					{
						UtilityFeatureClass ufc = null;
						// Only the first utility class of the group runs the spatial query. The
						// membership test below still accepts hits from any class in the group.
						foreach (object o in fcClassHash[fc])
						{
							ufc = o as UtilityFeatureClass;
							break;
						}

						// Get interacting features
						UtilityFeature[] uFeatures =
									ufc.GetInteractingFeatures(feature.Geometry as Point,
																						 radius);

						bool affected = false;
						foreach (UtilityFeature uFeature in uFeatures)
						{
							// Ignore edited point.
							if ((uFeature.GeomFeature.FID != feature.FID) && new ArrayList(fcClassHash[fc]).Contains(uFeature.UtilityFeatureClass))
							{
								if (ConvertYesNoToBool(parameters[2], true))
								{
									ShowMessage(Resources.msgFeatureRuleRejectsInsertingOrMoving, LogLevel.Warning);
								}

								// One hit is enough: the inner and outer loops stop, and the next
								// event is checked.
								e.Cancel = true;
								affected = true;
								break;
							}
						}

						if (affected) break;
					}
				}
			}
		}

		#endregion

		#region SetZoneAttr_BIU

		/// <summary>
		/// Runs before an attribute feature is inserted. It finds the utility features of that
		/// feature (cached per container) and writes the FID of the zone they interact with into
		/// attrName. With no utility features the attribute is cleared. When
		/// GetZoneWithGeometryJoin returns false (selector cancelled), the attribute is left
		/// unchanged.
		/// </summary>
		private void SetZoneAttr_BI(IDataContainer container,
																Feature attrFeature,
																string attrName,
																DictEntries zoneDictEntry,
																string zoneFCName,
																bool showZoneSelector)
		{
			Attribute attr = attrFeature.Attributes[attrName];

			// A value that is already set or modified on the feature wins over the looked-up zone.
			if (attr == null || attr.Modified) return;

			// Get utility features.
			UtilityFeature[] uFeatures = GetUtilityFeatures(container, attrFeature);

			if (uFeatures == null || uFeatures.Length == 0)
			{
				attr.Value = DBNull.Value;
				return;
			}

			// Get zone feature.
			long zoneFID;
			Feature zoneFeature;
			// readFeature is false, so a zone Feature is only read when the selector dialog
			// returns one.
			if (GetZoneWithGeometryJoin(container, zoneDictEntry, zoneFCName, out zoneFID, uFeatures, false, out zoneFeature, showZoneSelector))
			{
				if (zoneFID != -1L)
				{
					attr.Value = zoneFID;
				}
				else
				{
					attr.Value = DBNull.Value;
				}
			}
		}

		#endregion

		#region SetZone_BIU

		/// <summary>
		/// Only loads the utility feature of the geometry into the container cache before saving.
		/// The AIU step must not read it afterwards, as the comment in GetUtilityFeature explains.
		/// </summary>
		private void SetZone_BIU(IDataContainer container, Feature geomFeature)
		{
			GetUtilityFeature(container, geomFeature, false);
		}

		#endregion

		#region SetZone_AIU

		/// <summary>
		/// Runs after a geometry is stored. It takes the utility feature only from the cache filled
		/// by SetZone_BIU and acts only if the attribute class has the matching BI rule
		/// (necessaryRuleDef) of this plug-in. It then sets the zone attribute and saves the
		/// attribute feature.
		/// </summary>
		private void SetZone_AIU(IDataContainer container, Feature geomFeature, string attrName, DictEntries zoneDictEntry, string zoneFCName, string necessaryRuleDef, bool showZoneSelector)
		{
			UtilityFeature uFeature = GetUtilityFeature(container, geomFeature, true);

			if (uFeature == null) return;

			Feature attrFeature = uFeature.AttrFeature;

			if (attrFeature == null) return;

			RuleDef necessaryRule = Connection.RuleDefs[necessaryRuleDef, Assembly, ClassName];

			if (necessaryRule == null || !attrFeature.FeatureClass.RuleBases.Contains(necessaryRule))
			{
				return;
			}

			Attribute attr = attrFeature.Attributes[attrName];

			// As in the BI path, an attribute that is already modified is not overwritten.
			if (attr == null || attr.Modified) return;

			// Get zone feature.
			Feature zoneFeature;
			long zoneFID;
			if (GetZoneWithGeometryJoin(container, zoneDictEntry, zoneFCName, out zoneFID, new UtilityFeature[] { uFeature }, false, out zoneFeature, showZoneSelector))
			{
				if (zoneFID != -1L)
				{
					attr.Value = zoneFID;
				}
				else
				{
					attr.Value = DBNull.Value;
				}

				// Update feature in connection.
				uFeature.UtilityFeatureClass.AttrFeatureClass.UpdateFeature(ref attrFeature, false, false, false);
			}
		}

		#endregion

		#region SetPressureZone_XXX

		public void SetPressureZone_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Get FID of pressure zone geometry to attribute feature
			foreach (FeatureCancelEventArgs e in eventArgs)
			{
				Feature attrFeature = e.Feature;
				// The event args themselves serve as the cache container, so the cache lasts as
				// long as that container.
				SetZoneAttr_BI(e, attrFeature, "FID_PRESSUREZONE", DictEntries.PressureZone, "WA_PRESSUREZONE", ConvertYesNoToBool(parameters[0], true));
			}
		}

		public void SetPressureZone_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Get equipments which belongs for one feature of edited geometry
			foreach (FeatureCancelEventArgs e in eventArgs)
			{
				Feature geomFeature = e.Feature;
				SetZone_BIU(e, geomFeature);
			}
		}

		public void SetPressureZone_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			// Changed geometry of zone was updated in database.
			// Set FID_PRESSURE_ZONE to feature of attribute feature class.
			foreach (FeatureEventArgs e in eventArgs)
			{
				Feature geomFeature = e.Feature;
				SetZone_AIU(e, geomFeature, "FID_PRESSUREZONE", DictEntries.PressureZone, "WA_PRESSUREZONE", NAME_OF_SET_PRESSURE_ZONE_BI, ConvertYesNoToBool(parameters[0], true));
			}
		}

		#endregion

		#region SetSupplyZone_XXX

		public void SetSupplyZone_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Get FID of supply zone geometry to attribute feature
			foreach (FeatureCancelEventArgs e in eventArgs)
			{
				Feature attrFeature = e.Feature;
				SetZoneAttr_BI(e, attrFeature, "FID_SUPPLYZONE", DictEntries.SupplyZone, "WA_SUPPLYZONE", ConvertYesNoToBool(parameters[0], true));
			}
		}

		public void SetSupplyZone_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			// Get equipments which belongs for one feature of edited geometry
			foreach (FeatureCancelEventArgs e in eventArgs)
			{
				Feature geomFeature = e.Feature;
				SetZone_BIU(e, geomFeature);
			}
		}

		public void SetSupplyZone_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			// Changed geometry of zone was updated in database.
			// Set FID_SUPPLY_ZONE to feature of attribute feature class.
			foreach (FeatureEventArgs e in eventArgs)
			{
				Feature geomFeature = e.Feature;
				SetZone_AIU(e, geomFeature, "FID_SUPPLYZONE", DictEntries.SupplyZone, "WA_SUPPLYZONE", NAME_OF_SET_SUPPLY_ZONE_BI, ConvertYesNoToBool(parameters[0], true));
			}
		}

		#endregion

		#region Auxiliary Functions

		/// <summary>
		/// Lazily creates the cache Hashtable for a container and attaches it, so later calls on
		/// the same container share one dictionary.
		/// </summary>
		private IDictionary GetDict(IDataContainer container)
		{
			IDictionary dict = GetValue(container) as IDictionary;

			if (dict == null)
			{
				dict = new Hashtable();
				SetValue(container, dict);
			}

			return dict;
		}

		/// <summary>
		/// On a cache hit, the stored marker enum is not a UtilityFeature, so `as` yields null
		/// without a new lookup. With readOnlyFromCache set, a miss returns null and caches
		/// nothing.
		/// </summary>
		private UtilityFeature GetUtilityFeature(IDataContainer container, Feature geomFeature, bool readOnlyFromCache)
		{
			IDictionary dict = GetDict(container);

			object o = dict[DictEntries.GeomFeature];

			if (o != null)
			{
				return (o as UtilityFeature);
			}

			// Do not read attribute feature. Otherwises call of
			// GetFeature could return the old (not changed feature),
			// because AfterInsertUpdate takes place in the point
			// where the inserting or updating of feature is not finished yet.
			if (readOnlyFromCache)
			{
				return null;
			}

			UtilityFeature uFeature = GetUtilityFeatureFromGeometryFeature(geomFeature);

			if (uFeature == null)
			{
				// Storing the marker records a failed lookup, so the next call returns null at
				// once instead of querying again.
				dict[DictEntries.GeomFeature] = DictEntries.GeomFeature;
			}
			else
			{
				dict[DictEntries.GeomFeature] = uFeature;
			}

			return uFeature;
		}

		/// <summary>
		/// Works the same way as GetUtilityFeature for an attribute feature, except that it always
		/// looks up on a miss.
		/// </summary>
		private UtilityFeature[] GetUtilityFeatures(IDataContainer container, Feature attrFeature)
		{
			IDictionary dict = GetDict(container);

			object o = dict[DictEntries.AttrFeature];

			if (o != null)
			{
				return (o as UtilityFeature[]);
			}

			UtilityFeature[] uFeatures = GetUtilityFeatureFromAttributeFeature(attrFeature);

			if (uFeatures == null)
			{
				dict[DictEntries.AttrFeature] = DictEntries.AttrFeature;
			}
			else
			{
				dict[DictEntries.AttrFeature] = uFeatures;
			}

			return uFeatures;
		}

		/// <summary>
		/// Returns null for any class that is not an attribute class, or when no utility class is
		/// found for it.
		/// </summary>
		private static UtilityFeature[] GetUtilityFeatureFromAttributeFeature(Feature attrFeature)
		{
			if (attrFeature.FeatureClass.Type != FeatureClassType.Attribute)
			{
				return null;
			}

			UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(attrFeature);

			if (ufc == null) return null;

			return ufc.GetUtilityFeatures(attrFeature);
		}

		/// <summary>
		/// Only point and line string classes can map to a utility feature; every other class gives
		/// null.
		/// </summary>
		private static UtilityFeature GetUtilityFeatureFromGeometryFeature(Feature geomFeature)
		{
			if (geomFeature.FeatureClass.Type != FeatureClassType.Point &&
					geomFeature.FeatureClass.Type != FeatureClassType.LineString)
			{
				return null;
			}

			UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(geomFeature);

			if (ufc == null) return null;

			return ufc.GetUtilityFeature(geomFeature);
		}

		/// <summary>
		/// Returns false only for an empty uFeatures or a cancelled selector; otherwise true, with
		/// polygonFid set to -1 when no zone was found. The cache holds one of three values: a
		/// Feature, a boxed FID, or the marker.
		/// </summary>
		private bool GetZoneWithGeometryJoin(IDataContainer container, DictEntries zoneDictEntry, string zoneFCName,
																					out long polygonFid, UtilityFeature[] uFeatures, bool readFeature,
																					out Feature polygonFeature, bool showZoneSelector)
		{
			polygonFid = -1;
			polygonFeature = null;

			if (uFeatures.Length == 0)
			{
				return false;
			}

			IDictionary dict = GetDict(container);

			object o = dict[zoneDictEntry];

			if (o != null)
			{
				polygonFeature = o as Feature;

				if (polygonFeature != null)
				{
					polygonFid = polygonFeature.FID;
					return true;
				}

				// A cached value that is not a Feature is either a boxed FID or the enum marker.
				// The marker stands for "no zone", so it gives -1.
				polygonFid = (o is DictEntries) ? -1L : Convert.ToInt64(o, CultureInfo.InvariantCulture);
				return true;
			}

			FeatureList fList = new FeatureList();

			// Only geometry features that have a geometry take part. The class name of the first
			// one is used for all of the FIDs.
			foreach (UtilityFeature uf in uFeatures)
			{
				if (uf.GeomFeature != null && uf.GeomFeature.Geometry != null)
					fList.Add(uf.GeomFeature);
			}

			if (fList.Count != 0)
			{
				if (!GetPolygonWithGeometryJoin(zoneFCName, out polygonFid, fList[0].FeatureClass.Name, fList.FIDs, readFeature, out polygonFeature, showZoneSelector))
				{
					return false;
				}
			}

			// For example, with no geometries or no zone hit, the marker is stored, so the next
			// call on this container returns -1 and true without querying.
			if (polygonFid == -1)
			{
				dict[zoneDictEntry] = zoneDictEntry;
			}
			else if (polygonFeature != null)
			{
				dict[zoneDictEntry] = polygonFeature;
			}
			else
			{
				dict[zoneDictEntry] = polygonFid;
			}
			return true;
		}

		/// <summary>
		/// Collects the distinct polygon FIDs that interact with the given geometry features. With
		/// exactly one, it returns that FID. With several, it may ask the user through the
		/// selector. With none, or several and no selector, it returns -1 and true.
		/// </summary>
		private bool GetPolygonWithGeometryJoin(string polygonFCName, out long polygonFid,
																						string geomFCName, long[] geomFids, bool readFeature,
																						out Feature polygonFeature, bool showZoneSelector)
		{
			polygonFid = -1;
			polygonFeature = null;

			FeatureClass polygonFC = Connection.FeatureClasses[polygonFCName];
			FeatureClass geomFC = Connection.FeatureClasses[geomFCName];

			HashSet<long> polygonFids = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

			// In 2D, a SQL join of the polygon and geometry tables is used; otherwise each
			// geometry is passed to the spatial query service.
			if (Connection.DefaultDimension == 2)
			{
				// Split breaks the IN condition into several conditions. Each one runs as its own
				// query, and the results are merged into polygonFids.
				var geomIdCondition_arr = Condition.In(new QField(geomFC.Attributes.PrimaryKey), geomFids).Split(Connection);

				foreach (Condition geomIdCondition in geomIdCondition_arr)
				{
					Condition geomEntersCondition = Condition.AnyInteract(new QField(polygonFC.Attributes.Geometry),
																																new QField(geomFC.Attributes.Geometry));
					SelectFromWhereQuery query = new Query()
						.Select(new AbstractExpression[] { new QField(polygonFC.Attributes.PrimaryKey) })
						.From(new AbstractQueryTable[] { new QTable(polygonFC), new QTable(geomFC) })
						.Where(geomIdCondition & geomEntersCondition);

					foreach (Record rec in query.Execute(Connection))
					{
						// The set removes polygons reached through more than one geometry feature.
						polygonFids.Put(((long)rec.GetInt64(0)));
					}
				}
			}
			else
			{
				FeatureList geomFeatures = geomFC.GetFeatures(true, geomFids);
				ISpatialQueryService srvc = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
				Struct mask = new Struct();
				mask.AnyInteract = true;
				SdoRelateParameter param = new SdoRelateParameter(mask, Double.NaN, Double.NaN, "window");
				foreach (Feature f in geomFeatures)
				{
					foreach (Feature PZ in srvc.GetFeatures(polygonFC, f.Geometry, param))
					{
						polygonFids.Put(((long)PZ.FID));
					}
				}
			}

			if (polygonFids.Count == 1)
			{
				// The loop only takes the single element out of the set.
				foreach (long polyID in polygonFids)
				{
					polygonFid = polyID;
				}
				if (readFeature && polygonFid != -1)
				{
					polygonFeature = polygonFC.GetFeature(polygonFid);
				}
			}
			else if (showZoneSelector && polygonFids.Count > 1 && Connection.GetDocument() != null &&
							 (Autodesk.Map.IM.Config.Product.Web != ProductInfo.CurrentlyRunning))
			{
				long[] ids = new long[polygonFids.Count];
				polygonFids.CopyTo(ids, 0);
				FeatureSelector selector = new FeatureSelector(Connection.GetDocument(), polygonFCName, ids, "NAME", true);
				selector.Title = String.Format(Resources.msgMoreThanOneFound, polygonFC.Caption);

				// OK with no selection keeps -1 and returns true, so the caller clears the
				// attribute. Cancel returns false, so the caller leaves the attribute as it was.
				if (selector.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (selector.SelectedFeature != null)
					{
						polygonFeature = selector.SelectedFeature;
						polygonFid = polygonFeature.FID;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Ignores case and surrounding blanks. The localized No/Yes values are checked first, then
		/// plain "NO"/"YES". For example, " no " gives false, while null, "" or "maybe" give
		/// defaultValue.
		/// </summary>
		private static bool ConvertYesNoToBool(string parameter, bool defaultValue)
		{
			if (parameter == null) return defaultValue;

			parameter = parameter.Trim();

			if (parameter.Length == 0) return defaultValue;

			if (String.Compare(Resources.FeatureRuleParameterValueNo, parameter, true, CultureInfo.CurrentCulture) == 0) return false;

			if (String.Compare(Resources.FeatureRuleParameterValueYes, parameter, true, CultureInfo.CurrentCulture) == 0) return true;

			if (String.Compare("NO", parameter, true, CultureInfo.CurrentCulture) == 0) return false;

			if (String.Compare(DEFAULT_YES_NO_ANSWER, parameter, true, CultureInfo.CurrentCulture) == 0) return true;

			return defaultValue;
		}

		#endregion
	}
}
