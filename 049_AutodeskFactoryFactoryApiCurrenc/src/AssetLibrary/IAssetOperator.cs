/*
 * Declares file operations on assets: updating OLE links after an asset rename, renaming DWG
 * blocks through an old-to-new name map, and reading a connector class.
 */
using System.Collections.Generic;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    public interface IAssetOperator
    {
        bool UpdateAssetOLELinks(string componentFilePath, string oldAssetName);
        void RenameBlocks(string dwgFilePath, string newFamilyId, IDictionary<string, string> oldBlockNamesToNewBlockNames);
        string GetConnectorClass(string componentFilePath);
    }
}
