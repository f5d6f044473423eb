/*
 * Registers a new Settings instance as the application's ISettings service on load, but only when
 * no such service exists; it keeps the instance if registration succeeds and disposes it
 * otherwise. On unload, it deregisters the service only if the registry still returns that same
 * instance, so a service from another provider is left in place.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;
using System;

namespace Autodesk.Map.IM.Display.Settings
{
    /// <summary>
    /// This implements the standard display settings service.
    /// </summary>
    public class SettingsPlugIn : ApplicationPlugIn
    {
        #region Private Fields

            /// <summary>
            /// Set only when this plug-in registered the service; null means another provider owns
            /// it or registration failed.
            /// </summary>
            private ISettings settings;

        #endregion

        #region Event Handlers

            public override void OnLoad(object sender, EventArgs e)
            {
                ISettings svc = Application.Services.GetService<ISettings>();
                if (svc == null)
                {
                    svc = new Settings(Application);
                    if (Application.Services.RegisterService(svc, true, false) == ServiceRegistry.RegisterStatus.RegisteredSuccessfully)
                        settings = svc;
                    else
                        svc.Dispose();
                }
            }

            public override void OnUnload(object sender, EventArgs e)
            {
                if (settings != null)
                {
                    ISettings svc = Application.Services.GetService<ISettings>();
                    if (settings == svc)
                    {
                        Application.Services.DeregisterService(svc);
                        settings = null;
                    }
                }
            }

        #endregion
    }
}
