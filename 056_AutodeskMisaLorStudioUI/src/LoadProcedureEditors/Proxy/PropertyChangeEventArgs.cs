using System;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
	#region PropertyChangeEventArgs interface
	/// <summary>
	/// Supplies information about the name and value of the updated property. 
	/// </summary>
	public class PropertyChangeEventArgs : EventArgs
	{
		private string name;
		private object newValue;
	    
		/// <summary>
		/// Initializes a new instance of the PropertyChangeEventArgs class.
		/// </summary>
		public PropertyChangeEventArgs(string name, object newValue)
		{
			this.name = name;
			this.newValue = newValue;
		}

		/// <summary>
		/// Gets the name of the property that was updated.
		/// <value>The name of the property that was updated.</value>
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}


		/// <summary>
		/// Gets the new value of the updated property.
		/// <value>The new value of the updated property.</value>
		/// </summary>
		public object NewValue
		{
			get
			{
				return this.newValue;
			}
		}
	}
	#endregion    
}
