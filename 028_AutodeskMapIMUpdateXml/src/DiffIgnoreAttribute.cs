using System;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Attribute for telling the <see cref="IDiff"/> implementation to skip this property.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Due to the custom implementation for <see cref="IDiff"/> is used this attribute has no effect on members
	/// that have been deriven from the <see cref="Core.ValueCompareNode"/> base class.
	/// </para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class DiffIgnoreAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new <see cref="DiffIgnoreAttribute"/>.
		/// </summary>
		public DiffIgnoreAttribute()
		{ }
	}
}
