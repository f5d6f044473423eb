/*
 * Undoable change of a sheet section's scale. The constructor snapshots the section's current
 * scale as the old value; execute and redo assign the new scale, and undo restores the snapshot.
 * With a null section, all three do nothing and both scales stay at the default.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Parsers;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// This command changes the section model scale
    /// </summary>
    [DataOperation]
    public class ModifySectionScaleCommand : AUndoableCommand
    {
        private ISheetSection mSection;
        private SectionScaleProperties mOldScale = SectionScaleProperties.Default;
        private SectionScaleProperties mNewScale = SectionScaleProperties.Default;

        public ModifySectionScaleCommand(ITakeoffInstance takeoffInstance, ISheetSection section, SectionScaleProperties scale, bool isChatter, bool isDirtying)
            : base(takeoffInstance, isChatter, isDirtying)
        {
            mSection = section;
            if (mSection != null)
            {
                // Captured at construction, not at execution, so undo restores the scale the
                // section had when the command was built.
                mOldScale = section.Scale;
                mNewScale = scale;
            }
        }

        public override void DoExecute()
        {
            if (mSection != null)
            {
                mSection.Scale = mNewScale;
            }
        }

        public override void Undo()
        {
            if (mSection != null)
            {
                mSection.Scale = mOldScale;
            }
        }

        /// <summary>
        /// Everything that was done we need to repeat.
        /// </summary>
        public override void Redo()
        {
            DoExecute();
        }
    }
}
