using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.UI.ControlContainer;
using Autodesk.Takeoff.Common.UI.DockForm;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Core.UI.Dialog;
using Autodesk.Takeoff.Common.UI;

namespace Autodesk.Takeoff.Core.Commands
{
	/// <summary>
	/// Command that shows the About dialog modally over the main window.
	/// </summary>
	internal class AboutCommand : ACommand
	{
		/// <summary>
		/// Constructor to create a new instance
		/// </summary>
		/// <param name="takeoffInstance">The core takeoffInstance which represnets the takeoff application.</param>
		public AboutCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
			// Unlike publishing, this command is enabled as soon as it is created.
			base.Enabled = true;
		}

		public override void DoExecute()
		{
			TakeoffAboutForm takeoffAboutForm = new TakeoffAboutForm();
			takeoffAboutForm.ShowDialog(base.TakeoffInstance.TakeoffForm.Form);
		}
	}
}
