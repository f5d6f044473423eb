namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
  using System;
  using System.Collections.Generic;

  using Autodesk.Map.IM.Collections.Generic;
  using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
  using Autodesk.Map.IM.Data;
  using Autodesk.Map.IM.Data.DAL.Queries;
  using Autodesk.Map.IM.Data.UnitSupport;
  using Autodesk.Map.IM.Forms;
  using Autodesk.Map.IM.Graphic;
  using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
  using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
  using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
  using Autodesk.Map.IM.Modules.Survey.API.Properties;
  using Autodesk.Map.IM.Modules.Survey.API.Util;

  using JetBrains.Annotations;
  using Attribute = Autodesk.Map.IM.Data.Attribute;
  using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;

  /// <summary>
  /// Search engine for searches within a survey project.
  /// </summary>
  public class SurveySearches
  {
    /// <summary>
    /// Name of the point number column.
    /// </summary>
    private const string POINTNUMBERCOLUMNNAME = "TB_POINTNUMBER";

    /// <summary>
    /// Name of the accuracy position column.
    /// </summary>
    private const string ACCURACYPOSITIONCOLUMNNAME = "TB_ACCURACY_POSITION";

    /// <summary>
    /// Name of the accuracy height column.
    /// </summary>
    private const string ACCURACYHEIGHTCOLUMNNAME = "TB_ACCURACY_HEIGHT";

    /// <summary>
    /// Name of the reliability position column.
    /// </summary>
    private const string RELIABILITYPOSITIONCOLUMNNAME = "TB_RELIABILITY_POSITION";

    /// <summary>
    /// Name of the position reliable column.
    /// </summary>
    private const string POSITIONRELIABLECOLUMNNAME = "TB_POSITION_RELIABLE";

    /// <summary>
    /// Name of the reliability height column.
    /// </summary>
    private const string RELIABILITYHEIGHTCOLUMNNAME = "TB_RELIABILITY_HEIGHT";

    /// <summary>
    /// Name of the height reliable column.
    /// </summary>
    private const string HEIGHTRELIABLECOLUMNNAME = "TB_HEIGHT_RELIABLE";

    /// <summary>
    /// Name of the z attribute column.
    /// </summary>
    private const string ZATTRIBUTECOLUMNNAME = "Z";

    /// <summary>
    /// Connection of the document the project is located.
    /// </summary>
    private readonly TBConnection connection;

    /// <summary>
    /// Project object for searches.
    /// </summary>
    private readonly SurveyCalculationProject surCalcProject;

    /// <summary>
    /// Survey project.
    /// </summary>
    private readonly SurveyProject surProject;

    /// <summary>
    /// Field code logic of the project.
    /// </summary>
    private readonly SurveyProjectFieldCodes surProjectFieldCodes;

    /// <summary>
    /// Documents object, containing all opened documents.
    /// </summary>
    private readonly Documents documents;

    /// <summary>
    /// DAL support.
    /// </summary>
    private readonly SurveyDALSupportCommon surveyDALSupport;

    /// <summary>
    /// Initializes a new instance of the <see cref="SurveySearches"/> class. 
    /// </summary>
    /// <param name="connection">
    /// The document connection, where the project is located.
    /// </param>
    /// <param name="documents">
    /// Documents object containing all opened documents.
    /// </param>
    /// <param name="calcProject">
    /// The project.
    /// </param>
    internal SurveySearches(TBConnection connection, Documents documents, SurveyCalculationProject calcProject)
    {
      // All three arguments are required; the calculation project also yields the survey project
      // and, through it, the field code definitions every search uses.
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      if (documents == null)
      {
        throw new ArgumentNullException("documents");
      }

      if (calcProject == null)
      {
        throw new ArgumentNullException("calcProject");
      }

      this.connection = connection;
      this.documents = documents;
      this.surCalcProject = calcProject;
      // The survey project and its field code logic are derived once here and then shared by every
      // search method on this instance.
      this.surProject = this.surCalcProject.Project;
      // The field code logic is built on the same connection the searches later report their
      // messages to.
      this.surProjectFieldCodes = new SurveyProjectFieldCodes(connection, this.surProject);
      // The database-specific helper is fetched from the connection; the detail point load, the
      // active base point lookup and the existing point query all go through it, so a connection
      // without one is rejected at construction rather than in the middle of a search.
      if (!connection.TryGetDbSpecificInstance(out this.surveyDALSupport))
      {
        throw new UnexpectedException("No survey DAL support is register.");
      }
    }

    /// <summary>
    /// Finds the connecting points.
    /// </summary>
    /// <param name="totalConnectedPoints">
    /// Number of total connected base points.
    /// </param>
    /// <param name="notFoundConnectingPoints">
    /// List of meta data where connecting feature off of the project calc points could not be found.
    /// </param>
    /// <exception cref="SearchPointsException">
    /// If no base points are defined, this
    /// exception will be thrown.
    /// </exception>
    internal void FindConnectingPoints(out int totalConnectedPoints, out List<SurveyConnectingPointMeta> notFoundConnectingPoints)
    {
      notFoundConnectingPoints = new List<SurveyConnectingPointMeta>();
      // Base points are grouped by identifier, so a group with more than one entry means the same
      // base point was recorded several times.
      MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> pointsBase = this.LoadPoints(true);

      // With no base points there is nothing to connect, so an error message naming the project is
      // added to its message list before the exception is thrown; callers get both.
      if (pointsBase.ValuesCount == 0)
      {
        SurveyMessage message = SurveyMessage.Create(this.connection);
        message.Message = Resources.ExceptionMsgNoBasePointsFoundInTheCalculationProject;
        message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
        message.CalculationStep = CalculationSteps.SearchConnectingPoints;
        // The message element ties the error to the project itself through its FID, not to a
        // single point.
        SurveyMessageElement element = SurveyMessageElement.Create(this.connection);
        element.ID = this.surCalcProject.FID;
        element.Type = SurveyMessageElement.SurveyMessageElementType.Project;
        message.MessageElements.Add(element);
        this.surCalcProject.Messages.Add(message);
        throw new SearchPointsException(Resources.ExceptionMsgNoBasePointsFoundInTheCalculationProject);
      }

      // The order matters as written: main points are assigned first, and every later step of this
      // method only acts on points whose IsMainPoint is true.
      this.FindAndConnectIdenticalBasePoints(pointsBase);
      Autodesk.Map.IM.Collections.Generic.HashSet<string> invalidFieldCodes;
      // This call tries the field code feature classes and then the TB_SUR_BASEPOINT fallback;
      // invalidFieldCodes collects the codes it had to skip.
      this.FindConnectingPoints(pointsBase, out invalidFieldCodes);
      // Counting runs on the field points after both connection steps, so a point connected by
      // either of them carries a SourceFID other than long.MinValue and is counted.
      notFoundConnectingPoints = this.GetNotFoundConnectingPoints(pointsBase, invalidFieldCodes, out totalConnectedPoints);

      // The cache is cleared only when the project has already loaded its field points; otherwise
      // there is nothing to clear.
      if (this.surCalcProject.IsFieldPointsLoaded)
      {
        this.surCalcProject.FieldPoints.ClearCache();
      }
    }

    /// <summary>
    /// Finds the identical points.
    /// </summary>
    /// <param name="handler">
    /// The handler that is called when two fieldpoints are identical but with different fieldcodes.
    /// </param>
    /// <param name="addCriticalPointPairHandler">
    /// Handler to add critical point pairs.
    /// </param>
    internal void FindIdenticalPoints(FieldCodeDiffersHandler handler, AddCriticalPointPairHandler addCriticalPointPairHandler)
    {
      MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> pointsPerFieldcode;
      Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint> allPoints;
      // The helper returns the project's detail points twice: a grouping that the identifier phase
      // walks key by key, and one set that each phase shrinks as it handles points.
      this.surveyDALSupport.LoadProjectDetailPoints(this.surCalcProject, out pointsPerFieldcode, out allPoints);
      // Two separate field code lists decide which codes take part in the identifier phase and
      // which in the position phase; a code may be in one, both or neither.
      IList<string> fieldCodesForIdentifier = this.surProjectFieldCodes.FieldcodesForIdenticalPointSearchWithIdentifier;
      IList<string> fieldCodesForPosition = this.surProjectFieldCodes.FieldcodesForIdenticalPointSearchWithPosition;

      // try to connect via identifier
      bool abortconnection = FindAndConnectIdenticalPointsIdentifier(pointsPerFieldcode, allPoints, handler, addCriticalPointPairHandler, fieldCodesForIdentifier);

      // try to connect via position
      if (!abortconnection)
      {
        // The position phase only sees the points the identifier phase left in allPoints, so a
        // point is linked at most once by these two phases.
        abortconnection = FindAndConnectIdenticalPointsPosition(allPoints, handler, fieldCodesForPosition);
      }
      
      // recalculate points from project sessions with set as fix
      this.surCalcProject.LoadFieldPoints();

      // try to connect non computable points
      if (!abortconnection)
      {
        // The last phase tries to attach the remaining points, those with neither a planimetric
        // nor an altimetric calculation type, to main points of the project by identifier.
        abortconnection = FindAndConnectIdenticalPointsNonComputable(allPoints);
      }

      // Links saved by earlier phases before an abort stay in place; the exception only tells the
      // caller that the user stopped the search.
      if (abortconnection)
      {
        throw new FindIdenticalPointsAbortException();
      }
    }

    /// <summary>
    /// Finds the existing points.
    /// </summary>
    /// <param name="addCriticalPointPairHandler">
    /// Handler to add critical point pairs.
    /// </param>
    internal void FindExistingPoints([CanBeNull] AddCriticalPointPairHandler addCriticalPointPairHandler)
    {
      // The database's numeric representation of true, used to read the reliable flag columns,
      // which hold numbers rather than booleans.
      int trueValue = this.connection.Settings().TrueValue;

      // Search entries for the feature classes configured in the field codes, grouped by feature
      // class.
      MultiHashMap<FeatureClass, ExistingPointSearchMetaData, List<ExistingPointSearchMetaData>> existingPointSearchMetaDataCollection =
        new MultiHashMap<FeatureClass, ExistingPointSearchMetaData, List<ExistingPointSearchMetaData>>(
        CollectingListManipulator<ExistingPointSearchMetaData>.Instance);
      // A second set of entries for the project's own TB_SUR_DETAILPOINT class, searched with the
      // same field points and tolerance after the configured classes.
      MultiHashMap<FeatureClass, ExistingPointSearchMetaData, List<ExistingPointSearchMetaData>> topobaseExistingPointSearchMetaDataCollection =
        new MultiHashMap<FeatureClass, ExistingPointSearchMetaData, List<ExistingPointSearchMetaData>>(
        CollectingListManipulator<ExistingPointSearchMetaData>.Instance);

      // load project field points
      MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> calcPointsPerFieldcode = this.ProjectFieldPoints(this.surCalcProject);

      // connection for project topobase
      FeatureClass surveyDetailPoints = this.connection.FeatureClasses["TB_SUR_DETAILPOINT"];
      // Documents is indexed by name; when the project's own document is not found, only the
      // configured documents are searched.
      Document topobaseDocument = this.documents[this.connection.DocumentName];

      // set of coordinatesystems that have already been checked
      Autodesk.Map.IM.Collections.Generic.HashSet<TBConnection> coordinateSystemChecked = new Autodesk.Map.IM.Collections.Generic.HashSet<TBConnection>();
      // The calculation coordinate system is read once; each other connection is compared with it
      // only the first time one of its field codes comes up.
      ICsDescription calcCsDescription = this.connection.DefaultCoordinateSystem;

      // Each field code listed for existing point search passes a chain of checks. A missing
      // definition, feature class name, document name or document only adds a warning and skips
      // the code; a missing tolerance, a closed connection, an absent or non-point feature class
      // or a missing system column ends the whole search with SearchPointsException.
      foreach (string fieldCode in this.surProjectFieldCodes.FieldcodesForExistingPointSearch)
      {
        // The indexer yields null for a code that has no definition in the project's field code
        // list.
        SurveyProjectFieldCode fieldCodeDef = this.surProjectFieldCodes[fieldCode];
        if (fieldCodeDef == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoFieldCodeDefinitionForUsedCode, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          this.surCalcProject.Messages.Add(message);
          continue;
        }

        // Codes in the list but with ExistingPointSearch switched off are skipped without any
        // message.
        if (!fieldCodeDef.ExistingPointSearch)
        {
          continue;
        }

        // Chooses matching by position or by identifier; ConnectExistingPoints checks the distance
        // only for identifier matches.
        bool isPosition = fieldCodeDef.ExistingPointSearchPosition;
        string featureClassName = fieldCodeDef.FeatureClassName;
        if (string.IsNullOrEmpty(featureClassName))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoFeatureClassDefinedForUsedFieldCode, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          this.surCalcProject.Messages.Add(message);
          continue;
        }

        double tolerance = fieldCodeDef.ExistingPointSearchTolerance;
        // double.MinValue marks an unset tolerance; the search stops here even though later field
        // codes might be valid.
        if (tolerance == double.MinValue)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoToleranceValueDefinedForUsedFieldCode, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(string.Format(Resources.NoToleranceValueDefinedForUsedFieldCode, fieldCode));
        }

        string documentName = fieldCodeDef.DocumentName;
        if (string.IsNullOrEmpty(documentName))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoDocumentNameDefinedForUsedFieldCode, fieldCode, featureClassName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          this.surCalcProject.Messages.Add(message);
          continue;
        }

        // Documents yields null for a name that is not open, which is treated as a warning and
        // skips the code.
        Document document = this.documents[documentName];
        if (document == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoTopobaseDocumentWithTheNameDefinedForUsedFieldCodeExists, documentName, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          this.surCalcProject.Messages.Add(message);
          continue;
        }

        if (!document.Connection.IsOpen)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, documentName, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, documentName, fieldCode));
        }

        // check coodinatesystem that is used in the file
        if (this.connection != document.Connection && !coordinateSystemChecked.Contains(document.Connection))
        {
          ICsDescription coordinateSystem = document.Connection.DefaultCoordinateSystem;
          coordinateSystemChecked.Add(document.Connection);
          if (!IsCoordinateSystemIdentical(calcCsDescription, coordinateSystem))
          {
            // When only one of the two systems is known the mismatch is a warning and the code is
            // skipped; two known but different systems stop the search.
            if (calcCsDescription == null || coordinateSystem == null)
            {
              SurveyMessage message = SurveyMessage.Create(this.connection);
              message.Message = string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasDifferentCoordinateSystem, documentName, fieldCode);
              message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
              message.CalculationStep = CalculationSteps.SearchExistingPoints;
              this.surCalcProject.Messages.Add(message);
              continue;
            }
            else
            {
              throw new SearchPointsException(string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasDifferentCoordinateSystem, documentName, fieldCode));
            }
          }
        }

        // check featurelcass
        FeatureClass featureClass = document.Connection.FeatureClasses[featureClassName];
        // From here on a wrong configuration ends the search, since the code names a document that
        // is open but does not fit.
        if (featureClass == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, featureClassName, fieldCode, documentName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(string.Format(Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, featureClassName, fieldCode, documentName));
        }

        if (featureClass.Type != FeatureClassType.Point)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, featureClassName, fieldCode, documentName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(string.Format(Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, featureClassName, fieldCode, documentName));
        }

        // The seven TB_ system columns are each checked in turn with identical handling; the first
        // missing one records the error text naming it and stops the search.
        if (!featureClass.Attributes.Contains(POINTNUMBERCOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POINTNUMBERCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POINTNUMBERCOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(ACCURACYPOSITIONCOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, ACCURACYPOSITIONCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, ACCURACYPOSITIONCOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(ACCURACYHEIGHTCOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, ACCURACYHEIGHTCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, ACCURACYHEIGHTCOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(RELIABILITYPOSITIONCOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, RELIABILITYPOSITIONCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, RELIABILITYPOSITIONCOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(POSITIONRELIABLECOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POSITIONRELIABLECOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POSITIONRELIABLECOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(RELIABILITYHEIGHTCOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, RELIABILITYHEIGHTCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, RELIABILITYHEIGHTCOLUMNNAME));
        }

        if (!featureClass.Attributes.Contains(HEIGHTRELIABLECOLUMNNAME))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, HEIGHTRELIABLECOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchExistingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, HEIGHTRELIABLECOLUMNNAME));
        }

        ICollection<SurveyFieldPoint> fieldPoints;
        // A field code whose points do not appear in any active measure of the project produces no
        // search entry, and neither metadata collection gets one.
        if (!calcPointsPerFieldcode.TryGetValue(fieldCode, out fieldPoints))
        {
          continue;
        }

        // The metadata reads the target document's length unit at construction and keeps a
        // reference to the field point collection for the query.
        ExistingPointSearchMetaData metaData = new ExistingPointSearchMetaData(document, featureClass, fieldCode, fieldPoints, isPosition, tolerance);
        existingPointSearchMetaDataCollection.AddValue(metaData.FeatureClass, metaData);
        // The same field points are searched again in the project's own detail point class, but
        // only when both that document and that class exist.
        if (topobaseDocument != null && surveyDetailPoints != null)
        {
          ExistingPointSearchMetaData topobaseMetaData = new ExistingPointSearchMetaData(topobaseDocument, surveyDetailPoints, fieldCode, fieldPoints, isPosition, tolerance);
          topobaseExistingPointSearchMetaDataCollection.AddValue(topobaseMetaData.FeatureClass, topobaseMetaData);
        }
      }

      // Both collections are processed with setReliablePointsAsFix true. The project's own detail
      // points come second, so for a field point matched in both, the values written from the
      // project document are the last ones.
      MeasuringUnit calcUnit = this.connection.GetUnit(MeasuringUnitType.Length);

      this.ConnectExistingPoints(existingPointSearchMetaDataCollection, addCriticalPointPairHandler, calcUnit, trueValue, true);
      this.ConnectExistingPoints(topobaseExistingPointSearchMetaDataCollection, addCriticalPointPairHandler, calcUnit, trueValue, true);
    }

    /// <summary>
    /// Find base point coresponding base point feature and connect them.
    /// </summary>
    /// <param name="basePoints">The base points stored in the project.</param>
    private void FindAndConnectIdenticalBasePoints(MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> basePoints)
    {
      // Within each identifier group the first point in list order becomes the main point and
      // every later point gets its FID as MainPointFID. Example: a group [A, B, C] leaves A
      // unchanged and points B and C at A; a group of one point is left as it is.
      foreach (ICollection<SurveyFieldPoint> points in basePoints.Values)
      {
        if (points.Count <= 1)
        {
          continue;
        }

        bool first = true;
        SurveyFieldPoint main = null;
        foreach (SurveyFieldPoint point in points)
        {
          if (first)
          {
            main = point;
            first = false;
          }
          else
          {
            point.MainPointFID = main.FID;
          }
        }
      }
    }

    /// <summary>
    /// Collects the base point identifiers in lists per field code.
    /// </summary>
    /// <param name="basePoints">
    /// The base points stored per identifier.
    /// </param>
    /// <param name="basePointIdentifiersPerFieldCode">
    /// Base point identifier per field code.
    /// </param>
    /// <param name="allBasePointIdentifiers">
    /// All base point identifiers.
    /// </param>
    private void CollectBasePointIdentifiers([NotNull] MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> basePoints, [NotNull] out MultiHashMap<string, string, List<string>> basePointIdentifiersPerFieldCode, [NotNull] out IList<string> allBasePointIdentifiers)
    {
      // The per-field-code map receives only main points that have a field code, while
      // allBasePointIdentifiers receives every main point's identifier.
      basePointIdentifiersPerFieldCode = new MultiHashMap<string, string, List<string>>(CollectingListManipulator<string>.Instance);
      allBasePointIdentifiers = new List<string>();

      foreach (ICollection<SurveyFieldPoint> points in basePoints.Values)
      {
        foreach (SurveyFieldPoint point in points)
        {
          // Points linked to a main point are skipped, so duplicates grouped earlier do not add
          // their identifier a second time.
          if (!point.IsMainPoint)
          {
            continue;
          }

          string identifier;
          // A point without a field code cannot be assigned to a feature class. It is reported and
          // left out of the per field code list, but the fallback search still sees its identifier.
          if (string.IsNullOrEmpty(point.FieldCode))
          {
            SurveyMessage message = SurveyMessage.Create(this.connection);
            message.Message = Resources.MissingFieldCodeOnFieldPoint;
            message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
            message.CalculationStep = CalculationSteps.SearchConnectingPoints;
            SurveyMessageElement element = SurveyMessageElement.Create(this.connection);
            element.ID = point.FID;
            element.Type = SurveyMessageElement.SurveyMessageElementType.Coordinate;
            message.MessageElements.Add(element);
            this.surCalcProject.Messages.Add(message);
            identifier = point.Identifier;
          }
          else
          {
            identifier = point.Identifier;
            basePointIdentifiersPerFieldCode.AddValue(point.FieldCode, identifier);
          }

          allBasePointIdentifiers.Add(identifier);
        }
      }
    }

    /// <summary>
    /// Finds the connecting points.
    /// </summary>
    /// <param name="basePoints">
    /// The basepoints stored per identifier.
    /// </param>
    /// <param name="invalidFieldCodes">
    /// The field codes where no corresponding feature could be found or no main point exists.
    /// </param>
    /// <exception cref="SearchPointsException">
    /// Unexpected state occured.
    /// </exception>
    /// <exception cref="UnexpectedException">
    /// No identifier value found.
    /// </exception>
    private void FindConnectingPoints(MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> basePoints, out Autodesk.Map.IM.Collections.Generic.HashSet<string> invalidFieldCodes)
    {
      // A field code ends up here when its definition, feature class name, document name or
      // document is missing; GetNotFoundConnectingPoints uses the set to flag points whose field
      // code could not be searched.
      invalidFieldCodes = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();

      MultiHashMap<string, string, List<string>> basePointIdentifiersPerFieldCode;
      IList<string> allBasePointIdentifiers;
      this.CollectBasePointIdentifiers(basePoints, out basePointIdentifiersPerFieldCode, out allBasePointIdentifiers);

      // document CS check
      Autodesk.Map.IM.Collections.Generic.HashSet<TBConnection> coordinateSystemChecked = new Autodesk.Map.IM.Collections.Generic.HashSet<TBConnection>();
      ICsDescription calcCsDescription = this.connection.DefaultCoordinateSystem;

      // try to find corresponding features
      foreach (string fieldCode in basePointIdentifiersPerFieldCode.Keys)
      {
        SurveyProjectFieldCode fieldCodeDef = this.surProjectFieldCodes[fieldCode];

        if (fieldCodeDef == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoFieldCodeDefinitionForUsedCode, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          this.surCalcProject.Messages.Add(message);
          invalidFieldCodes.Put(fieldCode);
          continue;
        }

        string featureClassName = fieldCodeDef.FeatureClassName;
        if (string.IsNullOrEmpty(featureClassName))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoFeatureClassDefinedForUsedFieldCode, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          this.surCalcProject.Messages.Add(message);
          invalidFieldCodes.Put(fieldCode);
          continue;
        }

        string documentName = fieldCodeDef.DocumentName;
        if (string.IsNullOrEmpty(documentName))
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoDocumentNameDefinedForUsedFieldCode, fieldCode, featureClassName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          this.surCalcProject.Messages.Add(message);
          invalidFieldCodes.Put(fieldCode);
          continue;
        }

        Document document = this.documents[documentName];
        if (document == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.NoTopobaseDocumentWithTheNameDefinedForUsedFieldCodeExists, documentName, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          this.surCalcProject.Messages.Add(message);
          invalidFieldCodes.Put(fieldCode);
          continue;
        }

        // A document that is open but has no open connection stops the search instead of being
        // skipped.
        if (!document.Connection.IsOpen)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, documentName, fieldCode);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          throw new SearchPointsException(string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, documentName, fieldCode));
        }

        // check coodinatesystem that is used in the file
        if (this.connection != document.Connection && !coordinateSystemChecked.Contains(document.Connection))
        {
          ICsDescription coordinateSystem = document.Connection.DefaultCoordinateSystem;
          coordinateSystemChecked.Add(document.Connection);
          if (!IsCoordinateSystemIdentical(calcCsDescription, coordinateSystem))
          {
            if (calcCsDescription == null || coordinateSystem == null)
            {
              SurveyMessage message = SurveyMessage.Create(this.connection);
              message.Message = string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasDifferentCoordinateSystem, documentName, fieldCode);
              message.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
              message.CalculationStep = CalculationSteps.SearchConnectingPoints;
              this.surCalcProject.Messages.Add(message);
              continue;
            }
            else
            {
              throw new SearchPointsException(string.Format(Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasDifferentCoordinateSystem, documentName, fieldCode));
            }
          }
        }

        FeatureClass featureClass = document.Connection.FeatureClasses[featureClassName];
        if (featureClass == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, featureClassName, fieldCode, documentName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          throw new SearchPointsException(string.Format(Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, featureClassName, fieldCode, documentName));
        }

        if (featureClass.Type != FeatureClassType.Point)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, featureClassName, fieldCode, documentName);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          throw new SearchPointsException(string.Format(Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, featureClassName, fieldCode, documentName));
        }

        // Only the point number column is required here, since this search reads nothing but point
        // number and geometry.
        Attribute indentifierAttribute = featureClass.Attributes[POINTNUMBERCOLUMNNAME];
        if (indentifierAttribute == null)
        {
          SurveyMessage message = SurveyMessage.Create(this.connection);
          message.Message = string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POINTNUMBERCOLUMNNAME);
          message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
          message.CalculationStep = CalculationSteps.SearchConnectingPoints;
          throw new SearchPointsException(
            string.Format(Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, featureClassName, documentName, fieldCode, POINTNUMBERCOLUMNNAME));
        }

        // Every feature whose point number is among this field code's identifiers is fetched with
        // one IN filter on TB_POINTNUMBER.
        ICollection<string> featureClassIdentifiers = basePointIdentifiersPerFieldCode[fieldCode];
        List<Feature> featuresToConnect = new List<Feature>();

        foreach (Feature feature2Connect in featureClass.GetFeatures(new QField(featureClass.Attributes.Get(POINTNUMBERCOLUMNNAME)).In(featureClassIdentifiers)))
        {
          featuresToConnect.Add(feature2Connect);
        }

        MeasuringUnit docUnit = document.Connection.GetUnit(MeasuringUnitType.Length);
        MeasuringUnit surveyDocUnit = this.connection.GetUnit(MeasuringUnitType.Length);
        // Coordinates are converted only when the two documents use different length units.
        // Example: a feature at X = 1000 in a document measured in feet becomes E = 304.8 in a
        // project measured in metres.
        bool convertGeom = !(docUnit == surveyDocUnit);
        foreach (Feature feature in featuresToConnect)
        {
          string identifier = feature.Attributes.Get(POINTNUMBERCOLUMNNAME).ValueString;
          // A matched feature with an empty point number aborts the whole search rather than being
          // skipped.
          if (string.IsNullOrEmpty(identifier))
          {
            throw new UnexpectedException(Resources.ExceptionMsgNoIdentifierValueInAttribute);
          }

          // basePoints is keyed by identifier, so the feature's point number selects its group of
          // field points, and only main points in that group are written. If two features share a
          // point number, each is written in turn and the last one's values remain.
          ICollection<SurveyFieldPoint> fieldPoints = basePoints[identifier];
          foreach (SurveyFieldPoint fieldPoint in fieldPoints)
          {
            if (!fieldPoint.IsMainPoint)
            {
              continue;
            }

            this.ConnectBasePointFeatureToFieldPoint(feature, fieldPoint, convertGeom, docUnit, surveyDocUnit, documentName, featureClassName);
          }
        }
      }

      // try connecting basepoints via identifier without fieldcode defintion
      this.FindAdditionalConnectingPoints(basePoints, allBasePointIdentifiers);
    }

    /// <summary>
    /// Finds base point features by identifier without considering field codes.
    /// </summary>
    /// <param name="basePoints">The base points stored per identifier.</param>
    /// <param name="allBasePointIdentifiers">List of all basepoint identifiers.</param>
    private void FindAdditionalConnectingPoints(MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> basePoints, IList<string> allBasePointIdentifiers)
    {
      // The fallback looks only in the project's own TB_SUR_BASEPOINT class; a document without
      // that class ends the fallback without a message.
      FeatureClass featureClass = this.connection.FeatureClasses["TB_SUR_BASEPOINT"];
      if (featureClass == null)
      {
        return;
      }

      string documentName = this.connection.DocumentName;
      string featureClassName = featureClass.Name;
      // Feature and field point share the project document here, so no unit conversion is needed
      // and the same unit is passed twice.
      MeasuringUnit unit = this.connection.GetUnit(MeasuringUnitType.Length);
      // All main point identifiers go into one IN filter, including those already connected
      // through their field code; the SourceFID check below sorts those out.
      foreach (Feature feature in featureClass.GetFeatures(new QField(featureClass.Attributes.Get(POINTNUMBERCOLUMNNAME)).In(allBasePointIdentifiers)))
      {
        string identifier = feature.Attributes.Get(POINTNUMBERCOLUMNNAME).ValueString;
        if (string.IsNullOrEmpty(identifier))
        {
          throw new UnexpectedException(Resources.ExceptionMsgNoIdentifierValueInAttribute);
        }

        ICollection<SurveyFieldPoint> fieldPoints = basePoints[identifier];
        foreach (SurveyFieldPoint fieldPoint in fieldPoints)
        {
          if (!fieldPoint.IsMainPoint)
          {
            continue;
          }

          // long.MinValue is the marker for a field point without a source feature;
          // ConnectBasePointFeatureToFieldPoint replaces it with the feature's FID.
          if (fieldPoint.SourceFID != long.MinValue)
          {
            // skip when a feature was already found
            continue;
          }

          this.ConnectBasePointFeatureToFieldPoint(feature, fieldPoint, false, unit, unit, documentName, featureClassName);
        }
      }
    }

    /// <summary>
    /// Connect base point <paramref name="feature"/> to <paramref name="fieldPoint"/>.
    /// </summary>
    /// <param name="feature">The feature to connect with the base point.</param>
    /// <param name="fieldPoint">The field point to connect the base point with.</param>
    /// <param name="convertGeom">Value indicating whether or not the geometry should be converted.</param>
    /// <param name="docUnit">The document unit.</param>
    /// <param name="surveyDocUnit">The survey document unit.</param>
    /// <param name="documentName">The document name.</param>
    /// <param name="featureClassName">The feature class name.</param>
    private void ConnectBasePointFeatureToFieldPoint(Feature feature, SurveyFieldPoint fieldPoint, bool convertGeom, MeasuringUnit docUnit, MeasuringUnit surveyDocUnit, string documentName, string featureClassName)
    {
      // A feature whose geometry is not a Point leaves the field point untouched, so it still
      // counts as not found.
      Point pointGeom = feature.Geometry as Point;
      if (pointGeom == null)
      {
        return;
      }

      // convert distances to the survey document unit
      if (convertGeom)
      {
        fieldPoint.E = Conversion.FromUnitToUnit(pointGeom.X, docUnit, surveyDocUnit);
        fieldPoint.N = Conversion.FromUnitToUnit(pointGeom.Y, docUnit, surveyDocUnit);
      }
      else
      {
        fieldPoint.E = pointGeom.X;
        fieldPoint.N = pointGeom.Y;
      }

      // The position becomes a fixpoint whenever a point geometry exists; the height becomes one
      // only if a height value is available.
      fieldPoint.PlaniType = PointCalcType.Fixpoint;

      // Two-dimensional classes keep height in the Z attribute, which may be null; then H and
      // AltiType stay as they were. Classes of any other dimension count take Z from the geometry
      // itself and always set the height.
      if (feature.FeatureClass.Dimensions == 2)
      {
        if (feature.Attributes.Get(ZATTRIBUTECOLUMNNAME).Value != DBNull.Value)
        {
          if (convertGeom)
          {
            fieldPoint.H = Conversion.FromUnitToUnit(feature.Attributes.Get(ZATTRIBUTECOLUMNNAME).ValueDouble, docUnit, surveyDocUnit);
          }
          else
          {
            fieldPoint.H = feature.Attributes.Get(ZATTRIBUTECOLUMNNAME).ValueDouble;
          }

          fieldPoint.AltiType = PointCalcType.Fixpoint;
        }
      }
      else
      {
        if (convertGeom)
        {
          fieldPoint.H = Conversion.FromUnitToUnit(pointGeom.Z, docUnit, surveyDocUnit);
        }
        else
        {
          fieldPoint.H = pointGeom.Z;
        }

        fieldPoint.AltiType = PointCalcType.Fixpoint;
      }

      // SourceFID is written last; the fallback search and GetNotFoundConnectingPoints both use it
      // to tell connected points from unconnected ones.
      fieldPoint.DocumentName = documentName;
      fieldPoint.FeatureClassName = featureClassName;
      fieldPoint.SourceFID = feature.FID;
    }

    /// <summary>
    /// Retrieves list of non identified base points and the number of identified base points.
    /// </summary>
    /// <param name="basePoints">
    /// The basepoints stored per identifier.
    /// </param>
    /// <param name="invalidFieldCodes">
    /// The field codes where no corresponding feature could be found.
    /// </param>
    /// <param name="totalConnectedPoints">
    /// Number of total connected base points.
    /// </param>
    /// <returns>
    /// The list.
    /// </returns>
    private List<SurveyConnectingPointMeta> GetNotFoundConnectingPoints(MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> basePoints, Autodesk.Map.IM.Collections.Generic.HashSet<string> invalidFieldCodes, out int totalConnectedPoints)
    {
      List<SurveyConnectingPointMeta> notFoundConnectingPoints = new List<SurveyConnectingPointMeta>();
      totalConnectedPoints = 0;
      // A main point counts as connected once its SourceFID is set. An unconnected main point is
      // listed only if its FID is among the main base points used by active measures; other
      // unconnected points are neither counted nor listed. Example: three main points, one
      // connected and two not, one of those used by an active measure, give a total of 1 and one
      // list entry.
      Autodesk.Map.IM.Collections.Generic.HashSet<long> activeMainBaseFieldPointFids = this.GetActiveMainBaseFieldPointFid();

      foreach (ICollection<SurveyFieldPoint> points in basePoints.Values)
      {
        foreach (SurveyFieldPoint point in points)
        {
          if (!point.IsMainPoint)
          {
            continue;
          }

          if (point.SourceFID == long.MinValue)
          {
            if (activeMainBaseFieldPointFids.Contains(point.FID))
            {
              // The second argument is true unless the point's field code was rejected during the
              // connecting search.
              SurveyConnectingPointMeta meta = new SurveyConnectingPointMeta(point, !invalidFieldCodes.Contains(point.FieldCode));
              notFoundConnectingPoints.Add(meta);
            }
          }
          else
          {
            totalConnectedPoints++;
          }
        }
      }

      return notFoundConnectingPoints;
    }

    /// <summary>
    /// Gets the main basefieldpoints FID of active measures with respect to the project calculation settings.
    /// </summary>
    /// <returns>
    /// FIDs of points of active measures.
    /// </returns>
    private Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveMainBaseFieldPointFid()
    {
      Autodesk.Map.IM.Collections.Generic.HashSet<long> activeMainBaseFieldPointFids;
      // The helper query depends on the project settings: both kinds enabled asks for any active
      // use, planimetry only for planimetric use, heights only for altimetric use.
      if (this.surCalcProject.CalculatePlanimetry)
      {
        if (this.surCalcProject.CalculateHeights)
        {
          activeMainBaseFieldPointFids = this.surveyDALSupport.GetActiveUsedBaseFieldPointsFidOfProject(this.surCalcProject);
        }
        else
        {
          activeMainBaseFieldPointFids = this.surveyDALSupport.GetActivePlanimetryUsedBaseFieldPointsFidOfProject(this.surCalcProject);
        }
      }
      else if (this.surCalcProject.CalculateHeights)
      {
        activeMainBaseFieldPointFids = this.surveyDALSupport.GetActiveAltimetryUsedBaseFieldPointsFidOfProject(this.surCalcProject);
      }
      else
      {
        // With neither kind enabled no point counts as active, so no unconnected point is
        // reported.
        activeMainBaseFieldPointFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
      }

      return activeMainBaseFieldPointFids;
    }

    /// <summary>
    /// In this method we first try to find identical points by identifier and prefered trait.
    /// </summary>
    /// <param name="allPointsOrderedByIdentifier">
    /// All point ordered by identifier.
    /// </param>
    /// <param name="allPoints">
    /// All points.
    /// </param>
    /// <param name="handler">
    /// The handler.
    /// </param>
    /// <param name="addCriticalPointPairHandler">
    /// the add critical point pair handler
    /// </param>
    /// <param name="fieldCodesForIdent">
    /// fieldcodes valid for identical point search with identifier
    /// </param>
    /// <returns>
    /// <c>true</c>, if the user requested to abort the search, othwerwise false.
    /// </returns>
    private bool FindAndConnectIdenticalPointsIdentifier(MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> allPointsOrderedByIdentifier, Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint> allPoints, FieldCodeDiffersHandler handler, AddCriticalPointPairHandler addCriticalPointPairHandler, IList<string> fieldCodesForIdent)
    {
      // Tolerances are stored squared so later checks compare squared distances without a square
      // root; a tolerance of 0.05 is stored as 0.0025. A field code listed twice stops the search
      // with an error naming the code list.
      Dictionary<string, double> tolerancesPowPerFieldCode = new Dictionary<string, double>(30);
      foreach (string fieldCode in fieldCodesForIdent)
      {
        double distance = this.surProjectFieldCodes[fieldCode].IdenticalPointSearchTolerance;
        distance = Math.Pow(distance, 2);
        if (tolerancesPowPerFieldCode.ContainsKey(fieldCode))
        {
          throw new SearchPointsException(string.Format(Resources.DuplicatedFieldCodeIsNotSupported, fieldCode, this.surProject.FieldCodeList.Name));
        }

        tolerancesPowPerFieldCode.Add(fieldCode, distance);
      }

      // Each identifier group is handled on its own; links never cross groups in this phase.
      foreach (string identifier in allPointsOrderedByIdentifier.Keys)
      {
        ICollection<SurveyFieldPoint> points = allPointsOrderedByIdentifier[identifier];
        List<SurveyFieldPoint> pointsCalc = new List<SurveyFieldPoint>(points.Count);
        foreach (SurveyFieldPoint point in points)
        {
          // Only points with a planimetric or altimetric calculation type take part; points with
          // both set to None stay in allPoints for the later phases.
          if (point.PlaniType != PointCalcType.None || point.AltiType != PointCalcType.None)
          {
            pointsCalc.Add(point);
          }
        }

        // A group with at most one computable point has nothing to link. Its single point still
        // leaves allPoints when its field code is in the identifier list, so the position phase
        // does not handle it.
        if (pointsCalc.Count <= 1)
        {
          foreach (SurveyFieldPoint point in pointsCalc)
          {
            if (fieldCodesForIdent.Contains(point.FieldCode))
            {
              allPoints.Remove(point);
            }
          }

          continue;
        }

        // A group is linked only if at least one computable point has a field code from the
        // identifier list; otherwise all its points stay in allPoints for the position phase.
        bool hasItValidFieldCode = false;

        foreach (SurveyFieldPoint point in pointsCalc)
        {
          if (!fieldCodesForIdent.Contains(point.FieldCode))
          {
            continue;
          }

          hasItValidFieldCode = true;
          break;
        }

        if (!hasItValidFieldCode)
        {
          continue;
        }

        // The first computable point in group order becomes the main point, even if its own field
        // code is not in the identifier list.
        bool isFirst = true;
        SurveyFieldPoint mainPoint = null;
        foreach (SurveyFieldPoint point in pointsCalc)
        {
          if (isFirst)
          {
            mainPoint = point;
            isFirst = false;
          }
          else if (point.FieldCode == mainPoint.FieldCode)
          {
            // The tolerance check does not block the link: pairs farther apart than the tolerance
            // are only reported through addCriticalPointPairHandler, and are linked all the same.
            if (!fsIsInTolerance(mainPoint, point, tolerancesPowPerFieldCode))
            {
              if (addCriticalPointPairHandler != null)
              {
                addCriticalPointPairHandler(new SurveyIdenticalPointPair(mainPoint, point));
              }
            }

            this.SetMainPointWithRespectToHeight(mainPoint, point);
            // Both points leave allPoints so the position phase cannot link them a second time.
            allPoints.Remove(point);
            if (allPoints.Contains(mainPoint))
            {
              allPoints.Remove(mainPoint);
            }
          }
          else
          {
            // With different field codes the caller's handler decides: give the other point the
            // main point's code, give the main point the other point's code, or stop all
            // searching. Without a handler, or with any other answer, the pair stays unlinked and
            // both remain in allPoints.
            if (handler != null)
            {
              object[] parameters = new object[]
                                    {
                                      mainPoint.FID, mainPoint.Identifier, mainPoint.FieldCode, point.FID, point.Identifier, point.FieldCode
                                    };

              // DynamicInvoke passes six values in order: main point FID, identifier and field
              // code, then the same three for the other point; the result is cast back to the
              // enum.
              ConnectWhenFieldCodesAreNotIdentical result = (ConnectWhenFieldCodesAreNotIdentical)handler.DynamicInvoke(parameters);
              switch (result)
              {
                case ConnectWhenFieldCodesAreNotIdentical.ConnectWithFirstFieldCode:
                  // Only the other point's code changes here; it is saved inside
                  // SetMainPointWithRespectToHeight together with the link.
                  point.FieldCode = mainPoint.FieldCode;
                  if (!fsIsInTolerance(mainPoint, point, tolerancesPowPerFieldCode))
                  {
                    if (addCriticalPointPairHandler != null)
                    {
                      addCriticalPointPairHandler(new SurveyIdenticalPointPair(mainPoint, point));
                    }
                  }

                  this.SetMainPointWithRespectToHeight(mainPoint, point);
                  allPoints.Remove(point);
                  if (allPoints.Contains(mainPoint))
                  {
                    allPoints.Remove(mainPoint);
                  }

                  break;
                case ConnectWhenFieldCodesAreNotIdentical.ConnectWithSecondFieldCode:
                  mainPoint.FieldCode = point.FieldCode;
                  // The main point's new code is saved right away, since
                  // SetMainPointWithRespectToHeight saves the main point only when it copies a
                  // height into it.
                  mainPoint.Save();
                  // The tolerance is now looked up under the adopted field code.
                  if (!fsIsInTolerance(mainPoint, point, tolerancesPowPerFieldCode))
                  {
                    if (addCriticalPointPairHandler != null)
                    {
                      addCriticalPointPairHandler(new SurveyIdenticalPointPair(mainPoint, point));
                    }
                  }

                  this.SetMainPointWithRespectToHeight(mainPoint, point);
                  allPoints.Remove(point);
                  if (allPoints.Contains(mainPoint))
                  {
                    allPoints.Remove(mainPoint);
                  }

                  break;
                case ConnectWhenFieldCodesAreNotIdentical.StopSearchingIdenticalPoints:
                  // Stopping returns at once; links made earlier in this call stay as they are.
                  return true;
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Connects height to main point where needed.
    /// </summary>
    /// <param name="mainPoint">The main point.</param>
    /// <param name="childPoint">The child point.</param>
    private void SetMainPointWithRespectToHeight(SurveyFieldPoint mainPoint, SurveyFieldPoint childPoint)
    {
      // double.MinValue stands for no height. If both points have one, the child gets the mean
      // while the main point keeps its own: 410.20 and 410.30 give the child 410.25. If only one
      // has a height, the other takes it over.
      if (mainPoint.H != double.MinValue)
      {
        if (childPoint.H != double.MinValue)
        {
          childPoint.H = (childPoint.H + mainPoint.H) / 2;
        }
        else
        {
          childPoint.H = mainPoint.H;
        }
      }
      else
      {
        if (childPoint.H != double.MinValue)
        {
          mainPoint.H = childPoint.H;
          mainPoint.Save();
        }
      }

      // The child is always linked and saved; the main point is saved only when its height changed
      // above.
      childPoint.MainPoint = mainPoint;
      childPoint.Save();
    }

    /// <summary>
    /// Test wether the coordinates of two points are in a given tolerance.
    /// </summary>
    /// <param name="mainPoint">The main point.</param>
    /// <param name="childPoint">The child point.</param>
    /// <param name="tolerancesPowPerFieldCode">The tolerances per field code.</param>
    /// <returns>True, when in tolerance, otherwise false.</returns>
    private bool fsIsInTolerance(SurveyFieldPoint mainPoint, SurveyFieldPoint childPoint, Dictionary<string, double> tolerancesPowPerFieldCode)
    {
      // A field code without a tolerance entry never produces a critical pair.
      if (!tolerancesPowPerFieldCode.ContainsKey(mainPoint.FieldCode))
      {
        return true;
      }

      double tolerancePow = tolerancesPowPerFieldCode[mainPoint.FieldCode];
      // Squared distances are compared: a tolerance of 0.1 is stored as 0.01, and offsets of 0.03
      // east and 0.04 north give 0.0025, which is within tolerance; anything over 0.01 is out.
      if (tolerancePow < Math.Pow(childPoint.E - mainPoint.E, 2d) + Math.Pow(childPoint.N - mainPoint.N, 2d))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// In this method we try to find identical points by position and prefered trait.
    /// </summary>
    /// <param name="allPoints">
    /// All points.
    /// </param>
    /// <param name="handler">
    /// The handler.
    /// </param>
    /// <param name="fieldCodesForPosition">
    /// The field codes for position.
    /// </param>
    /// <returns>
    /// <c>true</c>, if the user requested to abort the search, othwerwise false.
    /// </returns>
    private bool FindAndConnectIdenticalPointsPosition(Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint> allPoints, FieldCodeDiffersHandler handler, IList<string> fieldCodesForPosition)
    {
      // look up the identical point search tolerance for each field code
      Dictionary<string, double> tolerancesPowPerFieldCode = new Dictionary<string, double>(30);
      // Unlike the identifier phase, a code listed twice here is not caught with a message;
      // Dictionary.Add throws its own exception for the duplicate key.
      foreach (string fieldCode in fieldCodesForPosition)
      {
        double distance = this.surProjectFieldCodes[fieldCode].IdenticalPointSearchTolerance;
        distance = Math.Pow(distance, 2);
        tolerancesPowPerFieldCode.Add(fieldCode, distance);
      }

      // Points with no calculation type at all are taken out for this phase and put back at its
      // end, so the non-computable phase still sees them.
      List<SurveyFieldPoint> dependentPoints = new List<SurveyFieldPoint>();
      foreach (SurveyFieldPoint fieldPoint in allPoints)
      {
        if (fieldPoint.PlaniType == PointCalcType.None &&
            fieldPoint.AltiType == PointCalcType.None)
        {
          dependentPoints.Add(fieldPoint);
        }
      }

      foreach (SurveyFieldPoint point in dependentPoints)
      {
        allPoints.Remove(point);
      }

      // Each pass takes the first remaining point as main point, compares it with all other
      // remaining points, then removes the main point and every point it handled. The first point
      // is always among those removed, so allPoints shrinks on each pass and the loop ends.
      while (allPoints.Count > 0)
      {
        bool isFirst = true;
        SurveyFieldPoint mainPoint = null;
        List<SurveyFieldPoint> pointsProcessed = new List<SurveyFieldPoint>();
        double distancePow = 0d;
        foreach (SurveyFieldPoint point in allPoints)
        {
          if (isFirst)
          {
            // If the first point's field code is not in the position list, that point is only
            // removed and the pass ends without comparing anything.
            if (!fieldCodesForPosition.Contains(point.FieldCode))
            {
              pointsProcessed.Add(point);
              break;
            }

            mainPoint = point;
            // The main point's squared tolerance applies to every comparison in this pass.
            distancePow = tolerancesPowPerFieldCode[mainPoint.FieldCode];
            isFirst = false;
            pointsProcessed.Add(mainPoint);
            continue;
          }

          double e1 = mainPoint.E;
          double n1 = mainPoint.N;
          double e2 = point.E;
          double n2 = point.N;
          // Such a point is removed for good without being linked to anything.
          if (e2 == double.MinValue || n2 == double.MinValue)
          {
            // in case the position is invalid we skip this whole sector
            pointsProcessed.Add(point);
            continue;
          }

          double distance = Math.Pow(e1 - e2, 2) + Math.Pow(n1 - n2, 2);

          // Points outside the tolerance stay in allPoints and may become a main point in a later
          // pass. Example: tolerance 0.05 gives 0.0025; offsets of 0.02 and 0.03 give 0.0013, so
          // the point is linked.
          if (distance > distancePow)
          {
            continue;
          }

          // Points that share the main point's field code are linked without asking the handler.
          if (point.FieldCode == mainPoint.FieldCode)
          {
            this.SetMainPointWithRespectToHeight(mainPoint, point);
            if (!pointsProcessed.Contains(mainPoint))
            {
              pointsProcessed.Add(mainPoint);
            }

            pointsProcessed.Add(point);
          }
          else
          {
            // Without a handler, a point with a different field code stays in allPoints and can be
            // a main point in a later pass.
            if (handler != null)
            {
              object[] parameters = new object[]
                                    {
                                      mainPoint.FID, mainPoint.Identifier, mainPoint.FieldCode, point.FID, point.Identifier, point.FieldCode
                                    };

              ConnectWhenFieldCodesAreNotIdentical result = (ConnectWhenFieldCodesAreNotIdentical)handler.DynamicInvoke(parameters);
              switch (result)
              {
                case ConnectWhenFieldCodesAreNotIdentical.ConnectWithFirstFieldCode:
                  point.FieldCode = mainPoint.FieldCode;
                  this.SetMainPointWithRespectToHeight(mainPoint, point);
                  pointsProcessed.Add(point);
                  break;
                case ConnectWhenFieldCodesAreNotIdentical.ConnectWithSecondFieldCode:
                  mainPoint.FieldCode = point.FieldCode;
                  // The main point's new code is saved before linking, for the same reason as in
                  // the identifier phase.
                  mainPoint.Save();
                  this.SetMainPointWithRespectToHeight(mainPoint, point);
                  pointsProcessed.Add(point);
                  break;
                case ConnectWhenFieldCodesAreNotIdentical.StopSearchingIdenticalPoints:
                  return true;
              }
            }
          }
        }

        // Removal waits until the enumeration of allPoints has finished.
        foreach (SurveyFieldPoint point in pointsProcessed)
        {
          allPoints.Remove(point);
        }
      }

      foreach (SurveyFieldPoint fieldPoint in dependentPoints)
      {
        allPoints.Add(fieldPoint);
      }

      return false;
    }

    /// <summary>
    /// In this method we try to connect all points that are equal to already connected points.
    /// </summary>
    /// <param name="allPoints">
    /// All points.
    /// </param>
    /// <returns>
    /// <c>true</c>, if the user requested to abort the search, othwerwise false.
    /// </returns>
    private bool FindAndConnectIdenticalPointsNonComputable(Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint> allPoints)
    {
      // Nothing remains to attach when the earlier phases handled every point.
      if (allPoints.Count == 0)
      {
        return false;
      }

      List<SurveyFieldPoint> fieldPointsToDelete = new List<SurveyFieldPoint>();
      // The project's field points, reloaded just before this phase, supply the candidate main
      // points.
      SurveyFieldPoints calcProjectFieldPoints = this.surCalcProject.FieldPoints;
      foreach (SurveyFieldPoint fp in allPoints)
      {
        // Passing true lets the helper switch to the project's own instance with the same FID, so
        // the link lands on the object the project holds.
        if (ConnectControlDistanceFieldpoint(fp, calcProjectFieldPoints, true))
        {
          fieldPointsToDelete.Add(fp);
        }
      }

      // Points that were attached leave the set after enumeration; the others remain in it.
      foreach (SurveyFieldPoint fp in fieldPointsToDelete)
      {
        allPoints.Remove(fp);
      }

      return false;
    }

    /// <summary>
    /// Connect control distance field points.
    /// </summary>
    /// <param name="surFieldPoint">
    /// The survey field point to connect.
    /// </param>
    /// <param name="calcProjectFieldPoints">
    /// All calc project field points.
    /// </param>
    /// <returns>
    /// True, when connection truely happened, otherwise false.
    /// </returns>
    internal static bool ConnectControlDistanceFieldpoint(SurveyFieldPoint surFieldPoint, SurveyFieldPoints calcProjectFieldPoints)
    {
      // This overload never switches to another instance of the point.
      return ConnectControlDistanceFieldpoint(surFieldPoint, calcProjectFieldPoints, false);
    }

    /// <summary>
    /// Connect control distance field points.
    /// </summary>
    /// <param name="surFieldPoint">
    /// The survey field point to connect.
    /// </param>
    /// <param name="calcProjectFieldPoints">
    /// All calc project field points.
    /// </param>
    /// <param name="fieldPointSwap">
    /// true if this point is to be swapped.
    /// </param>
    /// <returns>
    /// True, when connection truely happened, otherwise false.
    /// </returns>
    private static bool ConnectControlDistanceFieldpoint(SurveyFieldPoint surFieldPoint, SurveyFieldPoints calcProjectFieldPoints, bool fieldPointSwap)
    {
      if (surFieldPoint == null)
      {
        throw new ArgumentNullException("surFieldPoint");
      }

      if (calcProjectFieldPoints == null)
      {
        throw new ArgumentNullException("calcProjectFieldPoints");
      }

      // Only points without any calculation type are attached; a point with a planimetric or
      // altimetric type returns false unchanged.
      if (surFieldPoint.PlaniType == PointCalcType.None && surFieldPoint.AltiType == PointCalcType.None)
      {
        // A point without identifier cannot be matched; an existing MainPointFID is reset to
        // long.MinValue, the no-main-point marker, and false is returned.
        if (string.IsNullOrEmpty(surFieldPoint.Identifier))
        {
          if (surFieldPoint.MainPointFID != long.MinValue)
          {
            surFieldPoint.MainPointFID = long.MinValue;
          }

          return false;
        }

        // Candidates are the project's points sharing the identifier; null means there are none,
        // and the point is not linked.
        ICollection<SurveyFieldPoint> fieldPoints = calcProjectFieldPoints.PointCollectionPerIdentifier(surFieldPoint.Identifier);
        if (fieldPoints != null)
        {
          List<SurveyFieldPoint> pointsInProject = new List<SurveyFieldPoint>(fieldPoints.Count);

          foreach (SurveyFieldPoint fp in fieldPoints)
          {
            // The first candidate with the point's own FID replaces the local reference and
            // switches the swap off, so that occurrence is never counted as a main point
            // candidate.
            if (fieldPointSwap && fp.FID == surFieldPoint.FID)
            {
              // we let the calling function decide this point is to be used
              if (!object.ReferenceEquals(surFieldPoint, fp))
              {
                surFieldPoint = fp;
              }

              fieldPointSwap = false;
            }
            else if (fp.IsMainPoint)
            {
              // Candidates must be main points with a planimetric calculation type; main points
              // computed for height only are not used.
              if (fp.PlaniType != PointCalcType.None)
              {
                pointsInProject.Add(fp);
              }
            }
          }

          // One candidate: linked if the point has no field code or the same one, compared
          // case-insensitively in the current culture, and the point takes the candidate's exact
          // spelling. Several candidates: the first with a matching code wins, and a point without
          // field code is not linked because nothing selects among them.
          if (pointsInProject.Count == 1)
          {
            if (string.IsNullOrEmpty(surFieldPoint.FieldCode) || surFieldPoint.FieldCode.Equals(pointsInProject[0].FieldCode, StringComparison.CurrentCultureIgnoreCase))
            {
              surFieldPoint.MainPoint = pointsInProject[0];
              surFieldPoint.FieldCode = pointsInProject[0].FieldCode;
              return true;
            }
          }
          else if (pointsInProject.Count >= 2)
          {
            if (!string.IsNullOrEmpty(surFieldPoint.FieldCode))
            {
              string fieldCode = surFieldPoint.FieldCode;
              foreach (SurveyFieldPoint fp in pointsInProject)
              {
                if (fieldCode.Equals(fp.FieldCode, StringComparison.CurrentCultureIgnoreCase))
                {
                  surFieldPoint.MainPoint = fp;
                  surFieldPoint.FieldCode = fp.FieldCode;
                  return true;
                }
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Connects the existing points.
    /// </summary>
    /// <param name="existingPointSearchMetaDataCollection">
    /// The collection of meta data for the search.
    /// </param>
    /// <param name="addCriticalPointPairHandler">
    /// Handler to add critical point pairs.
    /// </param>
    /// <param name="surveyDocUnit">
    /// Measuring unit of the survey database.
    /// </param>
    /// <param name="trueValue">
    /// The true value.
    /// </param>
    /// <param name="setReliablePointsAsFix">
    /// To set position/hight as fix for all reliable points or not.
    /// </param>
    /// <exception cref="UnexpectedException">
    /// Occurs, when unexpected stuff happens.
    /// </exception>
    private void ConnectExistingPoints([NotNull] MultiHashMap<FeatureClass, ExistingPointSearchMetaData, List<ExistingPointSearchMetaData>> existingPointSearchMetaDataCollection, [CanBeNull] AddCriticalPointPairHandler addCriticalPointPairHandler, MeasuringUnit surveyDocUnit, int trueValue, bool setReliablePointsAsFix)
    {
      // Each metadata entry runs its own helper query, returning pairs of field point and matched
      // feature.
      foreach (ICollection<ExistingPointSearchMetaData> metaDataCollection in existingPointSearchMetaDataCollection.Values)
      {
        foreach (ExistingPointSearchMetaData metaData in metaDataCollection)
        {
          List<KeyValuePair<SurveyFieldPoint, Feature>> result = this.surveyDALSupport.GetRelatedExistingPoints(metaData.FieldPoints, metaData.FeatureClass, metaData.IsPosition, metaData.Tolerance, POINTNUMBERCOLUMNNAME);

          if (result.Count <= 0)
          {
            continue;
          }

          // convertPosition is true when the target document's length unit differs from the survey
          // unit.
          bool convertPosition = !(metaData.DocumentUnit == surveyDocUnit);

          try
          {
            foreach (KeyValuePair<SurveyFieldPoint, Feature> keyValuePair in result)
            {
              SurveyFieldPoint fieldPoint = keyValuePair.Key;
              Feature feature = keyValuePair.Value;

              // Only identifier matches with a set tolerance are checked for distance. The feature
              // position is converted to the survey unit first; a pair farther apart than the
              // plain, unsquared tolerance is reported with the feature's point number, or null
              // when that attribute is empty.
              if (addCriticalPointPairHandler != null && !metaData.IsPosition && !(metaData.Tolerance == double.MinValue))
              {
                Point pt = feature.Geometry as Point;
                if (pt != null)
                {
                  Point2D point2D = new Point2D(Conversion.FromUnitToUnit(pt.X, metaData.DocumentUnit, surveyDocUnit), Conversion.FromUnitToUnit(pt.Y, metaData.DocumentUnit, surveyDocUnit));
                  Point2D point2DSurFieldPoint = new Point2D(fieldPoint.E, fieldPoint.N);
                  if (metaData.Tolerance < point2DSurFieldPoint.DistanceTo(point2D))
                  {
                    string pointNumber = null;
                    if (feature.Attributes.Get(POINTNUMBERCOLUMNNAME).Value != DBNull.Value)
                    {
                      pointNumber = feature.Attributes.Get(POINTNUMBERCOLUMNNAME).ValueString;
                    }

                    addCriticalPointPairHandler(new SurveyIdenticalPointPair(feature, fieldPoint, pointNumber));
                  }
                }
              }

              // A reliable flag counts only when its column holds exactly trueValue; null or any
              // other number leaves it false.
              bool positionReliable = false;
              if (feature.Attributes.Get(POSITIONRELIABLECOLUMNNAME).Value != DBNull.Value)
              {
                long positionReliableValue = feature.Attributes.Get(POSITIONRELIABLECOLUMNNAME).ValueLong;
                if (positionReliableValue == trueValue)
                {
                  positionReliable = true;
                }
              }

              bool heightReliable = false;
              if (feature.Attributes.Get(HEIGHTRELIABLECOLUMNNAME).Value != DBNull.Value)
              {
                long heightReliableValue = feature.Attributes.Get(HEIGHTRELIABLECOLUMNNAME).ValueLong;
                if (heightReliableValue == trueValue)
                {
                  heightReliable = true;
                }
              }

              // This flag is true for points that will become moveable
              // fixpoints. It is false for reliable positions, which become hard fixpoints
              // instead.
              bool setExistingFieldPointAsMoveableFix = !(positionReliable && setReliablePointsAsFix) && this.surCalcProject.CalculatePlanimetry;
              // The same rule for heights. Example with planimetry enabled: a reliable position
              // becomes a hard Fixpoint with the feature's coordinates, an unreliable one becomes
              // a MoveableFixpoint through a new measure.
              bool setExistingFieldPointHeightAsMoveableFix = !(heightReliable && setReliablePointsAsFix) && this.surCalcProject.CalculateHeights;
              Point point = (Point)feature.Geometry;
              // Hard fixpoints copy the feature's X and Y, converted when the units differ.
              if (!setExistingFieldPointAsMoveableFix && this.surCalcProject.CalculatePlanimetry)
              {
                fieldPoint.PlaniType = PointCalcType.Fixpoint;

                if (convertPosition)
                {
                  // convert distances to the survey document unit
                  fieldPoint.E = Conversion.FromUnitToUnit(point.X, metaData.DocumentUnit, surveyDocUnit);
                  fieldPoint.N = Conversion.FromUnitToUnit(point.Y, metaData.DocumentUnit, surveyDocUnit);
                }
                else
                {
                  fieldPoint.E = point.X;
                  fieldPoint.N = point.Y;
                }
              }

              // heightValue keeps double.MinValue when no height exists. Classes with more than
              // two dimensions read Z from the geometry, where a Z of exactly 0 counts as no
              // height; two-dimensional classes read the Z attribute, if the class has it and it
              // is not null.
              double heightValue = double.MinValue;

              if (feature.FeatureClass.Dimensions > 2)
              {
                if (point.Z != 0.0d)
                {
                  heightValue = point.Z;
                }
              }
              else
              {
                if (feature.Attributes.Contains(ZATTRIBUTECOLUMNNAME) && feature.Attributes.Get(ZATTRIBUTECOLUMNNAME).Value != DBNull.Value)
                {
                  heightValue = feature.Attributes.Get(ZATTRIBUTECOLUMNNAME).ValueDouble;
                }
              }

              // A reliable height that is to become a hard fixpoint must exist; a missing one
              // records an error naming the feature and stops the search.
              if (!setExistingFieldPointHeightAsMoveableFix && this.surCalcProject.CalculateHeights)
              {
                if (heightValue != double.MinValue)
                {
                  if (convertPosition)
                  {
                    fieldPoint.H = Conversion.FromUnitToUnit(heightValue, metaData.DocumentUnit, surveyDocUnit);
                  }
                  else
                  {
                    fieldPoint.H = heightValue;
                  }

                  fieldPoint.AltiType = PointCalcType.Fixpoint;
                }
                else
                {
                  SurveyMessage message = SurveyMessage.Create(this.connection);
                  message.Message = string.Format(Resources.NoHeightFoundForHeightReliableFeatureDefinedForUsedFieldCode, feature.Attributes.Get(POINTNUMBERCOLUMNNAME).ValueString, feature.FID, metaData.FeatureClass.Name, metaData.Document.Name, metaData.FieldCode);
                  message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                  message.CalculationStep = CalculationSteps.SearchExistingPoints;
                  this.surCalcProject.Messages.Add(message);
                  throw new SearchPointsException(string.Format(Resources.NoHeightFoundForHeightReliableFeatureDefinedForUsedFieldCode, feature.Attributes.Get(POINTNUMBERCOLUMNNAME).ValueString, feature.FID, metaData.FeatureClass.Name, metaData.Document.Name, metaData.FieldCode));
                }
              }

              // Without any height no moveable height fixpoint can be set, so at most the position
              // may still become moveable.
              if (heightValue == double.MinValue)
              {
                setExistingFieldPointHeightAsMoveableFix = false;
              }

              PointCalcType planiType = PointCalcType.None;
              PointCalcType altiType = PointCalcType.None;
              SurveyMoveableFixpointMeasure measure = null;

              if (setExistingFieldPointAsMoveableFix || setExistingFieldPointHeightAsMoveableFix)
              {
                // setting a new moveable fixpointmeasure, to circumvent revert, conflict, new situation
                measure = SurveyMoveableFixpointMeasure.Create(this.connection, this.surCalcProject, fieldPoint);
                // The local types change only for the moveable parts, so a part already made a
                // hard Fixpoint above keeps that type.
                if (setExistingFieldPointAsMoveableFix)
                {
                  planiType = PointCalcType.MoveableFixpoint;
                }

                if (setExistingFieldPointHeightAsMoveableFix)
                {
                  altiType = PointCalcType.MoveableFixpoint;
                }

                // The measure receives the feature, which parts are moveable, the point number and
                // accuracy column names and both units; being passed by ref, it may be replaced by
                // the call.
                SurveyLogic.FillCoordinateMeasure(ref measure, feature, setExistingFieldPointAsMoveableFix, setExistingFieldPointHeightAsMoveableFix, POINTNUMBERCOLUMNNAME, ACCURACYPOSITIONCOLUMNNAME, ACCURACYHEIGHTCOLUMNNAME, metaData.DocumentUnit, surveyDocUnit);
              }

              // None means the field point's current type is left as it is.
              if (planiType != PointCalcType.None)
              {
                fieldPoint.PlaniType = planiType;
              }

              if (altiType != PointCalcType.None)
              {
                fieldPoint.AltiType = altiType;
              }

              // Source document, class and FID are written for every matched pair, hard or
              // moveable, which marks the field point as having a source feature.
              fieldPoint.DocumentName = metaData.Document.Name;
              fieldPoint.FeatureClassName = metaData.FeatureClass.Name;
              fieldPoint.SourceFID = feature.FID;

              if (measure != null)
              {
                measure.UpdateAttributesFieldPoint(fieldPoint);
              }
            }
          }
          catch (SurveyDataException exc)
          {
            // Only SurveyDataException is turned into a project message before being rethrown;
            // other exceptions pass through unchanged, and field points changed before the failure
            // keep their changes.
            SurveyMessage message = SurveyMessage.Create(this.connection);
            message.Message = exc.Message;
            message.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
            message.CalculationStep = CalculationSteps.SearchExistingPoints;
            this.surCalcProject.Messages.Add(message);
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Reads all points points per field code.
    /// </summary>
    /// <param name="basePoints">
    /// If true loads base points, otherwise detail ponits.
    /// </param>
    /// <returns>
    /// Loaded points.
    /// </returns>
    private MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> LoadPoints(bool basePoints)
    {
      // Points are grouped by identifier, not by field code; true selects base points, false
      // detail points, and no other point type is returned.
      MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> result = new MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>>(20, ListManipulator<SurveyFieldPoint>.Instance);

      foreach (SurveyFieldPoint currentPoint in this.surCalcProject.FieldPoints)
      {
        if (basePoints && currentPoint.Type == SurveyPointType.BasePoint)
        {
          result.AddValue(currentPoint.Identifier, currentPoint);
        }
        else if (!basePoints && currentPoint.Type == SurveyPointType.DetailPoint)
        {
          result.AddValue(currentPoint.Identifier, currentPoint);
        }
      }

      return result;
    }

    /// <summary>
    /// Finds the points of the project not Control Distance according to the active sessions.
    /// </summary>
    /// <param name="surCalcProject">The project to search the points in.</param>
    /// <returns>The project points. The key is the fieldcode.</returns>
    private MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> ProjectFieldPoints(SurveyCalculationProject surCalcProject)
    {
      // Only points used by active measures are collected: a session's station point is added once
      // the session has an active measure, along with the target point of each active measure.
      // Child points are replaced by their main point, and each main point appears once, under its
      // field code.
      MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> result = new MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>>(CollectingListManipulator<SurveyFieldPoint>.Instance);
      var fieldPointsOfProject = new Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint>();

      foreach (SurveySession session in surCalcProject.Sessions)
      {
        // The flag only makes sure the station point is added once per session, on its first
        // active measure; a session with no active measure adds nothing.
        bool isNotControlDistanceSession = false;
        foreach (SurveyMeasure measure in session.Measures)
        {
          if (!measure.Active)
          {
            continue;
          }

          if (!isNotControlDistanceSession)
          {
            isNotControlDistanceSession = true;
            SurveyFieldPoint stationPoint = session.FieldPoint;
            if (stationPoint != null)
            {
              // A station point that is a child is replaced by its main point, so the search runs
              // on the point other records are linked to.
              if (!stationPoint.IsMainPoint)
              {
                stationPoint = stationPoint.MainPoint;
              }

              if (!fieldPointsOfProject.Contains(stationPoint))
              {
                fieldPointsOfProject.Add(stationPoint);
                result.AddValue(stationPoint.FieldCode, stationPoint);
              }
            }
          }

          SurveyFieldPoint targetPoint = measure.FieldPoint;

          if (targetPoint != null)
          {
            if (!targetPoint.IsMainPoint)
            {
              targetPoint = targetPoint.MainPoint;
            }

            // The set keeps a main point reached through several measures or sessions from being
            // listed twice under its field code.
            if (!fieldPointsOfProject.Contains(targetPoint))
            {
              fieldPointsOfProject.Add(targetPoint);
              result.AddValue(targetPoint.FieldCode, targetPoint);
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns a value indicating whether the two coordinate systems are identical or not.
    /// If both are null, both are identical.
    /// </summary>
    /// <param name="coordinateSystem1">The coordinatesystem 1.</param>
    /// <param name="coordinateSystem2">The coordinatesystem 2.</param>
    /// <returns>True, when both coordinate systems are equal otherwise false.</returns>
    private static bool IsCoordinateSystemIdentical(ICsDescription coordinateSystem1, ICsDescription coordinateSystem2)
    {
      // Two null systems count as identical; when exactly one is null, the non-null side's Equals
      // is called with null.
      if (coordinateSystem1 == null && coordinateSystem2 == null)
      {
        return true;
      }

      if (coordinateSystem1 == null)
      {
        return coordinateSystem2.Equals(coordinateSystem1);
      }

      return coordinateSystem1.Equals(coordinateSystem2);
    }

    /// <summary>
    /// This class wraps meta data for the existing point search.
    /// </summary>
    private class ExistingPointSearchMetaData
    {
      /// <summary>
      /// Document of the found feature.
      /// </summary>
      internal readonly Document Document;

      /// <summary>
      /// Featureclass that contains the feature that matches to a calc point.
      /// </summary>
      internal readonly FeatureClass FeatureClass;

      /// <summary>
      /// Fieldcode of the calc points.
      /// </summary>
      internal readonly string FieldCode;

      /// <summary>
      /// Value Indicating weather the search is done for position or height.
      /// </summary>
      internal readonly bool IsPosition;

      /// <summary>
      /// Tolerance which is allowed between features and calc points.
      /// </summary>
      internal readonly double Tolerance;

      /// <summary>
      /// Documents unit.
      /// </summary>
      internal readonly MeasuringUnit DocumentUnit;

      /// <summary>
      /// Collection of fieldpoints of a project with a specific fieldcode.
      /// </summary>
      internal readonly ICollection<SurveyFieldPoint> FieldPoints;

      /// <summary>
      /// Initializes a new instance of the <see cref="ExistingPointSearchMetaData"/> class.
      /// </summary>
      /// <param name="document">
      /// The document.
      /// </param>
      /// <param name="featureClass">
      /// The feature class.
      /// </param>
      /// <param name="fieldCode">
      /// The field code.
      /// </param>
      /// <param name="fieldPoints">
      /// The field points.
      /// </param>
      /// <param name="isPosition">
      /// The is position.
      /// </param>
      /// <param name="tolerance">
      /// The tolerance.
      /// </param>
      internal ExistingPointSearchMetaData(Document document, FeatureClass featureClass, string fieldCode, ICollection<SurveyFieldPoint> fieldPoints, bool isPosition, double tolerance)
      {
        // The document's length unit is read once here; FieldPoints is the same collection
        // reference that both entries built for a field code share.
        this.Document = document;
        this.FeatureClass = featureClass;
        this.FieldCode = fieldCode;
        this.IsPosition = isPosition;
        this.Tolerance = tolerance;
        this.DocumentUnit = document.Connection.GetUnit(MeasuringUnitType.Length);
        this.FieldPoints = fieldPoints;
      }
    }
  }
}
