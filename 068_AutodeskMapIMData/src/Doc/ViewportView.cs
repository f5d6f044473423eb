using Autodesk.Map.IM.Data.DataValidation;
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// Defines the viewport view.
    /// </summary>
    [DebuggerDisplay("ViewportId = {ViewportId}")]
    [Field(ATTR_ID, typeof(Guid), IsReadOnly = true)]
    [Field(ATTR_VIEWPORT_ID, typeof(Guid), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_SELECTED, typeof(bool))]
    [Field(ATTR_USER_ID, typeof(Guid))]
    public class ViewportView : MetaDataEntry
    {
        /// <summary>
        /// The attribute name of the identification field.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The attribute name of the viewport id field.
        /// </summary>
        public const string ATTR_VIEWPORT_ID = "VIEWPORT_ID";

        /// <summary>
        /// The attribute name of the selected field.
        /// </summary>
        public const string ATTR_SELECTED = "SELECTED";

        /// <summary>
        /// The attribute name of the user id field.
        /// </summary>
        public const string ATTR_USER_ID = "USER_ID";

        #region Constructor

        /// <summary>
        /// Creates a new instance of ViewportView.
        /// </summary>
        /// <remarks>
        /// This is mainly here for auto-gen editing.
        /// </remarks>
        public ViewportView()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ViewportView"/>.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="viewportId">The identification value of the viewport.</param>
        /// <param name="selected">Wether the viewport is selected.</param>
        /// <param name="userId">The id of the user, who has access to the viewport.</param>
        public ViewportView(Guid id, Guid viewportId, bool selected, Guid userId)
            : this(viewportId, selected, userId)
        {
            // The chained constructor sets the other fields first; the ID is then written once and
            // cannot be changed later.
            SetReadOnlyValue(ATTR_ID, id);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ViewportView"/>.
        /// </summary>
        /// <param name="viewportId">The identification value of the viewport.</param>
        /// <param name="selected">Wether the viewport is selected.</param>
        /// <param name="userId">The id of the user, who has access to the viewport.</param>
        public ViewportView(Guid viewportId, bool selected, Guid userId)
        {
            // Passing Guid.Empty as userId creates a public view, stored with a null USER_ID.
            this.ViewportId = viewportId;
            this.Selected = selected;
            this.UserId = userId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the identification value.
        /// </summary>
        /// <value>The identification value.</value>
        public Guid ID
        {
            get { return this.GetValueType<Guid>(ATTR_ID, Guid.Empty); }
        }

        /// <summary>
        /// Gets or sets the viewport id.
        /// </summary>
        /// <value>The identification value of the viewport.</value>
        [AttributeValidationRule("TB_VIEWPORT_VIEW", "VIEWPORT_ID")]
        public Guid ViewportId
        {
            get { return this.GetValueType<Guid>(ATTR_VIEWPORT_ID, Guid.Empty); }
            // The VIEWPORT_ID index is not unique, so one viewport can have several views: public
            // ones and one per user.
            set { this[ATTR_VIEWPORT_ID] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ViewportView"/> is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        [AttributeValidationRule("TB_VIEWPORT_VIEW", "SELECTED")]
        public bool Selected
        {
            // An unset SELECTED value reads as false.
            get { return this.GetValueType<bool>(ATTR_SELECTED, false); }
            set { this[ATTR_SELECTED] = value; }
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        /// <remarks>
        /// The user id indicates if the viewport view is private and if so,
        /// which user has access to it.
        /// </remarks>
        [AttributeValidationRule("TB_VIEWPORT_VIEW", "USER_ID")]
        public Guid UserId
        {
            get
            {
                return GetValueType<Guid>(ATTR_USER_ID, Guid.Empty);
            }
            set
            {
                if (value.Equals(Guid.Empty))
                {
                    // Public is stored as null, as in Viewport.UserId. Filters that compare
                    // against Guid.Empty depend on the getter mapping null back.
                    this[ATTR_USER_ID] = null;
                }
                else
                {
                    this[ATTR_USER_ID] = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is private.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is private.; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrivate
        {
            // Private means any non-empty user id, whoever the current user is.
            get { return !UserId.Equals(Guid.Empty); }
        }

        #endregion
    }
}
