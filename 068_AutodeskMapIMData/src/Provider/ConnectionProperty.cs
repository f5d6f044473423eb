using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider
{
  /// <summary>
  /// Represents single 'connection property' within <see cref="ConnectionIdentifier"/>
  /// </summary>
  public class ConnectionProperty
  {
    private readonly Attribute attribute;
    private readonly PropertyInfo property;
    private readonly ConnectionIdentifier identifier;

    /// <summary>
    /// The identifier is the instance whose property is read and written through reflection; Value
    /// always goes to this instance, not to the attribute.
    /// </summary>
    internal ConnectionProperty ( Attribute attribute, PropertyInfo property, ConnectionIdentifier identifier )
    {
      this.attribute = attribute;
      this.property = property;
      this.identifier = identifier;
    }

    /// <summary>
    /// Provider attributes associated with inside ConnectionIdentifier
    /// </summary>
    public Attribute Attributes
    {
      get { return attribute; }
    }

    /// <summary>
    /// Property name in the identifier.
    /// </summary>
    public string Name
    {
      get { return property.Name; }
    }

    /// <summary>
    /// <see cref="PropertyInfo"/> of property in the identifier
    /// </summary>
    public PropertyInfo Property
    {
      get { return property; }
    }

    /// <summary>
    /// Gets or sets value of the property
    /// </summary>
    public string Value
    {
      get
      {
        // The getter is fetched with nonPublic true, so non-public accessors on the identifier are
        // read too; the result goes through Convert.ToString, so a null property value comes back
        // as an empty string.
        MethodInfo getMethod = property.GetGetMethod ( true );
        object result = getMethod.Invoke ( identifier, null );
        return Convert.ToString ( result );
      }
      set
      {
        // The setter is fetched with nonPublic true as well; a property with no setter at all
        // would make the Invoke calls below fail.
        MethodInfo setMethod = property.GetSetMethod ( true );
        // Order of fallback when assigning: string properties take the value as is (null becomes
        // empty), other types convert a non-empty value, then the attribute's Default, then the
        // type's default instance.
        if ( typeof ( string ).Equals ( property.PropertyType ) )
          setMethod.Invoke ( identifier, new object[] { value ?? string.Empty } );
        else if ( !string.IsNullOrEmpty ( value ) )
        {
          // Convert.ChangeType uses the current culture and throws FormatException or
          // InvalidCastException when the text does not fit the property type, for example "abc"
          // for an int property.
          object converted = Convert.ChangeType ( value, property.PropertyType );
          setMethod.Invoke ( identifier, new[] { converted } );
        }
        else if ( !string.IsNullOrEmpty ( Attributes.Default ) )
        {
          object converted = Convert.ChangeType ( Attributes.Default, property.PropertyType );
          setMethod.Invoke ( identifier, new[] { converted } );
        }
        else
        {
          // Reached only when both the value and Default are null or empty; for a value type this
          // yields zero or false, for example 0 for an int. Activator.CreateInstance needs a
          // parameterless constructor, which every value type has.
          var converted = Activator.CreateInstance ( Property.PropertyType );
          setMethod.Invoke ( identifier, new[] { converted } );
        }
      }
    }

    /// <summary>
    /// Defines what type of UI (gui representation) should be used for key
    /// </summary>
    public enum UiType
    {
      /// <summary>
      /// Simple text box
      /// </summary>
      TextBox ,
      /// <summary>
      /// text box for concealed text
      /// </summary>
      PasswordTextBox,
      /// <summary>
      /// File path picker.
      /// </summary>
      OpenFileDialog,
      /// <summary>
      /// Checkbox for setting boolean values in MBB connection strings that do not have string representation
      /// </summary>
      CheckBox
    }

    /// <summary>
    /// Determines where should be the <see cref="ConnectionProperty"/> used.
    /// </summary>
    [Flags]
    public enum Usage
    {
      /// <summary>
      /// Usage not specified. Obsolete
      /// </summary>
      NotSpecified = 0x0,
      /// <summary>
      /// Normal connection to data store.
      /// </summary>
      Connect = 0x1,
      /// <summary>
      /// Connection to data store with Database Administrator credentials
      /// </summary>
      DbaConnect = 0x2,
      /// <summary>
      /// User creation
      /// </summary>
      CreateUser = 0x4,
      /// <summary>
      /// User editing
      /// </summary>
      EditUser = 0x08
    }

    ///<summary>
    /// Class used for defining additional properties for <see cref="ConnectionProperty"/> instance.
    /// </summary>
    [AttributeUsage ( AttributeTargets.Property,
                     AllowMultiple = false,
                     Inherited = false )
    ]
    public class Attribute : System.Attribute
    {
      /// <summary>
      /// Leaves PropertyUsage as NotSpecified, which is zero and so matches no Usage flag when
      /// tested with a bitwise AND.
      /// </summary>
      public Attribute ( string captionResourceName, Type resourceType ) : this (
        captionResourceName,
        resourceType,
        Usage.NotSpecified )
      {
      }

      public Attribute ( string captionResourceName, Type resourceType, Usage propertyUsage )
      {
        // The caption stays empty when the resource name or type is missing, when no static
        // property of that name exists, or when it has no getter.
        string caption = string.Empty;

        if ( !string.IsNullOrEmpty ( captionResourceName ) && resourceType != null )
        {
          // The resource property is looked up as static, public or non-public, so a generated
          // resources class with internal members is found.
          PropertyInfo captionProperty = resourceType.GetProperty ( captionResourceName,
                                                                    BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );

          if ( captionProperty != null )
          {
            MethodInfo captionGetMethod = captionProperty.GetGetMethod ( true );

            if ( captionGetMethod != null )
              caption = captionGetMethod.Invoke ( null, null ) as string;
          }
        }

        Caption = caption;
        // Every attribute starts as a plain text box; callers change GuiRepresentation through the
        // named property after construction.
        GuiRepresentation = UiType.TextBox;
        PropertyUsage = propertyUsage;
      }

      /// <summary>
      /// Content of the property.
      /// </summary>
      public string Caption { get; private set; }

      /// <summary>
      /// Position has no default other than zero, so properties that leave it unset all share
      /// position 0.
      /// </summary>
      public int Position { get; set; }

      /// <summary>
      /// Defines what type of UI (GUI representation) should be used for Key
      /// </summary>
      public UiType GuiRepresentation { get; set; }

      /// <summary>
      /// Gets or sets whether the property is user identificator of connection.
      /// -> indicates that the property should be available as login name in users' administration.
      /// </summary>
      public bool UserIdentificator { get; set; }

      /// <summary>
      /// Indicates that the property may contain null or empty value even if the connection instance is used for real connection (i.e. <see cref="Command.ExecuteReader()"/>). 
      /// </summary>
      public bool Optional { get; set; }

      /// <summary>
      /// The value to set as the value of the property if not specified by user.
      /// </summary>
      public string Default { get; set; }

      /// <summary>
      /// Gets or sets boolean value indicating whether the property should contain encrypted data. Nuff said.
      /// </summary>
      public bool Encrypted { get; set; }

      /// <summary>
      /// Gets or sets boolean value indicating whether the property value should be double-checked.
      /// </summary>
      public bool Confirmation { get; set; }

      /// <summary>
      /// Gets or sets boolean value indicating whether the property is available in Data Connection Editor.
      /// </summary>
      public bool UserUpdate { get; set; }

      /// <summary>
      /// Gets or sets boolean value indicating whether the property is available only for alias (document) update.
      /// 
      /// If property's UserIdentificator is set to true then the property can be stored into a document only if it can be stored also into the file itself. So bypassing the UI and inserting the value directly into the document does not help.
      /// </summary>
      public bool DocumentUpdate { get; set; }

      /// <summary>
      /// Gets or sets where the property is server identificator of connection.
      /// </summary>
      public bool ServerIdentificator { get; set; }

      /// <summary>
      /// Gets or sets the name of the <see cref="Autodesk.Map.IM.Data.Provider.ConnectionProperty"/> otherwise connection property name is used.
      /// </summary>
      /// <remarks>
      /// Use ConnectionIdentifier.BuildFdoConnectionProperties() instead.
      /// </remarks>
      [Obsolete ( "Use ConnectionIdentifier.BuildFdoConnectionProperties() instead." )]
      public string FdoParameterName { get; set; }

      /// <summary>
      /// Gets or sets string defining the extension of provider used with a file-based alias. Value starts with a dot e.g. ".sdf".
      /// </summary>
      public string FileExtension { get; set; }

      /// <summary>
      /// Gets or sets the AuthenticationMode
      /// </summary>
      [CanBeNull]
      public string AuthenticationMode { get; set; }

      /// <summary>
      /// Gets or sets where to use connection property in different cases
      /// </summary>
      public Usage PropertyUsage { get; set; }
    }
  }
}
