/*
 * Reads cell values from the selection of an Excel instance that is already running, using
 * late-bound COM calls. Attach must succeed before Areas, Rows, Cols, AutoSelection or CellValue
 * are used, because all of them work on the held Application and Selection objects. Attach may
 * switch the thread culture to en-US for a retry and leave it that way. Dispose releases both COM
 * objects and restores the saved culture, so the reader should be disposed once reading is done.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Tools;
using log4net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools.Excel
{
    using Exception = System.Exception;
    public class ExcelApiReader : IDisposable
    {
		/// <summary>
		/// The logger is looked up only when the first message is written, keyed on the runtime
		/// type of the instance.
		/// </summary>
		private Lazy<ILog> log;
        private bool isDisposed;
        private object excelApplication;
        private object excelSelection;
        /// <summary>
        /// Holds the culture that was in effect before Attach switched to en-US. It is null when
        /// nothing needs restoring, and both Dispose and the failed-retry path test it for that.
        /// </summary>
        private CultureInfo currentCulture;
        public ExcelApiReader()
        {
            log = new Lazy<ILog>(delegate
            {
                return LogManager.GetLogger(GetType());
            });
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isDisposed flag makes repeated calls do nothing. Release errors are logged at Debug
        /// level and swallowed, so the second object and the culture are still handled. The thread
        /// culture is written back only when disposing is true, but the saved value is cleared in
        /// both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // No exception in this method
                isDisposed = true;

                // COM objects MUST be released in the reverse order of creation
                if (excelSelection != null)
                {
                    try
                    {
                        Marshal.FinalReleaseComObject(excelSelection);
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        Exception excepion = exception1;
                        log.Value.Debug("Unable to release 'excelSelection' COM object", excepion);
                        ProjectData.ClearProjectError();
                    }
                    excelSelection = null;
                }
                if (excelApplication != null)
                {
                    try
                    {
                        Marshal.FinalReleaseComObject(excelApplication);
                    }
                    catch (Exception exception1)
                    {
                        ProjectData.SetProjectError(exception1);
                        Exception excepion = exception1;
                        log.Value.Debug("Unable to release 'excelApplication' COM object", excepion);
                        ProjectData.ClearProjectError();
                    }
                    excelApplication = null;
                }

                // Restore original current culture
                if (currentCulture != null)
                {
                    if (disposing)
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                    }
                    currentCulture = null;
                }
            }
        }
        #endregion

        public bool Attach()
        {
            // See http://support.microsoft.com/kb/316385/fr
            // See http://support.microsoft.com/kb/301982/fr
            try
            {
                // Binds to an Excel instance that is already running rather than starting one. If
                // none is active, the call throws and Attach returns false after logging a
                // warning.
                excelApplication = MarshalHelper.GetActiveObject("excel.application");
            }
            catch (Exception exception1)
            {
                ProjectData.SetProjectError(exception1);
                Exception exception = exception1;
                log.Value.Warn("Most probably: unable to find a running Excel application or Excel is not installed.", exception);
                bool result = false;
                ProjectData.ClearProjectError();
                return result;
            }

            try
            {
                excelSelection = NewLateBinding.LateGet(excelApplication, (Type)null, "Selection", new object[0], (string[])null, (Type[])null, (bool[])null);
                // Returns false when Excel reports no selection; excelApplication is still held
                // until Dispose.
                return (excelSelection != null);
            }
            catch (Exception exception2)
            {
                ProjectData.SetProjectError(exception2);
                Exception exception = exception2;
                CultureInfo enUsCulture = CultureInfo.GetCultureInfo("en-US");
                // If the thread already runs under en-US there is nothing different to retry with,
                // so the failure is logged as an error and Attach returns false.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Equals(enUsCulture))
                {
                    log.Value.Error(string.Format("Unable to get the current selection of the Excel application (culture = '{0}')", System.Threading.Thread.CurrentThread.CurrentCulture), exception);
                }
                else
                {
                    log.Value.Warn(string.Format("Unable to get the current selection of the Excel application (culture = '{0}'). Try to get it with 'en-US' culture...", System.Threading.Thread.CurrentThread.CurrentCulture), exception);
                    // The culture is saved only when nothing is saved yet, so the stored value is
                    // always the culture in effect first and never an en-US culture set by an
                    // earlier retry.
                    if (currentCulture == null)
                    {
                        currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                        System.Threading.Thread.CurrentThread.CurrentCulture = enUsCulture;
                    }
                    try
                    {
                        // This is the retry under en-US. On success the thread keeps en-US until
                        // Dispose restores the saved culture.
                        excelSelection = NewLateBinding.LateGet(excelApplication, (Type)null, "Selection", new object[0], (string[])null, (Type[])null, (bool[])null);
                        log.Value.InfoFormat("Getting the current selection of the Excel application succeeded (culture = '{0}')", System.Threading.Thread.CurrentThread.CurrentCulture);
                        bool result = (excelSelection != null);
                        ProjectData.ClearProjectError();
                        return result;
                    }
                    catch (Exception exception3)
                    {
                        ProjectData.SetProjectError(exception3);
                        Exception exception4 = exception3;
                        log.Value.Error(string.Format("Unable to get the current selection of the Excel application (culture = '{0}')", System.Threading.Thread.CurrentThread.CurrentCulture), exception4);
                        // Restore original current culture
                        if (currentCulture != null)
                        {
                            // The retry also failed, so the original culture is set back at once
                            // and the saved value is cleared, which leaves Dispose nothing to
                            // restore.
                            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                            currentCulture = null;
                        }
                        ProjectData.ClearProjectError();
                    }
                }
                ProjectData.ClearProjectError();
            }
            return false;
        }

        /// <summary>
        /// Reads Selection.Areas.Count; a value above 1 means the selection is made of several
        /// separate ranges.
        /// </summary>
        public int Areas => Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(this.excelSelection, 
                    null, "Areas", new object[0], null, null, null), null, "Count", new object[0], null, null, null));

        public int Rows => Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(this.excelSelection, 
            null, "Cells", new object[0], null, null, null), null, "Rows", new object[0], null, null, null), null, "Count", new object[0], null, null, null));

        public int Cols => Conversions.ToInteger(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(this.excelSelection, 
            null, "Cells", new object[0], null, null, null), null, "Columns", new object[0], null, null, null), null, "Count", new object[0], null, null, null));

        public bool IsSelectionAvailable => this.excelSelection != null;

        public void AutoSelection()
        {
            // A1 of the active sheet is selected and the selection is re-read, so the range built
            // below starts at A1 whatever the user had selected.
            object firstCell = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(this.excelApplication, null, "Range", new object[]
            {
                "A1"
            }, null, null, null));
            NewLateBinding.LateCall(firstCell, null, "Select", new object[0], null, null, null, true);
            if (this.excelSelection != null)
            {
                // The old selection wrapper is released before being replaced, so its COM
                // reference is not kept alive until Dispose.
                Marshal.FinalReleaseComObject(RuntimeHelpers.GetObjectValue(this.excelSelection));
                this.excelSelection = null;
            }
            this.excelSelection = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(this.excelApplication, null, "Selection", new object[0], null, null, null));

            // Select everything from the current selection up to the last used cell
            object[] rangeArguments = new object[2];
            rangeArguments[0] = this.excelSelection;
            object activeCell = NewLateBinding.LateGet(this.excelApplication, null, "ActiveCell", new object[0], null, null, null);
            object lastCellType = 11;
            rangeArguments[1] = NewLateBinding.LateGet(activeCell, null, "SpecialCells", new object[] { lastCellType }, null, null, null);
            // copyBack lets the late binder report which arguments Range changed as ByRef; any
            // changed value is written back to excelSelection, and to SpecialCells below.
            bool[] copyBack = new bool[]
            {
                true,
                true
            };
            // Range(start, end) spans the rectangle between the two cells. For example, with A1
            // selected and SpecialCells returning D10, usedRange is A1:D10.
            object usedRange = NewLateBinding.LateGet(this.excelApplication, null, "Range", rangeArguments, null, null, copyBack);
            if (copyBack[0])
            {
                this.excelSelection = RuntimeHelpers.GetObjectValue(rangeArguments[0]);
            }
            if (copyBack[1])
            {
                NewLateBinding.LateSetComplex(activeCell, null, "SpecialCells", new object[]
                {
                    lastCellType,
                    rangeArguments[1]
                }, null, null, true, true);
            }

            // Selecting the range and reading Selection again makes excelSelection that new range,
            // so Rows, Cols and CellValue then work on it.
            NewLateBinding.LateCall(usedRange, null, "Select", new object[0], null, null, null, true);
            if (this.excelSelection != null)
            {
                Marshal.FinalReleaseComObject(RuntimeHelpers.GetObjectValue(this.excelSelection));
                this.excelSelection = null;
            }
            this.excelSelection = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(this.excelApplication, null, "Selection", new object[0], null, null, null));
        }

        /// <summary>
        /// row and col are 1-based and relative to the selection's top-left cell, as with Excel's
        /// Range.Cells; Cells(1, 1) of a selection starting at B2 is B2.
        /// </summary>
        public string CellValue(int row, int col)
        {
            object[] cellArguments = new object[]
            {
                row,
                col
            };
            bool[] copyBack = new bool[]
            {
                true,
                true
            };
            object cell = NewLateBinding.LateGet(this.excelSelection, null, "Cells", cellArguments, null, null, copyBack);
            // Concatenating with an empty string turns an empty cell into "" and turns numbers or
            // dates into strings under the current thread culture.
            return Conversions.ToString(Operators.ConcatenateObject(NewLateBinding.LateGet(cell, null, "value", new object[0], null, null, null), ""));
        }

        [Obsolete("Use method Dispose() instead.")]
        public void Done()
        {
            Dispose();
        }
    }
}
