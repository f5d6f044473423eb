using System;
using System.Reflection;

namespace Autodesk.Map.IM.Data.DAL.Sys
{
  /// <summary>
  /// This class represents a connection property
  /// </summary>
  public class SpatialSettingProperty
  {
    /// <summary>
    /// This is the enumeration type between a value and a UI element,
    /// that it will show up as
    /// </summary>
    public enum UiType
    {
      /// <summary>
      /// This is to show the property as a text box
      /// </summary>
      TextBox,      
    }

    /// <summary>
    /// This is an attribute that is placed on top of all the properties
    /// in the properties class to indicate how this property should be 
    /// presented in the connection user interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class Attribute : System.Attribute
    {
      /// <summary>
      /// The constructor for the attribute. This takes a resource name and a resource
      /// type that are used to fetch the display name for the 
      /// spatial setting.
      /// </summary>
      /// <param name="captionResourceName">
      /// This is the name of the resource (without the location) in the resource
      /// file where the display name can be found.
      /// </param>
      /// <param name="resourceType">
      /// This is the type of the resource. This is needed to figure out which assembly
      /// the resources can be found in since the attribute class is located in another
      /// assembly then the resources.
      /// </param>
      public Attribute(string captionResourceName, Type resourceType)
      {
        // The caption stays empty when no resource name or type is given, or when the lookup finds
        // nothing.
        var caption = string.Empty;
        // Both a name and a type are needed for the lookup; missing either one is not an error.
        if (!string.IsNullOrEmpty(captionResourceName) && resourceType != null)
        {          
          // Non-public members are included because resource accessor properties are commonly
          // internal. Only static properties match.
          PropertyInfo propInfo = resourceType.GetProperty(captionResourceName,
            BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
          if (propInfo != null)
          {
            // Passing true also returns a non-public getter. A property with no getter leaves the
            // caption empty.
            MethodInfo methodInfo = propInfo.GetGetMethod(true);
            if (methodInfo != null)
            {
              // The getter is static, so there is no target. A result other than a string makes
              // the caption null rather than empty.
              caption = methodInfo.Invoke(null, null) as string;
            }
          }
        }
        Caption = caption;
        // TextBox is the only member of UiType, so every spatial setting is shown as a text box
        // unless the enum is extended.
        GuiRepresentation = UiType.TextBox;
      }


      /// <summary>
      /// This property return the display name of the spatial setting.
      /// </summary>
      public string Caption { get; private set; }

      /// <summary>
      /// This indicates how the value should be displayed by the connection
      /// UI.
      /// </summary>
      public UiType GuiRepresentation { get; set; }

      /// <summary>
      /// This is the position of the setting, it is used to sort them
      /// determining the order they are displayed in. T his means that 
      /// you can do like this:
      /// <c>
      /// [SpatialSettingProperty.Attribute("Password", typeof(Resources), Position = 1)]
      /// [SpatialSettingProperty.Attribute("Host Name", typeof(Resources), Position = 2)]
      /// public string Host { get { return this.GetValue("host") as string; }
      /// set { this.SetValue("host", value); } }
      /// </c>
      /// This will make sure that the properties always appear in the order that the
      /// position values call for, regardless of how the properties are ordered in 
      /// the source code.
      /// </summary>
      public int Position { get; set; }    

      /// <summary>
      /// This is the row of the setting, it is used to define the order how
      /// they appear in the GUI
      /// </summary>
      public int Row { get; set; }

      /// <summary>
      /// Reppresents a default value used during a creation of connection in UI
      /// </summary>
      public object DefaultValue { get; set; }

      /// <summary>
      /// This is special because this makes the spatial wizard disable
      /// one dimension in the GUI if this dimension has been marked
      /// as disabled.
      /// This is NOT related to the other properties in this class since 
      /// these only controls the connection dialog. This particular property
      /// describes how the spatuial wizard handles the dimension.
      /// </summary>
      public int DisabledDimension { get; set; }
    }

    /// <summary>
    /// These references are set once in the constructor and never change, so a
    /// SpatialSettingProperty is tied to one member of one settings instance.
    /// </summary>
    private readonly Attribute attribute;
    private readonly PropertyInfo property;
    private readonly ISpatialSettings spatialSettings;

    /// <summary>
    /// Constructor for SpatialSettingProperty
    /// </summary>
    /// <param name="attribute">This field is used by reflection to
    /// collect information about the implemetation classes.</param>
    /// <param name="property">This field is used by reflection to get 
    /// and set the property value for a certain property.
    /// <param name="spatialSettings"></param></param>
    internal SpatialSettingProperty(Attribute attribute, PropertyInfo property, ISpatialSettings spatialSettings)
    {
      this.attribute = attribute;
      this.property = property;
      this.spatialSettings = spatialSettings;
    }

    /// <summary>
    /// Property returns the attributes
    /// </summary>
    public Attribute Attributes
    {
      get { return attribute; }
    }

    /// <summary>
    /// Returns the name of the spatial property.
    /// </summary>
    public string Name
    {
      get { return property.Name; }
    }

    /// <summary>
    /// Returns or sets the value for the spatial property.
    /// </summary>
    public object Value
    {
      get
      {
        // Non-public getters are accepted. The property must have a getter, and spatialSettings
        // must be an instance of the type that declares it.
        MethodInfo methodInfo = property.GetGetMethod(true);
        // Exceptions thrown by the getter arrive wrapped in TargetInvocationException.
        object value = methodInfo.Invoke(spatialSettings, null);
        return value;
      }

      set
      {
        // Non-public setters are accepted. The value must be assignable to the property type, or
        // Invoke throws.
        MethodInfo methodInfo = property.GetSetMethod(true);
        // The value is passed as the single argument of the setter; exceptions thrown by the
        // setter arrive wrapped in TargetInvocationException.
        methodInfo.Invoke(spatialSettings, new[] { value });
      }
    }
  }
}
