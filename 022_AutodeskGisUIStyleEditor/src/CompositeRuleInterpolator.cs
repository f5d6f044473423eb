/*
 * Fills in the symbol instances of a composite rule collection so that each rule's values step
 * evenly from the first rule's values to the last rule's values. Numeric parameters, colours,
 * insertion offsets and scales are interpolated linearly. A colour parameter with an active named
 * palette instead takes palette entries in turn. Values that cannot be interpolated are copied
 * from the first rule. Palette choice is stored per parameter override as a small XML fragment in
 * ExtendedData1, which the Assign, Deactivate and Get helpers read and rewrite.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Override = Autodesk.Gis.ObjectModels.LayerDefinition.Override;

namespace Autodesk.Gis.UI.StyleEditor
{
    public class CompositeRuleInterpolator
    {
        /// <summary>
        /// Handles each instance index of the first rule separately, so every rule is expected to
        /// hold at least as many symbol instances as rules[0], and the collection must not be
        /// empty.
        /// </summary>
        public static void InterpolateAllInstances(CompositeRuleCollection rules, IStyleEditorContext context, List<ColorPalette> palettes)
        {
            for (int i = 0; i < rules[0].CompositeSymbolization.SymbolInstances.Count; i++)
            {
                InterpolateInstance(rules, i, context, palettes);
            }
        }

        /// <summary>
        /// Works in two passes. The first pass builds one ParameterInfo per override of the first
        /// instance, holding the type, the end values and an optional palette. The second pass
        /// writes new values into the instance at this index in every rule, including the first and
        /// last.
        /// </summary>
        public static void InterpolateInstance(CompositeRuleCollection rules, int index, IStyleEditorContext context, List<ColorPalette> palettes)
        {
            SymbolInstance firstInstance = rules[0].CompositeSymbolization.SymbolInstances[index];
            SymbolInstance lastInstance = rules[rules.Count - 1].CompositeSymbolization.SymbolInstances[index];
            // k is the step in portion between neighbouring rules. With 5 rules k is 0.25, so the
            // rules get portions 0, 0.25, 0.5, 0.75 and 1. With one rule, k is 1 but only portion
            // 0 is ever used.
            double k = rules.Count > 1 ? 1.0 / (rules.Count - 1) : 1;
            double portion = 0;

            List<SimpleSymbolDefinition> symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, firstInstance);
            List<ParameterInfo> parameterInfoList = new List<ParameterInfo>();

            // Overrides are paired by position, so the first and last instances are expected to
            // list the same parameters in the same order.
            for (int i = 0; i < firstInstance.ParameterOverrides.Overrides.Count; i++)
            {
                Override firstOverride = firstInstance.ParameterOverrides.Overrides[i];
                Override lastOverride = lastInstance.ParameterOverrides.Overrides[i];
                ParameterInfo parameterInfo = new ParameterInfo();
                parameterInfoList.Add(parameterInfo);

                foreach (SimpleSymbolDefinition symbol in symbols)
                {
                    // An override whose symbol or parameter is not found keeps a fresh
                    // ParameterInfo with interpolatable false and no palette. That override then
                    // falls through to the copy-from-first branch below.
                    if (symbol.Name == firstOverride.SymbolName)
                    {
                        for (int j = 0; j < symbol.ParameterDefinition.Parameters.Count; j++)
                        {
                            Parameter parameter = symbol.ParameterDefinition.Parameters[j];
                            if (parameter.Identifier == firstOverride.ParameterIdentifier)
                            {
                                parameterInfo.overrideType = parameter.DataType;
                                // An empty override value means the symbol's own default applies,
                                // so the default becomes the interpolation endpoint.
                                string fromValue = firstOverride.ParameterValue == "" ? parameter.DefaultValue : firstOverride.ParameterValue;
                                parameterInfo.fromValue = fromValue;
                                string toValue = lastOverride.ParameterValue == "" ? parameter.DefaultValue : lastOverride.ParameterValue;
                                parameterInfo.toValue = toValue;
                                switch (parameter.DataType)
                                {
                                    case DataType.Color:
                                        string paletteName = GetPaletteName(firstOverride);
                                        // A palette is used only when the override names one and
                                        // its active flag is true. If the name matches no entry in
                                        // palettes, palette stays null and interpolatable stays
                                        // false, so the value is copied from the first rule.
                                        if (paletteName != "" && GetPaletteStatus(firstOverride))
                                        {
                                            foreach (ColorPalette palette in palettes)
                                            {
                                                if (palette.Name == paletteName)
                                                {
                                                    parameterInfo.palette = palette;
                                                    break;  // from palette loop
                                                }
                                            }
                                        }
                                        else
                                        {
                                            parameterInfo.interpolatable = Color.Empty != DataConversion.StringToColor(fromValue);
                                        }
                                        break;
                                    case DataType.HatchPattern:
                                    case DataType.Image:
                                    case DataType.SubDefinition:
                                    case DataType.Mark:
                                    case DataType.Font:
                                    case DataType.LineStyle:
                                        parameterInfo.interpolatable = Color.Empty != DataConversion.StringToColor(fromValue);
                                        break;
                                    case DataType.Angle:
                                    case DataType.AngularUnit:
                                    case DataType.Bool:
                                    case DataType.Integer:
                                    case DataType.Real:
                                    case DataType.Length:
                                    case DataType.Number:
                                    case DataType.LineUnit:
                                    case DataType.Positive:
                                    case DataType.Scale:
                                    case DataType.UnsignedInteger:
                                        double temp;
                                        // Numeric types interpolate only when the first value
                                        // parses as an invariant-culture float. The last value is
                                        // not checked here.
                                        parameterInfo.interpolatable = double.TryParse(fromValue, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out temp);
                                        break;
                                }
                                break;  // from parameters loop
                            }
                        }
                    }
                }
            }

            // The portion for rule k2 is k2 * k, built up by adding k after each rule.
            for (int k2 = 0; k2 < rules.Count; k2++)
            {
                SymbolInstance instance = rules[k2].CompositeSymbolization.SymbolInstances[index];

                for (int i = 0; i < instance.ParameterOverrides.Overrides.Count; i++)
                {
                    // Uses the override's position to look up its info, so every rule's instance
                    // must have no more overrides than the first instance.
                    ParameterInfo info = parameterInfoList[i];

                    // Interpolated overrides skip the palette and copy logic that follows.
                    if (info.interpolatable)
                    {
                        switch (info.overrideType)
                        {
                            // A type with no case here falls to the default branch and keeps its
                            // current value.
                            case DataType.Angle:
                            case DataType.AngularUnit:
                            case DataType.Bool:
                            case DataType.Integer:
                            case DataType.Real:
                            case DataType.Number:
                            case DataType.Length:
                            case DataType.LineUnit:
                            case DataType.Positive:
                            case DataType.Scale:
                            case DataType.UnsignedInteger:
                                instance.ParameterOverrides.Overrides[i].ParameterValue = InterpolateDouble(portion, info.fromValue, info.toValue);
                                break;
                            case DataType.Color:
                            case DataType.HatchPattern:
                            case DataType.Image:
                            case DataType.SubDefinition:
                            case DataType.Mark:
                            case DataType.Font:
                            case DataType.LineStyle:
                                instance.ParameterOverrides.Overrides[i].ParameterValue = InterpolateColor(portion, info.fromValue, info.toValue);
                                break;
                            default:
                                continue;
                        }
                        continue;
                    }
                    if (info.overrideType == DataType.Color && info.palette != null)
                    {
                        // Palette entries are handed out by rule position and wrap around. For
                        // example, with a 3-colour palette, rules 0 to 4 get entries 0, 1, 2, 0,
                        // 1.
                        instance.ParameterOverrides.Overrides[i].ParameterValue = info.palette[k2 % info.palette.Count];
                    }
                    else
                    {
                        // For the first rule this writes the value back to itself. Every other
                        // rule receives the first rule's value.
                        instance.ParameterOverrides.Overrides[i].ParameterValue = firstInstance.ParameterOverrides.Overrides[i].ParameterValue;
                    }
                }

                double d;
                
                // Only the first rule's offset is checked. If it parses, InterpolateDouble also
                // needs the last one to parse, otherwise it writes "0".
                if (double.TryParse(firstInstance.InsertionOffsetX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
                {
                    instance.InsertionOffsetX = InterpolateDouble(portion, firstInstance.InsertionOffsetX, lastInstance.InsertionOffsetX);
                }
                else
                {
                    instance.InsertionOffsetX = firstInstance.InsertionOffsetX;
                }
                
                if (double.TryParse(firstInstance.InsertionOffsetY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
                {
                    instance.InsertionOffsetY = InterpolateDouble(portion, firstInstance.InsertionOffsetY, lastInstance.InsertionOffsetY);
                }
                else
                {
                    instance.InsertionOffsetY = firstInstance.InsertionOffsetY;
                }

                // Scales follow the same rule as offsets: interpolated when the first value is
                // numeric, copied otherwise.
                if (double.TryParse(firstInstance.ScaleX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
                {
                    instance.ScaleX = InterpolateDouble(portion, firstInstance.ScaleX, lastInstance.ScaleX);
                }
                else
                {
                    instance.ScaleX = firstInstance.ScaleX;
                }
                
                if (double.TryParse(firstInstance.ScaleY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
                {
                    instance.ScaleY = InterpolateDouble(portion, firstInstance.ScaleY, lastInstance.ScaleY);
                }
                else
                {
                    instance.ScaleY = firstInstance.ScaleY;
                }

                portion += k;
            }
        }

        /// <summary>
        /// Linear blend of two invariant-culture numbers, returned in invariant format. If either
        /// string fails to parse, the result is "0". For example, from "2" to "10" at portion 0.25
        /// gives 2 + 0.25 * 8 = 4, returned as "4".
        /// </summary>
        private static string InterpolateDouble(double portion, string double1, string double2)
        {
            double fromDouble;
            double toDouble;
            double d = 0;
            if (double.TryParse(double1, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out fromDouble) &&
                double.TryParse(double2, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out toDouble))
            {
                d = fromDouble + portion * (toDouble - fromDouble);
            }
            return d.ToString(NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Blends alpha, red, green and blue separately and truncates each channel toward zero. For
        /// example, red going from 0 to 255 at portion 0.5 gives 127.5, which becomes 127. An empty
        /// endpoint gives an empty result, whatever the other endpoint is.
        /// </summary>
        private static string InterpolateColor(double portion, string color1, string color2)
        {
            if (color1 == "" || color2 == "")
            {
                return "";
            }
            Color fromColor = DataConversion.StringToColor(color1);
            double fromColorA = (double)fromColor.A;
            double fromColorR = (double)fromColor.R;
            double fromColorG = (double)fromColor.G;
            double fromColorB = (double)fromColor.B;
            Color toColor = DataConversion.StringToColor(color2);
            double toColorA = (double)toColor.A;
            double toColorR = (double)toColor.R;
            double toColorG = (double)toColor.G;
            double toColorB = (double)toColor.B;
            Color interpColor = Color.FromArgb((int)(fromColorA + portion * (toColorA - fromColorA)), (int)(fromColorR + portion * (toColorR - fromColorR)), (int)(fromColorG + portion * (toColorG - fromColorG)), (int)(fromColorB + portion * (toColorB - fromColorB)));
            return DataConversion.ColorToString(interpColor);
        }

        /// <summary>
        /// Writes the palette element as a name child followed by an active child set to true.
        /// GetPaletteName reads the first child and GetPaletteStatus reads the last child, so this
        /// order must be kept.
        /// </summary>
        public static void AssignPalette(Override paramOverride, string paletteName)
        {
            XmlDocument doc;
            XmlNode paletteInfo = FindPaletteInfo(paramOverride, out doc);
            if (paletteInfo == null)
            {
                // haven't seen this colored symbol before
                doc = new XmlDocument();
                // With no existing palette element, or with ExtendedData1 that failed to parse, a
                // new document holding only the palette element replaces ExtendedData1 entirely.
                paletteInfo = doc.CreateElement(PALETTE, "");
                doc.AppendChild(paletteInfo);
            }
            else
            {
                // Clears the existing element's children and rewrites them, leaving the rest of
                // the stored document as it was.
                paletteInfo.RemoveAll();
            }

            XmlElement nameElem = doc.CreateElement(NAME, "");
            nameElem.InnerText = paletteName;
            paletteInfo.AppendChild(nameElem);
            XmlElement activeElem = doc.CreateElement(ACTIVE, "");
            activeElem.InnerText = TRUE;
            paletteInfo.AppendChild(activeElem);
            paramOverride.ExtendedData1 = doc.InnerXml;
        }

        public static void DeactivatePalette(Override paramOverride)
        {
            XmlDocument doc;
            XmlNode paletteInfo = FindPaletteInfo(paramOverride, out doc);
            if (paletteInfo == null)
            {
                return;
            }
            // Takes the last child as the active flag without checking its name, which relies on
            // the layout that AssignPalette writes.
            XmlNode activeElem = paletteInfo.LastChild;
            if(activeElem != null)
            {
                activeElem.InnerText = FALSE;
                // Rewrites ExtendedData1 only when something was changed.
                paramOverride.ExtendedData1 = doc.InnerXml;
            }
        }

        public static string GetPaletteName(Override paramOverride)
        {
            XmlDocument doc;
            XmlNode paletteInfo = FindPaletteInfo(paramOverride, out doc);
            if (paletteInfo == null)
            {
                return "";
            }
            // The name must be the first child element, otherwise no palette is reported.
            if (paletteInfo.FirstChild == null || paletteInfo.FirstChild.Name != NAME)
            {
                return "";
            }
            return paletteInfo.FirstChild.InnerText;
        }

        public static bool GetPaletteStatus(Override paramOverride)
        {
            XmlDocument doc;
            XmlNode paletteInfo = FindPaletteInfo(paramOverride, out doc);
            if (paletteInfo == null)
            {
                return false;
            }
            // A missing or misplaced active element counts as inactive.
            if (paletteInfo.LastChild == null || paletteInfo.LastChild.Name != ACTIVE)
            {
                return false;
            }
            return DataConversion.StringToBool(paletteInfo.LastChild.InnerText);
        }

        /// <summary>
        /// Returns the top-level palette element and the parsed document, so callers can edit the
        /// element and serialise it back. Empty or unparsable ExtendedData1 gives null for both
        /// outputs.
        /// </summary>
        private static XmlNode FindPaletteInfo(Override paramOverride, out XmlDocument doc)
        {
            if (paramOverride.ExtendedData1 == null || paramOverride.ExtendedData1 == "")
            {
                doc = null;
                return null;
            }
            try
            {
                doc = new XmlDocument();
                doc.LoadXml(paramOverride.ExtendedData1);
                XmlNode rootNode = doc.FirstChild;
                // Only siblings at the document's top level are searched, which skips nodes such
                // as an XML declaration that come before the palette element.
                while (rootNode != null && rootNode.Name != PALETTE)
                {
                    rootNode = rootNode.NextSibling;
                }
                return rootNode;
            }
            catch (Exception)
            {
                doc = null;
                return null;
            }
        }

        private static string PALETTE = "palette";
        private static string NAME = "name";
        private static string ACTIVE = "active";
        private static string TRUE = "true";
        private static string FALSE = "false";

        /// <summary>
        /// Per-override data gathered in the first pass of InterpolateInstance. Its position in the
        /// list matches the override's position in each instance.
        /// </summary>
        private class ParameterInfo
        {
            public DataType overrideType;
            /// <summary>
            /// Stays false unless the first pass finds the parameter and its starting value parses
            /// as its type.
            /// </summary>
            public bool interpolatable = false;
            public string fromValue = "";
            public string toValue = "";
            /// <summary>
            /// Set only for colour overrides with an active palette that is found by name.
            /// </summary>
            public ColorPalette palette = null;
        }

    }
}
