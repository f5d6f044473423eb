using System.Data;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// A connection that names the feature source it is connected to.
    /// </summary>
    public interface IConnectionFeatureSource
    {
        string FeatureSource { get; }
    }

    /// <summary>
    /// A connection that keeps a stack of its open transactions; an ended transaction takes itself
    /// off the stack.
    /// </summary>
    internal interface IRemoveTransaction
    {
        void RemoveTransaction(IDbTransaction transaction);
    }

    /// <summary>
    /// A command that reads its rows in batches of the given size.
    /// </summary>
    public interface IFetchSize
    {
        int FetchSize { get; set; }
    }
}
