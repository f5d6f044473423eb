using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using log4net;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Data;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// Provides logic for working with the <see cref="PltMainForm.pnlFooter"/> panel of the application form.
	/// Specifically, this class controls the display, handles clicks and replacement of the various buttons 
	/// that appear at the bottom of the application form and provides the ability
	/// to set or retrieve error messages that should appear in a location near the buttons.
	/// </summary>
	/// <remarks>
	/// This class maintains a reference to the its UI component, <see cref="PltMainForm"/>.
	/// </remarks>
	public class PltFooterController : PltUserControlController<PltMainForm>, IUiErrorProvider
	{
		/// <summary>
		/// Construct a new <see cref="PltFooterController"/> instance.
		/// </summary>
		/// <param name="uiComponent">The <see cref="PltMainForm"/> instance.</param>
		public PltFooterController(PltMainForm uiComponent) : base (uiComponent)
		{			
		}

		/// <summary>
		/// See <see cref="PltUserControlController{TUiComponent}.AttachEvents(bool)" />.
		/// </summary>
		protected override void AttachEvents(bool attach)
		{
			// Attaching assumes a live UI component; detaching tolerates a null one and still
			// reaches the base call below.
			if (attach)
			{
				this.uiComponent.btnCancel.Click += HandleCancelButtonClick;
				this.uiComponent.btnHelp.Click += HandleHelpButtonClick;
			}
			else if (this.uiComponent != null)
			{
				this.uiComponent.btnCancel.Click -= HandleCancelButtonClick;

				// Clear (without deleting controls) to cleanup button-specific event
				// handlers before calling the base method to potentially dispose of the
				// UI component.
				Clear(true);
			}
			
			base.AttachEvents(attach);
		}

		/// <summary>
		/// See <see cref="PltUserControlController{TUiComponent}.CanSetActive" />.
		/// </summary>
		public override bool CanSetActive(bool newIsActive)
		{
			// Footer always active whenever containing form is active.
			return true;
		}

		/// <summary>
		/// See <see cref="PltUserControlController{TUiComponent}.OnActiveChanging(ActivationEventArgs)" />.
		/// </summary>
		protected override void OnActiveChanging(ActivationEventArgs eventArgs)
		{
			bool newIsActive = eventArgs.ToActive;
			
			// Cancel is available only when active
			if (!newIsActive)
			{
				// Deactivation disposes every Int32-tagged button and resets lastButtonId. A click
				// not yet copied by PersistUiState is lost, but persistedButtonId is kept.
				Clear();
			}

			// Cancel and Help follow the activation state on both transitions; deactivation also
			// empties the added buttons above.
			this.uiComponent.btnCancel.Enabled = newIsActive;
			this.uiComponent.btnHelp.Enabled = newIsActive;

			base.OnActiveChanging(eventArgs);
		}

		/// <summary>
		/// See <see cref="PltUserControlController{TUiComponent}.PersistUiState" />.
		/// </summary>
		public override void PersistUiState()
		{
			// Transfer lastButtonId to persistedButtonId which persists its value.
			this.persistedButtonId = this.lastButtonId;
		}

		/// <summary>
		/// Raised when a footer non-Cancel button was clicked.
		/// </summary>
		public event EventHandler<ButtonClickedEventArgs> ButtonClicked;

		/// <summary>
		/// If any handlers are registered to the <see cref="ButtonClicked"/> event,
		/// raises the event just before the associated footer non-Cancel button click.
		/// </summary>
		/// <param name="eventArgs">The event arguments.</param>
		private void OnButtonClicked(ButtonClickedEventArgs eventArgs) 
		{
			// Record the BtnId for persistence if needed.
			this.lastButtonId = eventArgs.BtnId;
			// lastButtonId is recorded above even when nobody subscribes, so PersistUiState still
			// sees the click.
			if (this.ButtonClicked != null) 
			{
				this.ButtonClicked(this, eventArgs);
			}
		}

		/// <summary>
		/// Raised when the footer Cancel button was clicked.
		/// </summary>
		public event EventHandler CancelButtonClicked;
		
		/// <summary>
		/// If any handlers are registered to the <see cref="CancelButtonClicked"/> event,
		/// raises the event just before the associated cancel button click.
		/// </summary>
		/// <param name="eventArgs">The event arguments.</param>
		private void OnCancelButtonClicked(EventArgs eventArgs)
		{
			if (this.CancelButtonClicked != null)
				this.CancelButtonClicked(this, eventArgs);
		}

		/// <summary>
		/// Gets the button identifier of the last clicked button.
		/// Note that by "last clicked", we mean just prior to the last call
		/// to <see cref="PltFooterController.PersistUiState" />.
		/// </summary>
		public int PersistentButtonId
		{ 
			// Int32.MinValue until a click is persisted. It returns to that value after a persist
			// if no click happened since the last Clear.
			get { return this.persistedButtonId; }
		}

		/// <summary>
		/// Gets or sets whether the Cancel button is visible on the form.
		/// </summary>
		/// <value>
		/// A value of <c>true</c> indicates that the Cancel button is visible, <c>false</c>
		/// indicates that it is not.
		/// </value>
		public bool ShowCancelButton
		{
			get
			{
				return this.uiComponent.btnCancel.Visible;
			}
			set
			{
				// Hiding keeps Cancel in pnlFooter, so it still sets the InsertButton position and
				// is still resized by DefaultButtonSize.
				this.uiComponent.btnCancel.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the help context ID that is passed to the host Map|IM application
		/// when the Help button is clicked.	
		/// </summary>
		/// <value>
		/// A value of <c>null</c> indicates that the help button is not visible on the form.
		/// Set a non-<c>null</c> value to make the Help button visible and to specify the help
		/// context ID that is passed to the Map|IM Application.ShowHelp method when the Help
		/// button is clicked.
		/// </value>
		public string HelpContextId
		{
			get
			{
				return this.helpContextId;
			}
			set
			{
				this.helpContextId = value;
				// An empty string hides Help just like null, and HandleHelpButtonClick ignores it.
				this.uiComponent.btnHelp.Visible = !string.IsNullOrEmpty(value);
			}
		}

		/// <summary>
		/// Gets or sets the default size of the buttons present in the footer. 
		/// </summary>
		/// <value>
		/// Since the Cancel button is the only button that is present by default in the footer,
		/// setting this size refers to a size to apply to all of the buttons currently present
		/// in the footer.  All of the buttons will be resized, not just the Cancel button.
		/// </value>
		public Size DefaultButtonSize
		{
			get
			{
				// pnlFooter is a standard container, so we will consider the
				// default size to be the same as the Cancel button size.
				return this.uiComponent.btnCancel.Size;	
			}
			set
			{
				// Set the size of all of the buttons present in the 
				// footer's container.
				foreach (Control ctrl in uiComponent.pnlFooter.Controls)
				{
					// Every control in pnlFooter is resized, including Cancel. Buttons added later
					// copy btnCancel.Size, so they pick up the new size too.
					ctrl.Size = value;
				}
			}
		}

		/// <summary>
		/// See <see cref="IUiErrorProvider.GetError()" />.
		/// </summary>
		public string GetError()
		{
			if (this.lastErrorHost == null)
			{
				// null means no badge has been shown since the last clear; once a host is set, the
				// result is never null.
				return null;
			}
			
			ErrorProvider errorProvider = this.uiComponent.formErrorProvider;
			return errorProvider.GetError(this.lastErrorHost) ?? string.Empty;
		}

		/// <summary>
		/// See <see cref="IUiErrorProvider.ShowError(string)" />.
		/// </summary>
		public void ShowError(string errorMessage)
		{
			PltMainForm mainForm = uiComponent;
			ErrorProvider errorProvider = mainForm.formErrorProvider;

			if (this.lastErrorHost != null)
			{
				// The host may already have left pnlFooter or been disposed. The badge is only
				// cleared on a live host still in the panel, but the reference is dropped either
				// way.
				if (!this.lastErrorHost.IsDisposed && 
					-1 != mainForm.pnlFooter.Controls.IndexOf(this.lastErrorHost))
				{
					// One-off handler that is no longer needed.
					errorProvider.SetError(this.lastErrorHost, null);
				}

				this.lastErrorHost = null;
			}

			// A non-empty message needs at least one control in pnlFooter. The host below is taken
			// at index Count - 1, and an empty panel throws.
			if (string.IsNullOrEmpty(errorMessage))
			{
				// Clearing handled by above code.
				return;
			}

			// The error host just needs to be a control object, since the error
			// provider adorns the item it decorates with an error badge.
			// Go with the last control object of the footer, and left-align the badge.
			this.lastErrorHost = mainForm.pnlFooter.Controls[mainForm.pnlFooter.Controls.Count - 1];

			errorProvider.SetIconAlignment(
				this.lastErrorHost, ErrorIconAlignment.MiddleLeft);
			errorProvider.SetError(this.lastErrorHost, errorMessage);		
		}

		/// <summary>
		/// Performs a Cancel click on the main form.
		/// </summary>
		public void PerformCancelClick()
		{
			// Button.PerformClick does nothing while Cancel is disabled or hidden. In that case no
			// CancelButtonClicked is raised, either when inactive or when ShowCancelButton is
			// false.
			uiComponent.btnCancel.PerformClick();
		}

		/// <summary>
		/// Performs a click on the Button identified by <paramref name="btnId"/>.
		/// </summary>
		/// <param name="btnId">The identifier of the Button.</param>
		public void PerformClick(int btnId)
		{
			// Raises ButtonClicked and records btnId even when no button with that id is shown, or
			// when it is disabled.
			OnButtonClicked(new ButtonClickedEventArgs(btnId));
		}

		/// <summary>
		/// Clears the collection of Buttons from the footer and clears
		/// any other stored state.
		/// </summary>
		public void Clear()
		{
			Clear(false);
		}

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Button"/> whose button identifier
		/// matches the supplied <paramref name="btnId"/>.
		/// </summary>
		/// <remarks>
		/// <see cref="PltFooterController.PersistentButtonId" /> property value can be passed as
		/// a <paramref name="btnId" />.
		/// </remarks>
		public Button this[int btnId]
		{
			get
			{
				// Linear scan in control order: the first match wins and null means absent.
				// AddButton keeps ids unique.
				foreach (Control ctrl in this.uiComponent.pnlFooter.Controls)
				{
					Button footerButton;
					int thatBtnId;
					
					if (IsFooterButton(ctrl, out footerButton, out thatBtnId) && 
						thatBtnId == btnId)
					{
						return footerButton;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets an enumerable collection of the displayed buttons.
		/// </summary>
		public IEnumerable<Button> GetButtons()
		{
			// Lazy: the panel's collection is walked as the caller enumerates. Do not add or
			// remove footer buttons mid-enumeration; Clear copies the list first for that reason.
			foreach (Control ctrl in this.uiComponent.pnlFooter.Controls)
			{
				Button footerButton;
				int btnId;
				
				if (IsFooterButton(ctrl, out footerButton, out btnId))
				{
					yield return footerButton;
				}
			}
		}

		/// <summary>
		/// Gets an enumerable collection of associated id and text values 
		/// for the displayed buttons.
		/// </summary>
		public IEnumerable<KeyValuePair<int, string>> GetButtonDefinitions()
		{
			foreach (Button footerButton in GetButtons())
			{
				// The cast holds because GetButtons only yields buttons whose Tag is an Int32.
				yield return new KeyValuePair<int, string>(
					(int)footerButton.Tag, footerButton.Text);
			}
		}

		/// <summary>
		/// Adds a button labeled with a Text of <paramref name="buttonText"/> associated to
		/// a button id <paramref name="btnId"/> to the existing buttons displayed.
		/// </summary>
		/// <param name="btnId">The button id associated to the button being added.</param>
		/// <param name="buttonText">The text to display in the button.</param>
		/// <remarks>
		/// <para>
		/// When a button is added, any stored error message will be cleared because the button
		/// visual state could be about to change enough to invalidate the presentation location.
		/// </para>
		/// </remarks>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="buttonText" /> is null or an empty string.
		/// </exception>
		public Button AddButton(int btnId, string buttonText)
		{
			if (string.IsNullOrEmpty(buttonText))
			{
				throw new ArgumentException(
					"Parameter must not be an empty string", "buttonText");
			}

			// Clear a stored error message because the button layout may change 
			// significantly in a manner that isn't pretty.  On the other hand, the
			// client can implement an error message sharing/memory policy that makes
			// sense in their scenario, e.g. if the OK button remains the same.  This
			// could be tricky to implement though because traversing the InsertButton
			// and RemoveButton paths muddies a simple strategy like this.

			ShowError(null);

			// An existing id keeps its position and size and only its text changes;
			// UiContentChanged is not raised, though the error was already cleared above.
			Button createdButton = this[btnId];
			if (createdButton != null)
			{
				// If the button already exists, just reapply the button text.
				createdButton.Text = buttonText;
				return createdButton;
			}

			// Create a new Button to be added to the Footer panel's button collection.
			// Size/MinimumSize are required for placement to work properly.  Otherwise,
			// the inserted button's size will default to MinimumSize into which the 
			// properties will be copied.
			// The remaining button properties are set for simplicity's sake.

			createdButton = new Button
			{
				// Size work around (see Size/MinimumSize note above).
				Size = uiComponent.btnCancel.Size,
				MinimumSize = uiComponent.btnCancel.MinimumSize,

				AutoSize = true,
				Anchor = uiComponent.btnCancel.Anchor,
				Margin = uiComponent.btnCancel.Margin,
				Padding = uiComponent.btnCancel.Padding,

				Text = buttonText,
				Tag = btnId
			};

			// Wire-up the button Click handler.
			createdButton.Click += HandleFooterButtonClick;

			// New buttons are appended at the end of pnlFooter.Controls; the InsertButton
			// overloads move them afterwards.
			this.uiComponent.pnlFooter.Controls.Add(createdButton);

			OnUiContentChanged(new EventArgs());
			return createdButton;
		}

		/// <summary>
		/// Inserts a button labeled with a Text of <paramref name="buttonText"/> associated to
		/// a button id <paramref name="btnId"/> in the first position of the existing buttons 
		/// displayed.
		/// </summary>
		/// <param name="btnId">The button id associated to the button being inserted.</param>
		/// <param name="buttonText">The text to display in the button.</param>
		/// <remarks>
		/// <para>
		/// When a button is added, any stored error message will be cleared because the button
		/// visual state could be about to change enough to invalidate the presentation location.
		/// </para>
		/// </remarks>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="buttonText" /> is null or an empty string.
		/// </exception>
		public Button InsertButton(int btnId, string buttonText)
		{
			if (string.IsNullOrEmpty(buttonText))
			{
				throw new ArgumentException(
					"Parameter must not be an empty string", "buttonText");
			}

			// Example: with Controls [Cancel, OK], adding Apply gives [Cancel, OK, Apply], and
			// moving it to Cancel's index 0 gives [Apply, Cancel, OK]. An id already present is
			// moved the same way with its text updated.
			Button btn = AddButton(btnId, buttonText);

			// The Cancel button is the first control added to the footer panel's controls,
			// which displays at the far right of the bottom of the form.  New buttons just need
			// to be added before, and will arrange themselves accordingly.
			this.uiComponent.pnlFooter.Controls.SetChildIndex(btn, 
				this.uiComponent.pnlFooter.Controls.IndexOf(this.uiComponent.btnCancel));

			return btn;
		}

		/// <summary>
		/// Inserts a button labeled with a Text of <paramref name="buttonText"/> associated to
		/// a button id <paramref name="btnId"/> to the existing buttons displayed before
		/// the button identified by <paramref name="existingButtonId"/>.
		/// </summary>
		/// <param name="existingButtonId">The button id of the button before which the new button is placed.</param>
		/// <param name="btnId">The button id associated to the button being inserted.</param>
		/// <param name="buttonText">The text to display in the button.</param>
		/// <remarks>
		/// <para>
		/// When a button is added, any stored error message will be cleared because the button
		/// visual state could be about to change enough to invalidate the presentation location.
		/// </para>
		/// </remarks>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="buttonText" /> is null or an empty string.
		/// </exception>
		public Button InsertButton(int existingButtonId, int btnId, string buttonText)
		{
			if (string.IsNullOrEmpty(buttonText))
			{
				throw new ArgumentException(
					"Parameter must not be an empty string", "buttonText");
			}

			// Add the new button first (ends up at the end of the footer's
			// control collection)
			Button addedButton = AddButton(btnId, buttonText);

			// Place it before the existing button.
			Button existingButton = this[existingButtonId];
			// If existingButtonId is absent, the new button stays at the end where AddButton put
			// it.
			if(existingButton != null)
			{
				this.uiComponent.pnlFooter.Controls.SetChildIndex(addedButton,
					this.uiComponent.pnlFooter.Controls.IndexOf(existingButton));
			}

			return addedButton;
		}

		/// <summary>
		/// Removes the button identified by <paramref name="btnId"/> from the existing
		/// buttons displayed.
		/// </summary>
		/// <param name="btnId">The button id of the button to remove.</param>
		/// <remarks>
		/// <para>
		/// If the button isn't present, the method simply does nothing
		/// </para>
		/// <para>
		/// When a button is removed, any stored error message will be cleared because the button
		/// visual state could be about to change enough to invalidate the presentation location.
		/// </para>
		/// </remarks>
		public void RemoveButton(int btnId)
		{
			// Cleared even when btnId is absent and nothing else changes.
			ShowError(null);

			Button removableButton = this[btnId];
			if (removableButton == null)
			{
				return;
			}

			// The badge was cleared above and the handler is detached here before disposal, so
			// neither refers to the disposed button. Callers' references to it become unusable.
			removableButton.Click -= HandleFooterButtonClick;

			this.uiComponent.pnlFooter.Controls.Remove(removableButton);
			removableButton.Dispose();
		}

		/// <summary>
		/// Replaces an existing button with an ID <paramref name="existingButtonId" /> with
		/// a new button with an ID <paramref name="newButtonId" /> and the 
		/// text <paramref name="newButtonText" />.
		/// </summary>
		/// <param name="existingButtonId">The ID of the existing button to replace.</param>
		/// <param name="newButtonId">The ID of the button that will replace the existing button.</param>
		/// <param name="newButtonText">The text displayed by the replacement button that will be
		/// added to the footer region.</param>
		/// <remarks>
		/// <para>
		/// If the existing button isn't present, then the replacement button will be added.
		/// Callers that are modifying the button layout should also call <see cref="ShowError" />
		/// at an appropriate point.
		/// </para>
		/// </remarks>
		public void ReplaceButton(
			int existingButtonId, int newButtonId, string newButtonText)
		{
			if (string.IsNullOrEmpty(newButtonText))
			{
				throw new ArgumentException(
					"Parameter must not be an empty string", "newButtonText");
			}

			Button removableButton = this[existingButtonId];
			if (removableButton != null)
			{
				// Found the old button. InsertButton clears error.
				InsertButton(existingButtonId, newButtonId, newButtonText);
				RemoveButton(existingButtonId);
			}
			else
			{
				// Nothing to replace.  AddButton clears error.
				AddButton(newButtonId, newButtonText);
			}
		}

		private void HandleFooterButtonClick(object sender, EventArgs e)
		{
			Button footerButton;
			int btnId;
			// Senders without an Int32 Tag are ignored.
			if (IsFooterButton(sender, out footerButton, out btnId))
			{
				OnButtonClicked(new ButtonClickedEventArgs(btnId));
			}
		}

		private void HandleCancelButtonClick(object sender, EventArgs e)
		{
			OnCancelButtonClicked(new EventArgs());
		}

		/// <summary>
		/// Handles the event raised when the Help button is clicked.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="eventArgs">Click event arguments.</param>
		/// <remarks>
		/// <para>
		/// Shows a help topic identified by the <see cref="HelpContextId" /> property.
		/// </para>
		/// <para>
		/// Nothing is shown if no <see cref="HelpContextId" /> is set.
		/// </para>
		/// </remarks>
		private void HandleHelpButtonClick(object sender, EventArgs eventArgs)
		{
			if(string.IsNullOrEmpty(this.helpContextId))
			{
				return;
			}

			IPlotConnection plotConnection = this.uiComponent.Connection;

			Autodesk.Map.IM.Forms.Application forms = null;
			// Help goes to the connection document's application first, then Application.Active,
			// then ApplicationDesktop.
			if(plotConnection != null && plotConnection.Document != null)
			{
				forms = plotConnection.Document.ApplicationObject;
			}

			if (forms == null)
			{
				forms = Autodesk.Map.IM.Forms.Application.Active;
			}

			// Try to show using the active Map|IM application.
			if(forms != null)
			{
				forms.ShowHelp(this.helpContextId);
				return;
			}

			// Use last resort shared application.
			ApplicationDesktop.ShowHelp(this.helpContextId);
		}

		private bool IsFooterButton(object controlObject)
		{
			Button footerButton;
			int btnId;
			return IsFooterButton(controlObject, out footerButton, out btnId);
		}

		private bool IsFooterButton(object controlObject, 
			out Button footerButton, out int btnId)
		{
			btnId = System.Int32.MinValue;
			footerButton = controlObject as Button;
			// Only a Button whose Tag holds a boxed Int32 counts as a footer button, which is how
			// AddButton tags its buttons. Otherwise btnId stays Int32.MinValue.
			if (footerButton == null || footerButton.Tag == null ||
				!(footerButton.Tag is Int32))
			{
				return false;
			}

			btnId = (Int32)footerButton.Tag;
			return true;
		}

		private void Clear(bool detachHandlersOnly)
		{
			// Clear a stored error message if any
			ShowError(null);
			// Only the last click is reset; persistedButtonId survives, so PersistentButtonId
			// keeps its value across deactivation.
			this.lastButtonId = System.Int32.MinValue;

			PltMainForm mainForm = this.uiComponent;

			// Materialize list to avoid issue with iteration when 
			// footer controls collection changes.
			List<Button> footerButtons = new List<Button>();
			foreach (Control ctrl in mainForm.pnlFooter.Controls)
			{
				Button footerButton;
				int btnId;
				if (IsFooterButton(ctrl, out footerButton, out btnId))
				{
					footerButtons.Add(footerButton);
				}
			}

			foreach (Button footerButton in footerButtons)
			{
				footerButton.Click -= HandleFooterButtonClick;
				// With detachHandlersOnly the buttons stay in pnlFooter without their Click
				// handler; otherwise they are removed and disposed here. UiContentChanged is not
				// raised in either case.
				if (!detachHandlersOnly)
				{
					this.uiComponent.pnlFooter.Controls.Remove(footerButton);
					footerButton.Dispose();
				}
			}
		}

		#region Members
		private string helpContextId;

		private Control lastErrorHost;

		/// <summary>
		/// Int32.MinValue means no click recorded; a button added with that id cannot be told apart
		/// from none.
		/// </summary>
		private int lastButtonId = System.Int32.MinValue;

		// Intended to be persisted between the activation cycles.
		private int persistedButtonId = System.Int32.MinValue;
		#endregion
	}
}
