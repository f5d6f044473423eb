/*
 * Event data carrying the application that finished initializing, fixed at construction and
 * exposed read-only through InitializedApplication; a null argument is kept as null.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ApplicationInitializedEventArgs : EventArgs
    {
        private Application application;

        public ApplicationInitializedEventArgs(Application initializedApplication)
        {
            this.application = null;
            this.application = initializedApplication;
        }

        public Application InitializedApplication
        {
            get
            {
                return this.application;
            }
        }
    }
}
