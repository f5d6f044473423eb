/*
 * Passes the user name from the takeoff settings to TakeoffFileImport once the core finishes
 * initialising, and again after every preference change. The PreferenceChanged subscription is
 * made inside the initialisation handler, so ApplyTo only needs to hook TakeoffCoreInitialized.
 */
using Autodesk.Takeoff.Common.Interfaces;
using System;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    internal class UserNameFunctor : IFunctor<ITakeoffCore>
    {
        ITakeoffCore mTakeoffCore;
        private void CoreEventManager_PreferenceChanged(object sender, EventArgs e)
        {
            //set current user name
            String sUserName = mTakeoffCore.TakeoffInstance.TakeoffSettings.UserName;
            TakeoffImportExport.TakeoffFileImport.SetUserName(sUserName);
        }
        private void host_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            String sUserName = mTakeoffCore.TakeoffInstance.TakeoffSettings.UserName;
            TakeoffImportExport.TakeoffFileImport.SetUserName(sUserName);

            // Subscribing here means preference changes made before initialisation are not
            // forwarded.
            mTakeoffCore.CoreEventManager.PreferenceChanged += new EventHandler<EventArgs>(CoreEventManager_PreferenceChanged);
        }
        #region IFunctor<ITakeoffCore> Members

        public void ApplyTo(ITakeoffCore host)
        {
            if (host == null)
                return;
            mTakeoffCore = host;
            host.TakeoffCoreInitialized += new EventHandler(host_TakeoffCoreInitialized);
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host == null)
                return;

            // Removing a handler that was never added is a no-op, so this is harmless if
            // initialisation never happened.
            if (host.CoreEventManager != null)
                host.CoreEventManager.PreferenceChanged -= new EventHandler<EventArgs>(CoreEventManager_PreferenceChanged);

            host.TakeoffCoreInitialized -= new EventHandler(host_TakeoffCoreInitialized);
        }


        #endregion
    }
}
