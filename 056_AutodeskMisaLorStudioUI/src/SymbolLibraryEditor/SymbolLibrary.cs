/*
 * Keeps editor symbols in a hashtable keyed by symbol name and reports changes through
 * LibraryChanged. Undoable edits go through the public entry methods near the end, which find the
 * CommandHandler for the given editor and pass it a command object. The nested commands change
 * both this table and a DwfSymbolLibrary so the two stay in step, then raise LibraryChanged with
 * the command as sender. The plain Add, Rename and Get members work on this table alone and raise
 * no event.
 */
#region Using directives

using System.Collections.Generic;
using System.Collections;
using Autodesk.Gis.DwfToolkit;
using Autodesk.MisaLor.Studio.UI.Command;

#endregion

namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    public class SymbolLibrary : Hashtable
    {
        /// <summary>
        /// Property name passed in the event args when Description changes.
        /// </summary>
        const string PROP_DESCRIPTION = "Description";

        /// <summary>
        /// Raised by the Description setter and by the nested commands once both libraries are
        /// updated, so handlers can receive either this library or a command as sender.
        /// </summary>
        public event SymbolLibraryEventHandler LibraryChanged;

        #region Fields

        private string description;      

        #endregion

        #region Constructor/Disposer

        public SymbolLibrary()
        {
            
        }

        #endregion

        #region Properties

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                // The event fires only on a real change and before the field is stored, so a
                // handler reading Description still sees the old text; the args carry the old
                // value, then the new one.
                if (description != value)
                    if (LibraryChanged != null)
                        LibraryChanged(this, new SymbolLibraryEventArgs(PROP_DESCRIPTION, description, value));
                description = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null symbol is ignored. The back-reference to this library is set before insertion,
        /// and Hashtable.Add throws ArgumentException if the name is already a key.
        /// </summary>
        public void Add(Symbol symbol)
        {
            if (symbol != null)
            {
                symbol.Library = this;
                Add(symbol.Name, symbol);
            }
        }

        /// <summary>
        /// The entry is keyed by name, so it must be removed under the old key and re-added under
        /// the new one. Resource is set to the new name as well. oldSymbolName is expected to be
        /// present, and newSymbolName is expected not to be a key yet.
        /// </summary>
        public void Rename(string oldSymbolName, string newSymbolName)
        {
            Symbol symbol = this[oldSymbolName] as Symbol;
            Remove(oldSymbolName);
            symbol.Name = newSymbolName;
            symbol.Resource = newSymbolName;
            this.Add(symbol);
        }

        /// <summary>
        /// Returns null when the name is absent or the stored value is not a Symbol.
        /// </summary>
        public Symbol Get(string symbolName)
        {
            return this[symbolName] as Symbol;
        }

        #endregion

        /// <summary>
        /// Undoable rename in which DataCommand holds the two names: OldValue is the name before
        /// the rename, NewValue the name after.
        /// </summary>
        public class RenameSymbolCommand : DataCommand
        {
            private SymbolLibrary symbolLibrary;
            private DwfSymbolLibrary dwfSymbolLibrary;
            string prop;

            public RenameSymbolCommand(SymbolLibrary symbolLibrary, DwfSymbolLibrary dwfSymbolLibrary, object newValue, object oldValue, string prop, string description)
                : base(newValue, oldValue, description)
            {
                this.symbolLibrary = symbolLibrary;
                this.dwfSymbolLibrary = dwfSymbolLibrary;
                this.prop = prop;
            }

            public override void Execute()
            {
                base.Execute();
                // Execute goes from OldValue to NewValue, and Undo runs the same helper with the
                // names swapped.
                RenameSymbol((string)this.OldValue, (string)this.NewValue);
            }

            public override void Undo()
            {
                base.Undo();
                RenameSymbol((string)this.NewValue, (string)this.OldValue);
            }

            /// <summary>
            /// Renames the DWF symbol first, then the editor entry, then reports prop with the old
            /// and new names, using this command as sender.
            /// </summary>
            private void RenameSymbol(string oldName, string newName)
            {
                dwfSymbolLibrary.RenameSymbol(oldName, newName);
                symbolLibrary.Rename(oldName, newName);

                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, oldName, newName));
            }
        }

        /// <summary>
        /// Adds a batch of editor symbols and DWF symbols as one undo step. The two lists are
        /// applied separately, and nothing here checks that they correspond.
        /// </summary>
        public class AddSymbolsCommand : Command.Command
        {
            private SymbolLibrary symbolLibrary;
            private ArrayList symbols; 
            private DwfSymbolLibrary dwfSymbolLibrary;
            private ArrayList dwfSymbols;
            string prop;

            public AddSymbolsCommand(SymbolLibrary symbolLibrary,  ArrayList symbols, DwfSymbolLibrary dwfSymbolLibrary, ArrayList dwfSymbols, string prop, string description)
                : base(description)
            {
                this.symbolLibrary = symbolLibrary;
                this.symbols = symbols;
                this.dwfSymbolLibrary = dwfSymbolLibrary;
                this.dwfSymbols = dwfSymbols;
                this.prop = prop;
            }

            public override void Execute()
            {
                base.Execute();
                
                // The DWF symbols go in first, then the editor symbols, which also get their
                // Library set by Add.
                foreach (DwfSymbol dwfSymbol in dwfSymbols)
                {
                    dwfSymbolLibrary.AddSymbol(dwfSymbol);
                }

                foreach (Symbol symbol in symbols)
                {
                    symbolLibrary.Add(symbol);
                }

                // The flag is true for an addition and false for a removal; the old value is null
                // and the new value is the whole editor list.
                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, null, symbols, true));
            }

            public override void Undo()
            {
                base.Undo();
                
                // Undo removes the editor symbols, then the drawing-format symbols added in
                // Execute from dwfSymbolLibrary.
                foreach (Symbol symbol in symbols)
                {
                    symbolLibrary.Remove(symbol.Name);
                }
                foreach (DwfSymbol dwfSymbol in dwfSymbols)
                {
                    dwfSymbolLibrary.RemoveSymbol(dwfSymbol.Name);
                }

                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, null, symbols, false));
            }
        }

        /// <summary>
        /// Mirror of AddSymbolsCommand: Execute removes what that command's Execute adds, and Undo
        /// puts it back.
        /// </summary>
        public class RemoveSymbolsCommand : Command.Command
        {
            private SymbolLibrary symbolLibrary;
            private DwfSymbolLibrary dwfSymbolLibrary;
            private ArrayList symbols;
            private ArrayList dwfSymbols;
            string prop;

            public RemoveSymbolsCommand(SymbolLibrary symbolLibrary, DwfSymbolLibrary dwfSymbolLibrary, ArrayList symbols, ArrayList dwfSymbols, string prop, string description)
                : base(description)
            {
                this.symbolLibrary = symbolLibrary;
                this.dwfSymbolLibrary = dwfSymbolLibrary;
                this.symbols = symbols;
                this.dwfSymbols = dwfSymbols;
                this.prop = prop;
            }

            public override void Execute()
            {
                base.Execute();
                
                // Hashtable.Remove ignores a missing key, so a name no longer present does not
                // stop the loop.
                foreach (Symbol symbol in symbols)
                {
                    symbolLibrary.Remove(symbol.Name);
                }
                foreach (DwfSymbol dwfSymbol in dwfSymbols)
                {
                    dwfSymbolLibrary.RemoveSymbol(dwfSymbol.Name);
                }

                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, null, symbols, false));
            }

            public override void Undo()
            {
                base.Undo();
                
                // Re-adding uses Add(Symbol), which throws if another symbol has taken the name
                // since Execute.
                foreach (Symbol symbol in symbols)
                {
                    symbolLibrary.Add(symbol);
                }

                foreach (DwfSymbol dwfSymbol in dwfSymbols)
                {
                    dwfSymbolLibrary.AddSymbol(dwfSymbol);
                }

                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, null, symbols, true));
            }
        }

        /// <summary>
        /// A command is queued only when the names differ, so an unchanged name leaves no empty
        /// undo step. The new name is passed before the old one to match the RenameSymbolCommand
        /// parameter order.
        /// </summary>
        public void Rename(string oldSymbolName, string newSymbolName, SymbolLibraryEditor symbolLibraryEditor, DwfSymbolLibrary dwfSymbolLibrary, string prop, string description)
        {
            if (oldSymbolName != newSymbolName)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(symbolLibraryEditor);
                commandHandler.AddCommand(new RenameSymbolCommand(this, dwfSymbolLibrary, newSymbolName, oldSymbolName, prop, description));
            }
        }

        /// <summary>
        /// No change check here, so even empty lists produce a command.
        /// </summary>
        public void Add(ArrayList symbols, ArrayList dwfSymbols, SymbolLibraryEditor symbolLibraryEditor, DwfSymbolLibrary dwfSymbolLibrary, string prop, string description)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(symbolLibraryEditor);
            commandHandler.AddCommand(new AddSymbolsCommand(this, symbols, dwfSymbolLibrary, dwfSymbols, prop, description));
        }

        public void Remove(ArrayList symbols,  ArrayList dwfSymbols, SymbolLibraryEditor symbolLibraryEditor, DwfSymbolLibrary dwfSymbolLibrary, string prop, string description)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(symbolLibraryEditor);
            commandHandler.AddCommand(new RemoveSymbolsCommand(this, dwfSymbolLibrary ,symbols, dwfSymbols, prop, description));
        }

        /// <summary>
        /// Changes a DWF symbol's X and Y offsets and, optionally, its name as a single undo step.
        /// </summary>
        public class EditOffsetAndRenameCommand : Command.Command
        {
            private SymbolLibrary symbolLibrary;
            private DwfSymbolLibrary dwfSymbolLibrary;
            string prop;
            private DwfSymbol dwfSymbol;
            private string newSymbolName, oldSymbolName;
            private double newXOffset, newYOffset, oldXOffset, oldYOffset;

            public EditOffsetAndRenameCommand(SymbolLibrary symbolLibrary, DwfSymbolLibrary dwfSymbolLibrary, DwfSymbol dwfSymbol, string newSymbolName, double newX, double newY, string prop, string description)
                : base(description)
            {
                this.symbolLibrary = symbolLibrary;
                this.dwfSymbolLibrary = dwfSymbolLibrary;
                this.prop = prop;
                this.dwfSymbol = dwfSymbol;
                this.newSymbolName = newSymbolName;
                this.newXOffset = newX;
                this.newYOffset = newY;

                // The old name and offsets are read from dwfSymbol when the command is built. If
                // the symbol changes before Execute, Undo restores these captured values, not the
                // values it had just before Execute.
                this.oldSymbolName = dwfSymbol.Name;
                this.oldXOffset = dwfSymbol.XOffset;
                this.oldYOffset = dwfSymbol.YOffset;
            }

            public override void Execute()
            {
                base.Execute();
                this.dwfSymbol.XOffset = this.newXOffset;
                this.dwfSymbol.YOffset = this.newYOffset;
                // Offset changes alone raise no LibraryChanged; only a rename reports through the
                // event.
                if (this.oldSymbolName != this.newSymbolName)
                {
                    RenameSymbol(oldSymbolName, newSymbolName);
                }
            }

            public override void Undo()
            {
                base.Undo();
                this.dwfSymbol.XOffset = this.oldXOffset;
                this.dwfSymbol.YOffset = this.oldYOffset;
                if (this.oldSymbolName != this.newSymbolName)
                {
                    RenameSymbol(newSymbolName, oldSymbolName); 
                }
            }

            /// <summary>
            /// Same order as RenameSymbolCommand: DWF library first, then the editor table, then
            /// the event.
            /// </summary>
            private void RenameSymbol(string oldName, string newName)
            {
                dwfSymbolLibrary.RenameSymbol(oldName, newName);
                symbolLibrary.Rename(oldName, newName);

                if (symbolLibrary.LibraryChanged != null)
                    symbolLibrary.LibraryChanged(this, new SymbolLibraryEventArgs(prop, oldName, newName));
            }
        }

        public void EditOffsetAndRename(DwfSymbol dwfSymbol, string newSymbolName, double newXOffset, double newYOffset, SymbolLibraryEditor symbolLibraryEditor, DwfSymbolLibrary dwfSymbolLibrary, string prop, string description)
        {
            // Doubles are compared exactly. Example: same name, X 0.5 to 0.5, Y 1.0 to 1.25 queues
            // a command, whose Execute sets both offsets and skips the rename.
            if (dwfSymbol.Name != newSymbolName || dwfSymbol.XOffset != newXOffset || dwfSymbol.YOffset != newYOffset)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(symbolLibraryEditor);
                commandHandler.AddCommand(new EditOffsetAndRenameCommand(this, dwfSymbolLibrary, dwfSymbol, newSymbolName, newXOffset, newYOffset, prop, description));
            }
        }
    }
}
