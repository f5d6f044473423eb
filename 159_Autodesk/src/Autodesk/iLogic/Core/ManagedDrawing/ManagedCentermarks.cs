/*
 * Creates and looks up centermarks on one sheet by name, using the parent drawing's named entities
 * as the source of truth. Each Add variant looks up the name and checks it for duplicates before
 * opening a transaction. Inside the transaction it either reuses a compatible existing centermark,
 * correcting its style and layer, or deletes the existing entity and creates a new native one. The
 * new centermark is then named and registered with the drawing manager. On failure the transaction
 * is aborted and the exception rethrown, and EndTxn runs in finally on every path. Every method
 * returns a wrapper from a name-keyed cache, so repeated lookups of an unchanged centermark return
 * the same object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing;

[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Logging only")]
[SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "Don't know why")]
internal class ManagedCentermarks : IManagedCentermarks
{
    /// <summary>
    /// Keys compare case-insensitively, so "CM1" and "cm1" share one entry; an entry is replaced
    /// when the native object stored under that name changes.
    /// </summary>
    private readonly Dictionary<string, ManagedCentermark> _cache = new(StringComparer.OrdinalIgnoreCase);
    private readonly Inventor.Centermarks _centermarks;

    private readonly ManagedSheet _parentSheet;
    private readonly DrawingStylesManager _drawingStyleManager;

    internal ManagedCentermarks(Inventor.Centermarks centermarks, ManagedSheet parentSheet)
    {
        _centermarks = centermarks;
        _parentSheet = parentSheet;
        // The styles manager is taken once from the parent drawing's document; the defaults it
        // exposes are still read fresh on every use through ActiveObjectDefaults.
        _drawingStyleManager = parentSheet.ParentDrawing.Document.StylesManager;
    }

    internal ManagedSheet ParentSheet
    {
        get
        {
            return _parentSheet;
        }
    }

    /// <inheritdoc />
    public Inventor.Centermarks NativeEntity
    {
        get
        {
            return _centermarks;
        }
    }

    /// <inheritdoc />
    public IManagedCentermark Add(
        string name,
        GeometryIntent intent,
        bool extensionLinesVisible = true,
        bool atPunchCenter = true,
        CentermarkStyle? centermarkStyle = null,
        Layer? layer = null)
    {
        var drawing = _parentSheet.ParentDrawing;
        var namedEntities = drawing.NamedEntities;
        var existingEntity = namedEntities.TryGetEntity(name);
        // The duplicate check runs before the transaction starts, so an exception thrown here
        // leaves no transaction to abort.
        drawing.DrawingManager.CheckDuplicateItemManage(existingEntity, name);
        var transaction = global::iLogic.TransactionUtil.StartTxn(
            drawing.Document as Document,
            global::iLogic.TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name),
            false);
        // Stays null only if an exception is thrown, and that path rethrows, so it is assigned by
        // the time the final return is reached.
        Inventor.Centermark? inventorItem = null;

        try
        {
            if (existingEntity is not null)
            {
                if (existingEntity is not Inventor.Centermark existingCentermark)
                {
                    // Thrown inside try, so a name held by some other kind of entity aborts the
                    // transaction instead of leaving it open.
                    throw new Exception(string.Format(DrawingExceptionMessages.EntityIsNotCentermark, name));
                }

                // Reuse needs all three to match: still attached, same geometry, and the same
                // punch or non-punch type. For example, an existing punch centermark requested
                // with atPunchCenter false fails the check and is deleted and recreated.
                if (existingCentermark.Attached
                    && intent.Geometry.Equals(existingCentermark.AttachedEntity)
                    && atPunchCenter == (existingCentermark.CentermarkType == CentermarkTypeEnum.kCentermarkAtPunch))
                {
                    // Note:  centermarkStyle and layer will be assigned by Add() for new items only, so we'll check that here
                    if (existingCentermark.ExtensionLinesVisible != extensionLinesVisible)
                    {
                        existingCentermark.ExtensionLinesVisible = extensionLinesVisible;
                    }

                    // Style and layer are only passed to the native Add for new centermarks, so a
                    // reused one is brought into line here.
                    EnsureStyleAndLayer(existingCentermark, centermarkStyle, layer);
                    drawing.DrawingManager.AddedItem(existingCentermark, name);
                    // Returning from inside try still runs the finally block, so the transaction
                    // is ended on this path too.
                    return FindInOrAddToCache(existingCentermark, name);
                }

                // When name conflict without parameters compatibility we recreate the object
                drawing.DeleteManagedEntity(existingEntity, name);
            }

            // Null style or layer is passed straight through to the native Add, which then decides
            // what to use.
            inventorItem = _centermarks.Add(
                intent,
                extensionLinesVisible,
                atPunchCenter,
                centermarkStyle,
                layer
            );

            // The name is attached before the item is registered, so that a later
            // TryGetEntity(name) finds this centermark.
            namedEntities.SetName(inventorItem, name);
            drawing.DrawingManager.AddedItem(inventorItem, name);
        }
        catch
        {
            global::iLogic.TransactionUtil.AbortTxn(ref transaction);
            // Plain throw keeps the original exception and stack trace for the caller.
            throw;
        }
        finally
        {
            global::iLogic.TransactionUtil.EndTxn(ref transaction, true);
        }

        return FindInOrAddToCache(inventorItem, name);
    }

    /// <inheritdoc />
    public IManagedCentermark AddByCenterOfGravity(
        string name,
        DrawingView drawingView,
        CentermarkStyle? centermarkStyle = null,
        Layer? layer = null)
    {
        var drawing = _parentSheet.ParentDrawing;
        var namedEntities = drawing.NamedEntities;
        var existingEntity = namedEntities.TryGetEntity(name);
        drawing.DrawingManager.CheckDuplicateItemManage(existingEntity, name);
        var transaction = global::iLogic.TransactionUtil.StartTxn(
            drawing.Document as Document,
            global::iLogic.TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name),
            false);
        Inventor.Centermark? inventorItem = null;

        try
        {
            if (existingEntity is not null)
            {
                if (existingEntity is not Inventor.Centermark existingCentermark)
                {
                    throw new Exception(string.Format(DrawingExceptionMessages.EntityIsNotCentermark, name));
                }

                // Only a centermark of center-of-gravity type attached to this same view is
                // reused; this overload takes no extension-line argument, so that setting is left
                // as it is.
                if (existingCentermark.Attached
                    && existingCentermark.CentermarkType == CentermarkTypeEnum.kCentermarkAtCenterOfGravity
                    && drawingView.Equals(existingCentermark.AttachedEntity))
                {
                    // Note:  centermarkStyle and layer will be assigned by Add() for new items only, so we'll check that here
                    EnsureStyleAndLayer(existingCentermark, centermarkStyle, layer);
                    drawing.DrawingManager.AddedItem(existingCentermark, name);
                    return FindInOrAddToCache(existingCentermark, name);
                }

                // When name conflict without parameters compatibility we recreate the object
                drawing.DeleteManagedEntity(existingEntity, name);
            }

            // The native call places the centermark for the view, so no geometry intent is needed
            // here.
            inventorItem = _centermarks.AddByCenterOfGravity(
                drawingView,
                centermarkStyle,
                layer
            );

            namedEntities.SetName(inventorItem, name);
            drawing.DrawingManager.AddedItem(inventorItem, name);
        }
        catch
        {
            global::iLogic.TransactionUtil.AbortTxn(ref transaction);
            throw;
        }
        finally
        {
            global::iLogic.TransactionUtil.EndTxn(ref transaction, true);
        }

        return FindInOrAddToCache(inventorItem, name);
    }

    /// <inheritdoc />
    public IManagedCentermark AddByWorkFeature(
        string name,
        object workFeature,
        DrawingView drawingView,
        CentermarkStyle? centermarkStyle = null,
        Layer? layer = null)
    {
        var drawing = _parentSheet.ParentDrawing;
        var namedEntities = drawing.NamedEntities;
        var existingEntity = namedEntities.TryGetEntity(name);
        drawing.DrawingManager.CheckDuplicateItemManage(existingEntity, name);
        var transaction = global::iLogic.TransactionUtil.StartTxn(
            drawing.Document as Document,
            global::iLogic.TransactionUtil.MethodTransactionName(this, MethodBase.GetCurrentMethod().Name),
            false);
        Inventor.Centermark? inventorItem = null;

        try
        {
            // Unlike the other Add methods, this one does not check the entity's type, so whatever
            // entity holds the name is deleted.
            if (existingEntity is not null)
            {
                // Note: we don't know how to check extent for WorkFeature to reuse it, so compatibility mode always
                // results in removal/recreation of the centermark
                drawing.DeleteManagedEntity(existingEntity, name);
            }

            inventorItem = _centermarks.AddByWorkFeature(
                workFeature,
                drawingView,
                centermarkStyle,
                layer
            );

            namedEntities.SetName(inventorItem, name);
            drawing.DrawingManager.AddedItem(inventorItem, name);
        }
        catch
        {
            global::iLogic.TransactionUtil.AbortTxn(ref transaction);
            throw;
        }
        finally
        {
            global::iLogic.TransactionUtil.EndTxn(ref transaction, true);
        }

        return FindInOrAddToCache(inventorItem, name);
    }

    /// <inheritdoc />
    public IManagedCentermark ItemByName(string name)
    {
        // Lookup only: no transaction is opened and nothing is registered with the drawing
        // manager.
        var namedEntities = _parentSheet.ParentDrawing.NamedEntities;
        var existingEntity = namedEntities.TryGetEntity(name);

        if (existingEntity is null)
        {
            // ArgumentException is used for both lookup failures here, while the Add methods throw
            // a plain Exception for a wrong entity type.
            throw new ArgumentException(string.Format(DrawingExceptionMessages.CentermarkNotFound, name));
        }

        if (existingEntity is not Inventor.Centermark existingCentermark)
        {
            throw new ArgumentException(string.Format(DrawingExceptionMessages.EntityIsNotCentermark, name));
        }

        return FindInOrAddToCache(existingCentermark, name);
    }

    /// <inheritdoc />
    public IManagedCentermark? ManagedItem(Inventor.Centermark nativeItem)
    {
        // Centermarks without a name, or whose name is only whitespace, are not managed, so null
        // is returned for them.
        string? nameFromNamedEntities = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);

        if (string.IsNullOrWhiteSpace(nameFromNamedEntities))
        {
            return null;
        }

        // The whitespace check above guarantees a non-null value, which is why the null-forgiving
        // operator is safe here.
        var name = nameFromNamedEntities!;
        return FindInOrAddToCache(nativeItem, name);
    }

    /// <summary>
    /// Returns the cached wrapper only if it wraps this exact native object. For example, after
    /// "CM1" is deleted and recreated, the new native centermark differs from the cached one, so a
    /// new wrapper replaces the old entry.
    /// </summary>
    private IManagedCentermark FindInOrAddToCache(Inventor.Centermark centermark, string name)
    {
        // == on these interface types compares references, not centermark properties.
        if (_cache.TryGetValue(name, out var cached) && cached.NativeEntity == centermark)
        {
            return cached;
        }

        var newManaged = new ManagedCentermark(name, centermark);
        _cache[name] = newManaged;
        return newManaged;
    }

    private ObjectDefaultsStyle ActiveObjectDefaults
    {
        get
        {
            // Read on every access, so a change to the active standard after construction is
            // picked up.
            return _drawingStyleManager.ActiveStandardStyle.ActiveObjectDefaults;
        }
    }

    /// <summary>
    /// A null argument means "use the active default", so a reused centermark whose style was
    /// changed by hand is reset to the default style when the caller passes no style.
    /// </summary>
    private void EnsureStyleAndLayer(Inventor.Centermark centermark, CentermarkStyle? centermarkStyle, Layer? layer)
    {
        centermarkStyle ??= ActiveObjectDefaults.CentermarkStyle;

        if (centermark.Style != centermarkStyle)
        {
            centermark.Style = centermarkStyle;
        }

        layer ??= ActiveObjectDefaults.CentermarkLayer;

        // The layer is assigned only when it differs from the current one, so the centermark is
        // left untouched when it already matches.
        if (centermark.Layer != layer)
        {
            centermark.Layer = layer;
        }
    }
}
