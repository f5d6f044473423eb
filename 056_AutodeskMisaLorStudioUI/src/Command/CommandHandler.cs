using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.Command
{
    /// <summary>
    /// This class implements a command pattern to support undo/redo,
    /// commit undo, multiple undo/redo.
    /// </summary>
    public class CommandHandler
    {
        #region Command state event notification
        /// <summary>
        /// reachedCommitPoint is true when the stack is back at the position and command of the
        /// last Commit, so listeners can clear a modified flag.
        /// </summary>
        public delegate void CommandStackStateChangedEventHandler(CommandHandler source, bool reachedCommitPoint);

        public event CommandStackStateChangedEventHandler CommandStackStateChanged;

        //Anytime the "undo stack" changes this should be called
        private void FireCommandStackStateChanged()
        {
            if (CommandStackStateChanged != null)
            {
                bool reachedCommitPoint = false;

                // there is an edge case when in a fresh state, commandIndex = commitPointPosition = -1 so we need
                // to be careful here
                int localCommandIndex = CommandIndex;
                // Both the index and the command object must match; an equal index alone may hold
                // a different command after undo and a new branch.
                if (localCommandIndex == commitPointPosition)
                {
                    if ((localCommandIndex > -1 && commands[commitPointPosition] == commitPointCommand) ||
                            (localCommandIndex == -1 && commitPointCommand == null))
                        reachedCommitPoint = true;
                }
                CommandStackStateChanged(this, reachedCommitPoint);
            }
        }
        #endregion

        #region Command stack methods

        // this method is public because it is sometimes needed to call
        // before getting the caller's context--as in the case of
        // a dialog
        public void Commit()
        {
            // Marks the current stack position as unmodified; it does not apply or save anything.
            commitPointPosition = CommandIndex;

            if (commitPointPosition > -1)
            {
                Command transientCommitCommand = commands[commitPointPosition] as TransientCommand;
            }
            // The command object is kept as well as the index, so a different command later stored
            // at the same index is not taken as the commit point.
            if (commitPointPosition != -1)
                commitPointCommand = commands[commitPointPosition] as Command;
            else
                commitPointCommand = null;
        }

        protected int CommandIndex
        {
            get
            {
                return commandIndex;
            }
            // Every index change fires the state event, so setting the same value is skipped to
            // avoid duplicate notifications.
            set
            {
                // don't fire unless a change has been made
                bool fire = !(commandIndex == value);
                commandIndex = value;
                if (fire) FireCommandStackStateChanged();
            }
        }

        internal Command CurrentCommand
        {
            get
            {
                if (CommandIndex <= -1)
                    return null;
                return commands[CommandIndex] as Command;
            }
        }
        #endregion

        #region Constructors
        public CommandHandler()
        {
            Reset();
        }
        #endregion       

        #region Data members

        // keep track of the commits - note that commit does not mean "applied to data"
        // only that the FeatureSourceModel is not modified
        private int commitPointPosition;
        private Command commitPointCommand;

        private Hashtable registeredControls = new Hashtable();
        #endregion

        #region Command stack data members
        private ArrayList commands = null;
        private int commandIndex = -1;
        private int startCompositeCommandIndex = -1;
        private string compositeCommandDescription = null;
        #endregion

        #region Initialization

        /// <summary>
        /// Drops all history and the commit point, then reports the empty stack as being at its
        /// commit point.
        /// </summary>
        public void Reset()
        {
            this.commitPointPosition = -1;
            this.commitPointCommand = null;

            commands = new ArrayList();
            commandIndex = -1;
            startCompositeCommandIndex = -1;
            compositeCommandDescription = null;
            // Resetting the execution counter here means a Reset during a running command unblocks
            // transient handlers early.
            executing = 0;

            if (CommandStackStateChanged != null)
                CommandStackStateChanged(this, true);
        }
        #endregion

        #region Command Methods

        // Determine if a command is in the middle of executing--we should block
        // anything that pertains to running commands (think: terminal re-entrance condition).
        private int executing = 0;

        /// <summary>
        /// True while AddCommand, Undo or Redo is running; transient handlers check it so control
        /// changes made by a command are not recorded as new edits.
        /// </summary>
        public bool Executing
        {
            get
            {
                return executing > 0;
            }
        }

        /// <summary>
        /// Adds a command to the stack and causes it to execute.
        /// </summary>
        /// <remarks>
        /// Note that this method does not keep track of non-command "dirty" actions (like inline edits.)
        /// </remarks>
        public void AddCommand(Command command)
        {
            // The counter is raised before any stack change and lowered in finally, so an
            // exception in Execute still leaves Executing false.
            try
            {
                executing++;
                // if we're in the middle of an undo chain, we need to clear out the commands...that are no
                // longer valid--i.e. this command causes a branch in the undo chain
                if (commands.Count - CommandIndex > -1)
                {
                    // Adding a command after undos discards the redo entries above the current
                    // index.
                    commands.RemoveRange(CommandIndex + 1, commands.Count - (CommandIndex + 1));
                }

                commands.Add(command);
                // The index is set before Execute, so the command is current while it runs and
                // listeners see the new state first.
                CommandIndex = commands.Count - 1;

                command.Execute();
            }
            finally
            {
                executing--;
            }
        }

        /// <summary>
        /// Apply a pending command--if needed.
        /// </summary>
        public void ApplyPendingCommand()
        {
            //This method needed applied when asking SaveResourceCommand to serialize data.
            //This is the only way to make sure everything has been updated, becuase the
            //CommandHandler changes do not fire an event everytime, just since the last save.
            //Otherwise the resource gets saved with a few missing elements.
            TransientCommand pendingCommand = this.CurrentCommand as TransientCommand;
            if (pendingCommand != null)
                pendingCommand.ConvertToNonTransient();
        }
        #endregion

        #region Undo/Redo methods

        /// <summary>
        /// The pending transient entry is removed and the finished command is pushed in its place,
        /// which also clears any redo entries.
        /// </summary>
        internal void ConvertTransient(Command command)
        {
            RemoveTransientCommand();
            AddCommand(command);
        }

        protected void RemoveTransientCommand()
        {
            // There's a strange "rollback" semantics going on in the commandIndex..having "-1" be the first entry and "last"
            // entry of the stack poses a problem locating the last command BUT we cannot simply "fix" the way that commands
            // is handled since things are working currently..
            // -> so we need to foreknow the location of the first element in the stack
            if (CommandIndex > -1 && this.CurrentCommand is TransientCommand)
            {
                commands.RemoveAt(commandIndex--);
            }
            // convert this to a "Count == 0" question and the "peek the last element" question
            else if (commands.Count > 0)
            {
                Command command = commands[commands.Count - 1] as TransientCommand;

                if (command != null)
                    commands.RemoveAt(commands.Count - 1);
            }
        }

        public bool Undoable
        {
            get
            {
                bool undoable = false;
                // While a composite is being built it is undoable only if every command from its
                // start to the current index is.
                if (BuildingCompositeCommand)
                {
                    undoable = true;
                    for (int i = startCompositeCommandIndex; i <= CommandIndex; i++)
                    {
                        undoable &= (commands[i] as Command).Undoable;
                    }
                }
                else
                {
                    undoable = CurrentCommand != null && CurrentCommand.Undoable;
                }
                return undoable;
            }
        }

        public string UndoableDescription
        {
            get
            {
                string description = null;

                if (Undoable)
                {
                    if (BuildingCompositeCommand)
                        description = compositeCommandDescription;
                    else
                        description = CurrentCommand.Description;
                }

                return description;
            }
        }

        public bool Redoable
        {
            get
            {
                // Any entry above the current index can be redone; the index is -1 when nothing is
                // done, so one command gives true.
                return commands.Count > CommandIndex + 1;
            }
        }

        public string RedoableDescription
        {
            get
            {
                if (!Redoable) return null;
                return (commands[CommandIndex + 1] as Command).Description;
            }
        }

        public void Undo()
        {
            if (Undoable)
            {
                try
                {
                    executing++;
                    // An open composite is closed first so the whole group is undone as one entry.
                    if (BuildingCompositeCommand)
                    {
                        EndCompositeCommand();
                    }

                    bool undoValid = true;
                    TransientCommand transientCommand = CurrentCommand as TransientCommand;

                    //if there's a pending transient command, convert it to non-trasient
                    if (transientCommand != null)
                    {
                        // Converting a pending transient first records the in-progress edit as a
                        // real command, which then becomes the one undone.
                        bool ret = transientCommand.ConvertToNonTransient();
                        undoValid = ret; //To avoid getting a "Never used" warning
                    }

                    if (undoValid && this.CurrentCommand != null)
                    {
                        try
                        {
                            this.CurrentCommand.Undo();
                            if (transientCommand != null)
                                transientCommand.Sync();
                        }
                        finally { CommandIndex--; }
                    }
                }
                finally { executing--; }
            }
        }

        public void Redo()
        {
            if (Redoable)
            {
                try
                {
                    executing++;
                    // if the current command is also transient, we can simply increment the index
                    // and its ok because we've already "done" the redo.
                    if (commands[CommandIndex + 1] is TransientCommand)
                    {
                        CommandIndex++;
                        (this.CurrentCommand as TransientCommand).ConvertToNonTransient();
                    }
                    else
                    {
                        CommandIndex++;

                        this.CurrentCommand.Execute();
                    }
                }
                finally { executing--; }
            }

            else
                throw new InvalidOperationException("No command can be redone.");
        }
        #endregion

        #region Composite command methods

        /// <summary>
        /// Signifies that multiple commands (usually transient) can be considered as a block.
        /// </summary>
        public void StartCompositeCommand(string description)
        {
            // The composite starts at the current index, so the command already current is folded
            // into the group too.
            startCompositeCommandIndex = CommandIndex;
            compositeCommandDescription = description;
        }

        /// <summary>
        /// Signifies that the composite command should be ended, and that the last
        /// group of commands should be made into a CompositeCommand that will undo/redo
        /// as a unit.
        /// </summary>
        public void EndCompositeCommand()
        {
            // Does nothing unless a composite is open.
            if (startCompositeCommandIndex != -1)
            {
                // A pending transient edit is recorded before grouping so its final value is part
                // of the composite.
                if (commands[CommandIndex] is TransientCommand)
                {
                    (commands[CommandIndex] as TransientCommand).ConvertToNonTransient();
                }

                CompositeCommand compositeCommand = new CompositeCommand(compositeCommandDescription);

                for (int i = startCompositeCommandIndex; i <= CommandIndex; i++)
                {
                    compositeCommand.AddCommand(commands[i] as Command);
                }

                // Everything from the start index on is replaced by the single composite entry.
                commands.RemoveRange(
                    startCompositeCommandIndex, commands.Count - startCompositeCommandIndex);

                // Only add the composite command if its not empty---it could be empty if
                // there were no actual commands between the start/endcomposite calls (this
                // really should never happen, but might if a consumer of the command API
                // is badly written.

                if (!compositeCommand.Empty)
                {
                    // Its parts already ran, so the composite is marked executed rather than
                    // executed again.
                    compositeCommand.Executed = true;
                    commands.Add(compositeCommand);
                }

                // With an empty composite the index falls back to the command below the start.
                CommandIndex = commands.Count - 1;

                startCompositeCommandIndex = -1;
                compositeCommandDescription = null;
            }
        }

        /// <summary>
        /// Determine if we're currently in the middle of
        /// constructing a composite command.
        /// </summary>
        public bool BuildingCompositeCommand
        {
            get
            {
                return !(startCompositeCommandIndex == -1);
            }
        }
        #endregion

        #region Helper classes

        /// <summary>
        /// This is a basic interface class that can be used
        /// during any property change to wrap in a delegate
        /// so a TextBoxCommand can set any value its intended to.
        /// </summary>
        public delegate object TextBoxConverter(string text);

        /// <summary>
        /// This class represents a command that has been executed, but is waiting for
        /// the data that represents its state to become "stable" before being converted
        /// into a nontransient command. Example usage includes a TextBox, where while
        /// each key stroke could invoke a transient; only when the TextBox loses focus should
        /// the fact that all of the text modification be recorded as a single, nontransient
        /// command.
        /// </summary>
        protected class TransientCommand : Command
        {
            //The non transient command the transient command is converted to after the edit completes
            private Command nonTransient = null;

            /// <summary>
            /// The command pushed in place of this one once the edit completes; a clone of it is
            /// used each time.
            /// </summary>
            public Command NonTransient
            {
                get { return nonTransient; }
            }

            //The command handler that owns this command
            private CommandHandler commandHandler = null;

            public CommandHandler CommandHandler
            {
                get { return commandHandler; }
            }

            /// <summary>
            /// Creates a new TransientCommand.
            /// </summary>
            /// <param name="commandHandler">Command stack manager that "owns" the commands.</param>
            /// <param name="description">Description of the command.</param>
            /// <param name="nonTransient">Command invoked after the edit completes.</param>
            public TransientCommand(CommandHandler commandHandler,
                string description,
                Command nonTransient)
                : base(description)
            {
                this.nonTransient = nonTransient;
                this.commandHandler = commandHandler;
            }

            /// <returns>true if the non-transient command is committed to the stack;false otherwise</returns>
            public virtual bool ConvertToNonTransient()
            {
                // Pushes a clone, so repeated edits on the same control each leave their own entry
                // on the stack.
                CommandHandler.ConvertTransient(NonTransient.Clone() as Command);
                return true;
            }

            public virtual void Expire()
            {
            }

            public virtual void Sync()
            {
            }
        }

        /// <summary>
        /// This class implements a transient command for a TextBox control.
        /// </summary>
        protected class TransientTextBoxCommand : TransientCommand
        {
            /// <summary>
            /// Set by Undo so the next keystroke pushes this transient onto the stack again.
            /// </summary>
            private bool undone = false;

            /// <summary>
            /// Set while Execute or Undo writes the text, so TextChanged does not treat it as user
            /// input.
            /// </summary>
            private bool ignoreTextChanged = false;
            private TextBox textBox;
            private TextBoxConverter converter;

            private string originalText = null;
            private string newText = null;

            /// <summary>
            /// True once this transient is on the stack for the current edit; it prevents a push
            /// per keystroke.
            /// </summary>
            private bool textChanged = false;

            public TransientTextBoxCommand(
                CommandHandler commandHandler,
                TextBox textBox,
                DataCommand dataCommand,
                TextBoxConverter converter)
                : base(commandHandler, dataCommand.Description, dataCommand)
            {
                this.textBox = textBox;

                // Handlers stay attached until Expire; DeregisterControl is what calls it.
                this.textBox.Enter += new EventHandler(textBox_Enter);
                this.textBox.Validated += new EventHandler(textBox_Validated);
                this.textBox.Leave += new EventHandler(textBox_Leave);
                this.textBox.TextChanged += new EventHandler(textBox_TextChanged);

                this.textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);

                // Without a converter the text is stored as the string itself.
                this.converter = converter == null ? new TextBoxConverter(String2StringConverter) : converter;
                // Both start at the current text, so an unchanged edit converts to equal values
                // and is dropped.
                this.newText = this.originalText = this.textBox.Text;
            }

            public override void Expire()
            {
                base.Expire();
                textBox.Enter -= new EventHandler(textBox_Enter);
                textBox.Validated -= new EventHandler(textBox_Validated);
                textBox.Leave -= new EventHandler(textBox_Leave);
                textBox.TextChanged -= new EventHandler(textBox_TextChanged);
                textBox.KeyDown -= new KeyEventHandler(textBox_KeyDown);
            }

            public object String2StringConverter(string str)
            {
                return (object)str;
            }

            public override void Execute()
            {
                undone = false;
                if (textBox.Text != newText)
                {
                    try
                    {
                        ignoreTextChanged = true;
                        textBox.Text = newText;
                    }
                    finally { ignoreTextChanged = false; }
                }
            }

            public override void Undo()
            {
                if (textBox.Text != originalText)
                {
                    try
                    {
                        ignoreTextChanged = true;
                        textBox.Text = originalText;
                    }
                    finally { ignoreTextChanged = false; }
                }
                undone = true;
            }

            public override void Sync()
            {
                base.Sync();
                // The edit base point becomes the current text, called when focus enters and after
                // undoing a transient.
                originalText = newText = textBox.Text;
            }

            public override bool ConvertToNonTransient()
            {
                undone = false;

                DataCommand dataCommand = NonTransient as DataCommand;

                // something could go haywire with the OldValue converter shouldn't ...
                // if it does, at least we're prepared ...
                try
                {
                    // A failed conversion of the old text leaves the previous OldValue in place.
                    dataCommand.OldValue = converter(originalText);
                }
                catch (Exception) { }

                try
                {
                    // if an exception is thrown here, dataCommand will not be upgraded to
                    // non-transient status, and during the catch, textBox will be set back
                    // to original state
                    dataCommand.NewValue = converter(newText);
                    originalText = newText;
                }
                catch (Exception)
                {
                    // On a bad new value the command gets equal values, which makes the check
                    // below drop it.
                    dataCommand.NewValue = dataCommand.OldValue;

                    // set the text display back to last known good value
                    textBox.Text = newText = originalText;
                }

                bool b = false;

                // No entry is kept when nothing changed or when this transient is no longer the
                // current command.
                if (dataCommand.OldValue == dataCommand.NewValue ||
                   (dataCommand.OldValue != null && dataCommand.OldValue.Equals(dataCommand.NewValue)) ||
                   CommandHandler.CurrentCommand != this)
                {
                    CommandHandler.RemoveTransientCommand();
                    // Fired directly because removing the transient does not go through the
                    // CommandIndex setter.
                    CommandHandler.FireCommandStackStateChanged();
                }
                else
                {
                    base.ConvertToNonTransient();
                    b = true;
                }

                // The next keystroke starts a new edit and pushes this transient again.
                textChanged = false;

                return b;
            }

            #region Event handlers

            private void textBox_TextChanged(object sender, EventArgs e)
            {
                // The text box's own undo is cleared so that undo only goes through the command
                // stack.
                textBox.ClearUndo();
                // Only typing in the focused box counts; writes from commands and programmatic
                // changes are ignored.
                if (textBox.Focused && !ignoreTextChanged && !CommandHandler.Executing)
                {
                    newText = textBox.Text;
                    if (!textChanged)
                    {
                        textChanged = true;
                        // The first change of an edit pushes this transient; later keystrokes only
                        // update newText.
                        CommandHandler.AddCommand(this);
                    }
                    if (undone)
                    {
                        undone = false;
                        CommandHandler.AddCommand(this);
                    }
                }
            }

            private void textBox_Enter(object sender, EventArgs e)
            {
                Sync();
            }

            private void textBox_Leave(object sender, EventArgs e)
            {
                // Controls that skip validation never raise Validated, so the edit is finished on
                // Leave instead.
                if (!textBox.CausesValidation)
                    ConvertToNonTransient();
            }

            private void textBox_Validated(object sender, EventArgs e)
            {
                if (textBox.CausesValidation)
                    ConvertToNonTransient();
            }

            private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
                // Enter in a single line box finishes the edit.
                if (e.KeyData == Keys.Return && !textBox.Multiline)
                {
                    if (textBox.CausesValidation && textBox.Parent != null)
                    {
                        Control control = textBox.Parent;
                        Control control2 = control;

                        // Focus moves to the nearest enclosing CollapsiblePanel, or the topmost
                        // parent, to force validation, then returns to the box.
                        while (control != null && !(control is CollapsiblePanel))
                        {
                            control2 = control;
                            control = control.Parent;
                        }

                        if (control != null)
                            control.Focus();
                        else
                            control2.Focus();
                        textBox.Focus();
                    }
                    else
                        ConvertToNonTransient();
                }
            }
            #endregion
        }

        /// <summary>
        /// This class implements a transient command for a TrackBar control.
        /// </summary>
        protected class TransientTrackBarCommand : TransientCommand
        {
            private bool undone = false;

            private bool ignoreValueChanged = false;
            private readonly TrackBar trackBar;

            /// <summary>
            /// Same flags and flow as the text box transient, with an int value and no converter.
            /// </summary>
            private int originalValue = 0;
            private int newValue = 0;

            private bool valueChanged = false;

            public TransientTrackBarCommand(
                CommandHandler commandHandler,
                TrackBar trackbar,
                DataCommand dataCommand)
                : base(commandHandler, dataCommand.Description, dataCommand)
            {
                this.trackBar = trackbar;

                trackbar.Enter += new EventHandler(trackbar_Enter);
                trackbar.Validated += new EventHandler(trackbar_Validated);
                trackbar.KeyDown += new KeyEventHandler(trackbar_KeyDown);

                trackbar.ValueChanged += new EventHandler(trackbar_ValueChanged);
                trackbar.Leave += new EventHandler(trackbar_Leave);

                this.newValue = this.originalValue = trackbar.Value;
            }

            public override void Expire()
            {
                base.Expire();
                trackBar.Enter -= new EventHandler(trackbar_Enter);
                trackBar.Validated -= new EventHandler(trackbar_Validated);
                trackBar.KeyDown -= new KeyEventHandler(trackbar_KeyDown);

                trackBar.ValueChanged -= new EventHandler(trackbar_ValueChanged);
                trackBar.Leave -= new EventHandler(trackbar_Leave);
            }

            public override void Execute()
            {
                undone = false;
                if (trackBar.Value != newValue)
                {
                    try
                    {
                        ignoreValueChanged = true;
                        trackBar.Value = newValue;
                    }
                    finally { ignoreValueChanged = false; }
                }
            }

            public override void Undo()
            {
                if (trackBar.Value != originalValue)
                {
                    try
                    {
                        ignoreValueChanged = true;
                        trackBar.Value = originalValue;
                    }
                    finally { ignoreValueChanged = false; }
                }
                undone = true;
            }

            public override void Sync()
            {
                base.Sync();
                originalValue = newValue = trackBar.Value;
            }

            public override bool ConvertToNonTransient()
            {
                undone = false;
                DataCommand dataCommand = NonTransient as DataCommand;

                dataCommand.OldValue = originalValue;
                dataCommand.NewValue = newValue;

                originalValue = newValue;

                bool b = false;
                // Values are boxed ints, so the reference check never matches; Equals does the
                // value comparison.
                if (dataCommand.OldValue == dataCommand.NewValue ||
                    dataCommand.OldValue.Equals(dataCommand.NewValue) ||
                    CommandHandler.CurrentCommand != this)
                {
                    CommandHandler.RemoveTransientCommand();
                    CommandHandler.FireCommandStackStateChanged();
                }
                else
                {
                    base.ConvertToNonTransient();
                    b = true;
                }

                valueChanged = false;

                return b;
            }

            #region Event handlers

            private void trackbar_ValueChanged(object sender, EventArgs e)
            {
                // Only user changes on the focused slider count; changes from commands are
                // ignored.
                if (!trackBar.Focused || ignoreValueChanged || CommandHandler.Executing)
                    return;

                newValue = trackBar.Value;
                if (!valueChanged)
                {
                    valueChanged = true;
                    CommandHandler.AddCommand(this);
                }
                if (undone)
                {
                    undone = false;
                    CommandHandler.AddCommand(this);
                }
            }

            private void trackbar_Enter(object sender, EventArgs e)
            {
                Sync();
            }

            private void trackbar_Leave(object sender, EventArgs e)
            {
                if (!trackBar.CausesValidation)
                    ConvertToNonTransient();
            }

            private void trackbar_Validated(object sender, EventArgs e)
            {
                if (trackBar.CausesValidation)
                    ConvertToNonTransient();
            }

            private void trackbar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
                if (e.KeyData != Keys.Return)
                    return;

                // Without validation or a parent there is no focus change to trigger Validated, so
                // the edit is finished directly.
                if (!trackBar.CausesValidation || trackBar.Parent == null)
                {
                    ConvertToNonTransient();
                    return;
                }

                Control control = trackBar.Parent;
                Control control2 = control;

                while (control != null && !(control is CollapsiblePanel))
                {
                    control2 = control;
                    control = control.Parent;
                }

                if (control != null)
                    control.Focus();
                else
                    control2.Focus();
                trackBar.Focus();
            }
            #endregion
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Walks up the parent chain to the first ICommandHandlerSource; returns null when no
        /// ancestor provides one.
        /// </summary>
        public static CommandHandler FindCommandHandler(Control control)
        {
            CommandHandler commandHandler = null;
            while (control != null && !(control is ICommandHandlerSource))
            {
                control = control.Parent;
            }

            if (control != null)
            {
                commandHandler = (control as ICommandHandlerSource).GetCommandHandler();
            }

            return commandHandler;
        }
        #endregion

        #region Register/deregister controls
        public void RegisterTextBoxControl(TextBox textBox, DataCommand dataCommand)
        {
            RegisterTextBoxControl(textBox, dataCommand, null);
        }

        public void RegisterTextBoxControl(TextBox textBox, DataCommand dataCommand, TextBoxConverter converter)
        {
            TransientTextBoxCommand transientCommand = new TransientTextBoxCommand(this, textBox, dataCommand, converter);
            // A control can be registered only once; a second registration throws because the
            // table key already exists.
            registeredControls.Add(textBox, transientCommand);
        }

        public void RegisterTrackBarControl(TrackBar trackBar, DataCommand dataCommand)
        {
            TransientTrackBarCommand transientCommand = new TransientTrackBarCommand(this, trackBar, dataCommand);
            registeredControls.Add(trackBar, transientCommand);
        }

        public void DeregisterControl(Control control)
        {
            if (registeredControls.Contains(control))
            {
                TransientCommand transientCommand = registeredControls[control] as TransientCommand;

                // Handlers are detached before converting, so the final conversion cannot be
                // triggered again by control events.
                transientCommand.Expire();
                registeredControls.Remove(control);

                // A pending edit on the control being removed is still recorded as a command.
                if (this.CurrentCommand == transientCommand)
                {
                    transientCommand.ConvertToNonTransient();
                }
            }
        }
        #endregion
    }
}
