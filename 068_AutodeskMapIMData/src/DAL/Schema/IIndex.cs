using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.Schema
{
    /// <summary>
    /// An index of a database table.
    /// </summary>
    public interface IIndex
    {
        ITable Table { get; }

        string Name { get; }

        IList<IAttribute> Attributes { get; }

        bool Unique { get; }

        void Drop();
    }
}
