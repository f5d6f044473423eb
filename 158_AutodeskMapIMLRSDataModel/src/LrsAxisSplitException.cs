/*
 * Declares the abstract base for axis split failures and its one concrete subtype. The base
 * derives from the LRS invalid-operation exception, so callers can catch split errors specifically
 * or as invalid operations.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    /// <summary>
    /// Base Exception class for all AxisSplit Operations Errors
    /// </summary>
    [Serializable]
    public abstract class LrsAxisSplitException : LrsInvalidOperationException
    {
        protected LrsAxisSplitException([NotNull] string message) : base(message) { }

        protected LrsAxisSplitException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class CannotSplitAxisException : LrsAxisSplitException
    {
        /// <summary>
        /// Callers supply the whole message text, since no resource formatting happens here.
        /// </summary>
        public CannotSplitAxisException([NotNull] string message) : base(message) { }

        /// <summary>
        /// This serialization constructor is public, unlike the protected one on its base.
        /// </summary>
        public CannotSplitAxisException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
