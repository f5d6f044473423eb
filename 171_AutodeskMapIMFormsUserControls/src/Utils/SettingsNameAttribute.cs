using System;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
	/// <summary>
	/// Attribute for the name of a setting.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class SettingsNameAttribute : XmlAttributeAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsNameAttribute"/> class.
		/// </summary>
		/// <remarks>
		/// If there is no SettingName, the property name is used.
		/// </remarks>
		public SettingsNameAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsNameAttribute"/> class.
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		public SettingsNameAttribute(string settingName) : base(settingName)
		{
		}

		/// <summary>
		/// Gets the name of the settings.
		/// </summary>
		/// <value>The name of the settings.</value>
		public string SettingsName
		{
			// The name is kept in the AttributeName of XmlAttributeAttribute; the parameterless
			// constructor leaves it empty so the property name is used.
			get { return AttributeName; }
		}
	}
}
