/*
 * Event data for a button click carrying the button's id, where any handler can call SetHandled to
 * mark it consumed; the flag never resets to false.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Plot.Components {
	public class ButtonClickedEventArgs : EventArgs {
		private int btnId;
		private bool handled;

		public ButtonClickedEventArgs(int btnId) {
			this.btnId = btnId;
		}

		public void SetHandled() {
			handled = true;
		}

		public bool Handled {
			get {
				return handled;
			}
		}

		public int BtnId {
			get {
				return btnId;
			}
		}
	}
}
