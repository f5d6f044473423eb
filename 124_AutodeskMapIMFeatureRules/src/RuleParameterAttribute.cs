using System;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This attribute annotates a method by declaring it as a parameterized feature rule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class RuleParameterAttribute : Attribute
    {
        /// <summary>
        /// Only used to sort parameters; it need not be contiguous or unique.
        /// </summary>
        private readonly int index;
        private readonly string name;
        /// <summary>
        /// Stays null unless set in the attribute usage, and is passed on as is.
        /// </summary>
        private string defaultValue;

        /// <summary>
        /// Gets the index (for ordering).
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get
            {
                return this.index;
            }
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleParameterAttribute"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="name">The name.</param>
        public RuleParameterAttribute(int index, string name)
        {
            this.index = index;
            this.name = name;
        }
    }
}
