using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// The plot dialog's capture settings zone. The plot dialog lays it out with the sizes of its buttons and
    /// combo boxes; the capture itself runs in the drawing, where activating the capture puts the capture rectangle of
    /// the loaded map into the active drawing.
    /// </summary>
    public class PltCaptureMapSettingsControl : UserControl, IPltUiControllable
    {
        private readonly Label headingLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly PltDisplayModelInfo displayModelInfo = new PltDisplayModelInfo { Dock = DockStyle.Top };
        private IPlotMap plotMap;
        private PlotCaptureInfo captureInfo;

        public PltCaptureMapSettingsControl()
        {
            Controls.Add(displayModelInfo);
            Controls.Add(headingLabel);
        }

        /// <summary>Gets or sets the size of the zone's buttons.</summary>
        public Size ButtonSizes { get; set; }

        /// <summary>Gets or sets the size of the zone's combo boxes.</summary>
        public Size ComboBoxSizes { get; set; }

        /// <summary>The zone's heading.</summary>
        public string Heading
        {
            get { return headingLabel.Text; }
            set { headingLabel.Text = value; }
        }

        /// <summary>The choice of the captured map's display model.</summary>
        public PltDisplayModelInfo DisplayModelInfoControl
        {
            get { return displayModelInfo; }
        }

        /// <summary>What the operator may not change on the capture rectangle.</summary>
        public PltCaptureMapHandler.BlockedOperations BlockedOperationsOverride { get; set; }

        /// <summary>The error provider the capture handler shows its errors with.</summary>
        public IUiErrorProvider DefaultErrorProvider { get; set; }

        /// <summary>The map loaded for capturing, or null.</summary>
        public IPlotMap PlotMap
        {
            get { return plotMap; }
        }

        /// <summary>Loads a map with the capture to start from.</summary>
        public void LoadCapture(IPlotMap plotMap, PlotCaptureInfo captureInfo)
        {
            this.plotMap = plotMap;
            this.captureInfo = captureInfo;
        }

        /// <summary>True when a capture is loaded and a drawing is active to capture in.</summary>
        public bool CanActivateCapturing()
        {
            return null != captureInfo && null != Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        }

        public void ActivateCapturing()
        {
            ActivateCapturing(false);
        }

        /// <summary>Puts the capture rectangle of the loaded capture into the active drawing; an existing one is kept
        /// unless <paramref name="recreate"/> is set.</summary>
        public void ActivateCapturing(bool recreate)
        {
            if (!CanActivateCapturing())
                return;
            PltCaptureRectangleController controller = PltCaptureRectangleController.Instance;
            if (!recreate && null != controller.Current)
                return;
            PltCaptureRectangle rectangle = controller.Create(captureInfo, captureInfo.ModelLengthUnit, BlockedOperationsOverride);
            if (null != rectangle)
                rectangle.GeometryChanged += HandleGeometryChanged;
        }

        /// <summary>Raised when the operator moved, turned or resized the capture rectangle, or erased it.</summary>
        public event System.EventHandler CaptureChanged;

        private void HandleGeometryChanged(object sender, Autodesk.Map.IM.Plot.Api.GeometryChangedEventArgs e)
        {
            if (null != CaptureChanged)
                CaptureChanged(this, System.EventArgs.Empty);
        }

        /// <summary>Takes the capture as the rectangle has it now and removes the rectangle from the drawing.</summary>
        public void DeactivateCapturing()
        {
            PlotCaptureInfo current = ProvideCaptureInfo();
            if (null != current)
                captureInfo = current;
            PltCaptureRectangleController.Instance.DeleteCurrent();
        }

        /// <summary>The capture as the rectangle in the drawing has it now: its world placement and size over the loaded
        /// capture's paper; the loaded capture when no rectangle is shown; null when none is loaded.</summary>
        public PlotCaptureInfo ProvideCaptureInfo()
        {
            if (null == captureInfo)
                return null;
            PltCaptureRectangle rectangle = PltCaptureRectangleController.Instance.Current;
            if (null == rectangle || !rectangle.IsAccessibleState || null == rectangle.InsertionPoint)
                return captureInfo;
            if (rectangle.FixedScale.IsScaleValid)
            {
                return new PlotCaptureInfo(rectangle.InsertionPoint, rectangle.FixedScale, captureInfo.PlotCaptureModelWidth,
                    captureInfo.PlotCaptureModelHeight, rectangle.ModelLengthUnit, captureInfo.PlotCapturePaperWidth,
                    captureInfo.PlotCapturePaperHeight, captureInfo.SDOTolerance, captureInfo.DisplayModel, captureInfo.FixedCaptureInfo);
            }
            return new PlotCaptureInfo(rectangle.InsertionPoint, captureInfo.PlotCaptureModelWidth, captureInfo.PlotCaptureModelHeight,
                rectangle.ModelWidth, rectangle.ModelHeight, rectangle.ModelLengthUnit, captureInfo.PlotCapturePaperWidth,
                captureInfo.PlotCapturePaperHeight, captureInfo.SDOTolerance, captureInfo.DisplayModel, captureInfo.FixedCaptureInfo);
        }
    }

    /// <summary>Controls the plot dialog's capture settings zone.</summary>
    public class PltCaptureMapSettingsController : PltUserControlController<PltCaptureMapSettingsControl>
    {
        public PltCaptureMapSettingsController(PltCaptureMapSettingsControl uiControl) : base(uiControl)
        {
            uiControl.CaptureChanged += (sender, e) => OnUiContentChanged(System.EventArgs.Empty);
        }

        public override bool CanSetActive(bool newIsActive)
        {
            return true;
        }

        /// <summary>The zone's heading.</summary>
        public string Heading
        {
            get { return UiControl.Heading; }
            set { UiControl.Heading = value; }
        }

        /// <summary>Loads a map to capture, starting from its stored capture.</summary>
        public void Load(IPlotMap plotMap)
        {
            Load(plotMap, new PlotCaptureInfo(plotMap, plotMap.GetPlotMapLengthUnit()));
        }

        /// <summary>Loads a map to capture, starting from the given capture.</summary>
        public void Load(IPlotMap plotMap, PlotCaptureInfo captureInfo)
        {
            UiControl.LoadCapture(plotMap, captureInfo);
        }

        /// <summary>The loaded map with its capture as the operator has set it now; null when no map is loaded.</summary>
        public KeyValuePair<IPlotMap, PlotCaptureInfo>? CaptureInfo
        {
            get
            {
                if (null == UiControl.PlotMap)
                    return null;
                return new KeyValuePair<IPlotMap, PlotCaptureInfo>(UiControl.PlotMap, UiControl.ProvideCaptureInfo());
            }
        }

        /// <summary>The scale definition chosen to fix the capture's scale: the zone offers none, so the captured scale
        /// is kept.</summary>
        public IPlotScaleDef ScaleDefinition
        {
            get { return null; }
        }

        /// <summary>Whether the map keeps the current map style rather than a display model of its own.</summary>
        public bool IsCurrentMapStyle
        {
            get { return UiControl.DisplayModelInfoControl.IsCurrentMapStyle; }
        }
    }
}
