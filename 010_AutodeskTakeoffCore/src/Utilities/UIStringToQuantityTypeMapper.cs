/*
 * Converts a quantity label shown in the UI into an eQuantity value, and the result depends on the
 * kind of takeoff item. A static constructor builds three dictionaries, one each for linear, area
 * and count items, keyed by localized resource strings. GetValue chooses a dictionary by item type
 * and looks up the label, returning eQuantity.NONE when nothing matches. The same label can give
 * different results: the area string yields Lin_Area, Area_Area or Count_Area depending on the
 * item type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using eQuantity = Autodesk.Takeoff.Common.eQuantity;

namespace Autodesk.Takeoff.Core.Utilities
{
    public static class UIStringToQuantityTypeMapper
    {
        /// <summary>
        /// The runtime runs this once, before the first GetValue call, so the maps are already
        /// filled when any lookup happens.
        /// </summary>
        static UIStringToQuantityTypeMapper()
        {
            InitializeQuantityMaps();
        }

        private static void InitializeQuantityMaps()
        {
            InitializeLinearItemQuantityMap();
            InitializeAreaItemQuantityMap();
            InitializeCountItemQuantityMap();
        }

        /// <summary>
        /// The resource strings within one map must all differ, because Add throws on a repeated
        /// key and the error would come out of the type initializer.
        /// </summary>
        private static void InitializeLinearItemQuantityMap()
        {
            // The default comparer is case-sensitive, so quantityName must match the resource text
            // exactly.
            mLinearItemQuantityMap = new Dictionary<string, eQuantity>();
            mLinearItemQuantityMap.Add(Resources.STR_QUANTITY_LENGTH, eQuantity.Lin_Length);
            mLinearItemQuantityMap.Add(Resources.STR_QUANTITY_AREA, eQuantity.Lin_Area);
            mLinearItemQuantityMap.Add(Resources.STR_QUANTITY_VOLUME, eQuantity.Lin_Volume);
        }

        private static void InitializeAreaItemQuantityMap()
        {
            mAreaItemQuantityMap = new Dictionary<string, eQuantity>();
            // Area items have a perimeter quantity but no length quantity.
            mAreaItemQuantityMap.Add(Resources.STR_QUANTITY_AREA, (eQuantity.Area_Area));
            mAreaItemQuantityMap.Add(Resources.STR_QUANTITY_PERIMETER, (eQuantity.Area_Perimeter));
            mAreaItemQuantityMap.Add(Resources.STR_QUANTITY_VOLUME, (eQuantity.Area_Volume));
        }

        private static void InitializeCountItemQuantityMap()
        {
            mCountItemQuantityMap = new Dictionary<string, eQuantity>();
            // Count items are the only kind with four quantities, adding a count entry to
            // perimeter, area and volume.
            mCountItemQuantityMap.Add(Resources.STR_QUANTITY_COUNT, (eQuantity.Count_Count));
            mCountItemQuantityMap.Add(Resources.STR_QUANTITY_PERIMETER, (eQuantity.Count_Perimeter));
            mCountItemQuantityMap.Add(Resources.STR_QUANTITY_AREA, (eQuantity.Count_Area));
            mCountItemQuantityMap.Add(Resources.STR_QUANTITY_VOLUME, (eQuantity.Count_Volume));
        }

        /// <summary>
        /// A label missing from the chosen map gives NONE. For example, (Linear,
        /// STR_QUANTITY_PERIMETER) returns NONE because the linear map has no perimeter key. A null
        /// quantityName throws from ContainsKey for the three mapped item types.
        /// </summary>
        public static eQuantity GetValue(TakeoffEntityType itemType, string quantityName)
        {
            switch (itemType)
            {
                case TakeoffEntityType.Linear:
                    {
                        if (mLinearItemQuantityMap.ContainsKey(quantityName))
                        {
                            return mLinearItemQuantityMap[quantityName];
                        }

                        return eQuantity.NONE;
                    }
                case TakeoffEntityType.Area:
                    {
                        if (mAreaItemQuantityMap.ContainsKey(quantityName))
                        {
                            return mAreaItemQuantityMap[quantityName];
                        }

                        return eQuantity.NONE;
                    }
                case TakeoffEntityType.Count:
                    {
                        if (mCountItemQuantityMap.ContainsKey(quantityName))
                        {
                            return mCountItemQuantityMap[quantityName];
                        }

                        return eQuantity.NONE;
                    }
                // Any item type other than Linear, Area or Count returns NONE without reading
                // quantityName.
                default:
                    return eQuantity.NONE;
            }
        }

        /// <summary>
        /// These fields are assigned only during static initialization and are only read
        /// afterwards.
        /// </summary>
        static Dictionary<String, eQuantity> mLinearItemQuantityMap;
        static Dictionary<String, eQuantity> mAreaItemQuantityMap;
        static Dictionary<String, eQuantity> mCountItemQuantityMap;
    }
}
