using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates an attempt to perform a(ny) prohibited operation on a (expected to be exclusively) plot attribute composer based on a (custom) plot template.<br />
    /// Custom plot templates may allow to add some constrain/limitation to (custom) plot "layout structures" like order of plot creation/order of elements of the plot structure,
    /// forcing  to create plot children/sibling elements exactly as defined (or for example some maximal number of plot instances etc...).<br />
    /// There is a variety of variations, that is a hard constraint to apply: which of the attributes of a certain plot instance may be modified/deleted/set etc. (and which of them are intentionally left free to modify)<br />
    /// </summary>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class ProhibitedByTemplateException : PlotDataException
    {
        #region ctors
        /// <since>DevKit 13.6</since>
		[Obsolete("Don't use - call one of the overloaded ctors", true)]
        public ProhibitedByTemplateException() : base()
        {
        }


        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="attributeName">Name of the (plot class) attribute that caused the problem (the value update operation was attempted on)<br />
        /// Possibly null if the operation type is 'delete' or 'add'.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>.</exception>
        /// <remarks>the default operation type will be modify.</remarks>
        /// <since>DevKit 13.6</since>
        public ProhibitedByTemplateException([NotNull] IPlot plot, [CanBeNull] string attributeName) : this(plot, (FeatureClass) null, attributeName, OperationType.Modify)
        {
        }

        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="plotEntity">The plot entity, a/the custom plot entity/child-type plot instance that is in cause. NOT Null.</param>
        /// <param name="operationType">The type of attempted operation that was prohibited.</param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>. 
        /// <paramref name="plotEntity"/> is <c>null</c>
        /// </exception>
        /// <since>DevKit 13.6</since>
        public ProhibitedByTemplateException([NotNull] IPlot plot, [NotNull] IPlotEntity plotEntity, OperationType operationType)
            : this(plot, VerifyNotNullArgument(plotEntity, "plotEntity").Feature.FeatureClass, (string) null, operationType)
        {
        }

        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="plotEntityFeatureClass">Feture class of the entity that were tried to operate on. Must not be null.</param>
        /// <param name="operationType">The type of attempted operation that was prohibited.</param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>.
        /// <paramref name="plotEntityFeatureClass"/> is <c>null</c></exception>
        /// <since>DevKit 13.6</since>
        public ProhibitedByTemplateException([NotNull]IPlot plot, [NotNull]FeatureClass plotEntityFeatureClass, OperationType operationType)
            : this(plot, VerifyNotNullArgument(plotEntityFeatureClass, "plotEntityFeatureClass"), null, operationType)
        {
        }

        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="attributeName">Name of the (plot entity) (FC) attribute that caused the problem (the value update operation was attempted on)<br />
        /// Possibly null if the operation type is 'delete' or 'add'.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>. 
        /// <paramref name="plotEntity"/> is <c>null</c>
        /// </exception>
        /// <remarks>                                                                                                                                                                                                                         
        /// ctor corresponding exactly to the semantics of IPlotE(ntity) 
        /// </remarks>
        /// <since>DevKit 13.6</since>
        public ProhibitedByTemplateException([NotNull] IPlot plot, [NotNull] IPlotEntity plotEntity, [CanBeNull] string attributeName)
            : this(plot, VerifyNotNullArgument(plotEntity, "plotEntity").Feature.FeatureClass, attributeName, OperationType.Modify)
        {
        }

        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="plotEntityFeatureClass">Feature class of the plot entity that were tried to operate on. Must not be null.</param>
        /// <param name="attributeName">Name of the (plot entity) (FC) attribute that caused the problem (the value update operation was attempted on)<br />
        /// Possibly null if the operation type is 'delete' or 'add'.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>.<br /> 
        /// <paramref name="plotEntityFeatureClass"/> is <c>null</c></exception>
        /// <remarks>ctor type corresponds exactly to the semantics of IPlotE(ntity) <br />
        /// The default operation type will be Modify.</remarks>
        /// <since>DevKit 13.6</since>
        public ProhibitedByTemplateException([NotNull] IPlot plot, [NotNull] FeatureClass plotEntityFeatureClass, [CanBeNull] string attributeName)
            : this(plot, VerifyNotNullArgument(plotEntityFeatureClass, "plotEntityFeatureClass"), attributeName, OperationType.Modify)
        {
        }

        /// <param name="plot">The 'custom plot' instance (corresponds/based to some custom defined plot template) that the update operation attempted to apply to. Must NOT be null.</param>
        /// <param name="entityFeatureClass">Feature class of the plot entity that were tried to operate on. May be null.</param>
        /// <param name="attributeName">Name of the (plot entity) (FC) attribute that caused the problem (the value update operation was attempted on)<br />
        /// Possibly null if the operation type is 'delete' or 'add'.
        /// </param>
        /// <param name="operationType"> The type of attempted operation that was prohibited. </param>
        /// <exception cref="ArgumentNullException"><paramref name="plot"/> is <c>null</c>.</exception>
        /// <remarks>
        /// The main common (private) constructor functionality.
        /// </remarks>
        private ProhibitedByTemplateException([NotNull] IPlot plot, [CanBeNull] FeatureClass entityFeatureClass, [CanBeNull] string attributeName, OperationType operationType)
        {
            // This is the only null check on plot; the public ctors that take entity arguments
            // check those first through VerifyNotNullArgument in their initializer, so that
            // exception is thrown before this one.
            if (plot == null)
            {
                throw new ArgumentNullException("plot");
            }

            OperationType = operationType;
            PlotName = plot.Name;
            // A null plot.Feature would throw a NullReferenceException here.
            PlotFid = plot.Feature.FID;
            // Empty attribute names become null, so the handler can tell the whole-plot case from
            // the attribute case with one test.
            AttributeName = string.IsNullOrEmpty(attributeName) ? null : attributeName;

            // A null class gives null name and caption, which the handler treats as a plot-level
            // rather than an entity-level prohibition.
            EntityFeatureClassName = (entityFeatureClass == null) ? null : entityFeatureClass.Name;
            EntityFeatureClassCaption = (entityFeatureClass == null) ? null : entityFeatureClass.Caption;
        }
        #endregion ctors
        #region public API

        /// <summary>
        /// Describes which (or whether opertaion) was prohibited by template
        /// </summary>
        /// <since>DevKit 13.6</since>
        public OperationType OperationType { get; private set; }

        /// <summary>
        /// The name of the plot that was selected to be used in the operation.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [NotNull]
        public string PlotName { get; private set; }
        
        /// <summary>
        /// @see PlotName
        /// </summary>
        /// <since>DevKit 13.6</since>
        public long PlotFid { get; private set; }

        /// <summary>
        /// The (plot entity) (Data Model Manager FeatureClass) attribut name that was selected to be used in the update operation<br />
        /// Possibly null if the operation type is 'delete' or 'add'.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [CanBeNull]
        public string AttributeName { get; private set; }

        /// <summary>
        /// The name of the plot entity ("plot children - feature class name in data model manager")
        /// </summary>
        /// <since>DevKit 13.6</since>
        [CanBeNull]
        public string EntityFeatureClassName { get; private set; }

        /// <summary>
        /// The caption of the plot entity ("plot children - feature class name in data model manager")
        /// </summary>
        /// <since>DevKit 13.6</since>
        [CanBeNull]
        public string EntityFeatureClassCaption
        {
            get
            {
                // An empty caption falls back to the feature class name, so a message can still
                // name the entity; the result is null only when no class was given.
                if (!string.IsNullOrEmpty(entityFeatureClassCaption))
                {
                    return entityFeatureClassCaption;
                }
                else
                {
                    return EntityFeatureClassName; // intentionally not directly a caption...
                }
            }
            private set
            {
                this.entityFeatureClassCaption = value;
            }
        }
        #endregion public API

        #region private/internal API
        /// <summary>
        /// Returns its argument so it can be used inside a ctor initializer, where statements are
        /// not allowed, and the check runs before the argument is dereferenced.
        /// </summary>
        private static T VerifyNotNullArgument<T>(T argument, string argName)
            where T : class
        {
            if (argument == null)
                throw new ArgumentNullException(argName);
            return argument;
        }
        #endregion private/internal API

        #region private members
        private string entityFeatureClassCaption;
        #endregion private members
    }
}
