using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides the possibility to specify whether automatic update should be on or off for the given object.
	/// </summary>
	public interface IUpdateAutomation
	{
		/// <summary>
		/// Gets or sets whether automatic update should be enabled or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if automatic update should be enabled; otherwise, <c>false</c>.
		/// </value>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		bool AutomaticUpdateEnabled { get; set; }
		
		/// <summary>
		/// Occurs when the <see cref="AutomaticUpdateEnabled"/> has changed value.
		/// </summary>
		event EventHandler<EventArgs> AutomaticUpdateChanged;
	}
}
