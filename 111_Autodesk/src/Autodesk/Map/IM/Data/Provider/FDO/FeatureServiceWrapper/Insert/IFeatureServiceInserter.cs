/*
 * Defines the insert operations: a table check, preparing a reusable insert, a single-row insert
 * and a column-major bulk insert, all disposable.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Insert;

public interface IFeatureServiceInserter : System.IDisposable
{
    bool CanExecute(CommonTable table);
    void PrepareInsert(CommonTable table);
    long Execute(CommonTable table, IAttribute[] attributes, object[] values);
    long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values);
}
