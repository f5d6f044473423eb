/*
 * Looks up the sheets of a drawing by name and returns managed wrappers from a cache keyed
 * case-insensitively by sheet name. A cached wrapper is reused only while it still wraps the same
 * native sheet.
 */
using System;
using System.Collections.Generic;
using Inventor;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedSheets : IManagedSheets
    {
        private readonly Sheets _sheets;
        private readonly ManagedDrawing _parentDrawing;

        private readonly Dictionary<string, ManagedSheet> _sheetCache =
            new Dictionary<string, ManagedSheet>(StringComparer.OrdinalIgnoreCase);

        public int Count => _sheets.Count;

        public Sheets NativeEntity => _sheets;

        internal ManagedSheets(Sheets sheets, ManagedDrawing parentDrawing)
        {
            _sheets = sheets;
            _parentDrawing = parentDrawing;
        }

        public IManagedSheet ItemByName(string sheetName)
        {
            Sheet nativeSheet = null;
            try
            {
                // Any failure of the native indexer counts as not found, so an unknown name ends
                // in the ArgumentException below rather than the native error.
                nativeSheet = _sheets[sheetName];
            }
            catch
            {
            }

            if (nativeSheet is not null)
            {
                return FindInOrAddToCache(nativeSheet);
            }

            throw new ArgumentException(string.Format(DrawingExceptionMessages.SheetNotFound, sheetName));
        }

        public IManagedSheet ManagedItem(Sheet sheet)
        {
            return FindInOrAddToCache(sheet);
        }

        private IManagedSheet FindInOrAddToCache(Sheet sheet)
        {
            // The key is the sheet's current name; if a different native sheet now carries that
            // name, a new wrapper replaces the entry.
            if (_sheetCache.TryGetValue(sheet.Name, out var managedSheet) && ReferenceEquals(managedSheet.NativeEntity, sheet))
            {
                return managedSheet;
            }

            var newManagedSheet = new ManagedSheet(sheet, _parentDrawing);
            _sheetCache[sheet.Name] = newManagedSheet;
            return newManagedSheet;
        }
    }
}
