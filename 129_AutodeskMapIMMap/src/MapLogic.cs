using System;
using System.Collections;
using System.ComponentModel;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Polygon = Autodesk.Map.IM.Graphic.Polygon;

namespace Autodesk.Map.IM.Map;

/// <summary>
/// Contract a drawing editor implements so the data application can draw, select, digitize,
/// highlight and label features and prompt the user. Callers check IsValid or ValidMembers before
/// calling a member, because an implementation need not support every operation.
/// </summary>
public abstract class MapLogic : IDisposable
{
    /// <inheritdoc />
    public abstract void Dispose();

    protected MapLogic()
    { }

    /// <summary>
    /// True when this implementation supports the given member. A combined flag such as
    /// DigitizeFeatures covers several bits.
    /// </summary>
    public abstract bool IsValid(Members member);

    /// <summary>
    /// Bitwise OR of the Members this implementation supports. Test it with HasFlag or a mask, not
    /// with equality.
    /// </summary>
    public abstract Members ValidMembers { get; }

    public abstract void Draw(IMapLogicContext application, string[] geomTablesAndClauses);

    public abstract void ReDraw(IMapLogicContext application);

    /// <summary>
    /// Draws into the drawing document identified by the handle. Only geometry inside the feature
    /// with the given ID is drawn, and the global spatial mask applies when requested.
    /// </summary>
    public abstract void DrawEx(IMapLogicContext application, int drawingDocumentHandle, string[] geomTablesAndClauses,
        Guid insideOfGeomID, bool useGlobalSpatialMask);

    /// <summary>
    /// Same as the overload above, but the area to draw is given as a polygon instead of a geometry
    /// ID.
    /// </summary>
    public abstract void DrawEx(IMapLogicContext application, int drawingDocumentHandle, string[] geomTablesAndClauses,
        Polygon insideOfPolygon, bool useGlobalSpatialMask);

    /// <summary>
    /// Please use RefreshGraphics instead
    /// </summary>
    [Obsolete("Please use RefreshGraphics instead", true)]
    public abstract void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses);

    /// <summary>
    /// Please use RefreshGraphics instead
    /// </summary>
    [Obsolete("Please use RefreshGraphics instead", true)]
    public abstract void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses,
        Polygon insideOfPolygon);

    public abstract void RefreshGraphics();

    /// <summary>
    /// With eraseExisting set, the graphics already shown for these features are removed before
    /// they are regenerated.
    /// </summary>
    public abstract void RegenerateFeatures(bool eraseExisting, FeatureList features);

    public abstract void RegenerateFeaturesByFID(bool eraseExisting, long[] FIDs);

    public abstract void RegenerateEntities(string prompt);

    /// <summary>
    /// Replays recorded modifications into the graphics. The boolean reports the outcome to the
    /// caller.
    /// </summary>
    public abstract bool RegenenerateFromModificationLog();

    /// <summary>
    /// Choose feature with points
    /// </summary>
    /// <param name="prompt"></param>
    /// <param name="feature"></param>
    /// <param name="featureClass"></param>
    /// <param name="firstPointIndex"></param>
    /// <param name="secondPointIndex"></param>
    /// <returns>False if user has canceled</returns>
    public abstract bool ChooseFeature(string prompt, out Feature feature, out FeatureClass featureClass,
        out int firstPointIndex, out int secondPointIndex);

    /// <summary>
    /// The orientation comes back in gon, a 400-unit full circle, so a right angle is 100, not 90.
    /// False means the prompt did not yield a value.
    /// </summary>
    public abstract bool GetOrientation(string prompt, Autodesk.Map.IM.Graphic.Point from, out double orientationGon);

    /// <summary>
    /// The default is offered to the user in the configured measuring unit, while the result is
    /// still in gon.
    /// </summary>
    public abstract bool GetOrientation(string prompt, Autodesk.Map.IM.Graphic.Point from,
        MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue, out double orientationGon);

    public abstract bool GetDistance(string prompt, Autodesk.Map.IM.Graphic.Point from, out double distance);

    /// <summary>
    /// A null default means no default value is offered at the prompt.
    /// </summary>
    public abstract bool GetDistance(string prompt, Autodesk.Map.IM.Graphic.Point from, double? defaultValue,
        out double distance);

    public abstract Feature CreateLabel(Feature parentFeature, LabelDef labelDef, Autodesk.Map.IM.Graphic.Point position,
        double orientation);

    public abstract Feature CreateLabel(string promptForPosition, string promptForOrientation, Feature parentFeature,
        LabelDef labelDef);

    public abstract Feature CreateLabel(string promptForPosition, string promptForOrientation,
        MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValueForOrientation, Feature parentFeature,
        LabelDef labelDef);

    public abstract Feature CreateLabel(string promptForPosition, string promptForOrientation, Feature parentFeature);

    /// <summary>
    /// Lets the user pick one or more parent features through the selection provider and creates a
    /// label for each, so the result is a list.
    /// </summary>
    public abstract FeatureList CreateLabel(string promptForParent, string promptForPosition, string promptForOrientation, IDynamicSelectionProvider selectionProvider);

    public abstract FeatureList CreateLabel(string promptForParent, string promptForPosition, string promptForOrientation,
        MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValueForOrientation,
        IDynamicSelectionProvider selectionProvider);

    public abstract FeatureList GetFeatures();

    public abstract FeatureList GetUserPickSetFeatures();

    /// <summary>
    /// With withGeometry false, geometry can be left unloaded for speed, so callers must not read
    /// it from the returned features.
    /// </summary>
    public abstract FeatureList GetFeatures(bool withGeometry);

    public abstract FeatureList GetUserPickSetFeatures(bool withGeometry);

    /// <summary>
    /// Prompts the user and returns the feature and table IDs of the picked entities. The
    /// parameterless overload works without prompting.
    /// </summary>
    public abstract FidTidArray GetLinkInfo(string prompt);

    public abstract FidTidArray GetLinkInfo();

    /// <summary>
    /// Highlights the features.
    /// </summary>
    /// <param name="features"></param>
    /// <param name="highlightMode"></param>
    /// <param name="zoomGoTo">uses the same value for zoomGoTo and
    /// centerGoTo</param>
    public abstract void HighlightFeatures(FeatureList features, HighlightModes highlightMode, bool zoomGoTo);

    /// <summary>
    /// Highlights the features.
    /// </summary>
    /// <param name="fids"></param>
    /// <param name="highlightMode"></param>
    /// <param name="zoomGoTo">uses the same value for zoomGoTo and
    /// centerGoTo</param>
    public abstract void HighlightFeatures(MapFeatureClassFIDs fids, HighlightModes highlightMode, bool zoomGoTo);

    /// <summary>
    /// Highlights the features.
    /// </summary>
    /// <param name="fids"></param>
    /// <param name="highlightMode"></param>
    /// <param name="zoomGoTo">uses the same value for zoomGoTo and
    /// centerGoTo</param>
    public abstract void HighlightFeatures(long[] fids, HighlightModes highlightMode, bool zoomGoTo);

    public abstract void UnhighlightFeatures();

    /// <summary>
    /// Draws the given symbol at each point feature. UnmarkPoints removes these marks.
    /// </summary>
    public abstract void MarkPoints(FeatureList points, string symbolName);

    public abstract void UnmarkPoints();

    /// <summary>
    /// Carries a named command and its arguments from the drawing editor to UserCommand
    /// subscribers. Both values are stored exactly as passed.
    /// </summary>
    public class UserCommandEventArgs : EventArgs
    {
        private readonly string _commandName;

        private readonly string[] _arguments;

        public UserCommandEventArgs(string commandName, string[] arguments)
        {
            _commandName = commandName;
            _arguments = arguments;
        }

        public string CommandName
        {
            get { return _commandName; }
        }

        public string[] Arguments
        {
            get { return _arguments; }
        }
    }

    public delegate void UserCommandEventHandler(object sender, UserCommandEventArgs e);

    /// <summary>
    /// Handlers of FeatureSelectedForLabelCreation may set NewFeature to label a different feature
    /// than the one picked.
    /// </summary>
    public delegate void FeatureSelectedEventHandler(object sender, FeatureSelectedEventArgs e);

    public abstract event UserCommandEventHandler UserCommand;

    public abstract event FeatureSelectedEventHandler FeatureSelectedForLabelCreation;

    /// <summary>
    /// OriginalFeature is fixed at construction. NewFeature stays null unless a handler sets it.
    /// </summary>
    public class FeatureSelectedEventArgs : EventArgs
    {
        private readonly Feature _originalFeature;
        private Feature _newFeature;

        public FeatureSelectedEventArgs(Feature originalFeature)
        {
            _originalFeature = originalFeature;
        }

        public Feature OriginalFeature
        {
            get { return _originalFeature; }
        }

        public Feature NewFeature
        {
            get { return _newFeature; }
            set { _newFeature = value; }
        }
    }

    /// <summary>
    /// Use this class in combination with:
    /// <list type="bullet">
    ///  <item><description><see cref="DigitizeFeatures(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Data.FeatureClassType,string,string,bool)"/></description></item>
    ///  <item><description><see cref="DigitizeFeatures(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Data.FeatureClassType,string,string,bool,Autodesk.Map.IM.Data.Feature)"/></description></item>
    ///  <item><description><see cref="DigitizeFeatures(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Data.FeatureClassType,string,string,bool,Autodesk.Map.IM.Data.Feature,Autodesk.Map.IM.Map.MapLogic.InsertFeatureDelegate,System.Nullable{bool})"/></description></item>
    ///  <item><description><see cref="InsertEntitiesFromGraphics(Autodesk.Map.IM.Data.FeatureClass,string,bool)"/></description></item>
    ///  <item><description><see cref="InsertEntitiesFromGraphics(Autodesk.Map.IM.Data.FeatureClass,string,bool,Autodesk.Map.IM.Data.Feature)"/></description></item>
    /// </list>
    /// All other function calls cancel this event.
    /// </summary>
    public class BeforeDigitizingCancelEventArgs : CancelEventArgs
    {
        private readonly FeatureClass originalFeatureClass;
        /// <summary>
        /// Stays null unless a handler replaces the feature class. Setting Cancel stops digitizing
        /// altogether.
        /// </summary>
        private FeatureClass featureClassToDigitize;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="originalFeatureClass"></param>
        public BeforeDigitizingCancelEventArgs(FeatureClass originalFeatureClass)
        {
            this.originalFeatureClass = originalFeatureClass;
        }

        /// <summary>
        /// Gets the original feature class.
        /// </summary>
        public FeatureClass OriginalFeatureClass
        {
            get { return originalFeatureClass; }
        }

        /// <summary>
        /// Gets or sets the feature class to digitize which is used instead of the original one.
        /// </summary>
        public FeatureClass FeatureClassToDigitize
        {
            get { return featureClassToDigitize; }
            set { featureClassToDigitize = value; }
        }
    }

    public class AfterDigitizingEventArgs : EventArgs
    {
        private readonly FeatureClass originalFeatureClass;
        private readonly FeatureClass representationFeatureClass;
        private readonly FeatureList locationFeatures;
        /// <summary>
        /// Handlers fill this in. It is null if no handler sets it.
        /// </summary>
        private FeatureList realWorldFeatures;

        public AfterDigitizingEventArgs(FeatureClass originalFeatureClass,
                                        FeatureClass representationFeatureClass,
                                        FeatureList locationFeatures)
        {
            this.originalFeatureClass = originalFeatureClass;
            this.representationFeatureClass = representationFeatureClass;
            this.locationFeatures = locationFeatures;
        }

        /// <summary>
        /// Gets the original feature class.
        /// </summary>
        public FeatureClass OriginalFeatureClass
        {
            get { return originalFeatureClass; }
        }

        /// <summary>
        /// Gets the representation feature class.
        /// </summary>
        public FeatureClass RepresentationFeatureClass
        {
            get { return representationFeatureClass; }
        }

        /// <summary>
        /// Gets the location features.
        /// </summary>
        public FeatureList LocationFeatures
        {
            get { return locationFeatures; }
        }

        /// <summary>
        /// The real world features before the graphics were concatenated and densified.
        /// Gets the real world features.
        /// </summary>
        public FeatureList RealWorldFeatures
        {
            get { return realWorldFeatures; }
            set { realWorldFeatures = value; }
        }
    }

    /// <summary>
    /// This event is triggered before <see cref="MapLogic.DigitizeFeatures(FeatureClass,FeatureClassType,string,string,bool,Autodesk.Map.IM.Data.Feature)"/> is called and after all setting of the drawing editor are made.
    /// The drawing editor is not interacting.
    /// This even is an option for changing the behaviour on the whole.
    /// </summary>
    public abstract event EventHandler<BeforeDigitizingCancelEventArgs> BeforeDigitizing;

    /// <summary>
    /// This event is triggered before the interaction of the drawing editor stops.
    /// This even is an option for changing the behaviour for tool objects.
    /// </summary>
    public abstract event EventHandler<AfterDigitizingEventArgs> AfterDigitizing;

    public class BeforeDigitizeFeaturesEventArgs : EventArgs
    {
        private readonly FeatureClass featureClass;

        public BeforeDigitizeFeaturesEventArgs(FeatureClass featureClass)
        {
            this.featureClass = featureClass;
        }

        /// <summary>
        /// Gets the representation feature class
        /// </summary>
        public FeatureClass FeatureClass
        {
            get { return featureClass; }
        }
    }

    /// <summary>
    /// Occurs before the digitize command is performed.
    /// </summary>
    public abstract event EventHandler<BeforeDigitizeFeaturesEventArgs> BeforeDigitizeFeatures;

    public class AfterDigitizeFeaturesEventArgs : EventArgs
    {
        private readonly FeatureClass featureClass;

        public AfterDigitizeFeaturesEventArgs(FeatureClass featureClass)
        {
            this.featureClass = featureClass;
        }

        /// <summary>
        /// Gets the representation feature class
        /// </summary>
        public FeatureClass FeatureClass
        {
            get { return featureClass; }
        }
    }

    /// <summary>
    /// Occurs after the digitize command is performed.
    /// </summary>
    public abstract event EventHandler<AfterDigitizeFeaturesEventArgs> AfterDigitizeFeatures;

    /// <summary>
    /// This event is triggered before the highlight mode (<see cref="HighlightFeatures(MapFeatureClassFIDs,HighlightModes,bool)"/> or <see cref="UnhighlightFeatures"/>) is executed.
    /// </summary>
    public class BeforeHighlightingEventArgs : EventArgs
    {
        private readonly MapFeatureClassFIDs originalFeatures;
        /// <summary>
        /// Starts as an empty set, never null, so handlers can add location features without
        /// creating the set first.
        /// </summary>
        private MapFeatureClassFIDs originalAndLocationFeatures = new MapFeatureClassFIDs();

        public BeforeHighlightingEventArgs(MapFeatureClassFIDs originalFeatures)
        {
            this.originalFeatures = originalFeatures;
        }

        /// <summary>
        /// Gets the original features
        /// </summary>
        public MapFeatureClassFIDs OriginalFeatures
        {
            get { return originalFeatures; }
        }

        /// <summary>
        /// Gets the original and the location features
        /// </summary>
        public MapFeatureClassFIDs OriginalAndLocationFeatures
        {
            get { return originalAndLocationFeatures; }
            set { originalAndLocationFeatures = value; }
        }
    }

    /// <summary>
    /// Raised before highlighting or unhighlighting, so handlers can add location features to
    /// OriginalAndLocationFeatures.
    /// </summary>
    public abstract event EventHandler<BeforeHighlightingEventArgs> BeforeHighlighting;

    /// <summary>
    /// This event is triggered when features belonging to an external provider have to be regenerated.
    /// The relative feature classes should use this event in their implementations.
    /// </summary>
    public abstract event EventHandler<RegeneratingFeaturesEventArgs> RegeneratingFeatures;

    /// <param name="prompt"></param>
    public abstract void DeleteFeatures(string prompt);

    /// <summary>
    /// Prompts the user to select the features to update and returns the features that were
    /// updated.
    /// </summary>
    public abstract FeatureList UpdateFeatures(string prompt);

    /// <summary>
    /// Starts an asynchron digitizing
    /// </summary>
    /// <param name="featureClass"></param>
    /// <param name="digiType"></param>
    /// <param name="prompt"></param>
    /// <param name="questionForCompounds"></param>
    /// <param name="onlyOne"></param>
    public abstract FeatureList DigitizeFeatures(FeatureClass featureClass,
                                        FeatureClassType digiType,
                                        string prompt,
                                        string questionForCompounds,
                                        bool onlyOne);

    /// <summary>
    /// Digitized compounds are attached to compoundParent, and questionForCompounds is the prompt
    /// used for them.
    /// </summary>
    public abstract FeatureList DigitizeFeatures(FeatureClass featureClass,
                                        FeatureClassType digiType,
                                        string prompt,
                                        string questionForCompounds,
                                        bool onlyOne,
                                        Feature compoundParent);

    /// <param name="featureClass"></param>
    /// <param name="digiType"></param>
    /// <param name="prompt"></param>
    /// <param name="questionForCompounds"></param>
    /// <param name="onlyOne"></param>
    /// <param name="compoundParent"></param>
    /// <param name="insertDelegate"></param>
    /// <param name="userDefinedOrientation"></param>
    /// <returns></returns>
    public abstract FeatureList DigitizeFeatures([NotNull] FeatureClass featureClass,
                                        FeatureClassType digiType,
                                        string prompt,
                                        string questionForCompounds,
                                        bool onlyOne,
                                        [CanBeNull] Feature compoundParent,
                                        [NotNull] InsertFeatureDelegate insertDelegate,
                                        bool? userDefinedOrientation);

    /// <summary>
    /// A null userDefinedOrientation or userDefinedElevation leaves the choice to the
    /// implementation rather than forcing true or false.
    /// </summary>
    public abstract FeatureList DigitizeFeatures([NotNull] FeatureClass featureClass,
                                        FeatureClassType digiType,
                                        string prompt,
                                        string questionForCompounds,
                                        bool onlyOne,
                                        [CanBeNull] Feature compoundParent,
                                        [NotNull] InsertFeatureDelegate insertDelegate,
                                        bool? userDefinedOrientation, bool? userDefinedElevation);

    /// <param name="featureClass"></param>
    /// <param name="digiType"></param>
    /// <param name="prompt"></param>
    /// <param name="onlyOne"></param>
    /// <param name="parentFeature"></param>
    /// <param name="attributeName"></param>
    /// <returns></returns>
    public abstract FeatureList DigitizeFeatures(FeatureClass featureClass,
                                        FeatureClassType digiType,
                                        string prompt,
                                        bool onlyOne,
                                        Feature parentFeature,
                                        string attributeName);

    /// <summary>
    /// Fires the before digitizing event.
    /// </summary>
    /// <param name="originalFeatureClass"></param>
    /// <returns>the feature class from the raised event instance</returns>
    public abstract FeatureClass FireBeforeDigitizingEvent(FeatureClass originalFeatureClass);

    /// <summary>
    /// Fires the after digitizing event.
    /// </summary>
    /// <param name="originalFeatureClass"></param>
    /// <param name="representationFeatureClass"></param>
    /// <param name="locationFeatures"></param>
    /// <returns></returns>
    public abstract FeatureList FireAfterDigitizingEvent(FeatureClass originalFeatureClass,
        FeatureClass representationFeatureClass, FeatureList locationFeatures);

    /// <summary>
    /// Adds a hole to an existing polygon feature and returns the resulting feature.
    /// </summary>
    public abstract Feature DigitizeInnerRing(Feature feature, string prompt);

    public abstract Feature InsertInnerRing(Feature feature, string prompt);

    /// <summary>
    /// Use <see cref="MapLogic.BeforeDigitizing"/> to overwrite the feature class to digitize.
    /// If this was done, only the inserts from the <see cref="MapLogic.BeforeDigitizing"/> are considered.
    /// </summary>
    /// <remarks>
    /// The insert delegate is always calld at last
    /// </remarks>
    public abstract FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
                                                          string prompt,
                                                          bool onlyOne,
                                                          Feature compoundParent);

    /// <summary>
    /// Features whose IDs are in featuresToProtect are not taken over while inserting from the
    /// graphics.
    /// </summary>
    public abstract FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
                                                           string prompt,
                                                           bool onlyOne,
                                                           Feature compoundParent,
                                                           HashSet<long> featuresToProtect);

    public abstract FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
                                                           string prompt,
                                                           bool onlyOne);

    public abstract FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
                                                           string prompt,
                                                           bool onlyOne,
                                                           Feature compoundParent,
                                                           InsertFeatureDelegate insertDelegate);

    public abstract FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
                                                           string prompt,
                                                           bool onlyOne,
                                                           Feature compoundParent,
                                                           InsertFeatureDelegate insertDelegate,
                                                           HashSet<long> featuresToProtect);
    /// <summary>
    /// AutoInsert-Delegate to insert an Feature into a data base.
    /// </summary>
    /// <param name="feature">The feature to insert arranged by the map layer engine
    /// or an adapted one. If the feature 2 be inserted is derived from the original one
    /// this argument MUST! be a ref and receive the new instance after insertion.</param>
    /// <param name="readGeometryAfterInsert">flag indicating whether to re-read geometry after
    /// insert or not. For performance reasons you should avoid re-reading geometry after insert
    /// except if you aren't changed the feature after insert and don't need it afterwards.</param>
    /// <returns>true on success otherwhise false.</returns>
    public delegate bool InsertFeatureDelegate(ref Feature feature, bool readGeometryAfterInsert);

    public abstract void SearchNeighbourPoints(Feature feature);

    public abstract FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass);

    public abstract FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass, int color, string patternName,
        double patternScale, double patternSpace);

    public abstract void ZoomGoTo(Autodesk.Map.IM.Graphic.Point lowerLeft, Autodesk.Map.IM.Graphic.Point upperRight);


    /// <summary>
    /// Zooms so that the listed features are visible.
    /// </summary>
    public abstract void ZoomGoTo(MapFeatureClassFIDs fids);


    public abstract void DefineSelectionSet(MapFeatureClassFIDs FIDs);


    public abstract void DefineSelectionSet(FeatureList features);

    public abstract void ZoomToBoundary(Guid boundaryID);

    /// <summary>
    /// This function will perform the equivalent of the AutoCAD ACET-GEOM-UNDO command.
    /// This is a back door call that might braek in the future.  Call this with caution.
    /// </summary>
    /// <param name="command"></param>
    public abstract void ExecuteNativeCommand(string command);

    /// <summary>
    /// With showWarningIfNotConnected set, the user is warned when the editor is not connected.
    /// </summary>
    public abstract bool IsConnected(bool showWarningIfNotConnected);
    public abstract void SetFocus();

    /// <summary>
    /// AutoUpdateExtrems must be set to false whilst thousands of entities are updated in one burst,
    /// for example when regernating the entire map.  This increases effficency hugely.
    /// Make sure you call DisposeDrawBurst() when you are done!
    /// </summary>
    /// <param name="setWaitCursor"></param>
    public abstract MapDrawBurst InitiateDrawBurst(bool setWaitCursor);

    /// <summary>
    /// Convenience overload that starts a draw burst without a wait cursor.
    /// </summary>
    public MapDrawBurst InitiateDrawBurst()
    {
        return InitiateDrawBurst(false);
    }

    #region Implemented by: Prompt functions

    public abstract PromptResults.MapPromptFeatureResult SelectFeature(string promptMessage);

    public abstract PromptResults.MapPromptFeatureListResult SelectFeatures(string promptMessage);

    public abstract PromptResults.MapPromptFeatureListResult SelectFeatures(string promptMessage, bool withGeometry);

    public abstract Autodesk.Map.IM.Map.PromptResults.MapPromptDoubleResult
        GetNumber(PromptResults.MapPromptDoubleOptions options);

    public abstract PromptResults.MapPromptStringResult GetString(PromptResults.MapPromptStringOptions options);

    #endregion Implemented by: Prompt functions

    /// <summary>
    /// Starts a drawing editor interaction.
    /// </summary>
    /// <param name="sourceControl">The source control</param>
    /// <returns>An object which is used to Dispose the drawing editor interaction.
    /// If the interaction could not be started, null is returned.</returns>
    public abstract IDisposable StartDrawingEditorInteraction(Object sourceControl);

    public abstract bool ContainsLayer(FeatureClass featureClass);

    public abstract void WriteMessage(string message);

    /// <summary>
    /// Re-displays the command prompt in the editor after a message has been written.
    /// </summary>
    public abstract void AcedPostCommandPrompt();

    public abstract Polygon DrawingExtrems { get; }

    public abstract bool AutoRegenerate { get; set; }

    public abstract DocumentMapSettings DocumentSettings { get; }

    public abstract bool GetYesNo(string question);

    public abstract bool GetYesNo(string question, out bool aborted);

    /// <summary>
    /// Returns the index of the chosen keyword in keywordList.
    /// </summary>
    public abstract int GetKeyword(string question, string[] keywordList);

    public abstract int GetKeyword(PromptResults.MapPromptKeywordOptions options);

    /// <summary>
    /// Selects which spatial restrictions apply when drawing.
    /// </summary>
    public abstract SpatialMaskBits SpatialMask { get; set; }

    /// <summary>
    /// Sets the collection on drawings for the <see cref="Draw"/> function, representing all temporary drawings created.
    /// </summary>
    public abstract ArrayList LoadedDMCs { set; }

    /// <summary>
    /// Gets a line string from the user. You can provide a start point. A rubber band will be drawn.
    /// 
    /// The edit mode must be set to: <see cref="DrawingEditorEditMode.Entity"/>.
    /// </summary>
    /// <param name="options"></param>
    /// <returns></returns>
    public abstract PromptResults.MapPromptLineStringResult GetLineString(PromptResults.MapPromptLineStringOptions options);

    /// <summary>
    /// Not fully implemented
    /// </summary>
    public enum HighlightModes
    {
        /// <summary>
        /// Value 0 removes highlighting, so a default HighlightModes value unhighlights.
        /// </summary>
        Unhighlight = 0,

        Highlight = 1,

        /// <summary>
        /// Not implemented
        /// </summary>
        Flash = 2
    };

    /// <summary>
    /// Each member uses one bit of a 64-bit long. Values from UnmarkPoints (2^31) upward do not fit
    /// in an int, so masks must stay long.
    /// </summary>
    [Flags]
    public enum Members : long
    {
        None = 0L,
        Draw = 1L,
        DrawEx = 2L,
        RegenerateFeatures = 4L,
        GetLinkInfo = 8L,
        HighlightFeatures = 16L,
        UnhighlightFeatures = 32L,
        GetRectangle = 64L,
        GetPolygon = 128L,
        GetPoint = 256L,
        GetDrawingExtrems = 512L,
        WriteMessage = 1024L,
        DigitizePoint = 2048L,
        DigitizeLineString = 4096L,
        DigitizePolygon = 8192L,
        /// <summary>
        /// Bit 22 is defined out of numeric order. Its value is 2^22 = 4194304.
        /// </summary>
        DigitizeInnerRing = 4194304L,
        CreateLabel = 16384L,
        /// <summary>
        /// A composite flag, 2048 + 4096 + 8192 + 16384 = 30720. HasFlag(DigitizeFeatures) is true
        /// only when all four bits are set.
        /// </summary>
        DigitizeFeatures = DigitizePoint | DigitizeLineString | DigitizePolygon | CreateLabel,
        DeleteFeatures = 32768L,
        UpdateFeatures = 65536L,
        SpatialMask = 131072L,
        InsertEntitiesFromGraphics = 524288L,
        ChooseFeature = 1048576L,
        GetOrientation = 2097152L,
        GetDistance = 33554432L,
        GetYesNo = 8388608L,
        GetKeyword = 67108864L,
        ZoomGoTo = 134217728L,
        ExecuteNativeCommand = 16777216L,
        DefineSelectionSet = 268435456L,
        ZoomToBoundary = 536870912L,
        MarkPoints = 1073741824L,
        UnmarkPoints = 2147483648L,
        EraseNativeEntities = 4294967296L,
        DrawNativeEntityPolygon = 8589934592L,
        SetFocus = 17179869184L,
        SelectFeature = 34359738368L,
        SelectFeatures = 68719476736L,
        GetNumber = 137438953472L,
        GetString = 274877906944L,
        GetLineString = 549755813888L,
        /// <summary>
        /// Bits 0 to 39 minus bit 18: 2^40 - 1 = 1099511627775, and 1099511627775 - 262144 =
        /// 1099511365631. Bit 18 belongs to no member.
        /// </summary>
        All = 1099511365631L
    }

    /// <summary>
    /// mapPromptStatus tells a cancelled prompt apart from one that returned a point.
    /// </summary>
    public abstract Point GetPoint(string prompt, out PromptResults.MapPromptStatus mapPromptStatus);

    public abstract Point GetPoint(string prompt);

    public abstract Polygon GetRectangle(string firstPrompt, string secondPrompt);

    public abstract Polygon GetPolygon(string prompt);

    public abstract void EraseNativeEntities(long[] nativeEntityIds);

    /// <summary>
    /// Returns the IDs of the native entities drawn. Pass them to EraseNativeEntities to remove
    /// them.
    /// </summary>
    public abstract long[] DrawNativeEntityPolygon(Polygon polygon, int color);

    /// <summary>
    /// Draws the the border of the polygon using the specified line type and the inner part using the
    /// specified pattern and scaling.
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="color"></param>
    /// <param name="patternName"></param>
    /// <param name="patternScale"></param>
    /// <param name="patternSpace">space between two fillings</param>
    /// <returns></returns>
    public abstract long[] DrawNativeEntityPolygon(Polygon polygon, int color, string patternName,
        double patternScale, double patternSpace);
}
