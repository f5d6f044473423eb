using System;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Bitmask defining page 'zones' for an instance of PltPlotCreationPage. 
  /// </summary>
  [Flags]
  public enum DialogZones
  {
    /// <summary>
    /// Use 0 as undefined.
    /// It will be ignored by the StartPage logic.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Select plot template zone
    /// </summary>
    [SingleZone(0)]
    SelectTemplate = 1,
    /// <summary>
    /// Select plot settings zone
    /// </summary>
    [SingleZone(1)]
    PrinterSettings = 2,
    /// <summary>
    /// select display model (assumed to be okay when combined with ...AdvancedMapSettings...)
    /// </summary>
    [SingleZone(2)]
    DisplayModel = 4,
    /// <summary>
    /// set capture area (assumed to be okay when combined with ...AdvancedMapSettings...)
    /// </summary>
    [SingleZone(3)]
    CaptureMapSettings = 8,
    /// <summary>
    /// save plot settings zone.
    /// </summary>
    [SingleZone(4)]
    SavePlot = 16,
    /// <summary>
    /// Advanced create settings zone. This zone stores all information required for a Plot or Capture command sequence.
    /// It includes the Capture Map, Display model and Plot template settings.
    /// </summary>
    [SingleZone(5)]
    AdvancedCreateSettings = 32,
    /// <summary>
    /// Additional plot input information zone, e.g. plot title, plot subtitle, ...
    /// </summary>
    [SingleZone(6)]
    AdditionalPlotInfo = 64,
    /// <summary>
    /// Footer zone for the bottom-left toolbar.
    /// </summary>
    [SingleZone(7)]
    Footer = 128,
    /// <summary>
    /// AllZones
    /// </summary>
    AllZones = SelectTemplate | PrinterSettings | DisplayModel | CaptureMapSettings | AdvancedCreateSettings | AdditionalPlotInfo | Footer,


    /// <summary>
    /// Use sparsely, outside this namespace!
    /// </summary>
    [Layout]
    CreateNewPlotLayout = AdvancedCreateSettings | SavePlot | DisplayModel | PrinterSettings | SelectTemplate | Footer,
    /// <summary>
    /// Use sparsely, outside this namespace!
    /// </summary>
    [Layout]
    CreateNewPlotTemplateLayout = AdvancedCreateSettings | SavePlot | DisplayModel | PrinterSettings | Footer,

    /// <summary>
    /// Use sparsely, outside this namespace!
    /// </summary>
    [Layout]
    TemplateCapturingLayout = SelectTemplate | CaptureMapSettings | AdditionalPlotInfo | SavePlot | Footer,
    /// <summary>
    /// Use sparsely, outside this namespace!
    /// </summary>
    [Layout]
    EmptyTemplateCapturingLayout = SelectTemplate | AdditionalPlotInfo | SavePlot | Footer,
    /// <summary>
    /// Use sparsely, outside this namespace!
    /// </summary>
    [Layout]
    SingleCapturingLayout = CaptureMapSettings | Footer
  }
}
