/*
 * Connects both ends of each active survey control distance either to a main field point of the
 * calculation project or to a point feature found in another document. Each end is first matched
 * by identifier and field code against an indexed list of field points. When that fails, the end's
 * field code leads to a point feature class through the project field code settings, and the end
 * is queued for a search. Each queued feature class is then queried once by point number, and the
 * first point found supplies the end's coordinates, converted into the project connection's length
 * unit. Field points and feature classes are cached until ClearCache is called. Configuration
 * problems are stored per field code, problems with single distances are returned to the caller,
 * and the most serious configuration faults throw SearchPointsException.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
   using System;
   using System.Collections.Generic;

   using Autodesk.Map.IM.Collections.Generic;
   using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
   using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
   using Autodesk.Map.IM.Data;
   using Autodesk.Map.IM.Data.UnitSupport;
   using JetBrains.Annotations;
   using Autodesk.Map.IM.Exception;
   using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
   using Autodesk.Map.IM.Graphic;

   internal class SurveyControlDistanceLogic
   {
      #region Constants

      /// <summary>
      /// Attribute every target feature class must have; its string value is compared with control
      /// distance identifiers when features are searched.
      /// </summary>
      private const string POINTNUMBERCOLUMNNAME = "TB_POINTNUMBER";

      #endregion Constants

      #region Fields

      private readonly TBConnection connection;
      private readonly SurveyCalculationProject calculationProject;
      private readonly SurveyProject surProject;
      private readonly SurveyProjectFieldCodes surProjectFieldCodes;
      private readonly Autodesk.Map.IM.Forms.Documents documents;
      /// <summary>
      /// Built lazily through FieldPointsPerIdentifier and reset to null by ClearCache; one
      /// identifier can collect several main field points, for example the same number recorded
      /// under different field codes.
      /// </summary>
      private MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> fieldPointsPerIdentifer;
      /// <summary>
      /// Caches null results too, so a field code whose settings are incomplete is resolved, and
      /// its warning recorded, only once until ClearCache.
      /// </summary>
      private Dictionary<string, FeatureClass> featureClassPerFieldCode;
      /// <summary>
      /// Holds at most one message per field code, the latest one recorded; ClearCache does not
      /// empty it, so messages build up across calls.
      /// </summary>
      [NotNull]
      private readonly Dictionary<string, Message> messagesPerFieldCode = new Dictionary<string, Message>();

      #endregion Fields

      #region Constructors

      /// <summary>
      /// Derives the survey project from the calculation project and builds a field code set for it
      /// on the given connection.
      /// </summary>
      internal SurveyControlDistanceLogic([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Forms.Documents documents, [NotNull] SurveyCalculationProject calculationProject)
      {
         this.connection = connection ?? throw new ArgumentNullException("connection");
         this.documents = documents ?? throw new ArgumentNullException("documents");
         this.calculationProject = calculationProject ?? throw new ArgumentNullException("calculationProject");
         this.surProject = this.calculationProject.Project;
         this.surProjectFieldCodes = new SurveyProjectFieldCodes(connection, surProject);
      }

      /// <summary>
      /// Takes the project and field code set from the caller and uses them as given instead of
      /// deriving them from the calculation project.
      /// </summary>
      internal SurveyControlDistanceLogic([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Forms.Documents documents, [NotNull] SurveyCalculationProject calculationProject, [NotNull] SurveyProject surProject, [NotNull] SurveyProjectFieldCodes surProjectFieldCodes)
      {
         this.connection = connection ?? throw new ArgumentNullException("connection");
         this.documents = documents ?? throw new ArgumentNullException("documents");
         this.calculationProject = calculationProject ?? throw new ArgumentNullException("calculationProject");
         this.surProject = surProject ?? throw new ArgumentNullException("surProject");
         this.surProjectFieldCodes = surProjectFieldCodes ?? throw new ArgumentNullException("surProjectFieldCodes");
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Exposes the dictionary's Values view, so messages added after this property is read still
      /// show up in the returned collection.
      /// </summary>
      [NotNull]
      internal ICollection<Message> MessagesFieldCode
      {
         get { return messagesPerFieldCode.Values; }
      }

      /// <summary>
      /// Rebuilds the index on first access and again after ClearCache has set the field to null.
      /// </summary>
      [NotNull]
      private MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> FieldPointsPerIdentifier
      {
         get
         {
            if (fieldPointsPerIdentifer == null)
               LoadFieldPoints();
            return fieldPointsPerIdentifer;
         }
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Both caches are rebuilt on next use from the current field points and field code settings;
      /// recorded field code messages are kept.
      /// </summary>
      internal void ClearCache()
      {
         fieldPointsPerIdentifer = null;
         featureClassPerFieldCode = null;
      }

      /// <summary>
      /// Returns null for a null or empty code and for a code that has no recorded message.
      /// </summary>
      [CanBeNull]
      internal Message GetMessageFieldCode(string fieldCode)
      {
         return string.IsNullOrEmpty(fieldCode) || !messagesPerFieldCode.ContainsKey(fieldCode) ? null : messagesPerFieldCode[fieldCode];
      }

      /// <summary>
      /// Returns false only when the FID resolves to a field point whose plani type is Fixpoint;
      /// the long.MinValue FID and a null lookup result both count as not fixed.
      /// </summary>
      internal bool IsFieldPointPlaniNoFix(long fidFieldPoint)
      {
         if (fidFieldPoint == long.MinValue)
            return true;
         SurveyFieldPoint fieldPoint = calculationProject.FieldPoints[fidFieldPoint];
         if (fieldPoint == null)
            return true;
         if (fieldPoint.PlaniType == PointCalcType.Fixpoint)
            return false;
         return true;
      }

      /// <summary>
      /// Like IsFieldPointPlaniNoFix, but a non-fixed point gives true only when its type is
      /// DetailPoint; the long.MinValue FID and an unresolved FID still give true.
      /// </summary>
      internal bool IsFieldPointNoFixDetailPoint(long fidFieldPoint)
      {
         if (fidFieldPoint == long.MinValue)
            return true;
         SurveyFieldPoint fieldPoint = calculationProject.FieldPoints[fidFieldPoint];
         if (fieldPoint == null)
            return true;
         if (fieldPoint.PlaniType == PointCalcType.Fixpoint)
            return false;
         return fieldPoint.Type == SurveyPointType.DetailPoint;
      }

      /// <summary>
      /// Indexes only main field points that have an identifier, so secondary points and points
      /// without identifier can never be matched by ConnectPoint.
      /// </summary>
      private void LoadFieldPoints()
      {
         fieldPointsPerIdentifer = new MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>>(ContainerManipulators.CollectingListManipulator<SurveyFieldPoint>.Instance);
         foreach (SurveyFieldPoint fieldPoint in calculationProject.FieldPoints)
         {
            // make it simple -> attach only main measurements here, the connections for the secondary measurements must be done afterwards
            if (!fieldPoint.IsMainPoint || fieldPoint.Identifier==null)
               continue;
            // The collecting manipulator appends, so points sharing an identifier end up in one
            // list in enumeration order.
            fieldPointsPerIdentifer.PutValue(fieldPoint.Identifier, fieldPoint);
         }
      }

      /// <summary>
      /// Messages without a field code are dropped; a second message for the same code replaces the
      /// first, e.g. a warning followed by an error for one code leaves only the error.
      /// </summary>
      private void AddMessageFieldCode(Message message)
      {
         if (message.FieldCode == null)
            return;
         if (!messagesPerFieldCode.ContainsKey(message.FieldCode))
            messagesPerFieldCode.Add(message.FieldCode, message);
         else
            messagesPerFieldCode[message.FieldCode] = message;
      }

      /// <summary>
      /// Resolves each field code once per cache lifetime; if GetFeatureClassFromSetting throws,
      /// nothing is added, so the next call for that code tries again.
      /// </summary>
      [CanBeNull]
      private FeatureClass GetRelatedFeatureClass([NotNull] string fieldCode)
      {
         if (featureClassPerFieldCode == null)
            featureClassPerFieldCode = new Dictionary<string, FeatureClass>();
         if (!featureClassPerFieldCode.ContainsKey(fieldCode))
            featureClassPerFieldCode.Add(fieldCode, GetFeatureClassFromSetting(fieldCode));
         return featureClassPerFieldCode[fieldCode];
      }

      /// <summary>
      /// Walks the settings chain in order: field code definition, feature class name, document
      /// name, document, open connection, coordinate system, feature class, point type and point
      /// number attribute. The first four failures record a warning and return null, so the caller
      /// reports the end as not connected. Every later failure except the coordinate system check
      /// records an error message and then throws SearchPointsException, which ends the whole
      /// ConnectMeasure call. The coordinate system failure throws without recording a message.
      /// </summary>
      [CanBeNull]
      private FeatureClass GetFeatureClassFromSetting([NotNull] string fieldCode)
      {
         SurveyProjectFieldCode surFieldCode = surProjectFieldCodes[fieldCode];
         if (surFieldCode == null)
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.NoFieldCodeDefinitionForUsedCode, fieldCode),
                                 Level = SurveyMessage.SurveyMessageLevel.Warning
                              };
            AddMessageFieldCode(message);
            return null;
         }
         string surFieldCodeFeatureClassName = surFieldCode.FeatureClassName;
         if (string.IsNullOrEmpty(surFieldCodeFeatureClassName))
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.NoFeatureClassDefinedForUsedFieldCode, fieldCode),
                                 Level = SurveyMessage.SurveyMessageLevel.Warning
                              };
            AddMessageFieldCode(message);
            return null;
         }
         string surFieldCodeDocumentName = surFieldCode.DocumentName;
         if (string.IsNullOrEmpty(surFieldCodeDocumentName))
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.NoDocumentNameDefinedForUsedFieldCode, fieldCode, surFieldCodeFeatureClassName),
                                 Level = SurveyMessage.SurveyMessageLevel.Warning
                              };
            AddMessageFieldCode(message);
            return null;
         }
         // Documents are looked up by the name stored in the field code settings.
         Autodesk.Map.IM.Forms.Document document = documents[surFieldCodeDocumentName];
         if (document == null)
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.NoTopobaseDocumentWithTheNameDefinedForUsedFieldCodeExists, surFieldCodeDocumentName, fieldCode),
                                 Level = SurveyMessage.SurveyMessageLevel.Warning
                              };
            AddMessageFieldCode(message);
            return null;
         }
         // The error message is recorded before throwing, so it stays readable through
         // MessagesFieldCode after the exception has left ConnectMeasure.
         if (!document.Connection.IsOpen)
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, surFieldCodeDocumentName, fieldCode),
                                 Level = SurveyMessage.SurveyMessageLevel.Error
                              };
            AddMessageFieldCode(message);
            throw new SearchPointsException(string.Format(Properties.Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasNoOpenConnection, surFieldCodeDocumentName, fieldCode));
         }
         // The coordinate system check only runs when the document uses a different connection
         // from the project. It only throws when both systems are known and are not equal;
         // if either is null, the document is accepted.
         if (!ReferenceEquals(connection, document.Connection))
         {
            ICsDescription cmc1 = connection.DefaultCoordinateSystem;
            ICsDescription cmc2 = document.Connection.DefaultCoordinateSystem;
            // coordinates are only comparable if they are in the same coordinate system
            if (!object.Equals(cmc1, cmc2) && cmc1 != null && cmc2 != null)
               throw new SearchPointsException(string.Format(Properties.Resources.TopobaseDocumentWithTheNameDefinedForUsedFieldCodeHasDifferentCoordinateSystem, surFieldCodeDocumentName, fieldCode));
         }
         // The feature class is looked up by name on the document's own connection, not on the
         // project connection.
         FeatureClass featureClass = document.Connection.FeatureClasses[surFieldCodeFeatureClassName];
         if (featureClass == null)
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, surFieldCodeFeatureClassName, fieldCode, surFieldCodeDocumentName),
                                 Level = SurveyMessage.SurveyMessageLevel.Error
                              };
            AddMessageFieldCode(message);
            throw new SearchPointsException(string.Format(Properties.Resources.FeatureClassDefinedForUsedFieldCodeDoesnTExistsInDocument, surFieldCodeFeatureClassName, fieldCode, surFieldCodeDocumentName));
         }
         if (featureClass.Type != FeatureClassType.Point)
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, surFieldCodeFeatureClassName, fieldCode, surFieldCodeDocumentName),
                                 Level = SurveyMessage.SurveyMessageLevel.Error
                              };
            AddMessageFieldCode(message);
            throw new SearchPointsException(string.Format(Properties.Resources.FeatureClassDefinedForUsedFieldCodeIsNotOfTypePoint, surFieldCodeFeatureClassName, fieldCode, surFieldCodeDocumentName));
         }
         // ConnectMeasure searches by this attribute, so a class without it cannot supply
         // coordinates.
         if (!featureClass.Attributes.Contains(POINTNUMBERCOLUMNNAME))
         {
            Message message = new Message
                              {
                                 FieldCode = fieldCode,
                                 Text = string.Format(Properties.Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, surFieldCodeFeatureClassName, surFieldCodeDocumentName, fieldCode, POINTNUMBERCOLUMNNAME),
                                 Level = SurveyMessage.SurveyMessageLevel.Error
                              };
            AddMessageFieldCode(message);
            throw new SearchPointsException(string.Format(Properties.Resources.FeatureClassInDocumentDefinedForUsedFieldCodeDoesntContainsTheRequiredSystemAttribute, surFieldCodeFeatureClassName, surFieldCodeDocumentName, fieldCode, POINTNUMBERCOLUMNNAME));
         }
         return featureClass;
      }

      /// <summary>
      /// Wraps the single distance in a list and discards the per-distance messages; an inactive
      /// distance is still skipped.
      /// </summary>
      [DelegationMethod]
      internal void ConnectMeasure([NotNull] SurveyControlDistance controlDistance)
      {
         if (controlDistance == null)
            throw new ArgumentNullException("controlDistance");
         List<SurveyControlDistance> controlDistances = new List<SurveyControlDistance>(1) { controlDistance };
         List<Message> dummy;
         ConnectMeasure(controlDistances, out dummy);
      }

      /// <summary>
      /// Discards the per-distance messages; a null collection is rejected by the overload it
      /// calls.
      /// </summary>
      [DelegationMethod]
      internal void ConnectMeasure(ICollection<SurveyControlDistance> controlDistances)
      {
         List<Message> dummy;
         ConnectMeasure(controlDistances, out dummy);
      }

      /// <summary>
      /// Works in two phases. First, ConnectPoint handles each end of every active distance,
      /// linking it to a field point, leaving it alone, reporting a warning, or queuing it under
      /// its feature class in searchMetaDatas. Then each queued class is queried once and the
      /// matching point coordinates are written to the queued ends. The messages list is created
      /// anew on every call. A SearchPointsException from ConnectPoint stops processing, and
      /// distances not yet reached stay untouched.
      /// </summary>
      internal void ConnectMeasure([NotNull] ICollection<SurveyControlDistance> controlDistances, out List<Message> messages)
      {
         if (controlDistances == null)
            throw new ArgumentNullException("controlDistances");
         messages = new List<Message>();
         Dictionary<FeatureClass, ControlDistancePointSearchMetaData> searchMetaDatas = new Dictionary<FeatureClass, ControlDistancePointSearchMetaData>();
         foreach (SurveyControlDistance controlDistance in controlDistances)
         {
            // Inactive distances keep their handled flags, links and coordinates unchanged and
            // produce no messages.
            if (!controlDistance.Active)
               continue;
            // from point
            ConnectPoint(controlDistance, true, ref messages, ref searchMetaDatas);
            // to point
            ConnectPoint(controlDistance, false, ref messages, ref searchMetaDatas);
         }
         // Every end was either resolved or reported in the first phase, so no feature query is
         // needed.
         if (searchMetaDatas.Count == 0)
            return; // nothing to search
         // Target unit for all coordinates written below; each source unit comes from the feature
         // class's own document.
         MeasuringUnit calcUnit = connection.GetUnit(MeasuringUnitType.Length);
         // look for features in work spaces
         foreach (ControlDistancePointSearchMetaData searchMetaData in searchMetaDatas.Values)
         {
            // values to search for
            List<string> identifiers = new List<string>();
            // The identifier list may hold duplicates, for example when one distance's from end
            // and another's to end use the same number in the same class.
            foreach (SurveyControlDistance controlDistanceFrom in searchMetaData.ControlDistancesFrom.Values)
               identifiers.Add(controlDistanceFrom.FromIdentifier);
            foreach (SurveyControlDistance controlDistanceTo in searchMetaData.ControlDistancesTo.Values)
               identifiers.Add(controlDistanceTo.ToIdentifier);
            // look for attribute
            Autodesk.Map.IM.Data.Attribute pointNumberAttribute = searchMetaData.FeatureClass.Attributes[POINTNUMBERCOLUMNNAME];
            // GetFeatureClassFromSetting already required this attribute before the class could be
            // queued, so this is only a guard.
            if (pointNumberAttribute == null)
               throw new InvalidOperationException("Not expected missing system point number attribute.");
            // search for features
            FeatureList features = searchMetaData.FeatureClass.GetFeatures(true, pointNumberAttribute, identifiers);
            // Without any match, every queued end is still marked handled and keeps the
            // coordinates it had before.
            if (features.Count == 0)
            {
               foreach (SurveyControlDistance controlDistance in searchMetaData.ControlDistancesFrom.Values)
                  controlDistance.IsFromPointConnectionHandled = true;
               foreach (SurveyControlDistance controlDistance in searchMetaData.ControlDistancesTo.Values)
                  controlDistance.IsToPointConnectionHandled = true;
               continue;
            }
            // Groups the features by their point number text; several features may share one
            // number.
            MultiHashMap<string, Feature, List<Feature>> featurePerIdentifier = new MultiHashMap<string, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);
            foreach (Feature feature in features)
               featurePerIdentifier.PutValue(feature.Attributes[POINTNUMBERCOLUMNNAME].ValueString, feature);
            // apply features to points
            foreach (SurveyControlDistance controlDistanceFrom in searchMetaData.ControlDistancesFrom.Values)
            {
               ICollection<Feature> features4Identifier;
               // Matching is an exact string comparison between the distance identifier and the
               // attribute's ValueString.
               if (featurePerIdentifier.TryGetValue(controlDistanceFrom.FromIdentifier, out features4Identifier))
               {
                  foreach (Feature feature in features4Identifier)
                  {
                     // Features without point geometry are skipped and the first point wins; X
                     // becomes E and Y becomes N, e.g. 1000 in a document measured in feet becomes
                     // 304.8 when the project uses metres.
                     Point point = feature.Geometry as Point;
                     if (point == null)
                        continue;
                     controlDistanceFrom.FromE = Conversion.FromUnitToUnit(point.X, searchMetaData.DocumentUnit, calcUnit);
                     controlDistanceFrom.FromN = Conversion.FromUnitToUnit(point.Y, searchMetaData.DocumentUnit, calcUnit);
                     break;
                  }
               }
               // anyway -> there is nothing left
               controlDistanceFrom.IsFromPointConnectionHandled = true;
            }
            // Mirrors the from loop above for the to ends.
            foreach (SurveyControlDistance controlDistanceTo in searchMetaData.ControlDistancesTo.Values)
            {
               ICollection<Feature> features4Identifier;
               if (featurePerIdentifier.TryGetValue(controlDistanceTo.ToIdentifier, out features4Identifier))
               {
                  foreach (Feature feature in features4Identifier)
                  {
                     Point point = feature.Geometry as Point;
                     if (point == null)
                        continue;
                     controlDistanceTo.ToE = Conversion.FromUnitToUnit(point.X, searchMetaData.DocumentUnit, calcUnit);
                     controlDistanceTo.ToN = Conversion.FromUnitToUnit(point.Y, searchMetaData.DocumentUnit, calcUnit);
                     break;
                  }
               }
               // Set even when no feature matched, so the to coordinates then stay as they were.
               controlDistanceTo.IsToPointConnectionHandled = true;
            }
         }
      }

      /// <summary>
      /// Resolves a single end. The handled flag is first reset to false, and it becomes true here
      /// only when the end has its own coordinates or is linked to a field point. Queued ends get
      /// the flag in ConnectMeasure, and ends with a warning keep false. The ref parameters are
      /// only modified, never reassigned.
      /// </summary>
      private void ConnectPoint(SurveyControlDistance controlDistance, bool handleFromPoint, ref List<Message> messages, ref Dictionary<FeatureClass, ControlDistancePointSearchMetaData> searchMetaDatas)
      {
         if (handleFromPoint)
            controlDistance.IsFromPointConnectionHandled = false;
         else
            controlDistance.IsToPointConnectionHandled = false;

         // handle from point
         if (handleFromPoint)
         {
            // An end with its own coordinates and no field point link needs no lookup.
            if (!controlDistance.IsFromPointFieldPointSet && controlDistance.IsFromPointCoordinatesSet)
            {
               controlDistance.IsFromPointConnectionHandled = true;
               return; // nothing to do here
            }
         }
         else
         {
            if (!controlDistance.IsToPointFieldPointSet && controlDistance.IsToPointCoordinatesSet)
            {
               controlDistance.IsToPointConnectionHandled = true;
               return; // nothing to do here
            }
         }

         // identifier
         string identifier = handleFromPoint ? controlDistance.FromIdentifier : controlDistance.ToIdentifier;
         // An empty identifier produces a warning naming the from or to side, and the end stays
         // unhandled.
         if (string.IsNullOrEmpty(identifier))
         {
            // no identifier
            messages.Add(new Message
                         {
                             ControlDistance = controlDistance,
                             Level = SurveyMessage.SurveyMessageLevel.Warning,
                             Text = string.Format(Properties.Resources.ErrorControlDistanceIdentifierIsEmpty, handleFromPoint ? Properties.Resources.ErrorControlDistanceFromPointInMask : Properties.Resources.ErrorControlDistanceToPointInMask)
                         });
            return;
         }
         ICollection<SurveyFieldPoint> points;
         // known identifiers?
         if (FieldPointsPerIdentifier.TryGetValue(identifier, out points))
         {
            // field code
            string surveyFieldPointFieldCode = handleFromPoint ? controlDistance.FromFieldCode : controlDistance.ToFieldCode;
            SurveyFieldPoint point = null;
            // With a field code, the first candidate whose field code is equal (case-sensitive) is
            // taken; if none matches, the code falls through to the feature class search using
            // that same field code.
            if (!string.IsNullOrEmpty(surveyFieldPointFieldCode))
            {
               // field code is set, so search for it
               foreach (SurveyFieldPoint fieldPoint in points)
               {
                  if (!surveyFieldPointFieldCode.Equals(fieldPoint.FieldCode))
                     continue;
                  point = fieldPoint;
                  break;
               }
            }
            else
            {
               // no field code set
               if (points.Count == 1)
               {
                  // exactly one point -> use it and change mask setting
                  foreach (SurveyFieldPoint fieldPoint in points)
                  {
                     point = fieldPoint;
                     break;
                  }
                  if (handleFromPoint)
                     controlDistance.FromFieldCode = point.FieldCode;
                  else
                     controlDistance.ToFieldCode = point.FieldCode;
               }
            }
            // A linked end stores only the field point FID; its E and N values are not touched
            // here.
            if (point != null)
            {
               if (handleFromPoint)
               {
                  controlDistance.IsFromPointConnectionHandled = true;
                  controlDistance.FromFieldPointFID = point.FID;
               }
               else
               {
                  controlDistance.IsToPointConnectionHandled = true;
                  controlDistance.ToFieldPointFID = point.FID;
               }
               return;
            }
         }
         // identifier is not known or no field code was set for multiple points
         // search for known feature class from topobase
         // field code
         string fieldCode = handleFromPoint ? controlDistance.FromFieldCode : controlDistance.ToFieldCode;
         // Also reached when the identifier is unknown and the distance has no field code.
         if (string.IsNullOrEmpty(fieldCode))
         {
            // no field code
            messages.Add(new Message
                         {
                             ControlDistance = controlDistance,
                             Level = SurveyMessage.SurveyMessageLevel.Warning,
                             Text = string.Format(Properties.Resources.ErrorControlDistanceFieldCodeIsEmpty, handleFromPoint ? Properties.Resources.ErrorControlDistanceFromPointInMask : Properties.Resources.ErrorControlDistanceToPointInMask)
                         });
            return;
         }
         // This call can throw SearchPointsException, leaving this end's handled flag reset to
         // false and earlier ends of this call already processed.
         FeatureClass featureClass = GetRelatedFeatureClass(fieldCode);
         if (featureClass == null)
         {
            // no feature class defined or in error state
            messages.Add(new Message
                         {
                             ControlDistance = controlDistance,
                             Level = SurveyMessage.SurveyMessageLevel.Warning,
                             Text = string.Format(Properties.Resources.ErrorControlDistanceNotConnectedNonFeatureClass, handleFromPoint ? Properties.Resources.ErrorControlDistanceFromPointInMask : Properties.Resources.ErrorControlDistanceToPointInMask, fieldCode)
                         });
            return;
         }
         ControlDistancePointSearchMetaData searchMetaData;
         // put search infromation to hash, so we can search them useing the known work space (and feature class)
         if (!searchMetaDatas.TryGetValue(featureClass, out searchMetaData))
         {
            searchMetaData = new ControlDistancePointSearchMetaData(featureClass);
            searchMetaDatas.Add(featureClass, searchMetaData);
         }
         // Registration is by distance FID; a distance already queued on that side is not added
         // again.
         if (handleFromPoint)
            searchMetaData.PutFromControlDistance(controlDistance);
         else
            searchMetaData.PutToControlDistance(controlDistance);
      }

      #endregion Methods

      #region Nested Types

      /// <summary>
      /// Either FieldCode is set, for field code configuration problems, or ControlDistance is set,
      /// for problems with a single distance; this class never sets both on one message.
      /// </summary>
      internal class Message
      {
         #region Properties

         [CanBeNull]
         internal string FieldCode { get; set; }

         [CanBeNull]
         internal SurveyControlDistance ControlDistance { get; set; }

         internal SurveyMessage.SurveyMessageLevel Level { get; set; }

         [NotNull]
         internal string Text { get; set; }

         #endregion Properties
      }

      /// <summary>
      /// Groups the distances whose from or to ends must be looked up in one feature class, keyed
      /// by distance FID, and records that class's length unit.
      /// </summary>
      private class ControlDistancePointSearchMetaData
      {
         #region Properties

         [NotNull]
         internal FeatureClass FeatureClass { get; private set; }

         [NotNull]
         internal Dictionary<long, SurveyControlDistance> ControlDistancesFrom { get; private set; }

         [NotNull]
         internal Dictionary<long, SurveyControlDistance> ControlDistancesTo { get; private set; }

         internal MeasuringUnit DocumentUnit { get; private set; }

         #endregion Properties

         #region Constructors

         /// <summary>
         /// Initializes a new instance of the <see cref="ControlDistancePointSearchMetaData" /> class.
         /// </summary>
         internal ControlDistancePointSearchMetaData([NotNull] FeatureClass featureClass)
         {

            FeatureClass = featureClass ?? throw new ArgumentNullException("featureClass");
            // The length unit of the feature class's own connection, used as the source unit when
            // ConnectMeasure converts coordinates.
            DocumentUnit = featureClass.Connection.GetUnit(MeasuringUnitType.Length);
            ControlDistancesFrom = new Dictionary<long, SurveyControlDistance>();
            ControlDistancesTo = new Dictionary<long, SurveyControlDistance>();
         }
         #endregion Constructors

         #region Methods

         internal void PutFromControlDistance([NotNull] SurveyControlDistance controlDistance)
         {
            if (controlDistance == null)
               throw new ArgumentNullException("controlDistance");
            // The first registration for an FID is kept; later ones are ignored.
            if (!ControlDistancesFrom.ContainsKey(controlDistance.FID))
               ControlDistancesFrom.Add(controlDistance.FID, controlDistance);
         }

         internal void PutToControlDistance([NotNull] SurveyControlDistance controlDistance)
         {
            if (controlDistance == null)
               throw new ArgumentNullException("controlDistance");
            if (!ControlDistancesTo.ContainsKey(controlDistance.FID))
               ControlDistancesTo.Add(controlDistance.FID, controlDistance);
         }

         #endregion Methods
      }

      #endregion Nested Types
   }
}
