using System;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
	/// <summary>
	/// Attribute to exclude a property from the settings.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class SettingsIgnoreAttribute : XmlIgnoreAttribute
	{
	}
}
