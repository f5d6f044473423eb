using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    /// <summary>
    /// The layout of an explorer's feature containers under a feature-container profile: whether each container
    /// is shown and expanded, its height and its place, kept in the document's user settings under the profile's
    /// name and found again by the container's name (the electric explorer (076) saves it before switching
    /// profiles and applies it after).
    /// </summary>
    public static class FeatureContainersProfile
    {
        private const string ThemePrefix = "FeatureContainersProfile.";

        /// <summary>Writes the state of the containers to the profile.</summary>
        public static void SaveStateToProfile(string profileName, Document document, List<IFeatureContainer> containers)
        {
            Database settings = document.Settings;
            string theme = ThemePrefix + profileName;
            foreach (IFeatureContainer container in containers)
            {
                settings.Write(theme, container.Name + ".Visible", Dependency.CurrentUser, container.Visible.ToString(CultureInfo.InvariantCulture));
                settings.Write(theme, container.Name + ".Expanded", Dependency.CurrentUser, container.Expanded.ToString(CultureInfo.InvariantCulture));
                settings.Write(theme, container.Name + ".Height", Dependency.CurrentUser, container.Height.ToString(CultureInfo.InvariantCulture));
                settings.Write(theme, container.Name + ".DisplayIndex", Dependency.CurrentUser, container.DisplayIndex.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Gives the containers the state the profile holds for them; a container it holds none for stays as it is.</summary>
        public static void ApplyProfile(string profileName, Document document, List<IFeatureContainer> containers)
        {
            Database settings = document.Settings;
            string theme = ThemePrefix + profileName;
            foreach (IFeatureContainer container in containers)
            {
                bool storedState;
                int number;
                if (bool.TryParse(settings.ReadString(theme, container.Name + ".Visible", Dependency.CurrentUser, null), out storedState))
                {
                    container.Visible = storedState;
                }
                if (bool.TryParse(settings.ReadString(theme, container.Name + ".Expanded", Dependency.CurrentUser, null), out storedState))
                {
                    container.Expanded = storedState;
                }
                if (int.TryParse(settings.ReadString(theme, container.Name + ".Height", Dependency.CurrentUser, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    container.Height = number;
                }
                if (int.TryParse(settings.ReadString(theme, container.Name + ".DisplayIndex", Dependency.CurrentUser, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    container.DisplayIndex = number;
                }
            }
        }
    }
}
