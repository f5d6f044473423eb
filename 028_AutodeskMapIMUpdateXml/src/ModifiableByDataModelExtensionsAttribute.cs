using System;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// This class marks a class for the user tag test.
	/// For those classes it is not checked if they only have simple or collective properties. 
	/// The reason is that they don't serialize to a XML attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class ModifiableByDataModelExtensionsAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModifiableByDataModelExtensionsAttribute"/> class.
		/// </summary>
		public ModifiableByDataModelExtensionsAttribute()
		{
		}
    }
}
