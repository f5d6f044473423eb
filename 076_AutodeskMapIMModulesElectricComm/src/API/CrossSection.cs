using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

// ReSharper disable VirtualMemberCallInContructor
namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  /// <summary>
  /// Implementation of the Electric class EL_CS_ORIGIN
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class CrossSection : PointFeatureItem
  {
    [CanBeNull]
    private ISegment segment;

    public const string FEATURE_CLASS_NAME = "EL_CS_ORIGIN";

    [NotNull] private IFeatureItemFetcher featureItemFetcher;

    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_IS_ASYMMETRIC = "IS_ASYMMETRIC";
    public const string ATTRIBUTE_IS_HIDDEN = "IS_HIDDEN";
    public const string ATTRIBUTE_FID_POLE = "FID_POLE";
    public const string ATTRIBUTE_QUALITY = "QUALITY";
    public const string ATTRIBUTE_SCALE = "SCALE";
    public const string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";
    public const string ATTRIBUTE_FID_TOWER = "FID_TOWER";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    private static readonly ILog Log = LogManager.GetLogger(typeof(CrossSection));

    private FeatureGroup featureGroup;
    private TemplateFeature templateFeature;
    private TemplateInstance templateInstance;
    private Dictionary<long, Snappoint> snappointPositionNumberCache;
    private CrossSectionDecorationLine csLegend;
    private ElectricExplorerSettings explorerSettings;

    /// <summary>
    ///   Returns the parent segment of the CrossSection. In the case that the CrossSection is a new feature, the
    ///   segment and
    ///   the connectivity will be determined.
    /// </summary>
    [CanBeNull]
    internal ISegment Segment
    {
      // A null result is not remembered. As long as the segment is missing, every access fetches
      // again.
      get { return segment ?? (segment = GetSegment()); }
    }

    /// <summary>
    ///   Gets an instance of the <see cref="Template"/> class. Null if the crossSection isn't based on a template.
    /// </summary>
    [CanBeNull]
    public Template Template
    {
      get
      {
        FeatureGroup fGroup = FeatureGroup;
        if (fGroup != null)
          if (fGroup.TemplateID.HasValue)
            return Connection.Templates[fGroup.TemplateID.Value];

        return null;
      }
    }

    /// <summary>
    ///   Gets an instance of the <see cref="Template"/> class based on the crossSection feature.
    /// </summary>
    public FeatureGroup FeatureGroup
    {
      get
      {
        if (featureGroup == null)
        {
          FeatureGroupList featureGroupList = Connection.GetFeatureGroupList();
          featureGroup = featureGroupList.GetFeatureGroupOfFeature(FID, FeatureClass.ID);
        }

        return featureGroup;
      }
    }

    /// <summary>
    ///   Gets the template feature
    /// </summary>
    [CanBeNull]
    internal TemplateFeature TemplateFeature
    {
      get
      {
        if (templateFeature != null)
          return templateFeature;

        // The property is marked CanBeNull but throws when there is no feature group. It returns
        // null only when this FID is not a member of the group.
        if (FeatureGroup == null) throw new FeatureGroupNotFoundException();

        foreach (FeatureGroupFeature featureGroupFeature in FeatureGroup.Features)
        {
          if (featureGroupFeature.FeatureFid != FID) continue;
          // This assumes Template is non-null whenever a feature group exists, and that the member
          // row carries a template feature id.
          templateFeature = Template.Features[featureGroupFeature.TemplateFeatureId.Value];
          break;
        }

        return templateFeature;
      }
    }

    /// <summary>
    ///   Gets the template instance of the CrossSection
    /// </summary>
    [CanBeNull]
    internal TemplateInstance TemplateInstance
    {
      get
      {
        if (templateInstance != null)
          return templateInstance;

        // The cached instance is kept even if the feature group changes later.
        if (FeatureGroup == null) throw new FeatureGroupNotFoundException();

        templateInstance = TemplateInstance.GetTemplateInstance(Connection, ElectricHelper.GetInstance(Connection).Map, FeatureGroup);

        return templateInstance;
      }
    }

    /// <summary>
    ///   Gets the affine transformation
    /// </summary>
    [CanBeNull]
    internal AffineTransformation AffineTransformation
    {
      get
      {
        if (TemplateInstance == null) throw new TemplateInstanceNotFoundException();

        // A fresh transformation is calculated on every access. Callers below reverse or rotate
        // the returned object.
        GeometryTransformation geomTrans = TemplateInstance.CalculateGeometryTransformation();

        return geomTrans.AffineTransformation;
      }
    }

    /// <summary>Stores a cache of the snappoint</summary>
    /// <remarks>The key is the position number of the snappoint.</remarks>
    private Dictionary<long, Snappoint> PositionNumberCache
    {
      get
      {
        if (snappointPositionNumberCache != null) return snappointPositionNumberCache;

        // The cache is built once per instance and is never cleared in this class. Snappoints
        // added or renumbered later through another path will not show up here.
        snappointPositionNumberCache = new Dictionary<long, Snappoint>();
        FeatureItemCollection<Snappoint> snappoints = Snappoint.Get(this);
        foreach (Snappoint snapPoint in snappoints)
        {
          // Snappoints that belong to a cross-section duct, meaning nested positions inside a
          // duct, are left out. The cache therefore holds only top-level positions of the
          // template.
          if (snapPoint.CrossSectionDuctFID.HasValue) continue;

          // Every top-level snappoint must have a position number, and position numbers must be
          // unique. Otherwise the whole lookup fails rather than silently picking one.
          if (!snapPoint.PositionNumber.HasValue) throw new NoPositionNumberException(snapPoint.FID);
          if (snappointPositionNumberCache.ContainsKey(snapPoint.PositionNumber.Value)) throw new NotUniquePositionNumberException(snapPoint.PositionNumber.Value);
          snappointPositionNumberCache.Add(snapPoint.PositionNumber.Value, snapPoint);
        }

        return snappointPositionNumberCache;
      }
    }

    /// <summary>
    /// This is the mapping from position number to position order that is used for mirrored
    /// templates. It requires a resolvable segment.
    /// </summary>
    private Dictionary<long, long> PositionNumberToOrderCache
    {
      get
      {
        if (Segment == null)
          throw new InvalidSegmentFidException(string.Format(Resources.exception_InvalidSegmentFid0, SegmentFID));
        return Segment.GetLogicalCrossSection().Templatehelper.PositionNumberToOrderMap;
      }
    }

    internal MathOrientation TemplateOrientation
    {
      get
      {
        if (FeatureGroup == null) throw new FeatureGroupNotFoundException();
        // The false argument is passed as is. The orientation is read from the feature group and
        // converted for the connection.
        return new DocumentOrientation(FeatureGroup.Orientation.Value, Connection.GetUnit(MeasuringUnitType.Angle)).ToMathOrientation();
      }
    }

    internal bool IsMirrored
    {
      get
      {
        if (FeatureGroup == null) throw new FeatureGroupNotFoundException();
        // A null mirror flag counts as not mirrored.
        return FeatureGroup.IsMirrored == true;
      }
    }

    /// <summary>Returns the mirror line of the template</summary>
    [NotNull]
    internal Straight2D MirrorLine
    {
      get
      {
        return GetMirrorLine(Geometry, TemplateOrientation);
      }
    }

    public bool IsEmpty
    {
      get
      {
        FeatureClass snappointFc = Connection.FeatureClasses.Get("EL_SNAPPOINT");
        FeatureClass ductFc = Connection.FeatureClasses.Get("EL_CS_DUCT");
        FeatureClass condFc = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
        if (FeatureGroup == null) throw new FeatureGroupNotFoundException();
        // Every member FID of the group is tried as a snappoint FID. Members of other classes
        // simply return no feature.
        foreach (FeatureGroupFeature featureGroupFeature in FeatureGroup.Features)
        {
          Feature snapPoint = snappointFc.GetFeature(featureGroupFeature.FeatureFid);
          if (snapPoint != null)
          {
            string query = $"FID_SNAPPOINT={snapPoint.FID}";
            // A single duct or conductor on any snappoint makes the cross section non-empty. With
            // no snappoints the result is true.
            if (ductFc.GetFeatureCount(query) > 0)
              return false; // this snappoint has at least one cross section duct

            if (condFc.GetFeatureCount(query) > 0)
              return false; // this snappoint has at least one cross section conductor
          }
        }

        return true;
      }
    }

    /// <summary>
    /// Has the CrossSection segment - or its first ancestor detail cross section - an diverging connectivity?
    /// </summary>
    public bool IsCSLegendNecessary
    {
      get
      {
        if (Segment == null) return false;

        Point closestPoint = GetClosestPointToSegment(false, ((Table)FeatureClass).Tolerance);
        Point onsegment;

        // A legend is needed only when the point of the drawing nearest the segment does not
        // itself lie on the segment.
        return !Segment.IsPointOnSegment(closestPoint, out onsegment);
      }
    }

    public CrossSectionDecorationLine CsLegend
    {
      get
      {
        if (csLegend == null)
        {
          if (FeatureGroup == null) throw new FeatureGroupNotFoundException();
          FeatureClass decorationLineFc = Connection.FeatureClasses.Get("EL_CS_DECORATION_L");
          FeatureItemCollection<CrossSectionDecorationLine> decorationLineCollection = GetCrossSectionDecorationLines();
          // Decoration lines that are members of the template group are part of the drawing
          // itself, so they are removed from the candidates. Whatever remains is the leader line.
          foreach (FeatureGroupFeature featureGroupFeature in FeatureGroup.Features)
          {
            if (featureGroupFeature.FeatureClassId != decorationLineFc.ID) continue;
            foreach (CrossSectionDecorationLine decorationLine in decorationLineCollection)
            {
              if (decorationLine.FID != featureGroupFeature.FeatureFid) continue;
              decorationLineCollection.Remove(decorationLine);
              break;
            }
          }

          // Only the first remaining line is used. If none remains, csLegend stays null and the
          // search repeats on the next access.
          if (decorationLineCollection.Count > 0) csLegend = decorationLineCollection[0];
        }

        return csLegend;
      }
    }

    /// <summary>
    ///   The explorer setting in the explorer dialog...
    /// </summary>
    private ElectricExplorerSettings ExplorerSettings
    {
      get
      {
        if (explorerSettings != null)
          return explorerSettings;

        IElectricHelper electricHelper = Connection.GetElectricHelper();
        // While the explorer is open, its live settings are used so that its current choice takes
        // effect. Otherwise the stored settings are loaded.
        if (electricHelper.ElectricExplorer != null)
          explorerSettings = electricHelper.ExplorerSettings;
        else
          explorerSettings = ElectricExplorerSettings.GetInstance(electricHelper.Connection);

        return explorerSettings;
      }
    }

    /// <summary>Adds new ducts to the crossection</summary>
    /// <param name="segmentDucts">The segmentDucts that should be added.</param>
    /// <remarks>If <paramref name="segmentDucts"/> is an empty enumeration then the returned value must be an empty enumeration, too.</remarks>
    [NotNull]
    internal IList<CrossSectionDuct> AddDucts([NotNull] ICollection<SegmentDuct> segmentDucts)
    {
      if (segmentDucts == null) throw new ArgumentNullException(nameof(segmentDucts));
      // An empty input returns before any snappoints are read. This also avoids the
      // position-number checks in PositionNumberCache.
      if (segmentDucts.Count == 0) return new List<CrossSectionDuct>(0);

      List<KeyValuePair<SegmentDuct, Snappoint>> segmentDuctsSnappoint = new List<KeyValuePair<SegmentDuct, Snappoint>>();
      List<Feature> updatedDuctFeatures = new List<Feature>(segmentDucts.Count);

      // The free snappoints are taken once, sorted by position number. Each one is removed below
      // when used, so ducts without a number take consecutive free positions in ascending order.
      IList<Snappoint> unassignedSnappoints = GetUnassignedSnappoints(true);
      foreach (SegmentDuct segmentDuct in segmentDucts)
      {
        Snappoint snapPoint = null;

        // Both null and -1 mean that no position number was given.
        if (segmentDuct.PositionNumber == null || segmentDuct.PositionNumber.Value == -1)
        {
          // If the position number was not defined, we go with the first free one.
          // Therefore it's basically an error if all of them are already assigned.
          if (unassignedSnappoints.Count == 0)
            throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);

          snapPoint = unassignedSnappoints[0];
        }
        else
          snapPoint = GetSnappoint(segmentDuct.PositionNumber.Value);

        // Building the message reads PositionNumber.Value. This is only reached on the numbered
        // branch, because the unnumbered branch always has a snappoint.
        if (snapPoint == null)
          throw new SnappointNotFoundException(string.Format(
            Resources.exception_PositionNumber0NotFoundOnSegment12, segmentDuct.PositionNumber.Value,
            Segment == null ? Resources.exception_SegmentNoFound : SegmentFID.ToString(),
            Template == null ? Resources.errorMSG_Unkonw : Template.ID.ToString()));

        // A numbered duct can also claim a free snappoint. Removing it here keeps a later
        // unnumbered duct from landing on the same position.
        if (unassignedSnappoints.Contains(snapPoint))
          unassignedSnappoints.Remove(snapPoint);

        // Write new position number to segment duct if necessary
        long? positionNumber = snapPoint.PositionNumber;
        // Adopting the snappoint's number keeps the segment duct in line with where it was placed.
        // Only the ones that changed are written back.
        if (positionNumber != segmentDuct.PositionNumber)
        {
          segmentDuct.PositionNumber = snapPoint.PositionNumber;
          updatedDuctFeatures.Add(segmentDuct.Feature);
        }

        segmentDuctsSnappoint.Add(new KeyValuePair<SegmentDuct, Snappoint>(segmentDuct, snapPoint));
      }

      if (updatedDuctFeatures.Count > 0)
        updatedDuctFeatures[0].FeatureClass.UpdateFeatures(updatedDuctFeatures, false);

      // The write-back happens before the cross-section ducts are created, so the stored position
      // numbers already match the snappoints.
      return AddDucts(segmentDuctsSnappoint);
    }

    /// <summary>Adds new ducts to the crossection</summary>
    /// <param name="segmentDuctsSnapPoint">The segmentDucts and the associated snap point that should be added.</param>
    [NotNull]
    private IList<CrossSectionDuct> AddDucts([NotNull] ICollection<KeyValuePair<SegmentDuct, Snappoint>> segmentDuctsSnapPoint)
    {
      if (segmentDuctsSnapPoint == null) throw new ArgumentNullException(nameof(segmentDuctsSnapPoint));

      List<Feature> updateFeatures = new List<Feature>();
      List<Feature> insertFeatures = new List<Feature>();
      List<CrossSectionDuct> result = new List<CrossSectionDuct>(segmentDuctsSnapPoint.Count);
      foreach (KeyValuePair<SegmentDuct, Snappoint> keyValuePair in segmentDuctsSnapPoint)
      {
        Snappoint snapPoint = keyValuePair.Value;
        SegmentDuct segmentDuct = keyValuePair.Key;
        CrossSectionDuct csDuct;
        FeatureItemCollection<CrossSectionDuct> csDucts = snapPoint.GetCrossSectionDucts();
        // If a cross-section duct already sits at the snappoint, it is re-pointed to this segment
        // duct and updated. No second duct is created, and its geometry and orientation are kept.
        if (csDucts.Count > 0)
        {
          csDuct = csDucts[0];
          csDuct.SegmentDuctFID = segmentDuct.FID;
          // A missing scale attribute falls back to 1.
          csDuct.Scale = Scale ?? 1;
          updateFeatures.Add(csDuct.Feature);
        }
        else
        {
          csDuct = CrossSectionDuct.CreateNew(Connection);
          csDuct.SnappointFID = snapPoint.FID;
          csDuct.CrossSectionFID = FID;
          csDuct.Orientation = snapPoint.Orientation;
          csDuct.SegmentDuctFID = segmentDuct.FID;
          csDuct.Scale = Scale ?? 1;
          double ductOffsetHor, ductOffsetVer;
          segmentDuct.GetOffset(out ductOffsetHor, out ductOffsetVer);
          // The geometry must be set before the insert. The segment duct's stored offset is
          // applied relative to the snappoint.
          ApplyOffset(csDuct, snapPoint, new Vector2D(ductOffsetHor, ductOffsetVer));
          insertFeatures.Add(csDuct.Feature);
        }

        IDuct duct = csDuct.GetDuct();
        if (duct != null && duct.Template != null)
        {
          // This runs before the insert below, on the in-memory duct.
          csDuct.InstantiateTemplate(duct.Template);
          csDuct.InitSubItems();
        }

        result.Add(csDuct);
      }

      if (insertFeatures.Count > 0)
        insertFeatures[0].FeatureClass.InsertFeatures(insertFeatures, false);

      if (updateFeatures.Count > 0)
        updateFeatures[0].FeatureClass.UpdateFeatures(updateFeatures, false);

      // The numbering text is refreshed after every add, because new assignments change which
      // snappoints count.
      UpdatePositionNumberText();
      return result;
    }

    /// <summary>Adds new conductors to the crossection</summary>
    /// <param name="segmentConductors">The collection of segment conductors that should be added.</param>
    [NotNull]
    internal IList<CrossSectionConductor> AddConductors([NotNull] ICollection<SegmentConductor> segmentConductors)
    {
      if (segmentConductors == null) throw new ArgumentNullException(nameof(segmentConductors));
      if (segmentConductors.Count == 0) return new List<CrossSectionConductor>(0);

      List<KeyValuePair<SegmentConductor, Snappoint>> segmentConductorsSnappoint = new List<KeyValuePair<SegmentConductor, Snappoint>>(segmentConductors.Count);
      List<Feature> updateSegmentConductorFeatures = new List<Feature>(segmentConductors.Count);

      // This is the same allocation rule as for ducts: free, empty snappoints in ascending
      // position-number order are consumed one by one.
      var unassignedSnappoints = GetUnassignedSnappoints(true);
      foreach (SegmentConductor segmentConductor in segmentConductors)
      {
        Snappoint snapPoint = null;

        // Both null and -1 mean that no position number was given.
        if (segmentConductor.PositionNumber == null || segmentConductor.PositionNumber.Value == -1)
        {
          // If the position number was not defined, we go with the first free one.
          // Therefore it's basically an error if all of them are already assigned.
          if (unassignedSnappoints.Count == 0) throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);

          snapPoint = unassignedSnappoints[0];
        }
        else
          snapPoint = GetSnappoint(segmentConductor.PositionNumber.Value);

        if (snapPoint == null)
          throw new SnappointNotFoundException(string.Format(
            Resources.exception_PositionNumber0NotFoundOnSegment12, segmentConductor.PositionNumber.Value,
            Segment == null ? Resources.exception_SegmentNoFound : SegmentFID.ToString(),
            Template == null ? Resources.errorMSG_Unkonw : Template.ID.ToString()));

        // Claimed snappoints leave the free list so that later unnumbered conductors skip them.
        if (unassignedSnappoints.Contains(snapPoint))
          unassignedSnappoints.Remove(snapPoint);

        // Write new position number to segment conductor if necessary
        long? positionNumber = snapPoint.PositionNumber;
        // Only conductors whose number changed are written back.
        if (positionNumber != segmentConductor.PositionNumber)
        {
          segmentConductor.PositionNumber = snapPoint.PositionNumber;
          updateSegmentConductorFeatures.Add(segmentConductor.Feature);
        }

        segmentConductorsSnappoint.Add(new KeyValuePair<SegmentConductor, Snappoint>(segmentConductor, snapPoint));
      }

      if (updateSegmentConductorFeatures.Count > 0)
        // All modified feature should have same feature class
        updateSegmentConductorFeatures[0].FeatureClass.UpdateFeatures(updateSegmentConductorFeatures, false);

      return AddConductors(segmentConductorsSnappoint);
    }

    /// <summary>Adds new conductors to the crossection</summary>
    /// <param name="segmentConductorsSnapPoint">The segment conductors and the associated snap point that should be added.</param>
    [NotNull]
    private IList<CrossSectionConductor> AddConductors([NotNull] ICollection<KeyValuePair<SegmentConductor, Snappoint>> segmentConductorsSnapPoint)
    {
      if (segmentConductorsSnapPoint == null) throw new ArgumentNullException(nameof(segmentConductorsSnapPoint));

      List<CrossSectionConductor> result = new List<CrossSectionConductor>(segmentConductorsSnapPoint.Count);
      List<Feature> insertFeatures = new List<Feature>(segmentConductorsSnapPoint.Count);
      foreach (KeyValuePair<SegmentConductor, Snappoint> keyValuePair in segmentConductorsSnapPoint)
      {
        SegmentConductor segConductor = keyValuePair.Key;
        Snappoint snapPoint = keyValuePair.Value;

        // Unlike ducts, conductors always create a new cross-section feature, even if one already
        // sits at the snappoint.
        CrossSectionConductor csCond = CrossSectionConductor.CreateNew(Connection);
        csCond.SnappointFID = snapPoint.FID;
        csCond.SegmentConductorFID = segConductor.FID;
        csCond.CrossSectionFID = FID;
        csCond.Orientation = snapPoint.Orientation;

        double condOffsetHor, condOffsetVer;
        segConductor.GetOffset(out condOffsetHor, out condOffsetVer);
        ApplyOffset(csCond, snapPoint, new Vector2D(condOffsetHor, condOffsetVer));

        insertFeatures.Add(csCond.Feature);
        result.Add(csCond);
      }

      if (insertFeatures.Count > 0)
        insertFeatures[0].FeatureClass.InsertFeatures(insertFeatures, false);

      UpdatePositionNumberText();
      return result;
    }

    /// <summary>
    ///   Adds a new CrossSectionConductor for the specified PoleConductor
    /// </summary>
    /// <param name="poleConductor">The pole conductor</param>
    /// <returns>The created instance of <see cref="CrossSectionConductor" /></returns>
    [NotNull]
    public CrossSectionConductor AddConductor([NotNull] PoleConductor poleConductor)
    {
      if (poleConductor == null) throw new ArgumentNullException(nameof(poleConductor));

      Snappoint snapPoint = null;
      // A pole conductor without a position number is rejected, the same as one whose number has
      // no snappoint.
      if (poleConductor.PositionNumber != null)
        snapPoint = GetSnappoint(poleConductor.PositionNumber.Value);

      if (snapPoint == null)
        throw new SnappointNotFoundException();

      return AddConductor(poleConductor, snapPoint);
    }

    /// <summary>
    ///   Adds a new CrossSectionConductor for the specified TowerConductor
    /// </summary>
    /// <param name="towerConductor">The tower conductor</param>
    /// <returns>The created instance of <see cref="CrossSectionConductor" /></returns>
    [NotNull]
    public CrossSectionConductor AddConductor([NotNull] TowerConductor towerConductor)
    {
      if (towerConductor == null) throw new ArgumentNullException(nameof(towerConductor));

      Snappoint snapPoint = null;
      // A tower conductor without a position number is rejected, the same as one whose number has
      // no snappoint.
      if (towerConductor.PositionNumber != null)
        snapPoint = GetSnappoint(towerConductor.PositionNumber.Value);

      if (snapPoint == null)
        throw new SnappointNotFoundException();

      return AddConductor(towerConductor, snapPoint);
    }

    /// <summary>Create new <c>CrossSectionConductor</c> from <c>PoleConductor</c></summary>
    /// <param name="poleConductor">The pole conductor</param>
    /// <param name="snapPoint">The snap point Where the new <see cref="CrossSectionConductor"/> should be added.</param>
    /// <returns>Returns the created <see cref="CrossSectionConductor"/></returns>
    [NotNull]
    private CrossSectionConductor AddConductor([NotNull] PoleConductor poleConductor, [NotNull] Snappoint snapPoint)
    {
      if (poleConductor == null) throw new ArgumentNullException("poleConductor");
      if (snapPoint == null) throw new ArgumentNullException("snapPoint");

      CrossSectionConductor csCond = CrossSectionConductor.CreateNew(Connection);
      csCond.SnappointFID = snapPoint.FID;
      csCond.PoleConductorFID = poleConductor.FID;
      csCond.CrossSectionFID = FID;
      csCond.Orientation = snapPoint.Orientation;
      // The conductor is placed exactly on the snappoint with no offset, and inserted individually
      // rather than in a batch.
      csCond.Geometry = snapPoint.Geometry;
      csCond.Insert();

      return csCond;
    }

    /// <summary>Create new <c>CrossSectionConductor</c> from <c>TowerConductor</c></summary>
    /// <param name="towerConductor">The tower conductor</param>
    /// <param name="snapPoint">The snap point Where the new <see cref="CrossSectionConductor"/> should be added.</param>
    /// <returns>Returns the created <see cref="CrossSectionConductor"/></returns>
    [NotNull]
    private CrossSectionConductor AddConductor([NotNull] TowerConductor towerConductor, [NotNull] Snappoint snapPoint)
    {
      if (towerConductor == null) throw new ArgumentNullException(nameof(towerConductor));
      if (snapPoint == null) throw new ArgumentNullException(nameof(snapPoint));

      CrossSectionConductor csCond = CrossSectionConductor.CreateNew(Connection);
      csCond.SnappointFID = snapPoint.FID;
      csCond.TowerConductorFID = towerConductor.FID;
      csCond.CrossSectionFID = FID;
      csCond.Orientation = snapPoint.Orientation;
      // This uses the same placement as pole conductors: exactly on the snappoint, inserted
      // individually.
      csCond.Geometry = snapPoint.Geometry;
      csCond.Insert();

      return csCond;
    }

    /// <summary>
    /// Checks whether the position number of all snappoints are corresponds to the kind of position number notation stored in ElectricExplorerSettings.
    /// Updates the position number text if the settings change is similar to simple sequence number.
    /// </summary>
    public void UpdatePositionNumberText()
    {
      // With the None option the stored texts are left as they are.
      if (ExplorerSettings.PositionNumberText == ElectricExplorerSettings.PositionNumberTextOption.None) return;

      if (ExplorerSettings.PositionNumberText == ElectricExplorerSettings.PositionNumberTextOption.SimpleSequenceNumber)
      {
        List<Feature> updateSnapPoints = new List<Feature>(PositionNumberCache.Count);
        SortedList<long, Snappoint> assignedSnapPoints = new SortedList<long, Snappoint>(PositionNumberCache.Count);
        foreach (KeyValuePair<long, Snappoint> keyValuePair in PositionNumberCache)
        {
          // In sequence mode every text is cleared first. This way snappoints that are no longer
          // assigned, or are empty, lose a stale number.
          if (!string.IsNullOrEmpty(keyValuePair.Value.PositionNumberText))
          {
            keyValuePair.Value.PositionNumberText = string.Empty;
            updateSnapPoints.Add(keyValuePair.Value.Feature);
          }

          if (keyValuePair.Value.IsAssigned.Value && !keyValuePair.Value.Empty)
          {
            // The sort key is PositionOrder, falling back to PositionNumber. SortedList.Add throws
            // if two snappoints yield the same key.
            if (keyValuePair.Value.PositionOrder != null)
              assignedSnapPoints.Add(keyValuePair.Value.PositionOrder.Value, keyValuePair.Value);
            else if (keyValuePair.Value.PositionNumber != null)
              assignedSnapPoints.Add(keyValuePair.Value.PositionNumber.Value, keyValuePair.Value);
          }
        }

        // Numbers are dense and start at 1, whatever the gaps in the keys. For example, orders 3,
        // 5 and 9 become the texts "1", "2" and "3".
        long posNum = 1; // Start counting from 1
        foreach (KeyValuePair<long, Snappoint> keyValuePair in assignedSnapPoints)
        {
          {
            keyValuePair.Value.PositionNumberText = posNum.ToString();
            posNum++;
            // A snappoint cleared above and renumbered here is updated only once.
            if (!updateSnapPoints.Contains(keyValuePair.Value.Feature)) updateSnapPoints.Add(keyValuePair.Value.Feature);
          }
        }

        if (updateSnapPoints.Count > 0)
          updateSnapPoints[0].FeatureClass.UpdateFeatures(updateSnapPoints, false);

      }

      if (ExplorerSettings.PositionNumberText == ElectricExplorerSettings.PositionNumberTextOption.PositionOrder)
      {

        IList<Snappoint> snapPoints = GetAssignedSnappoints(false);
        List<Feature> updateSnapPoints = new List<Feature>(snapPoints.Count);

        foreach (Snappoint snapPoint in snapPoints)
        {
          if (string.IsNullOrEmpty(snapPoint.PositionNumberText))
          {
            // A null PositionOrder prints as an empty string, so snappoints without an order keep
            // an empty text.
            if (!string.IsNullOrEmpty(snapPoint.PositionOrder.ToString()))
            {
              snapPoint.PositionNumberText = snapPoint.PositionOrder.ToString();
              updateSnapPoints.Add(snapPoint.Feature);
            }
          }
          else if (!snapPoint.PositionNumberText.Equals(snapPoint.PositionOrder.ToString(), StringComparison.InvariantCultureIgnoreCase))
          {
            snapPoint.PositionNumberText = snapPoint.PositionOrder.ToString();
            updateSnapPoints.Add(snapPoint.Feature);
          }
        }

        if (updateSnapPoints.Count > 0)
          updateSnapPoints[0].FeatureClass.UpdateFeatures(updateSnapPoints, false);
      }
    }

    /// <summary>Swaps the CrossSectionDuct over</summary>
    /// <remarks>Swaps SnappointFID, SegmentDuctFID, DuctDuctFID and Orientation.</remarks>
    /// <param name="csDuct1">The first cross section duct</param>
    /// <param name="csDuct2">The second cross section duct</param>
    internal static void SwapCrossSectionDuct([NotNull] CrossSectionDuct csDuct1, [NotNull] CrossSectionDuct csDuct2)
    {
      if (csDuct1 == null) throw new ArgumentNullException(nameof(csDuct1));
      if (csDuct2 == null) throw new ArgumentNullException(nameof(csDuct2));

      // All five values are swapped in pairs, including the geometry, so each duct takes the
      // other's position. Both features are then saved separately.
      var snappoint = csDuct1.SnappointFID;
      csDuct1.SnappointFID = csDuct2.SnappointFID;
      csDuct2.SnappointFID = snappoint;
      var segmentDuctFID = csDuct1.SegmentDuctFID;
      csDuct1.SegmentDuctFID = csDuct2.SegmentDuctFID;
      csDuct2.SegmentDuctFID = segmentDuctFID;
      var ductDuctFID = csDuct1.DuctDuctFID;
      csDuct1.DuctDuctFID = csDuct2.DuctDuctFID;
      csDuct2.DuctDuctFID = ductDuctFID;
      var orientation = csDuct1.Orientation;
      csDuct1.Orientation = csDuct2.Orientation;
      csDuct2.Orientation = orientation;
      Point geometry = csDuct1.Geometry;
      csDuct1.Geometry = csDuct2.Geometry;
      csDuct2.Geometry = geometry;

      csDuct1.Update();
      csDuct2.Update();
    }

    /// <summary>Moves a duct to a new position in the rotated template area.</summary>
    /// <param name="segDuct">The segment duct which is moved.</param>
    internal void MoveDuct([NotNull] SegmentDuct segDuct)
    {
      // The stored offset of the segment duct is reapplied relative to the duct's current
      // snappoint. The duct stays on the same snappoint.
      CrossSectionDuct csDuct = FindCrossSectionDuct(segDuct);
      double ductOffsetHor, ductOffsetVer;
      segDuct.GetOffset(out ductOffsetHor, out ductOffsetVer);
      Snappoint snappoint = csDuct.GetSnappoint();
      // A duct without a snappoint is left unchanged.
      if (snappoint == null) return;
      ApplyOffset(csDuct, snappoint, new Vector2D(ductOffsetHor, ductOffsetVer));
      csDuct.Update();
    }

    /// <summary>Moves a duct to a new position in the rotated template area.</summary>
    /// <param name="ductDuct">The duct which is moved.</param>
    internal void MoveDuct([NotNull] DuctDuct ductDuct)
    {
      // The stored offset of the nested duct is reapplied relative to the current snappoint.
      CrossSectionDuct csDuct = FindCrossSectionDuct(ductDuct);
      double ductOffsetHor, ductOffsetVer;
      ductDuct.GetOffset(out ductOffsetHor, out ductOffsetVer);
      Snappoint snappoint = csDuct.GetSnappoint();
      if (snappoint == null) return;
      ApplyOffset(csDuct, snappoint, new Vector2D(ductOffsetHor, ductOffsetVer));
      csDuct.Update();
    }

    /// <summary>Moves a duct to a new position in the rotated template area.</summary>
    /// <remarks>The conductors and the different ducts are compared to their PositionNumbers, no longer to their positions.</remarks>
    /// <param name="segmentDuct">The segment duct which is moved.</param>
    /// <param name="newSnapPoint">The new snap point where the duct should be placed.</param>
    internal void MoveDuct([NotNull] SegmentDuct segmentDuct, [NotNull] Snappoint newSnapPoint)
    {
      if (newSnapPoint == null) throw new ArgumentNullException(nameof(newSnapPoint));
      CrossSectionDuct csDuct = FindCrossSectionDuct(segmentDuct);

      // A snappoint without a cross-section duct is a top-level position of the template.
      if (!newSnapPoint.CrossSectionDuctFID.HasValue)
      {
        // If the target is not assigned, the first free, empty snappoint is used instead. The
        // indexer throws if there is none.
        if (!newSnapPoint.IsAssigned.Value)
        {
          IList<Snappoint> position = GetUnassignedSnappoints(true);
          newSnapPoint = position[0];
        }

        segmentDuct.PositionNumber = newSnapPoint.PositionNumber;
        // The offsets are reset so that the duct sits exactly on the new snappoint.
        segmentDuct.OffsetVer = 0.0;
        segmentDuct.OffsetHor = 0.0;
        segmentDuct.Update();
        csDuct.Geometry = newSnapPoint.Geometry;

        csDuct.SnappointFID = newSnapPoint.FID;
        csDuct.Update();
      }
      else
      {
        long ductfid = -1;
        CrossSectionDuct newCrossSectionDuct = newSnapPoint.GetCrossSectionDuct();
        // The target lies inside another duct. The id of the outer duct comes from whichever link
        // that cross-section duct uses.
        if (newCrossSectionDuct.DuctDuctFID.HasValue)
        {
          DuctDuct ductDuct = newCrossSectionDuct.GetDuctDuct();
          ductfid = ductDuct.DuctFID.Value;
        }
        else // it can only be IDuct only when one of them was set (see the first branch of the if)
        {
          SegmentDuct segDuct = newCrossSectionDuct.GetSegmentDuct();
          ductfid = segDuct.DuctFID.Value;
        }

        DuctDuct newDuctDuct = null;
        IDuct duct = segmentDuct.GetDuct();
        FeatureItemCollection<DuctDuct> ductDucts = duct.GetOuterDuctDucts();
        // An existing nesting record for the same duct, outer duct and position is reused before a
        // new one is created.
        foreach (DuctDuct currentDuctDuct in ductDucts)
          if (currentDuctDuct.DuctFID == segmentDuct.DuctFID && currentDuctDuct.OuterDuctFID == ductfid &&
              currentDuctDuct.PositionNumber == newSnapPoint.PositionNumber)
          {
            newDuctDuct = currentDuctDuct;
            break;
          }

        if (newDuctDuct == null)
        {
          // couldn't find one, therefore a new one must be created
          newDuctDuct = DuctDuct.CreateNew(Connection);
          newDuctDuct.DuctFID = segmentDuct.DuctFID;
          newDuctDuct.OffsetHor = 0.0f;
          newDuctDuct.OffsetVer = 0.0f;
          newDuctDuct.OuterDuctFID = ductfid;
          newDuctDuct.PositionNumber = newSnapPoint.PositionNumber;
          newDuctDuct.Insert();
        }

        csDuct.SnappointFID = newSnapPoint.FID;
        csDuct.DuctDuctFID = newDuctDuct.FID;
        // The link switches from the segment duct to the nesting record, so the duct is no longer
        // top-level in this cross section.
        csDuct.SegmentDuctFID = null;
        csDuct.Geometry = newSnapPoint.Geometry;
        csDuct.Update();
      }

      UpdatePositionNumberText();
    }

    /// <summary>Moves a duct to a new position in the rotated template area.</summary>
    /// <remarks>The conductors and the different ducts are compared to their PositionNumbers, no longer to their positions.</remarks>
    /// <param name="ductDuct">The duct which is moved.</param>
    /// <param name="newSnappoint">The new snap point where the duct should be placed.</param>
    internal void MoveDuct([NotNull] DuctDuct ductDuct, [NotNull] Snappoint newSnappoint)
    {
      if (newSnappoint == null) throw new ArgumentNullException(nameof(newSnappoint));

      CrossSectionDuct csDuct = FindCrossSectionDuct(ductDuct);
      Snappoint currSnapPoint = csDuct.GetSnappoint();

      // Moving a nested duct to a top-level position turns it back into a segment duct on this
      // cross section's segment.
      if (!newSnappoint.CrossSectionDuctFID.HasValue)
      {
        if (!newSnappoint.IsAssigned.Value)
        {
          var position = GetUnassignedSnappoints(true);
          newSnappoint = position[0];
        }

        SegmentDuct newSegmentDuct = null;
        IDuct duct = ductDuct.GetDuct();
        FeatureItemCollection<SegmentDuct> segDucts = duct.GetSegmentDucts();
        foreach (SegmentDuct currentSegDuct in segDucts)
          if (currentSegDuct.DuctFID == ductDuct.DuctFID && currentSegDuct.SegmentFID == SegmentFID &&
              currentSegDuct.PositionNumber == newSnappoint.PositionNumber)
          {
            newSegmentDuct = currentSegDuct;
            break;
          }

        // A matching segment duct for this duct, segment and position is reused before a new one
        // is created.
        if (newSegmentDuct == null)
        {
          // couldn't find one, therefore a new one must be created
          newSegmentDuct = SegmentDuct.CreateNew(Connection);
          newSegmentDuct.OffsetHor = 0.0f;
          newSegmentDuct.OffsetVer = 0.0f;
          newSegmentDuct.PositionNumber = newSnappoint.PositionNumber;
          newSegmentDuct.DuctFID = ductDuct.DuctFID;
          newSegmentDuct.SegmentFID = SegmentFID;
          newSegmentDuct.Insert();
        }

        csDuct.Geometry = newSnappoint.Geometry;
        csDuct.DuctDuctFID = null;
        csDuct.SegmentDuctFID = newSegmentDuct.FID;
        csDuct.SnappointFID = newSnappoint.FID;
        csDuct.Update();
        // The numbering is refreshed only on this path. The two paths below return without
        // refreshing it.
        UpdatePositionNumberText();
        return;
      }

      // The target is in the same outer duct as now, so only the position and offsets change and
      // the nesting record is kept.
      if (newSnappoint.CrossSectionDuctFID == currSnapPoint.CrossSectionDuctFID)
      {
        ductDuct.PositionNumber = newSnappoint.PositionNumber;
        ductDuct.OffsetHor = 0.0;
        ductDuct.OffsetVer = 0.0;
        ductDuct.Update();
        csDuct.Geometry = newSnappoint.Geometry;
        csDuct.Update();
        return;
      }

      // The target is in a different outer duct, so the nesting record is moved to that duct.
      long ductfid = -1;
      CrossSectionDuct newCrossSectionDuct = newSnappoint.GetCrossSectionDuct();
      if (newCrossSectionDuct.DuctDuctFID.HasValue)
      {
        DuctDuct newDuctDuct = newCrossSectionDuct.GetDuctDuct();
        ductfid = newDuctDuct.DuctFID.Value;
      }
      else // it can only be IDuct only when one of them was set (see the first branch of the if)
      {
        SegmentDuct newSegDuct = newCrossSectionDuct.GetSegmentDuct();
        ductfid = newSegDuct.DuctFID.Value;
      }

      ductDuct.PositionNumber = newSnappoint.PositionNumber;
      ductDuct.OffsetHor = 0.0;
      ductDuct.OffsetVer = 0.0;
      ductDuct.OuterDuctFID = ductfid;
      ductDuct.Update();
      csDuct.Geometry = newSnappoint.Geometry;
      csDuct.Update();
    }

    /// <summary>Moves a conductor to a new position in the rotated template area.</summary>
    /// <remarks>The conductors and the different ducts are compared to their PositionNumbers, no longer to their positions.</remarks>
    /// <param name="ductConductor">The conductor which is moved.</param>
    /// <param name="newSnappoint">The new snap point where the duct should be placed.</param>
    internal void MoveConductor([NotNull] DuctConductor ductConductor, [NotNull] Snappoint newSnappoint)
    {
      if (newSnappoint == null) throw new ArgumentNullException(nameof(newSnappoint));

      CrossSectionConductor csConductor = FindCrossSectionConductor(ductConductor);
      Snappoint oldSnappoint = csConductor.GetSnappoint();

      // A conductor moved inside a duct keeps its duct record. The DuctFID is changed only when
      // the target belongs to a different duct.
      if (newSnappoint.CrossSectionDuctFID.HasValue)
        if (newSnappoint.CrossSectionDuctFID.Value == oldSnappoint.CrossSectionDuctFID.Value)
        {
          ductConductor.PositionNumber = newSnappoint.PositionNumber;
          ductConductor.OffsetHor = 0.0;
          ductConductor.OffsetVer = 0.0;
          ductConductor.Update();
          csConductor.SnappointFID = newSnappoint.FID;
          csConductor.Geometry = newSnappoint.Geometry;
          csConductor.Update();
        }
        else
        {
          CrossSectionDuct newCrossSectionDuct = newSnappoint.GetCrossSectionDuct();
          long ductfid = ((IFeatureItem)newCrossSectionDuct.GetDuct()).FID;
          ductConductor.PositionNumber = newSnappoint.PositionNumber;
          ductConductor.OffsetHor = 0.0;
          ductConductor.OffsetVer = 0.0;
          ductConductor.DuctFID = ductfid;
          ductConductor.Update();
          csConductor.SnappointFID = newSnappoint.FID;
          csConductor.Geometry = newSnappoint.Geometry;
          csConductor.Update();
        }
      else
      {
        // If the target top-level position is not assigned, the first free, empty snappoint is
        // used. The indexer throws if there is none.
        if (!newSnappoint.IsAssigned.Value)
          newSnappoint = GetUnassignedSnappoints(true)[0];

        if (Segment == null)
          throw new InvalidSegmentFidException(string.Format(Resources.exception_InvalidSegmentFid0, SegmentFID));

        SegmentConductor newSegConductor = null;
        FeatureItemCollection<SegmentConductor> segConductors = Segment.GetSegmentConductors();
        // A matching segment conductor for this conductor and position is reused before a new one
        // is created.
        foreach (SegmentConductor currentSegConductor in segConductors)
          if (currentSegConductor.ConductorFID == ductConductor.ConductorFID &&
              currentSegConductor.PositionNumber == newSnappoint.PositionNumber)
          {
            newSegConductor = currentSegConductor;
            break;
          }

        if (newSegConductor == null)
        {
          newSegConductor = SegmentConductor.CreateNew(Connection);
          newSegConductor.ConductorFID = ductConductor.ConductorFID;
          newSegConductor.PositionNumber = newSnappoint.PositionNumber;
          newSegConductor.SegmentFID = GetSegment().FID;
          newSegConductor.OffsetHor = 0.0;
          newSegConductor.OffsetVer = 0.0;
          newSegConductor.Insert();
        }

        csConductor.SegmentConductorFID = newSegConductor.FID;
        csConductor.SnappointFID = newSnappoint.FID;
        // The link switches from the duct conductor to the segment conductor.
        csConductor.DuctConductorFID = null;
        csConductor.Geometry = newSnappoint.Geometry;
        csConductor.Update();
        UpdatePositionNumberText();
      }
    }

    /// <summary>Moves a conductor to a new position in the rotated template area.</summary>
    /// <remarks>The conductors and the different ducts are compared to their PositionNumbers, no longer to their positions.</remarks>
    /// <param name="segConductor">The conductor which is moved.</param>
    /// <param name="newSnappoint">The new snap point where the duct should be placed.</param>
    internal void MoveConductor([NotNull] SegmentConductor segConductor, [NotNull] Snappoint newSnappoint)
    {
      if (newSnappoint == null) throw new ArgumentNullException(nameof(newSnappoint));

      CrossSectionConductor csConductor = FindCrossSectionConductor(segConductor);
      // The target is top-level, so only the segment conductor's position and offsets change.
      if (!newSnappoint.CrossSectionDuctFID.HasValue)
      {
        if (!newSnappoint.IsAssigned.Value)
        {
          IList<Snappoint> position = GetUnassignedSnappoints(true);
          newSnappoint = position[0];
        }

        segConductor.PositionNumber = newSnappoint.PositionNumber;
        segConductor.OffsetHor = 0.0;
        segConductor.OffsetVer = 0.0;
        segConductor.Update();
        csConductor.SnappointFID = newSnappoint.FID;
        csConductor.Geometry = newSnappoint.Geometry;
        csConductor.Update();
      }
      else
      {
        // The target lies in a duct. The duct id is read from whichever link the target
        // cross-section duct uses.
        long ductfid;
        CrossSectionDuct destinationCrossSectionDuct = newSnappoint.GetCrossSectionDuct();
        if (destinationCrossSectionDuct.DuctDuctFID.HasValue)
        {
          DuctDuct ductDuct = destinationCrossSectionDuct.GetDuctDuct();
          ductfid = ductDuct.DuctFID.Value;
        }
        else
        {
          // it can only be IDuct only when one of them was set (see the first branch of the if)
          SegmentDuct segDuct = destinationCrossSectionDuct.GetSegmentDuct();
          ductfid = segDuct.DuctFID.Value;
        }

        DuctConductor newDuctCond = null;
        IConductor cond = segConductor.GetConductor();
        FeatureItemCollection<DuctConductor> ductConductors = cond.GetDuctConductors();
        // A duct conductor for the same conductor, duct and position is reused before a new one is
        // created.
        foreach (DuctConductor currentDuctCond in ductConductors)
          if (currentDuctCond.ConductorFID == segConductor.ConductorFID && currentDuctCond.DuctFID == ductfid &&
              currentDuctCond.PositionNumber == newSnappoint.PositionNumber)
          {
            newDuctCond = currentDuctCond;
            break;
          }

        if (newDuctCond == null)
        {
          newDuctCond = DuctConductor.CreateNew(Connection);
          newDuctCond.DuctFID = ductfid;
          newDuctCond.ConductorFID = segConductor.ConductorFID;
          newDuctCond.OffsetVer = 0.0;
          newDuctCond.OffsetHor = 0.0;
          newDuctCond.PositionNumber = newSnappoint.PositionNumber;
          newDuctCond.Insert();
        }

        // The link switches from the segment conductor to the duct conductor.
        csConductor.SegmentConductorFID = null;
        csConductor.DuctConductorFID = newDuctCond.FID;
        csConductor.SnappointFID = newSnappoint.FID;
        csConductor.Geometry = newSnappoint.Geometry;
        csConductor.Update();
      }

      UpdatePositionNumberText();
    }

    /// <summary>Moves a conductor to a new position in the rotated template area.</summary>
    /// <param name="segConductor">The conductor which is moved.</param>
    internal void MoveConductor([NotNull] SegmentConductor segConductor)
    {
      // The stored offset is reapplied relative to the current snappoint, and the snappoint itself
      // does not change.
      CrossSectionConductor csConductor = FindCrossSectionConductor(segConductor);
      double condOffsetHor, condOffsetVer;
      segConductor.GetOffset(out condOffsetHor, out condOffsetVer);
      Snappoint snappoint = csConductor.GetSnappoint();
      if (snappoint == null) return;
      ApplyOffset(csConductor, snappoint, new Vector2D(condOffsetHor, condOffsetVer));
      csConductor.Update();
    }

    /// <summary>Moves a conductor to a new position in the rotated template area.</summary>
    /// <param name="ductConductor">The conductor which is moved.</param>
    internal void MoveConductor([NotNull] DuctConductor ductConductor)
    {
      // The stored offset is reapplied relative to the current snappoint, and the snappoint itself
      // does not change.
      CrossSectionConductor csConductor = FindCrossSectionConductor(ductConductor);
      double condOffsetHor, condOffsetVer;
      ductConductor.GetOffset(out condOffsetHor, out condOffsetVer);
      Snappoint snappoint = csConductor.GetSnappoint();
      if (snappoint == null) return;
      ApplyOffset(csConductor, snappoint, new Vector2D(condOffsetHor, condOffsetVer));
      csConductor.Update();
    }

    /// <summary>Finds a similar snappoint of the current crossection</summary>
    /// <param name="snappoint">The snappoint to be used to find a similar one</param>
    /// <returns>
    ///   Returns the similar snappoint in the current crossection, or <code>null</code> if none exists.
    /// </returns>
    [CanBeNull]
    internal Snappoint FindSimilarSnappoint([NotNull] Snappoint snappoint)
    {
      if (snappoint == null) throw new ArgumentNullException(nameof(snappoint));

      // A snappoint of this cross section is returned unchanged.
      if (snappoint.CrossSectionFID == FID) return snappoint;

      // A top-level snappoint is matched by position number alone. This reads
      // PositionNumber.Value, so the number must be set.
      if (!snappoint.CrossSectionDuctFID.HasValue)
        // Find by position number
        return GetSnappoint(snappoint.PositionNumber.Value);

      CrossSectionDuct oldCrossSectionDuct = snappoint.GetCrossSectionDuct();
      Snappoint oldSegmentDuctSnapPoint = oldCrossSectionDuct.GetSnappoint();

      // A nested snappoint matches only when both its own position number and the position number
      // of the snappoint holding its parent duct are equal.
      var csSnaps = GetSnappoints();
      foreach (Snappoint snapPoint in csSnaps)
      {
        if (!snapPoint.CrossSectionDuctFID.HasValue) continue;
        if (snapPoint.PositionNumber != snappoint.PositionNumber) continue;
        CrossSectionDuct csDucts = snapPoint.GetCrossSectionDuct();
        Snappoint curSegmentDuctSnapPoint = csDucts.GetSnappoint();
        if (curSegmentDuctSnapPoint.PositionNumber != oldSegmentDuctSnapPoint.PositionNumber) continue;
        return snapPoint;
      }

      return null;
    }

    /// <summary>
    ///   Retrieves the SnapPoint having the specified PositionNumber.
    /// </summary>
    /// <param name="positionNumber">The position number.</param>
    /// <returns>The instance of <see cref="Snappoint"/>. Null if no snappoint has the specified PositionNumber.</returns>
    [CanBeNull]
    public Snappoint GetSnappoint(long positionNumber)
    {
      // Only top-level snappoints are found here, because nested ones are kept out of the cache.
      if (PositionNumberCache.ContainsKey(positionNumber))
        return PositionNumberCache[positionNumber];

      return null;
    }

    /// <summary>Gets the free snappoints of the cross section</summary>
    /// <param name="onlyEmptyOnes">Filter for empty snappoints only</param>
    /// <returns>Returns a list of unassigned snappoints; empty lists are returned if none were found</returns>
    [NotNull]
    public IList<Snappoint> GetUnassignedSnappoints(bool onlyEmptyOnes)
    {
      // An empty skip list means nothing is skipped.
      return GetUnassignedSnappoints(onlyEmptyOnes, new long[0]);
    }

    /// <summary>Gets the free snappoints of the cross section</summary>
    /// <param name="onlyEmptyOnes">Filter for empty snappoints only</param>
    /// <param name="skipPositionNumbers">An enumerable of position numbers that should be skipped on processing</param>
    /// <returns>Returns a list of unassigned snappoints; empty lists are returned if none were found</returns>
    [NotNull]
    public IList<Snappoint> GetUnassignedSnappoints(bool onlyEmptyOnes, [NotNull] IList<long> skipPositionNumbers)
    {
      if (skipPositionNumbers == null)
        throw new ArgumentNullException(nameof(skipPositionNumbers));

      // The results are sorted by position number, which gives callers using index 0 the lowest
      // free position.
      SortedList<long, Snappoint> result = new SortedList<long, Snappoint>(PositionNumberCache.Count);
      foreach (KeyValuePair<long, Snappoint> pair in PositionNumberCache)
      {
        if (skipPositionNumbers.Contains(pair.Key)) continue;
        Snappoint snappoint = pair.Value;

        // Assigned snappoints are never returned. With onlyEmptyOnes set, only the empty ones
        // among the rest are returned.
        if (snappoint.IsAssigned.Value) continue;
        if (onlyEmptyOnes)
        {
          if (snappoint.Empty)
            result.Add(snappoint.PositionNumber.Value, snappoint);
        }
        else
          result.Add(snappoint.PositionNumber.Value, snappoint);
      }

      // A copy is returned, so callers may remove entries without touching the cache.
      return new List<Snappoint>(result.Values);
    }

    /// <summary>Gets the assigned snappoints of the cross section</summary>
    /// <param name="onlyEmptyOnes">Filter for empty snappoints only</param>
    /// <returns>Returns a list of assigned snappoints; empty lists are returned if none were found</returns>
    [NotNull]
    public IList<Snappoint> GetAssignedSnappoints(bool onlyEmptyOnes)
    {
      // An empty skip list means nothing is skipped.
      return GetAssignedSnappoints(onlyEmptyOnes, new long[0]);
    }

    /// <summary>Gets the assigned snappoints of the cross section</summary>
    /// <param name="onlyEmptyOnes">Filter for empty snappoints only</param>
    /// <param name="skipPositionNumbers">An enumerable of position numbers that should be skipped on processing</param>
    /// <returns>Returns a list of assigned snappoints; empty lists are returned if none were found</returns>
    [NotNull]
    public IList<Snappoint> GetAssignedSnappoints(bool onlyEmptyOnes, [NotNull] IList<long> skipPositionNumbers)
    {
      if (skipPositionNumbers == null)
        throw new ArgumentNullException(nameof(skipPositionNumbers));

      SortedList<long, Snappoint> result = new SortedList<long, Snappoint>(PositionNumberCache.Count);
      foreach (KeyValuePair<long, Snappoint> pair in PositionNumberCache)
      {
        if (skipPositionNumbers.Contains(pair.Key)) continue;
        Snappoint snappoint = pair.Value;

        // Unassigned snappoints are excluded, and the results are sorted by position number.
        if (!snappoint.IsAssigned.Value) continue;

        if (onlyEmptyOnes)
        {
          if (snappoint.Empty)
            result.Add(snappoint.PositionNumber.Value, snappoint);
        }
        else
          result.Add(snappoint.PositionNumber.Value, snappoint);
      }

      // The sorted list's value view is returned, not a copy.
      return result.Values;
    }

    /// <summary>
    ///   Find the CrossSectionDuct, which is connected to the specified segment duct
    /// </summary>
    /// <param name="segDuct">The segment duct to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionDuct" /> which is connected to the specific
    ///   segment duct. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionDuct FindCrossSectionDuct([NotNull] SegmentDuct segDuct)
    {
      if (segDuct == null) throw new ArgumentNullException(nameof(segDuct));

      FeatureItemCollection<CrossSectionDuct> csDucts = GetCrossSectionDucts();
      foreach (CrossSectionDuct csDuct in csDucts)
        if (csDuct.SegmentDuctFID.HasValue && csDuct.SegmentDuctFID == segDuct.FID)
          return csDuct;

      return null;
    }

    /// <summary>
    ///   Find the CrossSectionDuct, which is connected to the specified duct duct
    /// </summary>
    /// <param name="ductDuct">The duct duct to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionDuct" /> which is connected to the specific
    ///   duct duct. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionDuct FindCrossSectionDuct([NotNull] DuctDuct ductDuct)
    {
      if (ductDuct == null) throw new ArgumentNullException(nameof(ductDuct));

      FeatureItemCollection<CrossSectionDuct> csDucts = GetCrossSectionDucts();
      foreach (CrossSectionDuct csDuct in csDucts)
        if (csDuct.DuctDuctFID.HasValue && csDuct.DuctDuctFID == ductDuct.FID)
          return csDuct;

      return null;
    }

    /// <summary>
    ///   Find the CrossSectionDuct, which is connected to the specified duct
    /// </summary>
    /// <param name="duct">The duct to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionDuct" /> which is connected to the specific
    ///   duct. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionDuct FindCrossSectionDuct([NotNull] IDuct duct)
    {
      if (duct == null) throw new ArgumentNullException(nameof(duct));

      ICollection<CrossSectionDuct> csDucts = duct.GetCrossSectionDucts();
      // The search starts from the duct's side and keeps the one that belongs to this cross
      // section.
      foreach (CrossSectionDuct csDuct in csDucts)
        if (csDuct.CrossSectionFID.HasValue && csDuct.CrossSectionFID == FID)
          return csDuct;

      return null;
    }

    /// <summary>
    ///   Find the CrossSectionConductor, which is connected to the specified segment conductor
    /// </summary>
    /// <param name="segConductor">The segment conductor to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionConductor" /> which is connected to the specific
    ///   segment conductor. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionConductor FindCrossSectionConductor([NotNull] SegmentConductor segConductor)
    {
      if (segConductor == null) throw new ArgumentNullException(nameof(segConductor));

      FeatureItemCollection<CrossSectionConductor> csCond = GetCrossSectionConductors();
      foreach (CrossSectionConductor conductor in csCond)
        if (conductor.SegmentConductorFID.HasValue && conductor.SegmentConductorFID == segConductor.FID)
          return conductor;

      return null;
    }

    /// <summary>
    ///   Find the CrossSectionConductor, which is connected to the specified duct conductor
    /// </summary>
    /// <param name="ductConductor">The duct conductor to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionConductor" /> which is connected to the specific
    ///   duct conductor. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionConductor FindCrossSectionConductor([NotNull] DuctConductor ductConductor)
    {
      if (ductConductor == null) throw new ArgumentNullException(nameof(ductConductor));

      FeatureItemCollection<CrossSectionConductor> csCond = GetCrossSectionConductors();
      foreach (CrossSectionConductor conductor in csCond)
        if (conductor.DuctConductorFID.HasValue && conductor.DuctConductorFID == ductConductor.FID)
          return conductor;

      return null;
    }

    /// <summary>
    ///   Find the CrossSectionConductor, which is connected to the specified conductor
    /// </summary>
    /// <param name="conductor">The conductor to be searched.</param>
    /// <returns>
    ///   If found, returns the instance of <see cref="CrossSectionConductor" /> which is connected to the specific
    ///   conductor. Otherwise returns null.
    /// </returns>
    [CanBeNull]
    public CrossSectionConductor FindCrossSectionConductor([NotNull] IConductor conductor)
    {
      if (conductor == null) throw new ArgumentNullException(nameof(conductor));

      FeatureItemCollection<CrossSectionConductor> csCond = conductor.GetCrossSectionConductors();
      // The search starts from the conductor's side and keeps the one that belongs to this cross
      // section.
      foreach (CrossSectionConductor currCond in csCond)
        if (currCond.CrossSectionFID.HasValue && currCond.CrossSectionFID == FID)
          return currCond;

      return null;
    }

    /// <summary>Calculates the offset of a snappermapped cs duct</summary>
    /// <remarks>MUST NOT be called if <see cref="IFeatureItem.IsNew"/> is <c>true</c>.</remarks>
    /// <param name="csDuct">The cross section duct</param>
    /// <returns>The calculated offset</returns>
    public Vector2D DetermineOffset([NotNull] CrossSectionDuct csDuct)
    {
      if (csDuct == null) throw new ArgumentNullException(nameof(csDuct));


      if (TemplateInstance == null)
        return Vector2D.Undefined;

      Point point1 = csDuct.Geometry;

      if (point1 == null) return Vector2D.Undefined;

      Snappoint snappoint = csDuct.GetSnappoint();

      if (snappoint == null) return Vector2D.Undefined;

      Point point2 = snappoint.Geometry;
      if (point2 == null) return Vector2D.Undefined;

      // This is the inverse of ApplyOffset. Both points are taken back into the template frame and
      // rotated a quarter turn. The vector then goes from the snappoint to the duct.
      AffineTransformation affineTransform = AffineTransformation;
      affineTransform.Reverse();
      affineTransform.RotateBy(Math.PI / 2);

      Point2D point2DCSOrigin = affineTransform.Transform(point1.ToPoint2D());
      Point2D point2DSnappointPosition = affineTransform.Transform(point2.ToPoint2D());

      // The first argument of Vector2D is the start point, so the result points from the snappoint
      // to the duct.
      return new Vector2D(point2DSnappointPosition, point2DCSOrigin);
    }

    /// <summary>Calculates the offset of a snap point mapped cs conductor</summary>
    /// <remarks>MUST NOT be called if <see cref="IFeatureItem.IsNew"/> is <c>true</c>.</remarks>
    /// <param name="csConductor">The cross section conductor</param>
    /// <returns>The calculated offset</returns>
    public Vector2D DetermineOffset([NotNull] CrossSectionConductor csConductor)
    {
      if (csConductor == null) throw new ArgumentNullException(nameof(csConductor));

      if (TemplateInstance == null)
        return Vector2D.Undefined;

      Point point1 = csConductor.Geometry;
      if (point1 == null) return Vector2D.Undefined;

      Snappoint snappoint = csConductor.GetSnappoint();

      if (snappoint == null) return Vector2D.Undefined;

      Point point2 = snappoint.Geometry;
      if (point2 == null) return Vector2D.Undefined;

      // This is the same inverse mapping as for ducts: back into the template frame, a quarter
      // turn, and then the vector from the snappoint to the conductor.
      AffineTransformation affineTransform = AffineTransformation;
      affineTransform.Reverse();
      affineTransform.RotateBy(Math.PI / 2);

      Point2D point2DCSOrigin = affineTransform.Transform(point1.ToPoint2D());
      Point2D point2DSnappointPosition = affineTransform.Transform(point2.ToPoint2D());

      return new Vector2D(point2DSnappointPosition, point2DCSOrigin);
    }

    /// <summary>Calculates the new point of the associated cs duct feature given an ofset.</summary>
    /// <remarks>
    ///   This function assumes that the <c>CrossSectionDuct</c> and the <c>Snappoint</c> are already members in a
    ///   template.
    /// </remarks>
    /// <param name="csDuct">The cross section duct feature, which is initialized and hooked up with the tempfeatures table.</param>
    /// <param name="originSnappoint">The origin point.</param>
    /// <param name="offset">The offset.</param>
    /// <returns><c>true</c> on success; <c>false</c> on any inconsistency.</returns>
    public bool ApplyOffset([NotNull] CrossSectionDuct csDuct, [NotNull] Snappoint originSnappoint, Vector2D offset)
    {
      // A non-regular offset returns false before the argument null checks run, so null arguments
      // combined with a bad offset do not throw.
      if (!offset.IsRegular)
        return false;
      if (csDuct == null) throw new ArgumentNullException(nameof(csDuct));
      if (originSnappoint == null) throw new ArgumentNullException(nameof(originSnappoint));

      Point basePoint = originSnappoint.Geometry;
      if (basePoint == null) return false;

      // A zero offset reuses the snappoint geometry directly. This needs no template instance, so
      // it works even when TemplateInstance would be null.
      if (offset.IsNullVector)
      {
        csDuct.Geometry = basePoint;
        return true;
      }

      // Non-zero offsets need the template transform, and the placement fails softly when there is
      // no instance.
      if (TemplateInstance == null) return false;

      AffineTransformation affineTransform = AffineTransformation;
      // The extra quarter turn has the opposite sign for mirrored cross sections. Mirroring
      // reverses the sense of rotation, and this keeps horizontal and vertical offsets on the same
      // visual axes.
      if (IsMirrored)
        affineTransform.RotateBy(Math.PI / 2);
      else
        affineTransform.RotateBy(-Math.PI / 2);

      // The offset is first treated as a point in the template frame and passed through the full
      // transform. The transformed origin is then subtracted, which removes the translation and
      // leaves only rotation, scale and mirroring. For example, under a pure translation by
      // (100,50), the offset (2,0) maps to (102,50), and subtracting (100,50) gives back (2,0).
      Point2D normalizedCrossSectionOffset = new Point2D(offset.X, offset.Y);
      Point2D resultOffset = affineTransform.Transform(normalizedCrossSectionOffset);

      Point2D affineTransformDatum = affineTransform.Transform(Point2D.Origin);

      Vector2D originOffset = new Vector2D(affineTransformDatum, resultOffset);
      Point2D finalPoint = new Point2D(basePoint.ToPoint2D(), originOffset);
      csDuct.Geometry = GeomFactory.Default.BuildGeometry(finalPoint);

      return true;
    }

    /// <summary>Calculates the new point of the associated cs conductor feature given an ofset.</summary>
    /// <remarks>
    ///   This function assumes that the <c>CrossSectionConductor</c> and the <c>Snappoint</c> are already
    ///   members
    ///   in a template.
    /// </remarks>
    /// <param name="csConductor">The cross section duct feature, which is initialized and hooked up with the tempfeatures table.</param>
    /// <param name="originSnappoint">The origin point.</param>
    /// <param name="offset">The offset.</param>
    /// <returns><c>true</c> on success; <c>false</c> on any inconsistency.</returns>
    public bool ApplyOffset([NotNull] CrossSectionConductor csConductor, [NotNull] Snappoint originSnappoint, Vector2D offset)
    {
      if (!offset.IsRegular)
        return false;
      if (csConductor == null) throw new ArgumentNullException(nameof(csConductor));
      if (originSnappoint == null) throw new ArgumentNullException(nameof(originSnappoint));

      Point basePoint = originSnappoint.Geometry;
      if (basePoint == null) return false;

      if (offset.IsNullVector)
      {
        csConductor.Geometry = basePoint;
        return true;
      }

      if (TemplateInstance == null) return false;

      AffineTransformation affineTransform = AffineTransformation;
      // The sign of the quarter turn depends on mirroring, for the same reason as in the duct
      // overload.
      if (IsMirrored)
        affineTransform.RotateBy(Math.PI / 2);
      else
        affineTransform.RotateBy(-Math.PI / 2);

      // This follows the same rule as the duct overload: transform the offset, then subtract the
      // transformed origin, so only rotation, scale and mirroring move the conductor.
      Point2D normalizedCrossSectionOffset = new Point2D(offset.X, offset.Y);
      Point2D resultOffset = affineTransform.Transform(normalizedCrossSectionOffset);

      Point2D affineTransformDatum = affineTransform.Transform(Point2D.Origin);

      Vector2D originOffset = new Vector2D(affineTransformDatum, resultOffset);
      Point2D finalPoint = new Point2D(basePoint.ToPoint2D(), originOffset);
      csConductor.Geometry = GeomFactory.Default.BuildGeometry(finalPoint);

      return true;
    }

    /// <summary>Creates the legend for the current cross section</summary>
    /// <param name="pointOnSegment">The point on the associated segment</param>
    public void CreateCSLegend([NotNull] Point pointOnSegment)
    {
      if (pointOnSegment == null) throw new ArgumentNullException(nameof(pointOnSegment));

      // The leader line runs from the given point to the nearest point of the drawing: either the
      // origin or one of its decoration points.
      Point closestPoint = GetClosestPointToPoint(pointOnSegment, false, ((Table)FeatureClass).Tolerance);
      CreateCSLegend(pointOnSegment, closestPoint);
    }

    public void CreateCSLegend()
    {
      // An absolute calculation uses the stored decoration geometry.
      UpdateCSLegend(false);
    }

    public void UpdateCSLegend(bool usingRelativeGeomCalculation)
    {
      if (Segment == null) return;

      Point closestPoint = GetClosestPointToSegment(usingRelativeGeomCalculation, ((Table)FeatureClass).Tolerance);
      Point segmentPoint;
      // When the nearest drawing point already lies on the segment, no leader is needed and any
      // existing one is removed.
      if (Segment.IsPointOnSegment(closestPoint, out segmentPoint))
      {
        DeleteCSLegend();
        return;
      }
      CreateCSLegend(segmentPoint, closestPoint);
    }

    private void CreateCSLegend([NotNull] Point pointOnSegment, [NotNull] Point closestPoint)
    {
      if (pointOnSegment == null) throw new ArgumentNullException(nameof(pointOnSegment));
      if (closestPoint == null) throw new ArgumentNullException(nameof(closestPoint));

      // At most one leader is kept: the old one is deleted before a new one is created.
      if (CsLegend != null) DeleteCSLegend();

      // When both ends are within the tolerance, no line is created. The old leader has already
      // been deleted at this point.
      if (pointOnSegment.Distance2D(closestPoint) < ((Table)FeatureClass).Tolerance) return;

      CrossSectionDecorationLine crossSectionDecorationLine = CrossSectionDecorationLine.CreateNew(Connection);
      crossSectionDecorationLine.CrossSectionFID = FID;

      LineString lineString = new LineString();
      lineString.Add(new LinePoint(pointOnSegment.X, pointOnSegment.Y, pointOnSegment.Z));
      lineString.Add(new LinePoint(closestPoint.X, closestPoint.Y, closestPoint.Z));
      crossSectionDecorationLine.Geometry = lineString;
      crossSectionDecorationLine.Insert();
      // The new line is cached so that CsLegend does not search again.
      csLegend = crossSectionDecorationLine;
    }

    public void DeleteCSLegend()
    {
      if (CsLegend != null)
      {
        CsLegend.Delete();
        // The field is cleared after the delete, so the next access searches again.
        csLegend = null;
      }
    }

    /// <summary>Returns all decorations points of this crosssection in datum oriented coordinates.</summary>
    /// <returns>The resulting point</returns>
    private ICollection<Point> GetDecorationPoints(bool usingRelativeCalculation)
    {
      List<Point> result = new List<Point>();

      // An absolute calculation reads the saved decoration features. A relative calculation
      // recomputes their positions from the template and the current origin, which helps before
      // the stored decorations are moved.
      if (!usingRelativeCalculation)
      {
        FeatureItemCollection<CrossSectionDecoration> decorations = GetCrossSectionDecorations();
        foreach (CrossSectionDecoration decoration in decorations)
          if (decoration.Geometry is Point) result.Add(decoration.Geometry as Point);
      }
      else
      {
        if (Template == null)
          return result;

        if (Geometry == null)
          throw new CrossSectionException(string.Format(Resources.exception_NullFeature01Geometry, FeatureClass.Caption, FID));

        List<TemplateFeature> decorationFeatures = CsTemplateHelper.GetDecorationPoints(Template, Connection);
        foreach (TemplateFeature feat in decorationFeatures)
        {
          Point decorationPoint = feat.RelativeGeometry as Point;
          if (decorationPoint == null) continue;
          // Subtracting the transformed origin keeps only the rotated and scaled offset, which is
          // then added to this origin's geometry.
          Point2D point2DCSDecoration = AffineTransformation.Transform(decorationPoint.ToPoint2D());
          Point2D point2DCSOrigin = AffineTransformation.Transform(Point2D.Origin);

          Vector2D originOffset = new Vector2D(point2DCSOrigin, point2DCSDecoration);
          Point2D finalPoint = new Point2D(Geometry.ToPoint2D(), originOffset);
          result.Add(finalPoint.ToPoint());
        }
      }

      return result;
    }

    [NotNull]
    private Point GetClosestPointToSegment(bool usingRelativeCalculation, double tolerance)
    {
      if (Geometry == null)
        throw new CrossSectionException(string.Format(Resources.exception_NullFeature01Geometry, FeatureClass.Caption, FID));

      // Without a segment the origin itself is treated as the nearest point.
      if (Segment == null)
        return Geometry;

      string errorMessage;
      if (!Segment.IsValid(false, out errorMessage))
        throw new CrossSectionException(string.Format(Resources.exception_InvalidParentSegment01, Segment.FID, errorMessage));

      // The origin is the starting candidate, so it wins unless a decoration point is nearer to
      // the segment by more than the tolerance.
      Point closestPoint = Geometry;
      ICollection<Point> decorationPoints = GetDecorationPoints(usingRelativeCalculation);
      foreach (Point decorationPoint in decorationPoints)
      {
        Point closestPointOnSegment = Segment.GetClosestPoint(closestPoint);
        Point closestPointOnSegmentForDeocPoint = Segment.GetClosestPoint(decorationPoint);
        double distance = closestPoint.Distance2D(closestPointOnSegment);
        double distanceDecoPoint = decorationPoint.Distance2D(closestPointOnSegmentForDeocPoint);

        // the new point is closer form the segment
        if (distance - distanceDecoPoint > tolerance)
        {
          closestPoint = decorationPoint;
          continue;
        }

        // the equal, check the vertical axis
        if (Math.Abs(distance - distanceDecoPoint) < tolerance)
          if (CloserBottomThan(decorationPoint, closestPoint, AffineTransformation))
            closestPoint = decorationPoint;
      }

      return closestPoint;
    }

    [NotNull]
    private Point GetClosestPointToPoint(Point anchor, bool usingRelativeCalculation, double tolerance)
    {
      if (Geometry == null)
        throw new CrossSectionException(string.Format(Resources.exception_NullFeature01Geometry, FeatureClass.Caption, FID));

      Point closestPoint = Geometry;
      ICollection<Point> decorationPoints = GetDecorationPoints(usingRelativeCalculation);
      foreach (Point decorationPoint in decorationPoints)
      {
        // This follows the same selection rule as GetClosestPointToSegment, but measures the
        // distance to a fixed anchor point instead of the segment.
        double distance = closestPoint.Distance2D(anchor);
        double distanceDecorationPoint = decorationPoint.Distance2D(anchor);

        // the new point is closer form the segment
        if (distance - distanceDecorationPoint > tolerance)
        {
          closestPoint = decorationPoint;
          continue;
        }

        // the equal, check the vertical axis
        if (Math.Abs(distance - distanceDecorationPoint) < tolerance)
          if (CloserBottomThan(decorationPoint, closestPoint, AffineTransformation))
            closestPoint = decorationPoint;
      }

      return closestPoint;
    }

    /// <summary>Creates a new <see cref="CrossSection" /> based on a given <see cref="ISegment" />.</summary>
    /// <param name="segment">The Segment on which the <see cref="CrossSection" /> is mounted.</param>
    /// <param name="insertPoint">The Insert insertPoint of the <see cref="CrossSection" />.</param>
    /// <param name="orientation">The Orientation of the <see cref="CrossSection" />.</param>
    /// <param name="autoMirror">Mirror the <see cref="CrossSection" /> automatically depending on its orientation.</param>
    /// <param name="scaleFactor">The scale of the <see cref="CrossSection" />.</param>
    /// <param name="considerSegment">Consider position of the segment.</param>
    /// <returns>Returns the newly created <see cref="CrossSection" />.</returns>
    [NotNull]
    public static CrossSection New([NotNull] ISegment segment, [NotNull] Point insertPoint,
      MathOrientation orientation, bool autoMirror, double scaleFactor, bool considerSegment)
    {
      if (segment == null) throw new ArgumentNullException(nameof(segment));
      if (insertPoint == null) throw new ArgumentNullException(nameof(insertPoint));

      string errorMessage;
      if (!segment.IsValid(true, out errorMessage))
        throw new CrossSectionException(string.Format(Resources.exception_CantCreateNewCrossSection0, errorMessage));

      // The false argument lets the method decide whether to mirror on its own.
      AffineTransformation af = GetInsertAffineTransform(segment, insertPoint, orientation, autoMirror, scaleFactor, considerSegment, false);

      // Only the Z value of the insert point is kept. X and Y come from the transform.
      return New(segment, af, insertPoint.Z);
    }

    /// <summary>Created a new CrossSection</summary>
    /// <param name="segment">The segment where the cs should be placed on</param>
    /// <param name="trans">The geomtry transformation that should be used</param>
    /// <param name="z">The Z value for the feature</param>
    [NotNull]
    private static CrossSection New([NotNull] ISegment segment, [NotNull] AffineTransformation trans, double z)
    {
      if (segment == null) throw new ArgumentNullException(nameof(segment));
      if (trans == null) throw new ArgumentNullException(nameof(trans));

      TBConnection connection = segment.FeatureClass.Connection;
      DocumentPlugIn docPlugIn = connection.GetTemplatePlugIn();
      // Inserting a template instance requires the feature group tables.
      if (docPlugIn == null || !docPlugIn.FeatureGroupAvailable)
        throw new TemplateMetaTablesNotFoundException(Resources.exception_TemplateMetaTablesNotFoundOrNotLoaded);

      // The cross section always uses the template of the segment.
      TemplateInstance templateInstance = new TemplateInstance(docPlugIn, segment.Template.ID.Value);
      templateInstance.Insert(new GeometryTransformation(trans));

      FeatureClass fcCrossSection = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      FeatureClass fcCsDuct = connection.FeatureClasses.Get("EL_CS_DUCT");
      CrossSection csOrigin = null;

      List<FeatureGroupFeature> fgfCsDucts = new List<FeatureGroupFeature>(templateInstance.FeatureGroup.Features.Count);
      foreach (FeatureGroupFeature fgf in templateInstance.FeatureGroup.Features)
      {
        if (fgf.FeatureClassId == fcCrossSection.ID)
          csOrigin = Get(connection, fgf.FeatureFid);

        // The template's own duct features are removed. The ducts are recreated from the segment's
        // data in InitializeSubItems.
        if (fgf.FeatureClassId == fcCsDuct.ID)
          // store the feature group because removing from featuregroup in the for each loop would ruin it
          fgfCsDucts.Add(fgf);
      }

      // A template without an origin feature is rejected.
      if (csOrigin == null)
        throw new InvalidCrossSectionTemplateException(string.Format(Resources.InvalidCsTemplate0WrongOrignNumber, segment.Template.ID.Value));

      foreach (FeatureGroupFeature fgf in fgfCsDucts)
      {
        templateInstance.FeatureGroup.Features.Remove(fgf);
        fcCsDuct.DeleteFeature(fgf.FeatureFid);
      }

      // SegmentFID must be set first, because the order mapping and the sub-items both resolve the
      // segment through it.
      csOrigin.SegmentFID = segment.FID;
      csOrigin.Scale = trans.CalculateScale();
      // The position order must be set before the sub-items are added. The numbering text
      // refreshed during AddDucts and AddConductors may sort by that order.
      csOrigin.InitializePositionOrder(trans.IsMirror);
      csOrigin.InitializeSubItems();
      csOrigin.Z = z;
      // The origin's attributes are saved once, after the children have been inserted.
      csOrigin.Update();
      return csOrigin;
    }

    /// <summary>Calcualetes the affine transformation needed for inserting a new template point.</summary>
    /// <param name="segment">The geo segment</param>
    /// <param name="insertPoint">The insert insertPoint</param>
    /// <param name="orientation">The orientation</param>
    /// <param name="autoMirror"><c>true</c> if autmirroring is enbaled; otherwise <c>false</c></param>
    /// <param name="scaleFactor">The scale</param>
    /// <param name="considerSegment"><c>true</c> if the segment should be taken into account otherwise <c>false</c></param>
    /// <param name="forceMirror">
    ///   <c>true</c> if the mirror decision should be returned regardless of the other parameters
    ///   <c>false</c> of the result should depend on the other parameters; Typically set this parameter to <c>false</c>
    ///   when calling from an client application.
    /// </param>
    /// <returns>Returns the transformation according to the given parameters</returns>
    [NotNull]
    private static AffineTransformation GetInsertAffineTransform([NotNull] ISegment segment, [NotNull] Point insertPoint,
      MathOrientation orientation, bool autoMirror, double scaleFactor, bool considerSegment, bool forceMirror)
    {
      AffineTransformation affineTransformationFeatureGeometry = GeometryTransformation.ToFeatureGeometry(insertPoint, orientation).AffineTransformation;
      // Scaling is combined only when the factor differs from 1, so a factor of exactly 1.0 leaves
      // the transform untouched.
      if (Math.Abs(scaleFactor - 1.0) > double.Epsilon)
      {
        GeometryTransformation scale = GeometryTransformation.Scale(insertPoint, scaleFactor);
        affineTransformationFeatureGeometry.CombineWith(scale.AffineTransformation);
      }

      MathOrientation orientationAtPoint;
      // closestPoint is computed from the transform before any mirroring below is applied.
      Point closestPoint = GetClosestPoint(segment, affineTransformationFeatureGeometry, insertPoint, out orientationAtPoint);

      Vector2D normalVector = Vector2D.CreateNormalizedVector(orientation.Value);
      Vector2D vectorAtPoint = Vector2D.CreateNormalizedVector(orientationAtPoint.Value);
      bool ductsPointInTheOppositeDirection = normalVector.DotProduct(vectorAtPoint) < 0;

      // This is a negative dot product between the requested direction and the segment direction
      // at the nearest point, which means the directions are more than 90 degrees apart. In that
      // case the orientation is reversed and the method recurses with forceMirror set. Reversing
      // flips the sign of the dot product, so the recursive call does not take this branch again.
      // The throw on forceMirror guards against endless recursion.
      if (ductsPointInTheOppositeDirection)
      {
        if (forceMirror)
          throw new InvalidOperationException("forceMirror is set but the direction is pointing in to the opposite direction");
        orientation = orientation.Reverse();
        return GetInsertAffineTransform(segment, insertPoint, orientation, autoMirror, scaleFactor, considerSegment, true);
      }

      // The template is mirrored when it is forced to be or when auto-mirroring is on and the
      // orientation lies in the upper half-turn. For example, an orientation of 4.0 rad is greater
      // than PI (about 3.14), so it is mirrored, while 2.0 rad is not.
      if (forceMirror || (autoMirror && orientation.Value > Math.PI))
      {
        Straight2D mirrorLine = GetMirrorLine(insertPoint, orientation);
        affineTransformationFeatureGeometry.MirrorAt(mirrorLine);
      }

      // The final instanceation point, is the closest decoration point of the template to the segment
      if (!considerSegment)
        return affineTransformationFeatureGeometry;

      if (closestPoint == insertPoint)
        return affineTransformationFeatureGeometry;

      // This translates by the vector from the transformed closest decoration point to the insert
      // point. The result is that this decoration point lands exactly on the insert point, and
      // with it the rest of the template. For example, a decoration point at (10,4) and an insert
      // point at (10,0) shift everything by (0,-4).
      affineTransformationFeatureGeometry.TranslateBy(new Vector2D(closestPoint.ToPoint2D(), insertPoint.ToPoint2D()));
      return affineTransformationFeatureGeometry;
    }

    /// <summary>Find the closest decoration point of the insertion template to the segment</summary>
    /// <param name="segment">The segment</param>
    /// <param name="affineTransformation">The affine transform</param>
    /// <param name="insertPoint">The insert point</param>
    /// <param name="orientationAtPoint">The orientation at point</param>
    /// <returns>Returns the closest point</returns>
    [NotNull]
    private static Point GetClosestPoint(
      [NotNull] ISegment segment,
      [NotNull] AffineTransformation affineTransformation,
      [NotNull] Point insertPoint,
      out MathOrientation orientationAtPoint)
    {
      List<TemplateFeature> decorationPoints = CsTemplateHelper.GetDecorationPoints(segment.Template, segment.Connection);
      Point closestPoint = segment.GetClosestPoint(insertPoint);

      // orientationAtPoint is assigned before the early return. It must always be set on return,
      // even when the template has no decoration points.
      var nativeOrientationAtPoint = orientationAtPoint = segment.GetOrientationAtPoint(closestPoint);
      if (decorationPoints.Count == 0)
        return insertPoint;

      // The orientation is folded into the range 0..PI. This makes the side test below depend only
      // on the geometry of the line, not on the direction in which the segment was digitised.
      if (nativeOrientationAtPoint.Value > Math.PI)
        nativeOrientationAtPoint = nativeOrientationAtPoint.Reverse();

      Vector2D vectorSegment = Vector2D.CreateNormalizedVector(nativeOrientationAtPoint.Value);
      Vector2D vectorAtInsertPoint = new Vector2D(closestPoint.ToPoint2D(), insertPoint.ToPoint2D());
      // The sign of the 2D cross product tells on which side of the segment the insert point lies.
      // A value of zero, meaning a point on the line, counts as the right side.
      bool rightSideOfPoint = vectorSegment.CrossProduct(vectorAtInsertPoint) <= 0;

      TemplateFeature closestDecorationPoint = GetClosestDecorationPoint(decorationPoints, affineTransformation, insertPoint,
        nativeOrientationAtPoint, rightSideOfPoint, ((Table)segment.FeatureClass).Tolerance);

      if (closestDecorationPoint != null)
      {
        GeometryTransformation tf = new GeometryTransformation(affineTransformation);
        // The decoration point is stored relative to the template, so it must go through the
        // insert transform to get map coordinates.
        return tf.Transform(closestDecorationPoint.RelativeGeometry as Point);
      }

      return insertPoint;
    }

    /// <summary>Finds the closest decoration point of the insertion template to the segment</summary>
    /// <param name="decorationPoints">The decoration points of the template</param>
    /// <param name="affineTrans">The affine transformation that needs to be considered on the decoration points</param>
    /// <param name="closestPoint">The position of the closest point</param>
    /// <param name="segmentOrientation">The orientation of the segment at the closest point position</param>
    /// <param name="tolerance">The tolerance</param>
    /// <param name="onRightSide">Prefer on the right side</param>
    /// <returns>Returns the decoration point</returns>
    [CanBeNull]
    private static TemplateFeature GetClosestDecorationPoint(
      [NotNull] IEnumerable<TemplateFeature> decorationPoints,
      [NotNull] AffineTransformation affineTrans,
      [NotNull] Point closestPoint,
      MathOrientation segmentOrientation,
      bool onRightSide,
      double tolerance)
    {
      // Rotate the transformation preserving the closest point
      AffineTransformation trans = affineTrans.Clone();
      // Rotating about the candidate point by PI/2 minus the segment orientation turns the segment
      // direction onto the vertical axis. After that, X measures the distance across the segment
      // and Y measures the distance along it. The pivot is the point on the segment, so that point
      // does not move.
      trans.RotateBy(closestPoint.ToPoint2D(), Math.PI / 2 - segmentOrientation.Value);
      GeometryTransformation geomTrans = new GeometryTransformation(trans);

      TemplateFeature result = null;
      foreach (TemplateFeature decorationPoint in decorationPoints)
      {
        Point newPoint = geomTrans.Transform(decorationPoint.RelativeGeometry as Point);
        // The closestPoint parameter is reused as the running best point. The first candidate is
        // compared against the point on the segment, and each later candidate against the best
        // point found so far. On the right side a smaller X wins, and on the left side a larger X
        // wins. A candidate must beat the current best by more than the tolerance to replace it.
        if ((onRightSide && closestPoint.X - newPoint.X > tolerance)
          || (!onRightSide && newPoint.X - closestPoint.X > tolerance))
        {
          closestPoint = newPoint;
          result = decorationPoint;
          continue;
        }

        // the equal, check the vertical axis
        if (Math.Abs(newPoint.X - closestPoint.X) < tolerance)
          if (CloserBottomThan(newPoint, closestPoint, trans))
          {
            closestPoint = newPoint;
            result = decorationPoint;
          }
      }

      // The result stays null when no candidate ever beats the starting point on the segment. The
      // caller then falls back to the insert point.
      return result;
    }

    /// <summary>
    ///   checks which of the two points is closer in the vertical direction to the datum coordinate system. Assumes
    ///   that the horizontal axis is rotated to the segment and has been matched with the norn
    /// </summary>
    /// <param name="pt1">The first point</param>
    /// <param name="pt2">The second point</param>
    /// <returns>Returns <c>true</c> if <c>pt1</c> is closer in the vertical direction to the map than <c>pt2</c></returns>
    private static bool CloserBottomThan(Point pt1, Point pt2, AffineTransformation trans)
    {
      // The clone keeps the caller's transform unchanged while it is reversed and rotated. Both
      // points are compared in the same back-transformed frame, where a smaller Y means lower.
      AffineTransformation affTrans = trans.Clone();
      affTrans.Reverse();
      affTrans.RotateBy(Math.PI / 2);
      GeometryTransformation geomTrans = new GeometryTransformation(affTrans);

      Point pt1New = geomTrans.Transform(pt1);
      Point pt2New = geomTrans.Transform(pt2);

      return pt1New.Y < pt2New.Y;
    }

    /// <summary>Inserts all of the children snappoints, ducts and conductors into this crossSection.</summary>
    public void InitializeSubItems()
    {
      if (Segment == null)
        throw new InvalidSegmentFidException(string.Format(Resources.exception_InvalidSegmentFid0, SegmentFID));

      // Ducts are added before conductors.
      FeatureItemCollection<SegmentDuct> segmentDucts = Segment.GetSegmentDucts();
      AddDucts(segmentDucts);
      FeatureItemCollection<SegmentConductor> segconductors = Segment.GetSegmentConductors();
      AddConductors(segconductors);
    }

    /// <summary>Populates the position order of the cs.</summary>
    /// <param name="isMirrored">Indicates whether the crossSection is mirrored.</param>
    public void InitializePositionOrder(bool isMirrored)
    {
      List<Feature> updateFeatures = new List<Feature>();
      IList<Snappoint> snapPoints = GetAssignedSnappoints(false);
      foreach (Snappoint snapPoint in snapPoints)
      {
        // A mirrored template takes the order from the segment's map. Otherwise the order equals
        // the position number. Only snappoints that change are written.
        if (isMirrored)
        {
          if (snapPoint.PositionOrder != PositionNumberToOrderCache[snapPoint.PositionNumber.Value])
          {
            snapPoint.PositionOrder = PositionNumberToOrderCache[snapPoint.PositionNumber.Value];
            updateFeatures.Add(snapPoint.Feature);
          }
        }
        else
        {
          if (snapPoint.PositionOrder != snapPoint.PositionNumber)
          {
            snapPoint.PositionOrder = snapPoint.PositionNumber;
            updateFeatures.Add(snapPoint.Feature);
          }
        }
      }

      if (updateFeatures.Count > 0)
        updateFeatures[0].FeatureClass.UpdateFeatures(updateFeatures, false);
    }

    /// <summary>Checks whether the template can be rotated to the given orientation</summary>
    /// <param name="orientation">The orientation; Likely the orientation of the underlying segment</param>
    /// <remarks>CrossSections can only rotate within the limit of around 180 degrees</remarks>
    public bool CanBeRotatedTo(MathOrientation orientation)
    {
      if (Segment == null)
        // Compatibility mode: Template existed before the segment, therefore the orientation was determined in graphical operation
        return true;

      MathOrientation segmentOrientationAtPoint = GetDefaultOrientation(Segment);
      // The difference is brought into the range 0 to 2 PI and then shifted into (-PI, PI].
      // Rotations of 90 degrees or more either way are refused. For example, with a segment at 0:
      // a request of 6.11 rad becomes -0.17 rad and is allowed, while 1.75 rad is refused.
      double difference = Conversion.NormalizeAzimuth(orientation.Value - segmentOrientationAtPoint.Value, MathOrientation.MeasuringUnit);
      if (difference > Math.PI)
        difference -= Math.PI * 2;

      if (difference <= -Math.PI / 2 || difference >= Math.PI / 2)
        return false;

      return true;
    }

    /// <summary>
    ///   Mirrors the crossSection at origin.
    /// </summary>
    public void Mirror()
    {
      CommonFeatureRules cfr = CommonFeatureRules.GetFeatureRules(Connection);
      // Validation of moves is suspended while the whole group is mirrored, and the previous state
      // is restored in finally.
      bool suspendValidateCs = cfr.SuspendMoveInCrossSection();
      try
      {
        Point mirrorOrigin = new Point(MirrorLine.Point.X, MirrorLine.Point.Y);
        Point mirrorOrigin2 = new Point(mirrorOrigin.X + MirrorLine.DirectingVector.X, mirrorOrigin.Y + MirrorLine.DirectingVector.Y);

        if (TemplateInstance == null) throw new TemplateInstanceNotFoundException();
        // The template is mirrored first. The position order and the orientation of each duct are
        // then adjusted to match.
        TemplateInstance.MirrorAt(mirrorOrigin, mirrorOrigin2, null);

        MirrorPositionOrder();

        FeatureItemCollection<CrossSectionDuct> ductCollection = GetCrossSectionDucts();
        foreach (CrossSectionDuct duct in ductCollection)
          duct.MirrorAtLongitudinal();
      }
      finally
      {
        cfr.ResumeMoveInCrossSection(suspendValidateCs);
      }
    }

    [NotNull]
    private static Straight2D GetMirrorLine(Point point, MathOrientation templateOrientation)
    {
      Vector2D normalVector = Vector2D.CreateNormalizedVector(templateOrientation.Value);
      // The mirror line runs through the point, at right angles to the template orientation.
      normalVector.TurnByQuarterClockwise();
      return new Straight2D(point.ToPoint2D(), normalVector);
    }

    /// <summary>Mirrors the position order.</summary>
    private void MirrorPositionOrder()
    {
      // Only symmetric templates renumber their order when mirrored. A missing flag is treated
      // like an asymmetric one.
      if (IsAsymmetric == null || IsAsymmetric.Value)
        return;

      IList<Snappoint> snapPoints = GetAssignedSnappoints(false);
      List<Feature> updateFeatures = new List<Feature>(snapPoints.Count);

      foreach (Snappoint snapPoint in snapPoints)
      {
        // IsMirrored is read after the template has been mirrored, so the new state decides the
        // order.
        snapPoint.PositionOrder = IsMirrored
          ? PositionNumberToOrderCache[snapPoint.PositionNumber.Value]
          : snapPoint.PositionNumber;
        updateFeatures.Add(snapPoint.Feature);
      }

      if (updateFeatures.Count > 0)
        updateFeatures[0].FeatureClass.UpdateFeatures(updateFeatures, false);

      UpdatePositionNumberText();
    }

    /// <summary>
    ///   Gets the default orientation.
    /// </summary>
    public MathOrientation GetDefaultOrientation([CanBeNull] ISegment seg)
    {
      // Without a segment the orientation points straight up, at PI/2.
      MathOrientation defaultOrientation = new MathOrientation(Math.PI / 2, false);
      if (seg == null)
        return defaultOrientation;

      defaultOrientation = seg.GetOrientationAtPoint(Geometry);

      // A mirrored template faces the opposite way, so a half turn is added.
      if (IsMirrored)
        defaultOrientation = new MathOrientation(defaultOrientation.Value + Math.PI, false);

      return defaultOrientation;
    }

    /// <summary>
    /// Deletes the Feature that owns this Row object in the database.
    /// </summary>
    public void Delete(bool quiet)
    {
      TemplateRules templateRules = FeatureRules.Extensions.GetFeatureRulePlugIn<TemplateRules>(Connection);
      List<long> fids = new List<long>();
      try
      {
        // In quiet mode the other group members are protected, so that template rules do not act
        // on them while the origin is deleted.
        if (quiet)
        {
          if (FeatureGroup != null)
          {
            foreach (FeatureGroupFeature fgf in FeatureGroup.Features)
            {
              fids.Add(fgf.FeatureFid);
            }

            templateRules.ProtectFeatures(fids);
          }
        }
        base.Delete();
      }
      finally
      {
        // Unprotect always runs, even with an empty list or after a failure.
        templateRules.UnProtectFeatures(fids);
      }
    }

    /// <summary>
    /// Is it allowed to perform the given operations on this feature/this featureClass?
    /// </summary>
    /// <param name="operations">The operations (at least one!) to be checked</param>
    /// <returns>true, if all of the operations are allowed</returns>
    public override bool IsDatabaseOperationAllowed(params PrivilegeType[] operations)
    {
      // An operation is allowed only when it is allowed on the origin and on every class that
      // makes up a cross section.
      bool valid = base.IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_CS_DECORATION").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_CS_DECORATION_L").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_CS_DUCT").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_CS_ORIGIN_TBL").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      valid = Connection.FeatureClasses.Get("EL_SNAPPOINT").IsDatabaseOperationAllowed(operations);
      if (!valid)
        return false;

      return true;
    }

    /// <summary>
    /// Returns an instance of the CrossSection for the given Feature.
    /// </summary>
    /// <param name="feature">The Feature</param>
    /// <returns>
    /// An instance of CrossSection
    /// or null if <paramref name="feature"/> is not a instance of the class <c>EL_CS_ORIGIN</c>
    /// </returns>
    public static CrossSection Get([CanBeNull] Feature feature)
    {
      return IsValidFeature(feature) ? new CrossSection(feature) : null;
    }

    /// <summary>
    /// Gets a list of <see cref="FeatureClass"/> which have to be selectable in order for allowing the map to retrieve <see cref="CrossSection"/>s using Map.Get.
    /// </summary>
    /// <param name="connection">The database connection</param>
    /// <returns>Returns a list of valid source feature classes</returns>
    [NotNull]
    public static IList<FeatureClass> GetMapSelectableFeatureClasses([NotNull] TBConnection connection)
    {
      if (connection == null)
        throw new ArgumentNullException(nameof(connection));

      FeatureClass originFc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      FeatureClass decorationFc = connection.FeatureClasses.Get("EL_CS_DECORATION");
      FeatureClass decorationLineFc = connection.FeatureClasses.Get("EL_CS_DECORATION_L");
      FeatureClass labelFc = connection.FeatureClasses.Get("EL_CS_ORIGIN_TBL");
      FeatureClass snappointFc = connection.FeatureClasses.Get("EL_SNAPPOINT");

      var featureClasses = new List<FeatureClass>()
      {
        originFc, originFc.LabelFeatureClass,
        decorationFc, decorationFc.LabelFeatureClass,
        decorationLineFc, decorationLineFc.LabelFeatureClass,
        labelFc,
        snappointFc, snappointFc.LabelFeatureClass,
      };

      // remove fc from list that are not in the connection
      while (featureClasses.Remove(null))
      {
      }

      return featureClasses;
    }

    /// <summary>
    /// Returns a list of <see cref="CrossSection"/>s to which the specified features belong
    /// </summary>
    /// <param name="features">The map selected features</param>
    /// <returns>Returns a list of crosssection, empty if none were found</returns>
    [NotNull]
    public static IList<CrossSection> GetCrossSectionsFromSelectableFeatureClasses([NotNull] IList<Feature> features)
    {
      if (features == null) throw new ArgumentNullException(nameof(features));
      if (features.Count == 0) return new CrossSection[] { };

      IFeatureItemFetcher featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(features[0].FeatureClass.Connection, "ElectricFeatureFetcher", true);
      if (featureItemFetcher == null)
        throw new InvalidOperationException("Feature fetcher is not registered");

      // note that we initialize the queue to respect the capacity of the input features;
      // a queue can grow any time thus its intial size is not importan
      Queue<IFeatureItem> queue = new Queue<IFeatureItem>(features.Count);
      Autodesk.Map.IM.Collections.Generic.HashSet<long> doneHashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
      List<CrossSection> result = new List<CrossSection>(features.Count);
      List<Feature> insertLabelFeatures = new List<Feature>();

      foreach (Feature feature in features)
      {
        // Features are sorted into three groups. Origins are taken directly. Label rows without an
        // item are resolved through their parent later. Everything else is queued and traced up to
        // its cross section.
        IFeatureItem featureItem = feature.GetFeatureItem(featureItemFetcher);
        if (featureItem is CrossSection)
        {
          // return this cs
          CrossSection crossSection = (CrossSection)featureItem;
          result.Add(crossSection);
          doneHashSet.Put(crossSection.FID);
        }
        else if (featureItem == null && feature.FeatureClass.Type == FeatureClassType.Label)
        {
          // collect label features that has parent fid but no feature item.
          // because when this label was left as is in the package, none of the
          // features are created
          // this identify when the source are the symbols or the label without actual subtype features
          insertLabelFeatures.Add(feature);
        }
        else if (featureItem != null)
          queue.Enqueue(featureItem);
      }

      while (queue.Count > 0)
      {
        IFeatureItem featureItem = queue.Dequeue();
        // The done set keeps each cross section and sub-item from being processed twice.
        if (featureItem == null || doneHashSet.Contains(featureItem.FID)) continue;

        if (featureItem is CrossSection)
        {
          // we have a cs here unfortunately not from the right feature class
          // this one came from the label of the primary key field
          CrossSection crossSection = (CrossSection)featureItem;
          result.Add(crossSection);
          doneHashSet.Put(crossSection.FID);
        }
        else if (featureItem is ICrossSectionSubitem)
        {
          // so we have an cs feature
          ICrossSectionSubitem subItem = (ICrossSectionSubitem)featureItem;

          doneHashSet.Put(subItem.FID);

          // Sub-items lead to their origin, which is queued and added on a later pass.
          if (subItem.CrossSectionFID != null)
            if (!doneHashSet.Contains(subItem.CrossSectionFID.Value))
              queue.Enqueue(subItem.GetCrossSection());
        }
      }
      MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> primaryKeyFidsHashMultiHash = new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);
      foreach (Feature labelFeature in insertLabelFeatures)
      {
        // a label feature will have an featureitem that has parent fid -> ok
        LabelFeatureItem labelFeatureItem = LabelFeatureItem.Get(labelFeature);
        if (labelFeatureItem != null)
        {
          if (labelFeatureItem.ParentFID != null)
          {
            // Parents that have already been handled are skipped. The rest are grouped by parent
            // class so each class is fetched once.
            if (!doneHashSet.Contains(labelFeatureItem.ParentFID.Value))
              primaryKeyFidsHashMultiHash.PutValue(labelFeature.FeatureClass.ParentFeatureClass, labelFeatureItem.ParentFID.Value);
          }
        }
      }

      foreach (var entry in primaryKeyFidsHashMultiHash)
      {
        // The parent features are resolved by the same method recursively. Labels are not expected
        // among them.
        FeatureList mapSelectableLabelFeatures = entry.Key.GetFeatures(false, entry.Value);
        // now as we have the parents for each in in mapSelectableLabelFeatures
        // we can put them into the result
        foreach (CrossSection cs in GetCrossSectionsFromSelectableFeatureClasses(mapSelectableLabelFeatures))
        {
          result.Add(cs);
          doneHashSet.Put(cs.FID);
        }
      }

      return result;
    }

    /// <summary>
    /// Create a new instance of type <see cref="CrossSection"/> using the given <see cref="Feature"/>
    /// as its base.
    /// </summary>
    /// <param name="feature">A feature of type <c>EL_CS_ORIGIN</c></param>
    public CrossSection([NotNull] Feature feature)
      : base(feature)
    {
    }

    /// <summary>
    /// Gets the <see cref="IFeatureItemFetcher"/> which can be used
    /// to create instances of Feature-API-Classes.
    /// </summary>
    [NotNull]
    public IFeatureItemFetcher FeatureItemFetcher
    {
      get
      {
        // The fetcher is created lazily and kept for the life of this instance.
        if (featureItemFetcher == null)
          featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
        return featureItemFetcher;
      }
    }
    /// <summary>
    /// Gets the value of the attribute with the name <c>DATE_CREATION</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueDateTime;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
        // Null writes a database null.
        if (value.HasValue)
        {
          attribute.Value = value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>IS_ASYMMETRIC</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_ASYMMETRIC)]
    public bool? IsAsymmetric
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_ASYMMETRIC);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_ASYMMETRIC);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>IS_HIDDEN</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HIDDEN)]
    public bool? IsHidden
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HIDDEN);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueBool;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HIDDEN);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>FID_POLE</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_POLE)]
    public long? PoleFID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_POLE);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_POLE);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>QUALITY</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUALITY)]
    public long? Quality
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>SCALE</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SCALE)]
    public double? Scale
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SCALE);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueDouble;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SCALE);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>FID_SEGMENT</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SEGMENT)]
    public long? SegmentFID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>FID_TOWER</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TOWER)]
    public long? TowerFID
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueLong;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER);
        if (value.HasValue)
        {
          attribute.Value = value.Value;
        }
        else
        {
          attribute.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets the value of the attribute with the name <c>USER_FLAG</c>.<br />
    /// <b>Remarks:</b> This is an optional property.
    /// </summary>
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    [CanBeNull]
    public string UserFlag
    {
      get
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        if (attribute.IsDBNull)
          return null;
        return attribute.ValueString;
      }
      set
      {
        Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        attribute.Value = value;
      }
    }

    /// <summary>
    /// Gets the attribute value of the relationship named <c>POLE_ALL_CROSS_SECTION_ALL</c>.
    /// </summary>
    /// <returns>Returns the related <see cref="IPole"/>, null if not found.</returns>
    [CanBeNull]
    public IPole GetPole()
    {
      return !PoleFID.HasValue ? null : FeatureItemFetcher.GetFeatureItem<IPole>(PoleFID.Value);
    }

    /// <summary>
    /// Gets the attribute value of the relationship named <c>SEGMENT_ALL_CROSS_SECTION_ALL</c>.
    /// </summary>
    /// <returns>Returns the related <see cref="ISegment"/>, null if not found.</returns>
    [CanBeNull]
    public ISegment GetSegment()
    {
      return !SegmentFID.HasValue ? null : FeatureItemFetcher.GetFeatureItem<ISegment>(SegmentFID.Value);
    }

    /// <summary>
    /// Gets the attribute value of the relationship named <c>TOWER_ALL_CROSS_SECTION_ALL</c>.
    /// </summary>
    /// <returns>Returns the related <see cref="ITower"/>, null if not found.</returns>
    [CanBeNull]
    public ITower GetTower()
    {
      return !TowerFID.HasValue ? null : FeatureItemFetcher.GetFeatureItem<ITower>(TowerFID.Value);
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="CrossSectionConductor"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_CONDUCTOR_CS_ORIGIN</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="CrossSectionConductor"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<CrossSectionConductor> GetCrossSectionConductors()
    {
      FeatureItemCollection<CrossSectionConductor> result = Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>(Connection, "EL_CS_CONDUCTOR", "FID_CS_ORIGIN", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="CrossSectionConductor"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_CONDUCTOR_CS_ORIGIN</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="CrossSectionConductor"/>. Must return 0 when none are found.</returns>
    public long GetCrossSectionConductorsCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_CS_ORIGIN", FID));
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="CrossSectionDecorationLine"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_DECORATION_L_CS_ORIGIN</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="CrossSectionDecorationLine"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<CrossSectionDecorationLine> GetCrossSectionDecorationLines()
    {
      FeatureItemCollection<CrossSectionDecorationLine> result = Get<CrossSectionDecorationLine, FeatureItemCollection<CrossSectionDecorationLine>>(Connection, "EL_CS_DECORATION_L", "FID_CS_ORIGIN", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="CrossSectionDecorationLine"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_DECORATION_L_CS_ORIGIN</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="CrossSectionDecorationLine"/>. Must return 0 when none are found.</returns>
    public long GetCrossSectionDecorationLinesCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_DECORATION_L");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_CS_ORIGIN", FID));
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="CrossSectionDecoration"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_DECORATION_CS_ORIGIN</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="CrossSectionDecoration"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<CrossSectionDecoration> GetCrossSectionDecorations()
    {
      FeatureItemCollection<CrossSectionDecoration> result = Get<CrossSectionDecoration, FeatureItemCollection<CrossSectionDecoration>>(Connection, "EL_CS_DECORATION", "FID_CS_ORIGIN", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="CrossSectionDecoration"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CS_DECORATION_CS_ORIGIN</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="CrossSectionDecoration"/>. Must return 0 when none are found.</returns>
    public long GetCrossSectionDecorationsCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_DECORATION");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_CS_ORIGIN", FID));
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="CrossSectionDuct"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CROSS_SECTION_DUCT_CS_ORIGIN</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="CrossSectionDuct"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts()
    {
      FeatureItemCollection<CrossSectionDuct> result = Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(Connection, "EL_CS_DUCT", "FID_CS_ORIGIN", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="CrossSectionDuct"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_CROSS_SECTION_DUCT_CS_ORIGIN</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="CrossSectionDuct"/>. Must return 0 when none are found.</returns>
    public long GetCrossSectionDuctsCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_DUCT");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_CS_ORIGIN", FID));
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="CrossSectionLabel"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_LBL_CS_ORIGIN_TBL_PARENT</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="CrossSectionLabel"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<CrossSectionLabel> GetCsOriginLabels()
    {
      FeatureItemCollection<CrossSectionLabel> result = Get<CrossSectionLabel, FeatureItemCollection<CrossSectionLabel>>(Connection, "EL_CS_ORIGIN_TBL", "FID_PARENT", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="CrossSectionLabel"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_LBL_CS_ORIGIN_TBL_PARENT</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="CrossSectionLabel"/>. Must return 0 when none are found.</returns>
    public long GetCsOriginLabelsCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_ORIGIN_TBL");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_PARENT", FID));
    }

    /// <summary>
    /// Gets a collection of related instances of <see cref="Snappoint"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_SNAPPOINT_CS_ORIGIN</c>
    /// </summary>
    /// <returns>A collection of related instances of <see cref="Snappoint"/>. Must return an empty connection when none are found.</returns>
    [NotNull]
    public FeatureItemCollection<Snappoint> GetSnappoints()
    {
      FeatureItemCollection<Snappoint> result = Get<Snappoint, FeatureItemCollection<Snappoint>>(Connection, "EL_SNAPPOINT", "FID_CS_ORIGIN", FID);
      return result;
    }

    /// <summary>
    /// Gets the number of related instances of <see cref="Snappoint"/>.<br/>
    /// Relationship: <c>CS_ORIGIN_SNAPPOINT_CS_ORIGIN</c>
    /// </summary>
    /// <returns>The number of related instances of <see cref="Snappoint"/>. Must return 0 when none are found.</returns>
    public long GetSnappointsCount()
    {
      FeatureClass fc = Connection.FeatureClasses.Get("EL_SNAPPOINT");
      return fc.GetFeatureCount(string.Format(@"""{0}"" = {1}", "FID_CS_ORIGIN", FID));
    }/// <summary>
     /// Indicates that a feature class belongs to the class EL_CS_ORIGIN.
     /// </summary>
     /// <param name="featureClass">The feature class to check</param>
     /// <returns>true, if the class is is an instance of EL_CS_ORIGIN.</returns>
    protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
    {
      if (featureClass == null)
      {
        Log.Debug("argument is null");
        return false;
      }
      if (Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
      }
      // The class name is compared case-insensitively.
      return string.Equals(FEATURE_CLASS_NAME,featureClass.Name,StringComparison.InvariantCultureIgnoreCase);
    }
    
    /// <summary>
    /// Indicates that the given Feature is a instance of the Feature Class EL_CS_ORIGIN.
    /// </summary>
    /// <param name="feature">The Feature to check</param>
    /// <returns>true, if feature is instance of EL_CS_ORIGIN</returns>
    public static bool IsValidFeature([CanBeNull] Feature feature)
    {
      if (feature == null)
      {
        Log.Debug("argument is null");
        return false;
      }
      if (Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      }
      // The feature class name is compared case-insensitively.
      return string.Equals(FEATURE_CLASS_NAME,feature.FeatureClass.Name,StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Creates a new (in-memory only) Instance of CrossSection
    /// </summary>
    /// <exception cref="ObjectDisposedException">If connection is disposed.</exception>
    /// <param name="connection">The valid connection object.</param>
    /// <returns>A new in-memory instance of CrossSection</returns>
    [NotNull]
    public static CrossSection CreateNew([NotNull] TBConnection connection)
    {
      if (connection == null) throw new ArgumentNullException(nameof(connection));

      FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      // The feature exists only in memory until it is inserted.
      Feature feature = fc.CreateFeature();
      return new CrossSection(feature);
    }
    
    /// <summary>
    /// Returns an instance of the CrossSection for the given connection.
    /// </summary>
    /// <param name="connection">The connection to be used.</param>
    /// <param name="fid">The FID of the feature in the database.</param>
    /// <returns>
    /// An instance of CrossSection
    /// or null if a feature with the given FID does not exist within the given feature class.
    /// </returns>
    [CanBeNull]
    public static CrossSection Get([NotNull] TBConnection connection, long fid)
    {
      if (connection == null) throw new ArgumentNullException(nameof(connection));

      FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      Feature feature = fc.GetFeature(fid);
      // A null return means no feature with this FID exists in the class.
      return feature != null ? new CrossSection(feature) : null;
    }

    /// <summary>
    /// Returns an instance of the CrossSection for the given connection and the given FID.
    /// </summary>
    /// <param name="connection">The connection to be used.</param>
    /// <param name="fids">The FID of the feature in the database.</param>
    /// <returns>
    /// An instance of CrossSection
    /// or null if a feature with the given FID does not exist within the given feature class.
    /// </returns>
    [NotNull]
    public static FeatureItemCollection<CrossSection> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
    {
      return Get<CrossSection, FeatureItemCollection<CrossSection>>(connection, FEATURE_CLASS_NAME, fids);
    }
  }
}
