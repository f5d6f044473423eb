using System;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// One asset of the catalog: its id, name and the drawing that holds its 2D block.
    /// </summary>
    public class AssetFamily
    {
        public AssetFamily(Guid id, string name, string dwgFilePath)
        {
            Id = id;
            Name = name;
            DwgFilePath = dwgFilePath;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>The full path of the asset's drawing; empty when the asset has no 2D representation.</summary>
        public string DwgFilePath { get; private set; }
    }
}
