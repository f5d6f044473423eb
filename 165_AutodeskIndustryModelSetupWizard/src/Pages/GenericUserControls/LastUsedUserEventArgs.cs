using System;

using Autodesk.Map.IM.Data.Provider;

using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard.Pages.GenericUserControls
{
	/// <summary>
	/// 	The user that was chosen last in a <see cref="GenericConnectionIdentifierControl"/>, for the page to remember.
	/// </summary>
	public class LastUsedUserEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LastUsedUserEventArgs"/> class.
		/// </summary>
		/// <param name="lastUsedUser">The chosen user's connection identifier.</param>
		public LastUsedUserEventArgs([NotNull] ConnectionIdentifier lastUsedUser)
		{
			this.LastUsedUser = lastUsedUser;
		}

		/// <summary>
		/// Gets the connection identifier of the user chosen last.
		/// </summary>
		[NotNull]
		public ConnectionIdentifier LastUsedUser { get; private set; }
	}
}
