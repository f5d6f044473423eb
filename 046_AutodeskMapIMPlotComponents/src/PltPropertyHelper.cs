/*
 * Reflection helpers that read and write one property of the capture-rectangle object stored in an
 * AutoCAD drawing. GetProperty turns a lambda such as x => x.Width into a PropertyInfo, and
 * ReadAsNullable and WriteProperty then apply that PropertyInfo to the database object inside a
 * document lock and a transaction. Both report AutoCAD runtime failures through their return
 * value, null or false, instead of throwing.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Map.IM.Plot.Api;

namespace Autodesk.Map.IM.Plot.Components
{
    internal static class PltPropertyHelper<T>
    {
        /// <summary>
        /// Accepts only a lambda whose body is a direct member access; a body with a conversion,
        /// such as a lambda boxing to object, or with a method call throws
        /// InvalidOperationException, and a field access fails the cast to PropertyInfo.
        /// </summary>
        public static PropertyInfo GetProperty<TValue>(Expression<Func<T, TValue>> selector)
        {
            Expression body = selector;
            if (body is LambdaExpression)
            {
                body = ((LambdaExpression)body).Body;
            }
            switch (body.NodeType)
            {
                case ExpressionType.MemberAccess:
                    return (PropertyInfo) ((MemberExpression) body).Member;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Read property from native database opened for read operation
        /// </summary>
        public static V? ReadAsNullable<V>(PltCaptureRectangle captureRectangle,
                                         PropertyInfo mgCaptureRectangleProperty) where V : struct
        {
            // Returns null without touching the database when the rectangle is not accessible; it
            // also returns null when the id does not open as a PltMgCaptureRectangle or when
            // AutoCAD throws.
            if (!captureRectangle.IsAccessibleState)
                return default(V?);
            try
            {
                using (captureRectangle.AcadDocument.LockDocument())
                {

                    var tm = captureRectangle.AcadDocument.TransactionManager;
                    using (var tr = tm.StartTransaction())
                    {
                        PltMgCaptureRectangle mgCaptureRectangle =
                            tr.GetObject(captureRectangle.ObjectId, OpenMode.ForRead) as PltMgCaptureRectangle;
                        if (mgCaptureRectangle == null)
                        {
                            tr.Commit();
                            return default(V?);
                        }

                        // The boxed value is unboxed to V, so V must be the property's exact value
                        // type, and an InvalidCastException here is not caught; the transaction is
                        // committed on every path.
                        V value = (V)mgCaptureRectangleProperty.GetValue(mgCaptureRectangle, null);
                        tr.Commit();
                        return value;
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                return default(V?);
            }
        }

        /// <summary>
        /// Write property to native database opened for write operation
        /// </summary>
        public static bool WriteProperty<V>(V value, PltCaptureRectangle captureRectangle,
                                          PropertyInfo mgCaptureRectangleProperty)
        {
            // Set only when recording was on, so finally turns recording back on just in the case
            // where this method turned it off.
            bool? undoRecoringEnabled = null;
            try
            {
                // Avoid infinite loop in the case the objects notifies changes for each property
                using (PltCaptureRectangleUpdateLock updateLock = new PltCaptureRectangleUpdateLock(captureRectangle))
                {
                    // If the update lock is already held, the write is skipped and false is
                    // returned, which keeps change notifications from re-entering this method.
                    if (!updateLock.LockAcquired)
                        return false;
                    if (captureRectangle.AcadDocument.Database.UndoRecording)
                    {
                        captureRectangle.AcadDocument.Database.DisableUndoRecording(true);
                        undoRecoringEnabled = true;
                    }
                    using (captureRectangle.AcadDocument.LockDocument())
                    {
                        var tm = captureRectangle.AcadDocument.TransactionManager;
                        using (var tr = tm.StartTransaction())
                        {
                            PltMgCaptureRectangle mgCaptureRectangle =
                            tr.GetObject(captureRectangle.ObjectId, OpenMode.ForWrite) as PltMgCaptureRectangle;
                            // An id that does not open as a PltMgCaptureRectangle still commits
                            // and returns true.
                            if (mgCaptureRectangle != null)
                            {
                                mgCaptureRectangleProperty.SetValue(mgCaptureRectangle, value, null);
                            }
                            tr.Commit();
                        }
                    }
                }
                return true;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                // Any AutoCAD runtime exception, including one from the lock or the transaction,
                // becomes false, and finally still restores undo recording.
                return false;
            }
            finally
            {
                if (undoRecoringEnabled != null)
                    captureRectangle.AcadDocument.Database.DisableUndoRecording(false);
            }

        }
    }
}
