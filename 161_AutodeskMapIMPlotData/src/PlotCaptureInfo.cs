/*
 * Describes the area a plot captures. It holds a plot polygon built at the plot insertion point
 * and turned by the plot orientation, a matching world polygon at the world insertion point, the
 * paper size in millimetres, a paper-to-world scale, an SDO tolerance and a display model. Each
 * constructor validates or derives sizes and a scale in its own way, then passes them to
 * InitInstance, which builds the polygons and chooses the scales. World sizes and MaxScale are
 * computed on request from the stored scale and paper size. Clone builds new polygons, insertion
 * points and display model info for the copy.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data;

public class PlotCaptureInfo : ICloneable
{
    /// <summary>
    /// Insertion point the polygons are built from. rootInsertionPoint is the point the caller
    /// described, which differs from this one in the plot-map constructor.
    /// </summary>
    private PlotCaptureInsertionPoint captureInsertionPoint;
    private PlotCaptureInsertionPoint rootInsertionPoint;
    private Polygon normalizedPlotCapture;
    /// <summary>
    /// Rotated world polygon, exposed as NormalizedWorldCapture; the unrotated one below is the
    /// input to that rotation.
    /// </summary>
    private Polygon normalizedWorldCaptureRotated;
    private Polygon normalizedWorldCapture;
    private MeasuringUnit lengthUnit;
    private double paperWidth;
    private double paperHeight;
    private double sdoTolerance;
    private Scale paperToWorldScale;
    private Scale virtualScale;
    private IPlotDisplayModelInfo displayModelInfo;
    /// <summary>
    /// When true, MaxScale returns the stored paper-to-world scale instead of deriving one from the
    /// world size.
    /// </summary>
    private bool allSetIsFixed;

    public const int RoundingDecimalPlaces = 4;

    /// <summary>
    /// Rounded to 4 decimal places: PI_Half is 1.5708, PI 3.1416, PI_ThreeHalf 4.7124 and PI_Two
    /// 6.2832.
    /// </summary>
    public readonly static double PI_Half = Math.Round(Math.PI / 2.0, 4, MidpointRounding.AwayFromZero);
    public readonly static double PI = Math.Round(Math.PI, 4, MidpointRounding.AwayFromZero);
    public readonly static double PI_ThreeHalf = Math.Round((3.0 * Math.PI) / 2.0, 4, MidpointRounding.AwayFromZero);
    public readonly static double PI_Two = Math.Round((2.0 * Math.PI), 4, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Untyped slot for whatever map style object a caller stores; Clone shares the same reference,
    /// because MemberwiseClone copies it as is.
    /// </summary>
    private object currentMapStyle;

    /// <summary>
    /// Shared setup for every constructor. The plot polygon uses the plot sizes and the plot
    /// orientation. The world polygon uses the world sizes and falls back to the plot sizes when
    /// either is NaN; a NaN world orientation counts as 0. Without a world insertion, both world
    /// polygons are null.
    /// </summary>
    private void InitInstance([NotNull] PlotCaptureInsertionPoint insertionPoint, double plotModelWidth,
        double plotModelHeight, double worldModelWidth, double worldModelHeight, MeasuringUnit modelUnit,
        double paperWidth, double paperHeight, double sdoTolerance, IPlotDisplayModelInfo displayModelInfo,
        Scale paperToWorldScale, bool treatDefinedValuesAsFixed)
    {
        this.captureInsertionPoint = insertionPoint;
        this.sdoTolerance = sdoTolerance;
        this.allSetIsFixed = treatDefinedValuesAsFixed;

        this.normalizedPlotCapture = GeomUtils.BuildPolygon(insertionPoint.PlotInsertion, plotModelWidth,
            plotModelHeight);

        GeomUtils.Rotate(insertionPoint.PlotInsertion, this.normalizedPlotCapture,
            insertionPoint.PlotOrientationRadianCCW);

        double worldPolygonWidth = worldModelWidth;
        double worldPolygonHeight = worldModelHeight;
        if (double.IsNaN(worldModelWidth) || double.IsNaN(worldModelHeight))
        {
            worldPolygonWidth = plotModelWidth;
            worldPolygonHeight = plotModelHeight;
        }

        double worldOrientation = insertionPoint.WorldOrientationRadianCCW;
        if (double.IsNaN(worldOrientation))
            worldOrientation = 0.0;

        this.normalizedWorldCapture = insertionPoint.WorldInsertion == null
            ? null
            : GeomUtils.BuildPolygon(insertionPoint.WorldInsertion, worldPolygonWidth, worldPolygonHeight);

        this.normalizedWorldCaptureRotated = insertionPoint.WorldInsertion == null
            ? null
            : GeomUtils.Rotate(insertionPoint.WorldInsertion, this.normalizedWorldCapture, worldOrientation);

        this.lengthUnit = modelUnit;
        this.paperWidth = paperWidth;
        this.paperHeight = paperHeight;
        this.displayModelInfo = displayModelInfo;

        // Scale choice: a valid scale passed in wins. Otherwise one is derived from the world
        // width against the paper width in millimetres, e.g. 500 model units over 250 mm. With a
        // NaN world width it is left at default.
        if (paperToWorldScale.IsScaleValid)
            this.paperToWorldScale = paperToWorldScale;
        else if (!double.IsNaN(worldModelWidth))
            this.paperToWorldScale = Scale.GetNormalizedScale(worldModelWidth, this.lengthUnit, this.paperWidth, MeasuringUnit.Millimeter);
        else
            this.paperToWorldScale = default(Scale);

        // VirtualScale falls back to a scale derived from the plot width over the paper width when
        // no valid paper-to-world scale exists.
        if (this.paperToWorldScale.IsScaleValid)
            this.virtualScale = this.paperToWorldScale;
        else
            this.virtualScale = Scale.GetNormalizedScale(plotModelWidth, this.lengthUnit, this.paperWidth,
                MeasuringUnit.Millimeter);
    }

    /// <summary>
    /// Builds from explicit sizes. World sizes may be NaN for an undefined world extent: a
    /// comparison with NaN is false, so NaN passes the size check, while zero or negative values
    /// throw. No scale is passed, so InitInstance derives one from the world width.
    /// </summary>
    public PlotCaptureInfo([NotNull] PlotCaptureInsertionPoint insertionPoint, double plotModelWidth,
        double plotModelHeight, double worldModelWidth, double worldModelHeight, MeasuringUnit modelUnit,
        double paperWidth, double paperHeight, double sdoTolerance, IPlotDisplayModelInfo displayModelInfo,
        bool treatDefinedValuesAsFixed)
    {
        if (insertionPoint == null)
            throw new ArgumentNullException("insertionPoint");
        if (plotModelWidth <= 0.0 || plotModelHeight <= 0.0)
            throw new ArgumentException("Neither plotModelWidth nor plotModelHeight must be less than or equal to 0");
        if (!double.IsNaN(worldModelWidth) || !double.IsNaN(worldModelHeight) ||
            !double.IsInfinity(worldModelWidth) || !double.IsInfinity(worldModelHeight))
            if (worldModelWidth <= 0.0 || worldModelHeight <= 0.0)
                throw new ArgumentException(
                    "Either plotModelWidth and plotModelHeight are Double.NaN or both parameters are greater than 0");
        if (paperWidth <= 0 || paperHeight <= 0)
            throw new ArgumentException("Neither paperWidth nor paperHeight must be less than or equal to 0");
        if (sdoTolerance < 0.0)
            throw new ArgumentException("SDO tolerance must not be less than 0");

        // No world insertion means no world extent. The NaN sizes make InitInstance take plot
        // dimensions for the polygon, but no scale is derived from them.
        if (insertionPoint.WorldInsertion == null)
        {
            worldModelWidth = double.NaN;
            worldModelHeight = double.NaN;
        }

        this.InitInstance(insertionPoint, plotModelWidth, plotModelHeight, worldModelWidth, worldModelHeight, modelUnit,
            paperWidth, paperHeight, sdoTolerance, displayModelInfo, default, treatDefinedValuesAsFixed);

        // Root capture is a clone of the caller's point, kept apart from the one the polygons were
        // built from.
        this.rootInsertionPoint = (PlotCaptureInsertionPoint)insertionPoint.Clone();
    }

    /// <summary>
    /// Builds from a scale. World sizes always come from that scale applied to the paper size. Plot
    /// sizes fall back to the same values when they are NaN, infinite or not positive. The scale is
    /// passed on and becomes the paper-to-world scale.
    /// </summary>
    public PlotCaptureInfo([NotNull] PlotCaptureInsertionPoint insertionPoint, Scale scale,
        double plotModelWidth, double plotModelHeight, MeasuringUnit modelUnit, double paperWidth, double paperHeight,
        double sdoTolerance, IPlotDisplayModelInfo displayModelInfo,
        bool treatDefinedValuesAsFixed)
    {
        if (insertionPoint == null)
            throw new ArgumentNullException("insertionPoint");

        if (double.IsNaN(paperWidth) || double.IsInfinity(paperWidth) || double.IsNaN(paperHeight) ||
            double.IsInfinity(paperHeight) || paperWidth <= 0.0 || paperHeight <= 0.0)
            throw new ArgumentException("Neither paperWidth nor paperHeight must be less than or equal to 0");

        if (double.IsNaN(sdoTolerance) || double.IsInfinity(sdoTolerance) || sdoTolerance < 0.0)
            throw new ArgumentException("SDO tolerance must not be less than 0");

        if (!scale.IsScaleValid)
            throw new ArgumentException("Parameter has to be a valid scale", "scale");

        if (double.IsNaN(plotModelWidth) || double.IsNaN(plotModelHeight) || double.IsInfinity(plotModelWidth) ||
            double.IsInfinity(plotModelHeight) || plotModelWidth <= 0.0 || plotModelHeight <= 0.0)
        {
            // Gives the model length that the paper side in millimetres covers at this scale,
            // expressed in modelUnit.
            plotModelWidth = scale.GetModelLength(paperWidth, MeasuringUnit.Millimeter, modelUnit);
            plotModelHeight = scale.GetModelLength(paperHeight, MeasuringUnit.Millimeter, modelUnit);
        }

        double worldModelWidth = scale.GetModelLength(paperWidth, MeasuringUnit.Millimeter, modelUnit);
        double worldModelHeight = scale.GetModelLength(paperHeight, MeasuringUnit.Millimeter, modelUnit);

        this.InitInstance(insertionPoint, plotModelWidth, plotModelHeight, worldModelWidth, worldModelHeight, modelUnit,
            paperWidth, paperHeight, sdoTolerance, displayModelInfo, scale, treatDefinedValuesAsFixed);

        this.rootInsertionPoint = (PlotCaptureInsertionPoint)insertionPoint.Clone();
    }
    /// <summary>
    /// Uses the connection's Length unit as the map's length unit.
    /// </summary>
    public PlotCaptureInfo([NotNull] IPlotMap plotMap) : this(plotMap,
        plotMap.Connection.Connection.GetUnit(MeasuringUnitType.Length))
    {
    }
    /// <summary>
    /// Builds from a stored plot map. The plot capture is turned back to axis-aligned so its bounds
    /// give the true width and height. The plot base's scale converts those to paper millimetres,
    /// and the map's scale converts paper back to model sizes. The result is not marked fixed.
    /// </summary>
    public PlotCaptureInfo([NotNull] IPlotMap plotMap, MeasuringUnit plotMapLengthUnit)
    {
        if (plotMap == null)
            throw new ArgumentNullException("plotMap");

        if (plotMapLengthUnit == MeasuringUnit.Unknown)
            throw new ArgumentException("The parameter's value must not be [MeasuringUnit::Unknown]",
                "plotMapLengthUnit");

        if (MeasuringUnitType.Length != UnitDefinitions.UnitDef(plotMapLengthUnit).UnitType)
            throw new ArgumentException("The IPlotMap's length unit has to be of type MeasuringUnitType.Length",
                "plotMapLengthUnit");

        IPlotConnection plotConnection = plotMap.Connection;
        TBConnection connection = plotConnection.Connection;
        MeasuringUnit paperLengthUnit = connection.GetUnit(MeasuringUnitType.Length);
        MeasuringUnit worldLengthUnit = connection.GetUnit(MeasuringUnitType.WorldLength);

        FeatureClass fc = plotMap.Feature.FeatureClass;
        double sdoTolerance = fc.SDOTolerance;

        IPlotBase plotBase = plotMap.Parent;

        PlotCaptureInsertionPoint insertionPoint = new PlotCaptureInsertionPoint(plotMap);

        Polygon normalizedPlotCapture = plotMap.PlotCapture;

        // Rotating by the negative orientation undoes the map's rotation; with orientation 0 the
        // stored polygon is used as is.
        if (0.0 != insertionPoint.PlotOrientation)
            normalizedPlotCapture = GeomUtils.Rotate(insertionPoint.PlotInsertion, normalizedPlotCapture,
                -insertionPoint.PlotOrientationRadianCCW);

        BoundingCube plotCaptureBoundingCube = normalizedPlotCapture.Bounds;
        double plotCaptureWidth = plotCaptureBoundingCube.Width;
        double plotCaptureHeight = plotCaptureBoundingCube.Height;

        Scale plotScale = plotBase.PlotScale;
        Scale mapScale = plotMap.PlotMapScale;

        double plotCapturePaperWidth =
            plotScale.GetPaperLength(plotCaptureWidth, paperLengthUnit, MeasuringUnit.Millimeter);
        double plotCapturePaperHeight =
            plotScale.GetPaperLength(plotCaptureHeight, paperLengthUnit, MeasuringUnit.Millimeter);
        // Without a valid map scale these sizes are NaN. The world polygon then uses the plot
        // sizes, and both the paper-to-world scale and MaxScale stay at default.
        double plotCaptureModelWidth = mapScale.IsScaleValid
            ? mapScale.GetModelLength(plotCapturePaperWidth, MeasuringUnit.Millimeter, plotMapLengthUnit)
            : double.NaN;
        double plotCaptureModelHeight = mapScale.IsScaleValid
            ? mapScale.GetModelLength(plotCapturePaperHeight, MeasuringUnit.Millimeter, plotMapLengthUnit)
            : double.NaN;

        Point worldCapture = plotMap.WorldCapture;
        PlotCaptureInsertionPoint worldInsertionPoint;

        // DrawIndex 0 selects the branch that places the world insertion at the plot capture's
        // lower-left corner.
        bool saveWorldCapture = plotMap.DrawIndex == 0;

        // No world capture: the world point is null, so InitInstance builds no world polygons. The
        // plot side uses the capture's first corner and the plot base rotation.
        if (worldCapture == null)
            worldInsertionPoint = new PlotCaptureInsertionPoint((Point)null, plotMap.Orientation,
                (Point)normalizedPlotCapture[0], plotBase.Rotation, worldLengthUnit);
        else if (saveWorldCapture)
        {
            // X and Y are copied into a new Point, so the world insertion uses the plot corner's
            // coordinates; orientations and unit come from the map's insertion point.
            Point roundedPlotCaptureLowerLeft = (Point)normalizedPlotCapture[0];
            Point worldCaptureLowerLeft =
                new Point(roundedPlotCaptureLowerLeft.X, roundedPlotCaptureLowerLeft.Y);

            worldInsertionPoint = new PlotCaptureInsertionPoint(worldCaptureLowerLeft,
                insertionPoint.WorldOrientation, roundedPlotCaptureLowerLeft, insertionPoint.PlotOrientation,
                insertionPoint.OrientationUnit);
        }
        else
            worldInsertionPoint = (PlotCaptureInsertionPoint)insertionPoint.Clone();

        IPlotDisplayModelInfo displayModelInfo = plotMap.DisplayModel;

        this.InitInstance(worldInsertionPoint, plotCaptureWidth, plotCaptureHeight, plotCaptureModelWidth,
            plotCaptureModelHeight, plotMapLengthUnit, plotCapturePaperWidth, plotCapturePaperHeight,
            sdoTolerance, displayModelInfo, mapScale, false);

        // The insertion point built from the map becomes the root, while the polygons use
        // worldInsertionPoint.
        this.rootInsertionPoint = insertionPoint;
    }

    /// <summary>
    /// Unless fixed, derives one scale from world width over paper width and one from world height
    /// over paper height. It returns the one with the larger normalized denominator, e.g. 2000
    /// against 1500 returns the 2000 scale. NaN world sizes give default.
    /// </summary>
    public Scale MaxScale
    {
        get
        {
            if (this.allSetIsFixed)
                return this.paperToWorldScale;

            double worldModelWidth = this.WorldModelWidth;
            double worldModelHeight = this.WorldModelHeight;

            if (double.IsNaN(worldModelWidth) || double.IsNaN(worldModelHeight))
                return default;

            Scale widthScale = Scale.GetNormalizedScale(worldModelWidth, this.lengthUnit, this.paperWidth,
                MeasuringUnit.Millimeter);
            Scale heightScale = Scale.GetNormalizedScale(worldModelHeight, this.lengthUnit, this.paperHeight,
                MeasuringUnit.Millimeter);

            if (widthScale.NormalizedDenominator > heightScale.NormalizedDenominator)
                return widthScale;

            return heightScale;
        }
    }

    public Scale VirtualScale => this.virtualScale;

    public PlotCaptureInsertionPoint RootCapture => this.rootInsertionPoint;

    [NotNull] public PlotCaptureInsertionPoint NormalizedCapture => this.captureInsertionPoint;

    public Scale PaperToWorldScale => this.paperToWorldScale;

    public IPlotDisplayModelInfo DisplayModel
    {
        get => this.displayModelInfo;
        set => this.displayModelInfo = value;
    }

    public MeasuringUnit ModelLengthUnit
    {
        get => this.lengthUnit;
        // Only the unit is replaced. World sizes and MaxScale use it on their next read, while the
        // polygons and stored scales keep values computed with the old unit.
        set
        {
            if (value == MeasuringUnit.Unknown ||
                MeasuringUnitType.Length != UnitDefinitions.UnitDef(value).UnitType)
                throw new ArgumentException(String.Format("The new ModelLengthUnit '{0}' is not a valid length unit type",
                    Enum.GetName(typeof(MeasuringUnit), value)), "value");
            this.lengthUnit = value;
        }
    }

    /// <summary>
    /// Side lengths are distances from corner 0 to corners 1 and 3, so rotation does not change
    /// them.
    /// </summary>
    public double PlotCaptureModelWidth => ((Point)this.normalizedPlotCapture[0]).Distance2D(
        (Point)this.normalizedPlotCapture[1]);

    public double PlotCaptureModelHeight => ((Point)this.normalizedPlotCapture[0]).Distance2D(
        (Point)this.normalizedPlotCapture[3]);

    /// <summary>
    /// Recomputed from the scale and paper width on each read; NaN when no valid paper-to-world
    /// scale exists.
    /// </summary>
    public double WorldModelWidth
    {
        get
        {
            if (!this.paperToWorldScale.IsScaleValid)
                return Double.NaN;
            else
                return this.paperToWorldScale.GetModelLength(this.paperWidth, MeasuringUnit.Millimeter, this.lengthUnit);
        }
    }

    public double WorldModelHeight
    {
        get
        {
            if (!this.paperToWorldScale.IsScaleValid)
                return Double.NaN;
            else
                return this.paperToWorldScale.GetModelLength(this.paperHeight, MeasuringUnit.Millimeter, this.lengthUnit);
        }
    }

    public double PlotCapturePaperWidth => this.paperWidth;

    public double PlotCapturePaperHeight => this.paperHeight;

    public bool FixedCaptureInfo
    {
        get => this.allSetIsFixed;
        set => this.allSetIsFixed = value;
    }

    /// <summary>
    /// Returns null when nothing is stored or the stored object is not a T.
    /// </summary>
    public T GetCurrentMapStyleInfo<T>() where T : class
    {
        return this.currentMapStyle as T;
    }

    public void SetCurrentMapStyleInfo<T>(T activeView) where T : class
    {
        this.currentMapStyle = activeView;
    }

    public double SDOTolerance => this.sdoTolerance;

    public Polygon NormalizedWorldCapture => this.normalizedWorldCaptureRotated;
    /// <summary>
    /// Flag bits: 0x1 valid scale, 0x2 world insertion, 0x4 finite world orientation, 0x8 display
    /// model. A missing requested part returns false, and a request whose parts all exist returns
    /// true. An empty request returns true only when all four parts are missing. E.g. 0x3 with a
    /// null world insertion gives false, and 0 on a capture that has a display model also gives
    /// false.
    /// </summary>
    public bool IsCaptureDefined(CaptureDefinitions requiredCaptureParameters)
    {
        PlotCaptureInsertionPoint normalizedCapture = this.NormalizedCapture;

        bool missingWorldInsertion = normalizedCapture.WorldInsertion == null;
        if (missingWorldInsertion && (0x2L & (long)requiredCaptureParameters) != 0)
            return false;

        bool missingValidScale = !this.PaperToWorldScale.IsScaleValid;
        if (missingValidScale && (0x1L & (long)requiredCaptureParameters) != 0)
            return false;

        bool missingWorldOrientation = Double.IsNaN(normalizedCapture.WorldOrientation) ||
                                       Double.IsInfinity(normalizedCapture.WorldOrientation);
        if (missingWorldOrientation && (0x4L & (long)requiredCaptureParameters) != 0)
            return false;

        bool missingDisplayModel = this.DisplayModel == null;
        if (missingDisplayModel && (0x8L & (long)requiredCaptureParameters) != 0)
            return false;

        // Non-short-circuit & combines all four flags; this part decides the result only for an
        // empty request.
        return (0L != (long)requiredCaptureParameters)
               || (missingWorldInsertion
                   & missingValidScale
                   & missingWorldOrientation
                   & missingDisplayModel);
    }

    /// <summary>
    /// MemberwiseClone copies values and references. The insertion points, polygons and display
    /// model info are then replaced with newly built objects, while currentMapStyle and the scales
    /// are copied as they are.
    /// </summary>
    public object Clone()
    {
        PlotCaptureInfo clone = (PlotCaptureInfo)this.MemberwiseClone();

        clone.captureInsertionPoint = this.captureInsertionPoint == null
            ? null
            : (PlotCaptureInsertionPoint)this.captureInsertionPoint.Clone();

        clone.rootInsertionPoint = this.rootInsertionPoint == null
            ? null
            : (PlotCaptureInsertionPoint)this.rootInsertionPoint.Clone();

        clone.normalizedPlotCapture = this.normalizedPlotCapture == null
            ? null
            : new Polygon(this.normalizedPlotCapture);

        clone.normalizedWorldCaptureRotated = this.normalizedWorldCaptureRotated == null
            ? null
            : new Polygon(this.normalizedWorldCaptureRotated);

        clone.normalizedWorldCapture = this.normalizedWorldCapture == null
            ? null
            : new Polygon(this.normalizedWorldCapture);

        clone.displayModelInfo = this.displayModelInfo == null
            ? null
            : new PlotDisplayModelInfo(this.displayModelInfo);

        return clone;
    }
}
