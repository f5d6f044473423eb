using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Map.IM.Data.Provider;

using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard.Pages.GenericUserControls
{
	/// <summary>
	/// 	Lets the user choose one of the main users of the wizard's data object (its DataContext)
	/// 	in a combo box, and tells the page which user is chosen.
	/// </summary>
	public partial class GenericConnectionIdentifierControl
	{
		/// <summary>
		/// The connection identifier of the chosen user.
		/// </summary>
		public static readonly DependencyProperty ConnectionIdentifierProperty =
			DependencyProperty.Register("ConnectionIdentifier", typeof(ConnectionIdentifier), typeof(GenericConnectionIdentifierControl), new UIPropertyMetadata(null));

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericConnectionIdentifierControl"/> class.
		/// </summary>
		public GenericConnectionIdentifierControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Raised when another user was chosen; <see cref="ConnectionIdentifier"/> then holds it.
		/// </summary>
		public event EventHandler ConnectionPropertyUpdate;

		/// <summary>
		/// Raised when another user was chosen, for the page to remember it.
		/// </summary>
		public event EventHandler<LastUsedUserEventArgs> LastUsedUserUpdate;

		/// <summary>
		/// Gets or sets the connection identifier of the chosen user.
		/// </summary>
		[CanBeNull]
		public ConnectionIdentifier ConnectionIdentifier
		{
			get => (ConnectionIdentifier)this.GetValue(ConnectionIdentifierProperty);
			set => this.SetValue(ConnectionIdentifierProperty, value);
		}

		/// <summary>
		/// Fills the combo box with the data object's main users and listens to its selection.
		/// </summary>
		public void BuildGenericUI()
		{
			this.RemoveEventHandler();
			this.UserComboBox.DisplayMemberPath = nameof(ConnectionIdentifier.SafeConnectionString);
			this.UserComboBox.ItemsSource = ((ServerAdministratorDataObject)this.DataContext).AvailableMainUsers;
			this.UserComboBox.IsEnabled = !this.UserComboBox.Items.IsEmpty;
			this.UserComboBox.SelectionChanged += this.UserComboBox_SelectionChanged;
		}

		/// <summary>
		/// Builds the combo box anew, for example once the first user was added to the list.
		/// </summary>
		public void RebuildControl()
		{
			this.BuildGenericUI();
		}

		/// <summary>
		/// Stops listening to the combo box's selection.
		/// </summary>
		public void RemoveEventHandler()
		{
			this.UserComboBox.SelectionChanged -= this.UserComboBox_SelectionChanged;
		}

		/// <summary>
		/// Chooses the user at the given position, if the list has one there.
		/// </summary>
		/// <param name="index">The position in the list.</param>
		public void SetUserComboBoxIndex(int index)
		{
			if (index < this.UserComboBox.Items.Count)
			{
				this.UserComboBox.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Chooses the given user, if the list holds it.
		/// </summary>
		/// <param name="user">The user's connection identifier.</param>
		public void SetUserComboBoxCurrentUser([CanBeNull] ConnectionIdentifier user)
		{
			if (user != null && this.UserComboBox.Items.Contains(user))
			{
				this.UserComboBox.SelectedItem = user;
			}
		}

		/// <summary>
		/// Chooses the user whose connection string is given; if the list holds none, the first user.
		/// </summary>
		/// <param name="lastUsedUser">The <see cref="ConnectionIdentifier.SafeConnectionString"/> of the user.</param>
		public void SetUserComboBoxLastUser([NotNull] string lastUsedUser)
		{
			ConnectionIdentifier user = this.UserComboBox.Items.OfType<ConnectionIdentifier>()
				.FirstOrDefault(item => string.Equals(item.SafeConnectionString, lastUsedUser, StringComparison.OrdinalIgnoreCase));
			if (user != null)
			{
				this.UserComboBox.SelectedItem = user;
			}
			else
			{
				this.SetUserComboBoxIndex(0);
			}
		}

		private void UserComboBox_SelectionChanged([NotNull] object sender, [NotNull] SelectionChangedEventArgs e)
		{
			var user = this.UserComboBox.SelectedItem as ConnectionIdentifier;
			if (user == null)
			{
				return;
			}

			this.ConnectionIdentifier = user;
			this.ConnectionPropertyUpdate?.Invoke(this, EventArgs.Empty);
			this.LastUsedUserUpdate?.Invoke(this, new LastUsedUserEventArgs(user));
		}
	}
}
