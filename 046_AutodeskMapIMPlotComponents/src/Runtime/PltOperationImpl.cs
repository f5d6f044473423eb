/*
 * A plot operation that carries only a caption and is equal only to itself. Two instances with the
 * same caption are different operations.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// This is the canonical implementation of IPltOperation.  
    /// There may be other implementations; alternative constructors 
    /// or factory methods could be used to create them.
    /// </summary>
    public class PltOperationImpl : IPltOperation, IEquatable<IPltOperation>
    {
        private string caption;


        public PltOperationImpl(string caption)
        {
            if (caption == null) throw new ArgumentNullException("caption");
            // Both null and empty captions are rejected, so Caption is never empty.
            if (caption.Length == 0) throw new ArgumentException("Parameter must not be an empty string", "caption");
            this.caption = caption;
        }

        #region IPltOperation Members

        public string Caption
        {
            get { return caption; }
        }

        #endregion

        #region IEquatable<IPltOperation> Members
        public override int GetHashCode()
        {
            // The object's identity-based hash matches the reference equality used below.
            return base.GetHashCode();
        }

        public override bool Equals(object other)
        {
            // Anything that is not an IPltOperation becomes null through as, so the result is
            // false.
            return Equals(other as IPltOperation);
        }

        public bool Equals(IPltOperation other)
        {
            // Only reference identity is compared, and the caption is ignored.
            return other != null && EqualityComparers.ReferenceEqualityComparer<IPltOperation>.Instance.Equals(other, this);
        }
        #endregion
    }
}
