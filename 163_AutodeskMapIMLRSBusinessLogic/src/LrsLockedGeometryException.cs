/*
 * Declares a serializable LrsException subtype that carries only a message.
 */
using Autodesk.Map.IM.Data.Doc.Lrs;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    [Serializable]
    public class LrsLockedGeometryException : LrsException
    {
        /// <summary>
        /// Message must be non-null and goes unchanged to the base constructor.
        /// </summary>
        public LrsLockedGeometryException([NotNull] string message) : base(message) { }
    }
}
