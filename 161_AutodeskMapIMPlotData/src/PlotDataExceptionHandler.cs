/*
 * Turns plot data exceptions into user-facing error messages, one message per exception type, and
 * returns false for anything it does not recognise so that the next handler in the chain can take
 * it. Handler instances are reached through the static GetHandler overloads, which either return
 * one of two cached instances or build a throwaway one. The instance without an application exists
 * from type initialisation; the application-bound one is created on first request. HandleDerived
 * tests the exception against a fixed order of types, so a subtype listed under an earlier
 * base-type check never reaches a later branch.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Forms;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Custom exception handler for plot data exceptions.<br />
    /// The role of the handler is to present (to the user) certain plot data exceptions using a customized - mostly easier to understand - way.<br />
    /// If an exception occurs that is not handled by this handler, it may be handled (or not) by another exception handler on the basis of a linear
    /// chain of responsibility (links of this chain are other exception handler instances).
    /// </summary>
    /// <remarks>
    /// The chain of responsibility is described in the attribute <see cref="IExceptionHandler.FollowingHandler"></see>
    /// </remarks>
    /// <since>13</since>
    public class PlotDataExceptionHandler : ExceptionHandlerBase
    {
        /// <summary>
        /// Guards only the lazy creation of plotDataExceptionHandlerApp.
        /// </summary>
        private static object sharedLockObject = new object();

        // shared instance used when no application is available
        private static PlotDataExceptionHandler plotDataExceptionHandler = new PlotDataExceptionHandler(null);

        /// <summary>
        /// Created on the first GetHandler call with a non-null application and then reused for
        /// every later call with any application.
        /// </summary>
        private static PlotDataExceptionHandler plotDataExceptionHandlerApp = null;

        /// <summary>
        /// Private so that instances come only from the GetHandler overloads; a null application is
        /// allowed.
        /// </summary>
        private PlotDataExceptionHandler(Application topobaseApp)
            : base(topobaseApp, false)
        {
        }

        /// <param name="newInstances">False: returns the handler that is widely used in the software, True: creates a new instance to be used locally or exceptionally to avoid conflicts/redundancy etc...</param>
        /// <since>DevKit 13.6</since>
        public static IExceptionHandler GetHandler(bool newInstances)
        {
            // Each true call yields a separate instance that shares no state with the cached ones.
            if (newInstances)
                return new PlotDataExceptionHandler(null);

            return plotDataExceptionHandler;
        }

        /// <since>DevKit 13.6</since>
        public static IExceptionHandler GetHandler()
        {
            return GetHandler(false);
        }

        /// <since>DevKit 13.6</since>
        public static IExceptionHandler GetHandler(Application topobaseApp)
        {
            // A null application falls back to the shared instance built without one.
            if (topobaseApp == null)
            {
                return plotDataExceptionHandler;
            }

            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test stops two racing threads from both creating one.
            if (plotDataExceptionHandlerApp == null)
            {
                lock (PlotDataExceptionHandler.sharedLockObject)
                {
                    if (plotDataExceptionHandlerApp == null)
                    {
                        plotDataExceptionHandlerApp = new PlotDataExceptionHandler(topobaseApp);
                    }
                }
            }

            // Returns the instance bound to the first application passed, even when a different
            // application is passed now.
            return plotDataExceptionHandlerApp;
        }

        #region overrides

        /// <summary>
        /// Returns true only when a message was shown; a false return leaves the exception to the
        /// following handler.
        /// </summary>
        protected override bool HandleDerived(System.Exception sysEx)
        {
            if (sysEx is PlotDataException == false)
                return false;

            // Checked before the other branches, and PlotEntityCreationFailedException is tested
            // first inside it, because it derives from UpdateFailedException.
            if (sysEx is UpdateFailedException)
            {
                if (sysEx is PlotEntityCreationFailedException)
                {
                    var ex = (PlotEntityCreationFailedException)sysEx;

                    var childEntityCaption = ex.ChildFeatureClassCaption;
                    // The exception's constructor sets the caption to Caption ?? Name, so it is
                    // null only if the feature class name was null too.
                    System.Diagnostics.Debug.Assert(childEntityCaption != null, "This exception should guarantee not-null ChildFeatureClassCaption !");
                    var plotBaseNameOutput = ex.PlotBaseName;

                    base.ShowError(Properties.Resources.error_childPlotFeatureCreationFailed(plotBaseNameOutput, childEntityCaption));
                }
                else
                {
                    base.ShowError(Properties.Resources.error_UpdateIsFailed);
                }
            }
            else if (sysEx is PlotDataCorruptedException)
            {
                // Also covers TemplateMismatchException, which derives from
                // PlotDataCorruptedException, so its own message is shown unchanged.
                base.ShowError(sysEx.Message);
            }
            else if (sysEx is ConnectionInvalidatedException)
            {
                this.ShowError(Properties.Resources.error_PlotConnectionNotValid);
            }
            else if (sysEx is LibraryItemAlreadyExistsException)
            {
                base.ShowError(Properties.Resources.error_LibraryItemAlreadyExists);
            }
            else if (sysEx is LibraryItemDoesNotExistException)
            {
                base.ShowError(Properties.Resources.error_LibraryItemDoesNotExist);
            }
            else if (sysEx is LibraryItemNotRemovableException)
            {
                base.ShowError(Properties.Resources.error_LibraryItemCanNotBeRemoved);
            }
            else if (sysEx is LibraryItemRootDuplicateException)
            {
                base.ShowError(Properties.Resources.error_LibraryItemRootIsDuplicated);
            }
            else if (sysEx is LibraryItemRootMissingException)
            {
                base.ShowError(Properties.Resources.error_LibraryItemRootIsMissing);
            }
            else if (sysEx is PlotCaptureSettingsInvalidException)
            {
                var ex = (PlotCaptureSettingsInvalidException)sysEx;

                string insertPointOutput;
                string scaleOutput;

                // The exception sets both ordinates or neither, so a null insertion point shows up
                // here as NaN in both.
                if (!double.IsNaN(ex.NewInsertX) && !double.IsNaN(ex.NewInsertY))
                {
                    insertPointOutput = Properties.Resources.TextCoordinate(CultureInfo.CurrentCulture, ex.NewInsertX, ex.NewInsertY);
                }
                else
                {
                    insertPointOutput = Properties.Resources.TextNotSpecified;
                }

                var cultureInfo = CultureInfo.CurrentCulture;
                var numFormatInfo = cultureInfo.NumberFormat;

                // NaN means the scale passed to the exception was not valid.
                if (double.IsNaN(ex.NewNormalizedScaleDenominator))
                {
                    scaleOutput = Properties.Resources.TextNotSpecified;
                }
                else
                {
                    // remove trailing zeroes and any potential trailing decimal separators
                    scaleOutput = Properties.Resources.TextNormalizedScale(string.Format(cultureInfo, "{0:f10}", ex.NewNormalizedScaleDenominator).TrimEnd(new[] { '0' }).TrimEnd(numFormatInfo.NumberDecimalSeparator.ToCharArray()));
                }

                // The FID, point text and scale text are combined into a single localised message.
                string message = Properties.Resources.MsgInvalidNewCaptureSettings(ex.PlotMapFid, insertPointOutput, scaleOutput);
                base.ShowError(message);
            }
            else if (sysEx is PlotDataModelMissingException)
            {
                base.ShowError(Properties.Resources.error_NoPlotDataModel);
            }
            else if (sysEx is NotInPlotTopicException)
            {
                var ex = (NotInPlotTopicException)sysEx;
                // Without a caption the generic message is used instead of one naming the feature
                // class.
                var errorMessage = string.IsNullOrEmpty(ex.FeatureClassCaption) ? Properties.Resources.error_NotInPlotTopic : Properties.Resources.error_NotInPlotTopicFc(ex.FeatureClassCaption);
                base.ShowError(errorMessage);
            }
            else if (sysEx is ProhibitedByTemplateException)
            {
                var ex = (ProhibitedByTemplateException)sysEx;

                var operationType = ex.OperationType;
                // A null plot name becomes empty so that the message formatting still has text to
                // insert.
                var plotName = ex.PlotName ?? string.Empty;
                // The getter already falls back to the feature class name, so this is empty only
                // when no feature class was given or both its name and caption are empty.
                var entityFeatureClassCaption = ex.EntityFeatureClassCaption;
                var attributeName = ex.AttributeName;

                // With no entity given, the attribute name decides between a message about the
                // whole plot and one about a single attribute.
                if (string.IsNullOrEmpty(entityFeatureClassCaption))
                {
                    if (string.IsNullOrEmpty(attributeName))
                    {
                        base.ShowError(Properties.Resources.error_plotBasedOnTemplateCannotModify(plotName));
                    }
                    else
                    {
                        base.ShowError(Properties.Resources.error_plotBasedOnTemplateAttributeNotModifieable(plotName, attributeName));
                    }
                }
                else
                {
                    switch (operationType)
                    {
                        case OperationType.Add:
                            base.ShowError(Properties.Resources.error_ChildEntityCannotBeAddedToTemplatePlot(plotName, entityFeatureClassCaption));
                            break;
                        case OperationType.Delete:
                            base.ShowError(Properties.Resources.error_ChildEntityCannotBeDeletedFromTemplatePlot(plotName, entityFeatureClassCaption));
                            break;
                        case OperationType.Modify:
                            base.ShowError(Properties.Resources.error_ChildEntityNotModifieableTemplatePlot(plotName, entityFeatureClassCaption));
                            break;
                        // Any other operation value falls back to the general "plot based on
                        // template cannot be modified" message.
                        default:
                            base.ShowError(Properties.Resources.error_plotBasedOnTemplateCannotModify(plotName));
                            break;
                    }
                }
            }
            else
            {
                return false;
            }

            // Every branch that did not return false has shown exactly one error message.
            return true;
        }

        #endregion overrides
    }
}
