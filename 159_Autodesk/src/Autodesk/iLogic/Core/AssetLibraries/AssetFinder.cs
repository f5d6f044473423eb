namespace Autodesk.iLogic.Core.AssetLibraries
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using Autodesk.iLogic.Core.Resources;
  using Autodesk.iLogic.Core.Utility;
  using Autodesk.iLogic.Types;
  using Inventor;

  internal static class AssetFinder
  {
    /// <summary>
    /// Maps library display names, ignoring case, to internal library keys; used only when lookup
    /// by the given name fails.
    /// </summary>
    private static readonly Dictionary<string, string> KnownLibraries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
      {"Autodesk Material Library",       "AD121259-C03E-4A1D-92D8-59A22B4807AD"},
      {"Autodesk Appearance Library",     "314DE259-5443-4621-BFBD-1730C6CC9AE9"},
      {"Inventor Material Library",       "AFEFC330-5E61-4E24-814F-AE810148B79D"},
    };

    private static AssetLocalizedNameManager _assetLocalizedNameManager;

    /// <summary>
    /// Search order: the document by name, the document by localized name, the named library, the
    /// known-library alias, then the library by localized name. A library hit is copied into
    /// rootDoc, so later calls find it in the document.
    /// </summary>
    internal static AssetWrapper GetAppearanceAsset(InventorServerObject app, AssemblyDocument rootDoc, string assetName, string libraryName, string languageName)
    {
      // Check for the asset in the document
      AssetsEnumerator appearanceAssets = rootDoc.AppearanceAssets;
      try
      {
        // Is the asset in the current document?
        return new AssetWrapper(appearanceAssets[assetName]);
      }
      catch
      {
        // Does an asset exist with this localized name?
        if (LookForLocalizedNames(languageName))
        {
          // Internal names are collected so the localized name can be matched only against assets
          // actually in the document.
          var internalAssetNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
          foreach (Asset asset in appearanceAssets)
            internalAssetNames.Add(asset.Name);
          var localInternalAssetName = AssetLocalizedNameManager.FindInternalName(assetName, internalAssetNames, languageName);

          if (!string.IsNullOrEmpty(localInternalAssetName))
          {
            try
            {
              return new AssetWrapper(appearanceAssets[localInternalAssetName]);
            }
            catch {/*   Nothing, keep going */}
          }
        }

        // No asset inside the file. If no library was specified, stop here.
        if (string.IsNullOrWhiteSpace(libraryName))
          throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.AppearanceIsNotInDocument, "GetAppearanceAsset", assetName, rootDoc.DisplayName));
      }

      // try to find the library
      AssetLibrary library = null;
      try
      {
        library = app.AssetLibraries[libraryName];
      }
      catch { }// allow the "knownLibraries" syntax to give a result of "null" for this variable

      // A failed indexer leaves library null, so the alias table is tried next.
      if (library == null)
      {
        string realLibraryName;
        KnownLibraries.TryGetValue(libraryName, out realLibraryName);
        if (!string.IsNullOrEmpty(realLibraryName))
        {
          try
          {
            library = app.AssetLibraries[realLibraryName];
          }
          catch { }
        }
      }

      if (library == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.AssetLibraryNotFound, "GetAppearanceAsset", libraryName));

      // find the asset in the library
      AppearanceAsset assetInLibrary = null;
      try
      {
        assetInLibrary = library.AppearanceAssets[assetName];
      }
      catch { }

      // find the asset in the library using a localized name
      if (assetInLibrary == null && LookForLocalizedNames(languageName))
      {
        var localInternalAssetName = AssetLocalizedNameManager.FindInternalName(assetName, library, languageName);
        if (!string.IsNullOrEmpty(localInternalAssetName))
        {
          try
          {
            assetInLibrary = library.AppearanceAssets[localInternalAssetName];
          }
          catch { }
        }
      }

      if (assetInLibrary == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.AppearanceIsNotInLibrary, "GetAppearanceAsset", assetName, libraryName));

      // copy the asset to the assembly and return it
      return new AssetWrapper(assetInLibrary.CopyTo(rootDoc));
    }

    /// <summary>
    /// Created lazily on first use and then shared by all calls; no locking, so concurrent first
    /// use may build more than one.
    /// </summary>
    private static AssetLocalizedNameManager AssetLocalizedNameManager
    {
      get
      {
        if (_assetLocalizedNameManager == null)
          _assetLocalizedNameManager = new AssetLocalizedNameManager(iLogicCentral.Instance.InventorServerObject);
        return _assetLocalizedNameManager;
      }
    }

    /// <summary>
    /// Prepares the inputted langauge name, and determines whether this name requires lookups for translated asset names.
    /// </summary>
    private static bool LookForLocalizedNames(string languageName)
    {
      languageName = AssetLocalizedNameManager.TrimLanguageName(languageName);
      if (string.IsNullOrEmpty(languageName))
        return false;

      // The system language does not require these lookups.
      return !string.Equals(LanguageUtil.SystemLanguage, languageName, StringComparison.OrdinalIgnoreCase);
    }
  }
}
