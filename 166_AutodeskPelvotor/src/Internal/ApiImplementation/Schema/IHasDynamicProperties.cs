using System.Collections.Generic;
using System.Dynamic;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    /// <summary>
    /// A record whose fields dynamic callers read and write by name.
    /// </summary>
    public interface IHasDynamicProperties : IDynamicMetaObjectProvider
    {
        object GetProperty(string name);

        object SetProperty(string name, object value);

        IEnumerable<string> DynamicMemberNames { get; }
    }
}
