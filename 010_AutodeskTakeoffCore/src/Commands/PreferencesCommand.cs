/*
 * Shows the preference dialog modally over the main form, then raises PreferenceChanged through
 * the core event manager.
 */
using System;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.Core.Commands
{
    class PreferencesCommand : ACommand
    {
        public PreferencesCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
		{
            base.Enabled = true;
		}

		public override void DoExecute()
		{
			Autodesk.Takeoff.Core.Framework.PreferenceDlg dlg = new Autodesk.Takeoff.Core.Framework.PreferenceDlg(base.TakeoffInstance);
            dlg.ShowDialog( base.TakeoffInstance.TakeoffForm.Form);
           
            // The notification is sent whatever the dialog returned, so listeners react even after
            // a cancel.
            base.TakeoffInstance.TakeoffCore.CoreEventManager.Notify<EventArgs>( "PreferenceChanged", EventArgs.Empty );
		}
    }
}
