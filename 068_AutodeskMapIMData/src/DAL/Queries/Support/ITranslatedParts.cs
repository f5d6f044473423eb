using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// An expression as a translator made it; what it holds is known to that translator.
    /// </summary>
    public interface ITranslatedExpression
    {
    }

    /// <summary>
    /// A condition as a translator made it; what it holds is known to that translator.
    /// </summary>
    public interface ITranslatedCondition
    {
    }
}

namespace Autodesk.Map.IM.Data.DAL.Queries
{
    /// <summary>
    /// A query translated for one connection, ready to run.
    /// </summary>
    public interface ITranslatedQuery
    {
        Connection Connection { get; }

        IEnumerable<Record> Execute();

        IEnumerable<Record> Execute(params Parameter.PValue[] values);
    }
}
