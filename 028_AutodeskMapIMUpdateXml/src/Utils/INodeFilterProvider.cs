/*
 * Exposes a non-null predicate that tells whether a given object passes the filter.
 */
using System;


namespace Autodesk.Map.IM.Update.Xml.Utils
{
    using JetBrains.Annotations;


    public interface INodeFilterProvider
    {
        [NotNull]
        Func<object, bool> NodeFilter { get; }
    }
}
