namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// What the user does while rules run: how many rules have run, and whether a command is
    /// active. Documents opened while the host updates during an open are handled when that update
    /// is over; the host reports no such update to this add-in, so no open is held back.
    /// </summary>
    internal class UserInputState : UserInput
    {
        internal int RulesRun { get; private set; }

        internal int ActiveCommands { get; private set; }

        public void IncrementRulesRun()
        {
            RulesRun++;
        }

        public void ActivateCommand()
        {
            ActiveCommands++;
        }

        public void TerminateCommand()
        {
            if (ActiveCommands > 0)
                ActiveCommands--;
        }

        public bool WithinUpdateDuringOpen
        {
            get { return false; }
        }
    }
}
