/*
 * Exposes an object's properties to a property grid through ICustomTypeDescriptor. Only properties
 * selected via PropertyGridBrowsable are kept, and each is shown under a name, description and
 * category looked up in the resources. Every descriptor query except GetProperties defers to
 * TypeDescriptor's default handling for this instance. GetProperties builds the filtered list once
 * and caches it. Each kept property is wrapped in PropertyGridClassDescriptor, which forwards
 * reads and writes to the original descriptor; on a write, it restores the old value and throws if
 * the object reports itself invalid.
 */
namespace Autodesk.Map.IM.Forms.Specialized;

#region " Public class PropertyGridClass "

public class PropertyGridClass : System.ComponentModel.ICustomTypeDescriptor
{
    #region " Declaration "
    /// <summary>
    /// Filtered, wrapped property list. It stays null until the first GetProperties call and is
    /// then reused for the life of the instance, so later attribute changes are not picked up.
    /// </summary>
    private System.ComponentModel.PropertyDescriptorCollection mGlobalizedProps;
    #endregion
    #region " Lifetime "
    public PropertyGridClass()
    {
    }
    #endregion
    #region " Methods "
    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.AttributeCollection GetAttributes()
    {
        // Passing true tells TypeDescriptor to ignore this custom descriptor and use the type's
        // own metadata, which avoids calling back into this class.
        return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public string GetClassName()
    {
        return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public string GetComponentName()
    {
        return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.TypeConverter GetConverter()
    {
        return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.EventDescriptor GetDefaultEvent()
    {
        return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.PropertyDescriptor GetDefaultProperty()
    {
        return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public object GetEditor(System.Type editorBaseType)
    {
        return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.EventDescriptorCollection GetEvents()
    {
        return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.EventDescriptorCollection GetEvents(System.Attribute[] attributes)
    {
        return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
    }

    [System.ComponentModel.Browsable(false)]
    public object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
    {
        // Every wrapped property belongs to this instance, so values are read and written on this
        // object.
        return this;
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
    {
        // The attribute filter passed in is ignored; the result is the same cached list that the
        // parameterless overload returns.
        System.ComponentModel.PropertyDescriptorCollection col = GetProperties();
        return col;
    }

    [System.ComponentModel.Browsable(false)]
    public System.ComponentModel.PropertyDescriptorCollection GetProperties()
    {
        if (mGlobalizedProps == null)
        {
            System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(this, true);
            mGlobalizedProps = new System.ComponentModel.PropertyDescriptorCollection(null);

            // A class-level PropertyGridBrowsable(true) makes unmarked properties visible. Without
            // it, only properties that carry the attribute with true can appear.
            bool classHasBrowsableAttr = false;
            foreach (System.Attribute attr in GetAttributes())
            {
                if (attr is PropertyGridBrowsable)
                {
                    if (((PropertyGridBrowsable)attr).Browsable)
                    {
                        classHasBrowsableAttr = true;
                    }
                }
            }


            // Per property: one marked PropertyGridBrowsable(false) is dropped even when the class
            // is marked, one marked true is kept, and an unmarked one follows the class flag. For
            // example, a class marked true with properties A (true), B (false) and C (unmarked)
            // yields A and C.
            foreach (System.ComponentModel.PropertyDescriptor pdc in props)
            {
                bool propertyHasBrowsableAttr = false;
                foreach (System.Attribute attr in pdc.Attributes)
                {
                    if (attr is PropertyGridBrowsable)
                    {
                        propertyHasBrowsableAttr = true;
                        if (((PropertyGridBrowsable)attr).Browsable)
                        {
                            mGlobalizedProps.Add(new PropertyGridClassDescriptor(pdc, this));
                        }
                    }
                }

                if (!propertyHasBrowsableAttr)
                {
                    if (classHasBrowsableAttr)
                    {
                        mGlobalizedProps.Add(new PropertyGridClassDescriptor(pdc, this));
                    }
                }
            }
        }
        return mGlobalizedProps;
    }
    #endregion
}
#endregion

#region " Class PropertyGridClassDescriptor "
/// <summary>
/// Wraps an existing property descriptor, substituting a display name, description and category
/// taken from the resources, and forwards values, type and read-only state to the wrapped
/// descriptor.
/// </summary>
internal class PropertyGridClassDescriptor : System.ComponentModel.PropertyDescriptor
{
    #region " Declaration "
    private System.ComponentModel.PropertyDescriptor mBasePropertyDescriptor;
    private string mDisplayName;
    private string mCategory;
    private string mDescription;
    private object mBaseObject;
    #endregion
    #region " Lifetime "
    public PropertyGridClassDescriptor(System.ComponentModel.PropertyDescriptor basePropertyDescriptor, object baseObject)
        : base((System.ComponentModel.MemberDescriptor)basePropertyDescriptor)
    {
        string typeName;

        // The runtime type name keys the type-specific lookup. A subclass therefore falls back to
        // the Property_All_ entries unless it has Property_ entries under its own name.
        typeName = baseObject.GetType().Name;

        mBasePropertyDescriptor = basePropertyDescriptor;
        mDisplayName = mBasePropertyDescriptor.Name;
        mCategory = mBasePropertyDescriptor.Category;
        mBaseObject = baseObject;

        try
        {
            // Display name lookup order: Property_<type>_<name>, then Property_All_<name>,
            // otherwise the plain property name. For example, property Width on type Box tries
            // Property_Box_Width, then Property_All_Width, then uses Width.
            string propertyName = My.Resources.Resources.ResourceManager.GetString("Property_" + typeName + "_" + mBasePropertyDescriptor.Name, My.Resources.Resources.Culture);
            if (propertyName != null)
            {
                mDisplayName = propertyName;
            }
            else
            {
                propertyName = My.Resources.Resources.ResourceManager.GetString("Property_All_" + mBasePropertyDescriptor.Name, My.Resources.Resources.Culture);
                if (propertyName != null)
                {
                    mDisplayName = propertyName;
                }
            }
        }
        catch (System.Exception)
        {
            // Any failure during the lookup leaves the untranslated property name in place.
            mDisplayName = mBasePropertyDescriptor.Name;
        }


        try
        {
            // The property's own description text serves as the resource key; if no entry matches,
            // that text is shown unchanged.
            string description = My.Resources.Resources.ResourceManager.GetString(mBasePropertyDescriptor.Description, My.Resources.Resources.Culture);
            if (description == null)
            {
                mDescription = mBasePropertyDescriptor.Description;
            }
            else
            {
                mDescription = description;
            }
        }
        catch (System.Exception)
        {
            mDescription = mBasePropertyDescriptor.Description;
        }


        try
        {
            // Categories are looked up as PropertyCategory_<category>, falling back to the
            // original category when no entry exists or the lookup fails.
            string category = My.Resources.Resources.ResourceManager.GetString("PropertyCategory_" + mBasePropertyDescriptor.Category, My.Resources.Resources.Culture);
            if (category == null)
            {
                mCategory = mBasePropertyDescriptor.Category;
            }
            else
            {
                mCategory = category;
            }
        }
        catch (System.Exception)
        {
            mCategory = mBasePropertyDescriptor.Category;
        }
    }
    #endregion
    #region " Methods "
    public override void ResetValue(object component)
    {
        mBasePropertyDescriptor.ResetValue(component);
    }

    public override bool CanResetValue(object component)
    {
        return mBasePropertyDescriptor.CanResetValue(component);
    }
    #endregion
    #region " Properties "
    public override System.Type PropertyType
    {
        get { return mBasePropertyDescriptor.PropertyType; }
    }
    public override object GetValue(object component)
    {
        return mBasePropertyDescriptor.GetValue(component);
    }

    public override void SetValue(object component, object value)
    {
        object oldValue;

        // The old value is read first so the write can be undone if validation fails.
        oldValue = GetValue(component);
        mBasePropertyDescriptor.SetValue(component, value);

        // Validity is checked on the object the descriptor was built for, not on component. When
        // it reports invalid, the old value is written back and a FormatException carrying its
        // formatted message is thrown.
        if (mBaseObject is IValidatableControl)
        {
            IValidatableControl validatable = (IValidatableControl)mBaseObject;
            if (!validatable.IsValidControl)
            {
                string msg = validatable.FormattedErrorMessage;
                mBasePropertyDescriptor.SetValue(component, oldValue);
                throw new System.FormatException(msg);
            }
        }
    }

    public override bool ShouldSerializeValue(object component)
    {
        return mBasePropertyDescriptor.ShouldSerializeValue(component);
    }

    public override bool IsReadOnly
    {
        get { return mBasePropertyDescriptor.IsReadOnly; }
    }

    public override System.Type ComponentType
    {
        get { return mBasePropertyDescriptor.ComponentType; }
    }

    public override string Name
    {
        get { return mBasePropertyDescriptor.Name; }
    }

    public override string DisplayName
    {
        get { return mDisplayName; }
    }

    public override string Description
    {
        get { return mDescription; }
    }

    public override string Category
    {
        get { return mCategory; }
    }
    #endregion
}
#endregion

#region " Class PropertyGridBrowsable "
/// <summary>
/// Applied to a class or property to control what PropertyGridClass.GetProperties keeps. The
/// parameterless constructor means browsable.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
public class PropertyGridBrowsable : System.Attribute
{
    #region " Declaration "
    private bool mBrowsable;
    #endregion
    #region " Lifetime "
    public PropertyGridBrowsable()
    {
        mBrowsable = true;
    }

    public PropertyGridBrowsable(bool browsable)
    {
        mBrowsable = browsable;
    }
    #endregion
    #region " Properties "
    public bool Browsable
    {
        get { return mBrowsable; }
    }
    #endregion
}
#endregion
