/*
 * Shows report objects in a property grid with only their database-serialized properties and
 * localized labels. PropertyItem supplies its own type descriptor: it returns default
 * TypeDescriptor data for everything except properties, which it filters by the DbSerializable and
 * DbCustomSerializable attributes, wraps in PropertyGridClassDescriptor and caches on the first
 * call. Each wrapper resolves its display name and description from resources once, when built,
 * and passes value access to the wrapped descriptor. If a set leaves the owning
 * ValidationBaseProvider invalid, the wrapper restores the old value and throws a FormatException
 * carrying the validation message.
 */
#nullable disable

using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    public class PropertyItem : ValidationBaseProvider, ICustomTypeDescriptor
    {
        /// <summary>
        /// The filtered property list is built on the first GetProperties call and not rebuilt, so
        /// a switch property changed later does not alter the visible set.
        /// </summary>
        private PropertyDescriptorCollection mGlobalizedProps;

        public PropertyItem()
        {
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AttributeCollection GetAttributes()
        {
            // Passing true bypasses this custom descriptor, so the lookup does not recurse back
            // into these methods; the other Get methods below do the same.
            return TypeDescriptor.GetAttributes(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every wrapped property belongs to this object itself, so the grid reads and writes
            // values on it directly.
            return this;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, and the same cached list is returned for any
            // filter.
            return GetProperties();
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PropertyDescriptorCollection GetProperties()
        {
            if (mGlobalizedProps == null)
            {
                try
                {
                    PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, true);
                    mGlobalizedProps = new PropertyDescriptorCollection(null);
                    foreach (PropertyDescriptor prop in props)
                    {
                        // Only the first DbSerializable or DbCustomSerializable attribute on a
                        // property counts, because each branch breaks once it has decided.
                        foreach (Attribute o in prop.Attributes)
                        {
                            if (o is DbSerializable)
                            {
                                var serAttribut = (DbSerializable)o;
                                // A nonempty SwitchPropertyName makes the property conditional:
                                // the named property is read by late binding, and a value that
                                // converts to 0 hides it. For example, a switch value of 0 omits
                                // the property and 1 shows it.
                                if (Operators.CompareString(serAttribut.SwitchPropertyName, "", false) > 0)
                                {
                                    if (Conversions.ToLong(Versioned.CallByName(this, serAttribut.SwitchPropertyName, CallType.Get)) == 0L)
                                        break;
                                    mGlobalizedProps.Add(new PropertyGridClassDescriptor(prop, this));
                                    break;
                                }
                                mGlobalizedProps.Add(new PropertyGridClassDescriptor(prop, this));
                                break;
                            }
                            if (o is DbCustomSerializable)
                            {
                                mGlobalizedProps.Add(new PropertyGridClassDescriptor(prop, this));
                                break;
                            }
                        }
                    }
                }

                catch (System.Exception ex)
                {
                    // Failures such as a switch name with no matching property only show a
                    // message. Once the collection has been created it stays non-null, so the
                    // partly filled list is cached and never retried.
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Information, Resources.Information);
                }
            }

            return mGlobalizedProps;
        }
    }

    /// <summary>
    /// Wraps a property descriptor to give it localized text and roll back any set that fails
    /// validation.
    /// </summary>
    internal class PropertyGridClassDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor mBasePropertyDescriptor;
        private string mDisplayName;
        private string mCategory;
        private string mDescription;
        private object mBaseObject;

        public PropertyGridClassDescriptor(PropertyDescriptor basePropertyDescriptor, object baseObject) : base(basePropertyDescriptor)
        {
            // The runtime type name of the owner is used in the first resource key.
            string objectName = baseObject.GetType().Name;
            mBasePropertyDescriptor = basePropertyDescriptor;
            // The category is taken over unchanged and is not localized.
            mCategory = mBasePropertyDescriptor.Category;
            mBaseObject = baseObject;
            // Non-browsable properties keep their raw name and description, and no resource lookup
            // is done for them.
            if (!mBasePropertyDescriptor.IsBrowsable)
            {
                mDisplayName = mBasePropertyDescriptor.Name;
                mDescription = mBasePropertyDescriptor.Description;
            }
            else
            {
                try
                {
                    // Lookup order for an owner of type Label with property Font:
                    // "Property_Label_Font", then "Property_All_Font", then a log entry and the
                    // plain name "Font".
                    string strTemp = Resources.ResourceManager.GetString("Property_" + objectName + "_" + mBasePropertyDescriptor.Name, Resources.Culture);
                    if (!string.IsNullOrEmpty(strTemp))
                        mDisplayName = strTemp;
                    else
                    {
                        strTemp = Resources.ResourceManager.GetString("Property_All_" + mBasePropertyDescriptor.Name, Resources.Culture);
                        if (!string.IsNullOrEmpty(strTemp))
                            mDisplayName = strTemp;
                        else
                        {
                            log4net.LogManager.GetLogger(GetType()).InfoFormat("No resource found for property '{0}'", mBasePropertyDescriptor.Name);
                            mDisplayName = mBasePropertyDescriptor.Name;
                        }
                    }
                }

                catch (System.Exception)
                {
                    // Any exception during lookup also falls back to the raw property name.
                    mDisplayName = mBasePropertyDescriptor.Name;
                }

                try
                {
                    // The base description text itself is used as the resource key; when no
                    // resource matches, it is shown as it is.
                    string strTemp2 = Resources.ResourceManager.GetString(mBasePropertyDescriptor.Description, Resources.Culture);
                    if (string.IsNullOrEmpty(strTemp2))
                        mDescription = mBasePropertyDescriptor.Description;
                    else
                        mDescription = strTemp2;
                }

                catch (System.Exception)
                {
                    mDescription = mBasePropertyDescriptor.Description;
                }
            }
        }

        public override void ResetValue(object component)
        {
            mBasePropertyDescriptor.ResetValue(component);
        }

        public override bool CanResetValue(object component)
        {
            return mBasePropertyDescriptor.CanResetValue(component);
        }

        public override Type PropertyType
        {
            get
            {
                return mBasePropertyDescriptor.PropertyType;
            }
        }

        public override object GetValue(object component)
        {
            return mBasePropertyDescriptor.GetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            // The old value is read first so it can be put back if validation fails.
            object before = GetValue(component);
            mBasePropertyDescriptor.SetValue(component, value);
            // Validity is checked on the owner passed at construction, not on the component
            // argument; for PropertyItem these are the same object, since it passes itself.
            if (mBaseObject is ValidationBaseProvider)
            {
                var baseObject = (ValidationBaseProvider)mBaseObject;
                if (!baseObject.IsValid)
                {
                    mBasePropertyDescriptor.SetValue(component, before);
                    // The exception message is the validation text keyed by this property's name,
                    // and the grid reports it as an invalid value.
                    throw new FormatException(baseObject[Name]);
                }
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return mBasePropertyDescriptor.ShouldSerializeValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                return mBasePropertyDescriptor.IsReadOnly;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return mBasePropertyDescriptor.ComponentType;
            }
        }

        public override string Name
        {
            get
            {
                // Name stays the original property name, so validation lookups keyed by name keep
                // working while DisplayName is localized.
                return mBasePropertyDescriptor.Name;
            }
        }

        public override string DisplayName
        {
            get
            {
                return mDisplayName;
            }
        }

        public override string Description
        {
            get
            {
                return mDescription;
            }
        }

        public override string Category
        {
            get
            {
                return mCategory;
            }
        }
    }
}
