/*
 * Grid column whose cells show a rule's filter expression and edit it in a modal expression
 * editor. A click or Enter opens the editor, which is built once per cell and then reused. The
 * filter passes through the context's optional TransformCoordinateSystem method on the way in and
 * on the way out. An OK result is recorded on the rule as a "Filter" property change through the
 * grid's command handler. Painting comes from DataGridViewClickalbeCell, which calls PaintContent
 * for the text.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.Map.HiPPI;
using System.Reflection;
using AcMapThemeUtilMgd;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewFilterColumn : DataGridViewColumn
    {
        public DataGridViewFilterColumn()
            : base(new DataGridViewFilterCell())
        {
        }
    }

    public class DataGridViewFilterCell : DataGridViewClickalbeCell
    {
        IStyleEditorContext context;
        ExpressionEditorUI expressionEditor;
        const string PROP_FILTER = "Filter";

        public DataGridViewFilterCell()
            : base()
        {
            // Each constructed cell gets its own style editor context, and the dialog uses that
            // context's expression editor context.
            this.context = StyleEditor.ContextCreator.GetNewContext(false);
        }

        public override Type ValueType
        {
            get
            {
                return typeof(Rule);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            // Enter reuses the click path with null event args; other keys are not passed on to
            // the base handler.
            if (e.KeyCode == Keys.Enter)
            {
                DataGridViewCellEventArgs eClick = null;
                OnClick(eClick);
                e.Handled = true;
            }
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            Rule rule = this.Value as Rule;
            // A cell whose value is not a Rule does nothing on click.
            if (rule == null)
                return;
            if (this.expressionEditor == null)
            {
                // The wait cursor covers the first build of the editor; waitCursorSet and
                // IdleRequested let the base idle callback restore the arrow afterwards.
                WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
                waitCursorSet = true;
                context.ExpressionEditorContext.UIOptions = OptionsInterfaceType.None;
                context.ExpressionEditorContext.ExpectedResultType = ExpectedResultType.Filter;
                this.expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
                IdleRequested = true;
            }
            else
            {
                // The editor is reused. If its options were changed, they are reset to none and
                // the UI is rebuilt; otherwise only the expected result type is set again.
                if (this.expressionEditor.EvaluatorContext.UIOptions != OptionsInterfaceType.None)
                {
                    expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.None;
                    expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
                    expressionEditor.ForceRebuildUserInterface();
                }
                else
                {
                    expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
                }
            }
            Type contextType = context.ExpressionEditorContext.GetType();
            // The method is looked up by name on the runtime context type, so a context without
            // this public method simply skips the transform.
            MethodInfo mi = contextType.GetMethod("TransformCoordinateSystem");
            if (mi != null)
            {
                // The second argument is true on the way into the editor and false on the way
                // back; a null result falls back to the untransformed text.
                object resultExpression = mi.Invoke(context.ExpressionEditorContext, new Object[] { rule.Filter, true });
                expressionEditor.ExpressionValue = resultExpression == null ? rule.Filter : resultExpression.ToString();
            }
            else
            {
                expressionEditor.ExpressionValue = rule.Filter;
            }
            DialogResult result = FormsUtilities.SetupDialog(expressionEditor);
            // Cancel leaves the rule unchanged; only OK records a change.
            if (result == DialogResult.OK)
            {
                string ExpressionValueFwd = "";
                if( mi != null)
                {
                    object resultExpression = mi.Invoke(context.ExpressionEditorContext, new Object[] { expressionEditor.ExpressionValue, false });
                    ExpressionValueFwd = resultExpression == null ? expressionEditor.ExpressionValue : resultExpression.ToString();
                }
                else
                {
                    ExpressionValueFwd = expressionEditor.ExpressionValue;
                }
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(DataGridView);
                // The change goes through the command handler found for this grid instead of
                // setting rule.Filter directly.
                commandHandler.AddCommand(new SetPropertyCommand(rule, PROP_FILTER, ExpressionValueFwd, LocalizedStringsS.GetString("FeatureTypeStyleEditor.FilterChange")));
            }
        }

        protected override void PaintContent(Graphics g, Rectangle contentBounds, 
            object value, object formattedValue, string errorText, 
            DataGridViewCellStyle cellStyle, Color textColor, Color backColor)
        {
            using (SolidBrush foreBrush = new SolidBrush(textColor))
            {
                Rule rule = value as Rule;
                // A missing rule or an empty filter shows the localized default text instead of a
                // blank cell.
                if ((rule == null) || String.IsNullOrEmpty(rule.Filter))
                {
                    g.DrawString(LocalizedStringsS.GetString("FilterColumnStyle.Default"), cellStyle.Font, foreBrush, contentBounds);
                }
                else
                {
                    // DrawString with a rectangle wraps and clips the text inside the content area
                    // left beside the button.
                    g.DrawString(rule.Filter, cellStyle.Font, foreBrush, contentBounds);
                }
            }
        }
    }
}
