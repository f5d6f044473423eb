using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Base class of the attributes that validate a property by comparing its value to a fixed value.
	/// </summary>
	[Serializable]
	public abstract class CompareValidationRuleAttribute : ValidationRuleAttribute, IPropertyValidationRuleAttribute
	{
		private readonly CompareOperator @operator;

		/// <summary>
		/// Creates the attribute with the comparison that must hold.
		/// </summary>
		protected CompareValidationRuleAttribute(CompareOperator @operator)
		{
			this.@operator = @operator;
		}

		/// <summary>
		/// The comparison that must hold.
		/// </summary>
		public CompareOperator Operator
		{
			get { return @operator; }
		}

		/// <inheritdoc />
		public abstract ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager);
	}
}
