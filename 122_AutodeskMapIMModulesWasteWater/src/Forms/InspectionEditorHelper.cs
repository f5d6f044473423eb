/*
 * Supports an inspection editor dialog for sewer sections by converting between pipe positions and
 * video times, creating, linking and deleting observation and rehabilitation features,
 * highlighting observations on the map, checking that media files exist, and reading numbered
 * picture attributes. Most instance methods reach the database, map and message boxes through the
 * Dialog property, which they dereference without a null check. FeatureFactory is built from that
 * dialog's connection on first use, and the default classifier is read from the registry at most
 * once per helper instance. GetTimeByPosition, CalculateFrameRange and GetObservationsAtPosition
 * all build on DecodeTime and on observations sorted by position. Database operation exceptions
 * are shown to the user and swallowed; other IndustryModelExceptions are rethrown.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    ///     InspectionEditorHelper provides utilities for the InspectionEditor
    /// </summary>
    public class InspectionEditorHelper
    {

        #region Private Constants

        /// <summary>
        /// Name looked up in the document's report engine by OpenInspectionReport; if no report has
        /// this name, nothing is shown.
        /// </summary>
        private const string INSPECTION_REPORT_NAME = "WW_Section_Inspection";

        /// <summary>
        /// Picture slots are Image attributes named with this prefix plus a positive integer,
        /// matched without regard to case, for example PICTURE_1 or picture_12.
        /// </summary>
        private const string picAttrNamePrefix = "PICTURE_";

        #endregion

        #region Constructors

        /// <summary>
        ///     InspectionEditorHelper constructor
        /// </summary>
        public InspectionEditorHelper()
        {
            // Clearing the flag makes the first GetClassifierForObservation call that finds no
            // contract classifier read the registry.
            defaultClassifierRead = false;
            defaultClassifier = null;
        }

        #endregion

        #region Private Static Fields

        // Static members are 'eagerly initialized', that is,
        // immediately when class is loaded for the first time.
        // .NET guarantees thread safety for static initialization
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(InspectionEditorHelper));

        #endregion

        #region Public Properties

        /// <summary>
        /// Host dialog that supplies the document, connection, detail dialogs and application
        /// object; it must be set before FeatureFactory or any database method is used.
        /// </summary>
        public Dialog Dialog { get; set; }

        /// <summary>
        /// Gets the feature factory.
        /// </summary>
        /// <value>The feature factory.</value>
        [NotNull]
        public FeatureFactory FeatureFactory
        {
            get
            {
                // Created once and then reused, bound to the connection the dialog's document had
                // at first access; assigning a different Dialog later does not rebuild it.
                if (featureFactory == null)
                {
                    featureFactory = new FeatureFactory(Dialog.Document.Connection);
                }
                return featureFactory;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Decodes the time from the TimeCode attribute.
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="videoReference">The video reference.</param>
        /// <param name="fps">The FPS.</param>
        /// <returns>Value of TimeCode.</returns>
        public double DecodeTime([NotNull]Observation observation, VideoReference videoReference, long fps)
        {
            if (observation == null)
            {
                throw new ArgumentNullException(nameof(observation));
            }
            var videoOffset = 0.0;
            // Parse errors from short, non-numeric or too-large time strings are caught below, and
            // the method returns 0.0, which places the observation at the start of the video
            // instead of failing.
            try
            {
                switch (videoReference)
                {
                    case VideoReference.TimeCode:
                        videoOffset = DecodeTimeCode(observation.TimeCode, fps);
                        break;
                    case VideoReference.Frame:
                        // Only section observations carry a frame number. For other observation
                        // types in Frame mode the offset stays 0.0. Example: frame 250 at 25 fps
                        // gives 250 / 25.0 = 10.0 seconds.
                        var sectionObservation = observation as SectionObservation;
                        if (sectionObservation != null)
                        {
                            videoOffset = (Convert.ToInt32(sectionObservation.Frame) / (double)fps);
                        }
                        break;
                    case VideoReference.VideoCounter:
                        videoOffset = DecodeVideoCounter(observation.TimeCode, fps);
                        break;
                    default:
                        // Any reference value not matched above is decoded as an HHMMSSFF time
                        // code.
                        videoOffset = DecodeTimeCode(observation.TimeCode, fps);
                        break;
                }
            }
            catch (ArgumentException)
            {
                return 0.0;
            }
            catch (OverflowException)
            {
                return 0.0;
            }
            catch (FormatException)
            {
                return 0.0;
            }
            return videoOffset;
        }

        /// <summary>
        ///     Creates the observation.
        /// </summary>
        /// <param name="sectionFid">The section feature id.</param>
        /// <param name="timeCode">The time code.</param>
        /// <param name="inspectionFid">The inspection feature id.</param>
        /// <param name="type">The observation type.</param>
        /// <param name="position">The position.</param>
        /// <param name="positionFrom">The position from.</param>
        /// <param name="positionTo">The position to.</param>
        /// <param name="length">The length.</param>
        public void CreateObservation(long sectionFid, [NotNull]string timeCode, long inspectionFid, ObservationType type, double position, long positionFrom, long positionTo, double length)
        {
            // Reading the FeatureFactory property here also initialises the featureFactory field,
            // which is why the field can be used directly for the end observation below. The new
            // FID is read before Insert, so the filter uses the id assigned at creation.
            var observation = FeatureFactory.CreateSectionObservation();
            observation.SectionFID = sectionFid;
            observation.InspectionFID = inspectionFid;

            observation.TimeCode = timeCode;
            observation.Position = position;
            observation.PositionFrom = positionFrom;
            observation.PositionTo = positionTo;

            SectionObservation observationEnd = null;
            // Filter later applied to the observation detail dialog so that it shows only the rows
            // created by this call.
            var strGet = new StringBuilder();
            strGet.AppendFormat("FID = {0}", observation.FID);
            // A longitudinal damage is stored as two features: the start, and an end observation
            // placed length further along, linked through EndObservationFID. Example: position
            // 12.5 and length 3 put the end at 15.5.
            if (type == ObservationType.LongitudinalDamageStart)
            {
                observationEnd = featureFactory.CreateSectionObservation();
                observationEnd.SectionFID = sectionFid;
                observationEnd.InspectionFID = inspectionFid;
                observationEnd.Position = observation.Position + length;
                observationEnd.PositionFrom = positionFrom;
                observationEnd.PositionTo = positionTo;

                observation.EndObservationFID = observationEnd.FID;

                strGet.AppendFormat(" OR FID = {0}", observationEnd.FID);
            }

            try
            {
                // The start observation is inserted before its end observation. Geometries for the
                // whole inspection are then regenerated so the map shows the new points.
                observation.Insert();
                if (observationEnd != null)
                {
                    observationEnd.Insert();
                }

                var gemCreator = new ObservationGeometriesCreator(Dialog.Document.Connection);
                gemCreator.CreateGeometries(observation.Inspection, null);
            }
            catch (IndustryModelException ex)
            {
                // A database operation failure is reported to the user, and the method returns
                // without refreshing the detail dialog; any other model exception propagates to
                // the caller.
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    Dialog.ApplicationObject.MessageBox(ex.Message);
                    return;
                }
                throw;
            }

            // The detail dialog may be absent from this form, in which case the insert stands but
            // nothing is refreshed.
            var sectionObserveDialog = Dialog.DetailDialogs.Item("WW_SECTION_OBSERVE");
            if (sectionObserveDialog != null)
            {
                sectionObserveDialog.Filter = strGet.ToString();
                sectionObserveDialog.Requery();
                sectionObserveDialog.Refresh();
            }
        }

        /// <summary>
        /// Gets the time by position.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        /// <param name="position">The position.</param>
        /// <returns>The time.</returns>
        public double GetTimeByPosition([NotNull]SectionInspection inspection, double position)
        {
            if (inspection == null)
            {
                throw new ArgumentNullException(nameof(inspection));
            }

            // howOften ends as the last observation at or before the position and howOftenLater as
            // the first one beyond it. Observations with a null Position match neither comparison,
            // so they are skipped.
            SectionObservation howOften = null;
            SectionObservation howOftenLater = null;
            // A missing video reference is treated as a time code throughout this method.
            var videoReference = inspection.VideoReference ?? VideoReference.TimeCode;

            foreach (var sectionObserve in inspection.SortedSectionObservations)
            {
                if (sectionObserve.Position <= position)
                {
                    howOften = sectionObserve;
                }
                else if (sectionObserve.Position > position)
                {
                    howOftenLater = sectionObserve;
                    break;
                }
            }

            // 25 fps is the default whenever the film has no frame information or its Fps is null.
            var fps = 25L;
            var timeoffset = 0.0;

            if (howOften != null)
            {
                var startframe = 0L;
                if (inspection.Film != null && inspection.Film.FilmFrame != null)
                {
                    // The film's EndFrame serves as the time of the far end of the inspection when
                    // no observation lies beyond the position.
                    fps = inspection.Film.FilmFrame.Fps ?? fps;
                    startframe = inspection.Film.FilmFrame.EndFrame ?? 0;
                }

                var startTime = DecodeTime(howOften, videoReference, fps);
                double endTime;
                double sectionPosition;

                if (howOftenLater != null)
                {
                    endTime = DecodeTime(howOftenLater, videoReference, fps);
                    // Linear interpolation between the two bracketing observations. Example:
                    // observations at 10 m (20 s) and 20 m (40 s) with position 15 give a fraction
                    // of 0.5 and a time of 20 + 0.5 * 20 = 30 s. The later position is always
                    // strictly greater, so the divisor is non-zero.
                    sectionPosition = ((position - howOften.Position) / (howOftenLater.Position - howOften.Position)) ?? 0;
                }
                else
                {
                    // Past the last observation, the method interpolates from that observation's
                    // time to the film end, using the share of the remaining inspection length.
                    endTime = startframe / (double)fps;
                    var posoffset = inspection.LengthOfInspection - howOften.Position;
                    // A remaining length of 0.001 or less, or a null length, sets the fraction to
                    // zero to avoid dividing by (almost) zero.
                    if (System.Math.Abs(posoffset ?? 0) > 0.001)
                    {
                        var rUpposOffset = (position - howOften.Position);
                        var downposOffset = inspection.LengthOfInspection - howOften.Position;
                        sectionPosition = (rUpposOffset / downposOffset) ?? 0;
                    }
                    else
                    {
                        sectionPosition = 0.0;
                    }
                }
                // Before the first observation, howOften is null and the time stays 0.0.
                timeoffset = startTime + sectionPosition * (endTime - startTime);
            }

            // Clamped because interpolation towards an earlier film end time, or a negative
            // fraction, can produce a negative time.
            if (timeoffset < 0)
            {
                timeoffset = 0;
            }
            // Only an explicit Frame reference returns the interpolated time directly. A null
            // reference is not equal to Frame here, so it goes through the offset mapping below.
            if (inspection.VideoReference ==
                VideoReference.Frame)
            {
                return timeoffset;
            }
            var mFrame = 0.0;
            var mPFrame = 0.0;
            var tcFrame = 0.0;
            var tcPCFrame = 0.0;
            var llFrame = 0.0;
            // With at least two film offsets, the time-code frame (time * fps) is mapped to an
            // MPEG frame. The mapping interpolates between the last offset below it and the first
            // offset at or above it, then converts back to seconds. Example: offsets (tc 0, mpeg
            // 0) and (tc 1000, mpeg 900), 20 s at 25 fps: tc frame 500 gives 0 + 900 * 500 / 1000
            // = 450, and 450 / 25 = 18 s.
            if (inspection.Film != null && inspection.Film.SortedFilmOffsets.Count > 1)
            {
                foreach (var rr in inspection.Film.SortedFilmOffsets)
                {
                    if (rr.MpegFrameNo != null && rr.TcFrameNo != null)
                    {
                        if (timeoffset * fps > rr.TcFrameNo)
                        {
                            mPFrame = rr.MpegFrameNo.Value;
                            tcPCFrame = rr.TcFrameNo.Value;
                        }
                        else
                        {
                            mFrame = rr.MpegFrameNo.Value;
                            tcFrame = rr.TcFrameNo.Value;
                            break;
                        }
                    }
                }
                llFrame = (mPFrame + (mFrame - mPFrame) * (timeoffset * fps - tcPCFrame) / (tcFrame - tcPCFrame)) / fps;
            }
            else if (inspection.SortedSectionObservations.Count > 0)
            {
                var firObserveTime = DecodeTime(inspection.SortedSectionObservations[0], videoReference, fps);
                llFrame = timeoffset - firObserveTime;
            }
            return llFrame;
        }

        /// <summary>
        /// Encodes the time.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="videoReference">The video reference.</param>
        /// <param name="fps">The FPS.</param>
        /// <returns>The time code.</returns>
        [NotNull]
        public string EncodeTime(double time, VideoReference videoReference, long fps)
        {
            // Returned unchanged for Frame, VideoCounter and any other non-TimeCode reference.
            var endTime = "00000000";
            try
            {
                switch (videoReference)
                {
                    // Get endTime of Time Code
                    case VideoReference.TimeCode:
                        // The whole seconds are split into hours, minutes and seconds, and the
                        // fractional part becomes a frame count at fps. Example: 3725.48 s at 25
                        // fps gives 1 h, 2 min, 5 s and frame 12, encoded as "01020512".
                        var seconds = (long)System.Math.Floor(time);
                        var hours = seconds / 3600;
                        var minutes = (seconds % 3600) / 60;
                        var second = seconds % 60;
                        var frame = (long)((time - seconds) * fps);
                        endTime = $"{hours:00}{minutes:00}{second:00}{frame:00}";
                        break;
                    case VideoReference.Frame:
                    case VideoReference.VideoCounter:
                        break;
                    default:
                        break;
                }
            }
            catch (DivideByZeroException)
            {
                return "00000000";
            }
            return endTime;
        }

        /// <summary>
        /// Shows the observation in map.
        /// </summary>
        /// <param name="obsList">The observations list.</param>
        /// <param name="isHighlight">if set to <c>true</c> [is highlight].</param>
        /// <param name="isZoom">if set to <c>true</c> [is zoom].</param>
        public void ShowObservationInMap([CanBeNull]List<SectionObservation> obsList, bool isHighlight, bool isZoom)
        {
            // No work is done without a dialog, when the map reports it is not connected, or when
            // there is nothing to highlight.
            if (Dialog == null || !Dialog.Document.Map.IsConnected(true))
            {
                return;
            }

            if (obsList == null || obsList.Count <= 0)
            {
                return;
            }

            var featureList = new FeatureList();
            foreach (var obs in obsList)
            {
                featureList.Add(obs.Feature);
            }

            // The same call either highlights or removes the highlight; isZoom is passed through
            // to the map.
            var theHighlightMode = isHighlight ?
                MapLogic.HighlightModes.Highlight :
                MapLogic.HighlightModes.Unhighlight;
            Dialog.Document.Map.HighlightFeatures(featureList, theHighlightMode, isZoom);
        }

        /// <summary>
        /// Shows the observation in map.
        /// </summary>
        /// <param name="fids">The fids.</param>
        /// <param name="isHighlight">if set to <c>true</c> [is highlight].</param>
        /// <param name="isZoom">if set to <c>true</c> [is zoom].</param>
        public void ShowObservationInMap([CanBeNull]long[] fids, bool isHighlight, bool isZoom)
        {
            // Same guards as the list overload, but the map is given feature ids directly instead
            // of loaded features.
            if (Dialog == null || !Dialog.Document.Map.IsConnected(true))
            {
                return;
            }

            if (fids == null || fids.Length <= 0)
            {
                return;
            }

            var theHighlightMode = isHighlight ?
                MapLogic.HighlightModes.Highlight :
                MapLogic.HighlightModes.Unhighlight;
            Dialog.Document.Map.HighlightFeatures(fids, theHighlightMode, isZoom);
        }

        /// <summary>
        /// Fixes the damage.
        /// </summary>
        /// <param name="observation">The observation.</param>
        public void FixDamage([NotNull]SectionObservation observation)
        {
            if (observation == null)
            {
                throw new ArgumentNullException(nameof(observation));
            }
            // A rehabilitation record is created for the observation's section and inserted first,
            // so that its FID can be stored on the observation.
            var rehab = FeatureFactory.CreateSectionRehabilitation();
            if (observation.SectionFID.HasValue)
            {
                rehab.SectionFID = observation.SectionFID;
            }
            try
            {
                rehab.Insert();
            }
            catch (IndustryModelException ex)
            {
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    Dialog.ApplicationObject.MessageBox(ex.Message);
                    return;
                }
                throw;
            }
            observation.SectionRehabilitationFID = rehab.FID;

            // If linking the observation fails, the freshly inserted rehabilitation is deleted so
            // that no unreferenced record remains, before the error is reported or rethrown.
            try
            {
                observation.Update();
            }
            catch (IndustryModelException ex)
            {
                rehab.Delete();
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    Dialog.ApplicationObject.MessageBox(ex.Message);
                    return;
                }
                throw;
            }
            // The rehabilitation dialog is opened filtered to the new record, if the document has
            // that dialog.
            var whereClause = $"FID = {rehab.FID}";

            var rehabDialog = Dialog.Document.Dialogs.Item("WW_SECTION_REHABILITATION");
            if (rehabDialog != null)
            {
                rehabDialog.Show(whereClause);
            }
        }

        /// <summary>
        /// Deletes the observation.
        /// </summary>
        /// <param name="observation">The observation.</param>
        public void DeleteObservation([NotNull]SectionObservation observation)
        {
            if (observation == null)
            {
                throw new ArgumentNullException(nameof(observation));
            }
            try
            {
                observation.Delete();
            }
            catch (IndustryModelException ex)
            {
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    Dialog.ApplicationObject.MessageBox(ex.Message);
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// Deletes the observation.
        /// </summary>
        /// <param name="fid">The FID of observation.</param>
        public void DeleteObservation(long fid)
        {
            // Deleting by FID needs the observation feature class; if the connection does not have
            // it, the call does nothing.
            FeatureClass sectionObserveFeatureClass = Dialog.Connection.FeatureClasses["WW_SECTION_OBSERVE"];

            if (sectionObserveFeatureClass == null)
            {
                return;
            }

            try
            {
                sectionObserveFeatureClass.DeleteFeature(fid);
            }
            catch (IndustryModelException ex)
            {
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    Dialog.ApplicationObject.MessageBox(ex.Message);
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// Opens the inspection report.
        /// </summary>
        public void OpenInspectionReport()
        {
            // Shows a preview of the inspection report only when the document defines a report
            // with that name.
            var reports = Dialog.Document.ReportEngine.Reports();
            var inspectionReport = reports.Item(INSPECTION_REPORT_NAME);
            inspectionReport?.PreView();
        }

        /// <summary>
        /// Checks the media URL valid.
        /// </summary>
        /// <param name="imageURL">The image URL.</param>
        /// <param name="showWarning">if set to <c>true</c> [show warning].</param>
        public bool CheckMediaURLValid([NotNull]ref string imageURL, bool showWarning)
        {
            if (imageURL == null)
            {
                throw new ArgumentNullException(nameof(imageURL));
            }

            // Paths of the form CDROM:\\label\rest are resolved by finding a disc or removable
            // drive whose volume label matches. Other paths are checked as they are.
            if (imageURL.ToUpper().StartsWith(@"CDROM:\\", StringComparison.Ordinal))
            {
                // After StrSplit, the code treats label as the volume label and imageURL as the
                // path relative to the drive root.
                var label = imageURL.Substring(@"CDROM:\\".Length);
                Autodesk.Map.IM.Forms.Tools.StrSplit(ref label, ref imageURL, @"\");
                var foundDrive = false;
                // The retry loop runs until the file is found, the user cancels, or warnings are
                // off. With showWarning false, every failure returns false without prompting.
                while (true)
                {
                    if (!foundDrive)
                    {
                        // Only drives that are ready are compared, and the comparison is ordinal,
                        // so the label must match exactly, including case.
                        foreach (var info in Environment.GetLogicalDrives().Select(drive => new DriveInfo(drive))
                            .Where(info => info.DriveType == DriveType.CDRom || info.DriveType == DriveType.Removable))
                        {
                            if (info.IsReady)
                            {
                                if (string.Compare(label, info.VolumeLabel, StringComparison.Ordinal) == 0)
                                {
                                    // DriveInfo.ToString gives the drive's root name (for example
                                    // D:\), which is prefixed to the relative path. Because
                                    // imageURL is passed by ref, the caller sees this resolved
                                    // path even if the method later returns false.
                                    imageURL = info.ToString() + imageURL;
                                    foundDrive = true;
                                    break;
                                }
                            }
                        }
                    }
                    // Once the drive is found, a retry only re-checks the file and does not search
                    // the drives again.
                    if (foundDrive)
                    {
                        if (!File.Exists(imageURL))
                        {
                            if (showWarning)
                            {
                                if (MessageBox.Show(
                                    string.Format(Resources.FileNotFoundOnDisk, imageURL, label),
                                    Resources.FileNotFound,
                                    MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                                {
                                    return false;
                                }
                                continue;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (showWarning)
                    {
                        // When no matching disc is present, the user is asked to insert it; Retry
                        // scans the drives again.
                        if (MessageBox.Show(string.Format(Resources.PleaseInsertDisc, label), Resources.FileNotFound, MessageBoxButtons.RetryCancel)
                            == DialogResult.Cancel)
                        {
                            return false;
                        }
                        continue;
                    }
                    return false;
                }
            }
            else
            {
                // For ordinary or network paths, the file's existence is re-checked on each Retry.
                while (true)
                {
                    if (!File.Exists(imageURL))
                    {
                        if (showWarning)
                        {
                            if (MessageBox.Show(string.Format(Resources.FileNotFoundOnServer, imageURL),
                                Resources.FileNotFound,
                                MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                            {
                                return false;
                            }
                            continue;
                        }
                    }
                    else
                    {
                        break;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the video URL valid.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        /// <param name="url">The URL.</param>
        /// <param name="showWarning">if set to <c>true</c> [show warning].</param>
        public bool CheckVideoUrlValid(
            [CanBeNull]SectionInspection inspection,
            [NotNull]out string url,
            bool showWarning)
        {
            // url stays empty unless the film path resolves to an existing file. A missing
            // inspection, film or path returns false without any prompt.
            url = string.Empty;
            if (inspection == null || inspection.Film == null || string.IsNullOrEmpty(inspection.Film.FilmPath))
            {
                return false;
            }
            // A copy is resolved so that the inspection's stored FilmPath is not changed when a
            // CDROM path is rewritten to a drive path.
            var imageURL = inspection.Film.FilmPath;
            var result = CheckMediaURLValid(ref imageURL, showWarning);
            if (result)
            {
                url = imageURL;
            }
            return result;
        }

        /// <summary>
        /// Gets the observations at the a given position (take into account the tolerance)
        /// </summary>
        /// <param name="currentInspection">The current inspection.</param>
        /// <param name="position">The position.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>The list of observations</returns>
        [NotNull]
        public List<SectionObservation> GetObservationsAtPosition(
            [CanBeNull]SectionInspection currentInspection,
            double position,
            double tolerance)

        {
            var ret = new List<SectionObservation>();
            if (currentInspection != null)
            {
                // The classifier decides which observations count as longitudinal damage starts.
                var classifier = GetClassifierForObservation(currentInspection);
                try
                {
                    foreach (var observation in currentInspection.SortedSectionObservations)
                    {
                        // A longitudinal damage matches when the position lies between its start
                        // and end, inclusive; a start without a linked end never matches.
                        if (observation.GetObservationType(classifier) == ObservationType.LongitudinalDamageStart)
                        {
                            if ((observation.LongitudinalEndObservation != null) &&
                                (observation.Position <= position) &&
                                (observation.LongitudinalEndObservation.Position >= position))
                            {
                                ret.Add(observation);
                            }
                        }
                        else
                        {
                            // A point observation matches when it lies within the tolerance.
                            // Example: position 5 with tolerance 0.1 includes 4.95 and 5.1; an
                            // observation at 5.2 ends the scan. A null Position counts as 0.
                            if (System.Math.Abs((observation.Position ?? 0) - position) <= tolerance)
                            {
                                ret.Add(observation);
                            }
                            // Only point observations can end the scan early; longitudinal starts
                            // never trigger the break.
                            if (((observation.Position - position) ?? 0) > tolerance)
                            {
                                // because these are ordered by position, no other obs are going to be at this position
                                break;
                            }
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // If the connection is lost during enumeration, the error is logged and the
                    // observations collected so far are returned.
                    logger.ErrorFormat("Connection closed");
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the current classifier for add new observation
        /// </summary>
        /// <param name="inspection">The current inspection.</param>
        /// <returns>The current Classifier</returns>
        [CanBeNull]
        public IClassifier GetClassifierForObservation([CanBeNull]Inspection inspection)
        {
            // A classifier from the inspection's contract takes precedence over the registry
            // default.
            if (inspection != null)
            {
                var data = inspection.InspectionCollection;
                if (data != null)
                {
                    var contract = data.GetInspectionContract(inspection);
                    if (contract != null)
                    {
                        var contractClassifier = contract.GetClassifierToUse();
                        if (contractClassifier != null)
                        {
                            return contractClassifier;
                        }
                    }
                }
            }

            // The flag is set before the registry read, so a failed read is reported once and
            // later calls return the cached null without retrying.
            if (!defaultClassifierRead)
            {
                try
                {
                    defaultClassifierRead = true;
                    defaultClassifier = ClassificationRegistry.GetDefaultClassifier(Dialog.Connection);
                }
                catch (RegistryException ex)
                {
                    logger.Warn("Probably no wastewater classification plug-in installed.", ex);

                    var title = string.Format(Resources.MsgBoxTitleNoClassificationPlugInInstalled, Resources.InspectionEditorFormName);

                    // The desktop product shows a task dialog owned by the main window, while the
                    // web product falls back to the application's message box.
                    if (ProductInfo.CurrentlyRunning != Product.Web)
                    {
                        TaskDialog.Show(Dialog.Desktop.MainWindow, ex.Message, title,
                            TaskDialogButtons.OK, TaskDialogIcons.Error, null, false);
                    }
                    else
                    {
                        Dialog.ApplicationObject.MessageBox(ex.Message, title);
                    }
                }
            }
            return defaultClassifier;
        }

        /// <summary>
        /// Reads a time code as HHMMSSFF. Shorter strings are left-padded with zeros, and
        /// characters after the eighth are ignored.
        /// </summary>
        private static double DecodeTimeCode([NotNull]string timeCode, long fps)
        {
            if (timeCode.Length < 8)
            {
                timeCode = timeCode.PadLeft(8, '0');
            }
            var hours = Convert.ToInt32(timeCode.Substring(0, 2));
            var minutes = Convert.ToInt32(timeCode.Substring(2, 2));
            var seconds = Convert.ToInt32(timeCode.Substring(4, 2));
            var frames = Convert.ToInt32(timeCode.Substring(6, 2));
            // Frames are counted from 1, so frame 00 is read as frame 01 and both add no fraction.
            if (frames == 0)
            {
                frames = 1;
            }
            // Example: "00010213" at 25 fps gives 60 + 2 + (13 - 1) / 25 = 62.48 s.
            return hours * 3600.0 + minutes * 60.0 + seconds + ((frames - 1.0) / fps);
        }

        /// <summary>
        /// Reads a counter as HHMMSS with whole-second resolution. Example: "012345" gives 3600 +
        /// 23 * 60 + 45 = 5025 s.
        /// </summary>
        private static double DecodeVideoCounter([NotNull]string videoCounter, long fps)
        {
            if (videoCounter.Length < 6)
            {
                videoCounter = videoCounter.PadLeft(6, '0');
            }
            var hours = Convert.ToInt32(videoCounter.Substring(0, 2));
            var minutes = Convert.ToInt32(videoCounter.Substring(2, 2));
            var seconds = Convert.ToInt32(videoCounter.Substring(4, 2));
            return hours * 3600 + minutes * 60 + seconds;
        }

        /// <summary>
        /// Calculates the frame range.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public void CalculateFrameRange([CanBeNull]SectionInspection inspection, out double start, out double end)
        {
            // Both outputs are zero for a null inspection.
            start = end = 0.0;
            if (inspection != null)
            {
                // When film frame data exists, the range is start and end frame divided by the
                // film's fps (default 25). Example: frames 250 to 1500 give 10 s to 60 s.
                if (inspection.Film != null && inspection.Film.FilmFrame != null)
                {
                    var fps = inspection.Film.FilmFrame.Fps ?? 25;
                    start = ((double)((inspection.Film.FilmFrame.StartFrame ?? 0))) / fps;
                    end = (double)((inspection.Film.FilmFrame.EndFrame ?? 0)) / fps;
                }
                else
                {
                    // Without film frame data, the start stays 0 and the end is the time span from
                    // the first to the last observation, decoded at 25 fps. This applies only when
                    // there are more than two observations; otherwise the end is a fixed 5
                    // seconds.
                    var observations = inspection.SortedSectionObservations;
                    if (observations.Count > 2)
                    {
                        end = DecodeTime(observations[observations.Count - 1], inspection.VideoReference ?? VideoReference.TimeCode, 25) -
                            DecodeTime(observations[0], inspection.VideoReference ?? VideoReference.TimeCode, 25);
                    }
                    else
                    {
                        end = 5;
                    }
                }
            }
        }

        /// <summary>
        /// Recursively maps each IIS directory entry's path to its physical Path property. Entries
        /// whose path ends in /bin are not added, but their children are still visited.
        /// </summary>
        private static void GetVirtualIISPath([NotNull]DirectoryEntry entry, [NotNull]HashMap<string, string> virtualPathMap)
        {
            try
            {
                if (entry.Properties["Path"].Count > 0)
                {
                    var physicalPath = entry.Properties["Path"][0].ToString();
                    var virtualName = entry.Path;
                    if (!virtualName.ToLower().EndsWith("/bin", StringComparison.Ordinal))
                    {
                        virtualPathMap.Add(virtualName, physicalPath);
                    }
                }

                // Each recursive call has its own catch, so a COM failure while reading one entry
                // or listing its children silently ends only that branch.
                foreach (DirectoryEntry child in entry.Children)
                {
                    GetVirtualIISPath(child, virtualPathMap);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                
            }
        }

        /// <summary>
        /// Gets the picture attribute names.
        /// </summary>
        /// <param name="fc">The fc.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        [NotNull]
        public static IList<string> GetPicAttrbuteNames([NotNull] FeatureClass fc)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            List<string> definedPicAttrNames = new List<string>();
            foreach (Attribute attr in fc.Attributes)
            {
                // Only Image attributes with the picture prefix and a positive integer suffix are
                // kept: PICTURE_3 qualifies, but PICTURE_0, PICTURE_ and PICTURE_A do not. The
                // result keeps the feature class's attribute order.
                if (!string.IsNullOrEmpty(attr.Name)
                    && attr.Name.StartsWith(picAttrNamePrefix, StringComparison.InvariantCultureIgnoreCase)
                    && attr.Type == DataType.Image)
                {
                    string strNo = attr.Name.Substring(picAttrNamePrefix.Length);
                    int no = 0;
                    if (!string.IsNullOrEmpty(strNo) && int.TryParse(strNo, out no) && no > 0)
                    {
                        definedPicAttrNames.Add(attr.Name);
                    }
                }
            }
            return definedPicAttrNames;
        }

        /// <summary>
        /// Determines whether the given section observation contains a picture issue by any of the picture
        /// attributes identified by the <paramref name="picAttrNames" /> list.
        /// </summary>
        /// <param name="sectionObserve">The section observe.</param>
        /// <param name="picAttrNames">The pic attr names.</param>
        /// <returns><c>true</c> if the specified section observe has picture; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static bool HasPicture([NotNull]SectionObservation sectionObserve, [NotNull] IList<string> picAttrNames)
        {
            if (sectionObserve == null)
            {
                throw new ArgumentNullException("sectionObserve");
            }

            if (picAttrNames == null)
            {
                throw new ArgumentNullException("picAttrNames");
            }

            // Returns true at the first listed attribute that exists on the feature and has a
            // non-empty value; names missing from the feature are skipped.
            foreach (string picAttrName in picAttrNames)
            {
                if (sectionObserve.Feature.Attributes.Contains(picAttrName))
                {
                    string picVal = sectionObserve.Feature.Attributes[picAttrName].ValueString;
                    if (!string.IsNullOrEmpty(picVal))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the section observation pictures.
        /// </summary>
        /// <param name="sectionObserve">The section observe.</param>
        /// <returns>IDictionary&lt;System.Int32, System.String&gt;.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static IDictionary<int, string> GetSectionObservationPictures([NotNull] SectionObservation sectionObserve)
        {
            if (sectionObserve == null)
            {
                throw new ArgumentNullException("sectionObserve");
            }

            // Keying by slot number makes enumeration numeric, so PICTURE_2 comes before
            // PICTURE_10.
            var pics = new SortedDictionary<int, string>();
            // These names come from GetPicAttrbuteNames, so each suffix here parses to a positive
            // number. Slots whose value is empty are left out.
            IList<string> picAttrNames = GetPicAttrbuteNames(sectionObserve.FeatureClass);
            foreach (string picAttrName in picAttrNames)
            {
                string strNo = picAttrName.Substring(picAttrNamePrefix.Length);
                int no = 0;
                string picVal = sectionObserve.Feature.Attributes[picAttrName].ValueString;
                if (!string.IsNullOrEmpty(strNo)
                    && int.TryParse(strNo, out no)
                    && !string.IsNullOrEmpty(picVal))
                {
                    pics.Add(no, picVal);
                }
            }
            return pics;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing field for the lazily created FeatureFactory property.
        /// </summary>
        private FeatureFactory featureFactory;
        /// <summary>
        /// Set to true once a registry read of the default classifier has been attempted, whether
        /// or not it succeeded.
        /// </summary>
        private bool defaultClassifierRead;
        /// <summary>
        /// Cached registry default; it stays null if the read failed or has not happened yet.
        /// </summary>
        private IClassifier defaultClassifier;

        #endregion

    }
}
