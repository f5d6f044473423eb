/*
 * Declares the style editor's contracts: an idle-processing hook, event data and a handler for
 * scale changes, a creator of editor contexts that also holds two evaluator contexts, and
 * delegates that push or pull default rule info.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public interface IdleInterface
    {
        /// <summary>
        /// The signature matches EventHandler, so implementers can subscribe this method directly
        /// to an idle event.
        /// </summary>
        void Application_Idle(object sender, EventArgs e);
        bool IdleRequested { get; set; }
        int Priority { get; set; }
    }

    public delegate string GetTransparentColorFromGisGrid(string oldColor);

    //Event data when the scale has changed
    public class ScaleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// These are public mutable fields, so any handler can overwrite the new scale and the old
        /// scale seen by later handlers.
        /// </summary>
        public double dScale;
        public double dOldScale;

        public ScaleChangedEventArgs(double dScale, double dOldScale)
        {
            this.dScale = dScale;
            this.dOldScale = dOldScale;
        }
    }
    public delegate void ScaleChangeEventHandler(object sender, ScaleChangedEventArgs sce);

    public interface IStyleEditorContextCreator
    {
        IStyleEditorContext GetNewContext(bool mainEvaluator);
        EvaluatorContextBase MainEvaluatorContext { get; set; }
        EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }

    }

    public delegate void DefaultRuleInfoChanged(string bandName, string filterType, string labelText, int labelFormat);

    /// <summary>
    /// Every parameter is passed by ref, so the handler fills in the caller's variables, and any
    /// value it doesn't assign keeps what the caller passed in.
    /// </summary>
    public delegate void GetDefaultRuleInfo(ref string bandName, ref string filterType, ref string labelText, ref int labelFormat);

    public delegate void GridLayerDetailSectionChangedEventHandler(object source, DetailSectionChangeEventArgs args);

    /// <summary>
    /// Despite its name this is an enum, passed by value as the argument of the handler above, with
    /// ShowSurfaceEditor as 0 and ShowThemeEditor as 1.
    /// </summary>
    public enum DetailSectionChangeEventArgs
    {
        ShowSurfaceEditor,
        ShowThemeEditor

    }
}
