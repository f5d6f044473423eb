using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Splits a condition into several, as the query translator of a provider allows.
    /// </summary>
    public delegate IEnumerable<Condition> SplitDelegate(IQueryTranslator translator, object[] arguments);

    /// <summary>
    /// Adds an expression to the columns read for client-side work; returns its index in the record.
    /// </summary>
    public delegate int AddExpression(ITranslatedExpression expression);

    /// <summary>
    /// Decides on the client whether a record passes (null: unknown).
    /// </summary>
    public delegate bool? ClientSideFilter(Record record);

    /// <summary>
    /// Makes a client-side filter, registering the columns it reads.
    /// </summary>
    public delegate ClientSideFilter CreateClientSideFilter(AddExpression addExpression);

    /// <summary>
    /// Computes a value on the client from a record (a null record asks an aggregate for its result).
    /// </summary>
    public delegate object ClientSideTransformation(Record record, int index);

    /// <summary>
    /// Makes a client-side transformation, registering the columns it reads.
    /// </summary>
    public delegate ClientSideTransformation CreateClientSideTransformation(AddExpression addExpression);

    /// <summary>
    /// Gives the SQL builder of the dialect being translated.
    /// </summary>
    public delegate ISqlBuilder GetSqlBuilderDelegate();

    /// <summary>
    /// Sort direction of an order-by item.
    /// </summary>
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
