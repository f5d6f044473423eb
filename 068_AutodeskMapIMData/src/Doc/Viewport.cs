using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Graphic;
using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// Defines the viewport.
    /// </summary>
    [DebuggerDisplay("Name = {Name}")]
    [Field(ATTR_ID, typeof(Guid), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_GEOM, typeof(Geometry))]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_POSITION_FINDER_ID, typeof(long))]
    [Field(ATTR_POSITION_FINDER_KEY_1, typeof(string))]
    [Field(ATTR_POSITION_FINDER_KEY_2, typeof(string))]
    [Field(ATTR_POSITION_FINDER_KEY_3, typeof(string))]
    [Field(ATTR_POSITION_FINDER_KEY_4, typeof(string))]
    [Field(ATTR_USER_ID, typeof(Guid))]
    public class Viewport : MetaDataEntry
    {
        /// <summary>
        /// The attribute name of the identification field.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The attribute name of the selected position field.
        /// </summary>
        public const string ATTR_GEOM = "GEOM";

        /// <summary>
        /// The attribute name of the name field.
        /// </summary>
        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// The attribute name of the positoin finder id field.
        /// </summary>
        public const string ATTR_POSITION_FINDER_ID = "POSITION_FINDER_ID";

        /// <summary>
        /// The attribute name of the positoin finder key 1 field.
        /// </summary>
        public const string ATTR_POSITION_FINDER_KEY_1 = "POSITION_FINDER_KEY_1";

        /// <summary>
        /// The attribute name of the positoin finder key 2 field.
        /// </summary>
        public const string ATTR_POSITION_FINDER_KEY_2 = "POSITION_FINDER_KEY_2";

        /// <summary>
        /// The attribute name of the positoin finder key 3 field.
        /// </summary>
        public const string ATTR_POSITION_FINDER_KEY_3 = "POSITION_FINDER_KEY_3";

        /// <summary>
        /// The attribute name of the positoin finder key 4 field.
        /// </summary>
        public const string ATTR_POSITION_FINDER_KEY_4 = "POSITION_FINDER_KEY_4";

        /// <summary>
        /// The attribute name of the user id field.
        /// </summary>
        /// <remarks>
        /// The user id indicates if the viewport is private and if so,
        /// which user has access to the viewport.
        /// </remarks>
        public const string ATTR_USER_ID = "USER_ID";

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="Viewport"/>.
        /// </summary>
        /// <remarks>
        /// This is mainly here for auto-gen editing.
        /// </remarks>
        public Viewport()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="Viewport"/>.
        /// </summary>
        /// <param name="id">The id.</param>
        public Viewport(Guid id)
        {
            // The ID is write-once through SetReadOnlyValue; the ID property has no setter. With
            // the parameterless constructor, ID reads as Guid.Empty.
            SetReadOnlyValue(ATTR_ID, id);
        }

        /// <summary>
        /// Creates a new instance of <see cref="Viewport"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="geometry">The geometry of the viewport.</param>
        /// <param name="userId">The user id.</param>
        public Viewport([NotNull] string name, [NotNull] Geometry geometry, Guid userId)
        {
            // Both checks run before any field is written, so a failing call leaves no partially
            // filled entry. The Name and Geometry setters reject null as well.
            if (name == null) throw new ArgumentNullException("name");
            if (null == geometry) throw new ArgumentNullException("geometry");
            this.Name = name;
            this.Geometry = geometry;
            // Passing Guid.Empty creates a public viewport; the setter then stores null instead of
            // the empty Guid.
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
            // An unset ID field reads as Guid.Empty rather than throwing.
            get { return this.GetValueType<Guid>(ATTR_ID, Guid.Empty); }
        }

        /// <summary>
        /// Gets or sets the geometry.
        /// </summary>
        /// <value>The geometry.</value>
        [NotNull]
        [AttributeValidationRule("TB_VIEWPORT", "GEOM")]
        public Geometry Geometry
        {
            get { return GetObject<Geometry>(ATTR_GEOM); }
            set {
                if (null == value) throw new ArgumentNullException("value");
                this[ATTR_GEOM] = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [NotNull]
        [AttributeValidationRule("TB_VIEWPORT", "NAME")]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Gets or sets the feature id of the position finder object.
        /// </summary>
        /// <value>The feature id of the position finder object.</value>
        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_ID")]
        public long? PositionFinderId
        {
            get { return GetNullable<long>(ATTR_POSITION_FINDER_ID); }
            // Assigning null clears the position finder id; the getter then returns null.
            set { this[ATTR_POSITION_FINDER_ID] = value; }
        }

        /// <summary>
        /// Gets or sets the first key field value of the position finder object.
        /// </summary>
        /// <value>The first key field value of the position finder object.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_1")]
        public string PositionFinderKey1
        {
            get { return GetObject<string>(ATTR_POSITION_FINDER_KEY_1); }
            set { this[ATTR_POSITION_FINDER_KEY_1] = value; }
        }

        /// <summary>
        /// Gets or sets the second key field value of the position finder object.
        /// </summary>
        /// <value>The second key field value of the position finder object.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_2")]
        public string PositionFinderKey2
        {
            get { return GetObject<string>(ATTR_POSITION_FINDER_KEY_2); }
            set { this[ATTR_POSITION_FINDER_KEY_2] = value; }
        }

        /// <summary>
        /// Gets or sets the third key field value of the position finder object.
        /// </summary>
        /// <value>The third key field value of the position finder object.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_3")]
        public string PositionFinderKey3
        {
            get { return GetObject<string>(ATTR_POSITION_FINDER_KEY_3); }
            set { this[ATTR_POSITION_FINDER_KEY_3] = value; }
        }

        /// <summary>
        /// Gets or sets the fourth key field value of the position finder object.
        /// </summary>
        /// <value>The fourth key field value of the position finder object.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_4")]
        public string PositionFinderKey4
        {
            get { return GetObject<string>(ATTR_POSITION_FINDER_KEY_4); }
            set { this[ATTR_POSITION_FINDER_KEY_4] = value; }
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        /// <remarks>
        /// The user id indicates if the viewport is private and if so,
        /// which user has access to the viewport.
        /// </remarks>
        [AttributeValidationRule("TB_VIEWPORT", "USER_ID")]
        public Guid UserId
        {
            get
            {
                return GetValueType<Guid>(ATTR_USER_ID, Guid.Empty);
            }
            set
            {
                // A public viewport keeps USER_ID as null, never as an empty Guid. The getter maps
                // null back to Guid.Empty, so both sides of the round trip agree.
                if (value.Equals(Guid.Empty))
                {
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
            get
            {
                // Any non-empty user id counts as private; this does not check which user is
                // currently selected.
                return !UserId.Equals(Guid.Empty);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Makes the viewport public.
        /// </summary>
        public void MakePublic()
        {
            if (IsPrivate)
            {
                // The viewport row is saved before its views are touched. If it is already public,
                // nothing happens.
                UserId = Guid.Empty;
                Update();
                // That's why the hole ViewportView-Thing isn't readonly.
                ViewportList viewportList = this.Collection as ViewportList;
                // Views are only adjusted when the viewport belongs to a ViewportList. Otherwise
                // only the viewport row changes.
                if (null != viewportList)
                {
                    // The indexer returns an empty list when no view references this viewport, so
                    // the loop simply does nothing.
                    foreach (ViewportView viewportView in viewportList.ViewportViews[this.ID])
                    {
                        if (viewportView.Selected)
                        {
                            viewportView.Selected = false;
                        }
                        // Every view of the viewport is deselected and made public, and each one
                        // is saved on its own.
                        viewportView.UserId = Guid.Empty;
                        viewportView.Update();
                    }
                }
            }
        }

        #endregion
    }
}
