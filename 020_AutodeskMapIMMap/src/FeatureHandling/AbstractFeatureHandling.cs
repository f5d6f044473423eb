namespace Autodesk.Map.IM.Map.FeatureHandling
{
    using System;

    using Autodesk.Map.IM.Data;

    using JetBrains.Annotations;
    using System.Diagnostics.CodeAnalysis;
    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

    /// <summary>
    /// Abstracter Basis-Handler
    /// </summary>
    internal abstract class AbstractFeatureHandling : IFeatureHandling
    {
        /// <summary>
        /// Guards Dispose so the Disposed event fires at most once.
        /// </summary>
        private bool instanceDisposed;

        /// <summary>
        /// Ueberschreibt objekttypspezifisch Objekte
        /// </summary>
        /// <param name="FIDs">[in] zu ueberschreibende Objekt-ID's</param>
        /// <param name="fc">[in] Ziel-FeatureClass</param>
        /// <param name="mapInterface">[in] Schnittstelle zum IModell</param>
        /// <param name="graphicsConnection">[in] aktive graphische Verbindung</param>
        public abstract Feature[] UpdateFeatures(
            long[] FIDs,
            FeatureClass fc,
            MapInterface mapInterface,
            int graphicsConnection);

        /// <summary>
        /// Lets the user draw a new feature; implementations return null when nothing was created.
        /// </summary>
        public abstract Feature DigitizeFeatures(
            FeatureClass featureClass,
            MapInterface mapInterface,
            int graphicsConnection,
            string prompt,
            bool onlyOne);

        /// <summary>
        /// Gibt den aktuell benoetigten Dispatcher für den Digitizer an.
        /// </summary>
        /// <returns>Dispatcher für den digitizer</returns>
        public abstract MapLogic.Members GetDigitizeMember();

        /// <summary>
        /// Finalizer
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1813:AvoidUnsealedAttributes")]
        ~AbstractFeatureHandling()
        {

        }

        /// <summary>
        /// Implementation of <see cref="System.IDisposable.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            if (instanceDisposed)
            {
                return;
            }

            // Set before raising the event so a handler calling Dispose again returns at once.
            instanceDisposed = true;
            OnDisposed(EventArgs.Empty);
            // Clearing the event drops every subscriber reference after the single notification.
            Disposed = null;
            
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Occurs if this instance of <see cref="IFeatureHandling"/> is disposed
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Fires <see cref="Disposed" /> event
        /// </summary>
        /// <param name="eventArgs">Content to fire</param>
        protected virtual void OnDisposed([NotNull] EventArgs eventArgs)
        {
            // Copies the delegate first so a handler unsubscribing during the call cannot cause a
            // null invocation.
            EventHandler disposed = Disposed;

            if(disposed == null)
            {
                return;
            }

            disposed(this, eventArgs);
        }
    }
}
