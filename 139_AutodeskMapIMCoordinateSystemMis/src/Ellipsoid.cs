/*
 * Holds an ellipsoid's name, optional description and axis, flattening and eccentricity values as
 * plain properties with internal setters, so only this assembly fills them in.
 */
using System;
using Autodesk.Map.IM.CoordinateSystem.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
    public class Ellipsoid : IEllipsoid
    {
        private bool disposed;

        internal Ellipsoid()
        {
        }

        [CanBeNull]
        public string Description { get; internal set; }

        public double FlatteningRatio { get; internal set; }

        public double Eccentricity { get; internal set; }

        [NotNull]
        public string Name { get; internal set; }

        public double SemiMajorAxis { get; internal set; }

        public double SemiMinorAxis { get; internal set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing: it only sets the flag, and later calls leave it set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
