/*
 * Provides three lazy RoundValues extension methods for axis assets, axis segments and route
 * segments. Each one rounds the item's measures in place, plus the offset for assets, and yields
 * back the same object. Settings are loaded once per enumeration from the first item's connection.
 * One rounding function is cached per feature class: LrsSettings.FunctionToRound uses twice the
 * table tolerance unless MeasureRoundTolerance is set. Nothing is rounded until the caller
 * enumerates, and items never reached stay unchanged.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using static Autodesk.Map.IM.LRS.DataModel.LrsSettings;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <summary>
    /// LRS specific extension methods
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Round the values of the AxisAssets related to the default settings.
        /// </summary>
        /// <param name="axisAssets"></param>
        /// <returns>The AxisAssets with the rounded values</returns>
        public static IEnumerable<AxisAsset> RoundValues(
            [CanBeNull] this IEnumerable<AxisAsset> axisAssets)
        {
            // Because this is an iterator, a null source gives an empty sequence instead of an
            // exception, and the check only runs on the first MoveNext.
            if (axisAssets == null)
                yield break;

            // Settings are read from the first item's connection and reused for every later item,
            // so an empty sequence never calls GetInstance. If the settings are not found,
            // GetInstance throws InvalidOperationException during enumeration, not at the call.
            LrsSettings settings = null;
            // The cache is local to this enumeration, so each feature class gets its rounding
            // function built once per pass.
            Dictionary<FeatureClass, Func<double, double>> dictionaryFunctions = new Dictionary<FeatureClass, Func<double, double>>();
            foreach (AxisAsset axisAsset in axisAssets)
            {
                if (settings == null) settings = GetInstance(axisAsset.Connection, Settings.Dependency.AllUsers);

                if (!dictionaryFunctions.TryGetValue(axisAsset.FeatureClass, out Func<double, double> functionToRound))
                {
                    // A table tolerance of 0.0005 gives 0.001 here, which is passed on as the
                    // default rounding step; a set MeasureRoundTolerance overrides it inside
                    // FunctionToRound.
                    functionToRound = settings.FunctionToRound(((Table)axisAsset.FeatureClass).Tolerance * 2d);
                    dictionaryFunctions.Add(axisAsset.FeatureClass, functionToRound);
                }

                // Assets round only the values they have set; an unset measure or offset is left
                // untouched.
                if (axisAsset.MeasureStartSet)
                {
                    double newMs;
                    // A new DoubleWithTolerance is assigned only when rounding changes the value,
                    // and it keeps the original tolerance.
                    if (axisAsset.MeasureStart.Value != (newMs = functionToRound(axisAsset.MeasureStart.Value)))
                        axisAsset.MeasureStart = new DoubleWithTolerance(newMs, axisAsset.MeasureStart.Tolerance);
                }

                if (axisAsset.MeasureEndSet)
                {
                    double newMe;
                    if (axisAsset.MeasureEnd.Value != (newMe = functionToRound(axisAsset.MeasureEnd.Value)))
                        axisAsset.MeasureEnd = new DoubleWithTolerance(newMe, axisAsset.MeasureEnd.Tolerance);
                }

                if (axisAsset.OffsetSet)
                {
                    double newO;
                    // Offset is a plain double, so it is rounded and assigned directly, again only
                    // when the value differs.
                    if (axisAsset.Offset != (newO = functionToRound(axisAsset.Offset)))
                        axisAsset.Offset = newO;
                }

                // The yielded object is the caller's own instance, now changed in place, not a
                // copy.
                yield return axisAsset;
            }
        }

        /// <summary>
        /// Round the values of the AxisSegments related to the default settings.
        /// </summary>
        /// <param name="axisSegments"></param>
        /// <returns>The AxisSegments with the rounded values</returns>
        public static IEnumerable<AxisSegment> RoundValues([CanBeNull] this IEnumerable<AxisSegment> axisSegments)
        {
            if (axisSegments == null)
                yield break;

            LrsSettings settings = null;
            Dictionary<FeatureClass, Func<double, double>> dictionaryFunctions = new Dictionary<FeatureClass, Func<double, double>>();
            foreach (AxisSegment axisSegment in axisSegments)
            {
                if (settings == null) settings = GetInstance(axisSegment.Connection, Settings.Dependency.AllUsers);

                if (!dictionaryFunctions.TryGetValue(axisSegment.FeatureClass, out Func<double, double> functionToRound))
                {
                    functionToRound = settings.FunctionToRound(((Table)axisSegment.FeatureClass).Tolerance * 2d);
                    dictionaryFunctions.Add(axisSegment.FeatureClass, functionToRound);
                }

                // Unlike assets, segments have no "set" flags to check, so both measures are
                // always rounded.
                double newMs = functionToRound(axisSegment.MeasureStart.Value);
                if (axisSegment.MeasureStart.Value != newMs)
                    axisSegment.MeasureStart = new DoubleWithTolerance(newMs, axisSegment.MeasureStart.Tolerance);

                double newMe = functionToRound(axisSegment.MeasureEnd.Value);
                if (axisSegment.MeasureEnd.Value != newMe)
                    axisSegment.MeasureEnd = new DoubleWithTolerance(newMe, axisSegment.MeasureEnd.Tolerance);

                yield return axisSegment;
            }
        }

        /// <summary>
        /// Round the values of the RouteSegments related to the default settings.
        /// </summary>
        /// <param name="routeSegments"></param>
        /// <returns>The RouteSegments with the rounded values</returns>
        public static IEnumerable<RouteSegment> RoundValues([CanBeNull] this IEnumerable<RouteSegment> routeSegments)
        {
            if (routeSegments == null)
                yield break;

            LrsSettings settings = null;
            Dictionary<FeatureClass, Func<double, double>> dictionaryFunctions = new Dictionary<FeatureClass, Func<double, double>>();
            foreach (RouteSegment routeSegment in routeSegments)
            {
                // Connection and FeatureClass are read through the FeatureItem view of the route
                // segment. The caching and rounding steps match those for axis segments.
                FeatureItem featureItem = routeSegment;
                if (settings == null) settings = GetInstance(featureItem.Connection, Settings.Dependency.AllUsers);

                if (!dictionaryFunctions.TryGetValue(featureItem.FeatureClass, out Func<double, double> functionToRound))
                {
                    functionToRound = settings.FunctionToRound(((Table)featureItem.FeatureClass).Tolerance * 2d);
                    dictionaryFunctions.Add(featureItem.FeatureClass, functionToRound);
                }

                double newMs = functionToRound(routeSegment.MeasureStart.Value);
                if (routeSegment.MeasureStart.Value != newMs)
                    routeSegment.MeasureStart = new DoubleWithTolerance(newMs, routeSegment.MeasureStart.Tolerance);

                double newMe = functionToRound(routeSegment.MeasureEnd.Value);
                if (routeSegment.MeasureEnd.Value != newMe)
                    routeSegment.MeasureEnd = new DoubleWithTolerance(newMe, routeSegment.MeasureEnd.Tolerance);

                // As with the other overloads, the caller's instance is yielded after its measures
                // have been rounded.
                yield return routeSegment;
            }
        }
    }
}
