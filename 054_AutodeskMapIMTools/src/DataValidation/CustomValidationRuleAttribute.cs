using System;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a property with a static method (object sender, CustomValidationEventArgs e) named
	/// by its type's assembly-qualified name and the method name.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class CustomValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		public CustomValidationRuleAttribute(string typeName, string methodName)
		{
			TypeName = typeName;
			MethodName = methodName;
		}

		public string TypeName { get; private set; }

		public string MethodName { get; private set; }

		internal static Action<object, CustomValidationEventArgs> CreateDelegate(string typeName, string methodName)
		{
			Type type = Type.GetType(typeName, true);
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				throw new MissingMethodException(typeName, methodName);
			return (Action<object, CustomValidationEventArgs>)Delegate.CreateDelegate(typeof(Action<object, CustomValidationEventArgs>), method);
		}

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return CreateDelegate(TypeName, MethodName);
		}
	}

	/// <summary>
	/// Validates a whole instance with a static method (object sender, CustomValidationEventArgs e);
	/// the method gets the instance as the target value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class CustomLayerValidationRuleAttribute : ClassValidationRuleAttribute
	{
		public CustomLayerValidationRuleAttribute(string typeName, string methodName)
		{
			TypeName = typeName;
			MethodName = methodName;
		}

		public string TypeName { get; private set; }

		public string MethodName { get; private set; }

		public override ValidationRule[] CreateClassValidationRule(ResourceManager resourceManager)
		{
			return new ValidationRule[]
			{
				new CustomValidationRule(null, GetLocalizedErrorMessage(resourceManager), CustomValidationRuleAttribute.CreateDelegate(TypeName, MethodName))
			};
		}
	}
}
