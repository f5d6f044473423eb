using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// Class that contains all relevant details for an additional information
	/// field that can be displayed in the PltAdditionalPlotInfoContainerControl
	/// </summary>
	[DebuggerDisplay("Key = {Key}, Title = {Title}, InitialValue={InitialValue}")]
	public class PltAdditionalPlotInfoField : IEquatable<PltAdditionalPlotInfoField>
	{
		/// <summary>
		/// associated group
		/// </summary>
		private PltAdditonalPlotInfoGroup parentGroup;
		/// <summary>
		/// the field's unique key
		/// </summary>
		private object key;
		/// <summary>
		/// the field's label
		/// </summary>
        private string title;
		/// <summary>
		/// the field's tooltip text
		/// </summary>
        private string tooltip;
		/// <summary>
		/// the target type of this field
		/// </summary>
		private Type targetType;
		/// <summary>
		/// initial value
		/// </summary>
		private object initialValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="PltAdditionalPlotInfoField"/> class.
		/// </summary>
		/// <param name="parentGroup">The parent group.</param>
		/// <param name="key">The key of the field.</param>
		/// <param name="title">The title of the field as it appears in the UI</param>
		/// <param name="initialValue">The value that will appear in this field</param>
		/// <param name="tooltip">The tooltip displayed for this field</param>
		/// <param name="targetType">The target type of this field.</param>
		internal PltAdditionalPlotInfoField([NotNull] PltAdditonalPlotInfoGroup parentGroup,
											[NotNull] object key,
											[NotNull] string title,
											[CanBeNull] object initialValue,
											[CanBeNull] string tooltip,
											[NotNull] Type targetType)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			if (parentGroup == null)
				throw new ArgumentNullException("parentGroup");

			if (title == null)
				throw new ArgumentNullException("title");

			// Null was rejected above, so this only rejects the empty string.
			if (string.IsNullOrEmpty(title))
				throw new ArgumentException("Parameter must not be an empty string", "title");

			if (null == targetType)
				throw new ArgumentNullException("targetType");

			this.key = key;
			this.parentGroup = parentGroup;
			this.title = title;
			this.tooltip = tooltip;
			this.targetType = targetType;
			// Tooltip and initialValue may be null, and AddGroup shows a null initial value as
			// empty.
			this.initialValue = initialValue;
		}

		/// <summary>
		/// Gets the parent group.
		/// </summary>
		/// <value>The parent group.</value>
		public PltAdditonalPlotInfoGroup ParentGroup
		{
			get { return parentGroup; }
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		public object Key
		{
			get { return key; }
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return title; }
		}

		/// <summary>
		/// Gets or sets the tooltip.
		/// </summary>
		/// <value>The tooltip.</value>
		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		/// <summary>
		/// Gets the initial value.
		/// </summary>
		/// <value>The initial value.</value>
		public object InitialValue
		{
			get { return initialValue; }
			set { initialValue = value; }
		}

		/// <summary>
		/// Gets the type of the target.
		/// </summary>
		/// <value>The type of the target.</value>
		public Type TargetType
		{
			get { return targetType; }
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			return key.GetHashCode();
		}


		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PltAdditionalPlotInfoField);
		}

		/// <summary>
		/// Determines whether the specified <see cref="PltAdditionalPlotInfoField"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="PltAdditionalPlotInfoField"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="T:PltAdditionalPlotInfoField"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(PltAdditionalPlotInfoField other)
		{
			// Equality uses the parent group name and the key only; title, tooltip and value are
			// ignored. Fields of two distinct groups with the same name and key compare equal.
			return other != null && other.ParentGroup.Equals(ParentGroup) && Key.Equals(other.Key);
		}
	}
}
