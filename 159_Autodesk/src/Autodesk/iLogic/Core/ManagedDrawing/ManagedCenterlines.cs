/*
 * Wraps a sheet's native centerline collection so that centerlines are created and found by a name
 * kept in the drawing's named-entity table. Each Add variant follows the same path. It checks the
 * name for duplicates, then opens a transaction. Inside it, it deletes any entity already holding
 * the name, creates the native centerline, names it and registers it with the drawing manager. It
 * then returns a wrapper from a cache keyed by name, ignoring case. AddBisector alone can keep an
 * existing bisector centerline instead of recreating it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedCenterlines : IManagedCenterlines, IManagedCollectionWrapper<Centerlines, IManagedCenterline, Centerline>
    {
        private readonly Centerlines _centerlines;
        private readonly ManagedSheet _parentSheet;
        private readonly DrawingStylesManager _drawingStyleManager;
        /// <summary>
        /// A cached wrapper is reused only while it still wraps the same native centerline.
        /// Otherwise it is replaced.
        /// </summary>
        private readonly Dictionary<string, ManagedCenterline> _cache = new Dictionary<string, ManagedCenterline>(StringComparer.OrdinalIgnoreCase);

        internal ManagedCenterlines(Centerlines centerlines, ManagedSheet parentSheet)
        {
            _centerlines = centerlines;
            _parentSheet = parentSheet;
            // The styles manager is captured once and read again on every ActiveObjectDefaults
            // access.
            _drawingStyleManager = parentSheet.ParentDrawing.Document.StylesManager;
        }

        internal ManagedSheet ParentSheet => _parentSheet;

        public Centerlines NativeEntity => _centerlines;

        /// <summary>
        /// Center entities are copied into an object collection before the transaction starts, so
        /// enumerating them can't leave a transaction open.
        /// </summary>
        public IManagedCenterline Add(string name, IEnumerable<object> centerEntities, CentermarkStyle centermarkStyle = null, Layer layer = null, bool closed = false)
        {
            ManagedDrawing drawing = _parentSheet.ParentDrawing;
            NamedEntities entities = drawing.NamedEntities;
            ObjectCollection arrCenterEntities = (iLogicCentral.Instance.InventorServerObject as InventorServer).TransientObjects.CreateObjectCollection();
            foreach (object other in centerEntities)
            {
                arrCenterEntities.Add(other);
            }

            var pExisting = entities.TryGetEntity(name);
            drawing.DrawingManager.CheckDuplicateItemManage(pExisting, name);
            Transaction tranAdd = TransactionUtil.StartTxn(drawing.Document as Document, TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name), false);
            Centerline newCl = null;
            try
            {
                if (pExisting != null)
                {
                    drawing.DeleteManagedEntity(pExisting, name);
                }

                newCl = _centerlines.Add(
                    arrCenterEntities, centermarkStyle, layer, closed);

                entities.SetName(newCl, name);
                drawing.DrawingManager.AddedItem(newCl, name);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref tranAdd);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref tranAdd, true);
            }
            return FindInOrAddToCache(newCl, name);
        }

        public IManagedCenterline AddBisector(string name, GeometryIntent entityOne, GeometryIntent entityTwo, CentermarkStyle centermarkStyle = null, Layer layer = null)
        {
            ManagedDrawing drawing = _parentSheet.ParentDrawing;
            NamedEntities entities = drawing.NamedEntities;
            var pExisting = entities.TryGetEntity(name);
            drawing.DrawingManager.CheckDuplicateItemManage(pExisting, name);
            Transaction tranAdd = TransactionUtil.StartTxn(drawing.Document as Document, TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name), false);
            Centerline newCl = null;
            try
            {
                if (pExisting != null)
                {
                    // An existing entity of another type with this name throws instead of being
                    // replaced.
                    Centerline cl = pExisting as Centerline;
                    if (cl == null)
                    {
                        throw new Exception(string.Format(Resources.DrawingExceptionMessages.EntityIsNotCenterline, name));
                    }
                    // if we've already got a computed centerline, and it's the same types as the one we'd like, we'll just use the existing comp
                    if (cl.Attached && CenterlineTypeEnum.kBisectorCenterline == cl.CenterlineType)
                    {
                        // Reuse requires both bisector intents to match in the same order, as
                        // judged by GeometryIntentUtils.Equals.
                        cl.GetBisectorEntities(out GeometryIntent one, out GeometryIntent two);
                        if (GeometryIntentUtils.Equals(entityOne, one) &&
                            GeometryIntentUtils.Equals(entityTwo, two))
                        {
                            EnsureStyleAndLayer(cl, centermarkStyle, layer);
                            // The kept centerline is registered as added and returned from inside
                            // the try block. The finally block still ends the transaction.
                            drawing.DrawingManager.AddedItem(cl, name);
                            return FindInOrAddToCache(cl, name);
                        }
                    }
                    // An entity that fails any reuse test is deleted, and a new bisector is
                    // created below.
                    drawing.DeleteManagedEntity(pExisting, name);
                }

                newCl = _centerlines.AddBisector(entityOne, entityTwo, centermarkStyle, layer);

                entities.SetName(newCl, name);
                drawing.DrawingManager.AddedItem(newCl, name);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref tranAdd);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref tranAdd, true);
            }

            return FindInOrAddToCache(newCl, name);
        }

        /// <summary>
        /// Unlike AddBisector, this always deletes and recreates an existing entity of the same
        /// name.
        /// </summary>
        public IManagedCenterline AddByWorkFeature(string name, object workFeature, DrawingView drawingView, CentermarkStyle centermarkStyle = null, Layer layer = null)
        {
            ManagedDrawing drawing = _parentSheet.ParentDrawing;
            NamedEntities entities = drawing.NamedEntities;
            var pExisting = entities.TryGetEntity(name);
            drawing.DrawingManager.CheckDuplicateItemManage(pExisting, name);
            Transaction tranAdd = TransactionUtil.StartTxn(drawing.Document as Document, TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name), false);
            Centerline newCl = null;
            try
            {
                if (pExisting != null)
                {
                    drawing.DeleteManagedEntity(pExisting, name);
                }

                newCl = _centerlines.AddByWorkFeature(workFeature, drawingView, centermarkStyle, layer);

                entities.SetName(newCl, name);
                drawing.DrawingManager.AddedItem(newCl, name);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref tranAdd);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref tranAdd, true);
            }

            return FindInOrAddToCache(newCl, name);
        }

        /// <summary>
        /// Same flow as Add, with a pattern center intent passed along with the center entities.
        /// </summary>
        public IManagedCenterline AddCenteredPattern(string name, GeometryIntent patternCenter, IEnumerable<object> centerEntities, CentermarkStyle centermarkStyle = null, Layer layer = null, bool closed = false)
        {
            ManagedDrawing drawing = _parentSheet.ParentDrawing;
            NamedEntities entities = drawing.NamedEntities;
            ObjectCollection arrCenterEntities = (iLogicCentral.Instance.InventorServerObject as InventorServer).TransientObjects.CreateObjectCollection();
            foreach (object other in centerEntities)
            {
                arrCenterEntities.Add(other);
            }

            var pExisting = entities.TryGetEntity(name);
            drawing.DrawingManager.CheckDuplicateItemManage(pExisting, name);
            Transaction tranAdd = TransactionUtil.StartTxn(drawing.Document as Document, TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name), false);
            Centerline newCl = null;
            try
            {
                if (pExisting != null)
                {
                    drawing.DeleteManagedEntity(pExisting, name);
                }

                newCl = _centerlines.AddCenteredPattern(
                    patternCenter, arrCenterEntities, centermarkStyle, layer, closed);

                entities.SetName(newCl, name);
                drawing.DrawingManager.AddedItem(newCl, name);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref tranAdd);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref tranAdd, true);
            }
            return FindInOrAddToCache(newCl, name);
        }

        /// <summary>
        /// Throws ArgumentException when the name is unknown or names something other than a
        /// centerline.
        /// </summary>
        public IManagedCenterline ItemByName(string name)
        {
            var entity = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (entity == null)
                throw new ArgumentException(string.Format(Resources.DrawingExceptionMessages.CenterlineNotFound, name));
            var native = entity as Centerline;
            if (native == null)
                throw new ArgumentException(string.Format(Resources.DrawingExceptionMessages.EntityIsNotCenterline, name));
            return FindInOrAddToCache(native, name);
        }

        public IManagedCenterline ManagedItem(Centerline nativeItem)
        {
            // Centerlines without a name are not managed, so the method returns null for them.
            string name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);
            if (string.IsNullOrWhiteSpace(name))
                return null;
            return FindInOrAddToCache(nativeItem, name);
        }

        private IManagedCenterline FindInOrAddToCache(Centerline centerline, string name)
        {
            ManagedCenterline managedCl;
            if (_cache.TryGetValue(name, out managedCl) &&
                ReferenceEquals(managedCl.NativeEntity, centerline))
            {
                return managedCl;
            }
            managedCl = new ManagedCenterline(name, centerline);
            _cache[name] = managedCl;
            return managedCl;
        }

        private ObjectDefaultsStyle ActiveObjectDefaults => _drawingStyleManager.ActiveStandardStyle.ActiveObjectDefaults;

        /// <summary>
        /// A null style or layer means the active standard's centermark default. Each property is
        /// assigned only when it differs from the current value.
        /// </summary>
        private void EnsureStyleAndLayer(Centerline centerline, CentermarkStyle centermarkStyle, Layer layer)
        {
            if (centermarkStyle == null)
                centermarkStyle = ActiveObjectDefaults.CentermarkStyle;
            if (centerline.Style != centermarkStyle)
                centerline.Style = centermarkStyle;
            if (layer == null)
                layer = ActiveObjectDefaults.CentermarkLayer;
            if (centerline.Layer != layer)
                centerline.Layer = layer;
        }
    }
}
