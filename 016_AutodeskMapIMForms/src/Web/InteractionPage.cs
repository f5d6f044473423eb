using System;
using Autodesk.Map.IM.Forms.Interaction;

namespace Autodesk.Map.IM.Forms.Web
{
    /// <summary>
    /// A web form that support events can override this class
    /// </summary>
    public class InteractionPage : IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Create a new instance of the interaction page.
        /// </summary>
        public InteractionPage()
        {
            disposedValue = false;
        }

        /// <summary>
        /// Render the contents for the interaction link
        /// </summary>
        /// <returns>html code</returns>
        public virtual string Run()
        {
            // The base page renders nothing. Derived pages override Run to return the interaction
            // link's HTML.
            string retval = "";
            return retval;
        }

        /// <summary>
        /// Releases the resources of the page.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // No resources are held at this level, so derived classes override this for their own
            // cleanup. The flag is set on every call.
            if (!disposedValue){
            }
            disposedValue = true;
        }

        /// <summary>
        /// Releases the resources of the page.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
