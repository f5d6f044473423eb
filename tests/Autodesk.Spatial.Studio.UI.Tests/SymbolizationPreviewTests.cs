/*
 * Checks that a SymbolizationPreview paints its rule only when a context creator has been handed
 * to the style editor before the preview is made. Two previews of the same one-rule line style sit
 * on one form, one made before the static ContextCreator is set and one after, and each is judged
 * by whether any pixel differs from white.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;
using Editor = Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class SymbolizationPreviewTests
    {
        // the host hands the style editor its context creator; the studio's context needs no site for unnamed symbols
        private class ContextCreator : IStyleEditorContextCreator
        {
            /// <summary>
            /// Ignores the evaluator flag and returns a new studio context on each call.
            /// </summary>
            public IStyleEditorContext GetNewContext(bool mainEvaluator)
            {
                return new StudioStyleEditorContext(null, null);
            }

            public EvaluatorContextBase MainEvaluatorContext { get; set; }
            public EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }
        }

        /// <summary>
        /// Renders the control into a bitmap of its own size and scans it column by column,
        /// stopping at the first pixel that is not white; a 40 by 20 preview means at most 800
        /// pixels. With no border, a control that paints only a white background counts as not
        /// drawn.
        /// </summary>
        private static bool IsDrawn(Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                for (int x = 0; x < control.Width; x++)
                    for (int y = 0; y < control.Height; y++)
                        if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                            return true;
                return false;
            }
        }

        [Fact]
        public void TheRulePreviewIsDrawnOnlyWithTheContextTheHostHandsIn()
        {
            var style = new LineTypeStyle();
            style.LineRules.Add(new LineRule());
            using (var form = new Form())
            {
                var without = new SymbolizationPreview { Size = new Size(40, 20), BorderStyle = BorderStyle.None };
                without.Object = style;
                form.Controls.Add(without);
                Editor.ContextCreator = new ContextCreator();
                try
                {
                    var preview = new SymbolizationPreview { Size = new Size(40, 20), BorderStyle = BorderStyle.None, Top = 30 };
                    preview.Object = style;
                    form.Controls.Add(preview);
                    form.Show();

                    Assert.True(IsDrawn(preview));
                    Assert.False(IsDrawn(without));
                }
                finally
                {
                    // The creator is a static setting, so it is cleared even if an assertion
                    // fails, keeping later tests from finding it set.
                    Editor.ContextCreator = null;
                }
            }
        }
    }
}
