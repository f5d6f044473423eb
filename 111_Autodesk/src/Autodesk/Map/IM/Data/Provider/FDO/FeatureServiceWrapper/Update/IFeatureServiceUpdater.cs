/*
 * Defines the update operations: a table check, a single update of attribute values under a
 * parameterized condition, and a bulk form taking jagged value arrays.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Update;

using System.Collections.Generic;

public interface IFeatureServiceUpdater
{
    bool CanExecute(CommonTable table);
    long Execute(CommonTable table, IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters);
    long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters);
}
