/*
 * Backs a form that defines a new linear reference system. It holds the entered name, prefix,
 * caption, offset system and segment feature class, along with the existing definitions and
 * feature classes. Attribute rules on the properties reject a name, prefix or caption that matches
 * an existing definition ignoring case. Another rule requires the prefix to still form a valid
 * table name when placed in the longest generated table-name pattern. Each rule attribute reaches
 * its LrsValidator through a weak TargetInstance reference, unwrapping an IWrapper when present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Autodesk.Map.IM.LRS.DataModel.Properties;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Interface;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// The existence rules read LrsDefinitions from this object at validation time, so that
    /// collection decides what counts as a duplicate.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class LrsValidator : ValidationBaseNotify, IExposeConnection
    {
        private string caption;

        public ICollection<Autodesk.Map.IM.Data.Doc.Lrs.Lrs> LrsDefinitions { get; private set; }

        public ICollection<FeatureClass> FeatureClasses { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for the first null argument, checked in the order
        /// featureClasses, connection, lrsDefinitions, so nothing is stored on failure.
        /// </summary>
        internal LrsValidator([NotNull]TBConnection connection, [NotNull]ICollection<Autodesk.Map.IM.Data.Doc.Lrs.Lrs> lrsDefinitions, [NotNull]ICollection<FeatureClass> featureClasses)
        {
            if (featureClasses == null) 
                throw new ArgumentNullException("featureClasses");
            if (connection == null) 
                throw new ArgumentNullException("connection");
            if (lrsDefinitions == null) 
                throw new ArgumentNullException("lrsDefinitions");
            
            Connection = connection;
            LrsDefinitions = lrsDefinitions;
            FeatureClasses = featureClasses;
        }

        /// <summary>
        /// Rejected when any existing definition has the same Name, ignoring case.
        /// </summary>
        [LrsNameExistenceValidationRule(ErrorMessageKey = "LrsNameAlreadyExists")]
        [UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Lrs.Lrs), "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Checked three ways: against existing prefixes, as a database name, and embedded in the
        /// longest table-name pattern.
        /// </summary>
        [LrsPrefixExistenceValidationRule(ErrorMessageKey = "LrsPrefixAlreadyExists")]
        [UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Lrs.Lrs), "Prefix")]
        [ValidationFactory(ValidationTarget.DBName)]
        [LrsPrefixSpecialLengthCheckValidationRule]
        public string Prefix { get; set; }

        [LrsCaptionExistenceValidationRule(ErrorMessageKey = "LrsCaptionAlreadyExists")]
        [UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Lrs.Lrs), "Caption")]
        public string Caption
        {
            get { return this.caption; }
            // Only Caption raises change notification and validation on assignment; the other
            // properties are plain auto-properties.
            set
            {
                this.caption = value;
                this.NotifyAndValidate("Caption");
            }
        }
        public OffsetSystem OffsetSystem { get; set; }

        /// <summary>
        /// May hold null until a segment feature class is chosen; the required-object rule is
        /// attached for that case.
        /// </summary>
        [CanBeNull]
        [RequiredObjectValidationRule]
        public FeatureClass SelectedSegmentFeatureClass { get; set; }

        public Connection Connection { get; private set; }

    }

    /// <summary>
    /// TargetInstance must be set before CreateValidationDelegate runs, since the delegate is bound
    /// to the validator it points at.
    /// </summary>
    internal class LrsNameExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        public System.WeakReference TargetInstance { get; set; }

        public LrsNameExistenceValidationRuleAttribute()
        {
            // Caching is off because each delegate closes over one specific validator instance.
            CanValidationRulesBeCached = false;
        }

        #region Overrides of DelegateCreatorValidationRuleAttribute

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            // If the weak target has been collected, Target is null and the IWrapper test fails.
            // The cast then yields null, and the next check throws InvalidOperationException. A
            // target that implements IWrapper but not IWrapper<LrsValidator> throws
            // InvalidCastException here instead.
            var instance = TargetInstance.Target is IWrapper ? ((IWrapper<LrsValidator>)TargetInstance.Target).WrappedObject : (LrsValidator)TargetInstance.Target;
            
            if (instance == null)
            {
                throw new InvalidOperationException("Wrapper is not a lrs validator or validator is not set.");
            }

            return (sender, e) =>
                       {
                           // LrsDefinitions is read on every call, so definitions added after the
                           // delegate is made are still checked. A non-string value becomes null
                           // and matches only a definition whose Name is null.
                           if (instance.LrsDefinitions.Any(lrs => string.Equals(lrs.Name, e.TargetValue as string, StringComparison.InvariantCultureIgnoreCase)))
                           {
                               e.IsValid = false;
                               e.ErrorMessage = Resources.LrsNameAlreadyExists;
                               sender.ToString();
                           }
                           else
                           {
                               e.IsValid = true;
                           }
                       };
        }

        #endregion
    }

    internal class LrsPrefixExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        public System.WeakReference TargetInstance { get; set; }

        public LrsPrefixExistenceValidationRuleAttribute()
        {
            CanValidationRulesBeCached = false;
        }

        #region Overrides of DelegateCreatorValidationRuleAttribute

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            // Resolves the validator from the weak target in the same way as the name rule.
            var instance = TargetInstance.Target is IWrapper ? ((IWrapper<LrsValidator>)TargetInstance.Target).WrappedObject : (LrsValidator)TargetInstance.Target;

            return (sender, e) =>
            {
                // Compares with the invariant culture ignoring case, so the prefixes "rd" and "RD"
                // collide.
                if (instance.LrsDefinitions.Any(lrs => string.Equals(lrs.Prefix, e.TargetValue as string, StringComparison.InvariantCultureIgnoreCase)))
                {
                    e.IsValid = false;
                    e.ErrorMessage = Resources.LrsNameAlreadyExists;
                }
                else
                {
                    e.IsValid = true;
                }
            };
        }
        #endregion
    }

    internal class LrsCaptionExistenceValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        public System.WeakReference TargetInstance { get; set; }

        public LrsCaptionExistenceValidationRuleAttribute()
        {
            CanValidationRulesBeCached = false;
        }

        #region Overrides of DelegateCreatorValidationRuleAttribute

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            var instance = TargetInstance.Target is IWrapper ? ((IWrapper<LrsValidator>)TargetInstance.Target).WrappedObject : (LrsValidator)TargetInstance.Target;

            return (sender, e) =>
            {
                // Captions are matched in the same way, ignoring case.
                if (instance.LrsDefinitions.Any(lrs => string.Equals(lrs.Caption, e.TargetValue as string, StringComparison.InvariantCultureIgnoreCase)))
                {
                    e.IsValid = false;
                    e.ErrorMessage = Resources.LrsCaptionAlreadyExists;
                }
                else
                {
                    e.IsValid = true;
                }
            };
        }
        #endregion
    }

    internal class LrsPrefixSpecialLengthCheckValidationRuleAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
    {
        /// <summary>
        /// Set once by the constructor to the longest pattern and used as the format string for
        /// every check.
        /// </summary>
        private readonly string longestTemplate = string.Empty;

        public System.WeakReference TargetInstance { get; set; }

        public LrsPrefixSpecialLengthCheckValidationRuleAttribute()
        {
            CanValidationRulesBeCached = false;

            var templates = new[]
                                {
                                    "LRS" + "_" + "{0}" + "_" + "AXIS",
                                    "LRS" + "_" + "{0}" + "_" + "AXIS" + "_" + "SEGMENT",
                                    "LRS" + "_" + "{0}" + "_" + "AXIS" + "_" + "ASSET",
                                    "LRS" + "_" + "{0}" + "_" + "ROUTE_SEGMENT",
                                    "LRS" + "_" + "{0}" + "_" + "ROUTE"
                                };

            var length = 0;

            // Where is evaluated lazily and reads length as it changes, so a template is taken
            // only if it is longer than the longest so far. The lengths run 12, 20, 18, 21, 13,
            // leaving "LRS_{0}_ROUTE_SEGMENT"; on a tie, the earlier template is kept.
            foreach (var template in templates.Where(template => template.Length > length))
            {
                length = template.Length;
                this.longestTemplate = template;
            }
        }

        #region Overrides of DelegateCreatorValidationRuleAttribute

        protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            return (sender, e) =>
                       {
                           // For example, prefix "ROADS" gives "LRS_ROADS_ROUTE_SEGMENT", 23
                           // characters, which is then checked as a table name. A null value tests
                           // the empty string instead, while an empty prefix still yields
                           // "LRS__ROUTE_SEGMENT".
                           string testString = e.TargetValue != null ? string.Format(this.longestTemplate, e.TargetValue.ToString()) : String.Empty;

                           ValidationExceptions validationExceptions;
                           // Any result other than true counts as failure.
                           if (ValidationFactory.Instance.Validate(testString, ValidationTarget.TableName, out validationExceptions) != true)
                           {
                               e.IsValid = false;
                               // An empty test string, which comes from a null value, reports the
                               // validation messages. Otherwise the message comes from a resource
                               // formatted with the entered value.
                               e.ErrorMessage = testString == String.Empty ? validationExceptions.GetExceptionsMessage() : Resources.CaptionTooLongToBeUsedForFeatureClassCreation(e.TargetValue);
                           }
                           else
                           {
                               e.IsValid = true;
                           }
                       };
        }
        #endregion
    }
}
