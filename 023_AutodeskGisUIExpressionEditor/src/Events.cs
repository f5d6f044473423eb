using System;

namespace Autodesk.Gis.UI.ExpressionEditor{
	/// <summary>
	/// Carries a name and a sub-key for a selection action; both are kept exactly as passed.
	/// </summary>
	class SelectActionEventArgs : EventArgs{
		private string name, subKey;

		public SelectActionEventArgs(string name, string subKey){
			this.name = name;
			this.subKey = subKey;
		}

		public string Name{
			get{
				return name;
			}
		}

		public string SubKey{
			get{
				return subKey;
			}
		}
	}

	/// <summary>
	/// Provides data for ItemClicked event.
	/// </summary>
	class ItemClickedEventArgs : EventArgs{
		private string actionTag;

		/// <summary>
		/// Initializes a new instance of the ItemClickedEventArgs with an actionTag.
		/// </summary>
		/// <param name="actionTag">The actionTag of ItemClickedEventArgs.</param>
		public ItemClickedEventArgs(string actionTag){
			// The tag is stored as given, null included.
			this.actionTag = actionTag;
		}

		/// <summary>
		/// Gets the action tag.
		/// </summary>
		/// <value>The action tag.</value>
		public string ActionTag
		{
			get{return actionTag;}
		}
	}

	/// <summary>
	/// Provides data for ItemSelected event.
	/// </summary>
	class ItemSelectedEventArgs : EventArgs{
		private ExpressionItemType type;

		/// <summary>
		/// Initializes a new instance of the ItemSelectedEventArgs.
		/// </summary>
		public ItemSelectedEventArgs(ExpressionItemType type){
			// Carries the ExpressionItemType of the item that was picked.
			this.type = type;
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public ExpressionItemType Type{
			get{return type;}
		}
	}

	/// <summary>
	/// Provides data for PanelState event.
	/// </summary>
	class PanelStateEventArgs : EventArgs{
		private PanelState panelState;

		/// <summary>
		/// Initializes a new instance of the PanelStateEventArgs.
		/// </summary>
		/// <param name="panelState">The panelState of PanelStateEventArgs.</param>
		public PanelStateEventArgs(PanelState panelState){
			// Carries the PanelState reported to the handlers of the PanelState event.
			this.panelState = panelState;
		}

		/// <summary>
		/// Gets the PanelState.
		/// </summary>
		public PanelState PanelState{
			get{
				return panelState;
			}
		}
	}

	/// <summary>
	/// Lets the editor's host list the classes whose filters the editor checks.
	/// </summary>
	class ActiveClassesEventArgs : EventArgs{
		private System.Collections.ArrayList activeClasses = new System.Collections.ArrayList();

		public System.Collections.ArrayList ActiveClasses{
			get{
				return activeClasses;
			}
		}
	}

	/// <summary>
	/// Tells the editor's host the outcome of a check, with the classes that failed first.
	/// </summary>
	class VerifyResultEventArgs : EventArgs{
		private bool verifyFailed;
		private System.Collections.ArrayList activeClasses;

		public VerifyResultEventArgs(bool verifyFailed, System.Collections.ArrayList activeClasses){
			this.verifyFailed = verifyFailed;
			this.activeClasses = activeClasses;
		}

		public bool VerifyFailed{
			get{
				return verifyFailed;
			}
		}

		public System.Collections.ArrayList ActiveClasses{
			get{
				return activeClasses;
			}
		}
	}
}
