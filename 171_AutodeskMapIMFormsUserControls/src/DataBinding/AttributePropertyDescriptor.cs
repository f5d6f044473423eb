/*
 * Exposes one attribute of a map feature as a bindable property, so grid and property views can
 * read and edit it through the standard PropertyDescriptor calls. The descriptor keeps the
 * attribute it was built from and derives its property type from that attribute's data type. It
 * tags itself with a check-box column for boolean types and a text-box column otherwise. Reads and
 * writes go through the component, which must be a FeaturePropertyItem: the attribute of the same
 * name on its feature is used when a feature is present, otherwise the stored attribute.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
  [System.Diagnostics.DebuggerDisplay("{_baseAttribute.Name,nq}")]
  public class AttributePropertyDescriptor : DynamicPropertyDescriptor
  {
    private Attribute _baseAttribute;
    private Type _componentType;

    public Attribute BaseAttribute
    {
      get { return _baseAttribute; }
    }

    /// <summary>
    /// The column attribute built here decides how a grid shows the property: a check box when the
    /// attribute maps to bool, including Number or Integer columns with precision 1 and scale 0,
    /// and a text box otherwise, both captioned with the attribute's caption.
    /// </summary>
    public AttributePropertyDescriptor(Attribute attribute)
      : base(attribute.Name)
    {
      _baseAttribute = attribute;

      var attributes = new List<System.Attribute>(5);
      if (GetTypeFromDataType(attribute) == typeof (bool))
      {
        var column = new DynamicPropertyColumnAttribute(typeof (TBCheckBoxColumn), null,null)
        {
          Caption = attribute.Caption
        };

        attributes.Add(column);
      }
      else
      {
        var column = new DynamicPropertyColumnAttribute(typeof (TBTextBoxColumn), null,null)
        {
          Caption = attribute.Caption,
        };

        attributes.Add(column);
      }

      AttributeArray = attributes.ToArray();
    }

    public override bool CanResetValue(object component)
    {
      return false;
    }
    
    public override Type ComponentType
    {
      get
      {
        // With no override set, the component type is the same mapped type that PropertyType
        // returns.
        if (_componentType == null)
          return GetTypeFromDataType(_baseAttribute);

        return _componentType;
      }
    }

    public Type ComponentTypeOverride
    {
      get
      {
        return _componentType; }
        set { _componentType = value; }
    }

    /// <summary>
    /// True once ComponentTypeOverride holds a non-null type; setting it back to null restores the
    /// mapped type.
    /// </summary>
    public bool ComponentTypeIsOverriden
    {
      get { return _componentType != null; }
    }

    public override object GetValue(object component)
    {
      var attribute = GetAttribute(component);

      return attribute != null? attribute.Value : null;
    }

    /// <summary>
    ///   <c>true</c> if this property is read-only; otherwise, <c>false</c>.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
    /// </value>
    public override bool IsReadOnly
    {
      get
      {
        // FID and JOB_VERSION are always read-only; GEOM and LENGTH only when they are system
        // attributes, and otherwise fall through to the type check.
        switch (_baseAttribute.Name)
        {
            case "FID":
            case "JOB_VERSION":
                return true;
            case "GEOM":
            case "LENGTH":
                if (_baseAttribute.IsSystemAttribute)
                {
                    return true;
                }
                break;
        }

        // Types mapped to object, which are NChar and NVarchar2, cannot be edited.
        if (PropertyType.Equals(typeof(object)))
          return true;
        return false;
      }
    }

    public override Type PropertyType
    {
      get
      {
        return GetTypeFromDataType(_baseAttribute);
      }
    }

    public override void ResetValue(object component)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    public override void SetValue(object component, object value)
    {
      // The value is written to the attribute, with null stored as DBNull.Value, and the feature
      // class is then asked to store the feature.
      var attribute = GetAttribute(component);
      var prevValue = attribute.Value;
      if (value == null)
      {
        attribute.Value = DBNull.Value;
      }
      else
      {
        attribute.Value = value;
      }
      // When the item has no feature, GetAttribute returned the stored attribute, so the new value
      // stays on it and no update is attempted.
      FeaturePropertyItem fpi = (FeaturePropertyItem) component;
      Feature feature = fpi.Feature;
      if (feature == null)
        return;
      Cursor prevCursor = null;
      try
      {
        prevCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        // PropertyChanged is raised only when UpdateFeature reports success; the wait cursor is
        // shown for the length of the call.
        if (feature.FeatureClass.UpdateFeature(ref feature))
        {
          fpi.OnPropertyChanged(new PropertyChangedEventArgs(attribute.Name));
        }
      }
      finally
      {
        // Whatever the outcome, the attribute gets its previous value back and the cursor is
        // restored.
        attribute.Value = prevValue;
        Cursor.Current = prevCursor;
      }
    }

    public override bool ShouldSerializeValue(object component)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// Formats the component itself, not the attribute's value; a null component gives null.
    /// </summary>
    public override object GetFormattedValue(object component)
    {
      if (component != null)
        return component.ToString();

      return null;
    }

    /// <summary>
    /// Throws ArgumentNullException for null and ArgumentException for anything but a
    /// FeaturePropertyItem.
    /// </summary>
    private Attribute GetAttribute(object component)
    {
      if (component == null)
        throw new ArgumentNullException("component");

      var fpItem = component as FeaturePropertyItem;
      if (fpItem == null)
        throw new ArgumentException("component is not FeaturePropertyItem");

      return fpItem.Feature != null
        ? fpItem.Feature.Attributes[Name]
        : _baseAttribute;
    }
  }
}
