using System;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
	/// <summary>
	/// Exception thrown when an instance has no settings instance.
	/// </summary>
	public class MissingSettingsInstanceException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MissingSettingsInstanceException"/> class.
		/// </summary>
		/// <param name="baseType">The type of the instance without settings.</param>
		public MissingSettingsInstanceException(Type baseType)
			: base(string.Format("The instance of type {0} has no ISettings instance", baseType.FullName))
		{
		}
	}
}
