/*
 * Defines a general LRS exception for operations that cannot be performed, carrying a
 * caller-supplied message.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    [Serializable]
    public class LrsInvalidOperationException : LrsException
    {
        public LrsInvalidOperationException([NotNull] string message) : base(message) {}

        public LrsInvalidOperationException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
