namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Common
{
    /// <summary>
    /// An ADO.NET command that wraps a command of the wrapper and hands that command out.
    /// </summary>
    public interface IUnderlyingCommandGetter
    {
        System.Data.IDbCommand UnderlyingCommand { get; }
    }
}
