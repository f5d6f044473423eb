using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Tools.Interface;
using JetBrains.Annotations;
using TypeDescriptorCache = System.ComponentModel.TypeDescriptor;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// Type descriptor. Holds reflection data for a type.
	/// </summary>
	[Serializable]
	public class TypeDescriptor
	{
		/// <summary>
		/// Static and non-public properties are included, so rules on any property are found.
		/// </summary>
		private const BindingFlags propertyFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		private readonly PropertyCollection properties;
		private readonly RuntimeTypeHandle runtimeTypeHandle;
		/// <summary>
		/// Created lazily by ClassRules; null means no cached class rules yet.
		/// </summary>
		private RuleCollection classValidationRules;
		/// <summary>
		/// Non-cacheable attributes, each paired with its resource manager, whose rules are rebuilt
		/// per target by GetDynamicClassRules.
		/// </summary>
		private readonly IList<KeyValuePair<IClassValidationRuleAttribute, ResourceManager>> uncachedClassValidationRulesAttributes = new List<KeyValuePair<IClassValidationRuleAttribute, ResourceManager>>();

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeDescriptor"/> class.
		/// </summary>
		/// <param name="runtimeTypeHandle">The type that the type descriptor should describe.</param>
		/// <param name="targetInstance">Instance of the object that is about to be validated.</param>
		public TypeDescriptor(RuntimeTypeHandle runtimeTypeHandle, [NotNull] object targetInstance)
		{
			// The instance is required because property descriptors and class attributes receive
			// it, even when only type rules are enabled.
			if (targetInstance == null)
			{
				throw new ArgumentNullException("targetInstance");
			}

			properties = new PropertyCollection();
			this.runtimeTypeHandle = runtimeTypeHandle;

			Type type = Type.GetTypeFromHandle(runtimeTypeHandle);
			ValidationSettingsAttribute validationSettingsAttribute = ValidationSettingsAttribute.GetFromType(type);

			// Without ValidationSettingsAttribute, type rules are on by default. Custom
			// per-instance rules below run only when explicitly enabled. With both flags set, both
			// sets are added.
			if (validationSettingsAttribute == null || (validationSettingsAttribute.EnabledRules & EnabledRules.TypeValidationRules) == EnabledRules.TypeValidationRules)
			{
				PropertyInfo[] propertyInfos = type.GetProperties(propertyFlags);

				foreach (PropertyInfo propertyInfo in propertyInfos)
				{
					// Resources come from the declaring type's assembly, so an inherited property
					// uses its base class's resources.
					var pd = new PropertyDescriptor(propertyInfo, TypeCache.GetDefaultResourceManager(propertyInfo.DeclaringType.TypeHandle), targetInstance);

					// Only properties that carry rules are kept.
					if (pd.HasRules || pd.HasDynamicRules)
					{
						properties.Add(pd);
					}
				}

				var classValidationRuleAttributes = (IClassValidationRuleAttribute[])type.GetCustomAttributes(typeof(IClassValidationRuleAttribute), true);
				// With inherit true, class attributes declared on base classes are included.
				HandleClassValidationRuleAttributes(classValidationRuleAttributes, TypeCache.GetDefaultResourceManager(runtimeTypeHandle), targetInstance);
			}

			if (validationSettingsAttribute != null && (validationSettingsAttribute.EnabledRules & EnabledRules.CustomTypeValidationRulesPerType) == EnabledRules.CustomTypeValidationRulesPerType)
			{
				// Custom descriptors are read from the instance, so it must be of the described
				// type.
				if (!type.IsInstanceOfType(targetInstance))
				{
					throw new InvalidOperationException(string.Format(string.Format("An instance of type {0} must be available at this point.", type.FullName)));
				}

				// false includes properties supplied by custom type descriptors; true returns only
				// reflected ones. The difference is the custom-only set.
				PropertyDescriptorCollection customPropertyDescriptors = TypeDescriptorCache.GetProperties(targetInstance, false);
				PropertyDescriptorCollection realPropertyDescriptors = TypeDescriptorCache.GetProperties(targetInstance, true);
				// Reflected properties were handled in the first pass when type rules are enabled.
				// Only custom-only ones are added here, so no property is described twice.
				var customPropertiesNotReal = customPropertyDescriptors.Cast<System.ComponentModel.PropertyDescriptor>().Where(propertyDescriptor => !realPropertyDescriptors.Contains(propertyDescriptor)).ToList();

				foreach (System.ComponentModel.PropertyDescriptor propertyDescriptor in customPropertiesNotReal)
				{
					// Wrapper descriptors take resources from the original component type's
					// assembly rather than this type's.
					ResourceManager defaultResourceManager = TypeCache.GetDefaultResourceManager(propertyDescriptor is IWrapperPropertyDescriptor ? ((IWrapperPropertyDescriptor)propertyDescriptor).OriginalComponentType.TypeHandle : runtimeTypeHandle);

					var pd = new Reflection.PropertyDescriptor(propertyDescriptor, defaultResourceManager, targetInstance);

					if (pd.HasRules || pd.HasDynamicRules)
					{
						properties.Add(pd);
					}
				}

				AttributeCollection customAttributes = TypeDescriptorCache.GetAttributes(targetInstance, false);
				AttributeCollection realAttributes = TypeDescriptorCache.GetAttributes(targetInstance, true);
				// Only class-rule attributes that come solely from custom descriptors are taken,
				// matching the property filter above.
				var customAttributesNotReal = customAttributes.Cast<Attribute>().Where(attribute => attribute is IClassValidationRuleAttribute && !realAttributes.Contains(attribute)).Cast<IClassValidationRuleAttribute>().ToList();
				var wrapper = targetInstance as IWrapper;
				// For an IWrapper target, resources come from the wrapper's own assembly.
				ResourceManager definedResourceManager = TypeCache.GetDefaultResourceManager(wrapper != null ? wrapper.GetType().TypeHandle : runtimeTypeHandle);
				HandleClassValidationRuleAttributes(customAttributesNotReal, definedResourceManager, targetInstance);
			}
		}

		/// <summary>
		/// Gets the  type handle that the type descriptor represents.
		/// </summary>
		/// <value>The runtime type handle.</value>
		public RuntimeTypeHandle RuntimeTypeHandle
		{
			get { return runtimeTypeHandle; }
		}

		/// <summary>
		/// Gets the properties of the type that was described by the type descriptor.
		/// </summary>
		/// <value>The properties.</value>
		public PropertyCollection Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Gets a value indicating whether there are class rules.
		/// </summary>
		/// <value><c>true</c> if this instance has class rules; otherwise, <c>false</c>.</value>
		public bool HasClassRules
		{
			// Checks the field directly so ClassRules does not create an empty collection.
			get { return classValidationRules != null && classValidationRules.Count > 0; }
		}

		/// <summary>
		/// Gets the class rules.
		/// </summary>
		/// <value>The class rules.</value>
		[NotNull]
		public RuleCollection ClassRules
		{
			get { return classValidationRules ?? (classValidationRules = new RuleCollection(null)); }
		}

		/// <summary>
		/// Gets a value indicating whether there are dynamic class rules.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has dynamic class rules; otherwise, <c>false</c>.
		/// </value>
		public bool HasDynamicClassRules
		{
			get { return uncachedClassValidationRulesAttributes.Count > 0; }
		}

		/// <summary>
		/// Gets the dynamic class rules for the target instance. Usually this is for <see cref="IClassValidationRuleAttribute"/>s with no cache capability.
		/// </summary>
		/// <value>The dynamic class rules.</value>
		[NotNull]
		public RuleCollection GetDynamicClassRules(object target)
		{
			// A new collection on every call; these rules are never cached.
			var ruleCollection = new RuleCollection(null);

			if (uncachedClassValidationRulesAttributes.Count == 0)
			{
				return ruleCollection;
			}

			foreach (KeyValuePair<IClassValidationRuleAttribute, ResourceManager> classValidationRulesAttributePair in uncachedClassValidationRulesAttributes)
			{
				IClassValidationRuleWithTargetAttribute classValidationRuleAttributeWithTarget = classValidationRulesAttributePair.Key as IClassValidationRuleWithTargetAttribute;
				ValidationRule[] validationRules;

				lock (classValidationRulesAttributePair.Key)
				{
					if (classValidationRuleAttributeWithTarget != null)
					{
						// The attribute belongs to the cached descriptor and is shared by all
						// instances of the type. Each call replaces the previous target.
						classValidationRuleAttributeWithTarget.TargetInstance = new WeakReference(target);
					}

					validationRules = classValidationRulesAttributePair.Key.CreateClassValidationRule(classValidationRulesAttributePair.Value);
				}

				foreach (ValidationRule validationRule in validationRules)
				{
					ruleCollection.Add(validationRule);
				}
			}

			// Keeps the target reachable until every rule has been created, so the weak reference
			// cannot go dead partway through.
			GC.KeepAlive(target);
			return ruleCollection;
		}

		/// <summary>
		/// Handles the class validation rules attributes.
		/// </summary>
		/// <param name="attributes">The attributes.</param>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="targetInstance">The target instance.</param>
		private void HandleClassValidationRuleAttributes(IEnumerable<IClassValidationRuleAttribute> attributes, ResourceManager resourceManager, object targetInstance)
		{
			foreach (IClassValidationRuleAttribute classValidationRuleAttribute in attributes)
			{
				// Cacheable rules are created once, with the first instance as target. Other
				// attributes are deferred to GetDynamicClassRules.
				if (classValidationRuleAttribute.CanValidationRulesBeCached)
				{
					IClassValidationRuleWithTargetAttribute classValidationRuleAttributeWithTarget = classValidationRuleAttribute as IClassValidationRuleWithTargetAttribute;

					if (classValidationRuleAttributeWithTarget != null)
					{
						classValidationRuleAttributeWithTarget.TargetInstance = new WeakReference(targetInstance);
					}

					ValidationRule[] validationRules = classValidationRuleAttribute.CreateClassValidationRule(resourceManager);

					foreach (ValidationRule validationRule in validationRules)
					{
						ClassRules.Add(validationRule);
					}
				}
				else
				{
					uncachedClassValidationRulesAttributes.Add(new KeyValuePair<IClassValidationRuleAttribute, ResourceManager>(classValidationRuleAttribute, resourceManager));
				}
			}

			// Keeps the instance reachable while the weak references given to the attributes are
			// in use.
			GC.KeepAlive(targetInstance);
		}
	}
}
