/*
 * Creates, finds and wraps named leader notes on one sheet, resolving names through the parent
 * drawing's named-entity table and returning wrappers from a case-insensitive cache. Add gathers
 * leader points and an optional geometry attachment into a native collection. Inside a
 * transaction, it either reuses a same-named note whose nodes match that geometry, updating only
 * text and style, or deletes that note and creates a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedLeaderNotes : IManagedLeaderNotes
    {
        private readonly LeaderNotes _leaderNotes;
        private readonly ManagedSheet _parentSheet;
        private readonly DrawingDocument _drawingDoc;

        private readonly Dictionary<string, ManagedLeaderNote> _cache =
            new Dictionary<string, ManagedLeaderNote>(StringComparer.OrdinalIgnoreCase);

        internal ManagedLeaderNotes(LeaderNotes leaderNotes, ManagedSheet parentSheet)
        {
            _leaderNotes = leaderNotes;
            _parentSheet = parentSheet;
            _drawingDoc = parentSheet.ParentDrawing.Document;
        }

        public LeaderNotes NativeEntity => _leaderNotes;

        /// <summary>
        /// A missing name and a name held by another kind of entity raise different
        /// ArgumentException messages.
        /// </summary>
        public IManagedLeaderNote ItemByName(string name)
        {
            var item = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (item is null)
                throw new ArgumentException(string.Format(DrawingExceptionMessages.LeaderNoteNotFound, name));

            if (item is not LeaderNote note)
                throw new ArgumentException(string.Format(DrawingExceptionMessages.EntityIsNotLeaderNote, name));
            return FindInOrAddToCache(note, name);
        }

        /// <summary>
        /// Both false returns leave the ref argument unchanged.
        /// </summary>
        public bool TryGetItem(string name, ref IManagedLeaderNote leaderNote)
        {
            var entity = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (entity is null)
                return false;
            if (entity is not LeaderNote foundNote)
                return false;

            leaderNote = FindInOrAddToCache(foundNote, name);
            return true;
        }

        /// <summary>
        /// Notes with no name, or a whitespace-only name, are not managed and give null.
        /// </summary>
        public IManagedLeaderNote ManagedItem(LeaderNote nativeItem)
        {
            var name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);

            if (string.IsNullOrWhiteSpace(name))
                return null;

            return FindInOrAddToCache(nativeItem, name);
        }

        public IManagedLeaderNote Add(string name, IEnumerable<DocumentUnitsPoint2d> leaderPoints,
            GeometryIntent attachTo, string formattedText, object dimensionStyle = null)
        {
            // The sequence is enumerated only once here. The same list then feeds both the native
            // collection and the reuse comparison; null becomes an empty list.
            var leaderPointsList = leaderPoints != null ? leaderPoints.ToList() : new List<DocumentUnitsPoint2d>();

            var leaderPointsCollection =
                ((iLogicCentral.Instance.InventorServerObject as InventorServer).TransientObjects
                    .CreateObjectCollection());

            // Points go in first, in database units, and the attachment, if any, is appended last.
            // For two points and an attachment, the collection holds three items.
            if (leaderPoints != null)
                foreach (var point in leaderPointsList)
                    leaderPointsCollection.Add(point.InDatabaseUnits);
            if (attachTo != null)
                leaderPointsCollection.Add(attachTo);

            var drawingMgd = _parentSheet.ParentDrawing;
            var namedEntities = drawingMgd.NamedEntities;

            var existingEntity = namedEntities.TryGetEntity(name);
            // Runs before the transaction starts, so an exception here leaves nothing to abort.
            drawingMgd.DrawingManager.CheckDuplicateItemManage(existingEntity, name);

            var txn = TransactionUtil.StartTxn(drawingMgd.Document as Inventor.Document,
                TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name),
                iLogicDataEdit: false);
            LeaderNote nativeLeaderNote = null;

            try
            {
                if (existingEntity is not null)
                {
                    // An entity of another kind under this name is not removed; the exception is
                    // caught below and aborts the transaction.
                    if (existingEntity is not LeaderNote existingNote)
                        throw new Exception(string.Format(DrawingExceptionMessages.EntityIsNotLeaderNote, name));

                    if (CanReuseExistingNote(existingNote, leaderPointsList, attachTo))
                    {
                        // Reuse keeps the same native note; only text that differs is written, and
                        // the style is checked next.
                        if (existingNote.FormattedText != formattedText)
                        {
                            existingNote.FormattedText = formattedText;
                        }

                        EnsureStyle(existingNote, dimensionStyle);

                        drawingMgd.DrawingManager.AddedItem(existingNote, name);
                        return FindInOrAddToCache(existingNote, name);
                    }

                    // This object exists but is of the wrong form so
                    // get rid of it and recreate it
                    drawingMgd.DeleteManagedEntity(existingEntity, name);
                }

                // The style is resolved and applied by EnsureStyle on both the new and reuse paths.
                nativeLeaderNote = _leaderNotes.Add(leaderPointsCollection, formattedText, Type.Missing);
                // The new note is styled before it is named and reported, so a style error aborts
                // the transaction that created it.
                EnsureStyle(nativeLeaderNote, dimensionStyle);
                namedEntities.SetName(nativeLeaderNote, name);
                drawingMgd.DrawingManager.AddedItem(nativeLeaderNote, name);

                return FindInOrAddToCache(nativeLeaderNote, name);
            }
            catch
            {
                // Any failure aborts the transaction before rethrowing. The finally block runs
                // EndTxn on every path, including the early return after reuse.
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }
        }

        /// <summary>
        /// Nodes with an attached entity are checked against attachTo; free nodes must match the
        /// points in order, within the drawing's position tolerance. Example: three nodes, one
        /// attached, and two points give delta 1. Reuse then needs both free nodes to match the
        /// points and the attached entity to equal attachTo. With two nodes and two points, one of
        /// them attached, only one free node is matched, so i ends at 1 and the note is rejected.
        /// </summary>
        private bool CanReuseExistingNote(LeaderNote existingNote, IList<DocumentUnitsPoint2d> leaderPointsList,
            GeometryIntent attachTo)
        {
            var existingLeader = existingNote.Leader;

            bool? isAttachedValid = null;

            // total nodes could be equal to the leader points count
            // or bigger by 1 (for GeometryIntent)
            var allNodes = existingLeader.AllNodes;
            var totalNodes = allNodes.Count;

            var delta = totalNodes - leaderPointsList.Count;
            if (delta is < 0 or > 1)
                return false;

            var i = 0;
            foreach (LeaderNode node in allNodes)
            {
                if (node.AttachedEntity != null)
                {
                    // If several nodes carry entities, the last comparison decides. If none does,
                    // isAttachedValid stays null and reuse requires attachTo to be null.
                    isAttachedValid = GeometryIntentUtils.Equals(node.AttachedEntity, attachTo);
                    continue;
                }

                if (i > leaderPointsList.Count - 1)
                    return false; // to ensure no duplicate node are skipped

                var leaderPointAt = leaderPointsList[i++].InDatabaseUnits;
                if (!node.Position.IsEqualTo(leaderPointAt, _parentSheet.ParentDrawing.PositionTolerance))
                    return false;
            }

            // Fewer free nodes than given points means the geometry differs.
            if (i != leaderPointsList.Count)
                return false;

            // The note is not reused when the attached entity is not the same

            return isAttachedValid ?? attachTo == null;
        }

        /// <summary>
        /// A cached wrapper is returned only if it wraps this exact note; a note recreated under
        /// the same name replaces the entry.
        /// </summary>
        private IManagedLeaderNote FindInOrAddToCache(LeaderNote leaderNote, string name)
        {
            if (_cache.TryGetValue(name, out var managedNote) && ReferenceEquals(managedNote.NativeEntity, leaderNote))
            {
                return managedNote;
            }

            var newManagedNote = new ManagedLeaderNote(name, leaderNote);
            _cache[name] = newManagedNote;
            return newManagedNote;
        }

        /// <summary>
        /// Accepts a DimensionStyle, a style name or null, and any other type throws. A name not
        /// found among the document's dimension styles throws an ArgumentException naming it. Null,
        /// blank and whitespace names fall back to the active standard's leader text style.
        /// </summary>
        private void EnsureStyle(LeaderNote note, object dimensionStyleObj)
        {
            DimensionStyle dimensionStyle = null;
            if (dimensionStyleObj is not null)
            {
                dimensionStyle = dimensionStyleObj as DimensionStyle;
                if (dimensionStyle is null)
                {
                    var styleName = dimensionStyleObj as string;
                    if (styleName is null)
                    {
                        throw new ArgumentException(DrawingExceptionMessages.DimensionStyleTypeMessage);
                    }
                    if (!string.IsNullOrWhiteSpace(styleName))
                    {
                        try
                        {
                            dimensionStyle = _drawingDoc.StylesManager.DimensionStyles[styleName];
                        }
                        catch
                        {
                            throw new ArgumentException(string.Format(DrawingExceptionMessages.DimensionStyleNotFound,
                                styleName));
                        }
                    }
                }
            }

            // default style
            dimensionStyle ??= ActiveObjectDefaults.LeaderTextStyle;

            if (note.DimensionStyle != dimensionStyle)
                note.DimensionStyle = dimensionStyle;
        }

        /// <summary>
        /// Read anew on each access, so the default follows whichever standard is active when
        /// EnsureStyle runs.
        /// </summary>
        private ObjectDefaultsStyle ActiveObjectDefaults => _drawingDoc.StylesManager.ActiveStandardStyle.ActiveObjectDefaults;
    }
}
