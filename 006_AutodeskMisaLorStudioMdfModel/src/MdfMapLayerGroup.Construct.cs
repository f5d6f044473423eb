/*
 * Builds a wrapper over a new native MapLayerGroup that NewGroup names.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfMapLayerGroup
    {
        public MdfMapLayerGroup(string name) : this(NewGroup<MdfModel.MapLayerGroup>(name))
        {
        }
    }
}
