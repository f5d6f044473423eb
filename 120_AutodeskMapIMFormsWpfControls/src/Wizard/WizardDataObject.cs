/*
 * Holds the Document that serves as the data context of a wizard and raises PropertyChanged when
 * it is replaced. Notifications are not raised at once: OnPropertyChanged queues the handler call
 * on this object's Dispatcher at DataBind priority, so handlers run later on that dispatcher's
 * thread. An exception from a handler is first offered to the document's exception handling, or to
 * the active application's when there is no document. If neither handles it, it is shown in a
 * dialog and rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard
{
    /// <summary>
    /// This class represents the object that will be the data context for the entire wizard.
    /// </summary>
    public class WizardDataObject : DependencyObject, INotifyPropertyChanged
    {
        private Document document;

        public WizardDataObject([CanBeNull] Document document)
        {
            this.document = document;
        }

        [CanBeNull]
        public Document Document
        {
            get { return document; }
            set
            {
                // Only a different value raises a notification; assigning the current document
                // again does nothing.
                if (document != value)
                {
                    document = value;
                    OnPropertyChanged("Document");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies change of the property. Takes into account that every instance has its own <see cref="Dispatcher"/>
        /// </summary>
        /// <param name="propertyName">name of the changed property, may be null</param>
        protected void OnPropertyChanged([CanBeNull] string propertyName)
        {
            // With no subscribers, nothing is queued on the dispatcher.
            if (PropertyChanged == null)
            {
                return;
            }

            // Check if this instance has the 'propertyName' property
            if (propertyName != null)
            {
                var propertyInfo = GetType().GetProperty(propertyName);
                if (null == propertyInfo)
                {
                    // A name that is not a public property of the runtime type becomes null, which
                    // WPF bindings treat as a change of every property.
                    propertyName = null;
                }
            }

            var changeNotifier = new GenericDelegate<string>(
                name =>
                    {
                        // Read again when the queued call runs, because subscribers may have been
                        // added or removed since it was queued.
                        PropertyChangedEventHandler handler = PropertyChanged;
                        if (handler != null)
                        {
                            try
                            {
                                handler(this, new PropertyChangedEventArgs(name));
                            }
                            catch (System.Exception e)
                            {
                                if (Document != null ? e.HandleException(Document, null) : Application.Active != null ? e.HandleException(Application.Active, null) : false)
                                    return;

                                ExceptionDialog.Dialog.ShowExceptionDialog(e, true, false);
                                // The rethrow happens inside the dispatcher callback, so it
                                // surfaces in dispatcher processing, not in the property setter.
                                throw;
                            }
                        }
                    });
            // BeginInvoke returns immediately, so the Document setter returns before any handler
            // has run.
            Dispatcher.BeginInvoke(DispatcherPriority.DataBind, changeNotifier, propertyName);
        }
        #endregion
    }
}
