/*
 * Declares the spatial settings the data model uses: a settable dimension, a read-only 3D flag,
 * the coordinate system, setting properties grouped under an int key, a default lookup by
 * attribute name, and an untyped copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.Sys
{
    /// <summary>
    /// What the data model asks of the provider's SpatialSettings.
    /// </summary>
    public interface ISpatialSettings
    {
        int Dimension { get; set; }
        /// <summary>
        /// Has no setter, so unlike Dimension it cannot be changed through this interface.
        /// </summary>
        bool Supports3D { get; }
        Graphic.ICsDescription CoordinateSystem { get; set; }
        IDictionary<int, List<SpatialSettingProperty>> GetSpatialSettingProperties();
        object GetDefaultValue(string attributeName, out IList<object> defaultValues);
        object Clone();
    }
}
