using System;
using System.Resources;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;
using Resources = Autodesk.Map.IM.Data.Properties.Resources;

namespace Autodesk.Map.IM.Data.DataValidation
{
    /// <summary>
    /// Implements an <see cref="IValidationRuleAttribute"/> which validates an attached
    /// <see cref="PropertyRule"/> based on a <see cref="Autodesk.Map.IM.Data.DAL.Schema.Attribute"/> from
    /// the corresponding <see cref="TBConnection"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class AttributeValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="AttributeValidationRuleAttribute"/> class
        /// with the given <paramref name="tableName"/> and <paramref name="attributeName"/> for validation.
        /// </summary>
        /// <param name="tableName">The name of the table which the attribute is contained in to check for validity.</param>
        /// <param name="attributeName">The name of the attribute to check for validity.</param>
        public AttributeValidationRuleAttribute([NotNull] string tableName, [NotNull] string attributeName)
        {
            // An empty name is rejected in the same way as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            TableName = tableName;
            AttributeName = attributeName;
            // Validation depends on the connection of the target instance, so rules built from
            // this attribute must not be shared between instances.
            CanValidationRulesBeCached = false;
        }


        /// <inheritdoc />
        public string TableName { get; private set; }


        /// <inheritdoc />
        public string AttributeName { get; private set; }


        /// <summary>
        /// Gets or sets a weak reference to the instance containing the field which should be validated.
        /// </summary>
        /// <remarks>
        /// Using a weak reference allows the validation rule to be kept by a <see cref="PropertyDescriptor"/>
        /// without gravitating any object instance which it is checking in memory.
        /// </remarks>
        /// <value>A weak reference missing or referencing an instance not containing the validated field or not
        /// containing a valid connection will cause this attribute to not perform any validation and to evaluate
        /// validations as valid.</value>
        public WeakReference TargetInstance { get; set; }


        /// <inheritdoc />
        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
        {
            // Get the instance and the connection to know what we should validate against...
            object target = TargetInstance?.Target;
            // The target is held weakly; if it was collected, no delegate can be built.
            if (target == null)
            {
                throw new ValidationException(string.Format(Resources.ValidationExceptionMissingInstance));
            }

            if (!(target is IExposeConnection exposeConnection))
            {
                throw new ValidationException(string.Format(Resources.ValidationExceptionInterfaceNotImplemented, typeof(IExposeConnection).FullName));
            }

            Connection connection = exposeConnection.Connection;
            if (connection == null)
            {
                throw new ValidationException(Resources.ValidationExceptionNullConnection);
            }

            try
            {
                // Get the attribute defintion...
                Attribute modelAttribute = AttributeCache.GetAttribute(connection, TableName, AttributeName);

                // The attribute is resolved once when the delegate is made; later metadata changes
                // are not seen by this delegate.
                return (s, e) =>
                {
                    AttributeValidationResult res = modelAttribute.IsValid(e.TargetValue);
                    e.IsValid = res == AttributeValidationResult.Succeed;
                    // The message is set even on success, from the same result value.
                    e.ErrorMessage = modelAttribute.GetValidationErrorMessage(res, true, true);
                };
            }
            catch (AttributeNotFoundException ex)
            {
                // Lookup failures reach the caller as validation errors that keep the original
                // exception as inner exception.
                throw new ValidationException(ex.Message, ex);
            }
        }
    }
}
