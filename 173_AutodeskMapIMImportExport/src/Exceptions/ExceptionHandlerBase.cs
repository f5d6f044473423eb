/*
 * Handles an exception by first letting a subclass try through HandleDerived, then each chained
 * child handler in turn, and otherwise optionally opening the exception dialog. ShowError either
 * displays a message at once or collects it in Errors, depending on DirectOutput. A child added
 * through AddToHandlerChain gets this handler as its parent and sends all of its output up to that
 * parent. Setting DirectOutput pushes the value down the chain.
 */
namespace Autodesk.Map.IM.ImportExport.Exceptions {
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Desktop;
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.ImportExport.Properties;
    using ExceptionDialog = Autodesk.Map.IM.ExceptionDialog;
    using System.Windows.Forms;

    /// <summary>
    /// This class encapsulates basic exception handling functionality.
    /// Use OnwedWindow if you have a window that should be set as parent of a message box, otherwise use AppForm
    /// </summary>
    public class ExceptionHandlerBase : IConfigurableExceptionHandler, IExceptionHandler {

        /// <summary>
        /// Fixed by the constructors; when true, Handle opens the exception dialog for any
        /// exception that nothing handled.
        /// </summary>
        Boolean showCer;
        /// <summary>
        /// At the root handler, ShowError uses the application's message box first, then a dialog
        /// owned by ownerWindow, then an unowned dialog.
        /// </summary>
        Autodesk.Map.IM.Forms.Application topobaseApp;

        IWin32Window ownerWindow;
     
        public bool UseTaskDialogStyle { get; set; }

        /// <summary>
        /// Set by the parent's AddToHandlerChain; while it is set, ShowError never displays
        /// anything itself.
        /// </summary>
        ExceptionHandlerBase parentHandler;
        /// <summary>
        /// False makes ShowError collect messages instead of showing them.
        /// </summary>
        bool directOutput = true;
        readonly List<string> errorMessages = new List<string>();
        readonly List<IExceptionHandler> allHandlers = new List<IExceptionHandler>();

        public ExceptionHandlerBase(bool initiateCER) {
            showCer = initiateCER;
        }

        public ExceptionHandlerBase(Autodesk.Map.IM.Forms.Application topobaseApp, bool initiateCER) {
            showCer = initiateCER;
            this.topobaseApp = topobaseApp;
        }

        public ExceptionHandlerBase(IWin32Window ownerWindow, bool initiateCER) {
            showCer = initiateCER;
            this.ownerWindow = ownerWindow;
        }

        /// <summary>
        ///  Handles a SystemException, returns true if exception was handled and false if unhandled.
        /// </summary>
        /// <param name="sysEx">The exception to handle.</param>
        /// <returns>True if exception was handled, False if exception was not handled.</returns>
        public bool Handle(Exception sysEx) {
            if (sysEx == null) {
                throw new ArgumentNullException("sysEx");
            }
            // Clearing the list here keeps messages from an earlier exception out of this call's
            // Errors.
            errorMessages.Clear();
            // The subclass mapping runs before any child, so it takes precedence; the first
            // handler to return true ends the search.
            if (HandleDerived(sysEx)) {
                return true;
            }
            foreach (var nextHandler in allHandlers) {
                if (nextHandler.Handle(sysEx)) {
                    // Messages collected by a configurable child are copied here, so the caller
                    // reads a single list.
                    var escapedHandler = nextHandler as IConfigurableExceptionHandler;
                    if (escapedHandler != null) {
                        this.errorMessages.AddRange(escapedHandler.Errors);
                    }
                    return true;
                }
            }
            // Reached only when nothing handled the exception; the dialog appears before false is
            // returned.
            if (showCer) {
                ExceptionDialog.Dialog.ShowExceptionDialog(sysEx, true, false);
            }
            return false;
        }

        /// <summary>
        ///  Handles a SystemException of a derived class, returns true if exception was handled and false if unhandled.
        /// </summary>
        /// <param name="sysEx">The exception to handle.</param>
        /// <returns>True if exception was handled, False if exception was not handled.</returns>
        protected virtual bool HandleDerived(Exception sysEx) {
            return false;
        }

        
        public bool InitiateCER {
            get { return showCer; }
        }

        public ExceptionHandlerBase Parent {
            get { return parentHandler; }
        }
        public void AddToHandlerChain(IExceptionHandler nextHandler) {
            if (nextHandler == null) {
                throw new ArgumentNullException("nextHandler");
            }
            allHandlers.Add(nextHandler);
            // Only ExceptionHandlerBase children get a parent link. Adding the same child to a
            // second handler moves that link to the new parent.
            var escapedHandler = nextHandler as ExceptionHandlerBase;
            if (escapedHandler != null) {
                escapedHandler.parentHandler = this;
            }
        }

        protected void ShowError(string errorMessage)
        {
            if (errorMessage == null) { throw new ArgumentNullException("errorMessage"); }
            if (errorMessage.Length == 0) { throw new ArgumentException("Parameter must not be an empty string", "errorMessage"); }
            // A chained handler forwards its message: with direct output off, the text goes into
            // the parent's list; otherwise the parent's ShowError decides, walking up to the root.
            if (parentHandler != null) {
                if (!directOutput) {
                    parentHandler.errorMessages.Add(errorMessage);
                    return;
                }
                parentHandler.ShowError(errorMessage);
                return;
            }
            if(!directOutput) {
                errorMessages.Add(errorMessage);
                return;
            }
            if(topobaseApp != null) {
                topobaseApp.MessageBox(errorMessage,ProductInfo.CurrentProductName);
                return;
            }
            if(ownerWindow !=null) {
                if(this.UseTaskDialogStyle) {
                    TaskDialog.Show(ownerWindow, errorMessage, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, null);
                    return;
                }
                MessageBox.Show(ownerWindow, errorMessage, ProductInfo.CurrentProductName);
                return;
            }
            // UseTaskDialogStyle chooses TaskDialog over MessageBox, both with and without an
            // owner window.
            if (UseTaskDialogStyle) {
                TaskDialog.Show(errorMessage, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error);
                return;
            }
            MessageBox.Show(errorMessage, ProductInfo.CurrentProductName);
        }

        public bool DirectOutput {
            get {return directOutput;}
            set {
                // Each configurable child gets the same value, and an ExceptionHandlerBase child
                // passes it further down. A child added later keeps its own setting.
                directOutput = value;
                foreach(var handler in this.allHandlers) {
                    var configurableHandler = handler as IConfigurableExceptionHandler;
                    if(configurableHandler!=null) {
                        configurableHandler.DirectOutput = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, and the next Handle call clears it.
        /// </summary>
        public ICollection<string> Errors {
            get { return errorMessages; }
        }
    }
}
