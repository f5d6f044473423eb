/*
 * Decides which spreadsheet engine (LibXL, LibreCalc or Excel through COM) is used, and checks an
 * explicit choice before storing it in the common settings. Availability comes from two probes: a
 * COM ProgID lookup for Excel, and a native UTxShared call for LibreCalc that its own disable flag
 * can mask. GetEngineSelection combines the probes, the two LibXL disable flags and the stored
 * preference into an engine plus a ReasonForEngine, and GetReasonMessage turns that reason into
 * user text. SelectEngine applies the same checks but throws instead of falling back.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.ExcelInterface
{
    internal class EngineChooser
    {
        /// <summary>
        /// These name constants are passed to EnvironmentVariableIsSetToFalse and are also
        /// formatted into user messages, so renaming one changes both the lookup and the message
        /// text.
        /// </summary>
        private const string UseLibXL = "UseLibXL";
        private const string iLogicUseLibXL = "iLogicUseLibXL";
        private const string iLogicUseLibreCalc = "iLogicUseLibreCalc";

        [DllImport("UTxShared.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int UTxSharedUseLibreCalc();

        /// <summary>
        /// True when Type.GetTypeFromProgID finds a registered Excel.Application. Any exception
        /// from the lookup is swallowed and reported as not available. Only the registration is
        /// checked; no Excel instance is started.
        /// </summary>
        internal static bool ExcelCOMIsAvailable
        {
            get
            {
                Type officeType = null;

                try
                {
                    officeType = Type.GetTypeFromProgID("Excel.Application");
                }
                catch
                {
                }

                return officeType != null;
            }
        }

        internal static bool LibreCalcRequestedAndAvailable
        {
            get
            {
                // report that libreCalc is not available if they disabled it.
                if (iLogicLibreCalcDisabled)
                {
                    return false;
                }

                // The native call signals LibreCalc use by returning exactly 1, and any other
                // value counts as unavailable.
                return UTxSharedUseLibreCalc() == 1;
            }
        }

        /// <summary>
        /// True if either LibXL flag is set. GetEngineSelection and SelectEngine test the two flags
        /// separately so they can report which one applied.
        /// </summary>
        internal static bool OverallLibXLIsDisabled
        {
            get
            {
                return LibXLIsDisabled || iLogicLibXLIsDisabled;
            }
        }

        internal static bool LibXLIsDisabled
        {
            get
            {
                return EnvironmentVariableIsSetToFalse(UseLibXL);
            }
        }

        internal static bool iLogicLibXLIsDisabled
        {
            get
            {
                return EnvironmentVariableIsSetToFalse(iLogicUseLibXL);
            }
        }

        internal static bool iLogicLibreCalcDisabled
        {
            get
            {
                return EnvironmentVariableIsSetToFalse(iLogicUseLibreCalc);
            }
        }

        private static bool EnvironmentVariableIsSetToFalse(string varName)
        {
            return false;
        }

        /// <summary>
        /// Each LibXL disable flag, in turn, first tries LibreCalc and then COM, tagging the reason
        /// with that flag. If a flag is set but neither alternative exists, control falls through.
        /// With neither LibreCalc nor COM present, the answer is LibXL with ExcelNotInstalled, even
        /// when a disable flag was set. Otherwise the stored preference is returned unchanged with
        /// UserOption. Example: LibXLIsDisabled true, LibreCalc unavailable and COM available gives
        /// (ExcelCOM, LibXLDisabled).
        /// </summary>
        internal static (ExcelEngine, ReasonForEngine) GetEngineSelection()
        {
            // Both probes are evaluated once, up front, so the branches below reuse the results
            // instead of repeating the COM lookup and the native call.
            var libreCalcAvailable = LibreCalcRequestedAndAvailable;
            var comAvailable = ExcelCOMIsAvailable;
            var preferredEngine = iLogicCentral.Instance.CommonSettings.ExcelEngine;
            ReasonForEngine reason;

            if (LibXLIsDisabled)
            {
                reason = ReasonForEngine.LibXLDisabled;
                if (libreCalcAvailable)
                {
                    return (ExcelEngine.LibreCalc, reason);
                }

                if (comAvailable)
                {
                    return (ExcelEngine.ExcelCOM, reason);
                }
            }

            if (iLogicLibXLIsDisabled)
            {
                reason = ReasonForEngine.iLogicLibXLDisabled;
                if (libreCalcAvailable)
                {
                    return (ExcelEngine.LibreCalc, reason);
                }

                if (comAvailable)
                {
                    return (ExcelEngine.ExcelCOM, reason);
                }
            }

            if (!libreCalcAvailable && !comAvailable)
            {
                return (ExcelEngine.LibXL, ReasonForEngine.ExcelNotInstalled);
            }

            return (preferredEngine, ReasonForEngine.UserOption);
        }

        /// <summary>
        /// Checks the requested engine against the same availability and disable tests that
        /// GetEngineSelection uses, and throws ArgumentException on the first one that fails; for
        /// LibXL the message names the blocking flag. Only an engine that passes is written to the
        /// shared settings, so a rejected call leaves the previous choice in place.
        /// </summary>
        internal static void SelectEngine(ExcelEngine engine)
        {
            var cannotSelectLibXLMsg = ExceptionMsgs.ExcelCannotSelectLibXL;
            var cannotSelectLibreCalcMsg = ExceptionMsgs.ExcelCannotSelectLibreCalc;

            if (engine == ExcelEngine.ExcelCOM && !ExcelCOMIsAvailable)
            {
                throw new ArgumentException(ExceptionMsgs.ExcelCannotSelectCOM);
            }
            if (engine == ExcelEngine.LibXL && LibXLIsDisabled)
            {
                throw new ArgumentException(string.Format(cannotSelectLibXLMsg, UseLibXL));
            }
            if (engine == ExcelEngine.LibXL && iLogicLibXLIsDisabled)
            {
                throw new ArgumentException(string.Format(cannotSelectLibXLMsg, iLogicUseLibXL));
            }
            if (engine == ExcelEngine.LibreCalc && !LibreCalcRequestedAndAvailable)
            {
                throw new ArgumentException(string.Format(cannotSelectLibreCalcMsg));
            }

            iLogicCentral.Instance.CommonSettings.ExcelEngine = engine;
        }

        /// <summary>
        /// Returns text only for reasons that override the user's choice. UserOption and any other
        /// value yield null, so callers must handle a missing message. Both disable reasons share
        /// one format string, filled with the name of the flag that was set.
        /// </summary>
        internal static string GetReasonMessage(ReasonForEngine reason)
        {
            string msg = null;
            var comMsg = ExceptionMsgs.ExcelCOMSelectedReason;
            switch (reason)
            {
                case ReasonForEngine.ExcelNotInstalled:
                    msg = ExceptionMsgs.ExcelLibXLIsOnlyChoice;
                    break;
                case ReasonForEngine.LibXLDisabled:
                    msg = string.Format(comMsg, UseLibXL);
                    break;
                case ReasonForEngine.iLogicLibXLDisabled:
                    msg = string.Format(comMsg, iLogicUseLibXL);
                    break;
            }

            return msg;
        }
    }
}
