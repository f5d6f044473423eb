/*
 * Opens the WPF enhanced style editor as a modal dialog for one composite rule of a vector layer.
 * The dialog's view model wraps a clone of the rule, while the original rule goes to the apply and
 * reset commands. Before showing, the layer's scale ranges are searched for the composite type
 * style that holds the rule, and that style and its collection are passed to reset and
 * initialization; both stay null if the rule is not found. The studio's WPF-window flag is true
 * only while the dialog is shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles;
using Autodesk.Gis.UI.EnhancedStyleEditor.View;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class StyleUIUtil
    {
        /// <summary>
        /// Utility function to instantiate/initialize the Enhanced Style Editor (WPF) and display it.
        /// </summary>
        /// <param name="isForLabel">If the current rule is a LabelRule.</param>
        /// <param name="ruleToEdit">The CompositeRule to edit.</param>
        /// <param name="styleEditorContext">The style editor context to use.</param>
        /// <param name="cmdHandler">The command handler applying the changes.</param>
        /// <param name="layer">The layer containing the rule.</param>
        public static void ShowEnhancedStyleEditor(CompositeRule ruleToEdit, bool isForLabel, IStyleEditorContext styleEditorContext, CommandHandler cmdHandler, VectorLayerDefinition layer)
        {
            // The clone is what the editing view model works on; ruleToEdit itself is passed only
            // to the apply and reset commands below.
            CompositeRule tempRule = ruleToEdit.Clone() as CompositeRule;

            Autodesk.Gis.UI.EnhancedStyleEditor.View.EnhancedStyleEditor editor = new Autodesk.Gis.UI.EnhancedStyleEditor.View.EnhancedStyleEditor();
            WindowInteropHelper helper = new WindowInteropHelper(editor);
            // Makes the studio's WinForms main window the native owner of the WPF dialog.
            helper.Owner = MisaLorStudio.GetInstance().Handle;
            CompositeRuleViewModel compRuleVM = new CompositeRuleViewModel(tempRule, styleEditorContext);

            CompositeTypeStyle feaTypeStyle = null;
            FeatureTypeStyleCollection feaTypeStyleCollection = null;
            // Matching uses reference equality with ruleToEdit. The break only leaves the rule
            // loop, so the null checks after each outer loop level stop the search at the first
            // match.
            foreach (VectorScaleRange vsr in layer.VectorScaleRanges)
            {
                foreach (FeatureTypeStyle fts in vsr.FeatureTypeStyles)
                {
                    CompositeTypeStyle cts = fts as CompositeTypeStyle;
                    if (cts != null)
                    {
                        foreach (CompositeRule r in cts.CompositeRules)
                        {
                            if (r == ruleToEdit)
                            {
                                feaTypeStyle = cts;
                                feaTypeStyleCollection = vsr.FeatureTypeStyles;
                                break;
                            }
                        }
                    }

                    if (feaTypeStyle != null)
                        break;
                }
                if (feaTypeStyle != null)
                    break;
            }

            editor.ApplyCommand = new ApplyCommand(cmdHandler, ruleToEdit, tempRule.CompositeSymbolization);
            editor.CloseCommand = new CloseCommand();
            // Reset gets a separate view model built over the original rule rather than over the
            // clone.
            editor.ResetCommand = new ResetCommand(editor, new CompositeRuleViewModel(ruleToEdit, styleEditorContext), feaTypeStyle, feaTypeStyleCollection, isForLabel);
            editor.HelpCommand = new HelpCommand(compRuleVM, isForLabel);
            editor.Initialize(compRuleVM, isForLabel, feaTypeStyle, feaTypeStyleCollection);
            editor.IsStudio = true;
            // ShowDialog blocks until the dialog closes, so the flag is cleared only after the
            // user dismisses it.
            MisaLorStudio.GetInstance().IsWPFWindowOpened = true;
            editor.ShowDialog();
            MisaLorStudio.GetInstance().IsWPFWindowOpened = false;
        }
    }
}
