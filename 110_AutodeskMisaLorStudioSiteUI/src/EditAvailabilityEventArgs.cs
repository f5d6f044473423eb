/*
 * Carries four flags that tell listeners whether cut, copy, paste and delete are currently
 * available. Each flag can be changed after construction, and the parameterless constructor starts
 * all four false.
 */
using System;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	public class EditAvailabilityEventArgs : EventArgs {

		bool cut;
		bool delete;
		bool copy;
		bool paste;

		public bool Cut {
			set {
				this.cut	= value;
			}
			get {
				return cut;
			}
		}

		public bool Delete {
			set {
				this.delete	= value;
			}
			get {
				return delete;
			}
		}
			
		public bool Copy {
			set {
				this.copy	= value;
			}
			get {
				return copy;
			}
		}


		public bool Paste {
			set {
				this.paste	= value;
			}
			get {
				return paste;
			}
		}

		public EditAvailabilityEventArgs() : this(false, false, false, false) {
		}
		
		/// <summary>
		/// Parameters come in the order cut, copy, paste, delete, which differs from the order of
		/// the fields and properties.
		/// </summary>
		public EditAvailabilityEventArgs( 
			bool tocut, 
			bool tocopy, 
			bool topaste,
			bool todelete
		) {
			this.cut		= tocut;
			this.paste		= topaste;
			this.copy		= tocopy;
			this.delete		= todelete;
		}
	}
}
