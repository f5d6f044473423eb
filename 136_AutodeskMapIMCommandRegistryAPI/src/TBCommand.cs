/*
 * Immutable command descriptor holding a global name, a local name, flags and a GUID. The
 * constructor rejects null names and an empty GUID. Equality and hashing use only the GUID, and
 * ToString shows the local name.
 */
using System;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Defines a command that can be loaded via the command loader interface
    /// </summary>
    public class TBCommand
    {
        private readonly string globalCommandName;
        private readonly string localCommandName;
        private readonly TBCommandFlags flags;
        private readonly Guid guid;

        public TBCommand(string globalCommandName, string localName, TBCommandFlags flags, Guid guid)
        {
            if (globalCommandName == null)
                throw (new ArgumentNullException("globalCommandName"));

            if (localName == null)
                throw (new ArgumentNullException("localName"));

            // Guid.Empty is refused because identity rests on the GUID; allowing it would make
            // unrelated commands that lack one compare equal.
            if (guid == Guid.Empty)
                throw (new ArgumentException("TB Command Guid may not be empty", "guid"));

            this.globalCommandName = globalCommandName;
            localCommandName = localName;
            this.flags = flags;
            this.guid = guid;
        }

        public string GlobalCommandName { get { return globalCommandName; } }
        public string LocalCommandName { get { return localCommandName; } }
        public TBCommandFlags Flags { get { return flags; } }
        public Guid GUID { get { return guid; } }

        public override bool Equals(object obj)
        {
        	if (obj == null) return false;
			TBCommand tbCommand = obj as TBCommand;
        	if (tbCommand == null) return false;
        	// Names and flags are ignored, so two commands with the same GUID but different names
        	// compare equal, which keeps this consistent with GetHashCode.
        	return guid == tbCommand.guid;
        }

        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }

        public override string ToString()
        {
            // The display text is the local name, which TBCommandAttribute sets to the global name
            // when no localized resource exists.
            return localCommandName;
        }
    }
}
