using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;

namespace Autodesk.Spatial.Studio.StylePreview
{
    /// <summary>Previews of the studio's styles that come from drawings and grids.</summary>
    public static class StylePreview
    {
        /// <summary>Lists the names of the block definitions of a drawing file, or of the active drawing when
        /// the name is empty (the symbol picker's "no external drawing"). The model and paper spaces and
        /// anonymous blocks (names beginning with '*') are no symbols and are not listed.</summary>
        public static List<string> GetBlockSymbolNames(string drawingName)
        {
            if (string.IsNullOrEmpty(drawingName))
            {
                var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                return document == null ? new List<string>() : GetBlockSymbolNames(document.Database);
            }
            using (var database = new Database(false, true))
            {
                database.ReadDwgFile(drawingName, FileShare.Read, true, "");
                return GetBlockSymbolNames(database);
            }
        }

        /// <summary>
        /// Draws the colour style of one scale range of a grid layer (given as its XML) into a bitmap of that size.
        /// With byBandValues, the band's values run from its lowest (left) to its highest (right), each coloured
        /// by the rule whose filter holds it, or else by the default rule; otherwise the rules' colours stand side by
        /// side in their order (a theme's rules before their filters are set). Null when the range has no colour rules
        /// or, by values, when the grid has no band for them.
        /// </summary>
        public static Bitmap CreateGridRangeStylePreview(string layerXml, int scaleRangeIndex, bool byBandValues, int width, int height, MgdGisGrid gisGrid)
        {
            if (width <= 0 || height <= 0)
                return null;
            XmlDocument document = new XmlDocument();
            document.LoadXml(layerXml);
            GridLayerDefinition layer = new GridLayerDefinition(document.DocumentElement);
            if (scaleRangeIndex < 0 || scaleRangeIndex >= layer.GridScaleRanges.Count)
                return null;
            GridColorStylization colorStyle = layer.GridScaleRanges[scaleRangeIndex].ColorStyle;
            if (colorStyle == null || colorStyle.ColorRules.Count == 0)
                return null;

            Color[] columns = new Color[width];
            if (byBandValues)
            {
                GisGridColorRules rules = new GisGridColorRuleParser().Parse(colorStyle.ColorRules, false);
                MgdGisBand band = gisGrid == null || rules == null ? null : gisGrid.GetBand(rules.BandName);
                if (band != null && string.Compare(rules.Type, GisGridColorRule.kAspect, StringComparison.OrdinalIgnoreCase) == 0)
                    band = band.AspectBand;
                else if (band != null && string.Compare(rules.Type, GisGridColorRule.kSlope, StringComparison.OrdinalIgnoreCase) == 0)
                    band = band.SlopeBand;
                if (band == null)
                    return null;
                for (int x = 0; x < width; x++)
                    columns[x] = ColorOfValue(rules, band.MinZ + (band.MaxZ - band.MinZ) * (x + 0.5) / width);
            }
            else
            {
                int count = colorStyle.ColorRules.Count;
                for (int x = 0; x < width; x++)
                    columns[x] = ColorOf(colorStyle.ColorRules[x * count / width].Color);
            }

            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int x = 0; x < width; x++)
                {
                    if (columns[x].A == 0)
                        continue;
                    using (Pen pen = new Pen(columns[x]))
                        graphics.DrawLine(pen, x, 0, x, height - 1);
                }
            }
            return bitmap;
        }

        // The colour of the first rule whose range holds the value, else of the default rule; none (empty) without either.
        private static Color ColorOfValue(GisGridColorRules rules, double value)
        {
            GisGridColorRule defaultRule = null;
            foreach (GisGridColorRule rule in rules.Items)
            {
                if (rule.IsDefault)
                    defaultRule = rule;
                else if (rule.IsValueInBucket(value))
                    return ColorOf(rule.Self.Color);
            }
            return defaultRule == null ? Color.Empty : ColorOf(defaultRule.Self.Color);
        }

        // A rule without an explicit colour draws nothing (an empty colour).
        private static Color ColorOf(GridColor color)
        {
            return color == null ? Color.Empty : Conversion.StringToColor(color.ExplicitColor);
        }

        private static List<string> GetBlockSymbolNames(Database database)
        {
            var names = new List<string>();
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in blockTable)
                {
                    var record = (BlockTableRecord)transaction.GetObject(id, OpenMode.ForRead);
                    if (!record.Name.StartsWith("*"))
                        names.Add(record.Name);
                }
                transaction.Commit();
            }
            return names;
        }
    }
}
