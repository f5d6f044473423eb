using System;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Holds the layout settings for one batch of snappoints, creates them around a picked point in
    /// one transaction, and keeps the running position numbers across calls.
    /// </summary>
    internal class SnappointArrayData
    {
        public const int MAX_NUM_VALUE_LENGTH = 20;

        private readonly bool onlyCreateUnassigned;

        private readonly FeatureItemCollection<Snappoint> snappoints;

        /// <summary>
        /// The external interface to batch document handling
        /// </summary>
        private readonly WorkflowSupport support;

        /// <summary>
        /// The spacing between the rows of created snappoints in map unit
        /// </summary>
        internal double? RowOffset { get; set; }

        /// <summary>
        /// The spacing between the columns of created snappoints in map unit
        /// </summary>
        internal double? ColumnOffset { get; set; }

        /// <summary>
        /// The number of the rows of created snappoinst.
        /// </summary>
        internal uint? Rows { get; set; }

        /// <summary>
        /// The number of the columns of created snappoinst.
        /// </summary>
        internal uint? Columns { get; set; }

        /// <summary>
        /// The number of the items, which evenly distribute on the circumference of created snappoinst.
        /// </summary>
        internal uint? PolarItems { get; set; }

        /// <summary>
        /// The radius of the circumference of where the polar snappoints should be created.
        /// </summary>
        internal double? Radius { get; set; }

        /// <summary>
        /// Is the new snappoints assigned or unassigned.
        /// </summary>
        internal bool? IsAssigned { get; set; }

        /// <summary>
        /// Is the created snappoint polar.
        /// </summary>
        internal bool? IsPolar { get; set; }

        /// <summary>
        /// Dermine the suitable feature container for create snappoits.
        /// </summary>
        internal IFeatureContainer FeatureContainer { get; set; }

        /// <summary>
        /// Get the current document
        /// </summary>
        internal Document Document => support.Document;

        /// <summary>
        /// Whether only create unassigned snappoints. 
        /// </summary>
        internal bool OnlyCreateUnassigned => onlyCreateUnassigned;

        /// <summary>
        /// Store the created snappoints.
        /// </summary>
        internal FeatureItemCollection<Snappoint> Snappoints => snappoints;

        /// <summary>
        /// Creating snappoints to be or not to be assigned, the curernt row number.
        /// Note that: Row number should be greater than 0.
        /// </summary>
        internal long CurAssignedRow { get; set; }

        /// <summary>
        /// Creating snappoints to be or not to be assigned. the currently unassigned number.
        /// </summary>
        internal long CurUnassignedNumber { get; set; }

        [NotNull]
        private IElectricHelper ElectricHelper => helper ??= Document.Connection.GetElectricHelper();

        private IElectricHelper helper;

        /// <summary>
        /// Initialize an new instance of SnappointArrayData class
        /// </summary>
        /// <param name="support">Document support for current document</param>
        public SnappointArrayData(WorkflowSupport support, bool onlyCreateUnassigned)
        {
            this.support = support;
            this.onlyCreateUnassigned = onlyCreateUnassigned;
            snappoints = new FeatureItemCollection<Snappoint>(support.Document.Connection);

            // Both counters start at 1 and keep counting across repeated CreateSnappoints calls,
            // so later batches continue the numbering instead of restarting it.
            CurAssignedRow = 1;
            CurUnassignedNumber = 1;
            // Defaults are set before any RetrieveSettings call, so every nullable property has a
            // value even when no stored settings exist.
            InitPropertiesWithDefaultValue();
        }

        internal void RetrieveSettings(string settingThema, string settingKey, Dependency dependency)
        {
            var invantCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            string strSettings = support.Document.Settings.ReadString(settingThema, settingKey, dependency);

            if (!String.IsNullOrEmpty(strSettings))
            {
                var settings = strSettings.Split(';');

                // Only a string with exactly eight fields is applied; any other count leaves the
                // current values in place.
                if (settings.Length == 8)
                {
                    // Fields are assigned in order, so a bad field part-way leaves the earlier
                    // fields updated and the later ones at their previous values.
                    try
                    {
                        IsPolar = Convert.ToBoolean(settings[0], invantCultureInfo);
                        IsAssigned = Convert.ToBoolean(settings[1], invantCultureInfo);
                        Columns = Convert.ToUInt32(settings[2], invantCultureInfo);
                        ColumnOffset = Convert.ToDouble(settings[3], invantCultureInfo);
                        Rows = Convert.ToUInt32(settings[4], invantCultureInfo);
                        RowOffset = Convert.ToDouble(settings[5], invantCultureInfo);
                        PolarItems = Convert.ToUInt32(settings[6], invantCultureInfo);
                        Radius = Convert.ToDouble(settings[7], invantCultureInfo);
                    }
                    catch (InvalidCastException)
                    {
                        // reassemble to set default value by keep quite
                    }
                    catch (FormatException)
                    {
                        // reassemble to set default value by keep quite
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same eight fields in the same order that RetrieveSettings reads, joined by
        /// ';' in invariant culture, e.g. "True;False;4;1;4;1;4;1". Every property must have a
        /// value, or .Value throws.
        /// </summary>
        internal void SaveSettings(string settingThema, string settingKey, Dependency dependency)
        {
            var invantCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            var strSettings = new System.Text.StringBuilder();
            strSettings.Append(IsPolar.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(IsAssigned.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(Columns.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(ColumnOffset.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(Rows.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(RowOffset.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(PolarItems.Value.ToString(invantCultureInfo)).Append(";");
            strSettings.Append(Radius.Value.ToString(invantCultureInfo));

            support.Document.Settings.Write(settingThema, settingKey, dependency, strSettings.ToString());
        }

        /// <summary>
        /// Create rectanglar or polar snappoints.
        /// </summary>
        internal void CreateSnappoints(string popMessage)
        {
            // Get the base point first
            Point basePoint = Document.Map.GetPoint(popMessage);
            // A null point means the pick was cancelled; nothing is created and the counters stay
            // unchanged.
            if (basePoint == null)
            {
                // Promointing keyboard input is not allowed, return
                return;
            }

            try
            {
                // Set burst 
                using (Document.Map.InitiateDrawBurst(true))
                {
                    // Geometry creation runs inside a draw burst, so the map is redrawn once for
                    // the whole batch rather than per point.
                    if (IsPolar.Value)
                    {
                        // Create polar snappoints
                        CreatePolarSnappoints(basePoint);
                    }
                    else
                    {
                        // Create rectanagular snappoints
                        CreateRectanglarSnappoints(basePoint);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions that the handler does not report as handled are rethrown with their
                // original stack.
                if (ex.HandleException(Document, Resources.ModuleName, ElectricHelper.CustomExceptionHandler) == false)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks for a base point and then a distance from it; returns false if the pick is
        /// cancelled, otherwise whatever GetDistance reports.
        /// </summary>
        internal bool GetOffset(ref double distance, string promptMsg)
        {
            // Get the base point first
            Point basePoint = Document.Map.GetPoint(promptMsg);
            if (basePoint == null)
            {
                // Promointing keyboard input is not allowed, return
                return false;
            }

            // then get the distance from the base point.
            return Document.Map.GetDistance(promptMsg, basePoint, out distance);
        }

        /// <summary>
        /// Check whether all the data is completed.
        /// </summary>
        internal bool DataComplete
        {
            get
            {
                // Both flags are needed first; then only the fields of the chosen layout are
                // required, so the other layout's values may stay null.
                if (IsAssigned != null && IsPolar != null)
                {
                    if (IsPolar.Value)
                    { // Polar distribution
                        if (PolarItems != null && Radius != null)
                        {
                            return true;
                        }
                    }
                    else
                    { // Rectanglar distribution
                        if (Rows != null && Columns != null && RowOffset != null && ColumnOffset != null)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        ///     Create snappoint in a rectanglar fashion.
        /// </summary>
        /// <param name="basePoint"> the snappoint used as base to create other snappoints</param>
        private void CreateRectanglarSnappoints(Point basePoint)
        {
            var tbconnection = support.Document.Connection;
            // Point appears to be a reference type, since null is checked; if so, the next lines
            // move the picked base point as well.
            var curStartPt = basePoint;

            // Calculate the new snappointoints offset from base point is onlyCreateUnassigned
            if (onlyCreateUnassigned)
            {
                // Regenerate the starting point to create the new snappoints
                curStartPt.X = basePoint.X - ((ColumnOffset.Value * (Columns.Value - 1.0)) / 2);
                // Centres the grid on the picked point, e.g. 4 columns at offset 1 start 1.5 units
                // left of it. Otherwise the pick is the first corner.
                curStartPt.Y = basePoint.Y - ((RowOffset.Value * (Rows.Value - 1.0)) / 2);
            }

            long curColumnNumber = 0;
            // All snappoints in the grid are inserted in one transaction and committed together at
            // the end.
            using (var trans = tbconnection.BeginTransaction())
            {
                double curX = curStartPt.X;
                double curY = curStartPt.Y;
                for (var i = 0; i < Rows.Value; i++)
                {
                    for (var j = 0; j < Columns.Value; j++)
                    {
                        var curSnappointItem = Snappoint.CreateNew(tbconnection);
                        curSnappointItem.Geometry = new Point(curX, curY);

                        // Cues for setting the new Snappoint.
                        if (IsAssigned.Value)
                        {
                            curSnappointItem.IsAssigned = true;
                            // Assigned numbers encode row and column as row*1000+column, e.g. row
                            // 2, column 3 gives 2003. 1000 or more columns would overlap the next
                            // row's numbers.
                            curSnappointItem.PositionNumber = CurAssignedRow * 1000 + ++curColumnNumber;
                        }
                        else
                        {
                            curSnappointItem.IsAssigned = false;
                            // Unassigned snappoints get one running sequence across the whole
                            // grid, in row-major order.
                            curSnappointItem.PositionNumber = CurUnassignedNumber++;
                        }

                        curSnappointItem.PositionOrder = curSnappointItem.PositionNumber;

                        // Sync to new snappoint
                        curSnappointItem.DocumentOrientation = DocumentOrientation.FromMathOrientation(Document.Connection, MathOrientation.ReferenceDirection);
                        curSnappointItem.Insert();
                        snappoints.Add(curSnappointItem);

                        // Update x,y
                        curX += ColumnOffset.Value;
                    }

                    curY += RowOffset.Value;
                    curX = curStartPt.X;
                    // Column numbering restarts at 1 on every row.
                    curColumnNumber = 0;

                    // CurAssignedRow++ if isAssigned.
                    if (IsAssigned.Value)
                    {
                        // The row counter only advances for assigned snappoints; it carries over
                        // to the next batch.
                        ++CurAssignedRow;
                    }
                }

                trans.Commit();
            }
        }

        /// <summary>
        ///     Create snappoints in polar fashion.
        /// </summary>
        /// <param name="basePoint"> the snappoint used as base to create other snappoints</param>
        private void CreatePolarSnappoints(Point basePoint)
        {
            var tbconnection = support.Document.Connection;
            // Even angular step, e.g. 4 items give π/2. PolarItems of 0 would divide by zero,
            // giving an infinite step; the loop then does not run.
            var theta = 2 * Math.PI / PolarItems.Value;
            long curColumnNumber = 0;

            // Allocates polar coordinates along the circumference.
            using (var trans = tbconnection.BeginTransaction())
            {
                for (var i = 0; i < PolarItems.Value; i++)
                {
                    // ITEM[polaritem] = center + radiu*UNIT
                    // UNIT = {cos(a), sin(a)}
                    var alfa = Math.PI - i * theta;
                    var curSnappointItem = Snappoint.CreateNew(tbconnection);
                    curSnappointItem.Geometry = new Point(
                        basePoint.X + Radius.Value * Math.Cos(alfa),
                        basePoint.Y + Radius.Value * Math.Sin(alfa));

                    // Cues for setting the new Snappoint.
                    if (IsAssigned.Value)
                    {
                        curSnappointItem.IsAssigned = true;
                        // All polar items share the current row, numbered 1..n within it, e.g. row
                        // 1 with 4 items gives 1001 to 1004. CurAssignedRow is never advanced
                        // here.
                        curSnappointItem.PositionNumber = CurAssignedRow * 1000 + ++curColumnNumber;
                    }
                    else
                    {
                        curSnappointItem.IsAssigned = false;
                        curSnappointItem.PositionNumber = CurUnassignedNumber++;
                    }

                    curSnappointItem.PositionOrder = curSnappointItem.PositionNumber;

                    // Sync to new snappoint.
                    curSnappointItem.DocumentOrientation = DocumentOrientation.FromMathOrientation(Document.Connection, MathOrientation.ReferenceDirection);
                    curSnappointItem.Insert();
                    snappoints.Add(curSnappointItem);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Initialize the members with default value.
        /// </summary>
        private void InitPropertiesWithDefaultValue()
        {
            // Unassigned-only mode defaults to an unassigned polar layout; otherwise to an
            // assigned grid.
            IsAssigned = !onlyCreateUnassigned;
            IsPolar = onlyCreateUnassigned;
            Radius = 1;
            PolarItems = 4;
            Columns = 4;
            Rows = 4;
            ColumnOffset = 1;
            RowOffset = 1;
        }
    }
}
