using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// A page of the project-setup wizard. The wizard (StepCommand) shows one page a step; on Next
    /// it asks the page to collect what was entered, and moves on only when the page accepts it.
    /// </summary>
    internal class StepControl : UserControl
    {
        private StepCommand mStepCommand;

        public StepControl()
        {
        }

        public StepControl(StepCommand stepCmd)
        {
            mStepCommand = stepCmd;
        }

        /// <summary>
        /// The wizard this page belongs to.
        /// </summary>
        public StepCommand StepCommands
        {
            get { return mStepCommand; }
        }

        /// <summary>
        /// Called each time the page is shown, to reset its transient state.
        /// </summary>
        public virtual void Init_Status()
        {
        }

        /// <summary>
        /// Stores what the page collected in the wizard's setup; false keeps the wizard on this page.
        /// </summary>
        public virtual bool CollectSetupinfo()
        {
            return true;
        }
    }
}
