/*
 * Wraps one MgDisposable engine object so it can sit in a using block; disposing the wrapper
 * disposes the target once, and later calls return early.
 */
using System;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
    internal partial class MisaLorDisposable<T> : IDisposable where T: MgDisposable
    {
        private bool disposed;

        public T Target { get; private set; }

        /// <summary>
        /// A null target is rejected here, so Dispose can call Target without a check.
        /// </summary>
        public MisaLorDisposable(T target)
        {
            if (null == target)
            {
                throw new ArgumentNullException("target");
            }
            Target = target;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            Target.Dispose();
            disposed = true;
        }
    }
}
