/*
 * Validation rule attribute that rejects an attribute name the feature class already has.
 * CreateValidationDelegate takes the AttributeValidator held in TargetInstance and returns a
 * delegate. Each time that delegate runs, it reads the validator's current FeatureClass, EditMode
 * and NameProperty and writes the outcome into the event arguments.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Administrator
{
    internal class AttributeExistenceValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        public WeakReference TargetInstance { get; set; }

        public AttributeExistenceValidationAttribute()
        {
            // Caching is turned off because the delegate built below is tied to the one validator
            // found in TargetInstance.
            CanValidationRulesBeCached = false;
        }

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
        {
            var attributeValidator = (AttributeValidator)TargetInstance.Target;
            return delegate(Object sender, CustomValidationEventArgs e)
                       {
                           var layer = attributeValidator.Connection;
                           var featureClass = attributeValidator.FeatureClass;

                           var editMode = attributeValidator.EditMode;
                           var name = attributeValidator.NameProperty ?? string.Empty;

                           // With EditMode true the check is skipped and the name always passes,
                           // and a null name is looked up as empty. Example: for a class captioned
                           // Pipes that has attribute ID, name ID with EditMode false gives
                           // IsValid false and a message built from Pipes and ID.
                           if (!editMode && featureClass.Attributes.Contains(name))
                           {
                               string template = Properties.Resources.FeatureClassAlreadyContainsAttribute;
                               string errorMessage = string.Format(template, featureClass.Caption, attributeValidator.NameProperty);

                               e.IsValid = false;
                               e.ErrorMessage = errorMessage;
                           }
                           else
                               e.IsValid = true;
                       };
        }
    }
}
