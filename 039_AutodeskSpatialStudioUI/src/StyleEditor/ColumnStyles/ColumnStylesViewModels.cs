/*
 * Two ICommand implementations drive the column style editor's reset and apply actions over a pair
 * of composite rules: the rule being edited and a working copy that the editor changes.
 * ResetCommand discards the copy's symbolization by cloning the rule's symbolization back into it,
 * then rebuilds the editor from a fresh view model. ApplyCommand pushes the copy's symbolization
 * onto the rule through the command handler and then notifies its caller. Both keep the target
 * rule in a field that UpdateEditingRule can swap, so the owner must call it when the edited rule
 * changes, or later executions act on the old rule.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.UI.EnhancedStyleEditor.View;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using Autodesk.Gis.UI.ExpressionEditor;
using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Gis.UI.StyleEditor;
using System.Resources;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using System.ComponentModel;
using Autodesk.Gis.Map.HiPPI;
using AcMapThemeUtilMgd;
using System.Windows.Input;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    internal class ResetCommand : ICommand
    {
        /// <summary>
        /// Editor that Execute reinitializes; the label flag, type style and collection are passed
        /// back to its Initialize call unchanged.
        /// </summary>
        EnhancedStyleEditor _editor;
        bool _isLabelEditor;
        /// <summary>
        /// Working copy whose symbolization the editor changes; _rule is the source it is restored
        /// from.
        /// </summary>
        CompositeRule _ruleClone;
        CompositeRule _rule;
        CompositeTypeStyle _compositeTypeStyle;
        FeatureTypeStyleCollection _featureTypeStyleCollection;
        IStyleEditorContext _context;

        public ResetCommand(EnhancedStyleEditor editor, IStyleEditorContext context, CompositeRule rule, CompositeRule ruleClone, 
            CompositeTypeStyle compositeTypeStyle, FeatureTypeStyleCollection featureTypeStyleCollection, bool isLabelEditor)
        {
            this._editor = editor;
            this._isLabelEditor = isLabelEditor;
            this._rule = rule;
            this._ruleClone = ruleClone;
            this._context = context;
            this._compositeTypeStyle = compositeTypeStyle;
            this._featureTypeStyleCollection = featureTypeStyleCollection;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Both accessors are empty, so handlers are never stored and the command never signals a
        /// change; with CanExecute always true it stays enabled.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Restores the symbolization of the rule copy from the rule and reinitializes the editor
        /// </summary>
        public void Execute(object parameter)
        {
            // The rule's symbolization is cloned rather than assigned, so the copy and the rule do
            // not share one symbolization object and later edits to the copy leave the rule as it
            // was.
            _ruleClone.CompositeSymbolization = _rule.CompositeSymbolization.Clone() as CompositeSymbolization;
            // A new view model wraps the restored copy before the editor is initialized with it.
            CompositeRuleViewModel viewModel = new CompositeRuleViewModel(_ruleClone, _context);
            _editor.Initialize(viewModel, _isLabelEditor, _compositeTypeStyle, _featureTypeStyleCollection);
        }

        public void UpdateEditingRule(CompositeRule editingRule)
        {
            // Null is ignored, so the previous target rule stays in place.
            if (editingRule != null)
            {
                _rule = editingRule;
            }
        }

        #endregion
    }

    internal class ApplyCommand : ICommand
    {
        CommandHandler _commandHandler;
        CompositeRule _rule;
        CompositeRule _ruleClone;
        EventHandler _handler;
        /// <summary>
        /// Chooses between marking the change as made from the ribbon and forcing a regeneration of
        /// the active drawing.
        /// </summary>
        bool IsFromRibbon;

        public ApplyCommand(CommandHandler handler, CompositeRule rule, CompositeRule ruleClone, EventHandler applytHandler, bool isFromRibbon)
        {
            _commandHandler = handler;
            _rule = rule;
            _ruleClone = ruleClone;
            _handler = applytHandler;
            IsFromRibbon = isFromRibbon;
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
        /// Applies the symbolization of the rule copy to the rule
        /// </summary>
        public void Execute(object parameter)
        {
            // The ribbon flag is static shared state. It is set before the command is added and
            // the handler runs and cleared only after both, so code reached from either sees the
            // change as coming from the ribbon.
            if (IsFromRibbon)
            {
                StyleRibbonInfoAccessor.IsChangeFromEditorByRibbon = true;
            }
            // The rule receives the copy's symbolization through the command handler instead of by
            // direct assignment.
            _commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(_rule, _ruleClone.CompositeSymbolization));
            _handler.Invoke(this, new EventArgs());
            if (IsFromRibbon)
            {
                StyleRibbonInfoAccessor.IsChangeFromEditorByRibbon = false;
            }
            // Only non-ribbon applies regenerate the active AutoCAD document's drawing so that the
            // new symbolization shows.
            if(!IsFromRibbon)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.Regen();
            }
        }

        public void UpdateEditingRule(CompositeRule editingRule)
        {
            // Same rule as ResetCommand.UpdateEditingRule: null leaves the current target in
            // place.
            if (editingRule != null)
            {
                _rule = editingRule;
            }
        }

        #endregion
    }
}
