/*
 * Loads the survey field points that one calculation project uses, filtered by the list type given
 * at construction, and keeps lookup caches over them. The constructor checks its arguments and
 * calls LoadList, which asks the database-specific SurveyDALSupportCommon for a set of field point
 * FIDs, fetches the matching TB_SUR_FIELD_POINT features and wraps each one in a SurveyFieldPoint.
 * There are three caches: by FID, by main point FID and by identifier. The first two are built
 * together on the first lookup, and the identifier cache is built on its own when first needed.
 * The insert, remove and set hooks keep the caches in step with the list. FidDictionary returns
 * only the FID set for a filter, without loading any rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
  /// <summary> Collection of SurveyField Points </summary>
  public class SurveyFieldPoints:RowWrapperListBase<SurveyFieldPoint, SurveyFieldPoint.DataColumnDefinition>
  {
    /// <summary>
    /// Kept for LoadList, which uses it to reach the DAL support and the field point table; it is
    /// also passed to every SurveyFieldPoint created here.
    /// </summary>
    private TBConnection connection = null;
    private SurveyCalculationProject surCalculationProject = null;
    /// <summary>
    /// With None, LoadList returns at once, so the list starts empty.
    /// </summary>
    private SurveyFieldPointsTypeList surFieldPointType = SurveyFieldPointsTypeList.None;

    /// <summary>Dictionary with all survey points. Key = FID of the survey point</summary>
    private Dictionary<long, SurveyFieldPoint> surFieldPointFIDCache = null;
    /// <summary>
    /// Covers surFieldPointFIDCache and surFieldPointPerMain together. The identifier cache does
    /// not use this flag; it counts as unbuilt while its field is null.
    /// </summary>
    private bool cacheLoad = false;
    /// <summary>Dictionary with all survey points
    /// Key = Fid Mainpoint</summary>
    private MultiHashMap<long, SurveyFieldPoint, List<SurveyFieldPoint>>  surFieldPointPerMain = null;
    /// <summary>
    /// Maps each identifier to every point that carries it, so several points can share one
    /// identifier. Null means the cache has not been built yet.
    /// </summary>
    private MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> surFieldPointPerIdentifier = null;

    /// <summary>
    /// Obsolete with the error flag set, so any reference to this constant or to the builders below
    /// stops compilation. Loading goes through SurveyDALSupportCommon instead.
    /// </summary>
    [Obsolete("Not in use anymore.", true)]
    //Select the FIDFieldPoint that are by a measurement used.
    const string SQLFieldPointFIDs = @"FID IN (
  SELECT DISTINCT pointfid FROM (
  SELECT fpm.FID pointfid
    FROM TB_SUR_FIELD_POINT fpm,
         TB_SUR_MEASURE m,
         TB_SUR_MEASURE_ELEMENT me,
         TB_SUR_SESSION s
  WHERE
  fpm.FID = m.FID_FIELD_POINT AND
  m.FID = me.FID_MEASURE AND
  m.FID_SESSION = s.FID AND
  s.FID_PROJECT = {0}
  UNION ALL
  SELECT fps.FID pointfid
    FROM TB_SUR_FIELD_POINT fps,
         TB_SUR_MEASURE m,
         TB_SUR_MEASURE_ELEMENT me,
         TB_SUR_SESSION s
  WHERE
  m.FID = me.FID_MEASURE AND
  m.FID_SESSION = s.FID AND
  s.fid_field_point = fps.fid AND
  s.FID_PROJECT = {0})
  )";

    /// <summary>
    /// Placeholders: {0} is the project FID, {1} a type condition and {2} an active condition, both
    /// ending in AND. Each point is reported as its main point FID when it has one, otherwise as
    /// its own FID.
    /// </summary>
    [Obsolete("Not in use anymore.", true)]
    //search the Fidfieldpoints (FID) of the use measurements that are grouped as side measurement
    const string SQLMainFieldPointFIDs = @"FID IN (
  SELECT DISTINCT pointfid FROM (
  SELECT case when fpm.FID_MAIN_POINT is NULL then fpm.FID else fpm.FID_MAIN_POINT end pointfid
    FROM TB_SUR_FIELD_POINT fpm,
         TB_SUR_MEASURE m,
         TB_SUR_MEASURE_ELEMENT me,
         TB_SUR_SESSION s
  WHERE
  fpm.FID = m.FID_FIELD_POINT AND
  m.FID = me.FID_MEASURE AND
  m.FID_SESSION = s.FID AND
  {2} --ACTIVE = 1 AND
  {1} --PLANI_TYPE = 1 AND
  s.FID_PROJECT = {0}
  UNION ALL
  SELECT case when fps.FID_MAIN_POINT is NULL then fps.FID else fps.FID_MAIN_POINT end pointfid
    FROM TB_SUR_FIELD_POINT fps,
         TB_SUR_MEASURE m,
         TB_SUR_MEASURE_ELEMENT me,
         TB_SUR_SESSION s
  WHERE
  m.FID = me.FID_MEASURE AND
  m.FID_SESSION = s.FID AND
  s.fid_field_point = fps.fid AND
  {2} --ACTIVE = 1 AND
  {1} --PLANI_TYPE = 1 AND
  s.FID_PROJECT = {0})
  )";

    /// <summary>
    /// Stays -1 only until the constructor copies in the project's FID.
    /// </summary>
    private long calculationProjectFID = -1;

    /// <summary> Constructor </summary>
    /// <param name="connection">Connection</param>
    /// <param name="calculationProject">Calculation project</param>
    /// <param name="type">Type of fieldpoints collection</param>
    public SurveyFieldPoints(TBConnection connection, SurveyCalculationProject calculationProject, SurveyFieldPointsTypeList type)
    {
      this.connection = connection;
      // A connection that is not null but is not open also raises ArgumentNullException here.
      if ( connection == null || connection.State != System.Data.ConnectionState.Open )
      {
        throw new ArgumentNullException("connection",Properties.Resources.NullTBSurveyUserForConnecting);
      }
      
      if (calculationProject == null)
      {
        throw new ArgumentNullException("calculationProject is null");
      }
      // The FID is copied at construction, so CalculationProjectFID keeps this value.
      this.calculationProjectFID = calculationProject.FID;
      surCalculationProject = calculationProject;
      surFieldPointType = type;
      // Runs last because LoadList reads surFieldPointType, surCalculationProject and connection,
      // which must all be set first.
      LoadList();
    }

    /// <summary> Get the FID of the Calc project that is used for load the fieldpoints,</summary>
    public long CalculationProjectFID
    {
      get { return calculationProjectFID; }
    }

    public SurveyFieldPointsTypeList FieldPointsType
    {
      get { return surFieldPointType; }
    }


    /// <summary>
    /// Checks if the survey point fid is in the dictionary.
    /// </summary>
    /// <param name="surFieldPointFID"></param>
    /// <returns></returns>
    public bool Contains(long surFieldPointFID)
    {
      // long.MinValue marks a point that has not been stored yet. Such points never go into the
      // FID cache, so the method returns false without building the caches.
      if (surFieldPointFID == long.MinValue)
        return false;
      // On the first lookup, both the FID cache and the main point cache are built from the
      // current list contents.
      if (!cacheLoad)
        LoadDictionaryCache();
      return surFieldPointFIDCache.ContainsKey(surFieldPointFID);
    }

    /// <summary>
    /// Find survey point of the dictionary.
    /// </summary>
    /// <param name="surFieldPointFID"></param>
    /// <returns></returns>
    public SurveyFieldPoint this[long surFieldPointFID]
    {
      get
      {
        if (!cacheLoad)
          LoadDictionaryCache();
        SurveyFieldPoint surFieldPointFound;
        // TryGetValue leaves the out value null on a miss, so an unknown FID returns null instead
        // of throwing.
        surFieldPointFIDCache.TryGetValue(surFieldPointFID, out surFieldPointFound);
        return surFieldPointFound;
      }
      
    }

    /// <summary>
    /// Check if a MainPoint exist.
    /// </summary>
    /// <param name="surMainPointFID"></param>
    /// <returns></returns>
    public bool ContainsMainpoint(long surMainPointFID)
    {
      if (surMainPointFID == long.MinValue)
        return false;
      if (!cacheLoad)
        LoadDictionaryCache();
      // Main points have a key under their own FID. Side points appear under their MainPointFID
      // key.
      return surFieldPointPerMain.ContainsKey(surMainPointFID);
    }

    /// <summary>
    /// Returns the group filed under a main point FID: the main point plus every point grouped
    /// under it in list order. Returns null when no such group exists.
    /// </summary>
    public ICollection<SurveyFieldPoint> PointCollection(long surMainPointFID )
    {
      if (!cacheLoad)
          LoadDictionaryCache();
      ICollection<SurveyFieldPoint> values;
      surFieldPointPerMain.TryGetValue(surMainPointFID, out values);
      return values;
    }
    
    /// <summary>
    /// Find point in input data via its identifier.
    /// </summary>
    /// <param name="identifier">Contains the identifier.</param>
    /// <returns></returns>
    public ICollection<SurveyFieldPoint> PointCollectionPerIdentifier(string identifier)
    {
      // A null or empty identifier is rejected before the cache is touched.
      if (string.IsNullOrEmpty(identifier))
      {
        throw new ArgumentNullException("identifier");
      }

      // Built only on demand here and independent of cacheLoad. Once built, addPointToCache and
      // removePointFromCache keep it up to date.
      if (surFieldPointPerIdentifier == null)
      {
        LoadIdentifierDictionaryCache();
      }

      ICollection<SurveyFieldPoint> values;
      surFieldPointPerIdentifier.TryGetValue(identifier, out values);
      return values;
    }

    /// <summary>
    /// Drops all three caches. The next lookup rebuilds them from whatever the list holds at that
    /// time.
    /// </summary>
    public void ClearCache()
    {
      surFieldPointFIDCache = null;
      surFieldPointPerMain = null;
      cacheLoad = false;
      surFieldPointPerIdentifier = null;
    }

    internal void FieldPointChanged(SurveyFieldPoint sfp)
    {
      // Raises ItemChanged with the point's current index so that ListChanged listeners learn
      // which row was edited.
      int index = this.IndexOf(sfp);
      this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
    }

    private void LoadDictionaryCache()
    {
      // The current item count is used as the initial capacity of both maps.
      int count = Count;
      //setup dictionary with survey points, per survey point
      if (surFieldPointFIDCache == null)
        surFieldPointFIDCache = new Dictionary<long, SurveyFieldPoint>(count);
      else
        surFieldPointFIDCache.Clear();

      //setup dictionary with survey points. Which is filtered per main survey point
      if (surFieldPointPerMain == null)
        surFieldPointPerMain = new MultiHashMap<long, SurveyFieldPoint, List<SurveyFieldPoint>>(count, ContainerManipulators.ListManipulator<SurveyFieldPoint>.Instance);
      else
        surFieldPointPerMain.Clear();

      // Every point goes into the main point map. Only points that are already stored (FID not
      // long.MinValue) go into the FID map. Example: main point 10 with side points 11 and 12
      // (MainPointFID 10) gives FID keys 10, 11, 12 and one group 10 → [10, 11, 12].
      foreach (SurveyFieldPoint fieldPoint in this)
      {
        //only add new survey fieldpoint to the cache that already exist in the database.
        if (fieldPoint.FID != long.MinValue)
          surFieldPointFIDCache.Add(fieldPoint.FID, fieldPoint);

        //check if the fieldpoint is a mainpoint.
        if (fieldPoint.IsMainPoint)
        {
          // A main point heads its own group, keyed by its own FID.
          surFieldPointPerMain.AddValue(fieldPoint.FID, fieldPoint);
        }
        else
        {
          // A side point joins the group of the point it names as its main point.
          surFieldPointPerMain.AddValue(fieldPoint.MainPointFID, fieldPoint);
        }
      }
      // Set only after both maps are filled. If an exception occurs partway, the flag stays false,
      // and the next call clears the maps and starts again.
      cacheLoad = true;
    }

    private void LoadIdentifierDictionaryCache()
    {
      int count = this.Count;
      if (surFieldPointPerIdentifier == null)
      {
        // Created with a different container manipulator from the main point map. The maps are
        // reused and cleared on a rebuild rather than reallocated.
        surFieldPointPerIdentifier = new MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>>(count, ContainerManipulators.CollectingListManipulator<SurveyFieldPoint>.Instance);
      }
      else
      {
        surFieldPointPerIdentifier.Clear();
      }

      foreach (SurveyFieldPoint fieldPoint in this)
      {
        // Points with a null identifier are left out of this cache.
        if (fieldPoint.Identifier != null)
        {
          surFieldPointPerIdentifier.AddValue(fieldPoint.Identifier, fieldPoint);
        }       
      }
    }


    /// <summary>
    /// If a plani type is given, it takes precedence over an alti type; if both are empty, the type
    /// condition is null. Example: (5, true, "1", null) fills {0}=5, {1}="PLANI_TYPE = 1 AND ",
    /// {2}="ACTIVE = 1 AND".
    /// </summary>
    [Obsolete("Not in use anymore.", true)]
    private static string buildWhereClause(long fidCalculationProject,bool onlyActiveMesures, string planiType, string altiType)
    {
      string active = null;
      if ( onlyActiveMesures )
        active = "ACTIVE = 1 AND";

      string plani = null;
      if ( planiType != null && planiType != string.Empty )
      {
        plani = string.Format("PLANI_TYPE = {0} AND ", planiType);
      }
      else if ( altiType != null && altiType != string.Empty )
      {
        plani = string.Format("ALTI_TYPE = {0} AND ", altiType);
      }
      return string.Format(SQLMainFieldPointFIDs, fidCalculationProject, plani, active);
    }

    [Obsolete("Not in use anymore.", true)]
    private static string buildWhereClauseAll(long fidCalculationProject)
    {
      return string.Format(SQLFieldPointFIDs, fidCalculationProject);
    }

    [Obsolete("Not in use anymore.", true)]
    private static string buildWhereClausePlaniActive(long fidCalculationProject, string planiType)
    {
      return buildWhereClause(fidCalculationProject, true, planiType, null);
    }

    [Obsolete("Not in use anymore.", true)]
    private static string buildWhereClauseAltiActive(long fidCalculationProject, string altiType)
    {
      return buildWhereClause(fidCalculationProject, true, null, altiType);
    }

    /// <summary>
    /// Initializes the SurveyFieldPointList.
    /// </summary>
    private void LoadList()
    {
      // For None, nothing is queried. FidDictionary likewise returns an empty set for None.
      if (surFieldPointType == SurveyFieldPointsTypeList.None)
      {
        return;
      }

      try
      {
        // The support object comes from the connection for its database type. If none is
        // registered, an UnexpectedException is thrown, and it then passes through the catch below
        // like any other error.
        if (!connection.TryGetDbSpecificInstance<SurveyDALSupportCommon>(out var support))
        {
          throw new UnexpectedException("No survey DAL support is register.");
        }

        // The feature class is looked up once and shared by every branch.
        var table = connection.FeatureClasses["TB_SUR_FIELD_POINT"];
        // Every branch follows the same steps: get a FID set from the support, select the features
        // whose FID is in that set, wrap each one and call Add. The branches differ only in the
        // support method called (planimetry or altimetry) and the PointCalcType passed (Fixpoint,
        // MoveableFixpoint or New).
        switch (surFieldPointType)
        {
          case SurveyFieldPointsTypeList.All:
            {
              // All is the only case with no PointCalcType; it asks for every used field point FID
              // of the project.
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetAllUsedFieldPointsFidOfProject(surCalculationProject);

              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                SurveyFieldPoint surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                // Add triggers OnInsertComplete, which sets ParentCalcProject. During the initial
                // load no cache is built yet, so addPointToCache changes nothing.
                Add(surfieldPoint);
              }

              break;
            }

          case SurveyFieldPointsTypeList.PlanimetryFixActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.Fixpoint);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                SurveyFieldPoint surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                Add(surfieldPoint);
              }

              break;
            }

          case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.MoveableFixpoint);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                SurveyFieldPoint surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                Add(surfieldPoint);
              }
            }
            break;
          case SurveyFieldPointsTypeList.PlanimetryNewActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.New);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                SurveyFieldPoint surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                Add(surfieldPoint);
              }
            }
            break;
          case SurveyFieldPointsTypeList.AltimetryFixActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedAltimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.Fixpoint);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                SurveyFieldPoint surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                Add(surfieldPoint);
              }
            }
            break;
          case SurveyFieldPointsTypeList.AltimetryMoveableActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedAltimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.MoveableFixpoint);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                var surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                this.Add(surfieldPoint);
              }
            }
            break;
          case SurveyFieldPointsTypeList.AltimetryNewActive:
            {
              Autodesk.Map.IM.Collections.Generic.HashSet<long> fieldPointFids = support.GetActiveUsedAltimetryFieldPointsFidOfProject(surCalculationProject, PointCalcType.New);
              var fieldPoints = table.GetFeatures(new QField(table.Attributes["FID"]).In(fieldPointFids));
              foreach (var surfieldPointRow in fieldPoints)
              {
                var surfieldPoint = new SurveyFieldPoint(connection, surfieldPointRow);
                this.Add(surfieldPoint);
              }
            }
            break;
          default:
            // An unhandled enum value ends up in the catch below like any other exception.
            throw new NotSupportedException();
        }
      }
      catch (Exception ex)
      {
        // When IsNoCritical returns false, the exception is rethrown unchanged. Otherwise it is
        // wrapped in a LoadLayerObjectsException that names SurveyFieldPoint.
        if (!ex.IsNoCritical())
        {
          throw;
        }
        else
        {
          throw new LoadLayerObjectsException(ex, "SurveyFieldPoint");
        }
      }
    }

    /// <summary>
    /// Updates only caches that already exist; unbuilt caches will pick the point up from the list
    /// when they are built. The FID and main point maps change only if they are loaded and the
    /// point is stored. Their ContainsKey and ContainsValue checks prevent a second insert of the
    /// same point from adding a duplicate entry.
    /// </summary>
    private void addPointToCache(SurveyFieldPoint surFieldPointInsert)
    {
      //If the survey point already exists in the database, then add the point to the dictionaries
      if (cacheLoad && surFieldPointInsert.FID != long.MinValue)
      {
        if (!surFieldPointFIDCache.ContainsKey(surFieldPointInsert.FID))
          surFieldPointFIDCache.Add(surFieldPointInsert.FID, surFieldPointInsert);

        // The group key is chosen the same way as in LoadDictionaryCache, so later lookups and
        // removals find the point.
        long mainpointFID = surFieldPointInsert.IsMainPoint ? surFieldPointInsert.FID : surFieldPointInsert.MainPointFID;

        if (!surFieldPointPerMain.ContainsValue(mainpointFID, surFieldPointInsert))
        {
          surFieldPointPerMain.AddValue(mainpointFID, surFieldPointInsert);
        }
      }

      // The identifier cache is updated only if it has been built. Unlike the other two maps, it
      // has no duplicate check here.
      if (surFieldPointPerIdentifier != null &&
          surFieldPointInsert.Identifier != null)
      {
        surFieldPointPerIdentifier.AddValue(surFieldPointInsert.Identifier, surFieldPointInsert);
      }
    }

    /// <summary>
    /// Builds the FID and main point caches first if they are not loaded, so both maps exist before
    /// they are edited below.
    /// </summary>
    private void removePointFromCache(SurveyFieldPoint surFieldPointToRemove)
    {
      if (!cacheLoad)
        this.LoadDictionaryCache();
      //If the survey point already exists in the database, then remove the point to the dictionaries
      if (surFieldPointFIDCache.ContainsKey(surFieldPointToRemove.FID))
        surFieldPointFIDCache.Remove(surFieldPointToRemove.FID);

      // The same group key rule as on insert.
      long mainpointFID = surFieldPointToRemove.IsMainPoint ? surFieldPointToRemove.FID : surFieldPointToRemove.MainPointFID;

      if (surFieldPointPerMain.ContainsKey(mainpointFID))
      {
        ICollection<SurveyFieldPoint> surFieldPoints = surFieldPointPerMain[mainpointFID];
        // Four cases: a main point alone drops its group; a side point is removed from its group;
        // a main point with one side point makes that point standalone; a main point with several
        // side points promotes the first side point, in group order, to head the group.
        if (surFieldPointToRemove.IsMainPoint && surFieldPoints.Count == 1)
        {
          surFieldPointPerMain.Remove(mainpointFID);
        }
        else if (!surFieldPointToRemove.IsMainPoint)
        {
          if (surFieldPointPerMain.ContainsValue(mainpointFID, surFieldPointToRemove))
          {
            surFieldPointPerMain.RemoveValue(mainpointFID, surFieldPointToRemove);
          }
        }
        else if (surFieldPointToRemove.IsMainPoint && surFieldPoints.Count == 2)
        {
          foreach (var surFieldPoint in surFieldPoints)
          {
            if (!surFieldPoint.IsMainPoint)
            {
              // With a count of 2, the group holds the main point and exactly one side point, so
              // the loop stops after that point. Its main point link is cleared to long.MinValue
              // and it is regrouped under its own FID. Example: 10 → [10, 11] becomes 11 → [11].
              surFieldPoint.MainPointFID = long.MinValue;
              surFieldPointPerMain.AddValue(surFieldPoint.FID, surFieldPoint);
              break;
            }
          }
          surFieldPointPerMain.Remove(mainpointFID);
        }
        else if (surFieldPointToRemove.IsMainPoint && surFieldPoints.Count > 2)
        {
          // Example: removing 10 from 10 → [10, 11, 12]. Point 11 has its link cleared and is
          // filed under 11. Point 12 is re-linked to 11 through SetMainPoint and filed under 11.
          // Key 10 is then removed, leaving 11 → [11, 12].
          SurveyFieldPoint surFieldPointNewMainPoint = null;
          foreach (var surFieldPoint in surFieldPoints)
          {
            if (!surFieldPoint.IsMainPoint)
            {
              if (surFieldPointNewMainPoint == null)
              {
                surFieldPointNewMainPoint = surFieldPoint;
                surFieldPoint.MainPointFID = long.MinValue;
              }
              else
              {
                surFieldPoint.SetMainPoint(surFieldPointNewMainPoint);
              }
              // The promoted point is assigned on the first side point the loop meets, so
              // surFieldPointNewMainPoint is set before this line uses its FID.
              surFieldPointPerMain.AddValue(surFieldPointNewMainPoint.FID, surFieldPoint);
            }
          }
          surFieldPointPerMain.Remove(mainpointFID);
        }
      }

      if (surFieldPointPerIdentifier != null && surFieldPointToRemove.Identifier != null)
      {
        // Only this point is dropped; other points that share the identifier stay in the entry.
        if (surFieldPointPerIdentifier.ContainsValue(surFieldPointToRemove.Identifier, surFieldPointToRemove))
        {
          surFieldPointPerIdentifier.RemoveValue(surFieldPointToRemove.Identifier, surFieldPointToRemove);
        }
      }

    }

    /// <summary>
    /// method to return a collection of points
    /// that are added and removed again to determine the total points in a surveyprojectsession.
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="surveyCalculationProject"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static Autodesk.Map.IM.Collections.Generic.HashSet<long> FidDictionary([NotNull] TBConnection connection, [NotNull] SurveyCalculationProject surveyCalculationProject, SurveyFieldPointsTypeList filter)
    {
      // The result is an FID set that uses the Int64 comparer.
      var retDictionary = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
      // None returns the empty set before any argument check, so for None even a null connection
      // or project is accepted.
      if (filter == SurveyFieldPointsTypeList.None)
      {
        return retDictionary;
      }

      if (connection == null || connection.State != System.Data.ConnectionState.Open)
      {
        throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
      }

      if (surveyCalculationProject == null)
      {
        throw new ArgumentNullException("surveyCalculationProject");
      }

      // Uses the same support lookup as LoadList, and the switch below maps each filter to the
      // same support call as the matching LoadList branch.
      if (!connection.TryGetDbSpecificInstance<SurveyDALSupportCommon>(out var support))
      {
        throw new UnexpectedException("No survey DAL support is register.");
      }

      switch (filter)
      {
        case SurveyFieldPointsTypeList.All:
          return support.GetAllUsedFieldPointsFidOfProject(surveyCalculationProject);
        case SurveyFieldPointsTypeList.PlanimetryFixActive:
          return support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.Fixpoint);
        case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
          return support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.MoveableFixpoint);
        case SurveyFieldPointsTypeList.PlanimetryNewActive:
          return support.GetActiveUsedPlanimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.New);
        case SurveyFieldPointsTypeList.AltimetryFixActive:
          return support.GetActiveUsedAltimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.Fixpoint);
        case SurveyFieldPointsTypeList.AltimetryMoveableActive:
          return support.GetActiveUsedAltimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.MoveableFixpoint);
        case SurveyFieldPointsTypeList.AltimetryNewActive:
          return support.GetActiveUsedAltimetryFieldPointsFidOfProject(surveyCalculationProject, PointCalcType.New);
        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Links the inserted point to this collection's project, updates any caches already built, and
    /// only then calls the base hook.
    /// </summary>
    protected override void OnInsertComplete(int index, SurveyFieldPoint value)
    {
      if (surCalculationProject != null)
      {
        value.ParentCalcProject = surCalculationProject;
      }

      if (value != null)
      {
        addPointToCache(value);
      }

      base.OnInsertComplete(index, value);
    }

    /// <summary>
    /// Removal updates the caches point by point; for main points this can rewrite the main point
    /// links of the remaining points.
    /// </summary>
    protected override void OnRemoveComplete(int index, SurveyFieldPoint value)
    {
      if (value != null)
      {
        removePointFromCache(value);
      }

      base.OnRemoveComplete(index, value);
    }

    /// <summary>
    /// When an item is replaced by a different instance, the new point is linked to the project and
    /// every cache is dropped rather than patched. They are rebuilt on the next lookup.
    /// </summary>
    protected override void OnSetComplete(int index, SurveyFieldPoint oldValue, SurveyFieldPoint newValue)
    {
      if (oldValue != newValue)
      {
        if (surCalculationProject != null)
        {
          newValue.ParentCalcProject = surCalculationProject;
        }

        ClearCache();
      }

      base.OnSetComplete(index, oldValue, newValue);
    }
  }
}
