/*
 * Runs classification over a list of feature IDs on a background task and streams progress text
 * into a rich text box. StartClassifyingInBackgroundThread starts ClassifyBackground with
 * Task.Run, and ClassifyBackground wraps Classify and routes its exceptions. Classify walks the
 * IDs and writes each result through AddOutputLine, which posts the text to the UI thread when
 * called from the worker. The cancellation source is shared: the form's Closing handler cancels it
 * if the work has not finished, and Classify checks it before each feature. The constructor must
 * run first, because InitializeComponent creates the output box.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification;

/// <summary>Form to show output for classify command</summary>
public class FormClassify : Form
{
    private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    private readonly Autodesk.Map.IM.Forms.Dialog dialog;
    private System.ComponentModel.IContainer components;
    private RichTextBox rtbOutput;
    private Button btnClose;
    private readonly List<long> selectedFids = new();
    /// <summary>
    /// Cancelled by the Closing handler attached in StartClassifyingInBackgroundThread and polled
    /// by the loop in Classify.
    /// </summary>
    private System.Threading.CancellationTokenSource cts = new();
    /// <summary>Initializes a new instance of the <see cref="FormClassify"/> class</summary>
    /// <param name="dialog">Dialog object</param>
    /// <param name="selectedFids">List of selected feature IDs</param>
    public FormClassify([NotNull] List<long> selectedFids, [NotNull] Autodesk.Map.IM.Forms.Dialog dialog)
    {
        if (selectedFids == null) throw new ArgumentNullException(nameof(selectedFids));
        if (dialog == null) throw new ArgumentNullException(nameof(dialog));

        this.dialog = dialog;
        this.selectedFids = selectedFids;
        InitializeComponent();
    }

    /// <summary>Starts the classifying in background thread.</summary>
    public void StartClassifyingInBackgroundThread()
    {
        // A reference container holds the flag, so the worker's finally block and the Closing
        // handler read and write the same value.
        var finishedFlag = new ObjectContainer { O = false };
        // The token passed to Task.Run only stops the task from starting if it is already
        // cancelled; once running, the loop in Classify has to check it itself.
        var task = System.Threading.Tasks.Task.Run(() => ClassifyBackground(finishedFlag), cts.Token);

        // Closing the form after classification has finished cancels nothing; closing it earlier
        // makes the loop stop before the next feature.
        Closing += (_, _) => { if (!(bool)finishedFlag.O) cts.Cancel(); };
    }

    private void ClassifyBackground([NotNull] object finishedFlag)
    {
        try
        {
            try
            {
                Classify();
            }
            catch (IndustryModelException e)
            {
                // Database-operation errors are shown to the user as a message, and the task then
                // ends normally; all other IndustryModelExceptions go on to the generic handler
                // below.
                if (IndustryModelException.IsDatabaseOperationException(e))
                    dialog.ApplicationObject.MessageBox(e.Message);
                else
                    throw;
            }
            finally
            {
                ((ObjectContainer)finishedFlag).O = true;
            }
        }
        catch (System.OperationCanceledException)
        {
            // Cancellation is rethrown untouched, so closing the form does not produce an error
            // dialog.
            throw;
        }
        catch (System.Exception e)
        {
            // UI thread has to handle the exceptions raised here. Let's marshal them
            string title = null;
            // Text is read synchronously on the UI thread because the form's properties may only
            // be accessed there.
            Invoke(new GenericDelegate(() => title = Text));
            if (string.IsNullOrEmpty(title))
                title = Resources.WasteWaterImportTitle;
            else
                title = Resources.WasteWaterImportTitle + " - " + title;

            // When HandleException does not handle the exception, an exception dialog is shown and
            // the exception is rethrown, which faults the task.
            if (!e.HandleException(dialog.Document, title))
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(e, true, false);
                throw;
            }
        }
    }
    /// <summary>Method that is used to classify</summary>
    private void Classify()
    {

        // The draw burst stays open until every feature has been processed and is disposed even
        // when an exception or cancellation occurs.
        using (dialog.Document.Map.InitiateDrawBurst())
        {
            var classifier = FeatureClassifyFactory.GetFeatureClassifier(dialog);
            // With no classifier for the dialog's feature class, a single message is written and
            // no feature is processed.
            if (classifier == null)
            {
                AddOutputLine(string.Format(Resources.NoFeatureClassifierFound, dialog.FeatureClass.Name));
                return;
            }

            IClassifier defaultClassifier = null;
            try
            {
                // The default classifier is passed to GetClassifier as a fallback; a
                // RegistryException leaves it null.
                defaultClassifier = ClassificationRegistry.GetDefaultClassifier(dialog.Document.Connection);
            }
            catch (RegistryException e)
            {
                logger.Warn("No default classifier can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.", e);
                // do nothing. if no classifier is present, no fallback is used...
            }

            AddOutputLine(Resources.ClassifyStart);

            AddOutputLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ClassifyNumofObjectsFound, selectedFids.Count));

            foreach (long featureId in selectedFids)
            {
                // Cancellation is checked only between features, so a feature that is already
                // being classified finishes first.
                if (cts.Token.IsCancellationRequested)
                    cts.Token.ThrowIfCancellationRequested();

                // Starts empty, so the loop below writes nothing when no plug-in was found.
                var warningMessage = new List<string>();
                var featureItem = classifier.GetFeature(featureId);
                // A feature that cannot be found is reported and skipped without a separator line.
                if (featureItem == null)
                {
                    AddOutputLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.FeatureCanNotBeFoundFID, featureId));
                    continue;
                }

                AddOutputLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ClassifyObject, featureItem.Feature.GetStringForUser()));

                var inspection = classifier.GetInspection(featureItem);
                if (inspection == null)
                {
                    AddOutputLine(Resources.msgWarningInspectionFeature);
                    continue;
                }

                // get the classification plug-in for this inspection
                var classificationPlugIn = classifier.GetClassifier(inspection, defaultClassifier, out var inspectionShortCode);

                // The inspection short code is written only when GetClassifier supplies a
                // non-empty one.
                if (!string.IsNullOrEmpty(inspectionShortCode))
                    AddOutputLine(inspectionShortCode);

                if (classificationPlugIn != null)
                    warningMessage = classifier.ClassifyFeature(classificationPlugIn, inspection, featureItem);
                else
                    AddOutputLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ErrorMessageUnableToClassifyFeatureNoPlugInFound, featureItem.Feature.GetStringForUser()));
                
                foreach (var message in warningMessage)
                {
                    AddOutputLine(message);
                }
                // A separator follows every feature that got past the lookup and inspection
                // checks.
                AddOutputLine(Resources.ClassifyWindowVerticalSeparator);
            }

            AddOutputLine(Resources.ClassifyEnd);
        }
    }

    /// <summary>Handler for the Close Button</summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">event arguments</param>
    private void BtnCloseClick([NotNull] object sender, [NotNull] EventArgs e)
    {
        try
        {
            // Close raises Closing, which cancels a classification that is still running.
            Close();
        }
        catch (System.Exception exception)
        {
            string title = Text;
            if (string.IsNullOrEmpty(title))
                title = Resources.WasteWaterImportTitle;
            else
                title = Resources.WasteWaterImportTitle + " - " + title;

            if (!exception.HandleException(dialog.Document, title))
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
                throw;
            }
        }
    }

    /// <summary>Add output to rich text box</summary>
    /// <param name="output">Method that should be added</param>
    private void AddOutput([NotNull] string output)
    {
        // Called from the worker, BeginInvoke queues the same call on the UI thread without
        // waiting, so the worker never blocks on the UI.
        if (InvokeRequired)
        {
            // async. Let's wait when GUI is ready
            BeginInvoke(new GenericDelegate(() =>AddOutput(output)));
            return;
        }
        rtbOutput.AppendText(output);
    }

    /// <summary>Add output line to rich text box</summary>
    /// <param name="output">Method that should be added</param>
    private void AddOutputLine([NotNull] string output)
    {
        AddOutput(output + Environment.NewLine);
    }

    /// <summary>Clean up any resources being used.</summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only on an explicit Dispose, and only when it exists.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the output box and the close button, then applies their size, position and text from
    /// the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormClassify));
        rtbOutput = new RichTextBox();
        btnClose = new Button();
        SuspendLayout();
        // 
        // rtbOutput
        // 
        resources.ApplyResources(rtbOutput, "rtbOutput");
        rtbOutput.Name = "rtbOutput";
        // 
        // btnClose
        // 
        resources.ApplyResources(btnClose, "btnClose");
        btnClose.Name = "btnClose";
        btnClose.UseVisualStyleBackColor = true;
        btnClose.Click += BtnCloseClick;
        // 
        // FormClassify
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        Controls.Add(btnClose);
        Controls.Add(rtbOutput);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FormClassify";
        ShowIcon = false;
        ResumeLayout(false);
    }

}
