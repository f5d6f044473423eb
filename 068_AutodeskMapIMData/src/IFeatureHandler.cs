namespace Autodesk.Map.IM.Data
{
    using System;

    /// <summary>
    /// Object that can process a (huge) stream of features (in this case, each process means that the features are written into the database).
    /// </summary>
    /// <seealso cref="IDisposable"/>
    public interface IFeatureHandler : IDisposable
    {
        /// <summary>
        ///  Handles a feature (process, reject or store it).
        /// </summary>
        /// <param name="feature">
        ///  The feature to process.
        /// </param>
        void HandleFeature(Feature feature);

        /// <summary>
        /// Notifies the handler that a feature class has been finished feeding. After this call, no other features of this class will arrive. This is useful to wait for feeding a feature class after having sent many features, or to do some cleanup work at the end of feeding a featureClass.
        /// </summary>
        /// <param name="featureClass">
        /// The class that the feeding is finished for.
        /// </param>
        void FeatureClassFinished(FeatureClass featureClass);

        /// <summary>
        /// Waits until all features of a given class have been fed (that is, all previous calls to featureHandler(featureClass, ...) have been executed. This can be used to wait for all (asynchronous) feeding to complete before sending data of another feature class, or before deleting data that was fed to the DB.
        /// </summary>
        /// <param name="featureClass">
        /// The class that determines the features to be completed.
        /// </param>
        void WaitForCompletion(FeatureClass featureClass);

        /// <summary>
        /// Waits until all features of all classes have been fed. 
        /// </summary>
        void WaitForCompletion();

        /// <summary>
        /// Occurs when a warning is thrown while handling features.
        /// </summary>
        event EventHandler<FeatureWarningEventArgs> WarningOccurred;

        /// <summary>
        /// Occurs when an error is thrown while handling features.
        /// </summary>
        event EventHandler<FeatureErrorEventArgs> ErrorOccurred;
    }
}
