/*
 * Turns file-related exceptions into localized error messages through the base handler's
 * ShowError. Each of the three constructors mirrors a base constructor and turns HandleInvalidName
 * on. HandleDerived tests exception types and returns true once it has shown a message. Anything
 * it leaves unmatched falls through to the base handler's chain and the exception dialog.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImportExport.Properties;
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    public class FileIOExceptionHandler : ExceptionHandlerBase {

        private void CtorInit() {
            this.HandleInvalidName = true;
        }

        public FileIOExceptionHandler(bool initiateCER) : base(initiateCER) {
            this.CtorInit();
        }

        public FileIOExceptionHandler(Autodesk.Map.IM.Forms.Application topobaseApp,bool initiateCER) : base(topobaseApp,initiateCER){
            this.CtorInit();
        }

        public FileIOExceptionHandler(IWin32Window ownerWindow, bool initiateCER) : base(ownerWindow, initiateCER) {
            this.CtorInit();
        }

        /// <summary>
        /// Should argument exceptions be treated as invalid file names
        /// </summary>
        public bool HandleInvalidName { get; set; }

        protected override bool HandleDerived(System.Exception sysEx)
        {
            // Tested first. With HandleInvalidName off, an ArgumentException matches none of the
            // later types, so it is left unhandled here.
            if(this.HandleInvalidName && sysEx is ArgumentException) {
                this.ShowError(Resources.ErrorInvalidFilename);
                return true;
            }
            // PathTooLongException and DirectoryNotFoundException derive from IOException, so they
            // must be checked inside this branch before the generic file-open message.
            if(sysEx is IOException) {
                if(sysEx is PathTooLongException) {
                    this.ShowError(Resources.ErrorFilenameTooLong);
                    return true;
                }
                if(sysEx is DirectoryNotFoundException) {
                    // Because we already say the path is invalid directory not found is handled as well
                    this.ShowError(Resources.ErrorInvalidFilename);
                    return true;
                }

                this.ShowError(Resources.ErrorGenericFileOpenError);
                return true;
            }
            // Any other SystemException outside these three types returns false and is left to the
            // base handler.
            if(sysEx is SystemException) {
                if(sysEx is SecurityException) {
                    this.ShowError(Resources.ErrorInsufficientPrivileges);
                    return true;
                }
                if(sysEx is UnauthorizedAccessException) {
                    this.ShowError(Resources.ErrorAccessToFileDenied);
                    return true;
                }
                if(sysEx is NotSupportedException) {
                    // filename in invalid format of wrong format for current file system
                    this.ShowError(Resources.ErrorInvalidFilename);
                    return true;
                }
            }
            return false;
        }
    }
}
