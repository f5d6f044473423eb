/*
 * Gathers the shared helpers of the style editors: reading the active viewport's sun to aim grid
 * hill shading, building default mark and block symbols from user preferences, showing error
 * boxes, and opening the enhanced style editor. GetSunVector fills a caller's altitude and azimuth
 * and falls back to 45/45, and UpdateHillShadeOfGridLayer copies that pair into every hill shade
 * of a grid layer. ShowEnhancedStyleEditor edits a clone of the chosen rule in a modeless window
 * while the owner window is disabled. It hands the original, the clone and the style holding the
 * original to the apply and reset commands, and it also stores those commands on
 * StyleRibbonInfoAccessor.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using acDbObj = Autodesk.AutoCAD.DatabaseServices;
using acLogPal = Autodesk.AutoCAD.EditorInput;
using acGeom = Autodesk.AutoCAD.Geometry;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.StyleEditor;
using System.Windows.Interop;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.UI.EnhancedStyleEditor.View;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// Class to contains the static util functions for Style Editor and Enhanced Style Editor
    /// </summary>
    public class StyleUIUtil
    {
        /// <summary>
        /// Native call used to block or restore input to a window; ShowEnhancedStyleEditor passes 0
        /// to disable the owner while the editor is open.
        /// </summary>
        [DllImport("USER32.dll")]
        static extern int EnableWindow(IntPtr hWnd, int enable);

        #region GetSunVector

        /// <summary>
        /// Get the sun vector.
        /// </summary>
        /// <param name="altitude">altitude of the sun vector.</param>
        /// <param name="azimuth">azimuth of the sun vector.</param>
        public static void GetSunVector(ref double altitude, ref double azimuth)
        {
            // Any failure while reading the drawing, such as no active document, gives the 45/45
            // fallback instead of an exception.
            try
            {
                acDbObj.Database db = acApp.DocumentManager.MdiActiveDocument.Database;
                using (acDbObj.Transaction trans = db.TransactionManager.StartTransaction())
                {
                    acDbObj.ObjectId viewTableId = db.ViewportTableId;
                    acDbObj.ViewportTable viewTport = (acDbObj.ViewportTable)trans.GetObject(viewTableId,
                     acDbObj.OpenMode.ForRead);

                    // "*Active" looks up the active viewport record in the viewport table.
                    acDbObj.ObjectId vpId = viewTport["*Active"];

                    acDbObj.ViewportTableRecord vpRec = (acDbObj.ViewportTableRecord)trans.GetObject(vpId,
                       acDbObj.OpenMode.ForRead);
                    // If the record is null, altitude and azimuth keep whatever values the caller
                    // passed in.
                    if (null != vpRec)
                    {
                        acDbObj.ObjectId sunId = vpRec.SunId;
                        acDbObj.Sun sun = null;
                        // A viewport may have no sun, so the id is checked before it is opened,
                        // and the cast below may still give null.
                        if (!sunId.IsNull && sunId.IsValid)
                        {
                            acDbObj.DBObject sunObj = trans.GetObject(sunId,
                             acDbObj.OpenMode.ForRead);
                            sun = sunObj as acDbObj.Sun;
                        }
                        if (null != sun)
                        {
                            altitude = sun.Altitude;
                            // The sun's azimuth is turned into a compass-style angle using the
                            // drawing's base angle and its direction flag.
                            azimuth = TransSunDirection(sun.Azimuth,
                                                        db.Angbase,
                                                        db.Angdir);
                        }
                        else
                        {
                            // 45/45 is the fallback when there is no sun, and it matches the catch
                            // block below.
                            altitude = 45.0;
                            azimuth = 45.0;
                        }
                    }
                }
            }
            catch (Exception)
            {
                altitude = 45.0;
                azimuth = 45.0;
            }
        }

        /// <summary>
        /// Transformate Sun Direction.
        /// </summary>
        /// <param name="originalDirection">Original Sun Direction.</param>
        /// <param name="angBase">AngBase .</param>
        /// <param name="angDir">AngDir .</param>
        /// <returns>The value after convert.</returns>
        private static double TransSunDirection(double originalDirection, 
                                                double angBase, 
                                                bool angDir)
        {
            // Applies the direction flag and base angle, wraps the angle into [0, 360), then
            // measures it from 90 the other way round. For example, with the flag false and base
            // 0, an azimuth of 0 gives 90 and an azimuth of 180 gives theta 180, so 90 - 180 is
            // negative and the result is 450 - 180 = 270.
            double casTheta;
            if (angDir)
                casTheta = 360.0 - angBase - originalDirection;
            else
                casTheta = originalDirection + angBase;

            // The loop brings the angle into [0, 360) however far outside that range it starts,
            // one turn at a time.
            while ((casTheta < 0.0) || (casTheta >= 360.0))
            {
                if (casTheta < 0.0)
                {
                    casTheta = casTheta + 360.0;
                }
                else
                {
                    casTheta = casTheta - 360.0;
                }
            }

            // Because theta is in [0, 360), 90 - theta lies in (-270, 90]; adding 360 to negative
            // values keeps the result in [0, 360).
            if (90.0 - casTheta < 0.0)
                return 450.0 - casTheta;
            else
                return 90.0 - casTheta;
        }

        #endregion

        /// <summary>
        /// Update HillShade of Grid Layer according to sun vector
        /// </summary>
        /// <param name="gridLayer">Grid Layer need to Update</param>
        public static void UpdateHillShadeOfGridLayer(GridLayerDefinition gridLayer)
        {
            // The initial values matter because GetSunVector leaves them untouched when it finds
            // no viewport record.
            double altitude = 45.0;
            double azimuth = 45.0;
            GetSunVector(ref altitude, ref azimuth);
            // Every scale range receives the same sun angles; ranges without a color style or hill
            // shade are skipped.
            foreach (GridScaleRange gsr in gridLayer.GridScaleRanges)
            {
                if ((null != gsr)
                  && (null != gsr.ColorStyle)
                  && (null != gsr.ColorStyle.HillShade)
                  )
                {
                    gsr.ColorStyle.HillShade.Altitude = altitude;
                    gsr.ColorStyle.HillShade.Azimuth = azimuth;
                }
            }
        }

        /// <summary>
        /// Builds a mark with a new stroke and fill colored from the symbol preferences: the fill
        /// uses the default fill color and the edge uses the default edge color.
        /// </summary>
        public static MarkSymbol CreateDefaultMarkSymbol(Shape shape)
        {

            MarkSymbol mark = new MarkSymbol();

            mark.Shape = shape;
            mark.Edge = new Stroke();
            mark.Fill = new Fill();
            mark.Fill.ForegroundColor = Preference.Symbols.DefaultFillColor.Value;
            mark.Edge.Color = Preference.Symbols.DefaultEdgeColor.Value;

            return mark;
        }

        /// <summary>
        /// To create a default block symbol with specified attributes
        /// </summary>
        /// <param name="drawingName">drawing name</param>
        /// <param name="name">block name</param>
        public static BlockSymbol CreateDefaultBlockSymbol(String drawingName, 
                                                           String name)
        {
            BlockSymbol block = new BlockSymbol();

            // The block color comes from the default edge color and the layer color from the
            // default fill color, the same pairing as the mark symbol. Sizes are stored as the
            // string "1.5".
            block.BlockColor = Preference.Symbols.DefaultEdgeColor.Value;
            block.BlockName = name;
            block.DrawingName = drawingName;
            block.LayerColor = Preference.Symbols.DefaultFillColor.Value;
            block.SizeX = "1.5";
            block.SizeY = "1.5";

            return block;
        }

        /// <summary>
        /// Shows only the exception message, with the localized error caption used by the overload
        /// below.
        /// </summary>
        public static void HandleError(Exception e)
        {
            HandleError(e.Message);
        }

        public static void HandleError(String errorMessage)
        {
            MessageBox.Show(errorMessage,
                            LocalizedStringsS.GetString("GridLayer.ErrorMessageCaption"));
        }

        public static void ShowEnhancedStyleEditor(CompositeRule ruleToEdit, 
                                               bool isForLabel,
                                               IStyleEditorContext styleEditorContext,
                                               CommandHandler cmdHandler,
                                               EventHandler applyEventHandler,
                                               VectorLayerDefinition layer,
                                               bool isFromRibbon)
        {
            // Uses the host main window as the owner that is disabled while the editor is open.
            ShowEnhancedStyleEditor(ruleToEdit, 
                                    isForLabel, 
                                    styleEditorContext,
                                    cmdHandler,
                                    applyEventHandler,
                                    layer,
                                    acApp.MainWindow.Handle,
                                    isFromRibbon);
        }

        public static void ShowEnhancedStyleEditor(CompositeRule ruleToEdit,
                                               bool isForLabel, 
                                               IStyleEditorContext styleEditorContext,
                                               CommandHandler cmdHandler,
                                               EventHandler applyEventHandler,
                                               VectorLayerDefinition layer,
                                               nint ownerWindow,
                                               bool isFromRibbon)
        {
            // All editing happens on this clone; the original rule is passed on separately so the
            // apply and reset commands can work with both.
            var copyRule = ruleToEdit.Clone() as CompositeRule;
            // The owner stays disabled until something re-enables it; CloseCommand receives the
            // same handle.
            EnableWindow(ownerWindow, 0);
            EnhancedStyleEditor view = new EnhancedStyleEditor();

            WindowInteropHelper helper = new WindowInteropHelper(view);
            // Parents the WPF editor to the host main window even when a different owner handle
            // was disabled.
            helper.Owner = acApp.MainWindow.Handle;

            CompositeRuleViewModel ruleViewModel =
                new CompositeRuleViewModel(copyRule, styleEditorContext);
            CompositeTypeStyle compositeStyle = null;
            FeatureTypeStyleCollection featureTypeStyles = null;
            // Searches every scale range for the composite style whose rule list contains the
            // original rule, compared with ==. If none is found, both results stay null and are
            // passed on as null.
            foreach (VectorScaleRange scaleRange in layer.VectorScaleRanges)
            {
                foreach (FeatureTypeStyle featureTypeStyle in scaleRange.FeatureTypeStyles)
                {
                    CompositeTypeStyle compTypeStyle = featureTypeStyle as CompositeTypeStyle;
                    if (compTypeStyle != null)
                    {
                        foreach (CompositeRule compRule in compTypeStyle.CompositeRules)
                        {
                            if (compRule == ruleToEdit)
                            {
                                compositeStyle = compTypeStyle;
                                featureTypeStyles = scaleRange.FeatureTypeStyles;
                                break;
                            }
                        }
                    }
                    // The two checks here and below end the outer loops once the inner loop has
                    // found the rule.
                    if (compositeStyle != null) { break; }
                }
                if (compositeStyle != null) { break; }
            }

            // The commands are kept on StyleRibbonInfoAccessor as well as on the view, so the
            // ribbon and the window share the same instances.
            StyleRibbonInfoAccessor.EditingApplyCommand = new ApplyCommand(cmdHandler,
                                                                           ruleToEdit,
                                                                           copyRule,
                                                                           applyEventHandler,
                                                                           isFromRibbon);
            StyleRibbonInfoAccessor.EditingResetCommand = new ResetCommand(view, 
                                                                           styleEditorContext, 
                                                                           ruleToEdit,
                                                                           copyRule, 
                                                                           compositeStyle,
                                                                           featureTypeStyles,
                                                                           isForLabel);

            view.ApplyCommand = StyleRibbonInfoAccessor.EditingApplyCommand;
            view.ResetCommand = StyleRibbonInfoAccessor.EditingResetCommand;
            view.CloseCommand = new CloseCommand(ownerWindow);
            view.HelpCommand = new HelpCommand(ruleViewModel, isForLabel);
            view.FontHeightConvertionEvent += editor_FontHeightConvertionEvent;
            // Initialize runs after all commands and the font-height handler are attached.
            view.Initialize(ruleViewModel, isForLabel, compositeStyle, featureTypeStyles);
            acApp.ShowModelessWindow(view);
        }

        /// <summary>
        /// Converts text heights between the editor and the drawing. When the MAPTEXTHEIGHT system
        /// variable is "1", heights sent to the drawing are multiplied by 0.725 and heights coming
        /// back are divided by it, so 10 becomes 7.25 and 7.25 becomes 10 again. Any other value
        /// returns the height unchanged.
        /// </summary>
        static double editor_FontHeightConvertionEvent(double height, bool bToAcad)
        {
            string sTemp = acApp.GetSystemVariable("MAPTEXTHEIGHT").ToString();
            if (!String.IsNullOrEmpty(sTemp))
            {
                if (sTemp == "1")
                {
                    return bToAcad ? height * 0.725 : height / 0.725;
                }
            }
            return height;
        }
    }
}
