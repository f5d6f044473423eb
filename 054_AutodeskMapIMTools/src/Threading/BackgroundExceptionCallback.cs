/*
 * Base for callbacks that expose an exception captured on a background thread and raise an event
 * when one is reported.
 */
using System;
using log4net;

namespace Autodesk.Map.IM.Tools.Threading
{
	public abstract class BackgroundExceptionCallback
    {
        public abstract System.Exception GetBackgroundException();

		public event EventHandler BackgroundException;
		internal void OnBackgroundException()
		{
			if (BackgroundException != null)
			{
                // A throwing handler is only logged, under the runtime type's logger, so its
                // failure never reaches the caller.
                try
                {
                    BackgroundException(this, new EventArgs());
                }
                catch (System.Exception e)
                {
                    var log = LogManager.GetLogger(GetType());
                    log.Error("Error in BackgroundException handler.", e);
                }
			}
		}
	}
}
