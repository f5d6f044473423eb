/*
 * Event data carrying the application that became active, fixed at construction and exposed
 * read-only through ActiveApplication; a null argument is kept as null.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ApplicationActivatedEventArgs : EventArgs
    {
        private Application application;

        public ApplicationActivatedEventArgs(Application activeApplication)
        {
            this.application = null;
            this.application = activeApplication;
        }

        public Application ActiveApplication
        {
            get
            {
                return this.application;
            }
        }
    }
}
