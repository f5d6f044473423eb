/*
 * Base class for vertices and edges: it wraps a non-null payload, compares and hashes by that
 * payload, and follows the dispose pattern, leaving the actual cleanup to the subclass's
 * Dispose(bool).
 */
using System;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;


namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{

    public abstract class GraphElement<T> : IDisposable
    {
        private T payload;
        private bool isDisposed;

        protected abstract void Dispose(bool disposedStatus);


        public GraphElement(T payload)
        {
            if (payload == null)
                throw new ArgumentNullException();

            Payload = payload;
        }

        ~GraphElement()
        {
            Dispose(false);
        }

        
        public T Payload {
            get { return this.payload; }
            private set { this.payload = value; }
        }


        protected bool IsDisposed
        {
            get { return this.isDisposed; }
            set { this.isDisposed = value; }
        }
        
        /// <summary>
        /// Two elements are equal only when they have the same runtime type and equal payloads, so
        /// a vertex never equals an edge with the same payload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            return Payload.Equals(((GraphElement<T>)obj).Payload);
        }
        
        public override int GetHashCode()
        {
            return Payload.GetHashCode();
        }

        
        /// <summary>
        /// After explicit disposal the finalizer is suppressed, so Dispose(false) runs only for
        /// objects that were never disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
