using System;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
	/// <summary>
	/// Attribute for a dependency item.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class SettingsDependencyAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsDependencyAttribute"/> class.
		/// </summary>
		/// <param name="dependency">The settings dependency.</param>
		public SettingsDependencyAttribute(Dependency dependency)
		{
			// Overrides the dependency passed to LoadSettings or Save for this property only, on
			// both load and save.
			Dependency = dependency;
		}

		/// <summary>
		/// Gets the dependency item.
		/// </summary>
		/// <value>The dependency.</value>
		public Dependency Dependency
		{
			get; private set;
		}
	}
}
