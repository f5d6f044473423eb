namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    using JetBrains.Annotations;

    /// <summary>
    /// our common implementation of a translation context
    /// </summary>
    public class CommonTranslationContext : ITranslationContext
    {
        /// <summary>
        /// constant locations
        /// </summary>
        public enum Location
        {
            /// <summary>In select clause</summary>
            SelectClause,

            /// <summary>In joins</summary>
            Joins,

            /// <summary>In where condition.</summary>
            WhereCondition,

            /// <summary>In order by condition.</summary>
            OrderByCondition
        }

        /// <summary>
        /// constant bindings
        /// </summary>
        public enum Binding
        {
            /// <summary>Always use parameter binding.</summary>
            Always,

            /// <summary>Use parameter binding for all except values where simple formatting can be used.</summary>
            AllButSimpleValues,

            /// <summary>Use parameter binding for large values</summary>
            LargeValues,

            /// <summary>Never use parameter binding at all.</summary>
            Never
        }

        /// <summary>
        /// the location
        /// </summary>
        private Location currentLocation;

        /// <summary>
        /// the binding
        /// </summary>
        private Binding useParameterBinding;

        /// <summary>
        /// the preferred parameter name
        /// </summary>
        private string preferredParameterName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonTranslationContext"/> class.
        /// </summary>
        public CommonTranslationContext()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonTranslationContext"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        protected CommonTranslationContext(CommonTranslationContext context)
        {
            // The copy takes all three settings, so a clone keeps the location, the binding mode
            // and the preferred parameter name.
            this.currentLocation = context.currentLocation;
            this.useParameterBinding = context.useParameterBinding;
            this.preferredParameterName = context.preferredParameterName;
        }

        /// <summary>
        /// Gets or sets the current location in the query.
        /// </summary>
        /// <value>The current location.</value>
        public Location CurrentLocation
        {
            get
            {
                return this.currentLocation;
            }

            set
            {
                this.currentLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets how we use parameter binding.
        /// </summary>
        /// <value>The parameter binding setting.</value>
        public virtual Binding UseParameterBinding
        {
            get
            {
                return this.useParameterBinding;
            }

            set
            {
                this.useParameterBinding = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred parameter name that is given out when they are generated.
        /// </summary>
        /// <value>The preferred parameter name or <c>null</c> for no preference.</value>
        public virtual string PreferredParameterName
        {
            get
            {
                return this.preferredParameterName;
            }

            set
            {
                this.preferredParameterName = value;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>a clone of this instance</returns>
        public virtual object Clone()
        {
            // Subclasses that add state must override Clone, or CreateFrom will return a
            // base-class copy and lose their extra settings.
            return new CommonTranslationContext(this);
        }

        /// <summary>
        /// Creates from the specified context with set off modifications.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="init">The modification.</param>
        /// <returns>a (modified) clone of the input, or a fresh common context if the input is no such context.</returns>
        [NotNull]
        public static CommonTranslationContext CreateFrom([CanBeNull] ITranslationContext context, [CanBeNull] System.Action<CommonTranslationContext> init)
        {
            CommonTranslationContext ctc = context as CommonTranslationContext;
            // The input is always cloned and never changed in place, so the init action only
            // affects the returned context; a context of any other type gives a fresh default one.
            CommonTranslationContext result = ctc == null ? new CommonTranslationContext() : (CommonTranslationContext)ctc.Clone();
            if (init != null)
            {
                init(result);
            }

            return result;
        }
    }
}
