using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Tools.Properties;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// Property descriptor. Holds the validation rules that the attributes of one property define.
	/// </summary>
	[Serializable]
	public class PropertyDescriptor
	{
		private readonly string name;
		private readonly Func<object, object> getValue;
		private RuleCollection rules;
		/// <summary>
		/// Non-cacheable attributes, whose rules are rebuilt per target by GetDynamicRules.
		/// </summary>
		private readonly IList<IPropertyValidationRuleAttribute> uncachedAttributes = new List<IPropertyValidationRuleAttribute>();
		private readonly ResourceManager resourceManager;

		/// <summary>
		/// Describes a reflected property.
		/// </summary>
		/// <exception cref="InvalidOperationException">The property has rules but no get method.</exception>
		public PropertyDescriptor(PropertyInfo propertyInfo, ResourceManager resourceManager, object targetInstance)
			: this(propertyInfo.Name, propertyInfo.GetCustomAttributes(typeof(IPropertyValidationRuleAttribute), true).Cast<IPropertyValidationRuleAttribute>(),
			       resourceManager, targetInstance, propertyInfo.CanRead && propertyInfo.GetGetMethod(true) != null)
		{
			MethodInfo getter = propertyInfo.GetGetMethod(true);
			getValue = target => getter.Invoke(getter.IsStatic ? null : target, null);
		}

		/// <summary>
		/// Describes a property that a custom type descriptor supplies.
		/// </summary>
		public PropertyDescriptor(System.ComponentModel.PropertyDescriptor propertyDescriptor, ResourceManager resourceManager, object targetInstance)
			: this(propertyDescriptor.Name, propertyDescriptor.Attributes.OfType<IPropertyValidationRuleAttribute>(), resourceManager, targetInstance, true)
		{
			getValue = propertyDescriptor.GetValue;
		}

		private PropertyDescriptor(string name, IEnumerable<IPropertyValidationRuleAttribute> attributes, ResourceManager resourceManager, object targetInstance, bool readable)
		{
			this.name = name;
			this.resourceManager = resourceManager;
			foreach (IPropertyValidationRuleAttribute attribute in attributes)
			{
				if (!readable)
				{
					throw new InvalidOperationException(ResourcesValidation.NoValidationRuleForAPropertyWithNoGetMethodIsAccepted);
				}
				// As for class rules: cacheable rules are created once, with the first instance as target.
				if (attribute.CanValidationRulesBeCached)
				{
					foreach (ValidationRule rule in CreateRules(attribute, targetInstance))
					{
						Rules.Add(rule);
					}
				}
				else
				{
					uncachedAttributes.Add(attribute);
				}
			}
			GC.KeepAlive(targetInstance);
		}

		/// <summary>The name of the property.</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>Gets a value indicating whether there are cached rules.</summary>
		public bool HasRules
		{
			get { return rules != null && rules.Count > 0; }
		}

		/// <summary>The cached rules.</summary>
		public RuleCollection Rules
		{
			get { return rules ?? (rules = new RuleCollection(this)); }
		}

		/// <summary>Gets a value indicating whether there are rules that are built per target.</summary>
		public bool HasDynamicRules
		{
			get { return uncachedAttributes.Count > 0; }
		}

		/// <summary>
		/// Builds the rules of the non-cacheable attributes for the target instance.
		/// </summary>
		public RuleCollection GetDynamicRules(object target)
		{
			var ruleCollection = new RuleCollection(this);
			foreach (IPropertyValidationRuleAttribute attribute in uncachedAttributes)
			{
				foreach (ValidationRule rule in CreateRules(attribute, target))
				{
					ruleCollection.Add(rule);
				}
			}
			GC.KeepAlive(target);
			return ruleCollection;
		}

		/// <summary>
		/// Reads the value of the property from the target instance.
		/// </summary>
		public object GetValue(object target)
		{
			return getValue(target);
		}

		private ValidationRule[] CreateRules(IPropertyValidationRuleAttribute attribute, object target)
		{
			var withTarget = attribute as IPropertyValidationRuleWithTargetAttribute;
			// The attribute is shared by all instances of the type, so setting its target and
			// creating the rules must not interleave with another thread's call.
			lock (attribute)
			{
				if (withTarget != null)
				{
					withTarget.TargetInstance = new WeakReference(target);
				}
				return attribute.CreatePropertyValidationRule(this, resourceManager);
			}
		}
	}
}
