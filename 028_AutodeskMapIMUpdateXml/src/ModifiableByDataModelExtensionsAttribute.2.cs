using System;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Can be set on any XML data, which can be modified by the data model extensions, too.
	/// </summary>
	/// <seealso cref="System.Attribute" />
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class ModifiableByDataModelExtensionsAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModifiableByDataModelExtensionsAttribute" /> class.
		/// </summary>
		public ModifiableByDataModelExtensionsAttribute()
		{
		}
	}
}
