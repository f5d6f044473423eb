/*
 * Undoable replacement of a composite rule's symbolization. Clones of the rule's current value and
 * of the new one are taken when the command is built, and Execute or Undo assigns a fresh clone of
 * the matching snapshot, so later edits to the assigned object leave the snapshots intact and the
 * command can be repeated.
 */
using System.Text;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class ApplyCompositeSymbolizationCommand : Command.Command
    {
        private CompositeRule rule;
        private CompositeSymbolization original;
        private CompositeSymbolization changed;

        /// <summary>
        /// Null stays null in both snapshots; Clone is reached through the LayerDefinitionObject
        /// cast.
        /// </summary>
        public ApplyCompositeSymbolizationCommand(CompositeRule rule, CompositeSymbolization changed) : base(LocalizedStrings.GetString("CompositeEditor.ApplySymbolization"))
        {
            this.rule = rule;
            if (rule.CompositeSymbolization == null)
                original = null;
            else
                original = (rule.CompositeSymbolization as LayerDefinitionObject).Clone() as CompositeSymbolization;
            if (changed == null)
                this.changed = null;
            else
                this.changed = (changed as LayerDefinitionObject).Clone() as CompositeSymbolization;
        }
        public override void Execute()
        {
            base.Execute();
            // A new clone on each run keeps the stored copy apart from the object the rule now
            // holds.
            if (this.changed == null)
                this.rule.CompositeSymbolization = null;
            else
                this.rule.CompositeSymbolization = (this.changed as LayerDefinitionObject).Clone() as CompositeSymbolization;
        }

        public override void Undo()
        {
            base.Undo();
            if (this.original == null)
                this.rule.CompositeSymbolization = null;
            else
                this.rule.CompositeSymbolization = (this.original as LayerDefinitionObject).Clone() as CompositeSymbolization;
        }

    }
}
