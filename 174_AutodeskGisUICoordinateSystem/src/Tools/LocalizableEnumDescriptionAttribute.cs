/*
 * Turns the text given to a description attribute into a localized string on first read: the text
 * is used as a key into the resources class passed in, and the value found replaces it.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    /// <summary>
    /// Provides an attribute for describing an enum value using
    /// an existing localized resource.
    /// </summary>
    internal class LocalizableEnumDescriptionAttribute : DescriptionAttribute
    {
        private readonly Type resourcesType;

        private bool isLocalized;

        public LocalizableEnumDescriptionAttribute(string description, Type resType)
            : base(description)
        {
            this.resourcesType = resType;
        }

        public override string Description
        {
            get
            {
                // Only look up the localized value once.
                if (!isLocalized)
                {
                    // Reads the static ResourceManager and Culture properties of the resources
                    // class by reflection, public or not.
                    ResourceManager resourceManager = resourcesType.InvokeMember(
                        "ResourceManager",
                        BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public,
                        null,
                        null,
                        new object[] { }) as ResourceManager;

                    CultureInfo culture = resourcesType.InvokeMember(
                        "Culture",
                        BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public,
                        null,
                        null,
                        new object[] { }) as CultureInfo;

                    // Set before the lookup, so a missing manager is never retried and the raw
                    // text is kept.
                    isLocalized = true;

                    if (resourceManager != null)
                    {
                        // A null culture makes ResourceManager use the current UI culture; an
                        // unknown key gives null, which then becomes the description.
                        DescriptionValue = resourceManager.GetString(DescriptionValue, culture);
                    }
                }

                return DescriptionValue;
            }
        }
    }
}
