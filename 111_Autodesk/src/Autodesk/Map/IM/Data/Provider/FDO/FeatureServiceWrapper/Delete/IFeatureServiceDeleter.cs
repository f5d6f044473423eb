/*
 * Defines the delete operations a feature service wrapper offers: a check whether a table can be
 * handled, a single delete and a per-row bulk delete.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Delete;

using System.Collections.Generic;

public interface IFeatureServiceDeleter
{
    bool CanExecute(CommonTable table);
    long Execute(CommonTable table, string condition, ICollection<DataParameter> parameters);
    long ExecuteBulk(CommonTable table, string condition, ICollection<DataParameter> parameters);
}
