/*
 * Opens the help topic that fits the style editor in use, chosen from the label flag and the
 * rule's geometry kind, through the WinForms Help class.
 */
using System;
using System.Windows.Input;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    class HelpCommand : ICommand
    {
        #region ICommand Members

        private CompositeRuleViewModel _rule;
        private bool _isForLabel;
        private HelpProvider helpProvider;

        public HelpCommand(CompositeRuleViewModel rule, bool isForLabel)
        {
            _rule = rule;
            _isForLabel = isForLabel;
            helpProvider = new HelpProvider();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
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
        
        /// <summary>
        /// The label flag wins, then area, line and point rules are checked in that order; a point
        /// rule whose only symbol is text gets the text topic. An area rule, for example, opens
        /// "style_polygon_enhanced_dialog_box.htm", and a rule matching none leaves just ".htm".
        /// </summary>
        public void Execute(object parameter)
        {
            string topic = string.Empty;
            if (this._isForLabel)
                topic = "style_label_enhanced_dialog_box";
            else if (this._rule.IsAreaRule)
                topic = "style_polygon_enhanced_dialog_box";
            else if (this._rule.IsLineRule)
                topic = "style_line_enhanced_dialog_box";
            else if (this._rule.IsPointRule)
            {
                if (this._rule.SymbolInstances.Count == 1 && this._rule.SymbolInstances[0].IsTextSymbol)
                    topic = "style_text_layer_dialog_box";
                else
                    topic = "style_point_enhanced_dialog_box";
            }
            topic = topic + ".htm";
            Help.ShowHelp(null, MisaLorStudio.HelpNamespace, HelpNavigator.Topic, topic);
        }

        #endregion
    }
}
