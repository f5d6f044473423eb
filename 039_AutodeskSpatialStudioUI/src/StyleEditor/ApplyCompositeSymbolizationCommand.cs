/*
 * An undoable command that replaces a composite rule's symbolization with a supplied one, and on
 * undo restores the one the rule held when the command was built. Both values are cloned at
 * construction and cloned again on each assignment, so the rule never shares an object with the
 * stored snapshots. Execute and Undo mirror each other: a null target clears the rule, an empty
 * rule is filled, and otherwise the rule is reassigned only when the XML forms differ.
 */
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class ApplyCompositeSymbolizationCommand : Autodesk.MisaLor.Studio.UI.Command.Command
    {
        private CompositeRule rule;

        //deep copy
        private CompositeSymbolization original;
        private CompositeSymbolization changed;

        public ApplyCompositeSymbolizationCommand(CompositeRule rule, CompositeSymbolization changed)
            : base(LocalizedStringsS.GetString("CompositeEditor.ApplySymbolization"))
        {
            this.rule = rule;
            // The snapshot is taken at construction, so undo returns the rule to that moment, not
            // to its state when Execute ran.
            original = rule.CompositeSymbolization == null ? null : rule.CompositeSymbolization.Clone() as CompositeSymbolization;
            this.changed = changed == null ? null : changed.Clone() as CompositeSymbolization;
        }

        public override void Execute()
        {
            base.Execute();

            if (null == changed)
            {
                rule.CompositeSymbolization = null;
                return;
            }

            if (rule.CompositeSymbolization == null)
            {
                rule.CompositeSymbolization = changed.Clone() as CompositeSymbolization;
                return;
            }

            var oldXmlString = rule.CompositeSymbolization.ToXml();
            var newXmlString = changed.ToXml();
            // Comparing serialized XML skips the reassignment when the content is equal, even
            // though the objects are distinct.
            if (!oldXmlString.Equals(newXmlString))
            {
                rule.CompositeSymbolization = changed.Clone() as CompositeSymbolization;
            }
        }

        public override void Undo()
        {
            base.Undo();

            if (null == original)
            {
                rule.CompositeSymbolization = null;
                return;
            }

            if (rule.CompositeSymbolization == null)
            {
                rule.CompositeSymbolization = original.Clone() as CompositeSymbolization;
                return;
            }

            var oldXmlString = rule.CompositeSymbolization.ToXml();
            var newXmlString = original.ToXml();
            if (!oldXmlString.Equals(newXmlString))
            {
                // A fresh clone here means repeated undo and redo never hand the stored snapshot
                // itself to the rule.
                rule.CompositeSymbolization = original.Clone() as CompositeSymbolization;
            }
        }
    }
}
