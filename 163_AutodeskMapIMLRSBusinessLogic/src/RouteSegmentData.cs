/*
 * Defines internal data holders for linear-referencing segment work: new route geometry, axis
 * measure ranges in toleranced and nullable forms, axis FIDs for joining assets, split results,
 * and axis asset UI state. Only SegmentSplitData checks its inputs. AxisAssetUIData is the only
 * type with behaviour. Its UpdateAsset rebuilds the held Asset around a new axis asset feature,
 * first trying the utility feature and then falling back to the plain feature.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.PlaneGeometry;
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;
using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    internal class RouteSegmentData
    {
        public Geometry NewGeometry
        {
            get;
            private set;
        }

        public RouteSegmentData(Geometry newGeometry)
        {
            NewGeometry = newGeometry;
        }
    }

    /// <summary>
    /// Keeps an axis with its start and end measures as DoubleWithTolerance, so both ends are
    /// always present.
    /// </summary>
    internal class AxisSegmentInfo
    {
        public Axis Axis
        {
            get;
            private set;
        }

        public DoubleWithTolerance MeasureStart
        {
            get;
            private set;
        }

        public DoubleWithTolerance MeasureEnd
        {
            get;
            private set;
        }

        public AxisSegmentInfo(Axis axis, DoubleWithTolerance measureStart, DoubleWithTolerance measureEnd)
        {
            Axis = axis;
            MeasureStart = measureStart;
            MeasureEnd = measureEnd;
        }
    }

    /// <summary>
    /// Same shape as AxisSegmentInfo but with nullable doubles, so either end measure can be
    /// absent; JoinInfo uses this form.
    /// </summary>
    internal class AxisSegmentInfoNullable
    {
        public Axis Axis
        {
            get;
            private set;
        }

        public double? MeasureStart
        {
            get;
            private set;
        }

        public double? MeasureEnd
        {
            get;
            private set;
        }

        public AxisSegmentInfoNullable(Axis axis, double? measureStart, double? measureEnd)
        {
            Axis = axis;
            MeasureStart = measureStart;
            MeasureEnd = measureEnd;
        }
    }

    internal class JoinAssetData
    {
        /// <summary>
        /// Stored as given; if it is a lazy sequence, each enumeration by a caller runs it again.
        /// </summary>
        public IEnumerable<long> AxisFIDs
        {
            get;
            private set;
        }

        public JoinAssetData(IEnumerable<long> axisFIDs)
        {
            AxisFIDs = axisFIDs;
        }
    }

    internal class SegmentSplitData
    {
        public List<Segment> Segments
        {
            get;
            private set;
        }

        public Dictionary<long, Axis> Axes
        {
            get;
            private set;
        }

        /// <summary>
        /// The NotNull attributes only guide analysis tools, so the explicit checks below are what
        /// reject null at run time.
        /// </summary>
        public SegmentSplitData([JetBrains.Annotations.NotNull] List<Segment> segments, [JetBrains.Annotations.NotNull] Dictionary<long, Axis> axes)
        {
            if (segments == null)
                throw new ArgumentNullException("segments");
            if (axes == null)
                throw new ArgumentNullException("axes");

            Segments = segments;
            Axes = axes;
        }
    }

    /// <summary>
    /// Asset is the only property that changes after construction; OldAxisAsset and ApiAxis keep
    /// the values passed in.
    /// </summary>
    internal class AxisAssetUIData
    {
        public Asset Asset
        {
            get;
            private set;
        }

        public AxisAsset OldAxisAsset
        {
            get;
            private set;
        }

        public API.Axis ApiAxis
        {
            get;
            private set;
        }

        public AxisAssetUIData(Asset asset, AxisAsset oldAxisAsset, API.Axis apiAxis)
        {
            Asset = asset;
            OldAxisAsset = oldAxisAsset;
            ApiAxis = apiAxis;
        }

        /// <summary>
        /// Wraps the feature as an AxisAsset, builds a new Asset from the current Asset's features
        /// and that wrapper, and replaces Asset with it.
        /// </summary>
        public void UpdateAsset(Data.Feature newAxisAsset)
        {
            AxisAsset newAxAs;
            // A feature that cannot be read as an axis asset ends the update with an exception
            // before anything is changed.
            if (!AxisAsset.TryGet(newAxisAsset, out newAxAs))
            {
                throw new InvalidOperationException("Failed to create axis asset");
            }

            Asset newAsset;
            // When UtilityFeature is null, the short-circuit skips the utility attempt. When it is
            // set but TryGet fails, the code also falls back to the plain Feature below.
            if (Asset.UtilityFeature == null || !Asset.TryGet(Asset.UtilityFeature, newAxAs, out newAsset))
            {
                if (!Asset.TryGet(Asset.Feature, newAxAs, out newAsset))
                {
                    throw new InvalidOperationException("Failed to create axis asset");
                }
            }
            // Reached only on success; if either step throws, the previous Asset stays in place.
            Asset = newAsset;
        }
    }
}
