using System;
using System.Collections.ObjectModel;
using Autodesk.Map.IM.Tools.Properties;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// The validation rules of a property, or of a class when the property is <see langword="null" />.
	/// No two equivalent rules are held.
	/// </summary>
	[Serializable]
	public class RuleCollection : Collection<ValidationRule>
	{
		private readonly PropertyDescriptor propertyDescriptor;

		/// <summary>
		/// Creates an empty collection for the property, or for class rules when it is <see langword="null" />.
		/// </summary>
		public RuleCollection(PropertyDescriptor propertyDescriptor)
		{
			this.propertyDescriptor = propertyDescriptor;
		}

		/// <summary>
		/// The property whose rules these are, or <see langword="null" /> for class rules.
		/// </summary>
		public PropertyDescriptor PropertyDescriptor
		{
			get { return propertyDescriptor; }
		}

		/// <summary>
		/// Inserts a rule.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">An equivalent rule is already in the collection.</exception>
		protected override void InsertItem(int index, ValidationRule item)
		{
			if (item == null) throw new ArgumentNullException("item");
			foreach (ValidationRule rule in this)
			{
				if (rule.IsEquivalent(item))
				{
					throw new ArgumentException(ResourcesValidation.AnEquivalentRuleAlreadyExistsInCollection, "item");
				}
			}
			base.InsertItem(index, item);
		}
	}
}
