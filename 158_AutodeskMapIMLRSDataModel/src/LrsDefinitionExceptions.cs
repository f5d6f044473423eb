/*
 * Defines two exceptions for LRS definition lookups: one for creating a definition whose name or
 * prefix already exists, and one for a name or prefix that cannot be found. Each formats its own
 * resource message from the given value.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    [Serializable]
    public class LrsDefinitionAlreadyExistsException : LrsException
    {
        /// <summary>
        /// The name or prefix is the only input to the message.
        /// </summary>
        public LrsDefinitionAlreadyExistsException(string nameOrPrefix)
            : base(Resources.Exception_LRSAlreadyExists(nameOrPrefix))
        {
        }

        protected LrsDefinitionAlreadyExistsException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class LrsDefinitionNotFoundException : LrsException
    {
        /// <summary>
        /// The name or prefix is the only input to the message.
        /// </summary>
        public LrsDefinitionNotFoundException(string nameOrPrefix)
            : base(Resources.Exception_LRSDefinitionNotFound(nameOrPrefix))
        {
        }

        protected LrsDefinitionNotFoundException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
