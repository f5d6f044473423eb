using System;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
	/// <summary>
	/// Attribute for the name of the settings thema.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class SettingsThemaNameAttribute : XmlRootAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsThemaNameAttribute"/> class.
		/// </summary>
		/// <param name="themeName">Name of the theme.</param>
		public SettingsThemaNameAttribute(string themeName) : base(themeName)
		{
		}

		/// <summary>
		/// Gets the name of the theme.
		/// </summary>
		/// <value>The name of the theme.</value>
		public string ThemeName
		{
			// The theme name is kept in the ElementName of XmlRootAttribute; an empty one falls
			// back to the class name when read.
			get { return ElementName; }
		}
	}
}
