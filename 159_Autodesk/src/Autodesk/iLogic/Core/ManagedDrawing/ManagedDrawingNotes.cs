/*
 * Gives typed access to a sheet's drawing notes through three sub-collection wrappers: general,
 * leader and hole-thread. Each wrapper is created on first access and then reused, and all of them
 * share the same native collection and parent sheet. Name lookup and native-to-managed conversion
 * both go through these wrappers, so the first call to either one creates the wrappers it touches.
 * Lookup tries the sub-collections in a fixed order, while conversion picks one by the note's
 * runtime type.
 */
using System;
using Autodesk.iLogic.Interfaces;
using Inventor;
using Autodesk.iLogic.Core.Extensions;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDrawingNotes : IManagedDrawingNotes
    {
        private readonly DrawingNotes _drawingNotes;
        private readonly ManagedSheet _parentSheet;
        /// <summary>
        /// Null until the matching property is first read; the getters then fill these fields and
        /// reuse them.
        /// </summary>
        private ManagedGeneralNotes _generalNotes;
        private ManagedLeaderNotes _leaderNotes;
        private ManagedHoleThreadNotes _holeThreadNotes;

        internal ManagedDrawingNotes(DrawingNotes drawingNotes, ManagedSheet parentSheet)
        {
            _drawingNotes = drawingNotes;
            _parentSheet = parentSheet;
        }

        internal ManagedSheet ParentSheet => _parentSheet;

        public DrawingNotes NativeEntity => _drawingNotes;

        public IManagedGeneralNotes GeneralNotes
        {
            get
            {
                // The general-note wrapper is built with the native collection and parent sheet,
                // like the leader and hole-thread wrappers below.
                if (_generalNotes == null)
                    _generalNotes = new ManagedGeneralNotes(_drawingNotes.GeneralNotes, _parentSheet);
                return _generalNotes;
            }
        }

        public IManagedLeaderNotes LeaderNotes
        {
            get
            {
                if (_leaderNotes == null)
                    _leaderNotes = new ManagedLeaderNotes(_drawingNotes.LeaderNotes, _parentSheet);
                return _leaderNotes;
            }
        }

        public IManagedHoleThreadNotes HoleThreadNotes
        {
            get
            {
                if (_holeThreadNotes == null)
                    _holeThreadNotes = new ManagedHoleThreadNotes(_drawingNotes.HoleThreadNotes, _parentSheet);
                return _holeThreadNotes;
            }
        }

        public IManagedDrawingNote ItemByName(string name)
        {
            // Leader notes are searched first, then general notes, then hole-thread notes, so a
            // name found in several collections resolves to the earliest one. Only when all three
            // miss is an ArgumentException thrown, with the name in its message.
            if (LeaderNotes.TryGetItem(name, out IManagedLeaderNote asLeaderNote))
                return asLeaderNote;
            if (GeneralNotes.TryGetItem(name, out IManagedGeneralNote asGeneralNote))
                return asGeneralNote;
            if (HoleThreadNotes.TryGetItem(name, out IManagedHoleThreadNote asHoleThreadNote))
                return asHoleThreadNote;
            throw new ArgumentException(string.Format(DrawingExceptionMessages.DrawingNoteNotFound, name));
        }

        public IManagedDrawingNote ManagedItem(DrawingNote nativeItem)
        {
            // Dispatches on the note's runtime type in the same leader, general, hole-thread
            // order; a note of any other type gives null rather than an exception.
            if (nativeItem is LeaderNote leaderNote)
                return LeaderNotes.ManagedItem(leaderNote);
            if (nativeItem is GeneralNote generalNote)
                return GeneralNotes.ManagedItem(generalNote);
            if (nativeItem is HoleThreadNote holeThreadNote)
                return HoleThreadNotes.ManagedItem(holeThreadNote);
            return null;
        }
    }
}
