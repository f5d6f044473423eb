using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
    /// <summary>
    /// Implements <see cref="ITranslatedCondition"/> for generic SQL translators.
    /// </summary>
    public class CommonTranslatedCondition : ITranslatedCondition
    {
        #region Constants
        /// <summary>
        /// Represents a list of placeholders.
        /// </summary>
        private static readonly Placeholder[] NoPlaceholders = new Placeholder[0];
        #endregion

        #region Fields
        private readonly string text;
        private readonly Placeholder[] placeholders;
        private readonly CreateClientSideFilter createFilter;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of this class with the specified translated text.
        /// </summary>
        /// <param name="text">The translated text of the condition.</param>
        public CommonTranslatedCondition([NotNull] string text)
        {
            // An empty string is rejected like null, because a condition must have text.
            if (String.IsNullOrEmpty(text)) throw new ArgumentNullException("text");
            this.text = text;
        }

        /// <summary>
        /// Initializes a new instance of this class with the specified translated text.
        /// </summary>
        /// <param name="text">The translated text of the condition.</param>
        /// <param name="placeholders">Parameters to put into <see cref="Placeholders"/>.</param>
        public CommonTranslatedCondition([NotNull] string text, [CanBeNull] params Placeholder[] placeholders)
        {
            if (String.IsNullOrEmpty(text)) throw new ArgumentNullException("text");
            this.text = text;
            // An empty placeholder array is stored as null, so Placeholders returns the shared
            // empty array instead.
            if (placeholders != null && placeholders.Length >0) this.placeholders = placeholders;
        }

        /// <summary>
        /// Initializes a new instance of this class with the specified translated text.
        /// </summary>
        /// <param name="text">The translated text of the condition.</param>
        /// <param name="createFilter">The create filter.</param>
        public CommonTranslatedCondition([NotNull] string text, CreateClientSideFilter createFilter)
        {
            if (String.IsNullOrEmpty(text)) throw new ArgumentNullException("text");
            this.text = text;
            this.createFilter = createFilter;
        }

        /// <summary>
        /// Initializes a new instance of this class with the specified translated text.
        /// </summary>
        /// <param name="text">The translated text of the condition.</param>
        /// <param name="createFilter">The create filter.</param>
        /// <param name="placeholders">Parameters to put into <see cref="Placeholders"/>.</param>
        public CommonTranslatedCondition([NotNull] string text, CreateClientSideFilter createFilter, [CanBeNull] params Placeholder[] placeholders)
        {
            if (String.IsNullOrEmpty(text)) throw new ArgumentNullException("text");
            this.text = text;
            this.createFilter = createFilter;
            if (placeholders != null && placeholders.Length > 0) this.placeholders = placeholders;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text 
        {
            get { return text; }
        }

        /// <summary>
        /// Gets the placeholders.
        /// </summary>
        /// <value>The placeholders.</value>
        public System.Collections.Generic.ICollection<Placeholder> Placeholders
        { 
            get 
            {
                // The shared empty array is returned when there are no placeholders, so callers
                // need no null check.
                if (placeholders == null) return NoPlaceholders;
                // A read-only wrapper is returned so callers cannot change the stored
                // placeholders.
                return new ReadOnlyCollection<Placeholder, Placeholder[]>(placeholders);
            } 
        }

        /// <summary>
        /// Gets the create filter.
        /// </summary>
        /// <value>The create filter.</value>
        /// <remarks>May be set to <see langword="null"/>.</remarks>
        public CreateClientSideFilter CreateFilter 
        {
            get { return createFilter; }
        }
        #endregion

        #region Logical Operators Properties
        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the precedence.
        /// </summary>
        /// <value>The precedence.</value>
        public int Precedence { get; set; }
        #endregion
    }
}
