using System;
using System.Linq;
using System.Resources;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
  /// <summary>
  /// Validates that uniques of a value are present within the database - thus validating unique keys.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  [Serializable]
  public class TableColumnValidationRuleAttribute : AttributeValidationRuleAttribute
  {
    private readonly Enum validationColumnDefinition;

    /// <summary>
    /// Validates that uniques of a value are present within the database.
    /// </summary>
    /// <param name="validationColumnDefinition"><see cref="RowTableColumnDefinition"/></param>
    [BlameCallerForException(typeof(ArgumentNullException))]
    [BlameCallerForException(typeof(ArgumentException))]
    public TableColumnValidationRuleAttribute([NotNull] object validationColumnDefinition)
      : base(GetTableDescriptor(validationColumnDefinition).TableName, GetTableDescriptor(validationColumnDefinition)[Convert.ToInt32(validationColumnDefinition)].DataBaseName)
    {
      // The cast cannot fail here, because GetTableDescriptor in the base call has already thrown
      // unless the argument is an enum value.
      this.validationColumnDefinition = (Enum)validationColumnDefinition;
      // The column is looked up by the enum's integer value, so the enum members must line up with
      // the descriptor's column indexes.
      ColumnDescriptor = GetTableDescriptor(validationColumnDefinition)[Convert.ToInt32(validationColumnDefinition)];
    }

    /// <summary>
    /// Gets the ValidationColumnDefinition Type
    /// </summary>
    [Obsolete("Please use GetType on the property ValidationColumnDefinition instead", true)]
    public Type ValidationColumnDefinitionType
    {
      // This always returns null; the Obsolete error flag stops any new code from compiling
      // against it.
      get { return null; }
    }

    /// <summary>
    /// Returns the wrapped enum value with the enums concrete type.
    /// </summary>
    public Enum ValidationColumnDefinition
    {
      get { return validationColumnDefinition; }
    }

    internal ColumnDescriptor ColumnDescriptor { get; private set; }

    [NotNull]
    static TableDescriptor GetTableDescriptor([NotNull] object validationColumnDefinition)
    {
      // This runs from the base constructor arguments, so it is the first place a null or non-enum
      // argument gets rejected.
      if (validationColumnDefinition == null) throw new ArgumentNullException("validationColumnDefinition");

      var enumType = validationColumnDefinition.GetType();
      if (!enumType.IsEnum)
        throw new ArgumentException(ResourcesBaseLayers.ExceptionMsgColumnDefinitionMustBeAnEnumValue,
                                    "validationColumnDefinition");

      // Always get the table descriptor from the wrapped enumdefinition... This way we don't get the wrongb descriptor if the
      // developer implemented multiple layers on the same table.
      return TableCache.GetType(validationColumnDefinition.GetType().TypeHandle);
    }

    /// <summary>
    /// Creates the delegate used for custom validation for this attribute.
    /// This overrides base implementation to handle conversion of the object to be validated
    /// from user viewable to database format.
    /// </summary>
    /// <param name="propertyDescriptor"></param>
    /// <param name="resourceManager"></param>
    /// <returns></returns>
    protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(
      PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
    {
      // Each call rebuilds the base delegate and runs it on a copy of the event args. That copy
      // holds the database-format value, so the uniqueness check compares stored values, not
      // display values.
      return ((sender, e) =>
        {
          // Need to convert the targetObject to databaseformat
          var cvea = new CustomValidationEventArgs(ColumnDescriptor.Converter.ConvertToDB(e.TargetValue));
          cvea.ErrorMessage = e.ErrorMessage;

          // The base delegate writes its result into cvea, not into e, so IsValid and ErrorMessage
          // must be copied back afterwards or the caller never sees the outcome.
          base.CreateValidationDelegate(propertyDescriptor, resourceManager)(this, cvea);

          // update the given CustomValidationEventArgs to match validation results
          e.IsValid = cvea.IsValid;
          e.ErrorMessage = cvea.ErrorMessage;
        });
    }
  }
}
