using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// Provides <see cref="PltFooterButtonCleaner"/> objects.
	/// </summary>
	public class PltFooterButtonCleaner : IDisposable
	{
		#region Members
		private List<KeyValuePair<int, string>> newButtons;
		private bool disposed = false;
		private bool newShowCancel;
		private PltFooterController footerController;
		/// <summary>
		/// One pending cleaner at a time. The slot is released only in Dispose, so a cleaner that
		/// is never disposed is returned by every later CreateFooterButtonCleaner.
		/// </summary>
		private static PltFooterButtonCleaner currentCleaner;
		#endregion

		private PltFooterButtonCleaner(PltFooterController footerController)
		{
			this.footerController = footerController;
			// Captured once, so Dispose rebuilds if ShowCancelButton changes while the cleaner is
			// open.
			this.newShowCancel = this.footerController.ShowCancelButton;
			this.newButtons = new List<KeyValuePair<int, string>>();
		}

		/// <summary>
		/// Creates a <see cref="PltFooterButtonCleaner"/>.
		/// </summary>
		/// <param name="footerController">
		/// The <see cref="PltFooterController"/> where changes should be performed.
		/// </param>
		public static PltFooterButtonCleaner CreateFooterButtonCleaner(
			PltFooterController footerController)
		{
			if (footerController == null)
			{
				throw new ArgumentNullException("footerController");
			}

			// While a cleaner is pending, it is returned as is and this footerController argument
			// is ignored.
			if(currentCleaner == null)
			{
				PltFooterButtonCleaner cleaner = new PltFooterButtonCleaner(footerController);
				currentCleaner = cleaner;
			}			
			
			return currentCleaner;
		}

		/// <summary>
		/// Adds a button with the specified <paramref name="btnId"/>
		/// and <paramref name="buttonText"/>.
		/// </summary>
		/// <param name="btnId">The id of the button to add.</param>
		/// <param name="buttonText">The text of the button to add.</param>
		public void AddButton(int btnId, string buttonText)
		{
			if (buttonText == null)
			{
				throw new ArgumentNullException("buttonText");
			}
			if (buttonText.Length == 0)
			{
				throw new ArgumentException(
					"Parameter must not be an empty string", "buttonText");
			}
			// Order is kept and duplicates are allowed; on rebuild a repeated id reuses the first
			// button, and its last text wins.
			this.newButtons.Add(new KeyValuePair<int, string>(btnId, buttonText));
		}
		
		/// <summary>
		/// Sees if the added buttons are different from the ones
		/// in the footer controller. And if deemed different, changes
		/// the footer to match the added buttons.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}

			// Rebuild when Cancel visibility changed, when a pair at the same position differs in
			// id or case-sensitive text, or when the counts differ. Example: footer
			// (1,OK),(2,Apply) against requested (1,OK) sets allButtonsProcessed.
			bool cleanFooter = this.footerController.ShowCancelButton != this.newShowCancel;
			if (!cleanFooter)
			{
				bool changedButtonPresent = false;
				bool allButtonsProcessed = false;
				int newButtonIndex = 0;
				IEnumerator<KeyValuePair<int, string>> oldButtons =
					this.footerController.GetButtonDefinitions().GetEnumerator();
				while (oldButtons.MoveNext())
				{
					KeyValuePair<int, string> oldButton = oldButtons.Current;

					if(newButtonIndex >= this.newButtons.Count)
					{
						allButtonsProcessed = true;
						break;
					}

					KeyValuePair<int, string> newButton = this.newButtons[newButtonIndex];

					if (newButton.Key != oldButton.Key ||
						!newButton.Value.Equals(oldButton.Value))
					{
						changedButtonPresent = true;
						break;
					}

					newButtonIndex++;
				}

				// False when the loop ran out of footer buttons. Then a shorter footer shows as
				// newButtonIndex below the requested count, e.g. 1 of 2.
				bool createdButtonsLeft = oldButtons.MoveNext();
				cleanFooter = changedButtonPresent ||
					allButtonsProcessed ||
					(!createdButtonsLeft && newButtonIndex != this.newButtons.Count);
			}

			if (cleanFooter)
			{
				// Clear disposes the old buttons and resets the last click before the requested
				// set is added in order.
				this.footerController.Clear();
				foreach (KeyValuePair<int, string> newButton in this.newButtons)
				{
					this.footerController.AddButton(newButton.Key, newButton.Value);
				}
			}

			// Frees the shared slot so the next CreateFooterButtonCleaner builds a new one; the
			// disposed flag makes later calls do nothing.
			currentCleaner = null;

			this.disposed = true;
			GC.SuppressFinalize(this);
		}
		
		~PltFooterButtonCleaner()
		{
		}
	}
}
