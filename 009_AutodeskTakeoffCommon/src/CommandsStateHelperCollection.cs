/*
 * Keeps a set of commands, keyed by identifier, together with a snapshot of each command's
 * Enabled, Checked and Locked flags taken when it was added. Callers add identifiers, switch the
 * live commands as a group with EnableCommands, CheckCommands or LockCommands, and later call
 * Recover or RecoverAndClear to write the snapshot back. The class is itself an ACommand, so
 * executing it, applying its settings or saving them passes the call on to every stored command.
 * The members that change state or walk the commands lock on the instance, so those calls run one
 * at a time.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common
{
    public class CommandsStateHelperCollection : ACommand, ICollection<string>
    {
        /// <summary>
        /// Maps each identifier to its snapshot; SavedCommand holds the command object that was
        /// found when Add ran.
        /// </summary>
        Dictionary<string, ACommandState> mCommands;
        Interfaces.ITakeoffCore mTakeoffCore;

        /// <summary>
        /// takeoffCore is dereferenced in the base call, so a null argument fails before either
        /// field is set.
        /// </summary>
        public CommandsStateHelperCollection(Interfaces.ITakeoffCore takeoffCore)
            : base(takeoffCore.TakeoffInstance)
        {
            mTakeoffCore = takeoffCore;
            mCommands = new Dictionary<string, ACommandState>();
        }

        #region ICollection<string> Members

        /// <summary>
        /// An identifier the core cannot resolve is skipped without error. Adding an identifier
        /// that is already present throws from Dictionary.Add and keeps the first snapshot.
        /// </summary>
        public void Add(string item)
        {
            lock (this)
            {
                ACommand command = mTakeoffCore.GetCommandByIdentifier(item);

                if (command != null)
                {
                    mCommands.Add(item, new ACommandState(command));
                }
            }
        }

        public void Clear()
        {
            lock (this)
            {
                mCommands.Clear();
            }
        }

        public bool Contains(string item)
        {
            return mCommands.ContainsKey(item);
        }

        public void CopyTo(string[] array, int arrayIndex)
        {
            mCommands.Keys.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mCommands.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(string item)
        {
            lock (this)
            {
                return mCommands.Remove(item);
            }
        }

        #endregion

        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator()
        {
            return mCommands.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mCommands.Keys.GetEnumerator();
        }

        #endregion

        #region ACommand Members

        /// <summary>
        /// Runs the stored commands in the dictionary's enumeration order. Each run is bracketed by
        /// CIP start and end waypoint calls that carry the command's type name.
        /// </summary>
        public override void DoExecute()
        {
            lock (this)
            {
                foreach (ACommandState acommand in mCommands.Values)
                {
                    CIP.waypointReachedCommandStart(acommand.SavedCommand.GetType().Name);
                    acommand.SavedCommand.DoExecute();
                    CIP.waypointReachedCommandEnd(acommand.SavedCommand.GetType().Name);
                }
            }
        }

        public override void ApplySettings()
        {
            lock (this)
            {
                foreach (ACommandState acommand in mCommands.Values)
                {
                    acommand.SavedCommand.ApplySettings();
                }
            }
        }

        public override void SaveSettings()
        {
            lock (this)
            {
                foreach (ACommandState acommand in mCommands.Values)
                {
                    acommand.SavedCommand.SaveSettings();
                }
            }
        }

        /// <summary>
        /// Looks each command up again by identifier instead of using SavedCommand, and leaves the
        /// snapshot untouched; CheckCommands and LockCommands work the same way. Recover can
        /// therefore restore the earlier value. For example, a command that was enabled when added
        /// and is then disabled here becomes enabled again on Recover.
        /// </summary>
        public void EnableCommands(bool enabled)
        {
            lock (this)
            {
                foreach (string id in mCommands.Keys)
                {
                    ACommand command = mTakeoffCore.GetCommandByIdentifier(id);

                    if (command != null)
                    {
                        command.Enabled = enabled;
                    }
                }
            }
        }

        public void CheckCommands(bool check)
        {
            lock (this)
            {
                foreach (string id in mCommands.Keys)
                {
                    ACommand command = mTakeoffCore.GetCommandByIdentifier(id);

                    if (command != null)
                    {
                        command.Checked = check;
                    }
                }
            }
        }

        public void LockCommands(bool locked)
        {
            lock (this)
            {
                foreach (string id in mCommands.Keys)
                {
                    ACommand command = mTakeoffCore.GetCommandByIdentifier(id);

                    if (command != null)
                    {
                        command.Locked = locked;
                    }
                }
            }
        }

        /// <summary>
        /// Writes all three snapshot flags back in the order Locked, Enabled, Checked. Identifiers
        /// the core no longer resolves are skipped and stay in the collection.
        /// </summary>
        public void Recover()
        {
            lock (this)
            {
                foreach (KeyValuePair<string, ACommandState> pair in mCommands)
                {
                    ACommand command = mTakeoffCore.GetCommandByIdentifier(pair.Key);

                    if (command != null)
                    {
                        command.Locked = pair.Value.Locked;
                        command.Enabled = pair.Value.Enabled;
                        command.Checked = pair.Value.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Recover has to run before Clear, because Clear drops the snapshots. The monitor is
        /// re-entrant, so the nested locks inside both calls do not block.
        /// </summary>
        public void RecoverAndClear()
        {
            lock (this)
            {
                Recover();
                Clear();
            }
        }

        /// <summary>
        /// Refreshes Enabled and Checked from SavedCommand but not Locked. A later Recover then
        /// restores the current Enabled and Checked values and the Locked value captured at Add.
        /// </summary>
        public void SyncStates()
        {
            lock (this)
            {
                foreach (ACommandState state in mCommands.Values)
                {
                    ACommand command = state.SavedCommand;

                    if (command != null)
                    {
                        state.Enabled = command.Enabled;
                        state.Checked = command.Checked;
                    }
                }
            }
        }

        #endregion

        #region ACommandState

        /// <summary>
        /// Snapshot filled in by the constructor. Its fields are public so that SyncStates and
        /// Recover can read and write them directly.
        /// </summary>
        class ACommandState
        {
            public ACommand SavedCommand;
            public bool Enabled;
            public bool Checked;
            public bool Locked;

            public ACommandState(ACommand command)
            {
                this.SavedCommand = command;
                this.Enabled = command.Enabled;
                this.Checked = command.Checked;
                this.Locked = command.Locked;
            }

        }

        #endregion
    }
}
