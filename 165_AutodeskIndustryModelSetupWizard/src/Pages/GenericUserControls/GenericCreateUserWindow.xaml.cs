using System;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Forms.Desktop;

using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard.Pages.GenericUserControls
{
	/// <summary>
	/// 	Asks for the name and password of a user to create. They are set on the given connection
	/// 	identifier, which the caller then creates through its data model handler.
	/// </summary>
	public partial class GenericCreateUserWindow
	{
		private readonly Connection adminConnection;
		private ConnectionProperty userIdentificationConnectionProperty;
		private ConnectionProperty passwordConnectionProperty;

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericCreateUserWindow"/> class.
		/// </summary>
		/// <param name="connectionIdentifier">The identifier of the new user, with its server already set.</param>
		/// <param name="databaseSettings">The database settings the user is created with.</param>
		/// <param name="adminConnection">The administrator's connection, to find out whether the user exists.</param>
		public GenericCreateUserWindow([NotNull] ConnectionIdentifier connectionIdentifier, [NotNull] IDatabaseSettings databaseSettings, [CanBeNull] Connection adminConnection)
		{
			if (connectionIdentifier is null)
			{
				throw new ArgumentNullException("connectionIdentifier");
			}

			this.InitializeComponent();
			this.SelectedConnectionIdentifier = connectionIdentifier;
			this.DatabaseSettings = databaseSettings;
			this.adminConnection = adminConnection;

			// Same scan as the confirm password window: the user-name slot first, then the password.
			foreach (ConnectionProperty connectionProperty in connectionIdentifier.GetConnectionProperties())
			{
				if (connectionProperty.Attributes.UserIdentificator)
				{
					this.userIdentificationConnectionProperty = connectionProperty;
				}
				else if (connectionProperty.Attributes.GuiRepresentation == ConnectionProperty.UiType.PasswordTextBox)
				{
					this.passwordConnectionProperty = connectionProperty;
				}
			}
		}

		/// <summary>
		/// Gets the connection identifier of the new user, with the entered name and password.
		/// </summary>
		[NotNull]
		public ConnectionIdentifier SelectedConnectionIdentifier { get; private set; }

		/// <summary>
		/// Gets the database settings the user is created with.
		/// </summary>
		[NotNull]
		public IDatabaseSettings DatabaseSettings { get; private set; }

		/// <summary>
		/// Handles the Click event of the BtnOk control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void BtnOk_Click([NotNull] object sender, [NotNull] System.Windows.RoutedEventArgs e)
		{
			string userName = this.UserNameTextBox.Text.Trim();
			string password = this.PasswordBox1.Password;
			string error = null;
			if (string.IsNullOrEmpty(userName))
			{
				error = Properties.Resources.PleaseEnterUsername;
			}
			else if (string.IsNullOrEmpty(password))
			{
				error = Properties.Resources.PleaseEnterPassword;
			}
			else if (!string.Equals(password, this.PasswordBox2.Password, StringComparison.Ordinal))
			{
				error = Properties.Resources.PasswordConfirmationFailed;
			}
			else
			{
				bool exists, locked, passwordExpired;
				DataModelFactory.GetInstance(this.SelectedConnectionIdentifier.DatabaseType).CreateDatabaseInformation()
					.SystemUserStatus(this.adminConnection, userName, out exists, out locked, out passwordExpired);
				if (exists)
				{
					error = Properties.Resources.TheSpecifiedUserAlreadyExists;
				}
			}

			if (error != null)
			{
				TaskDialog.Show(error, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error);
				return;
			}

			if (this.userIdentificationConnectionProperty != null)
			{
				this.userIdentificationConnectionProperty.Value = userName;
			}

			if (this.passwordConnectionProperty != null)
			{
				this.passwordConnectionProperty.Value = password;
			}

			this.DialogResult = true;
		}
	}
}
