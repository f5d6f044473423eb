using System;

using Autodesk.IndustryModelSetup.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools.DataValidation;

using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard.Pages.GenericUserControls
{
	/// <summary>
	/// 	Interaction logic for ConfirmPasswordWindow.xaml
	/// </summary>
	public partial class ConfirmPasswordWindow
	{
		private readonly ConnectionIdentifier connectionIdentifier;
		private ConnectionProperty userIdentificationConnectionProperty;
		private ConnectionProperty passwordConnectionProperty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfirmPasswordWindow"/> class.
		/// </summary>
		[Obsolete("This constructor is only for the WPF designer. Use the other constructor instead.", true)]
		public ConfirmPasswordWindow()
		{
			// Loading the user name is wired here as well, so a designer-built window fills its
			// box the same way.
			this.InitializeComponent();
			Loaded += this.ConfirmPasswordWindow_Loaded;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfirmPasswordWindow"/> class.
		/// </summary>
		/// <param name="connectionIdentifier">The connection connectionIdentifier.</param>
		/// <exception cref="ArgumentNullException">connectionIdentifier</exception>
		/// <exception cref="ArgumentException">The connectionIdentifier doesn't contain a password field.;connectionIdentifier</exception>
		public ConfirmPasswordWindow([NotNull] ConnectionIdentifier connectionIdentifier)
		{
			if (connectionIdentifier is null)
			{
				throw new ArgumentNullException("connectionIdentifier");
			}

			this.InitializeComponent();
			Loaded += this.ConfirmPasswordWindow_Loaded;

			// Work on a copy so that setting or clearing the password here never changes the
			// identifier the caller passed in.
			this.connectionIdentifier = connectionIdentifier.Clone();
			this.GetConnectionProperties();

			// This check depends on the scan above, so it must stay after it; every later member
			// may assume the password property is set.
			if (this.passwordConnectionProperty is null)
			{
				throw new ArgumentException("The connectionIdentifier doesn't contain a password field.", "connectionIdentifier");
			}
		}

		/// <summary>
		/// Gets the connection properties.
		/// </summary>
		private void GetConnectionProperties()
		{
			// Each property goes to the user-name slot or the password slot, never both, because
			// the user flag is checked first. If several match, the last one wins.
			foreach (ConnectionProperty connectionProperty in ConnectionIdentifier.GetConnectionProperties())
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
		/// Gets the password.
		/// </summary>
		/// <value>The password.</value>
		[CanBeNull]
		internal string Password => this.passwordConnectionProperty.Value;

		/// <summary>
		/// Gets the connection connectionIdentifier.
		/// </summary>
		/// <value>The connection connectionIdentifier.</value>
		[NotNull]
		public ConnectionIdentifier ConnectionIdentifier => this.connectionIdentifier;

		private void ConfirmPasswordWindow_Loaded([NotNull] object sender, [NotNull] System.Windows.RoutedEventArgs e)
		{
			string username;
			if (this.userIdentificationConnectionProperty is not null)
			{
				username = this.userIdentificationConnectionProperty.Value;
			}
			else
			{
				// Falls back to the short connection string when no property identifies the user,
				// so the box is never left blank for that reason.
				username = this.ConnectionIdentifier.ShortConnectionString;
			}

			this.UserNameTextBox.Text = username;
		}

		/// <summary>
		/// Handles the Click event of the BtnOk control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void BtnOk_Click([NotNull] object sender, [NotNull] System.Windows.RoutedEventArgs e)
		{
			// Both boxes must be non-empty and match exactly, including case. Otherwise the
			// password is cleared and an error is shown.
			string passwordField = this.PasswordBox1.Password;
			string passwordConfirm = this.PasswordBox2.Password;

			//Password check
			if (!string.IsNullOrEmpty(passwordField) && !string.IsNullOrEmpty(passwordConfirm) && string.Equals(passwordField, passwordConfirm, StringComparison.Ordinal))
			{
				//password check
				this.passwordConnectionProperty.Value = passwordField;
				// Validating the identifier is what tries the connection with the entered
				// password; only a valid result closes the dialog.
				ValidationBase validation = DynamicValidationBaseNotifyWrapper.Create(this.connectionIdentifier);
				if (validation.IsValid)
				{
					// Setting DialogResult closes the modal window and reports success to the
					// caller.
					this.DialogResult = true;
					return;
				}
			}

			//password check failed
			this.passwordConnectionProperty.Value = null;
			TaskDialog.Show(
				Properties.Resources.PasswordCheckFailed,
				ProductInfo.CurrentProductName,
				TaskDialogButtons.OK,
				Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error);
		}
	}
}
