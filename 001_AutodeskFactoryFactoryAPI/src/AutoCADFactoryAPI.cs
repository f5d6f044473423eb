/*
 * Resolves an asset moniker string to the ObjectId of that asset's block in an AutoCAD document.
 * The moniker is parsed into an asset id, and its GUID is used to find the asset family through
 * the asset data service. The family's DWG file path and the variant name feed an asset instance,
 * which then reports the block id. Bad input, an unknown family or a missing DWG path each raise
 * FactoryApiException with a localized message.
 */
namespace Autodesk.Factory.FactoryAPI
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.Factory.AutoCAD.Core.DwgResources;
    using Autodesk.Factory.AutoCAD.Runtime.Entities;
    using Autodesk.Factory.Core.AssetService.Objects;
    using Autodesk.Factory.FactoryApiCurrency;
    using Autodesk.Factory.FactoryAPI.Properties;
    using System;
    using System.Globalization;

    public static class AutoCADFactoryAPI
    {
        public static ObjectId GetAssetBlock(Document document, string assetMoniker)
        {
            #region "Input validation"
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (string.IsNullOrEmpty(assetMoniker))
            {
                throw new ArgumentNullException("assetMoniker");
            }

            ApiAssetId apiAssetId = null;
            // Any exception during parsing, including the explicit one for a null result, is
            // replaced by a FactoryApiException with the invalid-input message, so a bad moniker
            // reaches callers as that one type.
            try
            {
                apiAssetId = ApiAssetId.ReadFromString(assetMoniker);
                if (apiAssetId == null)
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception)
            {
                throw new FactoryApiException(string.Format(CultureInfo.CurrentCulture, Autodesk.Factory.FactoryAPI.Properties.Resources.InvalidAssetInfoInput));
            }
            #endregion

            // A new AssetDataService is created on every call, and the family is looked up through
            // its AssetDataSources.
            var adsObj = new AssetDataService();
            var sourcesObj = adsObj.AssetDataSources;
            Guid assetIdGuid = new Guid(apiAssetId.ID);
            var family = sourcesObj.GetFamilyById(assetIdGuid);

            if (family == null)
            {
                throw new FactoryApiException(string.Format(CultureInfo.CurrentCulture, Autodesk.Factory.FactoryAPI.Properties.Resources.MissingAsset, apiAssetId.Name));
            }

            string filePath = family.DwgFilePath;

            // A family without a DWG path has no 2D representation, so no block can be made from
            // it.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new FactoryApiException(string.Format(CultureInfo.CurrentCulture, Autodesk.Factory.FactoryAPI.Properties.Resources.Missing2DAssetRepresentation, apiAssetId.Name));
            }

            var blockRef = new AssetInstance(document, filePath);
            // Perform some initialization of the asset data context
            blockRef.AssetContext = new AssetInstanceContext();
            blockRef.AssetContext.AssetFamily = family;
            blockRef.AssetContext.HasParameters = false;
            blockRef.AssetContext.AssetParameters = string.Empty;
            // A null or empty variant name becomes string.Empty, so ActiveAssetVariant is never
            // left null.
            if (!string.IsNullOrEmpty(apiAssetId.VariantName))
            {
                blockRef.AssetContext.ActiveAssetVariant = apiAssetId.VariantName;
            }
            else
            {
                blockRef.AssetContext.ActiveAssetVariant = string.Empty;
            }

            // The id comes from the instance built above, after its context has been filled in.
            return blockRef.GetAssetBlockId();
        }
    }
}
