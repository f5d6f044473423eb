using System;
using System.Collections;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.MeasuringUnitOptions;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Map
{
   internal class NullMapLogic : MapLogic
   {
      #region Constructor

      /// <summary>
      /// <see cref="NullMapLogic"/> is an empty Map Logic.
      /// If there isn't a drawing opened some of the methods in the API can return
      /// an empty response but the user of the API won't feel an exception.
      /// <para>
      /// <i>Note:</i> this shouldn't be a singleton anymore.
      /// Bugs 1339 are attached to one NullMapLogic for another MapObject
      /// </para>
      /// </summary>
      internal NullMapLogic ()
      {
         // These discards read each event's backing field once, so the compiler does not warn that
         // the overridden events are never used; none of them is ever raised here.
         _ = FeatureSelectedForLabelCreation;
         _ = UserCommand;
         _ = BeforeDigitizing;
         _ = AfterDigitizing;
         _ = BeforeDigitizeFeatures;
         _ = AfterDigitizeFeatures;
         _ = BeforeHighlighting;
         _ = RegeneratingFeatures;
      }

      #endregion Constructor

      #region Public Methods

      /// <summary>
      /// Check a specific valid method
      /// </summary>
      /// <param name="member"></param>
      /// <returns>True if the logic driven contains this member</returns>
      public override bool IsValid(MapLogic.Members member)
      {
         // No member is ever valid, consistent with ValidMembers returning Members.None; callers
         // should check this before relying on any result.
         return false;
      }

      #endregion Public Methods

      #region OBSOLETE Public Methods

      /// <summary>
      /// Draw all or some feature classes in the current data source.
      /// <para>
      /// <b>This method has been made obsolete</b>
      /// Use the appropriate MapFeatureClasFID.Refresh() methods instead.
      /// </para>
      /// </summary>
      /// <param name="application">The application in which to draw</param>
      /// <param name="geomTablesAndClauses">
      /// Specifies the layers to draw - Consisting of the name of the feature class and an optional where clause
      /// </param>
      public override void Draw(IMapLogicContext application, string[] geomTablesAndClauses)
      {
      }

      /// <summary>
      /// Redraw all features currently on the drawing.
      /// <para>
      /// <b>This method has been made obsolete</b>
      /// Use the appropriate MapFeatureClasFID.Refresh() methods instead.
      /// </para>
      /// </summary>
      /// <param name="application">The application in which to draw</param>
      public override void ReDraw(IMapLogicContext application)
      {
      }

      /// <summary>
      /// Draw all or some feature classes in the current data source.
      /// <para>
      /// <b>This method has been made obsolete</b>
      /// Use the appropriate MapFeatureClasFID.Refresh() methods instead.
      /// </para>
      /// </summary>
      /// <param name="application">The application in which to draw</param>
      /// <param name="drawingDocumentHandle">CAD native handle to drawing document</param>
      /// <param name="geomTablesAndClauses">
      /// The features to draw, specified by a set of feature classes and (optionally) corresponding WHERE clauses.
      /// </param>
      /// <param name="insideOfGeomID">Only draw features that are inside of the given geometry.</param>
      /// <param name="useGlobalSpatialMask">Only draw features that are raster coordinate where globalSpatialMask is 1</param>
      public override void DrawEx(IMapLogicContext application, int drawingDocumentHandle, string[] geomTablesAndClauses,
         Guid insideOfGeomID, bool useGlobalSpatialMask)
      {
      }

      /// <summary>
      /// Draw all or some feature classes in the current data source.
      /// <para>
      /// <b>This method has been made obsolete</b>
      /// Use the appropriate MapFeatureClasFID.Refresh() methods instead.
      /// </para>
      /// </summary>
      /// <param name="application">The application in which to draw</param>
      /// <param name="drawingDocumentHandle">CAD native handle to current drawing</param>
      /// <param name="geomTablesAndClauses">
      /// The features to draw, specified by a set of feature classes and (optionally) corresponding WHERE clauses.
      /// </param>
      /// <param name="insideOfPolygon">Only draw features are within the polygon</param>
      /// <param name="useGlobalSpatialMask">Only draw features that are raster coordinate where globalSpatialMask is 1</param>
      /// <seealso cref="Autodesk.Map.IM.Graphic.Polygon.IsTruncated"/>
      public override void DrawEx(IMapLogicContext application, int drawingDocumentHandle, string[] geomTablesAndClauses,
         Autodesk.Map.IM.Graphic.Polygon insideOfPolygon, bool useGlobalSpatialMask)
      {
      }

      /// <summary>
      /// Generates sub items of the specified type (could be layer, feature, pattern or microstation item)for feature
      /// classes, with the respective where clauses, in the geomTablesAndClauses list.
      /// </summary>
      /// <param name="application">The application</param>
      /// <param name="geomTablesAndClauses">
      /// An array containing name of one feature class followed by its where clause (as an sql where),
      /// followed by the name of the second featureclass follows by its whereclause (the same format as in Draw).
      /// By setting this parameter to null, all contents of all feature classes will generate, otherwise the subset
      /// of these contents described in the array will be generated.</param>
      [Obsolete("Please use RefreshGraphics instead", true)]
      public override void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses) { }

      /// <summary>
      /// Generates sub items of the specified type (could be layer, feature, pattern or microstation item)for feature
      /// classes, with the respective where clauses, in the geomTablesAndClauses list, inside of the specifed polygon.
      /// </summary>
      /// <param name="application">The application</param>
      /// <param name="geomTablesAndClauses">
      /// An array containing name of one feature class followed by its where clause (as an sql where),
      /// followed by the name of the second featureclass follows by its whereclause (the same format as in Draw).
      /// By setting this parameter to null, all contents of all feature classes will generate, otherwise the subset
      /// of these contents described in the array will be generated.</param>
      /// <param name="insideOfPolygon">Only generate features are within the polygon</param>
      [Obsolete("Please use RefreshGraphics instead", true)]
      public override void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses, Autodesk.Map.IM.Graphic.Polygon insideOfPolygon) { }

      #endregion
      /// <summary><see cref="MapLogic.RefreshGraphics"/></summary>
      public override void RefreshGraphics()
      { }

      /// <summary><see cref="MapLogic.RegenerateFeatures(bool,FeatureList)"/></summary>
      public override void RegenerateFeatures(bool eraseExisting, FeatureList features)
      { }

      /// <summary><see cref="MapLogic.RegenerateFeaturesByFID(bool,long[])"/></summary>
      public override void RegenerateFeaturesByFID(bool eraseExisting, long[] FIDs)
      { }

      /// <summary><see cref="MapLogic.RegenerateEntities(string)"/></summary>
      public override void RegenerateEntities(string prompt)
      { }

      /// <summary><see cref="MapLogic.RegenenerateFromModificationLog"/></summary>
      public override bool RegenenerateFromModificationLog()
      { return false; }

      /// <summary><see cref="MapLogic.ChooseFeature(string,out Feature,out FeatureClass,out int,out int)"/></summary>
      public override bool ChooseFeature(string prompt, out Feature feature, out FeatureClass featureClass, out int firstPointIndex, out int secondPointIndex)
      {
         // Every out parameter must be assigned before returning; null and zero indexes together
         // with false mean nothing was chosen.
         feature = null;
         featureClass = null;
         firstPointIndex = 0;
         secondPointIndex = 0;
         return false;
      }

      /// <summary><see cref="MapLogic.GetOrientation(string,Point,out double)"/></summary>
      public override bool GetOrientation(string prompt, Point from, out double orientationGon)
      {
         // The cast to MeasuringUnitDoubleOption picks the overload that takes a default value; a
         // bare null could be ambiguous between overloads.
         return GetOrientation(prompt, from, (MeasuringUnitDoubleOption)null, out orientationGon);
      }

      /// <summary><see cref="MapLogic.GetOrientation(string,Point,MeasuringUnitDoubleOption,out double)"/></summary>
      public override bool GetOrientation(string prompt, Point from, MeasuringUnitDoubleOption defaultValue, out double orientationGon)
      {
         // Zero is only a placeholder; a false return means no orientation was given.
         orientationGon = 0.0;
         return false;
      }

      /// <summary><see cref="MapLogic.GetDistance(string,Point,out double)"/></summary>
      public override bool GetDistance(string prompt, Point from, out double distance)
      {
         // Forwards with a null default so both overloads share one result.
         return GetDistance(prompt, from, null, out distance);
      }

      /// <summary><see cref="MapLogic.GetDistance(string,Point,double?,out double)"/></summary>
      public override bool GetDistance(string prompt, Point from, double? defaultValue, out double distance)
      {
         // Zero is only a placeholder; a false return means no distance was given.
         distance = 0;
         return false;
      }

      /// <summary><see cref="MapLogic.CreateLabel(Data.Feature,LabelDef,Point,double)"/></summary>
      public override Feature CreateLabel(Feature parentFeature, LabelDef labelDef, Point position, double orientation)
      {
         // Null means no label was created; the other single-label overloads also return null,
         // while the list overloads return an empty list.
         return null;
      }

      /// <summary><see cref="MapLogic.CreateLabel(string,string,Data.Feature,LabelDef)"/></summary>
      public override Feature CreateLabel(string promptForPosition, string promptForOrientation, Feature parentFeature, LabelDef labelDef)
      {
         return null;
      }

      /// <summary><see cref="MapLogic.CreateLabel(string,string,MeasuringUnitDoubleOption,Data.Feature,LabelDef)"/></summary>
      public override Feature CreateLabel(string promptForPosition, string promptForOrientation, MeasuringUnitDoubleOption defaultValueForOrientation, Feature parentFeature, LabelDef labelDef)
      {
         return null;
      }

      /// <summary><see cref="MapLogic.CreateLabel(string,string,Data.Feature)"/></summary>
      public override Feature CreateLabel(string promptForPosition, string promptForOrientation, Feature parentFeature)
      {
         return null;
      }

      /// <summary><see cref="MapLogic.CreateLabel(string, string, string, IDynamicSelectionProvider)"/></summary>
      public override FeatureList CreateLabel(string promptForParent, string promptForPosition, string promptForOrientation, IDynamicSelectionProvider selectionProvider)
      { return  new FeatureList(); /*Return empty list*/        }

      /// <summary><see cref="MapLogic.CreateLabel(string,string,string,MeasuringUnitDoubleOption,IDynamicSelectionProvider)"/></summary>
      public override FeatureList CreateLabel(string promptForParent, string promptForPosition, string promptForOrientation, MeasuringUnitDoubleOption defaultValue, IDynamicSelectionProvider selectionProvider)
      { return  new FeatureList(); /*Return empty list*/        }

      /// <summary><see cref="MapLogic.GetFeatures()"/></summary>
      public override FeatureList GetFeatures()
      { return  new FeatureList(); /*Return empty list*/ }
     
      /// <summary><see cref="MapLogic.GetUserPickSetFeatures()"/></summary>
      public override FeatureList GetUserPickSetFeatures()
      { return  new FeatureList(); /*Return empty list*/ }
    
      /// <summary><see cref="MapLogic.GetFeatures(bool)"/></summary>
      public override FeatureList GetFeatures(bool withGeometry)
      { return  new FeatureList(); /*Return empty list*/ }
    
      /// <summary><see cref="MapLogic.GetUserPickSetFeatures(bool)"/></summary>
      public override FeatureList GetUserPickSetFeatures(bool withGeometry)
      { return  new FeatureList(); /*Return empty list*/ }
    
      /// <summary><see cref="MapLogic.GetLinkInfo(string)"/></summary>
      public override FidTidArray GetLinkInfo(string prompt)
      { return   new FidTidArray(); /*Return empty FidTidArray*/ }
     
      /// <summary><see cref="MapLogic.GetLinkInfo()"/></summary>
      public override FidTidArray GetLinkInfo()
      { return   new FidTidArray(); /*Return empty FidTidArray*/ }
      
      /// <summary><see cref="MapLogic.HighlightFeatures(Data.FeatureList,Autodesk.Map.IM.Map.MapLogic.HighlightModes, bool)"/></summary>
      public override void HighlightFeatures(FeatureList features, HighlightModes highlightMode, bool zoomGoTo)
      {
      }

      /// <summary><see cref="MapLogic.HighlightFeatures(MapFeatureClassFIDs,Autodesk.Map.IM.Map.MapLogic.HighlightModes,bool)"/></summary>
      public override void HighlightFeatures(MapFeatureClassFIDs fids, HighlightModes highlightMode, bool zoomGoTo)
      {
      }

      /// <summary><see cref="MapLogic.HighlightFeatures(long[],Autodesk.Map.IM.Map.MapLogic.HighlightModes,bool)"/></summary>
      public override void HighlightFeatures(long[] fids, HighlightModes highlightMode, bool zoomGoTo)
      {
      }

      /// <summary><see cref="MapLogic.UnhighlightFeatures"/></summary>
      public override void UnhighlightFeatures()
      { }

      /// <summary><see cref="MapLogic.MarkPoints(Data.FeatureList,string)"/></summary>
      public override void MarkPoints(FeatureList points, string symbolName)
      { }

      /// <summary><see cref="MapLogic.UnmarkPoints"/></summary>
      public override void UnmarkPoints()
      { }

      /// <summary><see cref="MapLogic.EraseNativeEntities"/></summary>
      public override void EraseNativeEntities(long[] nativeEntityIds)
      { }

      /// <summary><see cref="MapLogic.DrawNativeEntityPolygon(Polygon,int)"/></summary>
      public override long[] DrawNativeEntityPolygon(Polygon polygon, int color)
      { return new long[0]; }

      /// <summary><see cref="MapLogic.DrawNativeEntityPolygon(Polygon,int,string,double,double)"/></summary>
      public override long[] DrawNativeEntityPolygon(Polygon polygon, int color, string patternName, double patternScale, double patternSpace)
      { return new long[0]; }

      /// <summary><see cref="MapLogic.GetPoint(string)"/></summary>
      public override Point GetPoint(string prompt)
      {
         // Returns a default-constructed point rather than null, so callers that dereference the
         // result do not fail; it carries no picked position.
         return new Point();
      }

      /// <summary><see cref="MapLogic.GetPoint(string,out MapPromptStatus)"/></summary>
      public override Point GetPoint(string prompt, out MapPromptStatus mapPromptStatus)
      {
         // Undefined rather than Cancel, so callers checking the status can tell nothing was
         // prompted.
         mapPromptStatus = MapPromptStatus.Undefined;
         return new Point();
      }

      /// <summary><see cref="MapLogic.GetRectangle(string, string)"/></summary>
      public override Polygon GetRectangle(string firstPrompt, string secondPrompt)
      {
         // An empty polygon instead of null, so callers can read it without a null check.
         return new Polygon();
      }

      /// <summary><see cref="MapLogic.GetPolygon(string)"/></summary>
      public override Polygon GetPolygon(string prompt)
      {
         return new Polygon();
      }

      /// <summary><see cref="MapLogic.GetLineString(MapPromptLineStringOptions)"/></summary>
      public override MapPromptLineStringResult GetLineString(MapPromptLineStringOptions options)
      {
         // Reports Cancel with no geometry, the same way the other prompt results here report no
         // input.
         return new MapPromptLineStringResult(MapPromptStatus.Cancel, null);
      }

      /// <summary><see cref="MapLogic.WriteMessage"/></summary>
      public override void WriteMessage(string message)
      {
      }

      /// <summary><see cref="MapLogic.AcedPostCommandPrompt"/></summary>
      public override void AcedPostCommandPrompt()
      {}

      /// <summary><see cref="MapLogic.GetYesNo(string)"/></summary>
      public override bool GetYesNo(string question)
      {
         // False means "no"; with no drawing no question is asked.
         return false;
      }

      /// <summary><see cref="MapLogic.GetYesNo(string,out bool)"/></summary>
      public override bool GetYesNo(string question, out bool aborted)
      {
         // Not reported as aborted; only the false answer signals that nothing was confirmed.
         aborted = false;
         return false;
      }

      /// <summary><see cref="MapLogic.GetKeyword(string,string[])"/></summary>
      public override int GetKeyword(string question, string[] keywordList)
      {
         // Zero is returned as the keyword index without any prompt.
         return 0;
      }

      /// <summary><see cref="MapLogic.GetKeyword(MapPromptKeywordOptions)"/></summary>
      public override int GetKeyword(MapPromptKeywordOptions options)
      {
         return 0;
      }

      /// <summary><see cref="MapLogic.ZoomGoTo(Autodesk.Map.IM.Graphic.Point,Autodesk.Map.IM.Graphic.Point)"/></summary>
      public override void ZoomGoTo(Autodesk.Map.IM.Graphic.Point lowerLeft, Autodesk.Map.IM.Graphic.Point upperRight)
      {
      }

      /// <summary><see cref="MapLogic.ZoomGoTo(MapFeatureClassFIDs)"/></summary>
      public override void ZoomGoTo(MapFeatureClassFIDs fids)
      {
      }

      /// <summary><see cref="MapLogic.DefineSelectionSet(MapFeatureClassFIDs)"/></summary>
      public override void DefineSelectionSet(MapFeatureClassFIDs FIDs)
      {
      }

      /// <summary><see cref="MapLogic.DefineSelectionSet(FeatureList)"/></summary>
      public override void DefineSelectionSet(FeatureList features)
      {
      }

      /// <summary><see cref="MapLogic.ZoomToBoundary(Guid)"/></summary>
      public override void ZoomToBoundary(Guid boundaryID)
      { }

      /// <summary><see cref="MapLogic.ExecuteNativeCommand(string)"/></summary>
      public override void ExecuteNativeCommand(string command)
      {
      }

      /// <summary><see cref="MapLogic.DeleteFeatures(string)"/></summary>
      public override void DeleteFeatures(string prompt)
      {
      }

      /// <summary><see cref="MapLogic.UpdateFeatures(string)"/></summary>
      public override FeatureList UpdateFeatures(string prompt)
      { return  new FeatureList(); /*Return empty list*/        }

      /// <summary><see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,string,bool)"/></summary>
      public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
         string prompt, string questionForCompounds, bool onlyOne)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,string,bool,Feature)"/></summary>
      public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
         string prompt, string questionForCompounds, bool onlyOne, Feature compoundParent)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary>
      /// <see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,string,bool,Feature,MapLogic.InsertFeatureDelegate,bool?)"/>
      /// </summary>
      public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
         string prompt, string questionForCompounds, bool onlyOne, Feature compoundParent,
         InsertFeatureDelegate insertDelegate, bool? userDefinedOrientation)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary>
      /// <see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,string,bool,Feature,MapLogic.InsertFeatureDelegate,bool?,bool?)"/>
      /// </summary>
      public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
         string prompt, string questionForCompounds, bool onlyOne, Feature compoundParent,
         InsertFeatureDelegate insertDelegate, bool? userDefinedOrientation, bool? userDefinedElevation)
      { return new FeatureList();/*Return empty list*/ }

      /// <summary><see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,bool,Feature,string)"/></summary>
      public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType, string prompt,
         bool onlyOne, Feature parentFeature, string attributeName)
      { return new FeatureList(); }

      /// <summary><see cref="MapLogic.FireBeforeDigitizingEvent"/></summary>
      public override FeatureClass FireBeforeDigitizingEvent(FeatureClass originalFeatureClass)
      { return null; }

      /// <summary><see cref="MapLogic.FireAfterDigitizingEvent"/></summary>
      public override FeatureList FireAfterDigitizingEvent(FeatureClass originalFeatureClass,
         FeatureClass representationFeatureClass, FeatureList locationFeatures)
              
      { return null; }

      /// <summary><see cref="MapLogic.DigitizeInnerRing"/></summary>
      public override Feature DigitizeInnerRing(Feature feature, string prompt)
              
      { return null; }

      /// <summary><see cref="MapLogic.InsertInnerRing"/></summary>
      public override Feature InsertInnerRing(Feature feature, string prompt)
              
      { return null; }

      /// <summary><see cref="MapLogic.InsertEntitiesFromGraphics(FeatureClass,string,bool)"/></summary>
      public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt,
         bool onlyOne)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.InsertEntitiesFromGraphics(FeatureClass,string,bool,Feature)"/></summary>
      public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt,
         bool onlyOne, Feature compoundParent)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.InsertEntitiesFromGraphics(FeatureClass, string, bool, Feature, InsertFeatureDelegate)"/></summary>
      public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt,
         bool onlyOne, Feature compoundParent, InsertFeatureDelegate insertDelegate)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.InsertEntitiesFromGraphics(FeatureClass,string,bool,Feature,HashSet{long})"/></summary>
      public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt,
         bool onlyOne, Feature compoundParent, HashSet<long> featuresToProtect)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.InsertEntitiesFromGraphics(FeatureClass,string,bool,Feature,InsertFeatureDelegate,HashSet{long})"/></summary>
      public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt,
         bool onlyOne, Feature compoundParent, InsertFeatureDelegate insertDelegate, HashSet<long> featuresToProtect)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.SearchNeighbourPoints"/></summary>
      public override void SearchNeighbourPoints(Feature feature)
      {
      }

      /// <summary><see cref="MapLogic.GetGeometricRelatedFeatures(FeatureClass)"/></summary>
      public override FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass)
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.GetGeometricRelatedFeatures(FeatureClass,int,string,double,double)"/></summary>
      public override FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass,
          int color, string patternName, double patternScale, double patternSpace)       
      { return  new FeatureList(); /*Return empty list*/ }

      /// <summary><see cref="MapLogic.IsConnected"/></summary>
      public override bool IsConnected(bool showWarningIfNotConnected)
      { return false; }

      /// <summary><see cref="MapLogic.LoadedDMCs"/></summary>
      public override ArrayList LoadedDMCs { set { } }

      #region Public Properties

      /// <summary><see cref="MapLogic.ValidMembers"/></summary>
      public override MapLogic.Members ValidMembers { get { return Members.None; } }

      /// <summary><see cref="MapLogic.SpatialMask"/></summary>
      public override SpatialMaskBits SpatialMask { get { return SpatialMaskBits.Empty; } set { } }

      /// <summary><see cref="MapLogic.DrawingExtrems"/></summary>
      public override Autodesk.Map.IM.Graphic.Polygon DrawingExtrems { get { return new Autodesk.Map.IM.Graphic.Polygon(); } }

      /// <summary><see cref="MapLogic.AutoRegenerate"/></summary>
      public override bool AutoRegenerate { get { return false; } set { } }

      #endregion Public Properties

      #region Public Events


      /// <summary>
      /// Returns null, unlike the collection members that return empty objects; callers reading
      /// settings through this logic must handle null.
      /// </summary>
      public override DocumentMapSettings DocumentSettings
      {
         get { return null; }
      }

      /// <summary><see cref="MapLogic.UserCommand"/></summary>
      public override event UserCommandEventHandler UserCommand;

      /// <summary><see cref="MapLogic.FeatureSelectedForLabelCreation"/></summary>
      public override event FeatureSelectedEventHandler FeatureSelectedForLabelCreation;

      /// <summary><see cref="MapLogic.BeforeDigitizing"/></summary>
      public override event EventHandler<BeforeDigitizingCancelEventArgs> BeforeDigitizing;

      /// <summary><see cref="MapLogic.AfterDigitizing"/></summary>
      public override event EventHandler<AfterDigitizingEventArgs> AfterDigitizing;

      /// <summary><see cref="MapLogic.BeforeDigitizeFeatures"/></summary>
      public override event EventHandler<BeforeDigitizeFeaturesEventArgs> BeforeDigitizeFeatures;

      /// <summary><see cref="MapLogic.AfterDigitizeFeatures"/></summary>
      public override event EventHandler<AfterDigitizeFeaturesEventArgs> AfterDigitizeFeatures;

      /// <summary><see cref="MapLogic.BeforeHighlighting"/></summary>
      public override event EventHandler<BeforeHighlightingEventArgs> BeforeHighlighting;

      /// <summary><see cref="MapLogic.RegeneratingFeatures"/></summary>
      public override event EventHandler<RegeneratingFeaturesEventArgs> RegeneratingFeatures;

      #endregion Public Events

      #region Null Members Map Objects

      /// <summary>
      /// A draw burst whose disposal does nothing, so callers can always wrap work in using blocks.
      /// </summary>
      private class NullMapDrawBurst : MapDrawBurst
      {
         protected override void Dispose(bool disposing)
         {
         }
      }

      #endregion

      #region IDisposable Interface

      /// <summary><see cref="MapLogic.Dispose"/></summary>
      public override void Dispose()
      {
      }
      #endregion IDisposable Interface

      /// <summary><see cref="MapLogic.SetFocus"/></summary>
      public override void SetFocus()
      {
      }

      /// <summary><see cref="MapLogic.InitiateDrawBurst"/></summary>
      public override MapDrawBurst InitiateDrawBurst(bool setWaitCursor)
      {
         // Returns a fresh instance on each call rather than null, so using blocks and Dispose
         // calls on the result always work.
         return new NullMapDrawBurst();
      }
      /// <summary><see cref="MapLogic.SelectFeature"/></summary>
      public override MapPromptFeatureResult SelectFeature(string prompt)
      {
         // Cancel with no feature and -1 point indexes, so any index check fails.
         return new MapPromptFeatureResult(MapPromptStatus.Cancel, null, -1, -1);
      }

      /// <summary><see cref="MapLogic.SelectFeatures(string)"/></summary>
      public override MapPromptFeatureListResult SelectFeatures(string prompt)
      {
         // The list is empty but not null, so callers can iterate it without a check.
         return new MapPromptFeatureListResult(MapPromptStatus.Cancel, new FeatureList());
      }

      /// <summary><see cref="MapLogic.SelectFeatures(string,bool)"/></summary>
      public override MapPromptFeatureListResult SelectFeatures(string prompt, bool withGeometry)
      {
         return new MapPromptFeatureListResult(MapPromptStatus.Cancel, new FeatureList());
      }

      /// <summary><see cref="MapLogic.GetString"/></summary>
      public override MapPromptStringResult GetString(MapPromptStringOptions options)
      {
         // Cancel with a null value; callers should check the status before reading the value.
         return new MapPromptStringResult(MapPromptStatus.Cancel, null);
      }

      /// <summary><see cref="MapLogic.GetNumber"/></summary>
      public override MapPromptDoubleResult GetNumber(MapPromptDoubleOptions options)
      {
         // Cancel with a null value, as in GetString.
         return new MapPromptDoubleResult(MapPromptStatus.Cancel, null);
      }

      /// <summary><see cref="MapLogic.StartDrawingEditorInteraction"/></summary>
      public override IDisposable StartDrawingEditorInteraction(object sourceControl)
      {
         // Null, not a disposable stub; a using statement accepts null, but a direct Dispose call
         // on the result would throw.
         return null;
      }

      /// <summary><see cref="MapLogic.ContainsLayer"/></summary>
      public override bool ContainsLayer(FeatureClass featureClass)
      {
         return false;
      }
   }
}
