/*
 * Builds the default styles that new layer styles start from: area, stroke, point and text symbols
 * whose sizes are moved into the units chosen in the layer editor preferences, a label property
 * taken from the layer's feature class, and composite symbolizations assembled from the
 * Autodesk.Gis.Utility factories. Each method that has a unit creates the object with its
 * constructor defaults. Only when that object's unit differs from the preferred one does it parse
 * the size string with the invariant culture, convert it to meters and then to the preferred unit,
 * write it back, and finally switch the unit. All members are static and keep no state between
 * calls.
 */
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Globalization;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI
{
    public class DefaultSymbolizations
    {
        public DefaultSymbolizations()
        { }

        public static AreaSymbolizationFill DefaultAreaSymbolization()
        {
            AreaSymbolizationFill symbol = new AreaSymbolizationFill();
            symbol.Stroke = new Stroke();
            symbol.Fill = new Fill();

            // Preferences hold units as ints, so the enum is cast before comparing. When the units
            // already match, the constructor's thickness and unit are returned unchanged.
            if ((int)symbol.Stroke.Unit != Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value)
            {
                double thickness;
                // If the thickness string does not parse as a float, its number is left as it was,
                // but the unit below is still replaced, so the same number is then read in the new
                // unit.
                if (double.TryParse(symbol.Stroke.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo,
                    out thickness))
                {
                    // Going through meters lets any pair of units convert with the same two calls.
                    // With the usual factors, a thickness of 1 in inches becomes 0.0254 m and then
                    // 25.4 in millimetres.
                    thickness = LengthConversion.UnitToMeters((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)symbol.Stroke.Unit, thickness);
                    thickness = LengthConversion.MetersToUnit((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value, thickness);
                    // Written back with the invariant culture so the string always uses a decimal
                    // point and parses the same way the next time, whatever the user's locale.
                    symbol.Stroke.Thickness = thickness.ToString(NumberFormatInfo.InvariantInfo);
                }
                // The unit is switched only after the conversion, because the conversion reads the
                // old unit from the stroke.
                symbol.Stroke.Unit = (LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value;
            }
            return symbol;
        }

        /// <summary>
        /// Uses the same conversion as the area border and the same line/area border unit
        /// preference, applied to a bare stroke with no fill.
        /// </summary>
        public static Stroke DefaultStroke()
        {
            Stroke symbol = new Stroke();

            if ((int)symbol.Unit != Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value)
            {
                double thickness;
                if (double.TryParse(symbol.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo,
                    out thickness))
                {
                    thickness = LengthConversion.UnitToMeters(symbol.Unit, thickness);
                    thickness = LengthConversion.MetersToUnit((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value, thickness);
                    symbol.Thickness = thickness.ToString(NumberFormatInfo.InvariantInfo);
                }
                symbol.Unit = (LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value;
            }
            return symbol;
        }

        public static PointSymbolization2D DefaultPointSymbolization2D()
        {
            PointSymbolization2D symbol = new PointSymbolization2D();
            MarkSymbol mark = new MarkSymbol();
            mark.Fill = new Fill();
            mark.Edge = new Stroke();
            symbol.Symbol = mark;
            // The size context comes from the point preference and is set whether or not the unit
            // conversion below runs.
            mark.SizeContext = (SizeContext)Preference.LayerEditor.StylePointSizeContext.Value;

            if ((int)mark.Unit != Preference.LayerEditor.StylePointDefaultUnits.Value)
            {
                double size;
                // SizeX and SizeY are parsed separately and reuse the size variable. If only one
                // of them parses, only that one is converted, yet the unit changes for both.
                if (double.TryParse(mark.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out size))
                {
                    size = LengthConversion.UnitToMeters((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)mark.Unit, size);
                    size = LengthConversion.MetersToUnit((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)Preference.LayerEditor.StylePointDefaultUnits.Value, size);
                    mark.SizeX = size.ToString(NumberFormatInfo.InvariantInfo);
                }

                if (double.TryParse(mark.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out size))
                {
                    size = LengthConversion.UnitToMeters((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)mark.Unit, size);
                    size = LengthConversion.MetersToUnit((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)Preference.LayerEditor.StylePointDefaultUnits.Value, size);
                    mark.SizeY = size.ToString(NumberFormatInfo.InvariantInfo);
                }
                // This is set after both sizes are converted, since each conversion reads the
                // mark's old unit.
                mark.Unit = (LengthUnit)Preference.LayerEditor.StylePointDefaultUnits.Value;
            }

            return symbol;
        }

        public static TextSymbol DefaultTextSymbol()
        {
            TextSymbol symbol = new TextSymbol();

            // Text symbols take their size context and units from the label preferences, not from
            // the point or line preferences.
            symbol.SizeContext = (SizeContext)Preference.LayerEditor.StyleLabelSizeContext.Value;
            symbol.AdvancedPlacement = new AdvancedPlacement();
            symbol.AdvancedPlacement.ScaleLimit = 0.5;

            if ((int)symbol.Unit != Preference.LayerEditor.StyleLabelDefaultUnits.Value)
            {
                double size;
                // Only SizeY is converted here, so SizeX keeps whatever value the constructor gave
                // it.
                if (double.TryParse(symbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out size))
                {
                    size = LengthConversion.UnitToMeters((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)symbol.Unit, size);
                    size = LengthConversion.MetersToUnit((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)Preference.LayerEditor.StyleLabelDefaultUnits.Value, size);
                    symbol.SizeY = size.ToString(NumberFormatInfo.InvariantInfo);
                }
                symbol.Unit = (LengthUnit)Preference.LayerEditor.StyleLabelDefaultUnits.Value;
            }
            return symbol;
        }

        /// <summary>
        /// Gets the default label text for the layer
        /// </summary>
        public static string DefaultLabelText(VectorLayerDefinition layer)
        {
            // Both public overloads pass the layer's resource id and feature name to the same
            // private lookup.
            return DefaultLabelText(layer.ResourceId, layer.FeatureName);
        }

        /// <summary>
        /// Gets the default label text for a grid layer, from its feature class as for a vector layer
        /// </summary>
        public static string DefaultLabelText(GridLayerDefinition layer)
        {
            return DefaultLabelText(layer.ResourceId, layer.FeatureName);
        }

        /// <summary>
        /// Gets the feature class properties, minus the excluded data types, from
        /// FeatureSourceHelper and returns the name of the first one, so the choice follows the
        /// helper's order. When no property is left, the label text is the empty string.
        /// </summary>
        private static string DefaultLabelText(string resourceId, string featureName)
        {
            //Use the first non-geometric, non-raster, non-blob property this layer as labels if possible
            FeatureSourceHelper helper = new FeatureSourceHelper(resourceId, featureName);
            // The enum's default value is excluded along with raster, BLOB and XML properties.
            FeatureDataType[] excludeTypes = new FeatureDataType[] { default(FeatureDataType), FeatureDataType.DataType_Raster, FeatureDataType.DataType_BLOB, FeatureDataType.DataType_Xml };
            List<FeatureProperty> props = helper.GetPropertiesExclusive(featureName, excludeTypes);
            string labelText = "";
            if (props.Count > 0)
            {
                labelText = props[0].Name;
            }

            return labelText;
        }

        /// <summary>
        /// Gets the default symbolization for the specified geometry
        /// </summary>
        public static CompositeSymbolization DefaultCompositeSymbolization(GeometryContextType geometry)
        {
            // Geometries other than Point, Line and Area match no branch and return an empty
            // composite with no symbol instances.
            CompositeSymbolization compSym = new CompositeSymbolization();

            // The factory class is fully qualified because this class's own name,
            // DefaultSymbolizations, would otherwise be found first.
            Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition symdef;
            SymbolInstance instance;

            if(geometry == GeometryContextType.Point)
            {
                symdef = Autodesk.Gis.Utility.DefaultSymbolizations.CreatePointSymbol();
                Autodesk.Gis.Utility.DefaultSymbolizations.AddPointUsage(symdef);
                instance = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(symdef, GeometryContextType.Point);
                // Every instance built here uses device units, regardless of the size-context
                // preferences read by the other methods.
                instance.SizeContext = SizeContext.DeviceUnits;
                compSym.SymbolInstances.Add(instance);
            }
            else if(geometry == GeometryContextType.Line)
            {
                symdef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateLineSymbol();
                Autodesk.Gis.Utility.DefaultSymbolizations.AddLineUsage(symdef);
                instance = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(symdef, GeometryContextType.Line);
                instance.SizeContext = SizeContext.DeviceUnits;
                compSym.SymbolInstances.Add(instance);
            }
            else if(geometry == GeometryContextType.Area)
            {
                // An area gets two instances in this order: a fill symbol first, then a line
                // symbol. Both are created with the Area context.
                symdef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateAreaSymbol();
                Autodesk.Gis.Utility.DefaultSymbolizations.AddAreaUsage(symdef);
                instance = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(symdef, GeometryContextType.Area);
                instance.SizeContext = SizeContext.DeviceUnits;
                compSym.SymbolInstances.Add(instance);

                symdef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateLineSymbol();
                Autodesk.Gis.Utility.DefaultSymbolizations.AddLineUsage(symdef);
                instance = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(symdef, GeometryContextType.Area);
                instance.SizeContext = SizeContext.DeviceUnits;
                compSym.SymbolInstances.Add(instance);
            }

            return compSym;
        }
    }
}
