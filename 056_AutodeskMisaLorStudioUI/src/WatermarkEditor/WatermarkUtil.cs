/*
 * Converts watermark settings between two models and copies a map's watermarks into layer
 * definitions. The enum converters map alignment, unit and usage values in both directions. The
 * equality helpers compare watermarks by resource, usage, position and appearance, within small
 * numeric tolerances. CopyWatermarkInstances parses the map, turns each MDF watermark instance
 * into an object-model Watermark, and adds it to each layer that has no equal watermark yet. Each
 * added watermark gets a name not already used in that layer, and a layer is saved through a
 * temporary file only when something was added to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.LayerEditor;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using System.Linq;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Stateless helpers; every member is static and works only on its arguments, so calls can
    /// happen in any order.
    /// </summary>
    internal static class WatermarkUtil
    {
        /// <summary>
        /// Only values below 0 or above 360 are changed; 0 through 360 inclusive come back as
        /// given.
        /// </summary>
        public static int NormalizeTransparency(int originalTransparency)
        {
            if (originalTransparency < 0 || originalTransparency > 360)
            {
                // Integer division truncates toward zero, so this keeps the remainder with the
                // input's sign: 370 gives 10, 725 gives 5, -30 stays -30 because -30 / 360 is 0,
                // and -400 gives -40.
                return originalTransparency - ((originalTransparency / 360) * 360);
            }
            return originalTransparency;
        }

        /// <summary>
        /// Same arithmetic as NormalizeTransparency: 450 becomes 90, -90 stays -90, 360 is returned
        /// unchanged.
        /// </summary>
        public static int NormalizeRotation(int originalRotation)
        {
            if (originalRotation < 0 || originalRotation > 360)
            {
                return originalRotation - ((originalRotation / 360) * 360);
            }
            return originalRotation;
        }

        /// <summary>
        /// Left and Right map by name, and every other value, including any value outside the
        /// listed cases, becomes Center.
        /// </summary>
        public static MdfWatermarkXOffset.MdfHorizontalAlignment ToMDFModelEnum(WatermarkHorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case WatermarkHorizontalAlignment.Left:
                    return MdfWatermarkXOffset.MdfHorizontalAlignment.Left;
                case WatermarkHorizontalAlignment.Right:
                    return MdfWatermarkXOffset.MdfHorizontalAlignment.Right;
                default:
                    return MdfWatermarkXOffset.MdfHorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Inverse of the mapping above; Left and Right map by name and anything else becomes
        /// Center, so Center survives a round trip.
        /// </summary>
        public static WatermarkHorizontalAlignment ToObjectModelEnum(MdfWatermarkXOffset.MdfHorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case MdfWatermarkXOffset.MdfHorizontalAlignment.Left:
                    return WatermarkHorizontalAlignment.Left;
                case MdfWatermarkXOffset.MdfHorizontalAlignment.Right:
                    return WatermarkHorizontalAlignment.Right;
                default:
                    return WatermarkHorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Top and Bottom map by name; any other vertical alignment falls to Center.
        /// </summary>
        public static MdfWatermarkYOffset.MdfVerticalAlignment ToMDFModelEnum(WatermarkVerticalAlignment alignment)
        {
            switch (alignment)
            {
                case WatermarkVerticalAlignment.Top:
                    return MdfWatermarkYOffset.MdfVerticalAlignment.Top;
                case WatermarkVerticalAlignment.Bottom:
                    return MdfWatermarkYOffset.MdfVerticalAlignment.Bottom;
                default:
                    return MdfWatermarkYOffset.MdfVerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Top and Bottom map back by name; any other value, Center included, gives Center.
        /// </summary>
        public static WatermarkVerticalAlignment ToObjectModelEnum(MdfWatermarkYOffset.MdfVerticalAlignment alignment)
        {
            switch (alignment)
            {
                case MdfWatermarkYOffset.MdfVerticalAlignment.Top:
                    return WatermarkVerticalAlignment.Top;
                case MdfWatermarkYOffset.MdfVerticalAlignment.Bottom:
                    return WatermarkVerticalAlignment.Bottom;
                default:
                    return WatermarkVerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Four units map by name and the default branch yields Millimeters, which also catches
        /// Millimeters itself and any unlisted value.
        /// </summary>
        public static MdfWatermarkOffset.MdfWatermarkOffsetUnit ToMDFModelEnum(Unit unit)
        {
            switch (unit)
            {
                case Unit.Inches:
                    return MdfWatermarkOffset.MdfWatermarkOffsetUnit.Inches;
                case Unit.Pixels:
                    return MdfWatermarkOffset.MdfWatermarkOffsetUnit.Pixels;
                case Unit.Centimeters:
                    return MdfWatermarkOffset.MdfWatermarkOffsetUnit.Centimeters;
                case Unit.Points:
                    return MdfWatermarkOffset.MdfWatermarkOffsetUnit.Points;
                default:
                    return MdfWatermarkOffset.MdfWatermarkOffsetUnit.Millimeters;
            }
        }

        /// <summary>
        /// Mirror of the unit mapping; Millimeters and any unlisted value come back as
        /// Unit.Millimeters.
        /// </summary>
        public static Unit ToObjectModelEnum(MdfWatermarkOffset.MdfWatermarkOffsetUnit unit)
        {
            switch (unit)
            {
                case MdfWatermarkOffset.MdfWatermarkOffsetUnit.Inches:
                    return Unit.Inches;
                case MdfWatermarkOffset.MdfWatermarkOffsetUnit.Pixels:
                    return Unit.Pixels;
                case MdfWatermarkOffset.MdfWatermarkOffsetUnit.Centimeters:
                    return Unit.Centimeters;
                case MdfWatermarkOffset.MdfWatermarkOffsetUnit.Points:
                    return Unit.Points;
                default:
                    return Unit.Millimeters;
            }
        }

        /// <summary>
        /// WMS and Viewer map by name; All and anything else map to All.
        /// </summary>
        public static MdfWatermarkInstance.MdfUsage ToMDFModelEnum(Usage usage)
        {
            switch (usage)
            {
                case Usage.WMS:
                    return MdfWatermarkInstance.MdfUsage.WMS;
                case Usage.Viewer:
                    return MdfWatermarkInstance.MdfUsage.Viewer;
                default:
                    return MdfWatermarkInstance.MdfUsage.All;
            }
        }

        /// <summary>
        /// WMS and Viewer map back by name; any other value gives Usage.All.
        /// </summary>
        public static Usage ToObjectModelEnum(MdfWatermarkInstance.MdfUsage usage)
        {
            switch (usage)
            {
                case MdfWatermarkInstance.MdfUsage.WMS:
                    return Usage.WMS;
                case MdfWatermarkInstance.MdfUsage.Viewer:
                    return Usage.Viewer;
                default:
                    return Usage.All;
            }
        }

        /// <summary>
        /// When usage has a value it replaces the usage of every copied watermark; when null each
        /// keeps the usage read from the map.
        /// </summary>
        public static void CopyWatermarkInstances(TeltaTro teltaTro, IEnumerable<LayerInfo> layerInfos, Usage? usage)
        {
            MdfMapDefinition map = GetMapDefinition(teltaTro);
            // A map that fails to parse ends the call without touching any layer.
            if (map == null)
            {
                return;
            }

            var watermarks = new List<Watermark>();
            // The map's watermarks are converted once and the same converted list is offered to
            // every layer.
            foreach (MdfWatermarkInstance instance in map.Watermarks)
            {
                var watermark = ToObjectModel(instance);
                if (usage != null)
                {
                    watermark.Usage = usage.Value;
                }
                watermarks.Add(watermark);
            }

            foreach (var layerInfo in layerInfos)
            {
                var layer = LayerEditor.LayerEditor.GetLayerFromResource(layerInfo);
                // Creates an empty collection when the layer has none, so the lookups and adds
                // below always have a list to work on.
                if (layer.BaseLayerDefinition.Watermarks == null)
                {
                    layer.BaseLayerDefinition.Watermarks = new WatermarkInstanceCollection();
                }
                var layerWatermarks = layer.BaseLayerDefinition.Watermarks.Watermarks;
                // Names already in the layer; names added later in this loop are appended too, so
                // two copied watermarks cannot end up with the same name.
                var nameCollection = new List<string>();
                nameCollection.AddRange(layerWatermarks.Select((layerwatermark) => layerwatermark.Name));

                bool saveLayer = false;

                foreach (var watermark in watermarks)
                {
                    var temp = watermark;
                    // EqualsWatermark ignores Name, so a watermark is skipped when the layer
                    // already holds one with the same resource, usage, position and appearance,
                    // whatever it is called.
                    if (layerWatermarks.Any(layerWatermark => EqualsWatermark(temp, layerWatermark)))
                    {
                        continue;
                    }
                    // For example, if "Logo" is already taken, GetName returns a new name built
                    // from the template, and the watermark is added under that name.
                    var name = GetName(nameCollection, watermark.Name);
                    var newWatermark = temp;
                    // Cloning before renaming leaves the shared object in the watermarks list with
                    // its original name for the next layers; when the name is kept, that same
                    // object is added without a copy.
                    if (!string.Equals(name, newWatermark.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        newWatermark = (Watermark)newWatermark.Clone();
                        newWatermark.Name = name;
                    }
                    layerWatermarks.Add(newWatermark);
                    nameCollection.Add(name);
                    saveLayer = true;
                }

                // Layers that gained nothing are not written back.
                if (saveLayer)
                {
                    SaveLayer(layer, layerInfo);
                }
            }
        }

        /// <summary>
        /// Returns candidateName itself when the list does not contain it (List.Contains compares
        /// with the default string equality, so case matters); otherwise it counts upward from 1
        /// until the formatted name is unused.
        /// </summary>
        private static string GetName(List<string> nameCollection, string candidateName)
        {
            if (!nameCollection.Contains(candidateName))
            {
                return candidateName;
            }
            var iterator = 1;
            // The template is read from localized strings and receives the candidate name as
            // argument 0 and the counter as argument 1.
            var namingFormat = LocalizedStrings.GetString("WatermarkInstanceListControl.NameTemplate");
            string name = null;
            while (true)
            {
                // Each try rebuilds the name from the original candidate, so attempts are
                // template(name, 1), template(name, 2) and so on, not nested suffixes.
                name = string.Format(namingFormat, candidateName, iterator);
                if (!nameCollection.Contains(name))
                {
                    break;
                }
                ++iterator;
            }
            return name;
        }

        /// <summary>
        /// Serializes the layer definition to text and hands layerInfo.Save a read stream over a
        /// temporary file holding that text.
        /// </summary>
        private static void SaveLayer(LayerDefinition layerDefinition, LayerInfo layerInfo)
        {
            var text = layerDefinition.Serialize(true);
            // Path.GetTempFileName creates an empty file on disk, which is why the finally block
            // deletes it even when writing or saving throws.
            var temp = Path.GetTempFileName();
            try
            {
                File.WriteAllText(temp, text);
                // The read stream is disposed before the finally block runs, so the file is closed
                // when deletion is tried.
                using (var stream = File.OpenRead(temp))
                {
                    layerInfo.Save(stream);
                }
            }
            finally
            {
                if (File.Exists(temp))
                {
                    // A failure to delete the temporary file is ignored, so it cannot replace an
                    // exception thrown by the save or turn a successful save into a failure.
                    try
                    {
                        File.Delete(temp);
                    }
                    catch
                    {
                        
                    }
                }
            }
        }

        /// <summary>
        /// Has info write its content into a memory stream, reads that stream back as text and
        /// parses the text as a map definition.
        /// </summary>
        private static MdfMapDefinition GetMapDefinition(TeltaTro info)
        {
            var memoryStream = new MemoryStream();
            info.Open(memoryStream);
            using (var reader = new StreamReader(memoryStream))
            {
                var string2Parse = reader.ReadToEnd();
                var mdfParser = new MdfSax2Parser();
                mdfParser.ParseString(string2Parse);
                // A failed parse yields null, which CopyWatermarkInstances treats as nothing to
                // copy.
                return mdfParser.Succeeded ? mdfParser.Map : null;
            }
        }

        /// <summary>
        /// Copies name, resource id and usage; the appearance and position overrides are built only
        /// when the MDF instance has them, and remain unset otherwise.
        /// </summary>
        private static Watermark ToObjectModel(MdfWatermarkInstance instance)
        {
            var watermark = new Watermark
                                {
                                    Name = instance.Name,
                                    ResourceId = instance.ResourceId,
                                    Usage = ToObjectModelEnum(instance.Usage),
                                };
            // Rotation and transparency are copied as they are; NormalizeRotation and
            // NormalizeTransparency are not applied here.
            if (instance.AppearanceOverride != null)
            {
                watermark.AppearanceOverride = new WatermarkAppearance
                                                   {
                                                       Rotation = instance.AppearanceOverride.Rotation,
                                                       Transparency = instance.AppearanceOverride.Transparency,
                                                   };
            }

            // The override object is created whenever the MDF override exists, even when the inner
            // conversion below returns a null Position.
            if (instance.PositionOverride != null)
            {
                watermark.PositionOverride = new PositionOverride
                                                 {
                                                     Position = ToObjectModel(instance.PositionOverride),
                                                 };
            }
            return watermark;
        }

        /// <summary>
        /// Chooses the result type from the runtime type of the MDF position: XY positions become
        /// XYPosition, tile positions become TilePosition with width and height copied.
        /// </summary>
        private static Position ToObjectModel(MdfWatermarkPosition position)
        {
            var xyPosition = position as MdfXYWatermarkPosition;
            var tilePosition = position as MdfTileWatermarkPosition;
            if (xyPosition != null)
            {
                return new XYPosition
                           {
                               XPosition = ToObjectModel(xyPosition.XPosition),
                               YPosition = ToObjectModel(xyPosition.YPosition),
                           };
            }
            if (tilePosition != null)
            {
                return new TilePosition
                           {
                               HorizontalPosition = ToObjectModel(tilePosition.HorizontalPosition),
                               VerticalPosition = ToObjectModel(tilePosition.VerticalPosition),
                               TileWidth = tilePosition.TileWidth,
                               TileHeight = tilePosition.TileHeight,
                           };
            }
            // Any other MDF position type, or a null position, gives null.
            return null;
        }

        /// <summary>
        /// Alignment and unit pass through the enum converters above; the offset is copied as it
        /// is.
        /// </summary>
        private static HorizontalPosition ToObjectModel(MdfWatermarkXOffset xOffset)
        {
            return new HorizontalPosition
                       {
                           Alignment = ToObjectModelEnum(xOffset.Alignment),
                           Unit = ToObjectModelEnum(xOffset.Unit),
                           Offset = xOffset.Offset,
                       };
        }

        private static VerticalPosition ToObjectModel(MdfWatermarkYOffset yOffset)
        {
            return new VerticalPosition
                       {
                           Alignment = ToObjectModelEnum(yOffset.Alignment),
                           Unit = ToObjectModelEnum(yOffset.Unit),
                           Offset = yOffset.Offset,
                       };
        }

        /// <summary>
        /// Name is deliberately absent from the comparison, so renamed copies still match the
        /// watermark they came from.
        /// </summary>
        public static bool EqualsWatermark(Watermark one, Watermark another)
        {
            // Resource ids match case-insensitively, for example two ids differing only in letter
            // case compare equal here.
            if (!string.Equals(one.ResourceId, another.ResourceId, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (one.Usage != another.Usage)
            {
                return false;
            }

            // Both overrides present means their positions decide; exactly one present means
            // unequal; both absent passes this check.
            if (one.PositionOverride != null && another.PositionOverride != null)
            {
                if (!EqualsPosition(one.PositionOverride.Position, another.PositionOverride.Position))
                {
                    return false;
                }
            }
            else if (one.PositionOverride != null || another.PositionOverride != null)
            {
                return false;
            }

            // Appearance follows the same rule as position: compared when both exist, unequal when
            // only one exists.
            if (one.AppearanceOverride != null && another.AppearanceOverride != null)
            {
                if (!EqualsAppearance(one.AppearanceOverride, another.AppearanceOverride))
                {
                    return false;
                }
            }
            else if (one.AppearanceOverride != null || another.AppearanceOverride != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two null appearances are equal and one null is unequal; otherwise rotation and
        /// transparency must each be within 0.001.
        /// </summary>
        public static bool EqualsAppearance(WatermarkAppearance one, WatermarkAppearance another)
        {
            if (one == null && another != null)
            {
                return false;
            }
            if (one != null && another == null)
            {
                return false;
            }
            if (one == null && another == null)
            {
                return true;
            }
            // 1/1000 is equals
            if (Math.Abs(one.Rotation - another.Rotation) > 0.001)
            {
                // Reached for, say, rotations 45.0 and 45.002; 45.0 and 45.0005 pass as equal.
                return false;
            }
            // 1/1000 is equals
            if (Math.Abs(one.Transparency - another.Transparency) > 0.001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null handling matches EqualsAppearance; after that, the runtime types must be identical
        /// before any field is compared.
        /// </summary>
        public static bool EqualsPosition(Position one, Position another)
        {
            if (one == null && another != null)
            {
                return false;
            }
            if (one != null && another == null)
            {
                return false;
            }
            if (one == null && another == null)
            {
                return true;
            }
            // An XYPosition is never equal to a TilePosition, even when their offsets coincide.
            if (one.GetType() != another.GetType())
            {
                return false;
            }
            // The casts are guaranteed to succeed because the types were already shown to be
            // identical.
            if (one is XYPosition)
            {
                return EqualsPosition((XYPosition)one, (XYPosition)another);
            }
            if (one is TilePosition)
            {
                return EqualsPosition((TilePosition)one, (TilePosition)another);
            }
            // Position subtypes other than XY and tile are treated as equal once their types
            // match.
            return true;
        }

        /// <summary>
        /// Alignment and unit must match exactly on both axes; offsets may differ by at most
        /// 0.00001.
        /// </summary>
        private static bool EqualsPosition(XYPosition one, XYPosition another)
        {
            if (one.XPosition.Alignment != another.XPosition.Alignment)
            {
                return false;
            }
            if (one.XPosition.Unit != another.XPosition.Unit)
            {
                return false;
            }
            if (one.YPosition.Alignment != another.YPosition.Alignment)
            {
                return false;
            }
            if (one.YPosition.Unit != another.YPosition.Unit)
            {
                return false;
            }

            // 0.00001 is equals
            if (Math.Abs(one.XPosition.Offset - another.XPosition.Offset) > 0.00001)
            {
                // For example offsets 1.0 and 1.00002 end here as unequal, while 1.0 and 1.000005
                // continue.
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.YPosition.Offset - another.YPosition.Offset) > 0.00001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks as the XY comparison applied to the horizontal and vertical positions, plus
        /// tile width and height, all within 0.00001.
        /// </summary>
        private static bool EqualsPosition(TilePosition one, TilePosition another)
        {
            if (one.HorizontalPosition.Alignment != another.HorizontalPosition.Alignment)
            {
                return false;
            }
            if (one.HorizontalPosition.Unit != another.HorizontalPosition.Unit)
            {
                return false;
            }
            if (one.VerticalPosition.Alignment != another.VerticalPosition.Alignment)
            {
                return false;
            }
            if (one.VerticalPosition.Unit != another.VerticalPosition.Unit)
            {
                return false;
            }

            // 0.00001 is equals
            if (Math.Abs(one.HorizontalPosition.Offset - another.HorizontalPosition.Offset) > 0.00001)
            {
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.VerticalPosition.Offset - another.VerticalPosition.Offset) > 0.00001)
            {
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.TileWidth - another.TileWidth) > 0.00001)
            {
                // For example tile widths 100 and 100.0001 differ by 0.0001, which is above the
                // tolerance.
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.TileHeight - another.TileHeight) > 0.00001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares an MDF appearance with an object-model one, using the same null rules and 0.001
        /// tolerances as the object-model overload.
        /// </summary>
        public static bool EqualsAppearance(MdfWatermarkAppearance one, WatermarkAppearance another)
        {
            if (one == null && another != null)
            {
                return false;
            }
            if (one != null && another == null)
            {
                return false;
            }
            if (one == null && another == null)
            {
                return true;
            }
            // 1/1000 is equals
            if (Math.Abs(one.Rotation - another.Rotation) > 0.001)
            {
                return false;
            }
            // 1/1000 is equals
            if (Math.Abs(one.Transparency - another.Transparency) > 0.001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dispatches on the MDF position's runtime type and also requires the object-model
        /// position to be the matching kind; an MDF XY position against a TilePosition gives false.
        /// </summary>
        public static bool EqualsPosition(MdfWatermarkPosition one, Position another)
        {
            if (one == null && another != null)
            {
                return false;
            }
            if (one != null && another == null)
            {
                return false;
            }
            if (one == null && another == null)
            {
                return true;
            }
            if (one is MdfXYWatermarkPosition)
            {
                return another is XYPosition && EqualsPosition((MdfXYWatermarkPosition)one, (XYPosition)another);
            }
            if (one is MdfTileWatermarkPosition)
            {
                return another is TilePosition && EqualsPosition((MdfTileWatermarkPosition)one, (TilePosition)another);
            }
            // Unlike the object-model overload, an unrecognized MDF position type is never equal
            // to anything.
            return false;
        }

        /// <summary>
        /// Object-model alignments and units are converted with ToMDFModelEnum before comparing, so
        /// a value both converters send to their default compares equal to the MDF default.
        /// </summary>
        private static bool EqualsPosition(MdfXYWatermarkPosition one, XYPosition another)
        {
            // For example an object-model Center alignment converts to MDF Center and matches an
            // MDF Center here.
            if (one.XPosition.Alignment != ToMDFModelEnum(another.XPosition.Alignment))
            {
                return false;
            }
            if (one.XPosition.Unit != ToMDFModelEnum(another.XPosition.Unit))
            {
                return false;
            }
            if (one.YPosition.Alignment != ToMDFModelEnum(another.YPosition.Alignment))
            {
                return false;
            }
            if (one.YPosition.Unit != ToMDFModelEnum(another.YPosition.Unit))
            {
                return false;
            }

            // 0.00001 is equals
            if (Math.Abs(one.XPosition.Offset - another.XPosition.Offset) > 0.00001)
            {
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.YPosition.Offset - another.YPosition.Offset) > 0.00001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tile counterpart of the mixed comparison: enums converted to the MDF model, then offsets
        /// and tile size compared within 0.00001.
        /// </summary>
        private static bool EqualsPosition(MdfTileWatermarkPosition one, TilePosition another)
        {
            if (one.HorizontalPosition.Alignment != ToMDFModelEnum(another.HorizontalPosition.Alignment))
            {
                return false;
            }
            if (one.HorizontalPosition.Unit != ToMDFModelEnum(another.HorizontalPosition.Unit))
            {
                return false;
            }
            if (one.VerticalPosition.Alignment != ToMDFModelEnum(another.VerticalPosition.Alignment))
            {
                return false;
            }
            if (one.VerticalPosition.Unit != ToMDFModelEnum(another.VerticalPosition.Unit))
            {
                return false;
            }

            // 0.00001 is equals
            if (Math.Abs(one.HorizontalPosition.Offset - another.HorizontalPosition.Offset) > 0.00001)
            {
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.VerticalPosition.Offset - another.VerticalPosition.Offset) > 0.00001)
            {
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.TileWidth - another.TileWidth) > 0.00001)
            {
                // Width is compared only after alignments, units and offsets have all matched.
                return false;
            }
            // 0.00001 is equals
            if (Math.Abs(one.TileHeight - another.TileHeight) > 0.00001)
            {
                return false;
            }
            return true;
        }
    }
}
