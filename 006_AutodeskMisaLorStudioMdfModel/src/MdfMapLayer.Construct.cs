/*
 * Builds a wrapper over a new native MapLayer that NewLayer fills with the given name and layer
 * resource id.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfMapLayer
    {
        public MdfMapLayer(string name, string layerResourceId)
            : this(NewLayer(MdfModel.Native.New<MdfModel.MapLayer>(), name, layerResourceId))
        {
        }
    }
}
