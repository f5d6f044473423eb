/*
 * Implements the Plot feature rules that the feature-rule engine calls with batches of insert,
 * update and delete events; each public rule either cancels single events or corrects features and
 * related plots. Several rules guard template instances through PreventEditGeneric. It finds the
 * owning plot through configured table/attribute pairs or a walk over parent features, and it
 * blocks the change when that plot has a parent template and is not being edited. Before-rules
 * pass data to their after-rules through SetValue/GetValue on the same event: a ModificationInfo
 * for plot maps, or a parent plot FID for plot cover updates. SetFixedPosition_AIU keeps
 * per-connection sets of the FIDs it is updating, guarded by a lock, so it skips the events its
 * own updates raise.
 */
using log4net;

using System;
using System.Collections.Generic;
using System.Resources;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Plot.Data.Validation;
using Autodesk.Map.IM.Templates;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data.FeatureRules
{
	/// <summary>
	/// Class that serves as a plug in for the FeatureRule mechanism.
	/// </summary>
	public class FeatureRules : FeatureRulePlugIn
	{
		private const string RuleVersionNumber = "1.00.00";
		private const string GroupName = "Plot";

		/// <summary>
		/// Filled once by the static constructor with the attributes listed as template-blocked for
		/// PLT_PLOT_DECORATION_TEXT. ValidatePlotText_BIU passes it to PreventEditGeneric as the
		/// column filter, so the template check runs only when one of these columns is modified.
		/// </summary>
		private static string[] plotTextTemplateBlockedAttributes = null;

		/// <summary>
		/// fixedPosLockObject guards lockedFids. For each connection, lockedFids holds the FIDs
		/// that SetFixedPosition_AIU is writing back at that moment. A connection's entry is
		/// removed once its set is empty, so the dictionary only holds connections with an update
		/// in progress.
		/// </summary>
		private object fixedPosLockObject = new object();
		private Dictionary<TBConnection, Autodesk.Map.IM.Collections.Generic.HashSet<long>> lockedFids =
			new Dictionary<TBConnection, Autodesk.Map.IM.Collections.Generic.HashSet<long>>();

		static FeatureRules()
		{
			// The collection is copied into an array because PreventEditGeneric takes a string[]
			// column list.
			ICollection<string> blockedAttributes = DMConst.GetTemplateBlockedAttributes("PLT_PLOT_DECORATION_TEXT");
			plotTextTemplateBlockedAttributes = new string[blockedAttributes.Count];
			blockedAttributes.CopyTo(plotTextTemplateBlockedAttributes, 0);
		}

		private void LogIncorrectFeatureClass(string featureClass, string featureRuleName)
		{
			// Nothing is logged when either name is null or empty; the caller's true/false result
			// is unaffected.
			if (string.IsNullOrEmpty(featureClass))
			{
				return;
			}

			if (string.IsNullOrEmpty(featureRuleName))
			{
				return;
			}

			ILog log = LogManager.GetLogger(this.GetType());
			log.Warn(Properties.Resources.MsgDontAssignFeatureRuleToFC(featureRuleName, featureClass));
		}

		private bool CheckForAllowedFeatureClasses(TBConnection tbConnection, string featureRuleName,
			FeatureClass ruleFeatureClass, params string[] featureClassNames)
		{
			// Allowed mode: the rule passes only when ruleFeatureClass is one of the listed
			// classes.
			return CheckAssignedFeatureClasses(true, tbConnection, featureRuleName, ruleFeatureClass,
				featureClassNames);
		}

		private bool CheckNotAllowedFeatureClasses(TBConnection tbConnection, string featureRuleName,
			FeatureClass ruleFeatureClass, params string[] featureClassNames)
		{
			// Not-allowed mode: the rule passes only when ruleFeatureClass is none of the listed
			// classes.
			return CheckAssignedFeatureClasses(false, tbConnection, featureRuleName, ruleFeatureClass,
				featureClassNames);
		}

		private bool CheckAssignedFeatureClasses(bool namesAreAllowed, TBConnection tbConnection, string featureRuleName,
			FeatureClass ruleFeatureClass, params string[] featureClassNames)
		{
			// A missing connection, rule class or name list means there is nothing to check, so
			// the caller proceeds as if the class were allowed.
			if (null == tbConnection)
			{
				return true;
			}

			if (null == ruleFeatureClass)
			{
				return true;
			}

			if ((null == featureClassNames) || (0 == featureClassNames.Length))
			{
				return true;
			}

			// Names are resolved in list order, and an unknown name throws
			// PlotDataModelMissingException. The loop stops at the first match, so names after the
			// matching one are never resolved. Example: not-allowed check of a PLT_PLOT_MAP
			// feature against (FC_PLOT, FC_PLOT_MAP, "PLT_PLOT_COVER") resolves FC_PLOT, then
			// matches FC_PLOT_MAP, logs and returns false without touching "PLT_PLOT_COVER".
			foreach (string featureClassName in featureClassNames)
			{
				FeatureClass fc = tbConnection.FeatureClasses[featureClassName];
				if (null == fc)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, featureClassName);
				}

				if (ruleFeatureClass.Equals(fc))
				{
					if (namesAreAllowed)
					{
						return true;
					}
					LogIncorrectFeatureClass(featureClassName, featureRuleName);
					return false;
				}
			}

			// No listed class matched: in allowed mode the warning names the rule's own feature
			// class; in not-allowed mode this is success.
			if (namesAreAllowed)
			{
				LogIncorrectFeatureClass(ruleFeatureClass.Name, featureRuleName);
				return false;
			}
			return true;
		}

		private FeatureClass GetRequiredFeatureClass(TBConnection tbConnection, string featureClassName)
		{
			// Unlike a plain indexer lookup, a missing class throws rather than returning null.
			// Some rules call it only for this check and discard the result.
			FeatureClass fc = tbConnection.FeatureClasses[featureClassName];
			if (null == fc)
			{
				throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, featureClassName);
			}
			return fc;
		}

		private bool VerifyActivePlotConnection(TBConnection tbConnection, out IPlotConnection plotConnection)
		{
			// The out value is null whenever false is returned. Callers read "false" as compute or
			// import mode, meaning no plot connection is active for this database connection.
			plotConnection = null;
			if (null == tbConnection)
			{
				return false;
			}

			plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
			if (null == plotConnection)
			{
				return false;
			}

			//No license check needed for Plot
			return true;
		}
		#region Prevent editing of template instances

		#region Prevent inserting on template instances
		/// <summary>
		/// Cancels inserts into any feature whose owning plot is a template instance, unless that
		/// plot is being edited. The null column list makes PreventEditGeneric check every insert.
		/// A feature without a feature class makes PreventEditGeneric return false, so such an
		/// insert is cancelled. The ten parameters form up to five parent-table/child-attribute
		/// pairs used to reach the plot.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(15, "PLT_PreventInsertOnTemlateInstances_BI",
			"FeatureRuleDescrPreventInsertOnTemlateInstances", RuleTriggerEvent.BeforeInsert, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.Label)]
		[RuleFeatureClassType(FeatureClassType.Relationship)]
		[RuleFeatureClassType(FeatureClassType.TextLine)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		[RuleParameter(1, "PARENT_TABLE_1")]
		[RuleParameter(2, "CHILD_ATTRIBUTE_1")]
		[RuleParameter(3, "PARENT_TABLE_2")]
		[RuleParameter(4, "CHILD_ATTRIBUTE_2")]
		[RuleParameter(5, "PARENT_TABLE_3")]
		[RuleParameter(6, "CHILD_ATTRIBUTE_3")]
		[RuleParameter(7, "PARENT_TABLE_4")]
		[RuleParameter(8, "CHILD_ATTRIBUTE_4")]
		[RuleParameter(9, "PARENT_TABLE_5")]
		[RuleParameter(10, "CHILD_ATTRIBUTE_5")]
		public void PreventInsertOnTemlateInstances_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;

				// PreventEditGeneric returns false only when the edit must be discarded; true
				// leaves Cancel unchanged, so an earlier rule's cancel stands.
				if (!PreventEditGeneric(fc, feature, null, parameters))
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion
		#region Prevent editing the geometry of template instances
		/// <summary>
		/// Checks only updates that touch GEOM or ORIENTATION; other attribute updates pass without
		/// the template lookup.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(15, "PLT_PreventEditGeometryOnTemlateInstances_BU",
			"FeatureRuleDescrPreventEditGeometryOnTemlateInstances", RuleTriggerEvent.BeforeUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.Label)]
		[RuleFeatureClassType(FeatureClassType.Relationship)]
		[RuleFeatureClassType(FeatureClassType.TextLine)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		[RuleParameter(1, "PARENT_TABLE_1")]
		[RuleParameter(2, "CHILD_ATTRIBUTE_1")]
		[RuleParameter(3, "PARENT_TABLE_2")]
		[RuleParameter(4, "CHILD_ATTRIBUTE_2")]
		[RuleParameter(5, "PARENT_TABLE_3")]
		[RuleParameter(6, "CHILD_ATTRIBUTE_3")]
		[RuleParameter(7, "PARENT_TABLE_4")]
		[RuleParameter(8, "CHILD_ATTRIBUTE_4")]
		[RuleParameter(9, "PARENT_TABLE_5")]
		[RuleParameter(10, "CHILD_ATTRIBUTE_5")]
		public void PreventEditGeometryOnTemlateInstances_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				// PreventEditGeneric stops at the first modified column in this order. For
				// PLT_PLOT_MAP, a change to ORIENTATION alone is therefore allowed, while a GEOM
				// change is checked. For other classes, either column triggers the check.
				if (!PreventEditGeneric(fc, feature, new string[] { "GEOM", "ORIENTATION" }, parameters))
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion
		#region Prevent editing the attributes of template instances
		/// <summary>
		/// Checks any update on features below a template-instance plot, whatever column changed.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(15, "PLT_PreventEditAttributesOnTemlateInstances_BU",
			"FeatureRuleDescrPreventEditAttributesOnTemlateInstances", RuleTriggerEvent.BeforeUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.Label)]
		[RuleFeatureClassType(FeatureClassType.Relationship)]
		[RuleFeatureClassType(FeatureClassType.TextLine)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		[RuleParameter(1, "PARENT_TABLE_1")]
		[RuleParameter(2, "CHILD_ATTRIBUTE_1")]
		[RuleParameter(3, "PARENT_TABLE_2")]
		[RuleParameter(4, "CHILD_ATTRIBUTE_2")]
		[RuleParameter(5, "PARENT_TABLE_3")]
		[RuleParameter(6, "CHILD_ATTRIBUTE_3")]
		[RuleParameter(7, "PARENT_TABLE_4")]
		[RuleParameter(8, "CHILD_ATTRIBUTE_4")]
		[RuleParameter(9, "PARENT_TABLE_5")]
		[RuleParameter(10, "CHILD_ATTRIBUTE_5")]
		public void PreventEditAttributesOnTemlateInstances_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				// PLT_PLOT_MAP is excluded here because its attribute changes are handled by
				// ValidateMapPlaceHolder_BIU. Unlike the insert and delete variants, a feature
				// without a feature class is not cancelled here.
				if ((null != fc) && !fc.Name.Equals("PLT_PLOT_MAP", StringComparison.InvariantCultureIgnoreCase) &&
					!PreventEditGeneric(fc, feature, null, parameters))
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion
		#region Prevent deleting of template instances
		/// <summary>
		/// Deletes are checked against the stored feature, which is loaded by FID because only the
		/// FID and class arrive with the event.
		/// </summary>
		[BeforeDeleteFeatureRuleDef(15, "PLT_PreventDeleteOnTemlateInstances_BD",
			"FeatureRuleDescrPreventDeleteOnTemlateInstances", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.Label)]
		[RuleFeatureClassType(FeatureClassType.Relationship)]
		[RuleFeatureClassType(FeatureClassType.TextLine)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		[RuleParameter(1, "PARENT_TABLE_1")]
		[RuleParameter(2, "CHILD_ATTRIBUTE_1")]
		[RuleParameter(3, "PARENT_TABLE_2")]
		[RuleParameter(4, "CHILD_ATTRIBUTE_2")]
		[RuleParameter(5, "PARENT_TABLE_3")]
		[RuleParameter(6, "CHILD_ATTRIBUTE_3")]
		[RuleParameter(7, "PARENT_TABLE_4")]
		[RuleParameter(8, "CHILD_ATTRIBUTE_4")]
		[RuleParameter(9, "PARENT_TABLE_5")]
		[RuleParameter(10, "CHILD_ATTRIBUTE_5")]
		public void PreventDeleteOnTemlateInstances_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				// If the FID loads no feature, PreventEditGeneric receives null, returns false and
				// the delete is cancelled.
				if (!PreventEditGeneric(fc, fc.GetFeature(fid), null, parameters))
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion
		#region Set fixed position of plot decorations
		/// <summary>
		/// After insert or update, snaps each feature that carries valid fixed paper positioning to
		/// the position computed on its parent plot's paper. It skips plots, plot maps, plot covers
		/// and features without geometry. It also skips when no plot connection is active, no
		/// parent plot is found, or that plot is in edit mode.
		/// </summary>
		[AfterInsertUpdateFeatureRuleDef(156, "PLT_SetFixedPosition_AIU",
			"FeatureRuleDescrSetFixedPosition", RuleTriggerEvent.AfterInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleFeatureClassType(FeatureClassType.LineString)]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		[RuleFeatureClassType(FeatureClassType.Label)]
		[RuleFeatureClassType(FeatureClassType.Relationship)]
		[RuleFeatureClassType(FeatureClassType.TextLine)]
		[RuleFeatureClassType(FeatureClassType.Attribute)]
		public void SetFixedPosition_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				if (null == fc)
				{
					continue;
				}

				TBConnection tbConnection = fc.Connection;
				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				// CheckNotAllowedFeatureClasses returns false for the three plot classes, and for
				// those this rule simply does nothing rather than cancelling.
				if ((null == plotConnection) || (null == feature.Geometry) ||
					!CheckNotAllowedFeatureClasses(tbConnection, "PLT_SetFixedPosition_AIU", fc,
						PlotConstants.FC_PLOT, PlotConstants.FC_PLOT_MAP, "PLT_PLOT_COVER"))
				{
					continue;
				}

				FeatureClass plotFeatureClass = tbConnection.FeatureClasses[PlotConstants.FC_PLOT];
				Feature parentPlotFeature = FindParentPlotFeature(feature, plotFeatureClass, tbConnection);
				if ((null == parentPlotFeature) || PlotBase.IsEditing(parentPlotFeature.FID, base.Connection))
				{
					continue; //no plot found or plot is in edit mode
				}

				// The lock is a Monitor and is reentrant on the same thread. The nested
				// after-update raised by fc.UpdateFeature below can therefore enter it, find its
				// FID registered and leave.
				lock (fixedPosLockObject)
				{
					Autodesk.Map.IM.Collections.Generic.HashSet<long> fids;
					// When TryGetValue fails, fids is null. The finally block and the registration
					// step below both handle that case.
					if (lockedFids.TryGetValue(tbConnection, out fids) && (null != fids) && fids.Contains(feature.FID))
					{
						continue; //the feature is updated by this rule itself
					}

					try
					{
						IFixedPaperPositioning positioningInfo = new DefFixedPaperPositioning(feature);
						if (positioningInfo.IsValid)
						{
							PlotBase plot = PlotBase.Create(parentPlotFeature, plotConnection);
							MeasuringUnit unitPaper = tbConnection.GetUnit(MeasuringUnitType.PaperDistance);
							MeasuringUnit unitAngle = tbConnection.GetUnit(MeasuringUnitType.GeographicDistance);
							double plotRotation = plot.Rotation;
							// A NaN or infinite plot rotation is treated as 0 before normalizing,
							// so the rotation matrices are never built from an invalid angle.
							if (double.IsNaN(plotRotation) || double.IsInfinity(plotRotation))
							{
								plotRotation = 0;
							}
							plotRotation = Conversion.NormalizeAzimuth(plotRotation, unitAngle);

							Polygon unrotatedPlotPolygon = plot.UnrotatedPaperCover;
							GeometryTransformation rotateTransformation;
							GeometryTransformation unrotateTransformation;
							Geometry geometry = feature.Geometry;
							// Both matrices pivot on the first vertex of the unrotated paper
							// cover. When a rotation is reported, the geometry is first taken into
							// the unrotated frame, so the positioning offsets apply along the
							// paper axes, and it is turned back afterwards.
							bool isRotated = GeomUtils.CreateRotationMatrices(unrotatedPlotPolygon[0], plotRotation, unitAngle,
								out unrotateTransformation, out rotateTransformation);
							if (isRotated)
							{
								geometry = unrotateTransformation.Transform(geometry);
							}

							// Bounds are taken in the unrotated frame before the move.
							double tolerance = feature.FeatureClass.SDOTolerance;
							BoundingCube geometryBounds = geometry.Bounds;
							Point insertPoint = GeomUtils.GetPositioningInsertPoint(positioningInfo, geometry,
								plot.PlotScale, unrotatedPlotPolygon, unitPaper);
							// The translation maps the bounding-box lower-left corner onto the
							// computed insert point. Example: bounds starting at (10,20) and
							// insert point (15,25) shift the whole geometry by (5,5).
							Point lowerLeft = new Point(geometryBounds.MinX, geometryBounds.MinY, 0);
							GeometryTransformation moveTransformation =
								GeometryTransformation.FeatureToFeature(lowerLeft, 0, insertPoint, 0, tolerance);
							geometry = moveTransformation.Transform(geometry);

							if (isRotated)
							{
								feature.Geometry = rotateTransformation.Transform(geometry);
							}
							else
							{
								feature.Geometry = geometry;
							}

							// The FID is registered before UpdateFeature, because that call raises
							// this rule again for the same feature. The early-continue check above
							// only skips it while the FID is in the set.
							if (null == fids)
							{
								fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
								lockedFids.Add(tbConnection, fids);
							}
							fids.Put(feature.FID);
							fc.UpdateFeature(ref feature);
						}
					}
					finally
					{
						// This runs whether or not the positioning was valid and also when the
						// update throws, so no FID stays locked. The connection entry is dropped
						// as soon as its set is empty.
						if (null != fids)
						{
							fids.Remove(feature.FID);
						}
						if ((null == fids) || (0 == fids.Count))
						{
							lockedFids.Remove(tbConnection);
						}
					}
				}
			}
		}
		#endregion
		/// <summary>
		///  Generic method, that do the check for all available "Prevent editing template instances" rules
		/// </summary>
		/// <param name="featureClass">The <see cref="FeatureClass"/> of the <paramref name="feature"/></param>
		/// <param name="feature">The <see cref="Feature"/> that is changed in some way</param>
		/// <param name="modifiedColumnNames"></param>
		/// <param name="parameters"></param>
		/// <returns>true if no more checking is needed and the modification is allowed, false if the modification should be discarded</returns>
		private bool PreventEditGeneric(FeatureClass featureClass, Feature feature, string[] modifiedColumnNames, params string[] parameters)
		{
			// A missing feature or class yields false, so callers cancel the event.
			if (null == feature)
			{
				return false;
			}

			if (null == featureClass)
			{
				return false;
			}

			TBConnection tbConnection = featureClass.Connection;
			IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
			// Without an active plot connection (compute or import mode), template protection is
			// not applied.
			if (null == plotConnection)
			{
				return true; //no plot connection active, do not handle
			}

			FeatureClass plotFeatureClass = plotConnection.GetPlotFeatureClass(PlotConstants.FC_PLOT);
			if (feature.FeatureClass.Equals(plotFeatureClass))
			{
				return true; //deletion of PLT_PLOT always allowed - handled by other feature rule
			}

			// With a column list, the check continues only if a listed column exists and is
			// modified. The first modified column decides: GEOM always continues, and any other
			// column continues unless the class is PLT_PLOT_MAP.
			if ((null != modifiedColumnNames) && (0 != modifiedColumnNames.Length))
			{ //check if any of the attributes is modified; executed by operations like edit geometry, edit attributes
				bool mustTestContinue = false;
				foreach (string columnName in modifiedColumnNames)
				{
					if (string.IsNullOrEmpty(columnName))
					{
						continue;
					}

					Attribute atribute = feature.Attributes[columnName];
					if (null == atribute)
					{
						continue;
					}

					if (atribute.Modified)
					{
						mustTestContinue = columnName.Equals("GEOM", StringComparison.InvariantCultureIgnoreCase) || !featureClass.Name.Equals(PlotConstants.FC_PLOT_MAP, StringComparison.InvariantCultureIgnoreCase);
						break;
					}
				}

				if (!mustTestContinue)
				{
					return true; //none of the concerend attributes is modified
				}
			}

			Feature parentPlotFeature = null;
			// Parameters are read as consecutive (table, attribute) pairs, starting at the edited
			// feature. Example: {"A","X","B","Y"} reads attribute X of the feature as an FID in
			// table A, then attribute Y of that A feature as an FID in table B. The walk stops at
			// the first empty pair, a missing parent, or a parent in the plot class.
			if ((null != parameters) && (1 < parameters.Length))
			{
				Feature workingFeature = feature;
				for (int i = 0, pl = parameters.Length; i < pl; i += 2)
				{ //hugh, here we are anticipate the relations and walk through them
					string tableName = parameters[i];
					string attributeName = parameters[i + 1];
					if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(attributeName))
					{
						break; //end of tableName/attributeName pair list reached
					}

					long parentPlotBaseId;
					workingFeature = ReadNextParentFeature(tbConnection, workingFeature, tableName, attributeName, out parentPlotBaseId);
					if (null == workingFeature)
					{
						if ((parentPlotBaseId > 0) && PlotBase.IsEditing(parentPlotBaseId, base.Connection))
						{ //the PlotBase.Create(...) method of the Plot layer cancels editing of plot instances, when the first editor leaves edit mode
							//this says, we are in edit mode... exit allow modification
							return true;
						}
						break; //alas, did not find a parent feature :-(
					}

					if (workingFeature.FeatureClass.Equals(plotFeatureClass))
					{
						parentPlotFeature = workingFeature;
						break; //oh yes, what else should it be :-)
					}
				}
			}

			// When the configured pairs do not reach a plot, fall back to the depth-first search
			// over ParentFeatures.
			if (null == parentPlotFeature)
			{
				parentPlotFeature = FindParentPlotFeature(feature, plotFeatureClass, tbConnection);
			}

			// No plot found at all leaves the edit allowed. A plot that is being edited allows
			// everything. Otherwise a positive FID_PARENT_TEMPLATE marks a template instance and
			// blocks the edit. A DBNull or non-positive value is treated as an ordinary plot.
			if (null != parentPlotFeature)
			{
				if (PlotBase.IsEditing(parentPlotFeature.FID, tbConnection))
				{
					return true; //ok, plot is edited - allow modification
				}

				Attribute attrPlotParentTemplate = parentPlotFeature.Attributes[PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE];
				if (null == attrPlotParentTemplate)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT,
						PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE);
				}
				if ((!attrPlotParentTemplate.IsDBNull) && (attrPlotParentTemplate.ValueLong > 0))
				{
					return false; //nope, parent plot is a template instance - no modification allowed
				}
			}

			return true;
		}

		private Feature FindParentPlotFeature(Feature feature, TBConnection tbConnection)
		{
			// Resolves the plot class from the connection itself, for callers that have no plot
			// class at hand.
			FeatureClass plotFeatureClass = tbConnection.GetPlotFeatureClass(PlotConstants.FC_PLOT);
			return FindParentPlotFeature(feature, plotFeatureClass, tbConnection);
		}

		private Feature FindParentPlotFeature(Feature feature, FeatureClass plotFeatureClass, TBConnection tbConnection)
		{
			// Each top-level search starts with its own empty visited set.
			return FindParentPlotFeature(feature, plotFeatureClass, tbConnection, new HashSet<long>());
		}

		private Feature FindParentPlotFeature(Feature feature, FeatureClass plotFeatureClass, TBConnection tbConnection, HashSet<long> fids)
		{
			// Depth-first over parent features; the first parent in the plot class is returned.
			// The visited set is shared across branches, so a feature reachable through several
			// parents is expanded once, and cycles end the search instead of recursing forever.
			foreach (Feature parentInstance in feature.ParentFeatures)
			{
				long fid = parentInstance.FID;
				if (fids.Contains(fid))
				{
					continue; //do not visit a fid twice - protect us agains cyclic dependencies
				}
				if (parentInstance.FeatureClass.Equals(plotFeatureClass))
				{
					return parentInstance;
				}
				fids.Add(fid);
				Feature recursiveReturn = FindParentPlotFeature(parentInstance, plotFeatureClass, tbConnection, fids);
				if (null != recursiveReturn)
				{
					return recursiveReturn;
				}
			}

			return null;
		}

		private Feature ReadNextParentFeature(TBConnection tbConnection, Feature childFeature, string tableName,
			string attributeName, out long parentPlotBaseId)
		{
			// long.MinValue means "no plot FID read on this step". It is replaced only when the
			// target table is exactly FC_PLOT (case-sensitive) and the FID is positive.
			parentPlotBaseId = long.MinValue;

			Attribute a = childFeature.Attributes[attributeName];
			// The parent is resolved only from a non-null LongInt attribute holding a positive FID
			// in a table that exists; any other case returns null and ends the caller's walk.
			if ((null != a) && !a.IsDBNull && (DataType.LongInt == a.Type))
			{
				long fid = a.ValueLong;
				if (fid > 0)
				{
					FeatureClass fc = tbConnection.FeatureClasses[tableName];
					if (null != fc)
					{
						if (fc.Name.Equals(PlotConstants.FC_PLOT))
						{
							parentPlotBaseId = fid;
						}
						return fc.GetFeature(fid);
					}
				}
			}
			return null;
		}

		#endregion

		#region Plot Features

		#region Plot Map

		//Plot Map
		#region ValidateMapPlaceHolder_BIU

		[BeforeInsertUpdateFeatureRuleDef(35, "PLT_ValidateMapPlaceHolder_BIU",
			"FeatureRuleDescrValidateMapPlaceholder", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		public void ValidateMapPlaceHolder_BIU(FeatureCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			// Validates inserts and updates of plot map placeholders and rebuilds their polygon.
			// For attribute-only edits of the main map, it saves the new values in a
			// ModificationInfo and restores the stored ones, so MoveModelInsertionPoint_AIU can
			// apply them later.
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;

				// The per-event value is cleared before any early exit. A ModificationInfo is then
				// stored only on the modification branch further down, and the after-rule skips
				// every other event.
				SetValue(eventArgs[e], null);

				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				// Unlike the after-rule, this rule cancels events of any other feature class.
				if (!fc.Name.Equals(PlotConstants.FC_PLOT_MAP))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				TBConnection tbConnection = fc.Connection;
				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				if (null == plotConnection)
				{ //We are in compute mode
					// Without a plot connection, the parent plot FID is read directly, and the
					// change is kept only while that plot is in edit mode.
					long parentPlotId = feature.GetPlotAttribute(PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT, true).ValueLong;
					eventArgs[e].Cancel = !PlotBase.IsEditing(parentPlotId, base.Connection);
					continue;
				}

				PlotMap plotMap = new PlotMap(plotConnection, feature);
				IPlotBase parentPlot = null;
				try
				{
					parentPlot = plotMap.Parent;
				}
				catch (LibraryItemDoesNotExistException)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				if (null == parentPlot)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				if (PlotBase.IsEditing(parentPlot))
				{ //is the plot edited in the gui?
					continue; //Then we exit and allow all modifications!
				}

				// A missing or modified draw order cancels the change, since the value must not
				// change after insert.
				Attribute drawIndexAttribute = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_DRAWORDER);
				if ((null == drawIndexAttribute) || drawIndexAttribute.Modified)
				{ //draw index must be set exactly once; it is the key for identifying the plot map instance in the PLT_PLOT_MAP table
					eventArgs[e].Cancel = true;
					continue;
				}

				Attribute attrPlotParentTemplate = parentPlot.Feature.Attributes[PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE];
				if (null == attrPlotParentTemplate)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT,
						PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE);
				}

				// Maps of a plot with a parent template are checked for conformity with the
				// template; maps of free plots get the attribute validator. Any validation error
				// cancels.
				if (!attrPlotParentTemplate.IsDBNull)
				{
					PlotMapTemplateConformityValidator validator = new PlotMapTemplateConformityValidator(plotMap);
					validator.ValidateEntity();
					if (validator.ValidationErrors.Count > 0)
					{
						eventArgs[e].Cancel = true;
						continue;
					}
				}
				else
				{
					PlotMapAttributeValidator validator = new PlotMapAttributeValidator(plotMap);
					validator.ValidateEntity();
					if (validator.ValidationErrors.Count > 0)
					{
						eventArgs[e].Cancel = true;
						continue;
					}
				}

				// Draw index 0 is the main map. Changes to the positioning attributes count as
				// geometry edits. Only the main map also checks scale, orientation, insertion
				// point and grid-cross attributes.
				bool forMainMap = plotMap.DrawIndex == 0;
				Attribute geomAttr = feature.Attributes[PlotConstants.FDA_COMMON_GEOM];
				bool isGeomModified = geomAttr.Modified;
				isGeomModified |= PositioningModified(feature);
				bool isAttributesModified = false;
				Point tempNewWorldPoint = null;
				Scale tempNewScale = new Scale();
				double tempNewOrientation = double.NaN;
				if (forMainMap)
				{
					isAttributesModified |= MainMapAttributesModified(parentPlot, plotMap, out tempNewWorldPoint, out tempNewScale,
						out tempNewOrientation);
				}
				if (isAttributesModified || isGeomModified)
				{
					ModificationInfo modificationInfo = new ModificationInfo(isGeomModified);
					// Attribute-only edit: each new orientation, insertion point and scale is
					// copied into modificationInfo, then the saved row's value is written back
					// onto the map. After the update, the new values exist only in
					// modificationInfo, for DoRecapture to apply.
					if (!isGeomModified)
					{ //Something is happening on the attribute level

						Attribute atttest;

						Feature savedFeature = fc.GetFeature(feature.FID);

						atttest = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION);
						modificationInfo.NewOrientation = (null == atttest) ? double.NaN : atttest.ValueDouble;
						plotMap.WriteAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION, savedFeature.Attributes[PlotConstants.FDA_PLT_MAP_ORIENTATION].Value);

						Attribute attrInsertionPointX = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_X);
						Attribute attrInsertionPointY = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_Y);

						bool invalidInsertionPoint =
							(null == attrInsertionPointX) || (null == attrInsertionPointY);
						modificationInfo.NewInsertionPoint = invalidInsertionPoint
							? null
							: new Point(attrInsertionPointX.ValueDouble, attrInsertionPointY.ValueDouble);
						plotMap.WriteAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_X, savedFeature.Attributes[PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_X].Value);
						plotMap.WriteAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_Y, savedFeature.Attributes[PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_Y].Value);


						Attribute atNumerator = plotMap.ReadAttribute(PlotConstants.FDA_CROSS_SCALE_NUMERATOR);
						Attribute atDenominator = plotMap.ReadAttribute(PlotConstants.FDA_CROSS_SCALE_DENOMINATOR);

						Attribute atPreDefScaleFid = plotMap.ReadAttribute(PlotConstants.FDA_CROSS_FID_PREDEFINED_SCALE);
						// Scale choice: a predefined scale FID that resolves wins, and its
						// numerator and denominator are ignored. Otherwise both attributes form
						// the scale. If either is missing, a default Scale() is stored.
						IPlotScaleDef predefPlotScale = (null == atPreDefScaleFid) ? null : plotConnection.GetPredefinedScale(atPreDefScaleFid.ValueLong);
						if (predefPlotScale != null)
						{
							modificationInfo.NewScale = predefPlotScale.Scale;
							modificationInfo.NewPlotScaleDef = predefPlotScale;
						}
						else if ((null != atNumerator) && (null != atDenominator))
						{
							modificationInfo.NewScale = new Scale(atNumerator.ValueDouble, atDenominator.ValueDouble);
							modificationInfo.NewPlotScaleDef = null;
						}
						else
						{
							modificationInfo.NewScale = new Scale();
							modificationInfo.NewPlotScaleDef = null;
						}
						plotMap.WriteAttribute(PlotConstants.FDA_CROSS_SCALE_NUMERATOR, savedFeature.Attributes[PlotConstants.FDA_CROSS_SCALE_NUMERATOR].Value);
						plotMap.WriteAttribute(PlotConstants.FDA_CROSS_SCALE_DENOMINATOR, savedFeature.Attributes[PlotConstants.FDA_CROSS_SCALE_DENOMINATOR].Value);
						plotMap.WriteAttribute(PlotConstants.FDA_CROSS_FID_PREDEFINED_SCALE, savedFeature.Attributes[PlotConstants.FDA_CROSS_FID_PREDEFINED_SCALE].Value);
					}
					SetValue(eventArgs[e], modificationInfo);

					Polygon polygon = feature.Geometry as Polygon;
					MeasuringUnit unit = tbConnection.GetUnit(MeasuringUnitType.GeographicDistance);
					long drawIndex = plotMap.DrawIndex;

					double modelOrientation = double.NaN;
					// The main map uses its own orientation; other maps follow the parent plot's
					// rotation.
					if (forMainMap)
					{
						modelOrientation = plotMap.Orientation;
					}
					else
					{
						modelOrientation = parentPlot.Rotation;
					}
					// An invalid angle clears the stored orientation attribute and continues with
					// 0.
					if (double.IsNaN(modelOrientation) || double.IsInfinity(modelOrientation))
					{
						feature.GetPlotAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION).Value = null;
						modelOrientation = 0;
					}
					modelOrientation = Conversion.NormalizeAzimuth(modelOrientation, unit);
					Point unrotateCenter = polygon[0];
					double orientationNormalInm = 0;
					// The normalized angle is converted with FromUnitToUnit into
					// MeasuringUnit.Millimeter before GeomUtils.Rotate. The same converted value,
					// negated here and positive below, turns the polygon into and out of the
					// unrotated frame around its first vertex.
					if (0 != modelOrientation)
					{
						orientationNormalInm = Conversion.FromUnitToUnit(modelOrientation, unit, MeasuringUnit.Millimeter);
						polygon = GeomUtils.Rotate(unrotateCenter, polygon, -orientationNormalInm);
					}

					//Take the dimensions of the unrotated feature
					BoundingCube polygonBounds = polygon.Bounds;
					// The size is kept and the position is recomputed. Example: a rotated 30 by 20
					// placeholder unrotates to bounds 30 wide and 20 high, and a new 30 by 20
					// rectangle is built at the capture point or at the old first vertex.
					double width = polygonBounds.Width;
					double height = polygonBounds.Height;

					Polygon newPolygon = null;

					DefFixedPaperPositioning positioningInfo = new DefFixedPaperPositioning(feature);
					if (positioningInfo.IsValid)
					{ //fixed positioning on the paper
						Point capture = plotMap.WorldCapture;
						// A main map without a capture point loses its rotation here, and a
						// default capture is taken from the parent plot.
						if (null == capture)
						{ //if we have no capture point, we set some meaninfull values
							if (forMainMap)
							{
								orientationNormalInm = 0;
							}
							capture = plotMap.GetNullWorldCapture(parentPlot, unit);
						}
						newPolygon = GeomUtils.BuildPolygon(capture, width, height);
						unrotateCenter = capture;
					}
					else { //free positioning on the paper
						newPolygon = GeomUtils.BuildPolygon(unrotateCenter, width, height);
					}

					// rotate the polygon back

					if (0 != orientationNormalInm)
					{
						polygon = GeomUtils.Rotate(unrotateCenter, newPolygon, orientationNormalInm);
					}
					else
					{
						polygon = newPolygon;
					}

					feature.Geometry = polygon;
				}
			}
		}
		#endregion

		#region MoveModelInsertionPoint_AIU

		/// <summary>
		/// After insert or update of a plot map, applies what ValidateMapPlaceHolder_BIU recorded.
		/// The main map's orientation and scale are copied to the parent plot. The placeholder is
		/// then moved, or the map is recaptured.
		/// </summary>
		[AfterInsertUpdateFeatureRuleDef(155, "PLT_MoveModelInsertionPoint_AIU", "FeatureRuleDescrMoveModelInsertionPoint", RuleTriggerEvent.AfterInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		public void MoveModelInsertionPoint_AIU(FeatureEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;

				if (null == fc)
				{
					continue;
				}

				if (!fc.Name.Equals(PlotConstants.FC_PLOT_MAP))
				{
					continue;
				}

				TBConnection tbConnection = fc.Connection;
				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				// Compute mode stores no ModificationInfo and has no plot connection, so the event
				// is skipped.
				if (null == plotConnection)
				{
					continue; //do not handle compute mode
				}

				PlotMap plotMap = new PlotMap(plotConnection, feature);
				PlotBase parentPlot = (PlotBase)plotMap.Parent;
				if (PlotBase.IsEditing(parentPlot.Feature.FID, base.Connection))
				{
					continue; //do not operate, when plot is in edit mode
				}

				bool forMainMap = plotMap.DrawIndex == 0;

				// A missing ModificationInfo means the before-rule found no relevant change or
				// exited early, so nothing is done.
				ModificationInfo modificationInfo = GetValue(eventArgs[e]) as ModificationInfo;
				if (null != modificationInfo)
				{
					try
					{
						if (forMainMap)
						{
							double modelOrientation = plotMap.Orientation;
							// A NaN map orientation is written to the plot as 0.0; an invalid
							// scale is not copied at all.
							if (double.IsNaN(modelOrientation))
							{
								parentPlot.WriteAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION, 0.0);
							}
							else
							{
								parentPlot.WriteAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION, modelOrientation);
							}

							Scale mapScale = plotMap.PlotMapScale;
							if (mapScale.IsScaleValid)
							{
								parentPlot.WriteAttribute(PlotConstants.FDA_CROSS_SCALE_NUMERATOR, mapScale.Numerator);
								parentPlot.WriteAttribute(PlotConstants.FDA_CROSS_SCALE_DENOMINATOR, mapScale.Denominator);
							}

							Feature parentFeature = parentPlot.Feature;
							// The plot update runs under LockPlot, and a failed update throws
							// UpdateFailedException.
							using (PlotBase.LockPlot(parentPlot))
							{
								if (!parentFeature.FeatureClass.UpdateFeature(ref parentFeature))
								{
									throw new UpdateFailedException();
								}
							}
							parentPlot.Refresh();
						}
					}
					finally
					{
						// In finally, so the move or recapture still runs if copying to the plot
						// throws; the exception then still propagates. Other maps and geometry
						// edits move the placeholder. An attribute-only edit of the main map
						// recaptures with the saved values.
						if (!forMainMap || modificationInfo.IsGeometryEdit)
						{
							DoPlaceHolderMove(parentPlot, plotMap, forMainMap, feature);
						}
						else
						{
							DoRecapture(parentPlot, plotMap, feature, modificationInfo);
						}
					}
				}
			}
		}

		#endregion

		#region PreventDeleteMainMapPlaceholder_BD

		/// <summary>
		/// Blocks deleting a main map (draw index 0) while its plot still owns at least one other
		/// map. Example: main map plus one inset gives a count of 2, so the delete is cancelled; a
		/// main map alone gives 1 and is allowed.
		/// </summary>
		[BeforeDeleteFeatureRuleDef(14, "PLT_PreventDeleteMainMapPlaceholder_BD",
			"FeatureRuleDescrMoveModelPreventDeleteMainMapPlaceholder", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		public void PreventDeleteMainMapPlaceholder_BD(FidCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				// Events already cancelled by an earlier rule are skipped, which saves loading the
				// feature.
				if (eventArgs[e].Cancel)
				{
					continue; //another rule has cancelled the deletion - we do not have to check it
				}

				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc)
				{
					continue;
				}

				if (!fc.Name.Equals(PlotConstants.FC_PLOT_MAP))
				{
					continue;
				}

				Feature feature = fc.GetFeature(fid);
				if (null == feature)
				{
					continue;
				}

				Attribute atFidParentPlot = feature.Attributes[PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT];
				if (null == atFidParentPlot)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT_MAP,
						PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT);
				}
				long plotFid = atFidParentPlot.ValueLong;

				FeatureClass plotFC = base.Connection.GetPlotFeatureClass(PlotConstants.FC_PLOT);

				Feature parentPlotFeature = plotFC.GetFeature(plotFid);

				// If the parent plot row no longer exists, the main map may be deleted.
				if (null != parentPlotFeature)
				{ //the rule applies only when the parent plot is existing; it seems to be otherwise, when the Plot Object Type is deleted
					Attribute atDrawIndex = feature.Attributes[PlotConstants.FDA_PLT_MAP_DRAWORDER];
					// A draw order that is missing, DBNull or not LongInt is treated as a broken
					// data model and throws.
					if ((null == atDrawIndex) || atDrawIndex.IsDBNull || (atDrawIndex.Type != DataType.LongInt))
					{
						throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT_MAP,
							PlotConstants.FDA_PLT_MAP_DRAWORDER);
					}
					long drawIndex = atDrawIndex.ValueLong;
					if (0 == drawIndex)
					{
						ICollection<DataParameter> pars = new List<DataParameter>
						{
							new DataParameter("parentPlotId",
								DbDataType.LongInt,
								plotFid,
								System.Data.ParameterDirection.Input)
						};
						// The parent FID is passed as a bound parameter into the count over this
						// plot map class.
						long nrPlotMaps = fc.GetFeatureCount(string.Format("{0} = :parentPlotId", PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT), pars);
						if (nrPlotMaps >= 2)
						{
							eventArgs[e].Cancel = true;
						}
					}
				}
			}
		}
		#endregion

		#region UpdatePlotCover_BD
		/// <summary>
		/// Before a plot map is deleted, this rule stores a per-event value for UpdatePlotCover_AD.
		/// It holds the parent plot FID when that plot should be reset, the missing plot's FID when
		/// the plot row is gone, or long.MinValue for non-main maps. When FID_PARENT_PLOT is
		/// DBNull, nothing is stored.
		/// </summary>
		[BeforeDeleteFeatureRuleDef(75, "PLT_UpdatePlotCover_BD", "FeatureRuleDescrMoveModelUpdatePlotCover", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		public void UpdatePlotCover_BD(FidCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				// Unlike the other plot-map rules, deletes of other classes are cancelled rather
				// than skipped, as is any delete without an active plot connection.
				if (!fc.Name.Equals(PlotConstants.FC_PLOT_MAP))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				Feature feature = fc.GetFeature(fid);
				if (null == feature)
				{
					eventArgs[e].Cancel = true;
					continue;
				}
				IPlotConnection plotConnection = null;
				if (!VerifyActivePlotConnection(fc.Connection, out plotConnection))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				FeatureClass plotFC = GetRequiredFeatureClass(fc.Connection, PlotConstants.FC_PLOT);

				Attribute atFidParentPlot = feature.Attributes[PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT];
				if (null == atFidParentPlot)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT_MAP,
						PlotConstants.FDA_PLT_MAP_FID_PARENT_PLOT);
				}
				long plotFid = atFidParentPlot.IsDBNull ? long.MinValue : atFidParentPlot.ValueLong;
				if (long.MinValue != plotFid)
				{
					Feature parentPlotFeature = plotFC.GetFeature(plotFid);
					if (null == parentPlotFeature)
					{
						SetValue(eventArgs[e], plotFid);
						continue;
					}

					Attribute atDrawIndex = feature.Attributes[PlotConstants.FDA_PLT_MAP_DRAWORDER];
					if ((null == atDrawIndex) || atDrawIndex.IsDBNull || (atDrawIndex.Type != DataType.LongInt))
					{
						throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT_MAP,
							PlotConstants.FDA_PLT_MAP_DRAWORDER);
					}
					long drawIndex = atDrawIndex.ValueLong;
					if (0 != drawIndex)
					{
						SetValue(eventArgs[e], long.MinValue);
						continue;
					}

					try
					{
						PlotBase parentPlot = PlotBase.Create(parentPlotFeature, plotConnection);
						IPlotMap mainMap = parentPlot.MainMap;
						double orientation = (null == mainMap) ? double.NaN : mainMap.Orientation;
						// A finite, non-zero main map orientation is set to 0.0 before the main
						// map disappears.
						if (!double.IsInfinity(orientation) && !double.IsNaN(orientation) && !orientation.Equals(0.0))
						{
							mainMap.Orientation = 0.0;
						}
						SetValue(eventArgs[e], parentPlotFeature.FID);
					}
					catch (System.Exception)
					{
						eventArgs[e].Cancel = true;
						SetValue(eventArgs[e], long.MinValue);
						throw;
					}
				}
			}
		}
		#endregion
		#region UpdatePlotCover_AD
		/// <summary>
		/// After a plot map delete, resets the orientation of the parent plot recorded by
		/// UpdatePlotCover_BD.
		/// </summary>
		[AfterDeleteFeatureRuleDef(155, "PLT_UpdatePlotCover_AD", "FeatureRuleDescrMoveModelUpdatePlotCover", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Polygon)]
		public void UpdatePlotCover_AD(FidEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc) continue;
				if (!fc.Name.Equals(PlotConstants.FC_PLOT_MAP)) continue;
				TBConnection tbConnection = fc.Connection;
				IPlotConnection plotConnection =  PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				if(null == plotConnection) continue; //we discard operations if plot connection is not active
				// A null value (no FID stored) or long.MinValue (nothing to reset) ends handling
				// for this event.
				long? parentFid = GetValue(eventArgs[e]) as long?;
				if(parentFid == null) continue;
				long plotFid = parentFid.Value;
				if(long.MinValue == plotFid) continue;

				
				FeatureClass fc2 = base.Connection.GetPlotFeatureClass(PlotConstants.FC_PLOT);
				Feature parentPlotFeature = fc2.GetFeature(plotFid);
				bool isPlot = null == parentPlotFeature;
				// The recorded plot may have been deleted in the meantime, and then nothing is
				// reset.
				if(isPlot) continue; // the parent plot does not exist anymore
				PlotBase parentPlot = PlotBase.Create(parentPlotFeature, plotConnection);
				parentPlot.ResetOrientation();
			}
		}
		#endregion
		/// <summary>
		/// Reports whether any of the four paper-positioning attributes is modified, reading them
		/// only until the first modified one.
		/// </summary>
		private bool PositioningModified(Feature feature)
		{

			Attribute atHorizontalOffset = feature.GetPlotAttribute(PlotConstants.FDA_PLOT_HORIZONTAL_OFFSET);
			bool isAttributesModified = atHorizontalOffset.Modified;
			if (!isAttributesModified)
			{
				Attribute atVerticalOffset = feature.GetPlotAttribute(PlotConstants.FDA_PLOT_VERTICAL_OFFSET);
				isAttributesModified |= atVerticalOffset.Modified;
			}

			if (!isAttributesModified)
			{
				Attribute atIdHorizontalPosition =
					feature.GetPlotAttribute(PlotConstants.FDA_PLOT_ID_HORIZONTAL_POSITION);
				isAttributesModified |= atIdHorizontalPosition.Modified;
			}
			if (!isAttributesModified)
			{
				Attribute atIdVerticalPosition = feature.GetPlotAttribute(PlotConstants.FDA_PLOT_ID_VERTICAL_POSITION);
				isAttributesModified |= atIdVerticalPosition.Modified;
			}

			return isAttributesModified;
		}



		/// <summary>
		/// Returns true when a main-map attribute that affects the capture is missing or modified;
		/// a missing attribute counts as modified. It also outputs the proposed scale, orientation
		/// and world insertion point. Non-finite values are dropped: the scale falls back to the
		/// parent plot's scale, the orientation to 0, and the point to null. Example: numerator 1,
		/// denominator 500, modified orientation 30 gives true, scale 1:500 and orientation 30.
		/// </summary>
		private bool MainMapAttributesModified(IPlotBase parentPlot, PlotMap plotMap, out Point tempNewWorldPoint, out Scale tempNewScale, out double tempNewOrientation)
		{
			bool isNull;
			double tmpDouble;
			double newScaleN = double.NaN;
			double newScaleD = double.NaN;
			double newInsertX = double.NaN;
			double newInsertY = double.NaN;
			Attribute atNumerator = plotMap.ReadAttribute(PlotConstants.FDA_CROSS_SCALE_NUMERATOR);
			isNull = (null == atNumerator);
			bool isAttributesModified = isNull || atNumerator.Modified;
			if (!isNull)
			{
				double value = atNumerator.ValueDouble;
				tmpDouble = value;
				if (!double.IsNaN(value) && !double.IsInfinity(tmpDouble))
				{
					newScaleN = tmpDouble;
				}
			}

			atNumerator = plotMap.ReadAttribute(PlotConstants.FDA_CROSS_SCALE_DENOMINATOR);
			isNull = (null == atNumerator);
			isAttributesModified |= isNull || atNumerator.Modified;
			if (!isNull)
			{
				double value = atNumerator.ValueDouble;
				tmpDouble = value;
				if (!double.IsNaN(value) && !double.IsInfinity(tmpDouble))
				{
					newScaleD = tmpDouble;
				}
			}

			// Both parts must be finite to form a new scale; otherwise the parent plot's current
			// scale is used.
			if (double.IsNaN(newScaleN) || double.IsNaN(newScaleD))
			{
				tempNewScale = parentPlot.PlotScale;
			}
			else { tempNewScale = new Scale(newScaleN, newScaleD); }


			Attribute atOrientation = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_ORIENTATION);
			isNull = (null == atOrientation);
			isAttributesModified |= isNull || atOrientation.Modified;
			if (!isNull)
			{
				double value = atOrientation.ValueDouble;
				tmpDouble = value;
				if (!double.IsNaN(value) && !double.IsInfinity(tmpDouble))
				{
					tempNewOrientation = tmpDouble;
				}
				else { tempNewOrientation = 0; }
			}
			else { tempNewOrientation = 0; }

			Attribute atInsertPointX = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_X);
			isNull = (null == atInsertPointX);
			isAttributesModified |= isNull || atInsertPointX.Modified;
			if (!isNull)
			{
				double value = atInsertPointX.ValueDouble;
				tmpDouble = value;
				if (!double.IsNaN(value) && !double.IsInfinity(tmpDouble))
				{
					newInsertX = tmpDouble;
				}
			}
			Attribute atInsertPointY = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_MODEL_INSERTION_POINT_Y);
			isNull = (null == atInsertPointY);
			isAttributesModified |= isNull || atInsertPointY.Modified;
			if (!isNull)
			{
				double value = atInsertPointY.ValueDouble;
				tmpDouble = value;
				if (!double.IsNaN(value) && !double.IsInfinity(tmpDouble))
				{
					newInsertY = tmpDouble;
				}
			}
			if (!double.IsNaN(newInsertX) && !double.IsNaN(newInsertY))
			{
				tempNewWorldPoint = new Point(newInsertX, newInsertY);
			}
			else { tempNewWorldPoint = null; }

			// Every out parameter is assigned before this point, so the early returns on the
			// grid-cross attributes below are valid.
			Attribute atIdGridcrossType = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_ID_GRIDCROSS_TYPE);
			isNull = (null == atIdGridcrossType);
			isAttributesModified |= isNull || atIdGridcrossType.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			Attribute atGridBandwidth = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_GRIDCROSS_BANDWIDTH);
			isNull = (null == atGridBandwidth);
			isAttributesModified |= isNull || atGridBandwidth.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			Attribute atIdGridcrossLabel = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_ID_GRIDCROSS_LABELTYPE);
			isNull = (null == atIdGridcrossLabel);
			isAttributesModified |= isNull || atIdGridcrossLabel.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			Attribute atGridcrossEasting = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_GRIDCROSS_EASTING_INTERVAL);
			isNull = (null == atGridcrossEasting);
			isAttributesModified |= isNull || atGridcrossEasting.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			Attribute atGridcrossNorthing = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_GRIDCROSS_NORTHING_INTERVAL);
			isNull = (null == atGridcrossNorthing);
			isAttributesModified |= isNull || atGridcrossNorthing.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			Attribute atShowExternalLines = plotMap.ReadAttribute(PlotConstants.FDA_PLT_MAP_GRIDCROSS_SHOWEXTLINES);
			isNull = (null == atShowExternalLines);
			isAttributesModified |= isNull || atShowExternalLines.Modified;
			if (isAttributesModified)
			{
				return true;
			}

			return isAttributesModified;

		}

		//the moving of the map is only allowed by updating one of the thies attributes ID_HORIZONTAL_POSITION, ID_VERTICAL_POSITION, HORIZONTAL_OFFSET or VERTICAL_OFFSET on the PLACEHOLDER.

		private void DoPlaceHolderMove(PlotBase plot, PlotMap plotMap, bool isMainMap, Feature feature)
		{
			// Repositions a map placeholder on the plot paper after a geometry or positioning
			// edit, writes it under LockPlot and rebuilds the plot cover. The main map is only
			// moved to the first vertex of its plot capture.
			TBConnection tbConnection = plot.Connection.Connection;
			DefFixedPaperPositioning positioningInfo = new DefFixedPaperPositioning(feature);
			Point newMapInsPoint = plotMap.WorldCapture;
			Polygon plotCover = plotMap.PlotCapture;
			MeasuringUnit unitInch = tbConnection.GetUnit(MeasuringUnitType.PaperDistance);
			if (isMainMap)
			{
				Point insertionPoint = plotCover[0];
				plotMap.Move(insertionPoint);
				return;
			}

			double plotRotation = plot.Rotation;
			long drawIndex = plotMap.DrawIndex;
			double orientationNormalInmm = 0;
			Polygon unrotatedPlotMapPolygon;
			// Only when positioning is valid and the plot is rotated is the map's capture
			// unrotated around its own first vertex, so the positioning offsets apply along the
			// paper axes.
			if (positioningInfo.IsValid && drawIndex != 0 && 0 != plotRotation)
			{ // only the normal maps should be rotated by their rotation angle,
				// the rotation angle of the plot must be reverted and applied on our feature (which is based on the unrotated plot orientation)	
				MeasuringUnit unitDeg = tbConnection.GetUnit(MeasuringUnitType.GeographicDistance);
				orientationNormalInmm = Conversion.FromUnitToUnit(plotRotation, unitDeg, MeasuringUnit.Millimeter);
				unrotatedPlotMapPolygon = GeomUtils.Rotate((Point)plotCover[0], plotCover, -orientationNormalInmm);
			}
			else
			{
				unrotatedPlotMapPolygon = plotCover;
			}

			Polygon unrotatedPlotPolygon = plot.UnrotatedPaperCover;


			// The insert point is computed from the positioning attributes, the plot scale and the
			// unrotated paper cover, in the paper distance unit.
			Point insertPoint = GeomUtils.GetPositioningInsertPoint(positioningInfo,
				unrotatedPlotMapPolygon, plot.PlotScale, unrotatedPlotPolygon, unitInch);

			BoundingCube plotCoverBounds = unrotatedPlotMapPolygon.Bounds;
			Polygon unrotatedNewPlotPoly = GeomUtils.BuildPolygon(insertPoint,
				plotCoverBounds.Width, plotCoverBounds.Height);

			// The new rectangle is rotated back around the first vertex of the unrotated paper
			// cover, not around the capture vertex used for unrotating. A zero, NaN or infinite
			// angle leaves it unrotated.
			unrotatedNewPlotPoly = (double.IsInfinity(orientationNormalInmm) || double.IsNaN(orientationNormalInmm) || orientationNormalInmm == 0) ?
				unrotatedNewPlotPoly : GeomUtils.Rotate((Point)unrotatedPlotPolygon[0], unrotatedNewPlotPoly, orientationNormalInmm);

			using (PlotBase.LockPlot(plot))
			{
				feature.Geometry = unrotatedNewPlotPoly;

				if (!feature.FeatureClass.UpdateFeature(ref feature))
				{
					throw new UpdateFailedException();
				}
			}
			// The plot cover is rebuilt after the placeholder update has been written.
			bool resetSuccess = plot.ResetPlotCover();
		}

		/// <summary>
		/// This method is called from the OnAfterInsertUpdate method.
		/// </summary>
		/// <param name="parentPlot">Instance of class <see cref="PlotBase"/>.</param>
		/// <param name="plotMap">Instance of class <see cref="PlotMap"/>.</param>
		/// <param name="feature">Instance of class <see cref="Feature"/>.</param>
		/// <param name="modificationInfo">Instance of class <see cref="ModificationInfo"/>.</param>
		private void DoRecapture(PlotBase parentPlot, PlotMap plotMap, Feature feature, ModificationInfo modificationInfo)
		{
			// Applies the values ValidateMapPlaceHolder_BIU captured before restoring the
			// attributes. A NaN orientation, a null insertion point or a default Scale are passed
			// on as they were read.
			plotMap.ResetCapture(modificationInfo.NewInsertionPoint, modificationInfo.NewOrientation,
				modificationInfo.NewPlotScaleDef, modificationInfo.NewScale);
		}

		#endregion

		#region Plot Group

		#region PreventDeleteOfRootGroup_BD

		/// <summary>
		/// Cancels deleting the plot library's root group. Deletes are also cancelled when the
		/// feature class is missing, no plot connection is active, or the class is not the plot
		/// group class.
		/// </summary>
		[BeforeDeleteFeatureRuleDef(15, "PLT_PreventDeleteOfRootGroup_BD",
			"FeatureRuleDescrPreventDeleteOfRootGroup", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Collection)]
		public void PreventDeleteOfRootGroup_BD(FidCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				TBConnection tbConnection = fc.Connection;

				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				if (null == plotConnection)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				// Called only to throw if the plot group class is missing from the data model.
				GetRequiredFeatureClass(tbConnection, PlotConstants.FC_PLOT_GROUP);

				if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_PreventDeleteOfRootGroup_BD", fc, PlotConstants.FC_PLOT_GROUP))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				IPlotLibrary library = plotConnection.Library;
				IPlotGroup root = library.Root;
				if (root.Feature.FID == fid)
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion

		#region PreventUpdateOfRootGroup_BU
		/// <summary>
		/// Cancels updates of the plot library's root group, with the same preconditions as the
		/// delete rule.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(15, "PLT_PreventUpdateOfRootGroup_BU",
			"FeatureRuleDescrPreventUpdateOfRootGroup", RuleTriggerEvent.BeforeUpdate, "1.00.00")]
		public void PreventUpdateOfRootGroup_BU(FeatureCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;

				FeatureClass fc = feature.FeatureClass;
				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					return;
				}

				TBConnection tbConnection = fc.Connection;

				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				if (null == plotConnection)
				{
					eventArgs[e].Cancel = true;
					return;
				}

				GetRequiredFeatureClass(tbConnection, PlotConstants.FC_PLOT_GROUP);

				if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_PreventUpdateOfRootGroup_BU", fc, PlotConstants.FC_PLOT_GROUP))
				{
					eventArgs[e].Cancel = true;
					return;
				}

				IPlotLibrary library = plotConnection.Library;
				IPlotGroup root = library.Root;
				if (root.Feature.FID == feature.FID)
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion

		#region ValidatePlotGroup_BIU

		/// <summary>
		/// Validates plot groups on insert and update. The name must be non-empty and the parent
		/// group must resolve. The fixed root group name may appear only once. Attribute validation
		/// runs last, and any error cancels.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(35, "PLT_ValidatePlotGroup_BIU",
			"FeatureRuleDescrValidatePlotGroup", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Collection)]
		public void ValidatePlotGroup_BIU(FeatureCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			// foundRootGroup spans the whole batch, so a second root group in the same call is
			// cancelled even if the database has none yet.
			bool foundRootGroup = false;
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				TBConnection tbConnection = fc.Connection;

				if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_ValidatePlotGroup_BIU", fc, PlotConstants.FC_PLOT_GROUP))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				Attribute att = feature.Attributes["GROUP_NAME"];
				if (null == att)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute,
						PlotConstants.FC_PLOT_GROUP, PlotConstants.FDA_GROUP_NAME);
				}

				string groupName = att.ValueString;
				if (string.IsNullOrEmpty(groupName))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				Attribute isTemplateGroupAtt = feature.Attributes[PlotConstants.FDA_GROUP_IS_TEMPLATE_GROUP];
				if (null == isTemplateGroupAtt)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute,
						PlotConstants.FC_PLOT_GROUP, PlotConstants.FDA_GROUP_IS_TEMPLATE_GROUP);
				}

				// A group with this literal name is accepted only when GetRootGroupFeatures finds
				// none and no earlier event in the batch used it. Example: two such groups
				// inserted into an empty library: the first passes and the second is cancelled.
				if (groupName.Equals("8CBD951E-A6CE-4CE7-86DB-C89D4005EB28", StringComparison.InvariantCulture))
				{ //we are in the editing/import case
					FeatureList featureList = PlotGroup.GetRootGroupFeatures(tbConnection);
					eventArgs[e].Cancel = foundRootGroup || ((null != featureList) && (0 < featureList.Count));
					foundRootGroup = true;
					continue;
				}
				IPlotConnection plotConnection = null;
				// Without an active plot connection, the group needs a positive parent FID and
				// exactly one existing root group. A temporary PlotConnection on this database
				// connection is then built for the checks below.
				if (!VerifyActivePlotConnection(tbConnection, out plotConnection))
				{
					Attribute parentIdAttribute = feature.Attributes[PlotConstants.FDA_GROUP_FID_PARENT_GROUP];
					if (null == parentIdAttribute)
					{
						throw new PlotDataModelMissingException(MissingDataModelPart.Attribute,
							PlotConstants.FC_PLOT_GROUP, PlotConstants.FDA_GROUP_FID_PARENT_GROUP);
					}

					long parentFID = parentIdAttribute.IsDBNull ? long.MinValue : parentIdAttribute.ValueLong;
					if (parentFID <= 0)
					{ //another group must provide the parent group
						eventArgs[e].Cancel = true;
						continue;
					}

					FeatureList featureList = PlotGroup.GetRootGroupFeatures(tbConnection);
					if ((null == featureList) || (0 == featureList.Count))
					{
						eventArgs[e].Cancel = true; //will crash the creation of the plot library
						continue;
					}

					if (1 < featureList.Count)
					{
						eventArgs[e].Cancel = true;
						continue;
					}

					plotConnection = new PlotConnection(tbConnection);
				}

				IPlotLibraryGroup plotGroup = PlotLibraryGroup.Create(feature, plotConnection);
				// A null parent or a PlotDataCorruptedException while resolving the parent cancels
				// the event.
				try
				{
					IPlotLibraryItem parent = plotGroup.Parent;
					if (null == parent)
					{
						eventArgs[e].Cancel = true;
						continue;
					}
				}
				catch (PlotDataCorruptedException)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				PlotGroupAttributeValidator validator = new PlotGroupAttributeValidator(plotGroup);
				validator.ValidateEntity();
				if (validator.ValidationErrors.Count > 0)
				{
					eventArgs[e].Cancel = true;
				}
			}
		}
		#endregion
		#endregion

		#region Plot

		#region CreateMainPlotCover_AIU

		/// <summary>
		/// After a plot is inserted or updated, rebuilds its plot cover. Plots in edit mode and
		/// compute mode (no plot connection) are skipped.
		/// </summary>
		[AfterInsertUpdateFeatureRuleDef(175, "PLT_CreateMainPlotCover_AIU", "FeatureRuleDescrCreateMainPlotCover",
			RuleTriggerEvent.AfterInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		public void CreateMainPlotCover_AIU(FeatureEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				if ((null == fc) || (null == feature))
				{
					continue;
				}

				if (!fc.Name.Equals(PlotConstants.FC_PLOT))
				{
					continue;
				}

				if (PlotBase.IsEditing(feature.FID, base.Connection))
				{ 
					continue; //do not operate, when plot is in edit mode
				}

				TBConnection tbConnection = fc.Connection;
				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				if (null == plotConnection)
				{ //do not proceed in compute mode, e.g. import or copy paste
					continue;
				}

				PlotBase plot = PlotBase.Create(feature, plotConnection);
				bool coverReset = plot.ResetPlotCover();
			}
		}

		#endregion

		#region ValidatePlot_BIU

		/// <summary>
		/// Validates plots on insert and update. The class must be the plot class, and scale edits
		/// made outside plot edit mode are rejected. Template instances are checked for conformity
		/// with their template and free plots with the attribute validator.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(35, "PLT_ValidatePlot_BIU", "FeatureRuleDescrValidatePlot",
			RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		public void ValidatePlot_BIU(FeatureCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				TBConnection tbConnection = fc.Connection;

				if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_ValidatePlot_BIU", fc, PlotConstants.FC_PLOT))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				IPlotConnection plotConnection = null;
				if (!VerifyActivePlotConnection(tbConnection, out plotConnection))
				{ //assume we are in import mode
					if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_ValidatePlot_BIU", fc, PlotConstants.FC_PLOT))
					{
						eventArgs[e].Cancel = true;
						continue;
					}
				}

				// In edit mode the plot API writes the values, so validation is skipped.
				if (PlotBase.IsEditing(feature.FID, base.Connection))
				{
					continue; //we are operating in the plot API - the scale values are not validated here, because unit conversions can cause rounding errors
				}

				Attribute numeratorAttribute = feature.GetPlotAttribute(PlotConstants.FDA_CROSS_SCALE_NUMERATOR);
				Attribute denominatorAttribute = feature.GetPlotAttribute(PlotConstants.FDA_CROSS_SCALE_DENOMINATOR);

				// Outside the plot API the scale is computed, so a direct change to the numerator
				// or denominator cancels.
				if ((numeratorAttribute.Modified) || (denominatorAttribute.Modified))
				{ //we cancel, because the scale value must be computed; we are operating in the gui!
					eventArgs[e].Cancel = true;
					continue;
				}

				Attribute atPlotParentTemplate = feature.Attributes[PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE];
				if (null == atPlotParentTemplate)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotConstants.FC_PLOT,
						PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE);
				}
				PlotBase instance = PlotBase.Create(feature, plotConnection);
				if (!atPlotParentTemplate.IsDBNull)
				{
					// The factory may return no validator, and then no conformity check happens.
					ITemplateConformityValidator validator = ValidatorFactory.CreateTemplateConformityValidator(instance);
					if (null != validator)
					{
						validator.ValidateEntity();
						if (0 != validator.ValidationErrors.Count)
						{
							eventArgs[e].Cancel = true;
						}
					}
				}
				else
				{
					PlotAttributeValidator validator = new PlotAttributeValidator(instance);

					if (null != validator)
					{
						validator.ValidateEntity();
						if (0 != validator.ValidationErrors.Count)
						{
							eventArgs[e].Cancel = true;
						}
					}
				}
			}
		}
		#endregion

		#region DetachPlotInstance_BD

		/// <summary>
		/// Before a plot is deleted, if it is a plot template, every plot that names it in
		/// FID_PARENT_TEMPLATE gets that column set to NULL. Those plots then count as ordinary
		/// plots, and PreventEditGeneric no longer blocks them. Without a plot connection the
		/// delete is cancelled.
		/// </summary>
		[BeforeDeleteFeatureRuleDef(75, "PLT_DetachPlotInstance_BD",
			"FeatureRuleDescrDetachPlotInstance", "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		public void DetachPlotInstance_BD(FidCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				long fid = eventArgs[e].FID;
				FeatureClass fc = eventArgs[e].FeatureClass;
				if (null == fc)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				TBConnection tbConnection = fc.Connection;

				if (!CheckForAllowedFeatureClasses(tbConnection, "PLT_DetachPlotInstance_BD", fc, PlotConstants.FC_PLOT))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				IPlotConnection plotConnection;
				if (!VerifyActivePlotConnection(tbConnection, out plotConnection))
				{ //we do not have the IPlotConnection in the import case,
					//because the constraint check is done with the source database connection
					eventArgs[e].Cancel = true;
					continue;
				}

				IPlotLibrary plotLibrary = plotConnection.Library;
				IPlotTemplate iPlotTemplate = plotLibrary.FindPlotTemplate(fid);

				// FindPlotTemplate decides whether the deleted FID is a template. Only then does
				// the UPDATE run, with the FID passed as a bound parameter.
				if (iPlotTemplate != null)
				{
					using Command command = new Command(
						string.Format("UPDATE {0} SET {1} = NULL WHERE {1} = :templateFID",
									  PlotConstants.FC_PLOT, PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE),
						tbConnection);
					command.Parameters.Add(new DataParameter("templateFID", DbDataType.LongInt, fid,
												   System.Data.ParameterDirection.Input));
					command.ExecuteNonQuery();
				}
			}
		}

		#endregion

		#region ValidatePlotText_BIU

		/// <summary>
		/// Validates plot decoration texts. The template check runs first and reacts only to the
		/// template-blocked attributes. The feature must be in the decoration text class and have a
		/// parent plot; otherwise the event is cancelled. Under a templated plot outside edit mode,
		/// changing locked label text is refused.
		/// </summary>
		[BeforeInsertUpdateFeatureRuleDef(35, "PLT_ValidatePlotText_BIU", "FeatureRuleDescrValidatePlotText",
			RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
		[RuleFeatureClassType(FeatureClassType.Point)]
		[RuleParameter(1, "PARENT_TABLE_1")]
		[RuleParameter(2, "CHILD_ATTRIBUTE_1")]
		[RuleParameter(3, "PARENT_TABLE_2")]
		[RuleParameter(4, "CHILD_ATTRIBUTE_2")]
		[RuleParameter(5, "PARENT_TABLE_3")]
		[RuleParameter(6, "CHILD_ATTRIBUTE_3")]
		[RuleParameter(7, "PARENT_TABLE_4")]
		[RuleParameter(8, "CHILD_ATTRIBUTE_4")]
		[RuleParameter(9, "PARENT_TABLE_5")]
		[RuleParameter(10, "CHILD_ATTRIBUTE_5")]
		public void ValidatePlotText_BIU(FeatureCancelEventArgs[] eventArgs,
			params string[] parameters)
		{
			for (int e = 0, el = eventArgs.Length; e < el; e++)
			{
				Feature feature = eventArgs[e].Feature;
				FeatureClass fc = feature.FeatureClass;
				if (!PreventEditGeneric(fc, feature, plotTextTemplateBlockedAttributes, parameters))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				TBConnection tbConnection = fc.Connection;

				if (!CheckAssignedFeatureClasses(true, tbConnection, "PLT_ValidatePlotText_BIU", fc, PlotConstants.FC_PLOT_DECORATION_TEXT))
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				Feature parentPlotFeature = FindParentPlotFeature(feature, tbConnection);
				if (null == parentPlotFeature)
				{
					eventArgs[e].Cancel = true;
					continue;
				}

				if (PlotBase.IsEditing(parentPlotFeature.FID, base.Connection))
				{
					continue; //then we have nothing to do: all modifications are allowed
				}

				IPlotConnection plotConnection = PlotConnectionFactory.Instance.GetActiveConnection(tbConnection);
				Plot parentPlot = PlotBase.Create(parentPlotFeature, plotConnection) as Plot;
				// A parent that is not a Plot, or a Plot without a template, leaves the text
				// unrestricted.
				if ((null == parentPlot) || (null == parentPlot.PlotTemplate))
				{
					continue; //PlotText does not handle modifications of PlotBase
				}

				// Text counts as locked when TEXT_LOCKED_BY_TEMPLATE is DBNull or true. Cancel is
				// assigned directly: locked and LABEL_TEXT modified gives true, and any other
				// combination gives false. Example: lock DBNull and new label text cancels; lock
				// false allows the edit.
				Attribute atTextLocked = feature.GetPlotAttribute("TEXT_LOCKED_BY_TEMPLATE");
				bool textLocked = atTextLocked.IsDBNull || atTextLocked.ValueBool;
				Attribute atLabelText = feature.GetPlotAttribute("LABEL_TEXT");
				//Cancel modifying the text
				eventArgs[e].Cancel = textLocked && atLabelText.Modified;
			}
		}

		#endregion

		#endregion
		#endregion
	}
}
