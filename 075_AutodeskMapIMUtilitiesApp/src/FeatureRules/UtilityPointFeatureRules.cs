/*
 * Feature rules for utility point features that keep the lines connected to a point consistent
 * when the point is inserted, moved or deleted. Most rules come in Before/After pairs. The Before
 * handler gathers the point, the FIDs of its connected lines and any line to split into a
 * per-container dictionary obtained through GetDict. The After handler for the same container then
 * acts on those entries: it moves, deletes, soft-splits or merges lines, or sets the point's
 * ORIENTATION. Every handler except CancelDelete skips FIDs held in TemplateInProgress. The
 * soft-split handlers also skip FIDs in DontAutoSoftSplitFids, so they do not re-enter for a point
 * they are re-saving themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Utilities.App.FeatureRules;

public sealed class UtilityPointFeatureRules : FeatureRulePlugIn
{
	/// <summary>
	/// Keys of the per-container dictionary returned by GetDict. Point and PointArray cache the
	/// resolved utility point or points. StartingLines, EndingLines, ConnectedFids and
	/// ConnectedLines cache the point's connections. GeomModified marks that a Before handler
	/// processed the point. SplitLines, Radius and SnapPoint carry the soft-split decision from
	/// AutoSoftSplitLines_BIU to the After handlers.
	/// </summary>
	private enum DictEntries
	{
		Point = 0,
		PointArray = 1,
		StartingLines = 2,
		EndingLines = 3,
		ConnectedFids = 4,
		ConnectedLines = 5,
		ConnectedLinesTestedForDeletion = 6,
		SplitLines = 7,
		GeomModified = 8,
		Radius = 9,
		SnapPoint = 10
	}

	private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	/// <summary>
	/// FIDs of features being created or modified by template instantiation; every handler except
	/// CancelDelete skips them. The Template* methods below fill and empty it, always under a lock
	/// on the set itself. Wherever it is locked together with DontAutoSoftSplitFids in this class,
	/// this set is taken first.
	/// </summary>
	internal Autodesk.Map.IM.Collections.Generic.HashSet<long> TemplateInProgress = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

	/// <summary>
	/// FIDs of points that a soft-split After handler is re-saving through UpdateModified. While a
	/// FID is present, both soft-split handlers ignore that point, so snapping it onto the line
	/// does not start another split search for it. AutoSoftSplitLines_BIU also checks it for the
	/// chosen line's FID before recording a split.
	/// </summary>
	internal Autodesk.Map.IM.Collections.Generic.HashSet<long> DontAutoSoftSplitFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

	/// <summary>
	/// Used for the "NO" and "LINE" parameter checks, which are case-insensitive, so "no", "No" and
	/// "NO" all match.
	/// </summary>
	private readonly CaseInsensitiveComparer _cmp = new CaseInsensitiveComparer();

	/// <summary>
	/// Search radius used when the SnapTolerance parameter cannot be parsed. It is assigned in
	/// GetRules, so it is 0 until GetRules has run.
	/// </summary>
	private double _defaultRadius;

	/// <summary>
	/// _defaultRadius is set first so that the SnapTolerance default written below and the parse
	/// fallback in AutoSoftSplitLines_BIU use the same value, 5E-4.
	/// </summary>
	public override FeatureRuleDef[] GetRules()
	{
		_defaultRadius = 5E-4;
		FeatureRuleDef[] rules = new FeatureRuleDef[13]
		{
			new FeatureRuleDef(38, "MoveConnectedLines_BU", Utilities.App.Properties.Resources.PointFeatureRule_MoveConnectedLines_BU, RuleTriggerEvent.BeforeUpdate, "GEOM", MoveConnectedLines_BU, handlesUndo: false, "MoveConnectedLines", new VersionNumber("3.03.00")),
			new FeatureRuleDef(155, "MoveConnectedLines_AU", Utilities.App.Properties.Resources.PointFeatureRule_MoveConnectedLines_AU, RuleTriggerEvent.AfterUpdate, MoveConnectedLines_AU, handlesUndo: false, "MoveConnectedLines", new VersionNumber("3.03.00")),
			new FeatureRuleDef(75, "DeleteConnectedLines_BD", Utilities.App.Properties.Resources.PointFeatureRule_DeleteConnectedLines_BD, RuleTriggerEvent.BeforeDelete, DeleteConnectedLines_BD, handlesUndo: false, "DeleteConnectedLines", new VersionNumber("3.03.00")),
			new FeatureRuleDef(135, "DeleteConnectedLines_AD", Utilities.App.Properties.Resources.PointFeatureRule_DeleteConnectedLines_AD, RuleTriggerEvent.AfterDelete, DeleteConnectedLines_AD, handlesUndo: false, "DeleteConnectedLines", new VersionNumber("3.03.00")),
			new FeatureRuleDef(12, "CancelDeleteUtilityPoint", Utilities.App.Properties.Resources.PointFeatureRule_CancelDeleteUtilityPoint, RuleTriggerEvent.BeforeDelete, CancelDelete, handlesUndo: false, new VersionNumber("3.03.00")),
			new FeatureRuleDef(39, "AutoSoftSplitLines_BIU", Utilities.App.Properties.Resources.PointFeatureRule_AutoSoftSplitLines_BIU, RuleTriggerEvent.BeforeUpdate | RuleTriggerEvent.BeforeInsert, "GEOM", AutoSoftSplitLines_BIU, handlesUndo: false, "AutoSoftSplitLines", new VersionNumber("3.03.02")),
			new FeatureRuleDef(136, "AutoSoftSplitLines_AIU", Utilities.App.Properties.Resources.PointFeatureRule_AutoSoftSplitLines_AIU, RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, AutoSoftSplitLines_AIU, handlesUndo: false, "AutoSoftSplitLines", new VersionNumber("3.03.00")),
			new FeatureRuleDef(75, "AutoExtractSoftSplit_BD", Utilities.App.Properties.Resources.PointFeatureRule_AutoExtractSoftSplit_BD, RuleTriggerEvent.BeforeDelete, AutoExtractSoftSplit_BD, handlesUndo: false, "AutoExtractSoftSplit", new VersionNumber("3.03.00")),
			new FeatureRuleDef(134, "AutoExtractSoftSplit_AD", Utilities.App.Properties.Resources.PointFeatureRule_AutoExtractSoftSplit_AD, RuleTriggerEvent.AfterDelete, AutoExtractSoftSplit_AD, handlesUndo: false, "AutoExtractSoftSplit", new VersionNumber("3.03.00")),
			new FeatureRuleDef(75, "AutoExtractSoftSplit_BU", Utilities.App.Properties.Resources.PointFeatureRule_AutoExtractSoftSplit_BU, RuleTriggerEvent.BeforeUpdate, "GEOM", AutoExtractSoftSplit_BU, handlesUndo: false, "AutoExtractSoftSplit", new VersionNumber("3.03.00")),
			new FeatureRuleDef(134, "AutoExtractSoftSplit_AU", Utilities.App.Properties.Resources.PointFeatureRule_AutoExtractSoftSplit_AU, RuleTriggerEvent.AfterUpdate, AutoExtractSoftSplit_AU, handlesUndo: false, "AutoExtractSoftSplit", new VersionNumber("3.03.00")),
			new FeatureRuleDef(40, "SetPointOrientation_BI", Utilities.App.Properties.Resources.PointFeatureRule_SetPointOrientation_BI, RuleTriggerEvent.BeforeInsert, SetPointOrientation_BIU, handlesUndo: false, "SetPointOrientation", new VersionNumber("3.03.00")),
			new FeatureRuleDef(40, "SetPointOrientation_BU", Utilities.App.Properties.Resources.PointFeatureRule_SetPointOrientation_BU, RuleTriggerEvent.BeforeUpdate, "GEOM", SetPointOrientation_BIU, handlesUndo: false, "SetPointOrientation", new VersionNumber("3.03.00"))
		};
		// Indexes refer to positions in the rules array above: 3 is DeleteConnectedLines_AD, 4 is
		// CancelDeleteUtilityPoint, and 5 is AutoSoftSplitLines_BIU. Reordering the rules array silently
		// moves these parameters to other rules.
		rules[3].AddParameter(new ParameterDef("AskUser", "YES"));
		// CancelDelete reads this as parameters[0]; any value other than NO, in any case, shows
		// the message.
		rules[4].AddParameter(new ParameterDef("ShowMessage", "YES"));
		// (CancelDeleteUtilityPoint's own utility-point class type is this version's Point, which the loop below gives every rule)
		// The parameter order defines the indexes the handler reads: parameters[0] is the
		// tolerance, [1] is the move mode, and [2] is the list of attribute classes.
		rules[5].AddParameter(new ParameterDef("SnapTolerance", _defaultRadius.ToString(CultureInfo.InvariantCulture)));
		rules[5].AddParameter(new ParameterDef("MoveFeature", "POINT"));
		rules[5].AddParameter(new ParameterDef("AttributeFCs", string.Empty));
		// Every rule, including those without parameters, is bound to Point feature classes.
		FeatureClassTypeDef pointClassType = new FeatureClassTypeDef(FeatureClassType.Point);
		foreach (FeatureRuleDef featureRuleDef in rules)
		{
			featureRuleDef.AddFeatureClassType(pointClassType);
		}
		return rules;
	}

	/// <summary>
	/// For each updated point, caches the lines starting and ending at it so that
	/// MoveConnectedLines_AU can drag their ends to the point. It cancels the update when a simple
	/// line (two vertices, or three with an arc) already has its far end on the point within the
	/// line class tolerance, since both ends would then coincide.
	/// </summary>
	public void MoveConnectedLines_BU([NotNull] FeatureCancelEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FeatureCancelEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(feature.FID))
				{
					continue;
				}
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			if (utilityPoint == null)
			{
				continue;
			}
			GetDict(e)[DictEntries.GeomModified] = true;
			// The query and check run once per container; a repeated call finds the cached list
			// and skips both.
			if (GetCollection<UtilityLine>(e, DictEntries.StartingLines) == null)
			{
				ICollection<UtilityLine> collection = utilityPoint.GetConnectedStartingLines();
				foreach (UtilityLine startingLine in collection)
				{
					// For example, a two-vertex starting line from (0,0) to (10,0) cancels the
					// update when the point's geometry is within tolerance of (10,0).
					if (!(startingLine.Line == null) && (startingLine.Line.Count == 2 || (startingLine.Line.Count == 3 && startingLine.Line.HasArcs)) && ((Geometry)startingLine.Line.EndPoint).Tolerance3DEquals((Geometry)utilityPoint.Point, ((Table)((UtilityFeature)startingLine).UtilityFeatureClass.GeomFeatureClass).Tolerance))
					{
						((CancelEventArgs)e).Cancel = true;
						break;
					}
				}
				// The starting list is stored even when the update was cancelled, but EndingLines
				// is not. MoveConnectedLines_AU therefore finds no ending list and moves nothing.
				PutCollection(e, DictEntries.StartingLines, collection);
			}
			if (((CancelEventArgs)e).Cancel)
			{
				continue;
			}
			ICollection<UtilityLine> collection2 = GetCollection<UtilityLine>(e, DictEntries.EndingLines);
			if (collection2 == null)
			{
				collection2 = utilityPoint.GetConnectedEndingLines();
				foreach (UtilityLine endingLine in collection2)
				{
					if (!(endingLine.Line == null) && (endingLine.Line.Count == 2 || (endingLine.Line.Count == 3 && endingLine.Line.HasArcs)) && ((Geometry)endingLine.Line.StartPoint).Tolerance3DEquals((Geometry)utilityPoint.Point, ((Table)((UtilityFeature)endingLine).UtilityFeatureClass.GeomFeatureClass).Tolerance))
					{
						((CancelEventArgs)e).Cancel = true;
						break;
					}
				}
				PutCollection(e, DictEntries.EndingLines, collection2);
			}
		}
	}

	/// <summary>
	/// After the point's geometry is saved, moves the ends of the cached starting and ending lines
	/// onto it. This happens only when both lists were cached and at least one of them is
	/// non-empty.
	/// </summary>
	public void MoveConnectedLines_AU([NotNull] FeatureEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FeatureEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(feature.FID))
				{
					continue;
				}
			}
			// GeomModified is shared with the soft-split and extract rules, so a mark from any of
			// them passes this test. The StartingLines check below then skips points that
			// MoveConnectedLines_BU did not process.
			if (!GetDict(e).ContainsKey(DictEntries.GeomModified))
			{
				continue;
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			if (utilityPoint == null)
			{
				continue;
			}
			ICollection<UtilityLine> collection = GetCollection<UtilityLine>(e, DictEntries.StartingLines);
			if (collection == null)
			{
				continue;
			}
			ICollection<UtilityLine> collection2 = GetCollection<UtilityLine>(e, DictEntries.EndingLines);
			if (collection2 != null && (collection.Count != 0 || collection2.Count != 0))
			{
				utilityPoint.MoveLinesToPoint(collection, collection2);
			}
		}
	}

	/// <summary>
	/// Before a point is deleted, resolves it while it still exists and caches the FIDs of its
	/// connected lines, so DeleteConnectedLines_AD can find the lines afterwards. Only FIDs that
	/// resolve to exactly one utility point are handled.
	/// </summary>
	public void DeleteConnectedLines_BD([NotNull] FidCancelEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FidCancelEventArgs e in eventArgs)
		{
			long fid = e.FID;
			FeatureClass featureClass = e.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(fid))
				{
					continue;
				}
			}
			if (featureClass.Type != FeatureClassType.Point)
			{
				continue;
			}
			// GetUtilityPoints caches the array in PointArray. The After handler reads that cached
			// array instead of fetching the deleted feature again.
			ICollection utilityPoints = GetUtilityPoints(e, featureClass, fid);
			if (utilityPoints == null || utilityPoints.Count != 1)
			{
				continue;
			}
			foreach (UtilityPoint utilityPoint in utilityPoints)
			{
				GetConnectedFids(e, utilityPoint);
			}
		}
	}

	/// <summary>
	/// After a point is deleted, deletes every line connected to it. parameters[0] is AskUser: any
	/// value other than NO asks for confirmation through the document's confirm box. Without a
	/// document the lines are deleted without asking; if the user declines, the lines are kept.
	/// </summary>
	public void DeleteConnectedLines_AD([NotNull] FidEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FidEventArgs e in eventArgs)
		{
			long fid = e.FID;
			FeatureClass featureClass = e.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(fid))
				{
					continue;
				}
			}
			if (featureClass.Type != FeatureClassType.Point)
			{
				continue;
			}
			ICollection utilityPoints = GetUtilityPoints(e, featureClass, fid);
			if (utilityPoints == null || utilityPoints.Count != 1)
			{
				continue;
			}
			ICollection collection = null;
			foreach (UtilityPoint utilityPoint in utilityPoints)
			{
				// Builds the line objects from the FIDs cached by DeleteConnectedLines_BD.
				collection = GetConnectedLines(e, utilityPoint);
			}
			if (collection == null)
			{
				continue;
			}
			if (_cmp.Compare((object)"NO", (object)parameters[0]) != 0)
			{
				Document document = Autodesk.Map.IM.Forms.Extensions.GetDocument(base.Connection);
				if (document != null && !document.ApplicationObject.ConfirmBox(Utilities.App.Properties.Resources.DeleteConnectedLines, Utilities.App.Properties.Resources.Confirm))
				{
					continue;
				}
			}
			if (collection.Count > 0)
			{
				// All deletions run inside one topology burst that covers every feature class of
				// the lines.
				using (base.Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses(collection)))
				{
					foreach (UtilityLine line in collection)
					{
						((UtilityFeature)line).UtilityFeatureClass.DeleteFeature((UtilityFeature)line);
					}
				}
			}
			// Storing null makes any later GetConnectedLines call on this container return null.
			// AutoExtractSoftSplit_AD, if it runs after this handler, therefore leaves the deleted
			// lines alone.
			PutCollection<UtilityLine>(e, DictEntries.ConnectedLines, null);
		}
	}

	/// <summary>
	/// Vetoes the deletion of any FID that resolves to a utility point, with no template check.
	/// parameters[0] is ShowMessage: unless it is NO, the user is shown the resource message
	/// explaining the refusal.
	/// </summary>
	public void CancelDelete([NotNull] FidCancelEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FidCancelEventArgs e in eventArgs)
		{
			long fid = e.FID;
			FeatureClass featureClass = e.FeatureClass;
			if (GetUtilityPoints(e, featureClass, fid) != null)
			{
				((CancelEventArgs)e).Cancel = true;
				if (_cmp.Compare((object)"NO", (object)parameters[0]) != 0)
				{
					base.ShowMessage(Utilities.App.Properties.Resources.msgDeletingUtilitypoint, (LogLevel)1);
				}
			}
		}
	}

	/// <summary>
	/// Before a point is inserted or moved, finds the nearest line the point lies on but is not yet
	/// connected to, and records it for splitting. When the move mode is not LINE, the point is
	/// snapped onto that line's closest position here, before it is saved.
	/// </summary>
	public void AutoSoftSplitLines_BIU([NotNull] FeatureCancelEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FeatureCancelEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			FeatureClass featureClass = feature.FeatureClass;
			lock (TemplateInProgress)
			{
				lock (DontAutoSoftSplitFids)
				{
					if (TemplateInProgress.Contains(feature.FID) || DontAutoSoftSplitFids.Contains(feature.FID))
					{
						continue;
					}
				}
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			// The attribute class filter is a plain substring test on the upper-cased list. With
			// "VALVE;HYDRANT", a point of class Hydrant passes and class Pipe is skipped; an empty
			// list lets every class through.
			if (utilityPoint == null || (parameters[2].Length > 0 && parameters[2].ToUpper().IndexOf(((UtilityFeature)utilityPoint).UtilityFeatureClass.AttrFeatureClass.Name.ToUpper(), StringComparison.Ordinal) == -1))
			{
				continue;
			}
			IDictionary<DictEntries, object> dict = GetDict(e);
			// Set before the SplitLines check, so the mark is recorded even for points that end up
			// with no line to split.
			dict[DictEntries.GeomModified] = true;
			// A split line already recorded on this container means the search has already run, so
			// it is not repeated.
			if (GetCollection<UtilityLine>(e, DictEntries.SplitLines) != null)
			{
				continue;
			}
			FeatureClass lineFeatureClass = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
			// The spatial query uses the first UtilityFeatureClass of the utility's line feature
			// class.
			UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstances(lineFeatureClass)[0];
			double result;
			// The value is parsed with the invariant culture, so "0.01" gives 0.01. Input such as
			// "abc", or a comma decimal like "0,01", falls back to 5E-4.
			double radius = (double.TryParse(parameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : _defaultRadius);
			UtilityFeature[] interactingFeatures = utilityFeatureClass.GetInteractingFeatures(utilityPoint.Point, radius);
			if (interactingFeatures.Length == 0)
			{
				continue;
			}
			// Lines already connected to the point are excluded from the candidates; a null result
			// becomes an empty array.
			ICollection connectedFids = GetConnectedFids(e, utilityPoint);
			if (connectedFids == null)
			{
				connectedFids = new long[0];
			}
			Autodesk.Map.IM.Graphic.Point splitPoint = null;
			// The connection's default dimension selects the 2D or the 3D search.
			UtilityLine utilityLine = ((featureClass.Connection.DefaultDimension == 2) ? FindPolylineToSplit(utilityPoint, radius, interactingFeatures, connectedFids, out splitPoint) : FindPolylineToSplit3D(utilityPoint, radius, interactingFeatures, connectedFids, out splitPoint));
			if (utilityLine == null)
			{
				continue;
			}
			lock (DontAutoSoftSplitFids)
			{
				if (DontAutoSoftSplitFids.Contains(((UtilityFeature)utilityLine).GeomFeature.FID))
				{
					continue;
				}
			}
			// Any mode other than LINE, compared case-insensitively, snaps the point; this
			// includes the default POINT.
			bool snapPoint = _cmp.Compare((object)"LINE", (object)parameters[1]) != 0;
			if (snapPoint)
			{
				utilityPoint.Point = splitPoint;
			}
			// Radius and SnapPoint are kept because the After handler may have to repeat the
			// search.
			dict[DictEntries.SplitLines] = (object)new UtilityLine[1] { utilityLine };
			dict[DictEntries.Radius] = radius;
			dict[DictEntries.SnapPoint] = snapPoint;
		}
	}

	/// <summary>
	/// After the point is saved, splits each recorded line at the point into two features and
	/// updates the cached connected lines to hold the parts. On 3D connections it hands over to
	/// AutoSoftSplitLines_AIU3D, which repeats these steps with 3D geometry.
	/// </summary>
	public void AutoSoftSplitLines_AIU([NotNull] FeatureEventArgs[] eventArgs, params string[] parameters)
	{
		if (eventArgs == null)
		{
			throw new ArgumentNullException("eventArgs");
		}
		foreach (FeatureEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			FeatureClass featureClass = feature.FeatureClass;
			if (featureClass.Connection.DefaultDimension == 3)
			{
				AutoSoftSplitLines_AIU3D(e, featureClass, feature, parameters);
				continue;
			}
			lock (TemplateInProgress)
			{
				lock (DontAutoSoftSplitFids)
				{
					if (TemplateInProgress.Contains(feature.FID) || DontAutoSoftSplitFids.Contains(feature.FID))
					{
						continue;
					}
				}
			}
			IDictionary<DictEntries, object> dict = GetDict(e);
			if (!dict.ContainsKey(DictEntries.GeomModified))
			{
				continue;
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			if (utilityPoint == null)
			{
				continue;
			}
			ICollection collection = null;
			if (dict.TryGetValue(DictEntries.SplitLines, out object value))
			{
				collection = (ICollection)value;
			}
			if (collection == null || collection.Count == 0)
			{
				continue;
			}
			// Loaded before any split, so the cache holds the lines as they were before this
			// handler changed them.
			ICollection connectedLines = GetConnectedLines(e, utilityPoint);
			if (connectedLines == null)
			{
				connectedLines = new long[0];
			}
			List<long> lineFids = new List<long>(collection.Count);
			foreach (UtilityLine splitLine in collection)
			{
				lineFids.Add(((UtilityFeature)splitLine).GeomFeature.FID);
			}
			// Counts how many of the recorded line FIDs still exist, using batched IN conditions
			// on the primary key. For example, if another rule deleted or split the one recorded
			// line in the meantime, the count is 0 against 1, and a new search runs.
			long lineCount = 0L;
			FeatureClass lineFeatureClass = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
			foreach (KeyValuePair<string, IList<Autodesk.Map.IM.Data.Provider.DataParameter>> inCondition in base.Connection.BuildMultipleInConditionsEnumerable((IEnumerable)lineFids, ((Table)lineFeatureClass).Attributes.PrimaryKey))
			{
				lineCount += lineFeatureClass.GetFeatureCount(inCondition.Key, inCondition.Value);
			}
			if (lineCount != collection.Count)
			{
				double radius = (double)dict[DictEntries.Radius];
				FeatureClass lineFeatureClass2 = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
				UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstances(lineFeatureClass2)[0];
				// The new search uses the radius stored by AutoSoftSplitLines_BIU.
				UtilityFeature[] interactingFeatures = utilityFeatureClass.GetInteractingFeatures(utilityPoint.Point, radius);
				if (interactingFeatures.Length == 0)
				{
					continue;
				}
				ICollection connectedFids = GetConnectedFids(e, utilityPoint);
				if (connectedFids == null)
				{
					connectedFids = new long[0];
				}
				Autodesk.Map.IM.Graphic.Point splitPoint = null;
				UtilityLine utilityLine = FindPolylineToSplit(utilityPoint, radius, interactingFeatures, connectedFids, out splitPoint);
				if (utilityLine == null)
				{
					continue;
				}
				collection = (ICollection)(object)new UtilityLine[1] { utilityLine };
				bool snapPoint = (bool)dict[DictEntries.SnapPoint];
				Autodesk.Map.IM.Graphic.Point point = utilityPoint.Point;
				// Only X and Y are compared and copied, so the point keeps the Z it was saved
				// with.
				if (snapPoint && (splitPoint.X != point.X || splitPoint.Y != point.Y))
				{
					point.X = splitPoint.X;
					point.Y = splitPoint.Y;
					utilityPoint.Point = point;
					// While the point is re-saved, its FID sits in DontAutoSoftSplitFids, so the
					// soft-split handlers triggered by that save return at once. The finally block
					// removes the FID even if the update throws.
					long fID = ((UtilityFeature)utilityPoint).GeomFeature.FID;
					lock (DontAutoSoftSplitFids)
					{
						DontAutoSoftSplitFids.Add(fID);
					}
					bool pointUpdated;
					try
					{
						pointUpdated = ((UtilityFeature)utilityPoint).UtilityFeatureClass.UpdateModified((UtilityFeature)utilityPoint);
					}
					finally
					{
						lock (DontAutoSoftSplitFids)
						{
							DontAutoSoftSplitFids.Remove(fID);
						}
					}
					// If the point could not be re-saved, no line is split for it.
					if (!pointUpdated)
					{
						continue;
					}
				}
			}
			// Connected lines are keyed by geometry FID, so a split line can be swapped for its
			// two parts.
			Hashtable hashtable = new Hashtable();
			foreach (UtilityLine connectedLine in connectedLines)
			{
				hashtable.Add((object)((UtilityFeature)connectedLine).GeomFeature.FID, (object)connectedLine);
			}
			using (base.Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses(collection)))
			{
				foreach (UtilityLine lineToSplit in collection)
				{
					Autodesk.Map.IM.Graphic.LineString firstPart = null;
					Autodesk.Map.IM.Graphic.LineString secondPart = null;
					// The split tolerance comes from the line class's SDO tolerance.
					Tolerance tolerance = Tolerance.CreateFromSDOTolerance(((UtilityFeature)lineToSplit).GeomFeature.FeatureClass.SDOTolerance);
					Line2D line = lineToSplit.Line.ToLine2D();
					Line2D[] split = line.GetSplit(utilityPoint.Point.ToPoint2D(), tolerance);
					split[0] = split[0].GetCleanedUp(tolerance);
					split[1] = split[1].GetCleanedUp(tolerance);
					// A split that leaves either part empty after clean-up, as when the point sits
					// on a line end, is skipped and the line stays whole.
					if (split[0] == null || split[0].Count == 0 || split[1] == null || split[1].Count == 0)
					{
						continue;
					}
					firstPart = GeomFactory.Default.BuildGeometry(split[0]);
					secondPart = GeomFactory.Default.BuildGeometry(split[1]);
					Feature geomFeature = ((UtilityFeature)lineToSplit).GeomFeature;
					FeatureClass featureClass2 = geomFeature.FeatureClass;
					// Both parts are created in the original line's class from the original
					// feature and get their own geometry before both are passed to SplitFeature.
					Feature firstFeature = featureClass2.CreateFeature(geomFeature);
					((Row)firstFeature).Geometry = (Geometry)firstPart;
					Feature secondFeature = featureClass2.CreateFeature(geomFeature);
					((Row)secondFeature).Geometry = (Geometry)secondPart;
					// If the line rules plug-in is absent, nothing is registered. Otherwise the
					// new part FIDs go into DontCreateStartAndEndPointFids and
					// DontSoftSplitLineAtVertices, and the original FID into
					// DontDeleteStartAndEndPointFids, only for the duration of SplitFeature.
					UtilityLineFeatureRules instance = UtilityLineFeatureRules.GetInstance(base.Connection);
					long fID2 = firstFeature.FID;
					long fID3 = secondFeature.FID;
					if (instance != null)
					{
						lock (instance.DontCreateStartAndEndPointFids)
						{
							instance.DontCreateStartAndEndPointFids.Add(fID2);
							instance.DontCreateStartAndEndPointFids.Add(fID3);
						}
						lock (instance.DontSoftSplitLineAtVertices)
						{
							instance.DontSoftSplitLineAtVertices.Add(fID2);
							instance.DontSoftSplitLineAtVertices.Add(fID3);
						}
						lock (instance.DontDeleteStartAndEndPointFids)
						{
							instance.DontDeleteStartAndEndPointFids.Add(geomFeature.FID);
						}
					}
					bool? splitSucceeded;
					try
					{
						splitSucceeded = geomFeature.FeatureClass.SplitFeature(geomFeature, ref firstFeature, ref secondFeature, false, false);
					}
					finally
					{
						// Runs in finally, so no FID stays registered even if SplitFeature throws.
						if (instance != null)
						{
							lock (instance.DontCreateStartAndEndPointFids)
							{
								instance.DontCreateStartAndEndPointFids.Remove(fID2);
								instance.DontCreateStartAndEndPointFids.Remove(fID3);
							}
							lock (instance.DontSoftSplitLineAtVertices)
							{
								instance.DontSoftSplitLineAtVertices.Remove(fID2);
								instance.DontSoftSplitLineAtVertices.Remove(fID3);
							}
							lock (instance.DontDeleteStartAndEndPointFids)
							{
								instance.DontDeleteStartAndEndPointFids.Remove(geomFeature.FID);
							}
						}
					}
					// A null result counts as failure. Only lines that were among the point's
					// connected lines are swapped in the cache, and both parts keep the original
					// line's attribute feature.
					if (!splitSucceeded.GetValueOrDefault() || !hashtable.Contains((object)geomFeature.FID))
					{
						continue;
					}
					hashtable.Remove((object)geomFeature.FID);
					hashtable.Add((object)fID2, (object)((UtilityFeature)lineToSplit).UtilityFeatureClass.GetUtilityFeature(firstFeature, ((UtilityFeature)lineToSplit).AttrFeature));
					hashtable.Add((object)fID3, (object)((UtilityFeature)lineToSplit).UtilityFeatureClass.GetUtilityFeature(secondFeature, ((UtilityFeature)lineToSplit).AttrFeature));
				}
			}
			// Clearing SplitLines and storing the updated list lets later handlers on this
			// container see the two parts instead of the removed line.
			dict[DictEntries.SplitLines] = null;
			dict[DictEntries.ConnectedLines] = hashtable.Values;
		}
	}

	/// <summary>
	/// 3D form of the After soft-split, called from AutoSoftSplitLines_AIU. It follows the same
	/// steps with Line3D and FindPolylineToSplit3D, and returns true on every path, including
	/// points it skips.
	/// </summary>
	public bool AutoSoftSplitLines_AIU3D(IDataContainer container, FeatureClass fc, Feature feature, params string[] parameters)
	{
		lock (TemplateInProgress)
		{
			lock (DontAutoSoftSplitFids)
			{
				if (TemplateInProgress.Contains(feature.FID) || DontAutoSoftSplitFids.Contains(feature.FID))
				{
					return true;
				}
			}
		}
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (!dict.ContainsKey(DictEntries.GeomModified))
		{
			return true;
		}
		UtilityPoint utilityPoint = GetUtilityPoint(container, feature);
		if (utilityPoint == null)
		{
			return true;
		}
		ICollection collection = null;
		if (dict.TryGetValue(DictEntries.SplitLines, out var value))
		{
			collection = (ICollection)value;
		}
		if (collection == null || collection.Count == 0)
		{
			return true;
		}
		ICollection connectedLines = GetConnectedLines(container, utilityPoint);
		if (connectedLines == null)
		{
			connectedLines = new long[0];
		}
		List<long> lineFids = new List<long>(collection.Count);
		foreach (UtilityLine splitLine in collection)
		{
			lineFids.Add(((UtilityFeature)splitLine).GeomFeature.FID);
		}
		long lineCount = 0L;
		FeatureClass lineFeatureClass = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
		foreach (KeyValuePair<string, IList<Autodesk.Map.IM.Data.Provider.DataParameter>> inCondition in base.Connection.BuildMultipleInConditionsEnumerable((IEnumerable)lineFids, ((Table)lineFeatureClass).Attributes.PrimaryKey))
		{
			lineCount += lineFeatureClass.GetFeatureCount(inCondition.Key, inCondition.Value);
		}
		if (lineCount != collection.Count)
		{
			double radius = (double)dict[DictEntries.Radius];
			FeatureClass lineFeatureClass2 = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
			UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstances(lineFeatureClass2)[0];
			UtilityFeature[] interactingFeatures = utilityFeatureClass.GetInteractingFeatures(utilityPoint.Point, radius);
			if (interactingFeatures.Length == 0)
			{
				return true;
			}
			ICollection connectedFids = GetConnectedFids(container, utilityPoint);
			if (connectedFids == null)
			{
				connectedFids = new long[0];
			}
			Autodesk.Map.IM.Graphic.Point splitPoint = null;
			UtilityLine utilityLine = FindPolylineToSplit3D(utilityPoint, radius, interactingFeatures, connectedFids, out splitPoint);
			if (utilityLine == null)
			{
				return true;
			}
			collection = (ICollection)(object)new UtilityLine[1] { utilityLine };
			bool snapPoint = (bool)dict[DictEntries.SnapPoint];
			Autodesk.Map.IM.Graphic.Point point = utilityPoint.Point;
			// As in the 2D path, only X and Y are snapped and Z is kept.
			if (snapPoint && (splitPoint.X != point.X || splitPoint.Y != point.Y))
			{
				point.X = splitPoint.X;
				point.Y = splitPoint.Y;
				utilityPoint.Point = point;
				long fID = ((UtilityFeature)utilityPoint).GeomFeature.FID;
				lock (DontAutoSoftSplitFids)
				{
					DontAutoSoftSplitFids.Add(fID);
				}
				bool pointUpdated;
				try
				{
					pointUpdated = ((UtilityFeature)utilityPoint).UtilityFeatureClass.UpdateModified((UtilityFeature)utilityPoint);
				}
				finally
				{
					lock (DontAutoSoftSplitFids)
					{
						DontAutoSoftSplitFids.Remove(fID);
					}
				}
				if (!pointUpdated)
				{
					return true;
				}
			}
		}
		Hashtable hashtable = new Hashtable();
		foreach (UtilityLine connectedLine in connectedLines)
		{
			hashtable.Add((object)((UtilityFeature)connectedLine).GeomFeature.FID, (object)connectedLine);
		}
		using (base.Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses(collection)))
		{
			foreach (UtilityLine lineToSplit in collection)
			{
				Autodesk.Map.IM.Graphic.LineString firstPart = null;
				Autodesk.Map.IM.Graphic.LineString secondPart = null;
				Tolerance tolerance = Tolerance.CreateFromSDOTolerance(((UtilityFeature)lineToSplit).GeomFeature.FeatureClass.SDOTolerance);
				Line3D line = lineToSplit.Line.ToLine3D();
				// The line is split at the point's full 3D position.
				Line3D[] split = line.GetSplit(utilityPoint.Point.ToPoint3D(), tolerance);
				split[0] = split[0].GetCleanedUp(tolerance);
				split[1] = split[1].GetCleanedUp(tolerance);
				if (split[0] == null || split[0].Count == 0 || split[1] == null || split[1].Count == 0)
				{
					continue;
				}
				firstPart = GeomFactory.Default.BuildGeometry(split[0]);
				secondPart = GeomFactory.Default.BuildGeometry(split[1]);
				Feature geomFeature = ((UtilityFeature)lineToSplit).GeomFeature;
				FeatureClass featureClass = geomFeature.FeatureClass;
				Feature firstFeature = featureClass.CreateFeature(geomFeature);
				((Row)firstFeature).Geometry = (Geometry)firstPart;
				Feature secondFeature = featureClass.CreateFeature(geomFeature);
				((Row)secondFeature).Geometry = (Geometry)secondPart;
				UtilityLineFeatureRules instance = UtilityLineFeatureRules.GetInstance(base.Connection);
				long fID2 = firstFeature.FID;
				long fID3 = secondFeature.FID;
				if (instance != null)
				{
					lock (instance.DontCreateStartAndEndPointFids)
					{
						instance.DontCreateStartAndEndPointFids.Add(fID2);
						instance.DontCreateStartAndEndPointFids.Add(fID3);
					}
					lock (instance.DontSoftSplitLineAtVertices)
					{
						instance.DontSoftSplitLineAtVertices.Add(fID2);
						instance.DontSoftSplitLineAtVertices.Add(fID3);
					}
					lock (instance.DontDeleteStartAndEndPointFids)
					{
						instance.DontDeleteStartAndEndPointFids.Add(geomFeature.FID);
					}
				}
				bool? splitSucceeded;
				try
				{
					splitSucceeded = geomFeature.FeatureClass.SplitFeature(geomFeature, ref firstFeature, ref secondFeature, false, false);
				}
				finally
				{
					if (instance != null)
					{
						lock (instance.DontCreateStartAndEndPointFids)
						{
							instance.DontCreateStartAndEndPointFids.Remove(fID2);
							instance.DontCreateStartAndEndPointFids.Remove(fID3);
						}
						lock (instance.DontSoftSplitLineAtVertices)
						{
							instance.DontSoftSplitLineAtVertices.Remove(fID2);
							instance.DontSoftSplitLineAtVertices.Remove(fID3);
						}
						lock (instance.DontDeleteStartAndEndPointFids)
						{
							instance.DontDeleteStartAndEndPointFids.Remove(geomFeature.FID);
						}
					}
				}
				if (!splitSucceeded.GetValueOrDefault() || !hashtable.Contains((object)geomFeature.FID))
				{
					continue;
				}
				hashtable.Remove((object)geomFeature.FID);
				hashtable.Add((object)fID2, (object)((UtilityFeature)lineToSplit).UtilityFeatureClass.GetUtilityFeature(firstFeature, ((UtilityFeature)lineToSplit).AttrFeature));
				hashtable.Add((object)fID3, (object)((UtilityFeature)lineToSplit).UtilityFeatureClass.GetUtilityFeature(secondFeature, ((UtilityFeature)lineToSplit).AttrFeature));
			}
			dict[DictEntries.SplitLines] = null;
			dict[DictEntries.ConnectedLines] = hashtable.Values;
			return true;
		}
	}

	/// <summary>
	/// Chooses the candidate line the point should split. Lines already connected to the point are
	/// skipped, as are lines with a start or end vertex within radius of the point, since splitting
	/// there would leave an empty part. Of the rest, the line whose closest position is nearest
	/// wins, and splitPoint is that position; both stay null when no line qualifies. Squared
	/// distances avoid square roots.
	/// </summary>
	private UtilityLine FindPolylineToSplit(UtilityPoint up, double radius, ICollection<UtilityFeature> candidates, ICollection connectedFids, out Autodesk.Map.IM.Graphic.Point splitPoint)
	{
		splitPoint = null;
		Autodesk.Map.IM.Collections.Generic.HashSet<long> hashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
		foreach (long fid in connectedFids)
		{
			hashSet.Put(fid);
		}
		UtilityLine result = null;
		Line2D bestLine = null;
		double minSquaredDistance = double.MaxValue;
		Point2D p = up.Point.ToPoint2D();
		// For example, a radius of 5E-4 gives 2.5E-7, so a line whose start is 4E-4 away (1.6E-7
		// squared) is skipped.
		double squaredRadius = radius * radius;
		foreach (UtilityLine candidate in candidates)
		{
			if (hashSet.Contains(((UtilityFeature)candidate).GeomFeature.FID))
			{
				continue;
			}
			Line2D candidateLine;
			try
			{
				candidateLine = candidate.Line.ToLine2D();
			}
			catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
			{
				continue;
			}
			if (!(p.SquaredDistanceTo(candidateLine.Start) <= squaredRadius) && !(p.SquaredDistanceTo(candidateLine.End) <= squaredRadius))
			{
				Point2D closestPoint = candidateLine.CalculateClosestPoint(p);
				double squaredDistance = closestPoint.SquaredDistanceTo(p);
				// The comparison is strict, so on a tie the candidate met first is kept.
				if (squaredDistance < minSquaredDistance)
				{
					result = candidate;
					bestLine = candidateLine;
					minSquaredDistance = squaredDistance;
				}
			}
		}
		if (bestLine != null)
		{
			p = bestLine.CalculateClosestPoint(p);
			splitPoint = GeomFactory.Default.BuildGeometry(p);
		}
		return result;
	}

	/// <summary>
	/// Works like FindPolylineToSplit with 3D points, so Z counts in both the endpoint test and the
	/// ranking.
	/// </summary>
	private UtilityLine FindPolylineToSplit3D(UtilityPoint up, double radius, ICollection<UtilityFeature> candidates, ICollection connectedFids, out Autodesk.Map.IM.Graphic.Point splitPoint)
	{
		splitPoint = null;
		Autodesk.Map.IM.Collections.Generic.HashSet<long> hashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
		foreach (long fid in connectedFids)
		{
			hashSet.Put(fid);
		}
		UtilityLine result = null;
		Line3D bestLine = null;
		double minSquaredDistance = double.MaxValue;
		Point3D p = up.Point.ToPoint3D();
		double squaredRadius = radius * radius;
		foreach (UtilityLine candidate in candidates)
		{
			if (hashSet.Contains(((UtilityFeature)candidate).GeomFeature.FID))
			{
				continue;
			}
			Line3D candidateLine = candidate.Line.ToLine3D();
			if (!(p.SquaredDistanceTo(candidateLine.Start) <= squaredRadius) && !(p.SquaredDistanceTo(candidateLine.End) <= squaredRadius))
			{
				Point3D closestPoint = candidateLine.CalculateClosestPoint(p);
				double squaredDistance = closestPoint.SquaredDistanceTo(p);
				if (squaredDistance < minSquaredDistance)
				{
					result = candidate;
					bestLine = candidateLine;
					minSquaredDistance = squaredDistance;
				}
			}
		}
		if (bestLine != null)
		{
			p = bestLine.CalculateClosestPoint(p);
			splitPoint = GeomFactory.Default.BuildGeometry(p);
		}
		return result;
	}

	/// <summary>
	/// Before a point is deleted, caches the FIDs of its connected lines while it still exists, for
	/// AutoExtractSoftSplit_AD. Only FIDs that resolve to exactly one utility point are handled.
	/// </summary>
	public void AutoExtractSoftSplit_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
	{
		foreach (FidCancelEventArgs e in eventArgs)
		{
			long fid = e.FID;
			FeatureClass featureClass = e.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(fid))
				{
					continue;
				}
			}
			if (featureClass.Type != FeatureClassType.Point)
			{
				continue;
			}
			UtilityPoint[] utilityPoints = GetUtilityPoints(e, featureClass, fid);
			if (utilityPoints != null && utilityPoints.Length == 1)
			{
				// The call is made for its effect of storing the FIDs in ConnectedFids.
				ICollection connectedFids = GetConnectedFids(e, utilityPoints[0]);
			}
		}
	}

	/// <summary>
	/// After a point is deleted, tries to merge its two soft-split line parts back into one line.
	/// </summary>
	public void AutoExtractSoftSplit_AD(FidEventArgs[] eventArgs, params string[] parameters)
	{
		foreach (FidEventArgs args in eventArgs)
		{
			long fid = args.FID;
			FeatureClass featureClass = args.FeatureClass;
			DoAutoExtractSoftSplit(args, featureClass, fid);
		}
	}

	/// <summary>
	/// Reverses a soft split at a point. The two lines are joined only when exactly one attribute
	/// feature is shared by two of the point's connected lines and every other connected line has
	/// an attribute feature of its own. Fewer than two lines, or a FID that is not a single utility
	/// point, leaves everything unchanged.
	/// </summary>
	private void DoAutoExtractSoftSplit(IDataContainer container, FeatureClass fc, long fid)
	{
		lock (TemplateInProgress)
		{
			if (TemplateInProgress.Contains(fid))
			{
				return;
			}
		}
		if (fc.Type != FeatureClassType.Point)
		{
			return;
		}
		UtilityPoint[] utilityPoints = GetUtilityPoints(container, fc, fid);
		if (utilityPoints == null || utilityPoints.Length != 1)
		{
			return;
		}
		ICollection connectedLines = GetConnectedLines(container, utilityPoints[0]);
		if (connectedLines == null || connectedLines.Count < 2)
		{
			return;
		}
		MultiHash multiHash = new MultiHash();
		foreach (UtilityLine connectedLine in connectedLines)
		{
			multiHash.Add((object)((UtilityFeature)connectedLine).AttrFeature.FID, (object)connectedLine);
		}
		// For example, lines with attribute FIDs A, A, B give 2 keys for 3 lines and pass. A, A,
		// B, B gives 2 for 4, and A, B gives 2 for 2; both stop here.
		if (multiHash.Count != multiHash.Values.Count - 1)
		{
			return;
		}
		Autodesk.Map.IM.Collections.Generic.HashSet<UtilityLine> hashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<UtilityLine>();
		ICollection collection = null;
		foreach (long key in multiHash.Keys)
		{
			ICollection collection2 = multiHash[key];
			if (collection2.Count == 1)
			{
				foreach (UtilityLine loneLine in collection2)
				{
					hashSet.Add(loneLine);
				}
				continue;
			}
			// Three or more lines sharing one attribute feature stop the merge.
			if (collection2.Count != 2)
			{
				return;
			}
			// A second pair of lines also stops it.
			if (collection != null)
			{
				return;
			}
			collection = collection2;
		}
		// After a successful join, the cache holds only the lone lines; the merged line is not
		// added to it.
		if (MergeLines(collection, UtilityLineFeatureRules.GetInstance(base.Connection)))
		{
			PutCollection<UtilityLine>(container, DictEntries.ConnectedLines, hashSet);
		}
	}

	/// <summary>
	/// Before a point moves, marks it and caches the FIDs of its connected lines before the move is
	/// saved, for AutoExtractSoftSplit_AU.
	/// </summary>
	public void AutoExtractSoftSplit_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
	{
		foreach (FeatureCancelEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			FeatureClass featureClass = feature.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(feature.FID))
				{
					continue;
				}
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			if (utilityPoint != null)
			{
				GetDict(e)[DictEntries.GeomModified] = true;
				ICollection connectedFids = GetConnectedFids(e, utilityPoint);
			}
		}
	}

	/// <summary>
	/// After a moved point is saved, merges the soft-split parts it leaves behind. The point is
	/// stored in PointArray, so DoAutoExtractSoftSplit uses it directly instead of fetching the
	/// feature by FID.
	/// </summary>
	public void AutoExtractSoftSplit_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
	{
		foreach (FeatureEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			FeatureClass featureClass = feature.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(feature.FID))
				{
					continue;
				}
			}
			IDictionary<DictEntries, object> dict = GetDict(e);
			if (dict.ContainsKey(DictEntries.GeomModified))
			{
				UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
				if (utilityPoint != null)
				{
					dict[DictEntries.PointArray] = (object)new UtilityPoint[1] { utilityPoint };
					DoAutoExtractSoftSplit(e, featureClass, feature.FID);
				}
			}
		}
	}

	/// <summary>
	/// Joins exactly two lines into one new feature. Both lines need geometry features, and their
	/// attribute features must both be null or share one FID. Returns true only when JoinFeatures
	/// reports success.
	/// </summary>
	internal static bool MergeLines(ICollection linesCollection, UtilityLineFeatureRules lineRules)
	{
		if (linesCollection == null || linesCollection.Count != 2)
		{
			return false;
		}
		UtilityLine[] lines = new UtilityLine[2];
		linesCollection.CopyTo((Array)lines, 0);
		if (((UtilityFeature)lines[0]).GeomFeature == null || ((UtilityFeature)lines[1]).GeomFeature == null)
		{
			return false;
		}
		if (((UtilityFeature)lines[0]).AttrFeature == null)
		{
			if (((UtilityFeature)lines[1]).AttrFeature != null)
			{
				return false;
			}
		}
		else
		{
			if (((UtilityFeature)lines[1]).AttrFeature == null)
			{
				return false;
			}
			if (((UtilityFeature)lines[0]).AttrFeature.FID != ((UtilityFeature)lines[1]).AttrFeature.FID)
			{
				return false;
			}
		}
		// A line whose start and end share exactly the same X and Y is closed, and is never
		// merged.
		if (((Autodesk.Map.IM.Graphic.Point)lines[0].Line.StartPoint).X == ((Autodesk.Map.IM.Graphic.Point)lines[0].Line.EndPoint).X && ((Autodesk.Map.IM.Graphic.Point)lines[0].Line.StartPoint).Y == ((Autodesk.Map.IM.Graphic.Point)lines[0].Line.EndPoint).Y)
		{
			return false;
		}
		if (((Autodesk.Map.IM.Graphic.Point)lines[1].Line.StartPoint).X == ((Autodesk.Map.IM.Graphic.Point)lines[1].Line.EndPoint).X && ((Autodesk.Map.IM.Graphic.Point)lines[1].Line.StartPoint).Y == ((Autodesk.Map.IM.Graphic.Point)lines[1].Line.EndPoint).Y)
		{
			return false;
		}
		double tolerance = ((Table)((UtilityFeature)lines[0]).GeomFeature.FeatureClass).Tolerance;
		// The join is 2D or 3D according to the connection's default dimension and uses the
		// tolerance of the first line's class.
		Geometry joinedGeometry = ((((UtilityFeature)lines[0]).GeomFeature.FeatureClass.Connection.DefaultDimension == 2) ? UtilityLine.JoinGeometries(lines[0].Line, lines[1].Line, tolerance) : UtilityLine.JoinGeometries3D(lines[0].Line, lines[1].Line, tolerance));
		using (((UtilityFeature)lines[0]).GeomFeature.FeatureClass.Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses((ICollection)lines)))
		{
			Feature geomFeature = ((UtilityFeature)lines[0]).GeomFeature;
			Feature geomFeature2 = ((UtilityFeature)lines[1]).GeomFeature;
			Feature joinedFeature = geomFeature.FeatureClass.CreateFeature(geomFeature);
			((Row)joinedFeature).Geometry = joinedGeometry;
			((Row)joinedFeature).Attributes["UTILITY_INFO"].Value = (object)(int)UtilityLine.GetUtilityInfo(lines[0], lines[1]);
			// During JoinFeatures, the joined FID sits in DontCreateStartAndEndPointFids and both
			// original FIDs in DontDeleteStartAndEndPointFids; the finally block removes them even
			// if the join throws.
			if (lineRules != null)
			{
				lock (lineRules.DontCreateStartAndEndPointFids)
				{
					lineRules.DontCreateStartAndEndPointFids.Add(joinedFeature.FID);
				}
				lock (lineRules.DontDeleteStartAndEndPointFids)
				{
					lineRules.DontDeleteStartAndEndPointFids.Add(geomFeature.FID);
					lineRules.DontDeleteStartAndEndPointFids.Add(geomFeature2.FID);
				}
			}
			bool? joined;
			try
			{
				joined = joinedFeature.FeatureClass.JoinFeatures(geomFeature, geomFeature2, ref joinedFeature, false, false);
			}
			finally
			{
				if (lineRules != null)
				{
					lock (lineRules.DontCreateStartAndEndPointFids)
					{
						lineRules.DontCreateStartAndEndPointFids.Remove(joinedFeature.FID);
					}
					lock (lineRules.DontDeleteStartAndEndPointFids)
					{
						lineRules.DontDeleteStartAndEndPointFids.Remove(geomFeature.FID);
						lineRules.DontDeleteStartAndEndPointFids.Remove(geomFeature2.FID);
					}
				}
			}
			// A null result counts as failure.
			if (!joined.GetValueOrDefault())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Before a point is inserted or moved, sets ORIENTATION from the direction of the line or
	/// lines through it. Points without an ORIENTATION attribute, points whose ORIENTATION was
	/// already changed in this edit, and points with more than two connected lines are left alone,
	/// so a value set explicitly is kept.
	/// </summary>
	public void SetPointOrientation_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
	{
		foreach (FeatureCancelEventArgs e in eventArgs)
		{
			Feature feature = e.Feature;
			FeatureClass featureClass = feature.FeatureClass;
			lock (TemplateInProgress)
			{
				if (TemplateInProgress.Contains(feature.FID))
				{
					continue;
				}
			}
			Autodesk.Map.IM.Data.Attribute orientationAttribute = ((Row)feature).Attributes["ORIENTATION"];
			if (orientationAttribute == (Autodesk.Map.IM.Data.Attribute)null || orientationAttribute.Modified)
			{
				continue;
			}
			UtilityPoint utilityPoint = GetUtilityPoint(e, feature);
			if (utilityPoint == null || utilityPoint.Point == null)
			{
				continue;
			}
			ICollection connectedLines = GetConnectedLines(e, utilityPoint);
			if (connectedLines != null && connectedLines.Count > 2)
			{
				continue;
			}
			UtilityLine[] lines = new UtilityLine[2];
			// Cached connected lines fill the pair when there are any. Otherwise lines touching
			// the point exactly (radius 0) are looked up, and finding none, or more than two,
			// skips the point.
			if (connectedLines != null && connectedLines.Count > 0)
			{
				int index = 0;
				foreach (UtilityLine connectedLine in connectedLines)
				{
					lines[index] = connectedLine;
					index++;
				}
			}
			else
			{
				FeatureClass lineFeatureClass = ((UtilityFeature)utilityPoint).UtilityFeatureClass.Utility.LineFeatureClass;
				UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstances(lineFeatureClass)[0];
				UtilityFeature[] interactingFeatures = utilityFeatureClass.GetInteractingFeatures(utilityPoint.Point, 0.0);
				if (interactingFeatures == null)
				{
					continue;
				}
				bool tooManyLines = false;
				foreach (UtilityFeature interactingFeature in interactingFeatures)
				{
					UtilityLine line = interactingFeature as UtilityLine;
					if (line == null)
					{
						continue;
					}
					if (lines[0] == null)
					{
						lines[0] = line;
					}
					else if (lines[1] == null)
					{
						lines[1] = line;
					}
					else
					{
						tooManyLines = true;
						break;
					}
				}
				if (tooManyLines || lines[0] == null)
				{
					continue;
				}
			}
			// lines[1] may be null; the single line's direction is then used.
			double orientation = CalculateOrientationAtPoint(utilityPoint, lines[0], lines[1]);
			if (!double.IsNaN(orientation))
			{
				MeasuringUnit measuringUnit = orientationAttribute.Unit.Unit;
				// An attribute unit of 0 is replaced by unit 3003. The angle is converted from
				// unit 3005 into the attribute's unit.
				if (measuringUnit == (MeasuringUnit)0)
				{
					measuringUnit = (MeasuringUnit)3003;
				}
				orientationAttribute.Value = Conversion.FromUnitToUnit(orientation, (MeasuringUnit)3005, measuringUnit);
			}
		}
	}

	/// <summary>
	/// Called when template instantiation creates features. Their FIDs are skipped by the handlers
	/// until TemplateInstantingDone removes them, so the two calls must be paired.
	/// </summary>
	internal void TemplateInstantiating(ICollection<Feature> newFeatures)
	{
		lock (TemplateInProgress)
		{
			foreach (Feature newFeature in newFeatures)
			{
				TemplateInProgress.Put(newFeature.FID);
			}
		}
	}

	internal void TemplateInstantingDone(ICollection<Feature> newFeatures)
	{
		lock (TemplateInProgress)
		{
			foreach (Feature newFeature in newFeatures)
			{
				TemplateInProgress.Remove(newFeature.FID);
			}
		}
	}

	/// <summary>
	/// Same for modifying an existing template instance, paired with TemplateInstanceModified.
	/// </summary>
	internal void TemplateInstanceModifying(ICollection<Feature> features)
	{
		lock (TemplateInProgress)
		{
			foreach (Feature feature in features)
			{
				TemplateInProgress.Put(feature.FID);
			}
		}
	}

	internal void TemplateInstanceModified(ICollection<Feature> features)
	{
		lock (TemplateInProgress)
		{
			foreach (Feature feature in features)
			{
				TemplateInProgress.Remove(feature.FID);
			}
		}
	}

	/// <summary>
	/// Resolves the point once per container and caches the result under Point, even when it is
	/// null. Later handlers on the same container neither re-query nor get a different answer.
	/// </summary>
	private UtilityPoint GetUtilityPoint(IDataContainer container, Feature geomFeature)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (dict.TryGetValue(DictEntries.Point, out var value))
		{
			return (UtilityPoint)value;
		}
		UtilityPoint utilityPointFromGeometryFeature = GetUtilityPointFromGeometryFeature(geomFeature);
		dict[DictEntries.Point] = utilityPointFromGeometryFeature;
		return utilityPointFromGeometryFeature;
	}

	/// <summary>
	/// Caches under PointArray per container only, so once a value is cached, the fc and fid of
	/// later calls are ignored.
	/// </summary>
	private UtilityPoint[] GetUtilityPoints(IDataContainer container, FeatureClass fc, long fid)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (dict.TryGetValue(DictEntries.PointArray, out var value))
		{
			return (UtilityPoint[])value;
		}
		UtilityPoint[] utilityPointsFromFID = GetUtilityPointsFromFID(fc, fid);
		dict[DictEntries.PointArray] = utilityPointsFromFID;
		return utilityPointsFromFID;
	}

	/// <summary>
	/// Returns the geometry FIDs of the lines connected to the point, cached under ConnectedFids.
	/// If MoveConnectedLines_BU cached both line lists, the FIDs are taken from those. Otherwise
	/// they come from the point itself, and an empty result is stored and returned as null.
	/// </summary>
	private ICollection GetConnectedFids(IDataContainer container, UtilityPoint up)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (dict.TryGetValue(DictEntries.ConnectedFids, out var value))
		{
			return (ICollection)value;
		}
		if (dict.ContainsKey(DictEntries.StartingLines) && dict.ContainsKey(DictEntries.EndingLines))
		{
			ICollection startingLines = (ICollection)dict[DictEntries.StartingLines];
			ICollection endingLines = (ICollection)dict[DictEntries.EndingLines];
			Autodesk.Map.IM.Collections.HashSet connectedFidSet = new Autodesk.Map.IM.Collections.HashSet();
			if (startingLines != null)
			{
				foreach (UtilityLine startingLine in startingLines)
				{
					connectedFidSet.Put((object)((UtilityFeature)startingLine).GeomFeature.FID);
				}
			}
			if (endingLines != null)
			{
				foreach (UtilityLine endingLine in endingLines)
				{
					connectedFidSet.Put((object)((UtilityFeature)endingLine).GeomFeature.FID);
				}
			}
			dict.Add(DictEntries.ConnectedFids, (object)connectedFidSet);
			return connectedFidSet;
		}
		long[] connectedFids = up.GetConnectedFids();
		if (connectedFids.Length == 0)
		{
			connectedFids = null;
		}
		dict.Add(DictEntries.ConnectedFids, (object)connectedFids);
		return connectedFids;
	}

	/// <summary>
	/// Loads the connected lines as UtilityLine objects and caches them under ConnectedLines. Line
	/// features are fetched by FID and grouped by F_CLASS_ID_ATTR, so each group is converted by
	/// its own utility feature class.
	/// </summary>
	private ICollection GetConnectedLines(IDataContainer container, UtilityPoint up)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (dict.TryGetValue(DictEntries.ConnectedLines, out var value))
		{
			return (ICollection)value;
		}
		ICollection connectedFids = GetConnectedFids(container, up);
		if (connectedFids == null)
		{
			return null;
		}
		FeatureClass lineFeatureClass = ((UtilityFeature)up).UtilityFeatureClass.Utility.LineFeatureClass;
		long[] lineFids = new long[connectedFids.Count];
		connectedFids.CopyTo((Array)lineFids, 0);
		FeatureList features = lineFeatureClass.GetFeatures(true, (IEnumerable<long>)lineFids);
		MultiHash multiHash = new MultiHash();
		Autodesk.Map.IM.Collections.HashSet missingFids = new Autodesk.Map.IM.Collections.HashSet(lineFids.Length);
		foreach (long lineFid in lineFids)
		{
			missingFids.Add((object)lineFid);
		}
		foreach (Feature lineFeature in features)
		{
			multiHash.Add(((Row)lineFeature).Attributes["F_CLASS_ID_ATTR"].Value, (object)lineFeature);
			missingFids.Remove((object)lineFeature.FID);
		}
		// If any FID did not load, such as a line removed since the FIDs were cached, the lines
		// are found spatially at the point with radius 0 instead. ConnectedFids is then replaced
		// with their FIDs.
		if (missingFids.Count != 0)
		{
			UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstances(lineFeatureClass)[0];
			connectedFids = utilityFeatureClass.GetInteractingFeatures(up.Point, 0.0);
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			foreach (UtilityLine interactingLine in connectedFids)
			{
				arrayList.Add((object)((UtilityFeature)interactingLine).GeomFeature.FID);
			}
			dict[DictEntries.ConnectedFids] = arrayList;
		}
		else
		{
			System.Collections.ArrayList arrayList2 = new System.Collections.ArrayList();
			foreach (object key in multiHash.Keys)
			{
				UtilityFeatureClass keyFeatureClass = null;
				// A DBNull class id falls back to the first utility class of the line feature
				// class.
				keyFeatureClass = ((key != DBNull.Value) ? UtilityFeatureClassFactory.GetInstance(lineFeatureClass.Connection, Convert.ToInt64(key)) : UtilityFeatureClassFactory.GetInstances(lineFeatureClass)[0]);
				arrayList2.AddRange(keyFeatureClass.GetUtilityFeaturesFromGeomFeatures(multiHash[key]));
			}
			connectedFids = arrayList2;
		}
		dict[DictEntries.ConnectedLines] = connectedFids;
		dict[DictEntries.ConnectedLinesTestedForDeletion] = true;
		return connectedFids;
	}

	internal static UtilityPointFeatureRules GetInstance(TBConnection connection)
	{
		return Autodesk.Map.IM.FeatureRules.Extensions.GetFeatureRulePlugIn<UtilityPointFeatureRules>(connection);
	}

	/// <summary>
	/// Overwrites any existing entry; null may be stored and is later returned as null.
	/// </summary>
	private void PutCollection<T>(IDataContainer container, DictEntries key, ICollection<T> collection)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		dict[key] = collection;
	}

	/// <summary>
	/// Returns null both when the key is absent and when null was stored; a stored value must be
	/// castable to ICollection&lt;T&gt;.
	/// </summary>
	private ICollection<T> GetCollection<T>(IDataContainer container, DictEntries key)
	{
		IDictionary<DictEntries, object> dict = GetDict(container);
		if (dict.TryGetValue(key, out var value))
		{
			return (ICollection<T>)value;
		}
		return null;
	}

	/// <summary>
	/// Keeps one dictionary per container through the base plug-in's GetValue and SetValue, created
	/// on first use. All caching in this class relies on handlers seeing the same container.
	/// </summary>
	private IDictionary<DictEntries, object> GetDict(IDataContainer container)
	{
		IDictionary<DictEntries, object> dictionary = base.GetValue(container) as IDictionary<DictEntries, object>;
		if (dictionary == null)
		{
			dictionary = new HashMap<DictEntries, object>();
			base.SetValue(container, (object)dictionary);
		}
		return dictionary;
	}

	/// <summary>
	/// Resolves the utility point for a geometry feature through F_CLASS_ID_ATTR. A non-point
	/// class, a missing or DBNull class id, an unknown class, or a utility feature that is not a
	/// point gives null.
	/// </summary>
	private UtilityPoint GetUtilityPointFromGeometryFeature(Feature feature)
	{
		if (feature.FeatureClass.Type != FeatureClassType.Point)
		{
			return null;
		}
		Autodesk.Map.IM.Data.Attribute attribute = ((Row)feature).Attributes["F_CLASS_ID_ATTR"];
		if (attribute == (Autodesk.Map.IM.Data.Attribute)null)
		{
			return null;
		}
		object value = attribute.Value;
		if (attribute.IsDBNull)
		{
			return null;
		}
		UtilityFeatureClass instance = UtilityFeatureClassFactory.GetInstance(feature.FeatureClass.Connection, Convert.ToInt64(value));
		if (instance == null)
		{
			return null;
		}
		return instance.GetUtilityFeature(feature) as UtilityPoint;
	}

	/// <summary>
	/// For a point class, fetches the feature by FID and wraps its utility point in a one-element
	/// array. It returns null for other classes, for a missing feature, or when no utility point
	/// resolves.
	/// </summary>
	private UtilityPoint[] GetUtilityPointsFromFID(FeatureClass fc, long fid)
	{
		if (fc.Type == FeatureClassType.Point)
		{
			Feature feature = fc.GetFeature(fid);
			if (feature == null)
			{
				return null;
			}
			UtilityPoint utilityPointFromGeometryFeature = GetUtilityPointFromGeometryFeature(feature);
			if (utilityPointFromGeometryFeature == null)
			{
				return null;
			}
			return new UtilityPoint[1] { utilityPointFromGeometryFeature };
		}
		if (fc.Type != FeatureClassType.Point)
		{
			return null;
		}
		UtilityFeatureClass instance = UtilityFeatureClassFactory.GetInstance(fc);
		if (instance == null || !instance.IsPoint)
		{
			return null;
		}
		Feature feature2 = fc.GetFeature(fid);
		if (feature2 == null)
		{
			return null;
		}
		UtilityFeature[] utilityFeatures = instance.GetUtilityFeatures(feature2);
		if (utilityFeatures.Length == 0)
		{
			return null;
		}
		UtilityPoint[] utilityPoints = new UtilityPoint[utilityFeatures.Length];
		utilityFeatures.CopyTo((Array)utilityPoints, 0);
		return utilityPoints;
	}

	/// <summary>
	/// Builds one line string through the point from one or two lines and returns the direction of
	/// its tangent at the point. It returns NaN when the combined geometry fails its integrity test
	/// or the tangent cannot be found. Two lines are chained by the first matching end pair,
	/// compared in 2D or 3D by connection dimension.
	/// </summary>
	private double CalculateOrientationAtPoint(UtilityPoint point, UtilityLine ul1, UtilityLine ul2)
	{
		Autodesk.Map.IM.Graphic.LineString line1 = ul1.Line;
		Autodesk.Map.IM.Graphic.LineString line2 = ((ul2 != null) ? ul2.Line : null);
		Autodesk.Map.IM.Graphic.LineString combined = new Autodesk.Map.IM.Graphic.LineString();
		if (line2 == null)
		{
			combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
		}
		else
		{
			double tolerance = ((Table)((UtilityFeature)ul1).GeomFeature.FeatureClass).Tolerance;
			// For example, line1 A→P and line2 P→B give A,P,P,B. Line1 A→P with line2 B→P matches
			// end to end, so line2 is reversed, again giving A,P,P,B. When both lines start at P,
			// line1 is reversed instead.
			if ((((UtilityFeature)ul1).GeomFeature.FeatureClass.Connection.DefaultDimension == 2) ? ((Geometry)line1.EndPoint).Tolerance2DEquals((Geometry)line2.StartPoint, tolerance) : ((Geometry)line1.EndPoint).Tolerance3DEquals((Geometry)line2.StartPoint, tolerance))
			{
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line2);
			}
			else if ((((UtilityFeature)ul1).GeomFeature.FeatureClass.Connection.DefaultDimension == 2) ? ((Geometry)line2.EndPoint).Tolerance2DEquals((Geometry)line1.StartPoint, tolerance) : ((Geometry)line2.EndPoint).Tolerance3DEquals((Geometry)line1.StartPoint, tolerance))
			{
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line2);
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
			}
			else if ((((UtilityFeature)ul1).GeomFeature.FeatureClass.Connection.DefaultDimension == 2) ? ((Geometry)line1.EndPoint).Tolerance2DEquals((Geometry)line2.EndPoint, tolerance) : ((Geometry)line1.EndPoint).Tolerance3DEquals((Geometry)line2.EndPoint, tolerance))
			{
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
				// Reverses a new LineString, so the vertex order of ul2's own geometry is left as
				// it was.
				line2 = new Autodesk.Map.IM.Graphic.LineString((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line2);
				line2.Reverse();
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line2);
			}
			else
			{
				line1 = new Autodesk.Map.IM.Graphic.LineString((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
				line1.Reverse();
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line1);
				combined.AddRange((IEnumerable<Autodesk.Map.IM.Graphic.LinePoint>)line2);
			}
		}
		try
		{
			// An invalid combined line is logged and gives NaN, which makes
			// SetPointOrientation_BIU leave ORIENTATION unchanged.
			combined.TestIntegrity();
		}
		catch (InvalidLineStringGeometryException ex)
		{
			try
			{
				logger.Warn((object)Utilities.App.Properties.Resources.ConcatedGeometryInCalculateOrientationMethodNotValid, ex);
			}
			catch
			{
				logger.Warn((object)Utilities.App.Properties.Resources.ConcatedGeometryInCalculateOrientationMethodNotValid, ex);
			}
			return double.NaN;
		}
		// The tangent is taken with the tolerance of the point's feature class.
		if (combined.GetOrientationOfTangent(point.Point, ((Table)((UtilityFeature)point).GeomFeature.FeatureClass).Tolerance, out var tangentOrientation))
		{
			return tangentOrientation;
		}
		return double.NaN;
	}
}
