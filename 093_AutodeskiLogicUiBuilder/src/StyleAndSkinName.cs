/*
 * Pairs a form's style name with an optional skin name, gets a localized display name from the
 * resource file, and compares by value over both names. ToString builds a resource key from
 * "Skin_" plus the skin name when a skin is set, otherwise from "Style_" plus the style name.
 */
using Autodesk.iLogic.UiBuilder.Properties;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Store all data about a form's style in one object.
    /// </summary>
    public class StyleAndSkinName
    {
        public string StyleName { get; set; }
        public string SkinName { get; set; }

        public StyleAndSkinName()
        {
            // Only the style gets a default here; SkinName stays null, so the display name comes
            // from the "Style_Default" key.
            this.StyleName = "Default";
        }

        public StyleAndSkinName(string styleName)
        {
            this.StyleName = styleName;
        }

        public StyleAndSkinName(string styleName, string skinName)
        {
            this.StyleName = styleName;
            this.SkinName = skinName;
        }

        private string GetLocalizedName()
        {
            // Get the name for the resource file.
            string resourceName;
            // An empty skin name counts as no skin, the same as null.
            if (string.IsNullOrEmpty(this.SkinName))
            {
                resourceName = ("Style_" + this.StyleName);
            }
            else
            {
                resourceName = "Skin_" + this.SkinName;
            }

            // Look it up in the resource file
            return Properties.Resources.ResourceManager.GetString(resourceName);
        }

        /// <summary>
        /// ResourceManager.GetString returns null when no resource has the key, so this can return
        /// null.
        /// </summary>
        public override string ToString()
        {
            return this.GetLocalizedName();
        }

        public override bool Equals(object obj)
        {
            var other = obj as StyleAndSkinName;
            if (other != null)
            {
                return this.StyleName == other.StyleName 
                    && this.SkinName == other.SkinName;
            }

            // Any object that is not a StyleAndSkinName, including null, falls back to reference
            // equality, which is false here.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Null names add zero, so instances that Equals treats as equal get the same hash;
            // swapping the style and skin names also gives the same hash.
            int hashCode = (this.StyleName != null) ? this.StyleName.GetHashCode() : 0;
            hashCode += (this.SkinName != null) ? this.SkinName.GetHashCode() : 0;
            return hashCode;
        }
    }
}
