using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// The asset families of the catalog file, found by id.
    /// </summary>
    public class AssetDataSources
    {
        private readonly Dictionary<Guid, AssetFamily> families = new Dictionary<Guid, AssetFamily>();

        internal AssetDataSources(string catalogPath)
        {
            if (!File.Exists(catalogPath))
                return;
            string folder = Path.GetDirectoryName(catalogPath);
            foreach (XElement element in XDocument.Load(catalogPath).Root.Elements("Family"))
            {
                string dwgFilePath = (string)element.Attribute("DwgFilePath");
                if (!string.IsNullOrEmpty(dwgFilePath))
                    dwgFilePath = Path.Combine(folder, dwgFilePath);
                var family = new AssetFamily(new Guid((string)element.Attribute("Id")), (string)element.Attribute("Name"), dwgFilePath);
                families[family.Id] = family;
            }
        }

        /// <summary>Returns the family with the given id, or null when the catalog has none.</summary>
        public AssetFamily GetFamilyById(Guid id)
        {
            AssetFamily family;
            families.TryGetValue(id, out family);
            return family;
        }
    }
}
