using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// Represents a container that can add additional menues to the <see cref="Autodesk.Map.IM.GenUI.IdmForm"/>
    /// and controls the data flow between these menues and the <see cref="Autodesk.Map.IM.GenUI.IdmForm"/>.
    /// <para>
    /// <see cref="FeatureContainer"/>s are grouped into profiles. A <see cref="FeatureContainerProfile"/> represents
    /// a number of <see cref="FeatureContainer"/>s that are available together. An application for example can only allow to 
    /// use a certain profile so all containers referenced by this profile and only these containers will be enabled.
    /// </para>
    /// <para>
    /// The <see cref="FeatureContainer.TargetKey"/> property specifies the form for which the container is available whild
    /// the <see cref="FeatureContainer.Name"/> identifies it uniqly in the <see cref="FeatureContainerList"/>.
    /// <see cref="FeatureContainer"/>s can only be added or modified from the SUPERUSER profile.
    /// </para>
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_IMAGE, typeof(string))]
    [Field(ATTR_CAPTION, typeof(String))]
    [Field(ATTR_NAME, typeof(String), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_TARGET_KEY, typeof(String), IsReadOnly = true)]
    public class FeatureContainer : MetaDataEntry, IEquatable<FeatureContainer>, IComparable, IComparable<FeatureContainer>
    {
        private FeatureContainerMenuItemList availableMenuItems;
        private FeatureContainerMenuItemUserGroupRestrictionList menuItemRestrictions;

        #region Attribute constants
        /// <summary>Datenbankattribut <b>CAPTION</b> der Tabelle <b>TB_FCONT</b>.</summary>
        public const string ATTR_CAPTION = "CAPTION";
        /// <summary>Datenbankattribut <b>ID</b> der Tabelle <b>TB_FCONT</b>.</summary>
        public const string ATTR_ID = "ID";
        /// <summary>Datenbankattribut <b>IMAGE</b> der Tabelle <b>TB_FCONT</b>.</summary>
        public const string ATTR_IMAGE = "IMAGE";
        /// <summary>Datenbankattribut <b>NAME</b> der Tabelle <b>TB_FCONT</b>.</summary>
        public const string ATTR_NAME = "NAME";
        /// <summary>Datenbankattribut <b>TARGET_KEY</b> der Tabelle <b>TB_FCONT</b>.</summary>
        public const string ATTR_TARGET_KEY = "TARGET_KEY";
        #endregion

        #region Constructors and Initializers
        /// <summary>
        /// Name and TargetKey are read-only fields, so they can only be set here before the entry
        /// is stored; Caption stays editable.
        /// </summary>
        public FeatureContainer(string name, string caption, string targetKey)
        {
            SetReadOnlyValue(ATTR_NAME, name);
            SetReadOnlyValue(ATTR_TARGET_KEY, targetKey);
            Caption = caption;
        }

        public FeatureContainer()
        {
        }
        #endregion

        /// <summary>
        /// Gets the <see cref="FeatureContainerMenuItem"/>s available for this <see cref="FeatureContainer"/>.
        /// </summary>
        public FeatureContainerMenuItemList MenuItems                   
        {
            get
            {
                // Created lazily because it needs the connection of the owning list; reading it
                // before the container is added to a FeatureContainerList throws.
                if (availableMenuItems == null)
                {
                    FeatureContainerList list = (FeatureContainerList)Collection;
                    if (list != null)
                    {
                        availableMenuItems = new FeatureContainerMenuItemList(list.Connection,this);
                    }
                    else
                    {
                        throw new InvalidOperationException("FeatureContainer has to be added to a FeatureContainerList first");
                    }
                }
                return availableMenuItems;
            }
        }

        /// <summary>
        /// <para>Indicates menu items that are restricted to specific user level.</para>
        /// <para>
        /// Once at least one restriction for a menu item has been set only users of levels
        /// defined by all available restrictions will be able to access the menu item for this
        /// feature container profile. Restrictions are additive!
        /// </para>
        /// </summary>
        internal FeatureContainerMenuItemUserGroupRestrictionList MenuItemRestrictions
        {
            get
            {
                if (menuItemRestrictions == null)
                {
                    FeatureContainerList list = (FeatureContainerList)Collection;
                    if (list != null)
                    {
                        menuItemRestrictions = new FeatureContainerMenuItemUserGroupRestrictionList(list.Connection, this);
                    }
                    else
                    {
                        throw new InvalidOperationException("FeatureContainer has to be added to a FeatureContainerList first");
                    }
                }
                return menuItemRestrictions;
            }
        }

        /// <summary>
        /// Removes its <see cref="MenuItems"/>.
        /// </summary>
        protected internal override void OnDeleted()
        {
            // Deleting a container clears its menu items too, so none remain pointing at the
            // removed container.
            MenuItems.Clear();
        }

        public override bool Equals(object obj)
        {
            if (obj is FeatureContainer)
                return Equals(obj as FeatureContainer);

            return base.Equals(obj);
        }

        /// <summary>
        /// Two containers are equal when TargetKey and Name match, e.g. form "F1" and name "Edit"
        /// both give "F1.Edit"; the ID does not take part.
        /// </summary>
        public bool Equals(FeatureContainer other)
        {
            if (other == null) return base.Equals(other);

            string signature = TargetKey + "." + Name;
            string otherSignature = other.TargetKey + "." + other.Name;

            return string.Equals(signature, otherSignature);
        }

        /// <summary>
        /// Hashes the same TargetKey.Name signature used by Equals, so equal containers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            string signature = TargetKey + "." + Name;

            return signature.GetHashCode();
        }


        /// <summary>
        /// Gets whether the <see cref="FeatureContainerMenuItem"/> is restricted for the <paramref name="sysConnection"/>'s 
        /// <see cref="TBSysConnection.SelectedUser"/>.
        /// </summary>
        /// <param name="menuItem">The <see cref="FeatureContainerMenuItem"/> to test.</param>
        /// <param name="sysConnection">The system connection</param>
        /// <exception cref="ArgumentNullException">If either one of the arguments is null.</exception>
        /// <exception cref="ArgumentException">If <paramref name="menuItem"/>'s <see cref="MetaDataEntry.ID"/> property is null.</exception>
        public bool IsMenuItemRestricted([NotNull] FeatureContainerMenuItem menuItem, [NotNull] SysConnection sysConnection)
        {
            if (menuItem == null)
                throw new ArgumentNullException("menuItem");
            if (sysConnection == null)
                throw new ArgumentNullException("connection");
            // The item must have been stored, since restrictions are looked up by its ID.
            if (!menuItem.ID.HasValue)
                throw new ArgumentException("menuItem.ID has no value");

            // The item counts as restricted only when every group of the selected user is
            // restricted; one unrestricted group grants access. A user with no groups gets true.
            foreach (UserGroup userGroup in sysConnection.SelectedUser.UserGroups)
            {
                if (!MenuItemRestrictions.Contains(menuItem.ID.Value, userGroup.ID))
                    return false;
            }

            return true;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as FeatureContainer);
        }

        /// <summary>
        /// Orders by Caption ignoring case; a null other sorts after this one.
        /// </summary>
        public int CompareTo(FeatureContainer other)
        {
            if (other == null)
                return -1;
            return String.Compare(Caption, other.Caption, StringComparison.InvariantCultureIgnoreCase);
        }

        #region Properties
        /// <summary>
        /// Anzeigename des Container-Objekts.
        /// </summary>
        [AttributeValidationRule("TB_FCONT", "CAPTION")]
        public String Caption
        {
            get
            {
                return GetObject<String>(ATTR_CAPTION);
            }
            set
            {
                this[ATTR_CAPTION] = value;
            }
        }

        public Int64? ID
        {
            get
            {
                return GetNullable<Int64>(ATTR_ID);
            }
        }

        /// <summary>
        /// Dateiname des zu verwendenden Symbols.
        /// </summary>
        [AttributeValidationRule("TB_FCONT", "IMAGE")]
        public String Image
        {
            get
            {
                return GetObject<String>(ATTR_IMAGE);
            }
            set
            {
                this[ATTR_IMAGE] = value;
            }
        }

        /// <summary>
        /// Systemname des Container-Objekts.
        /// </summary>
        [AttributeValidationRule("TB_FCONT", "NAME")]
        public String Name
        {
            get
            {
                return GetObject<String>(ATTR_NAME);
            }
            set
            {
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Das Formular in dem das Container-Objekt angezeigt wird.
        /// </summary>
        [AttributeValidationRule("TB_FCONT", "TARGET_KEY")]
        public String TargetKey
        {
            get
            {
                return GetObject<String>(ATTR_TARGET_KEY);
            }
            set
            {
                this[ATTR_TARGET_KEY] = value;
            }
        }

        #endregion
    }
}
