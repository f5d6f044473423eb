/*
 * Contract for a feature item that exposes its LRS definition document and can be compared for
 * equality with other items of the same interface.
 */
using Autodesk.Map.IM.Modules.Common.API;

using System;

using Document = Autodesk.Map.IM.Data.Doc.Lrs.Lrs;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    public interface ILRSDataTable : IFeatureItem, IEquatable<ILRSDataTable>
    {
        Document LRS { get; }
    }
}
