/*
 * Resets the enhanced style editor by initializing it again with the rule view model, composite
 * style, style collection and label flag captured when the command was built.
 */
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using System;
using System.Windows.Input;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.UI.EnhancedStyleEditor.View;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    class ResetCommand: ICommand
    {
        private EnhancedStyleEditor _editor;
        private CompositeRuleViewModel _original;
        private CompositeTypeStyle _compositeTypeStyle;
        private FeatureTypeStyleCollection _featureTypeStyleCollection;
        private bool _isLabelEditor;
        public ResetCommand(EnhancedStyleEditor editor, CompositeRuleViewModel original, CompositeTypeStyle compositeTypeStyle, FeatureTypeStyleCollection featureTypeStyleCollection, bool isLabelEditor)
        {
            _editor = editor;
            _original = original;
            _isLabelEditor = isLabelEditor;
            _compositeTypeStyle = compositeTypeStyle;
            _featureTypeStyleCollection = featureTypeStyleCollection;
        }

        #region ICommand Members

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
        /// The same captured values are passed on every run, so repeated resets start from the same
        /// state, and the parameter is ignored.
        /// </summary>
        public void Execute(object parameter)
        {
            this._editor.Initialize(this._original, this._isLabelEditor, this._compositeTypeStyle, this._featureTypeStyleCollection);
        }

        #endregion
    }
}
