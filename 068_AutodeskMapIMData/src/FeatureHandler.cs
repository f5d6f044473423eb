using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data
{
	#region IFeatureHandler Interface

    #endregion IFeatureHandler Interface

    /// <summary>
    /// Base class that provide support for the feature handler event processing.  A descendant of
    /// this class implements the event handling logic needed for the specific situation.
    /// 
    /// <para>
    /// To implement a feature handler: inherit from this class, override <see cref="HandleFeature"/>,
    /// <see cref="FeatureClassFinished"/>, <see cref="WaitForCompletion()"/>
    /// </para></summary>
    public abstract class AbstractFeatureHandler : IFeatureHandler, IDisposable
    {
        #region Events

        /// <summary>
        /// Attach an event handler to this event in order to be notified when a command
        /// executes properly but produces a warning.
        /// </summary>
        /// <seealso cref="OnWarningOccurred(Feature,string)">OnWarningOccurred</seealso>
        /// <seealso cref="OnWarningOccurred(Feature,System.Exception)">OnWarningOccurred</seealso>
        /// <seealso cref="OnWarningOccurred(Feature,string,System.Exception)">OnWarningOccurred</seealso>
        public event EventHandler<FeatureWarningEventArgs> WarningOccurred;

        /// <summary>
        /// Attach an event handler to this event in order to be notified when an exception
        /// has occurred within the feature handler while processing a feature.
        /// Raising this event allows for the handling of the error within the handler
        /// event function.  If the raising of this event is left un-handled, then
        /// an exception is thrown as part of the execution of the feature command.
        /// </summary>
        /// <remarks>
        /// Except event arguments Handled flag, property will default to false, meaning the exception
        /// will be re-thrown by default and eventually caught by the ExecuteFeatureCommand function.
        /// 
        /// To manually handle the error, attach a delegate to this event and set the 
        /// ExceptionErrorEventArgs.Handled flag to true, canceling further propagation of the exception
        /// and continuing with the execution of the feature request as if the error never occurred.
        /// 
        /// It is also noteworthy that attaching the error occurred handler is also another way to implement
        /// error logging and suppressing errors from the feature command when they occur, whether coded
        /// or default handled.
        /// </remarks>
        /// <seealso cref="OnErrorOccurred(Feature,string)">OnErrorOccurred</seealso>
        /// <seealso cref="OnErrorOccurred(Feature,System.Exception)">OnErrorOccurred</seealso>
        /// <seealso cref="OnErrorOccurred(Feature,string,System.Exception)">OnErrorOccurred</seealso>
        public event EventHandler<FeatureErrorEventArgs> ErrorOccurred;

        #endregion

        #region Events-invoking methods

        /// <summary>
        /// Call this method to signal someone that a warning occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed at the time the
        /// warning occurred</param>
        /// <param name="warningMessage">the warning message</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        protected void OnWarningOccurred(Feature feature, string warningMessage)
	    {
		    // Passes a null exception, which means the warning is not linked to an exception.
		    OnWarningOccurred(feature, warningMessage, null);
	    }
        
        /// <summary>
        /// Call this method to signal someone that a warning occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed at the time the
        /// warning occurred</param>
        /// <param name="exception">the exception</param>
        protected void OnWarningOccurred(Feature feature, System.Exception exception)
	    {
		    // The exception must be given here because its message becomes the warning text.
		    if(exception == null)
		    {
		        throw new ArgumentNullException("exception");
		    }

            // A null Message becomes an empty string, so the null check in the three-argument
            // overload never fires on this path.
            OnWarningOccurred(feature, (exception.Message ?? string.Empty), exception);
	    }
        
        /// <summary>
        /// Call this method to signal someone that a warning occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed at the time the
        /// warning occurred</param>
        /// <param name="warningMessage">the warning message</param>
        /// <param name="exception">the exception, which may be <see langword="null"/> if
        /// the warning is not associated with an exception</param>
        protected void OnWarningOccurred(Feature feature, string warningMessage, System.Exception exception)
		{
		    // The message may be empty but never null; the exception may be null.
		    if (warningMessage == null)
		    {
		        throw new ArgumentNullException("warningMessage");
		    }

            // With no subscribers the warning is dropped silently; unlike errors, nothing is
            // reported back to the caller.
            if (WarningOccurred != null)
            {
				FeatureWarningEventArgs args =
					new FeatureWarningEventArgs(feature, warningMessage, exception);
                // Subscribers run synchronously on the calling thread, before this method returns.
                WarningOccurred(this, args);
            }
	    }

        /// <summary>
        /// Call this method to signal that an error occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed when the
        /// error occurred</param>
        /// <param name="errorMessage">the error message</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        protected bool OnErrorOccurred(Feature feature, string errorMessage)
        {
            // Passes a null exception and returns whether a subscriber marked the error as
            // handled.
            return OnErrorOccurred(feature, errorMessage, null);
        } 

        /// <summary>
        /// Call this method to signal that an error occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed at the time the
        /// error occurred</param>
        /// <param name="exception">the exception</param>
        /// <returns><see langword="true"/> if an exception handler handled the error
        /// (in which case the error is suppressed)</returns>
        protected bool OnErrorOccurred(Feature feature, System.Exception exception)
        {
		    // The exception must be given here because its message becomes the error text.
		    if(exception == null)
		    {
		        throw new ArgumentNullException("exception");
		    }

            // A null Message becomes an empty string, so only a null exception is rejected.
            return OnErrorOccurred(feature, (exception.Message ?? string.Empty) , exception);
        } 

        /// <summary>
        /// Call this method to signal that an error occurred while processing
        /// a feature.
        /// </summary>
        /// <param name="feature">the feature that was being processed when the
        /// error occurred</param>
        /// <param name="errorMessage">the error message</param>
        /// <param name="exception">the exception, which may be <see langword="null"/> if
        /// the error is not associated with an exception</param>
        /// <returns><see langword="true"/> if an exception handler handled the error
        /// (in which case the error is suppressed)</returns>
        protected bool OnErrorOccurred(Feature feature, string errorMessage, System.Exception exception)
        {
		    // The message may be empty but never null; the exception may be null.
		    if (errorMessage == null)
		    {
		        throw new ArgumentNullException("errorMessage");
		    }

            // With no subscribers the error always counts as unhandled, so false is returned and
            // the caller is expected to rethrow.
            if (ErrorOccurred != null)
            {
				FeatureErrorEventArgs args =
					new FeatureErrorEventArgs(feature, errorMessage, exception);
                // All subscribers share one args object. Handled is read only after every
                // subscriber has run, so any of them can set it.
                ErrorOccurred(this, args);
				// True means a subscriber took care of the error and processing should continue as
				// if it never happened.
				return args.Handled;
            }
			// Reached only when nobody listens to ErrorOccurred.
			return false;
        }

        #endregion

        /// <summary>
        /// Processes a feature in some manner
        /// </summary>
        /// <param name="feature">the feature to process</param>
        /// <seealso cref="OnErrorOccurred(Feature,string,System.Exception)">OnErrorOccurred</seealso>
        public abstract void HandleFeature(Feature feature);

        /// <summary>
        /// Called after the last feature is returned from <see cref="HandleFeature(Feature)">HandleFeature</see>
        /// to give the handler a chance to do some cleanup or perform other processing.
        /// The handler should no longer expect that it will be receiving features from the 
        /// <see cref="HandleFeature(Feature)">HandleFeature</see> method after this method returns.
        /// 
        /// <para>See description of similar method in 
        /// <see cref="IFeatureHandler.WaitForCompletion()">IFeatureHandler Interface Definition</see></para>
        /// </summary>
        /// <param name="featureClass">featureClass that has finished execution</param>
        public abstract void FeatureClassFinished(FeatureClass featureClass);

        /// <summary>
        /// Secondary event, called by the FDO Driver to indicate that a feature should now
        /// finish execution to the current queried feature.  Should only 
        /// exit when the feature is actually completed and not before.
        /// The handler should no longer expect that it will be receiving features from the 
        /// <see cref="HandleFeature(Feature)">HandleFeature</see> method after this method returns.
        /// 
        /// <para>See description of similar method in 
        /// <see cref="IFeatureHandler.WaitForCompletion()">IFeatureHandler Interface Definition</see></para>
        /// </summary>
        /// <param name="featureClass">featureClass that has finished execution</param>
        public abstract void WaitForCompletion(FeatureClass featureClass);

        /// <summary>
        /// Secondary event, called by the FDO Driver to indicate that a feature should now
        /// finish execution to the current queried class.  Should only 
        /// exit when the feature is actually completed and not before.
        /// The handler should no longer expect that it will be receiving features from the 
        /// <see cref="HandleFeature(Feature)">HandleFeature</see> method after this method returns.
        /// 
        /// <para>See description of similar method in 
        /// <see cref="IFeatureHandler.WaitForCompletion()">IFeatureHandler Interface Definition</see></para>
        /// </summary>
        public abstract void WaitForCompletion();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources.
        /// </summary>
        /// <remarks>This is called from the IFeatureReader Dispose method.
        /// 
        /// Derived classes do no need to override this method unless unmanaged
        /// resources must be freed.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // No-op in case a derived class expects it to exist
        }

        /// <summary>
        /// Always passes true. The shown code has no finalizer, so Dispose(false) is never called
        /// here.
        /// </summary>
        public void Dispose()
        {
            // The base implementation does nothing. Derived classes override Dispose(bool) to
            // release their own resources.
            Dispose(true);
        }
    }
}
