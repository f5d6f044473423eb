using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates failed attempt to create - within a certain custom plot structure topology/interdependence -  a new plot - child plot.
    /// </summary>
    /// <seealso cref="UpdateFailedException"></seealso>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class PlotEntityCreationFailedException : UpdateFailedException
    {
        /// <summary>
        /// Default ctor - don't use. Call PlotEntityCreationFailedException(IPlotBase,FeatureClass)
        /// </summary>
        /// <since>DevKit 13.6</since>
        [Obsolete("Default ctor - don't use. Call PlotEntityCreationFailedException(IPlotBase,FeatureClass)", true)]
        public PlotEntityCreationFailedException()
            : base()
        {
        }

        /// <exception cref="System.ArgumentNullException"><paramref name="plotBase"/> is <c>null</c>,<br />  <paramref name="childFeatureClass"/> is <c>null</c>.</exception>
        /// <since>DevKit 13.6</since>
        public PlotEntityCreationFailedException([NotNull]IPlotBase plotBase, [NotNull]FeatureClass childFeatureClass)
            : base()
        {
            // Both checks happen before any member access, so the ArgumentNullException names the
            // real null argument and not a later NullReferenceException.
            if (plotBase == null)
            {
                throw new ArgumentNullException("plotBase");
            }
            if (childFeatureClass == null)
            {
                throw new ArgumentNullException("childFeatureClass");
            }

            // A null plotBase.Feature would throw a NullReferenceException here, since only the
            // arguments themselves are checked.
            this.PlotBaseName = plotBase.Name;
            this.PlotBaseFid = plotBase.Feature.FID;

            this.ChildFeatureClassName = childFeatureClass.Name;
            // Falling back to the name keeps ChildFeatureClassCaption non-null, which the handler
            // asserts on.
            this.ChildFeatureClassCaption = childFeatureClass.Caption ?? childFeatureClass.Name;
        }

        /// <summary>
        /// Name of the "parent" plot base to attempt to add a child plot base to.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [NotNull]
        public string PlotBaseName { get; private set; }

        /// <summary>
        /// Identifier (FID) of the "parent" plot base to attempt to add a child plot base to.
        /// </summary>
        /// <since>DevKit 13.6</since>
        public long PlotBaseFid { get; private set; }

        /// <summary>
        /// Feature class name (Data Model Manager name) of the "child" plot base that failed to be created.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [NotNull]
        public string ChildFeatureClassName { get; private set; }

        /// <summary>
        /// Caption of the "child" plot base that failed to be created.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [NotNull]
        public string ChildFeatureClassCaption { get; private set; }
    }
}
