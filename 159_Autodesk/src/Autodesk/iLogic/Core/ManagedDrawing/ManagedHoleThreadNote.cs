/*
 * Creates, finds and wraps named hole and thread notes on one sheet. Names resolve through the
 * parent drawing's named-entity table, and every lookup returns a wrapper from a cache keyed by
 * name. Add opens a transaction in which a same-named note is deleted, and a new native note is
 * created, named and reported to the drawing manager.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedHoleThreadNotes : IManagedHoleThreadNotes
    {
        private readonly HoleThreadNotes _holeThreadNotes;
        private readonly ManagedSheet _parentSheet;
        private readonly DrawingDocument _drawingDoc;

        /// <summary>
        /// Keys compare case-insensitively, so "Note1" and "NOTE1" share one entry. A stored
        /// wrapper is reused only while it wraps the same native object.
        /// </summary>
        private readonly Dictionary<string, ManagedHoleThreadNote> _cache =
            new Dictionary<string, ManagedHoleThreadNote>(StringComparer.OrdinalIgnoreCase);

        internal ManagedHoleThreadNotes(HoleThreadNotes holeThreadNotes, ManagedSheet parentSheet)
        {
            _holeThreadNotes = holeThreadNotes;
            _parentSheet = parentSheet;
            _drawingDoc = parentSheet.ParentDrawing.Document;
        }

        public HoleThreadNotes NativeEntity => _holeThreadNotes;

        public IManagedHoleThreadNote Add
        (
            string name,
            DiameterDimensionTextPositionSpec position,
            object holeOrThreadEdge,
            bool linearDiameterType,
            object dimensionStyle = null
        )
        {
            var drawingMgd = _parentSheet.ParentDrawing;
            var namedEntities = drawingMgd.NamedEntities;

            var point2d = position.Point.InDatabaseUnits;

            var existingEntity = namedEntities.TryGetEntity(name);
            // This check runs before the transaction starts, so anything it throws leaves no
            // transaction open.
            drawingMgd.DrawingManager.CheckDuplicateItemManage(existingEntity, name);

            var txn = TransactionUtil.StartTxn(drawingMgd.Document as Inventor.Document,
                TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name),
                iLogicDataEdit: false);
            HoleThreadNote nativeHoleThreadNote = null;

            try
            {
                if (existingEntity is not null)
                {
                    // A same-named entity of another kind is not replaced; the exception is caught
                    // below and aborts the transaction.
                    if (existingEntity is not HoleThreadNote existingNote)
                        throw new Exception(string.Format(DrawingExceptionMessages.EntityIsNotHoleThreadNote, name));

                    if (CanReuseExistingNote(existingNote, point2d, holeOrThreadEdge, linearDiameterType))
                    {
                        // A reused note is reported to the drawing manager just as a newly created
                        // one is at the end of the try block.
                        drawingMgd.DrawingManager.AddedItem(existingNote, name);
                        return FindInOrAddToCache(existingNote, name);
                    }

                    // This object exists but is of the wrong form so
                    // get rid of it and recreate it
                    drawingMgd.DeleteManagedEntity(existingEntity, name);
                }

                // The name is set only once the native note exists, and the drawing manager is
                // then told of it under that same name.
                nativeHoleThreadNote = _holeThreadNotes.Add(point2d, holeOrThreadEdge, linearDiameterType, dimensionStyle);
                namedEntities.SetName(nativeHoleThreadNote, name);
                drawingMgd.DrawingManager.AddedItem(nativeHoleThreadNote, name);
                return FindInOrAddToCache(nativeHoleThreadNote, name);
            }
            catch
            {
                // On any failure, including the wrong-kind check, the transaction is aborted and
                // the exception rethrown. The finally block still runs EndTxn, as it does after
                // both returns.
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }
        }

        /// <summary>
        /// Returns the cached wrapper when the name maps to one around this same native note.
        /// Otherwise, as after a note is deleted and recreated under the same name, a new wrapper
        /// replaces the entry.
        /// </summary>
        private IManagedHoleThreadNote FindInOrAddToCache(HoleThreadNote note, string name)
        {
            if (_cache.TryGetValue(name, out ManagedHoleThreadNote managedNote) && ReferenceEquals(managedNote.NativeEntity, note))
            {
                return managedNote;
            }

            var newManagedNote = new ManagedHoleThreadNote(name, note);
            _cache[name] = newManagedNote;
            return newManagedNote;
        }

        private bool CanReuseExistingNote
        (
            HoleThreadNote existingNote,
            Point2d position,
            object holeOrThreadEdge,
            bool linearDiameterType
        )
        {
            // An existing note is never reused: it is always
            // deleted and created anew.
            return false;
        }

        /// <summary>
        /// Unlike TryGetItem, a missing name and a name held by another entity kind each raise an
        /// ArgumentException with its own message.
        /// </summary>
        public IManagedHoleThreadNote ItemByName(string name)
        {
            var item = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (item is null)
                throw new ArgumentException(string.Format(DrawingExceptionMessages.HoleThreadNoteNotFound, name));

            if (item is not HoleThreadNote note)
                throw new ArgumentException(string.Format(DrawingExceptionMessages.EntityIsNotHoleThreadNote, name));
            return FindInOrAddToCache(note, name);
        }

        /// <summary>
        /// A native note with no name, or only whitespace, in the drawing's named-entity table gets
        /// no wrapper and yields null.
        /// </summary>
        public IManagedHoleThreadNote ManagedItem(HoleThreadNote nativeItem)
        {
            var name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);

            if (string.IsNullOrWhiteSpace(name))
                return null;

            return FindInOrAddToCache(nativeItem, name);
        }

        /// <summary>
        /// On either false return, the ref argument is left as the caller passed it.
        /// </summary>
        public bool TryGetItem(string name, ref IManagedHoleThreadNote note)
        {
            var entity = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (entity is null)
                return false;
            if (entity is not HoleThreadNote foundNote)
                return false;

            note = FindInOrAddToCache(foundNote, name);
            return true;
        }
    }

    /// <summary>
    /// Interface callers asking for a drawing note get the base class's object; the public property
    /// gives the typed hole-thread note.
    /// </summary>
    internal class ManagedHoleThreadNote : ManagedDrawingNote, IManagedHoleThreadNote
    {
        private readonly HoleThreadNote _holeThreadNote;

        internal ManagedHoleThreadNote(string name, HoleThreadNote holeThreadNote) : base(name, holeThreadNote as DrawingNote)
        {
            _holeThreadNote = holeThreadNote;
        }

        public new HoleThreadNote NativeEntity => _holeThreadNote;

        DrawingNote IManagedItem<DrawingNote>.NativeEntity => base.NativeEntity;
    }
}
