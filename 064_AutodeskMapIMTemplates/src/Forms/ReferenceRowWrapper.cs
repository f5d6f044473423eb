namespace Autodesk.Map.IM.Templates.Forms
{
	using System;
	using Autodesk.Map.IM.Data.Reference;

    /// <summary>
    /// Encapsulates a <see cref="ReferenceRow" /> together with the name
    /// shown to the user and the kind of row it represents.
    /// </summary>
    public class ReferenceRowWrapper : IEquatable<ReferenceRowWrapper>
	{
		#region Constructors

		/// <summary>
		/// Initializes the wrapper without a row to wrap.
		/// </summary>
		/// <param name="name">Value to display purposes (in an UI)</param>
		/// <param name="wrappedRowType">The kind of row the created
		/// instance represents.</param>
		public ReferenceRowWrapper(string name, WrappedRowType wrappedRowType)
		{
			// A null name is stored as empty, and a wrapper with an empty name never equals any
			// other wrapper.
			this.Name = name ?? string.Empty;
			this.ReferenceRow = null;
			this.WrappedRowType = wrappedRowType;
		}

        public ReferenceRowWrapper(ReferenceRow referenceRow)
        {
            if (referenceRow == null)
            {
                throw new ArgumentNullException("referenceRow");
            }

            this.ReferenceRow = referenceRow;
            // The name is copied when the wrapper is built, so renaming the row later does not
            // change the wrapper's Name.
            this.Name = referenceRow.Name;
            this.WrappedRowType = WrappedRowType.Regular;
        }

        #endregion Constructors

        #region Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ReferenceRowWrapper);
        }

        #region IEquatable<ReferenceRowWrapper> Members

        public bool Equals(ReferenceRowWrapper other)
        {
            // Equality uses only the name and the row kind; two wrappers around different row
            // objects with the same name and kind are equal. An empty or null name on either side
            // makes the result false, including against the same instance.
            return
                null != other &&
                !string.IsNullOrEmpty(other.Name) && !string.IsNullOrEmpty(this.Name) &&
                other.Name.Equals(this.Name) &&
                (other.WrappedRowType == this.WrappedRowType);
        }

        #endregion

        public override int GetHashCode()
        {
            // Hashes the name only, which matches Equals: equal wrappers always have the same
            // non-empty name. Name is settable, so changing it while the wrapper is in a hash set
            // breaks lookups.
            return (null != this.Name) ? this.Name.GetHashCode() : base.GetHashCode();
        }

        #endregion Methods

        /// <summary>
        /// The name to display purposes in an UI
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Represents a reference row.
        /// </summary>
        public ReferenceRow ReferenceRow
        {
            get;
            set;
        }

		/// <summary>
		/// Indicates, whether the wrapped instance is a sentinel,
		/// a proxy or a real reference row.
		/// </summary>
		public WrappedRowType WrappedRowType
		{
			get;
			set;
		}
	}
}
