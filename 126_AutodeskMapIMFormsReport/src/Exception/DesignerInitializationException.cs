using Autodesk.Map.IM.Exception;
using System;

namespace Autodesk.Map.IM.Forms.Report.Exception;

// Exception indicating an error during the initialization of the Designer class.
[Serializable()]
public class DesignerInitializationException : IndustryModelException {
	/// <summary>
	/// Only the parameterless and message-only constructors exist; there is no inner-exception
	/// overload.
	/// </summary>
	public DesignerInitializationException() : base() {
	}
	public DesignerInitializationException(string message) : base(message) {
	}
}
