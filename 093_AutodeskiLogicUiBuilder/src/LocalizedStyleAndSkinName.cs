/*
 * Shows a StyleAndSkinName as localized text by looking up a resource named "Skin_" plus the skin
 * name, or "Style_" plus the style name when no skin is set. ToString throws when both names are
 * empty.
 */
using Autodesk.iLogic.UiBuilder.Properties;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder {
  public class LocalizedStyleAndSkinName : StyleAndSkinName {
    public LocalizedStyleAndSkinName() { }

    public LocalizedStyleAndSkinName(StyleAndSkinName s) {
      StyleName = s.StyleName;
      SkinName = s.SkinName;
    }

    /// <summary>
    /// Returns a plain base-type instance carrying the same two names, dropping the localized
    /// ToString.
    /// </summary>
    internal StyleAndSkinName ToStyleAndSkinName() {
      return new StyleAndSkinName(StyleName, SkinName);
    }

    string GetLocalizedName() {
      if (string.IsNullOrEmpty(SkinName) && string.IsNullOrEmpty(StyleName)) {
        throw new System.ArgumentNullException(Properties.Resources.NeitherStyleNorSkin);
      }

      var resourceName = string.IsNullOrEmpty(SkinName) ?
        "Style_" + StyleName : "Skin_" + SkinName;
      return Properties.Resources.ResourceManager.GetString(resourceName);
    }

    public override string ToString() {
      return GetLocalizedName();
    }
  }
}
