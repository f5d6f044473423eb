/*
 * Command that opens the application help at a topic anchor chosen from the kind of rule being
 * styled. The rule and the label flag are fixed at construction. Execute picks the anchor and
 * passes it to Application.InvokeHelp with no help file name.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using System;
using System.Windows.Input;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    class HelpCommand : ICommand
    {
        CompositeRuleViewModel _rule;
        bool _isForLabel;

        public HelpCommand(CompositeRuleViewModel rule, bool isForLabel)
        {
            _rule = rule;
            _isForLabel = isForLabel;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            // Stays empty if no branch below matches, for example when none of the rule's type
            // flags is set.
            string AnchorName = string.Empty;

            // The label flag takes priority: when it is set, the rule's type is never inspected.
            if (_isForLabel)
            {
                AnchorName = "style_label_enhanced_dialog_box";
            }
            else
            {
                // Area is tested first, then line, then point, so the first true flag decides the
                // topic.
                if (_rule.IsAreaRule)
                {
                    AnchorName = "style_polygon_enhanced_dialog_box";
                }
                else if (_rule.IsLineRule)
                {
                    AnchorName = "style_line_enhanced_dialog_box";
                }
                else if (_rule.IsPointRule)
                {
                    // Only a point rule with exactly one symbol that is text gets the text-layer
                    // topic; zero or several symbols fall back to the point topic.
                    if (_rule.SymbolInstances.Count == 1 && _rule.SymbolInstances[0].IsTextSymbol)
                        AnchorName = "style_text_layer_dialog_box";
                    else
                        AnchorName = "style_point_enhanced_dialog_box";
                }
            }

            Application.InvokeHelp((string)null, AnchorName);
        }
    }
}
