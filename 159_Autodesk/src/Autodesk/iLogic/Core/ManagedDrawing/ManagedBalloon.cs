/*
 * Wraps a sheet's native balloon collection so that balloons can be created and found by a name
 * kept in the drawing's named-entity table. Add replaces any entity already holding that name
 * within one transaction. It builds the leader from the given points followed by the geometry
 * intent, and applies the parts-list options set earlier through SetPartsListOptions. Lookups by
 * name or by native balloon return ManagedBalloon wrappers from a cache keyed by name, ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using iLogic;
using Inventor;
using ComponentArgument = Autodesk.iLogic.Types.ComponentArgument;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedBalloons : IManagedBalloons, IManagedCollectionWrapper<Balloons, IManagedBalloon, Balloon>
    {
        private readonly Inventor.Balloons _balloons;
        private BalloonPartsListOptions _partsListOptions;
        private readonly ManagedSheet _parentSheet;
        /// <summary>
        /// A cached wrapper is reused only while it still wraps the same native balloon. A name
        /// that now points to another balloon gets a fresh wrapper, which replaces the old entry.
        /// </summary>
        private readonly Dictionary<string, ManagedBalloon> _cache = new Dictionary<string, ManagedBalloon>(StringComparer.OrdinalIgnoreCase);

        internal ManagedBalloons(Balloons balloons, ManagedSheet parentSheet)
        {
            _balloons = balloons;
            _parentSheet = parentSheet;
        }

        public Balloons NativeEntity => _balloons;

        /// <summary>
        /// Throws ArgumentException when the name is unknown or names something other than a
        /// balloon.
        /// </summary>
        public IManagedBalloon ItemByName(string name)
        {
            var entity = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (entity == null)
                throw new ArgumentException(Resources.DrawingExceptionMessages.BalloonNotFound, name);
            var native = entity as Balloon;
            if (native == null)
                throw new ArgumentException(Resources.DrawingExceptionMessages.EntityIsNotBalloon, name);
            return FindInOrAddToCache(native, name);
        }

        public IManagedBalloon ManagedItem(Balloon nativeItem)
        {
            // Balloons without a name in the named-entity table are not managed, so the method
            // returns null for them.
            string name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);
            if (string.IsNullOrWhiteSpace(name))
                return null;
            return FindInOrAddToCache(nativeItem, name);
        }

        private IManagedBalloon FindInOrAddToCache(Balloon balloon, string name)
        {
            ManagedBalloon managedBalloon;
            if (_cache.TryGetValue(name, out managedBalloon) && ReferenceEquals(managedBalloon.NativeEntity, balloon))
            {
                return managedBalloon;
            }
            managedBalloon = new ManagedBalloon(name, balloon);
            _cache[name] = managedBalloon;
            return managedBalloon;
        }

        public void SetPartsListOptions(BalloonPartsListOptions options)
        {
            _partsListOptions = options;
        }

        /// <summary>
        /// Creates a named balloon, replacing whatever entity already holds the name, and returns
        /// its cached wrapper.
        /// </summary>
        public IManagedBalloon Add(string name, IEnumerable<DocumentUnitsPoint2d> leaderPoints, GeometryIntent intent, object virtualComponent,
                                   BalloonStyle balloonStyle, Layer layer)
        {
            // Default options are created on first use when SetPartsListOptions was never called.
            if (_partsListOptions == null)
                _partsListOptions = new BalloonPartsListOptions();

            ManagedDrawing drawing = _parentSheet.ParentDrawing;
            NamedEntities namedEntities = drawing.NamedEntities;
            object pExisting = namedEntities.TryGetEntity(name);
            // The duplicate check runs before the transaction starts.
            drawing.DrawingManager.CheckDuplicateItemManage(pExisting, name);
            Transaction tranAdd = TransactionUtil.StartTxn(drawing.Document as Document, TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name), false);
            Balloon retrievedFromCommand = null;
            try
            {
                // The old entity is deleted within the same transaction as the new add.
                if (pExisting != null)
                {
                    drawing.DeleteManagedEntity(pExisting, name);
                }

                InventorServer ivServer = iLogicCentral.Instance.InventorServerObject as InventorServer;
                ObjectCollection arrIntents = ivServer.TransientObjects.CreateObjectCollection();
                // Leader points go in first, converted to database units, and the geometry intent
                // is appended last.
                if (leaderPoints != null)
                {
                    foreach (DocumentUnitsPoint2d pt in leaderPoints)
                    {
                        arrIntents.Add(pt.InDatabaseUnits);
                    }
                }
                arrIntents.Add(intent);

                NameValueMap boms = ivServer.TransientObjects.CreateNameValueMap();
                // Only the setting that matches the chosen level goes into the map. Each of the
                // three levels contributes a different key.
                if (_partsListOptions.Level == PartsListLevelEnum.kStructured)
                {
                    boms.Add("MinimumDigits", _partsListOptions.NumberingScheme.MinimumDigits);
                }
                if (_partsListOptions.Level == PartsListLevelEnum.kStructuredAllLevels)
                {
                    boms.Add("Delimiter", _partsListOptions.NumberingScheme.Delimiter);
                }
                if (_partsListOptions.Level == PartsListLevelEnum.kPartsOnly)
                {
                    boms.Add("NumberingScheme", _partsListOptions.NumberingScheme.NumberingScheme);
                }

                retrievedFromCommand = _balloons.Add(arrIntents, virtualComponent, _partsListOptions.Level, boms, balloonStyle, layer);
                // The new balloon is named and registered with the drawing manager before the
                // transaction ends.
                namedEntities.SetName(retrievedFromCommand, name);
                drawing.DrawingManager.AddedItem(retrievedFromCommand, name);
            }
            catch
            {
                // On failure the transaction is aborted and the exception is rethrown. The finally
                // block ends the transaction in both cases.
                TransactionUtil.AbortTxn(ref tranAdd);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref tranAdd, true);
            }

            return FindInOrAddToCache(retrievedFromCommand, name);
        }
    }

    /// <summary>
    /// Pairs a name with its native balloon. Both values are fixed at construction.
    /// </summary>
    internal class ManagedBalloon : IManagedBalloon, IManagedItem<Balloon>
    {
        private readonly string _name;
        private readonly Inventor.Balloon _balloon;

        internal ManagedBalloon(string name, Inventor.Balloon balloon)
        {
            _name = name;
            _balloon = balloon;
        }

        public string Name => _name;

        public Balloon NativeEntity => _balloon;
    }
}
