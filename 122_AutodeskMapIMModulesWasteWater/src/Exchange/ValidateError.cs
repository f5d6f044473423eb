namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    using System.Diagnostics;

    using Autodesk.Map.IM.Modules.WasteWater.Properties;

    using JetBrains.Annotations;

    /// <summary>
    /// The ValidateError is used for all type of validations and collecting all error in one place.
    /// </summary>
    /// <remarks>
    /// Adds an error message with line and column (if these where specified) information to collection.
    /// </remarks>
    [DebuggerDisplay("Error={!OnlyWarning}; {Description}")]
    public class ValidateError
    {
        /// <summary>
        /// The description for the validation error.
        /// </summary>
        private string description;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateError"/> class.
        /// </summary>
        public ValidateError()
            : this(0, 0, string.Empty, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateError"/> class.
        /// </summary>
        /// <param name="description">The description, what was wrong.</param>
        public ValidateError(string description)
            : this(description, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateError"/> class.
        /// </summary>
        /// <param name="description">The description, what was wrong.</param>
        /// <param name="onlyWarning">if set to <c>true</c> then the error is only a warning.</param>
        public ValidateError([NotNull] string description, bool onlyWarning)
            : this(0, 0, description, onlyWarning)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateError"/> class.
        /// </summary>
        /// <param name="row">The row of the file where the error appeared.</param>
        /// <param name="column">The column of the file where the error appeared.</param>
        /// <param name="description">The description, what was wrong.</param>
        public ValidateError(int row, int column, [NotNull] string description)
            : this(row, column, description, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateError"/> class.
        /// </summary>
        /// <param name="row">The row of the file where the error appeared.</param>
        /// <param name="column">The column of the file where the error appeared.</param>
        /// <param name="description">The description, what was wrong.</param>
        /// <param name="onlyWarning">if set to <c>true</c> then the error is only a warning.</param>
        public ValidateError(int row, int column, [NotNull] string description, bool onlyWarning)
        {
            this.Row = row;
            this.Column = column;
            this.description = description;
            this.OnlyWarning = onlyWarning;
            this.FileName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the error row.
        /// </summary>
        /// <value>The row of the file where the error appeared.</value>
        public int Row
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the error column.
        /// </summary>
        /// <value>The columnn of the file where the error appeared.</value>
        public int Column
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>The description, what was wrong.</value>
        public string Description
        {
            get
            {
                string retVal = this.description;
                // Row and column are both zero by default, which means "no location" and omits
                // them from the text.
                if (this.Row != 0 || this.Column != 0)
                {
                    retVal = string.Format(
                        Resources.ValidateErrorDescription,
                        this.Row,
                        this.Column,
                        this.description);
                }

                // The file name prefix is added in front of the row/column text, so it appears
                // first.
                if (!string.IsNullOrEmpty(this.FileName))
                {
                    retVal = string.Format(Resources.ValidateErrorDescriptionFileName, this.FileName) + retVal;
                }

                return retVal;
            }

            set
            {
                // The setter stores the raw text; the getter adds location and file name each
                // time, so reading and writing back would duplicate them.
                this.description = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the error is only a warning.
        /// </summary>
        /// <value><c>true</c> if the error is only a warning; otherwise, <c>false</c>.</value>
        public bool OnlyWarning
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the filename where the error was found.
        /// </summary>
        /// <value>The file's name.</value>
        public string FileName
        {
            get;
            set;
        }
    }
}
