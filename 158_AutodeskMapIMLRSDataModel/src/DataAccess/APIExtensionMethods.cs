/*
 * Converts LRS data-model segments and assets into API geometry objects and back. Each GetAPI
 * method checks its input, builds the API object around a clone of the stored geometry, and copies
 * measures, offset and behaviors onto it. It then stores the LRS prefix, the data object and, when
 * present, the geometry feature in the object's Tags, each under a full type name. The GetAsset,
 * TryGetAsset, TryGetDataSegment and TryGetFeature methods read those same keys, so they only find
 * something on objects tagged this way.
 */
using System;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    public static class APIExtensionMethods
    {
        /// <summary>
        /// Builds an API segment from a stored segment. With setMeasureNull true, the start and end
        /// measures are not copied and keep whatever API.Segment starts with. Throws
        /// ArgumentNullException for null and ArgumentException when the segment has no geometry.
        /// </summary>
        public static ISegment GetAPISegment([NotNull] this Segment segment, bool setMeasureNull = false)
        {
            if (segment == null)
                throw new ArgumentNullException("segment");

            if (!segment.HasGeometry)
                throw new ArgumentException("Segment has no geometry");

            var retVal = new API.Segment(segment.FIDGeom.Value, (LineString) ((Geometry) segment.Geometry).Clone(), Tolerance.Create(segment.Tolerance), segment.Dimensions);
            if (!setMeasureNull)
            {
                retVal.MeasureStart = segment.MeasureStart;
                retVal.MeasureEnd = segment.MeasureEnd;
            }

            // The LRS object's runtime type name maps to its prefix, and the DataAccess.Segment
            // type name maps to the segment itself, which TryGetDataSegment reads back.
            retVal.Tags.Add(segment.LRS.GetType().ToString(), segment.LRS.Prefix);
            retVal.Tags.Add(typeof(Segment).ToString(), segment);

            // Without this tag, TryGetFeature returns false for the returned segment.
            if (segment.GeomFeature != null) // valid LRS selections in stand-along lrs file contain no geometry feature
            {
                retVal.Tags.Add(typeof(Data.Feature).ToString(), segment.GeomFeature);                
            }

            if (!segment.MeasureDirection)
                retVal.Reverse();

            // Reset last, after the measures are assigned and the segment is possibly reversed, so
            // the returned segment starts with the flag false whatever those steps did to it.
            retVal.MeasureModified = false;
            return retVal;
        }

        /// <summary>
        /// Anything that is not a PointAsset is cast to LineStringAsset, so any other Asset
        /// subclass throws InvalidCastException. A null argument fails the as test, casts to null
        /// and ends in the line overload's ArgumentNullException for lineAsset.
        /// </summary>
        [NotNull]
        public static IAsset GetAPIAsset([NotNull] this Asset asset)
        {
            var pAsset = asset as PointAsset;
            if (pAsset != null)
                return GetAPIAsset(pAsset);

            return GetAPIAsset((LineStringAsset) asset);
        }

        [NotNull]
        public static IPointAsset GetAPIAsset([NotNull] this PointAsset pointAsset)
        {
            if (pointAsset == null)
                throw new ArgumentNullException("pointAsset");

            if (!pointAsset.HasGeometry)
                throw new ArgumentException("Segment has no geometry");

            var apiPointInfo = new PointInfo(pointAsset.Measure, pointAsset.OffsetMathematical, pointAsset.DocumentOrientation.ToMathOrientation());
            var asset = new API.PointAsset(pointAsset.FIDGeom.Value, (Point) ((Geometry) pointAsset.Geometry).Clone(), apiPointInfo)
                {
                    Behavior = pointAsset.Behavior,
                    OrientationBehavior = pointAsset.OrientationBehavior
                };
            asset.Tags.Add(pointAsset.LRS.GetType().ToString(), pointAsset.LRS.Prefix);
            asset.Tags.Add(typeof (Asset).ToString(), pointAsset);

            if (pointAsset.GeomFeature != null)
            {
                asset.Tags.Add(typeof(Data.Feature).ToString(), pointAsset.GeomFeature);
            }
                
            return asset;
        }
        [NotNull]
        public static ILineAsset GetAPIAsset([NotNull] this LineStringAsset lineAsset)
        {
            if (lineAsset == null)
                throw new ArgumentNullException("lineAsset");

            if (!lineAsset.HasGeometry)
                throw new ArgumentException("Segment has no geometry");

            // Both ends share the offset and the fixed ReferenceDirection orientation. When start
            // and end measures are equal, e.g. 5 and 5, the end reuses the start's PointInfo
            // instance.
            IPointInfo apiPointInfoStart = new PointInfo(lineAsset.MeasureStart, lineAsset.OffsetMathematical, Data.UnitSupport.MathOrientation.ReferenceDirection);
            IPointInfo apiPointInfoEnd = apiPointInfoStart;
            if (lineAsset.MeasureStart != lineAsset.MeasureEnd)
                apiPointInfoEnd = new PointInfo(lineAsset.MeasureEnd, lineAsset.OffsetMathematical, Data.UnitSupport.MathOrientation.ReferenceDirection);

            // Read on every call for the asset's connection. TrimLine is true only for
            // TrimDeletedPart; any other value leaves it false.
            var lrsSettings = LrsSettings.GetInstance(lineAsset.Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

            var asset = new LineAsset(lineAsset.FIDGeom.Value, (LineString) ((Geometry) lineAsset.Geometry).Clone(), apiPointInfoStart, apiPointInfoEnd)
                {
                    Behavior = lineAsset.Behavior,
                    OrientationBehavior = lineAsset.OrientationBehavior,
                    TrimLine = lrsSettings.AssetPartInSegmentRangeBehavior == AssetPartInSegmentRangeBehavior.TrimDeletedPart
                };

            // For an asset stored against measure direction, the Reversed flag is set and the
            // geometry held by the API asset, which was built from the clone, is reversed.
            asset.Reversed = !lineAsset.MeasureDirection;
            if (!lineAsset.MeasureDirection)
                asset.Geometry.Reverse();

            asset.Tags.Add(lineAsset.LRS.GetType().ToString(), lineAsset.LRS.Prefix);
            asset.Tags.Add(typeof (Asset).ToString(), lineAsset);

            if (lineAsset.GeomFeature != null)
            {
                asset.Tags.Add(typeof (Data.Feature).ToString(), lineAsset.GeomFeature);
            }
            
            return asset;
        }

        /// <summary>
        /// IPointAsset goes to the point overload; everything else is cast to ILineAsset. A null
        /// apiAsset reaches the line overload and throws ArgumentNullException there.
        /// </summary>
        public static bool TryGetAsset([NotNull] this IAsset apiAsset, out Asset asset)
        {
            var pAsset = apiAsset as IPointAsset;
            if (pAsset != null)
            {
                PointAsset pointAsset;
                var found = TryGetAsset(pAsset, out pointAsset);
                asset = pointAsset;
                return found;
            }

            LineStringAsset lineAsset;
            var result = TryGetAsset((ILineAsset) apiAsset, out lineAsset);
            asset = lineAsset;
            return result;
        }

        /// <summary>
        /// Returns null when no Asset tag exists. A null argument takes the else branch and throws
        /// ArgumentNullException from the line overload.
        /// </summary>
        [CanBeNull]
        public static Asset GetAsset([NotNull] this IAsset apiAsset)
        {
            if(apiAsset is IPointAsset)
            {
                PointAsset pAsset;
                if (TryGetAsset((IPointAsset)apiAsset, out pAsset))
                    return pAsset;
            }
            else
            {
                LineStringAsset lAsset;
                if (TryGetAsset((ILineAsset)apiAsset, out lAsset))
                    return lAsset;
            }

            return null;
        }

        /// <summary>
        /// On a miss, tValue is null, so pointAsset is set to null and false is returned. A tag
        /// holding a LineStringAsset makes the cast throw InvalidCastException.
        /// </summary>
        public static bool TryGetAsset([NotNull] this IPointAsset apiAsset, out PointAsset pointAsset)
        {
            if (apiAsset == null) 
                throw new ArgumentNullException("apiAsset");

            object tValue;
            var result = apiAsset.Tags.TryGetValue(typeof(Asset).ToString(), out tValue);
            pointAsset = (PointAsset)tValue;
            return result;
        }

        [CanBeNull]
        public static PointAsset GetAsset([NotNull] this IPointAsset apiAsset)
        {
            if (apiAsset == null)
                throw new ArgumentNullException("apiAsset");

            object tValue;
            if (apiAsset.Tags.TryGetValue(typeof (Asset).ToString(), out tValue))
                return (PointAsset) tValue;

            return null;
        }
        public static bool TryGetAsset([NotNull] this ILineAsset apiAsset, out LineStringAsset lineAsset)
        {
            if (apiAsset == null) 
                throw new ArgumentNullException("apiAsset");

            object tValue;
            var result = apiAsset.Tags.TryGetValue(typeof(Asset).ToString(), out tValue);
            lineAsset = (LineStringAsset)tValue;

            return result;
        }

        [CanBeNull]
        public static LineStringAsset GetAsset([NotNull] this ILineAsset apiAsset)
        {
            if (apiAsset == null)
                throw new ArgumentNullException("apiAsset");

            object tValue;
            if (apiAsset.Tags.TryGetValue(typeof(Asset).ToString(), out tValue))
                return (LineStringAsset)tValue;

            return null;
        }


        /// <summary>
        /// Finds a data segment only on segments built by GetAPISegment(Segment). Segments built
        /// from a Feature carry no such tag and return false.
        /// </summary>
        public static bool TryGetDataSegment([NotNull] this ISegment segment, out Segment dataSegment)
        {
            if (segment == null)
                throw new ArgumentNullException("segment");

            return segment.Tags.TryGetValue(typeof(Segment).ToString(), out dataSegment);
        }

        public static bool TryGetFeature([NotNull] this ISegment segment, out Data.Feature feature)
        {
            if (segment == null)
                throw new ArgumentNullException("segment");

            return segment.Tags.TryGetValue(typeof (Data.Feature).ToString(), out feature);
        }

        /// <summary>
        /// Builds an API segment straight from a line string feature. It sets no measures, adds no
        /// prefix or data segment tag and never reverses. Only the feature tag is added, so
        /// TryGetFeature succeeds on the result while TryGetDataSegment does not. The class check
        /// runs first: a non-line class gives ArgumentException, while a line-class feature whose
        /// geometry is not a LineString gives LrsInvalidOperationException.
        /// </summary>
        [NotNull]
        public static API.Segment GetAPISegment([NotNull] this Data.Feature segmentFeature)
        {
            if (segmentFeature == null)
                throw new ArgumentNullException("segmentFeature");
            if (segmentFeature.FeatureClass.Type != Data.FeatureClassType.LineString)
                throw new ArgumentException("segmentFeature is not a line string feature class");

            var segmentLineString = segmentFeature.Geometry as LineString;
            if (segmentLineString == null)
                throw new LrsInvalidOperationException(string.Format("Feature {0} is not a valid LineString feature", segmentFeature.FID));

            var retVal = new API.Segment(segmentFeature.FID, (LineString)((Geometry)segmentLineString).Clone(), Tolerance.Create(segmentFeature.FeatureClass.Tolerance), segmentFeature.FeatureClass.Dimensions);
            retVal.Tags.Add(typeof(Data.Feature).ToString(), segmentFeature);            

            return retVal;
        }
    }
}
