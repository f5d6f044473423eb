/*
 * Hooks the construction (COGO) tools and the dimensioning commands into a document. On Load it
 * registers two command-line commands, sets up a helper on the connection and starts vetoing clone
 * requests for feature classes under the Construct and Dimension topics; Unload undoes each of
 * those steps. The host then calls OnInitToolBars and OnInitMenus, which wire click handlers and
 * add toolbar buttons only when admin mode, the installed data model or map capabilities allow.
 * Each toolbar click and each TBCOGO keyword goes through Application.Interaction to a matching
 * interaction method. Apart from the report, these check map connection, and for some tools the 3D
 * setting, before opening a form or running a one-shot operation. Dimensioning menu items pass a
 * short code as interaction data, and that code picks the Dimensioning handler for the selected
 * feature class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using ToolBar = Autodesk.Map.IM.Forms.ToolBar;

using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Graphic;
using System.ComponentModel.Design;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Construct.DataModel;

using Autodesk.Map.IM.CommandRegistry.API;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;

using System.Linq;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// Autodesk.Map.IM.Forms Document interface to the application.
    /// </summary>
    public class PlugIn : DocumentPlugIn
    {

        #region Constants for creation of spatial constructions

        /// <summary>
        /// Global name of the keyword last chosen at the TBCOGO prompt. The next prompt uses it as
        /// its default. It stays null until a valid index has been picked once, and it belongs to
        /// this plug-in instance, so each document remembers its own choice.
        /// </summary>
        private string lastSelectedCogoKeyword = null;

        /// <summary>
        /// Keyword global names offered by TBCOGO_DoCommand. Each constant is used twice, once as
        /// the keyword added to the prompt and once as a case label in the dispatch switch, so both
        /// uses stay in step only while they share these constants. Matching is ordinal and
        /// case-sensitive.
        /// </summary>
        private const string COGO_TYPE_INTERSECTION = "INTERSECTION";
        private const string COGO_TYPE_ARCINTERSECTION = "ARCINTERSECTION";
        private const string COGO_TYPE_ORTHOGONALCALC = "ORTHOGONALCALC";
        private const string COGO_TYPE_POLARCALC = "POLARCALC";
        private const string COGO_TYPE_ORTHOGONALPROJECTION = "ORTHOGONALPROJECTION";
        private const string COGO_TYPE_SNAPTRIM = "SNAPTRIM";
        private const string COGO_TYPE_SPLIT = "SPLIT";
        private const string COGO_TYPE_JOINLINES = "JOINLINES";
        private const string COGO_TYPE_ADDVERTEX = "ADDVERTEX";
        private const string COGO_TYPE_REMOVEVERTEX = "REMOVEVERTEX";
        private const string COGO_TYPE_INSERTPOINT = "INSERTPOINT";
        private const string COGO_TYPE_EXTRACTPOINT = "EXTRACTPOINT";
        private const string COGO_TYPE_OFFSET = "OFFSET";
        private const string COGO_TYPE_RIGHTANGLECOURSE = "RIGHTANGLECOURSE";
        private const string COGO_TYPE_FREESTANDPOINT = "FREESTANDPOINT";
        private const string COGO_TYPE_CENTER = "CENTER";
        #endregion Constants for creation of spatial constructions

        #region Toolbar buttons
        /// <summary>
        /// Toolbar buttons are created with the plug-in but do nothing until OnInitToolBars
        /// attaches their Click handlers. Whether each one actually appears on the toolbar is
        /// decided there, from admin mode and map capabilities.
        /// </summary>
        public ToolBarButton AddVertexTB = new ToolBarButton();
        public ToolBarButton ArcIntersectionTB = new ToolBarButton();
        public ToolBarButton CenterTB = new ToolBarButton();
        public ToolBarButton FreeStandpointTB = new ToolBarButton();
        public ToolBarButton IntersectionTB = new ToolBarButton();
        public ToolBarButton OrthogonalCalculationTB = new ToolBarButton();
        public ToolBarButton PolarCalculationTB = new ToolBarButton();
        public ToolBarButton ProjectionTB = new ToolBarButton();
        public ToolBarButton RemoveVertexTB = new ToolBarButton();
        public ToolBarButton PointExtractionTB = new ToolBarButton();
        public ToolBarButton PointInsertionTB = new ToolBarButton();
        public ToolBarButton ReportTB = new ToolBarButton();
        public ToolBarButton RightAngleCourseTB = new ToolBarButton();
        public ToolBarButton SnapTrimTB = new ToolBarButton();
        public ToolBarButton SplitTB = new ToolBarButton();
        public ToolBarButton WallBuilderTB = new ToolBarButton();
        public ToolBarButton JoinLineTB = new ToolBarButton();
        #endregion Toolbar buttons

        /// <summary>
        /// The constructor only subscribes to lifecycle events. The real setup in Loading needs
        /// this.Document, which it reads to reach the command registry and the connection.
        /// </summary>
        public PlugIn()
        {
            #region Documentation
            // Register event handler for performing initializations 
            // when the document is loaded and when unloaded.
            #endregion Documentation
            this.Load += new EventHandler(Loading);
            this.Unload += new EventHandler(Unloading);

        }
        #region Documentation
        // Definition which overrides events in the base class.
        #endregion Documentation
        public override void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            //Initialize toolbars if document object has been set.
            if (this.Document != null)
            {

                // Each Click handler only schedules an interaction through
                // Application.Interaction. The work then runs in the matching interaction method,
                // which is the same target the TBCOGO command uses. The handlers are attached each
                // time this method runs with a document set.
                this.IntersectionTB.Click += new EventHandler(this.IntersectionHandler);
                this.ArcIntersectionTB.Click += new EventHandler(this.ArcIntersectionHandler);
                this.OrthogonalCalculationTB.Click += new EventHandler(this.OrthogonalCalculationHandler);
                this.PolarCalculationTB.Click += new EventHandler(this.PolarCalculationHandler);
                this.ProjectionTB.Click += new EventHandler(this.ProjectionHandler);
                this.FreeStandpointTB.Click += new EventHandler(this.FreeStandpointHandler);
                this.CenterTB.Click += new EventHandler(this.CenterHandler);
                this.SnapTrimTB.Click += new EventHandler(this.SnapTrimHandler);
                this.SplitTB.Click += new EventHandler(this.SplitHandler);
                this.WallBuilderTB.Click += new EventHandler(WallBuilderTB_Click);
                this.AddVertexTB.Click += new EventHandler(this.AddVertexHandler);
                this.RemoveVertexTB.Click += new EventHandler(this.RemoveVertexHandler);
                this.PointInsertionTB.Click += new EventHandler(this.PointInsertionHandler);
                this.PointExtractionTB.Click += new EventHandler(this.PointExtractionHandler);
                this.RightAngleCourseTB.Click += new EventHandler(this.RightAngleCourseHandler);
                this.ReportTB.Click += new EventHandler(this.ReportHandler);
                this.JoinLineTB.Click += new EventHandler(this.JoinLineHandler);

                //Create Toolbar.
                ToolBar toolBar = null;

                // Stays false under the Web product, because command-line arguments are read only
                // when another product is running.
                bool isAdministrator = false;
                if (Product.Web != ProductInfo.CurrentlyRunning)
                {
                    // Admin mode needs the argument to equal "True" exactly, compared
                    // case-sensitively. Any other value leaves isAdministrator false.
                    isAdministrator = this.Application.Desktop.GetCommandLineArg("Admin") == "True";
                }

                //Only add CONSTRUCT toolbar in admin mode, or when the dc_cogo model has been installed to the database.
                //There is no UI to uninstall dc_cogo model, so don't remove CONSTRUCT toolbar.
                if (isAdministrator || Document.Connection.DataModelCodes.ContainsKey(CogoUpdatePlugIn.DMCode))
                {
                    // The toolbar is created only in admin mode or when the connection lists the
                    // COGO data model code. Otherwise toolBar stays null and no button, not even
                    // Report, is added.
                    toolBar = e.ToolBars.Add("CONSTRUCT", Properties.Resources.ConstructToolbarCaption);
                }

                // The remaining steps all depend on the toolbar existing, so a null toolbar skips
                // every button addition.
                if (toolBar != null)
                {
                    // The fourteen feature-editing tools are added only when the map supports
                    // feature selection, or in admin mode regardless of the map.
                    if (isAdministrator || Document.Map.IsValid(MapLogic.Members.SelectFeature))
                    {
                        toolBar.Buttons.Add(IntersectionTB, "ConstructIntersection", Properties.Resources.TitleIntersection);
                        toolBar.Buttons.Add(ArcIntersectionTB, "ConstructArcIntersection", Properties.Resources.TitleArcIntersection);
                        toolBar.Buttons.Add(OrthogonalCalculationTB, "ConstructOrthogonalCalculation", Properties.Resources.TitleOrthogonalCalculation);
                        toolBar.Buttons.Add(PolarCalculationTB, "ConstructPolarCalculation", Properties.Resources.TitlePolarCalculation);
                        toolBar.Buttons.Add(ProjectionTB, "ConstructProjection", Properties.Resources.TitleOrthogonalProjection);
                        toolBar.Buttons.Add(SnapTrimTB, "ConstructSnapTrim", Properties.Resources.TitleSnapTrim);
                        toolBar.Buttons.Add(SplitTB, "ConstructSplit", Properties.Resources.TitleSplit);
                        toolBar.Buttons.Add(JoinLineTB, "ConstructJoinLine", Properties.Resources.TitleJoinLines);
                        toolBar.Buttons.Add(AddVertexTB, "ConstructAddVertex", Properties.Resources.TitleAddVertex);
                        toolBar.Buttons.Add(RemoveVertexTB, "ConstructRemoveVertex", Properties.Resources.TitleRemoveVertex);
                        toolBar.Buttons.Add(PointInsertionTB, "ConstructInsertPoint", Properties.Resources.TitleInsertPoint);
                        toolBar.Buttons.Add(PointExtractionTB, "ConstructExtractPoint", Properties.Resources.TitleExtractPoint);
                        // The button named WallBuilderTB is registered under the offset key and
                        // title. Its click ends in InteractionWallBuilderTB, which opens
                        // OffsetForm.
                        toolBar.Buttons.Add(WallBuilderTB, "ConstructOffset", Properties.Resources.TitleOffset);
                        toolBar.Buttons.Add(RightAngleCourseTB, "ConstructRightAngleCourse", Properties.Resources.TitleRightAngleCourse);
                    }

                    // The free-standpoint and center tools need point picking instead of feature
                    // selection, so they use a separate capability check. A map may therefore show
                    // one group of tools without the other.
                    if (isAdministrator || Document.Map.IsValid(MapLogic.Members.GetPoint))
                    {
                        toolBar.Buttons.Add(FreeStandpointTB, "ConstructFreeStandpoint", Properties.Resources.TitleFreeStation);
                        toolBar.Buttons.Add(CenterTB, "ConstructCenter", Properties.Resources.TitleCenter);
                    }
                }

                if (toolBar != null)
                {
                    // Report is added whenever the toolbar exists, with no map-capability check.
                    toolBar.Buttons.Add(ReportTB, "ConstructionReport", Autodesk.Map.IM.Construct.Properties.Resources.ReportReport);
                }

            }
        }

        /// <summary>
        /// Command-line entry point, registered as "TBCOGO" in Loading; its args are ignored. It
        /// prompts for one of sixteen keywords and dispatches to the same interaction methods as
        /// the toolbar buttons. Tools hidden from the toolbar by capability checks remain reachable
        /// here, but their own 3D and connection checks still apply.
        /// </summary>
        public void TBCOGO_DoCommand(params object[] args)
        {
            MapPromptKeywordOptions mo = new MapPromptKeywordOptions(Properties.Resources.EnterCoGoType, null);
            mo.KeyWordList.Add(COGO_TYPE_INTERSECTION, Properties.Resources.CogoTypeIntersection);
            mo.KeyWordList.Add(COGO_TYPE_ARCINTERSECTION, Properties.Resources.CogoTypeArcIntersection);
            mo.KeyWordList.Add(COGO_TYPE_ORTHOGONALCALC, Properties.Resources.CogoTypeOrthogonalCalc);
            mo.KeyWordList.Add(COGO_TYPE_POLARCALC, Properties.Resources.CogoTypePolarCalc);
            mo.KeyWordList.Add(COGO_TYPE_ORTHOGONALPROJECTION, Properties.Resources.CogoTypeOrthogonalProj);
            mo.KeyWordList.Add(COGO_TYPE_SNAPTRIM, Properties.Resources.CogoTypeSnapTrim);
            mo.KeyWordList.Add(COGO_TYPE_SPLIT, Properties.Resources.CogoTypeSplit);
            mo.KeyWordList.Add(COGO_TYPE_JOINLINES, Properties.Resources.CogoTypeJoin);
            mo.KeyWordList.Add(COGO_TYPE_ADDVERTEX, Properties.Resources.CogoTypeAddVertex);
            mo.KeyWordList.Add(COGO_TYPE_REMOVEVERTEX, Properties.Resources.CogoTypeRemoveVertex);
            mo.KeyWordList.Add(COGO_TYPE_INSERTPOINT, Properties.Resources.CogoTypePointInsertion);
            mo.KeyWordList.Add(COGO_TYPE_EXTRACTPOINT, Properties.Resources.CogoTypePointExtraction);
            mo.KeyWordList.Add(COGO_TYPE_OFFSET, Properties.Resources.CogoTypeOffsetLine);
            mo.KeyWordList.Add(COGO_TYPE_RIGHTANGLECOURSE, Properties.Resources.CogoTypeRightAngleCourse);
            mo.KeyWordList.Add(COGO_TYPE_FREESTANDPOINT, Properties.Resources.CogoTypeFreeStandpoint);
            mo.KeyWordList.Add(COGO_TYPE_CENTER, Properties.Resources.CogoTypeCenter);

            // Preselects the remembered keyword by a linear search on GlobalNameShortCut. For
            // example, if "SPLIT" was chosen last, the match is found at index 6, following the
            // order of the Add calls above from INTERSECTION at 0, so DefaultKeyword becomes 6.
            // With no match, DefaultKeyword is left unset.
            if (this.lastSelectedCogoKeyword != null)
            {
                for (int i = 0; i < mo.KeyWordList.Count; i++)
                {
                    if (string.Equals(this.lastSelectedCogoKeyword, mo.KeyWordList[i].GlobalNameShortCut, StringComparison.Ordinal))
                    {
                        mo.DefaultKeyword = i;
                        break;
                    }
                }
            }

            // GetKeyword returns the chosen index. Any value outside 0..Count-1 falls through
            // without dispatching and leaves the remembered keyword unchanged.
            int nIndex = Document.Map.GetKeyword(mo);

            if (nIndex >= 0 && nIndex < mo.KeyWordList.Count)
            {
                string keywordValue = mo.KeyWordList[nIndex].GlobalNameShortCut;
                // The keyword is remembered before dispatch. So it becomes the next default even
                // when the chosen tool then stops at its 3D or map-connection check.
                lastSelectedCogoKeyword = keywordValue;
                // Dispatch uses the keyword global name, not the prompt index, so reordering the
                // Add calls above does not change which tool runs. A name with no case does
                // nothing.
                switch (keywordValue)
                {
                    case COGO_TYPE_INTERSECTION:
                        this.Application.Interaction(new InteractionEventHandler(this.InteractionIntersection));
                        break;
                    case COGO_TYPE_ARCINTERSECTION:
                        this.Application.Interaction(new InteractionEventHandler(this.InteractionArcIntersection));
                        break;
                    case COGO_TYPE_ORTHOGONALCALC:
                        this.Application.Interaction(new InteractionEventHandler(this.InteractionOrthogonalCalculation));
                        break;
                    case COGO_TYPE_POLARCALC:
                        this.Application.Interaction(new InteractionEventHandler(this.InterActionPolarCalculation));
                        break;
                    case COGO_TYPE_ORTHOGONALPROJECTION:
                        this.Application.Interaction(new InteractionEventHandler(this.InteractionProjection));
                        break;
                    case COGO_TYPE_SNAPTRIM:
                        this.Application.Interaction(new InteractionEventHandler(InteractionSnapTrim));
                        break;
                    case COGO_TYPE_SPLIT:
                        this.Application.Interaction(new InteractionEventHandler(InteractionSplit));
                        break;
                    case COGO_TYPE_JOINLINES:
                        this.Application.Interaction(new InteractionEventHandler(InteractionJoinLine));
                        break;
                    case COGO_TYPE_ADDVERTEX:
                        this.Application.Interaction(new InteractionEventHandler(InteractionAddVertex));
                        break;
                    case COGO_TYPE_REMOVEVERTEX:
                        this.Application.Interaction(new InteractionEventHandler(InteractionRemoveVertex));
                        break;
                    case COGO_TYPE_INSERTPOINT:
                        this.Application.Interaction(new InteractionEventHandler(InteractionPointInsertion));
                        break;
                    case COGO_TYPE_EXTRACTPOINT:
                        this.Application.Interaction(new InteractionEventHandler(InteractionPointExtraction));
                        break;
                    case COGO_TYPE_OFFSET:
                        this.Application.Interaction(new InteractionEventHandler(InteractionWallBuilderTB));
                        break;
                    case COGO_TYPE_RIGHTANGLECOURSE:
                        this.Application.Interaction(new InteractionEventHandler(InteractionRightAngleCourse));
                        break;
                    case COGO_TYPE_FREESTANDPOINT:
                        this.Application.Interaction(new InteractionEventHandler(InteractionFreeStandpoint));
                        break;
                    case COGO_TYPE_CENTER:
                        this.Application.Interaction(new InteractionEventHandler(InteractionCenter));
                        break;
                }
            }
        }

        /// <summary>
        /// Registered as "TBCOGOREPORTOPEN" in Loading; args are ignored. It shares
        /// InteractionReport with the Report button, so both reuse the one open report form.
        /// </summary>
        public void TBCOGOREPORTOPEN_DoCommand(params object[] args)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionReport));
        }

        #region Documentation
        // Toolbar button event handlers.  
        // These handler occur as the result of button click on the toolbar that has
        // been assigned to the document.
        #endregion Documentation

        private void IntersectionHandler(object sender, EventArgs e)
        {
            // Like every button handler below, this defers to Application.Interaction and does no
            // work itself.
            this.Application.Interaction(new InteractionEventHandler(this.InteractionIntersection));
        }

        /// <summary>
        /// Opening pattern shared by the form-based tools: check that the map is connected, then
        /// show the form modelessly so this method returns at once. Exceptions go to the
        /// HandleException extension, and only those it does not report as handled are rethrown
        /// with `throw;`, which keeps the original stack trace.
        /// </summary>
        private void InteractionIntersection(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                IntersectionFormWithMatrix IntersectionForm = new IntersectionFormWithMatrix(this.Document);
                IntersectionForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void ArcIntersectionHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionArcIntersection));
        }

        private void InteractionArcIntersection(object sender, InteractionEventArgs e)
        {
            // The 3D check runs before CheckStatus, so on a 3D connection the user gets only the
            // not-supported message. In that case the map-connection check is never reached. The
            // same guard appears in the orthogonal, polar, free-standpoint, right-angle-course and
            // offset tools.
            if (this.Document.Connection.DefaultDimension == 3)
            {
                // The tool title is placed into the CommandNotSupportIn3D format string, so the
                // one resource text serves every tool that refuses 3D.
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitleArcIntersection), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // A new form instance is created per request. Repeated clicks can therefore open
                // several intersection windows at once, unlike the report, which is kept as a
                // single instance.
                ArcIntersectionFormWithMatrix ArcIntersectionForm = new ArcIntersectionFormWithMatrix(this.Document);
                ArcIntersectionForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void OrthogonalCalculationHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionOrthogonalCalculation));
        }

        private void InteractionOrthogonalCalculation(object sender, InteractionEventArgs e)
        {
            if (this.Document.Connection.DefaultDimension == 3)
            {
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitleOrthogonalCalculation), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Same flow as the intersection tool, but only reached on non-3D connections
                // because of the guard above.
                OrthogonalFormWithMatrix OrthogonalForm = new OrthogonalFormWithMatrix(this.Document);
                OrthogonalForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void PolarCalculationHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InterActionPolarCalculation));
        }

        private void InterActionPolarCalculation(object sender, InteractionEventArgs e)
        {
            if (this.Document.Connection.DefaultDimension == 3)
            {
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitlePolarCalculation), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            try
            {
                PolarFormWithMatrix PolarForm = new PolarFormWithMatrix(this.Document);
                PolarForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void ProjectionHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionProjection));
        }

        private void InteractionProjection(object sender, InteractionEventArgs e)
        {
            // Projection has no 3D guard, so it opens on 3D connections as long as the map is
            // connected.
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                ProjectionWithMatrix ProjectionForm = new ProjectionWithMatrix(this.Document);
                ProjectionForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void FreeStandpointHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionFreeStandpoint));
        }

        private void InteractionFreeStandpoint(object sender, InteractionEventArgs e)
        {
            if (this.Document.Connection.DefaultDimension == 3)
            {
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitleFreeStation), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Reached only for 2D connections with a connected map; otherwise one of the two
                // guards above has already shown a message.
                FreeStandPointFormWithMatrix FreeStandPointForm = new FreeStandPointFormWithMatrix(this.Document);
                FreeStandPointForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void CenterHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionCenter));
        }

        private void InteractionCenter(object sender, InteractionEventArgs e)
        {
            // Center, like intersection and projection, skips the 3D check.
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                CenterFormWithMatrix CenterForm = new CenterFormWithMatrix(this.Document);
                CenterForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void RightAngleCourseHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionRightAngleCourse));
        }

        private void InteractionRightAngleCourse(object sender, InteractionEventArgs e)
        {
            if (this.Document.Connection.DefaultDimension == 3)
            {
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitleRightAngleCourse), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            //get user option
            Autodesk.Map.IM.Settings.Database settingdatabase = this.Document.ApplicationObject.Settings;
            // Reads the per-installation RightAngleCourse option from the CoGoOptions section,
            // shared by all users. It is read on every request, so a changed setting takes effect
            // the next time the tool opens.
            string RightAngleCourseOption = settingdatabase.ReadString("CoGoOptions", "RightAngleCourse", Autodesk.Map.IM.Settings.Dependency.AllUsers);
            // Defaults to 0. A null setting skips parsing, and a non-numeric string makes TryParse
            // write 0 back. Either way the standard form is chosen.
            int nRightAngleCourseOption = 0;
            if (RightAngleCourseOption != null)
                int.TryParse(RightAngleCourseOption, out nRightAngleCourseOption);

            try
            {
                // Only the exact value 1 selects the baseline variant. For example, "1" opens
                // RightAngleCourseFormBaseLine, while "0", "2" or an unparsable text such as "x"
                // open RightAngleCourseForm.
                if (nRightAngleCourseOption == 1)
                {
                    RightAngleCourseFormBaseLine m_RightAngleCourseForm = new RightAngleCourseFormBaseLine(this.Document);
                    m_RightAngleCourseForm.Show();
                }
                else
                {
                    RightAngleCourseForm m_RightAngleCourseForm = new RightAngleCourseForm(this.Document);
                    m_RightAngleCourseForm.Show();
                }

            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void SnapTrimHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionSnapTrim));
        }

        private void InteractionSnapTrim(object sender, InteractionEventArgs e)
        {
            // Snap/trim also opens on 3D connections; only the map-connection check applies.
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                SnapTrimFormWithMatrix SnapTrimForm = new SnapTrimFormWithMatrix(this.Document);
                SnapTrimForm.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void SplitHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionSplit));
        }

        private void InteractionSplit(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Unlike the form-based tools, split, vertex and point operations are plain
                // objects whose Perform method runs inside the interaction callback. Any prompting
                // they do therefore happens before this method returns.
                Split spliting = new Split(this.Document);
                spliting.PerformSplitting();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void AddVertexHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionAddVertex));
        }

        private void InteractionAddVertex(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Same run-and-return pattern as split, with the same exception handling.
                AddVertex addvertex = new AddVertex(this.Document);
                addvertex.PerformAddingVertex();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void RemoveVertexHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionRemoveVertex));
        }

        private void InteractionRemoveVertex(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // No 3D guard here either; only the map-connection check runs first.
                RemoveVertex removevertex = new RemoveVertex(this.Document);
                removevertex.PerformRemovingVertex();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void PointInsertionHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionPointInsertion));
        }

        private void InteractionPointInsertion(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Constructed with the document and run once; nothing is kept after the call.
                PointInsertion pointinsertion = new PointInsertion(this.Document);
                pointinsertion.PerformPointInsertion();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void PointExtractionHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionPointExtraction));
        }

        private void InteractionPointExtraction(object sender, InteractionEventArgs e)
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                // Same single-call pattern as point insertion.
                PointExtraction pointextraction = new PointExtraction(this.Document);
                pointextraction.PerformPointExtraction();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        private void WallBuilderTB_Click(object sender, System.EventArgs e)
        {
            // Opens the offset tool. The field and method names differ from the OFFSET keyword,
            // but both paths reach InteractionWallBuilderTB.
            this.Application.Interaction(new InteractionEventHandler(this.InteractionWallBuilderTB));
        }

        private void InteractionWallBuilderTB(object sender, InteractionEventArgs e)
        {
            // Offset is refused on 3D connections with its own title in the message.
            if (this.Document.Connection.DefaultDimension == 3)
            {
                this.Application.MessageBox(String.Format(Properties.Resources.CommandNotSupportIn3D, Properties.Resources.TitleOffset), Properties.Resources.NotSupport);
                return;
            }

            if (!CheckStatus())
            {
                return;
            }

            try
            {
                OffsetForm Form = new OffsetForm(this.Document);
                Form.Show();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        /// <summary>
        /// Holds the one open report form, or null when none is open. InteractionReport sets it and
        /// report_Closed clears it, which keeps at most one report window per plug-in.
        /// </summary>
        private ReportForm report = null;
        private void ReportHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.InteractionReport));
        }

        private void InteractionReport(object sender, InteractionEventArgs e)
        {
            // The field is copied to a local before the null test, and the else branch uses that
            // copy.
            ReportForm form = this.report;
            // No CheckStatus here. The report opens even when the map is not connected.
            if (form == null)
            {
                this.report = new ReportForm(this.Document);
                // The Closed handler is attached before Show so that closing the form always
                // resets the field and lets the next request create a new one.
                this.report.Closed += new EventHandler(this.report_Closed);
                // Shown with the document as owner. Later requests bring this same instance
                // forward instead of opening another.
                this.report.Show(this.Document);
            }
            else
            {
                // An existing report is only brought to the front; it is not recreated or
                // refreshed here.
                form.BringToFront();
            }
        }

        private void report_Closed(object sender, EventArgs e)
        {
            // Detaches the handler and clears the field together, so the closed form is no longer
            // referenced from here.
            this.report.Closed -= new EventHandler(this.report_Closed);
            this.report = null;
        }

        private void JoinLineHandler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(InteractionJoinLine));
        }

        /// <summary>
        /// Adapter from the interaction delegate signature to the parameterless overload, which
        /// holds the actual logic.
        /// </summary>
        private void InteractionJoinLine(object sender, InteractionEventArgs e)
        {
            this.InteractionJoinLine();
        }

        /// <summary>
        /// Same check-then-perform flow as split; join has no 3D guard.
        /// </summary>
        private void InteractionJoinLine()
        {
            if (!CheckStatus())
            {
                return;
            }

            try
            {
                JoinLineFeatures joinLine = new JoinLineFeatures(this.Document);
                joinLine.PerformJoinLine();
            }
            catch (System.Exception exc)
            {
                if (!exc.HandleException(this.Document, Properties.Resources.Construct))
                    throw;
            }
        }

        /// <summary>
        /// Runs on document load. Each registration, setup and subscription here has a counterpart
        /// in Unloading, so anything added here must be removed there as well.
        /// </summary>
        private void Loading(object sender, EventArgs e)
        {
            #region Documentation
            // This is where the plugin has an opportunity to initialize itself.
            // Do not call any methods or properties which are going to use the 
            // map because there isn't one ready yet.
            #endregion Documentation
            // Retrieve the command registry service
            ICommandRegistry commandRegistry = this.Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;

            // A missing command registry is fatal: the exception stops the rest of Loading, so
            // neither command is registered and the helper setup and clone veto never happen.
            if (commandRegistry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // Register our commands
            commandRegistry.Register("TBCOGO", this.Document.Name, new CommandExecute(this.TBCOGO_DoCommand));
            // Commands are registered per document name, and Unloading unregisters them with the
            // same pair of name and document name.
            commandRegistry.Register("TBCOGOREPORTOPEN", this.Document.Name, new CommandExecute(this.TBCOGOREPORTOPEN_DoCommand));

            // Paired with CogoPlugInsHelper.Release on the same connection in Unloading.
            CogoPlugInsHelper.Setup(this.Document.Connection);

            // From here on, every clone request on this connection passes through
            // Connection_CloningAllowed until Unloading detaches it.
            this.Document.Connection.CloningAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        #region Documentation
        // De-initialize plugin (release resources)
        #endregion Documentation
        private void Unloading(object sender, EventArgs e)
        {
            // Retrieve the CommandRegistry service
            ICommandRegistry commandRegistry = this.Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;

            // Same fatal check as in Loading; when it fires, the unregistration, Release and
            // unsubscribe below are skipped.
            if (commandRegistry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            commandRegistry.Unregister("TBCOGO", this.Document.Name);
            commandRegistry.Unregister("TBCOGOREPORTOPEN", this.Document.Name);

            CogoPlugInsHelper.Release(this.Document.Connection);

            // Removing a newly built delegate works because delegates compare equal when they
            // share the same target and method.
            this.Document.Connection.CloningAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        /// <summary>
        /// Vetoes cloning of feature classes whose parent topic is the Construct or Dimension
        /// topic, or one of their listed child topics. It only ever turns Allowed from true to
        /// false, and a request already refused by another handler is left as it is.
        /// </summary>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            if (!e.Allowed)
            {
                return;
            }

            List<Topic> topics = new List<Topic>();
            List<string> names = new List<string>();
            names.Add("Construct");
            names.Add("Dimension");

            // Topic names that do not exist on the connection return null and are skipped, so a
            // database without these topics never vetoes anything here.
            foreach (string name in names)
            {
                Topic topic = Document.Connection.Topics[name];
                if (topic != null)
                {
                    topics.Add(topic);
                    // Only the topics listed in ChildTopics are added, not their own children, so
                    // a feature class nested deeper than that is not matched.
                    topics.AddRange(topic.ChildTopics);
                }
            }
            // The first matching topic sets Allowed to false and ends the search. With no match,
            // Allowed stays true.
            foreach (Topic topic in topics)
            {
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Shared guard for the tools. It fails when the map is not connected, shows a message that
        /// graphics must be generated first, and returns false so the caller stops before creating
        /// any form or operation.
        /// </summary>
        private bool CheckStatus()
        {
            if (!this.Document.Map.IsConnected(false))
            {
                this.ShowMessageBox(Autodesk.Map.IM.Construct.Properties.Resources.PerformGraphicGenerationFirst, ProductInfo.CurrentProductName);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The desktop uses a Windows Forms box with OK and an information icon. Under the Web
        /// product the message goes through Application.MessageBox instead.
        /// </summary>
        private void ShowMessageBox(string message, string title)
        {
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                System.Windows.Forms.MessageBox.Show(message,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                this.Application.MessageBox(message, title);
            }
        }

        #region Dimensioning
        /// <summary>
        /// Dimensioning menu items. Each Click handler passes its own code to the interaction, and
        /// that code decides which Dimensioning handler runs.
        /// </summary>
        public MenuItem miDimensioningAlignedComplete = new MenuItem();
        public MenuItem miDimensionAlignedTextOnly = new MenuItem();
        public MenuItem miDimensionAlignedAbscissaOnly = new MenuItem();

        public MenuItem miDimensioningOrthogonalComplete = new MenuItem();
        public MenuItem miDimensioningOrthogonalExtension = new MenuItem();
        public MenuItem miDimensioningOrthogonalModify = new MenuItem();

        /// <summary>
        /// Wires the six menu clicks, watches for new dimension feature classes, and extends the
        /// Dimension insert menu. The Click and Added subscriptions are made on every call, and
        /// base.OnInitMenus runs last, after the items are in place.
        /// </summary>
        public override void OnInitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)
        {
            this.miDimensioningAlignedComplete.Click += new MenuItemClickEventHandler(this.miDimensioningAlignedComplete_Click);
            this.miDimensionAlignedTextOnly.Click += new MenuItemClickEventHandler(this.miDimensioningAlignedTextOnly_Click);
            this.miDimensionAlignedAbscissaOnly.Click += new MenuItemClickEventHandler(this.miDimensionAlignedAbscissaOnly_Click);
            this.miDimensioningOrthogonalComplete.Click += new MenuItemClickEventHandler(this.miDimensioningOrthogonalComplete_Click);
            this.miDimensioningOrthogonalExtension.Click += new MenuItemClickEventHandler(this.miDimensioningOrthogonalExtension_Click);
            this.miDimensioningOrthogonalModify.Click += new MenuItemClickEventHandler(this.miDimensioningOrthogonalModify_Click);

            // Subscribed here instead of in Loading, so cleanup rules are attached only to
            // dimension classes added after menus have been initialised.
            this.Document.Connection.FeatureClasses.Added += new FeatureClassEventHandler(FeatureClasses_Added);

            Menu insertMenu = e.Menus.Item(FeatureClassType.Dimension);
            // If the host provides no Dimension menu, no items are added, but the click handlers
            // and the Added subscription above are already in place.
            if (insertMenu != null)
            {
                // A separator is added only when the menu already has entries, so an empty menu
                // does not start with one.
                if (insertMenu.MenuItems.Count > 0)
                {
                    insertMenu.MenuItems.Add(new MenuItem(), "-");
                }

                //In LR, the nested menu can't be shown correctly, so add it as flat menu.
                if (Product.Web != ProductInfo.CurrentlyRunning)
                {
                    // Desktop layout: two submenus, aligned and orthogonal, with a separator
                    // before the modify item.
                    MenuItem menuIMMDimensioningAligned = new MenuItem();
                    menuIMMDimensioningAligned.Text = Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedDimensioning;
                    menuIMMDimensioningAligned.MenuItems.Add(miDimensioningAlignedComplete, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedComplete);
                    menuIMMDimensioningAligned.MenuItems.Add(miDimensionAlignedAbscissaOnly, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedAbscissaOnly);
                    menuIMMDimensioningAligned.MenuItems.Add(miDimensionAlignedTextOnly, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedTextOnly);

                    MenuItem menuIMMDimensioningOrthogonal = new MenuItem();
                    menuIMMDimensioningOrthogonal.Text = Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalDimensioning;
                    menuIMMDimensioningOrthogonal.MenuItems.Add(miDimensioningOrthogonalComplete, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalComplete);
                    menuIMMDimensioningOrthogonal.MenuItems.Add(miDimensioningOrthogonalExtension, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalExtensionBaseline);
                    menuIMMDimensioningOrthogonal.MenuItems.Add(new MenuItem(), "-");
                    menuIMMDimensioningOrthogonal.MenuItems.Add(miDimensioningOrthogonalModify, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalModify);

                    insertMenu.MenuItems.Add(menuIMMDimensioningAligned);
                    insertMenu.MenuItems.Add(menuIMMDimensioningOrthogonal);
                }
                else
                {
                    // Web layout: one flat list with a single separator between the aligned and
                    // orthogonal items. The modify item uses a separate Web caption resource.
                    insertMenu.MenuItems.Add(miDimensioningAlignedComplete, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedComplete);
                    insertMenu.MenuItems.Add(miDimensionAlignedAbscissaOnly, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedAbscissaOnly);
                    insertMenu.MenuItems.Add(miDimensionAlignedTextOnly, Autodesk.Map.IM.Construct.Properties.Resources.MenuAlignedTextOnly);
                    insertMenu.MenuItems.Add(new MenuItem(), "-");
                    insertMenu.MenuItems.Add(miDimensioningOrthogonalComplete, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalComplete);
                    insertMenu.MenuItems.Add(miDimensioningOrthogonalExtension, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalExtensionBaseline);
                    insertMenu.MenuItems.Add(miDimensioningOrthogonalModify, Autodesk.Map.IM.Construct.Properties.Resources.MenuOrthogonalModifyWeb);
                }
            }
            base.OnInitMenus(sender, e);
        }

        /// <summary>
        /// When a Dimension feature class is created, attaches the before-delete and after-delete
        /// cleanup rules from this assembly to the child feature classes at indices 0 and 1. At
        /// least two children must exist when the event fires. Other feature class types are
        /// ignored.
        /// </summary>
        private void FeatureClasses_Added(object sender, FeatureClassEventArgs e)
        {
            if (e.FeatureClass != null && e.FeatureClass.Type == FeatureClassType.Dimension)
            {
                // Rule definitions are looked up by rule name, assembly file and class name, so
                // renaming the cleanup class or assembly breaks these lookups.
                RuleDef delDef = this.Document.Connection.RuleDefs["DimensionCleanup_BD", "Autodesk.Map.IM.Construct.dll", "Autodesk.Map.IM.Construct.DimensioningCleanupRules"];
                RuleDef addDef = this.Document.Connection.RuleDefs["DimensionCleanup_AD", "Autodesk.Map.IM.Construct.dll", "Autodesk.Map.IM.Construct.DimensioningCleanupRules"];

                // Both rules go on each of the two children, which makes four rule bases per
                // dimension class.
                this.Document.Connection.RuleBases.Add(delDef, e.FeatureClass.ChildFeatureClasses[0]);
                this.Document.Connection.RuleBases.Add(addDef, e.FeatureClass.ChildFeatureClasses[0]);

                this.Document.Connection.RuleBases.Add(delDef, e.FeatureClass.ChildFeatureClasses[1]);
                this.Document.Connection.RuleBases.Add(addDef, e.FeatureClass.ChildFeatureClasses[1]);
            }
        }

        private void miDimensioningOrthogonalModify_Click(object sender, MenuItemClickEventArgs e)
        {
            // Modify reuses the "OC" code but goes to ModifyOrthogonalDimension, which calls
            // ModifyDimensioning instead of PerformDimensioning.
            this.Application.Interaction(new InteractionEventHandler(this.ModifyOrthogonalDimension), "OC");
        }

        private void miDimensioningOrthogonalExtension_Click(object sender, MenuItemClickEventArgs e)
        {
            // The string after the handler becomes e.Data in ClickDimensioning, where it is turned
            // into a string and passed to Dimensioning.GetHandler.
            this.Application.Interaction(new InteractionEventHandler(this.ClickDimensioning), "OE");
        }

        private void miDimensioningOrthogonalComplete_Click(object sender, MenuItemClickEventArgs e)
        {
            // Same target as the other creation items; only the code passed as data differs.
            this.Application.Interaction(new InteractionEventHandler(this.ClickDimensioning), "OC");
        }

        private void miDimensionAlignedAbscissaOnly_Click(object sender, MenuItemClickEventArgs e)
        {
            // Creation item; only the code differs from the other aligned entries.
            this.Application.Interaction(new InteractionEventHandler(this.ClickDimensioning), "AA");
        }

        private void miDimensioningAlignedComplete_Click(object sender, MenuItemClickEventArgs e)
        {
            // Creation item that shares ClickDimensioning with the others.
            this.Application.Interaction(new InteractionEventHandler(this.ClickDimensioning), "AC");
        }

        private void miDimensioningAlignedTextOnly_Click(object sender, MenuItemClickEventArgs e)
        {
            // Last creation item; it passes its own code like the rest.
            this.Application.Interaction(new InteractionEventHandler(this.ClickDimensioning), "AT");
        }

        /// <summary>
        /// Checks run in order: admin preview and editability first, then map connection. Only
        /// after both pass does it need a FeatureClass selected in the tree. With any other
        /// selection it does nothing and shows no message.
        /// </summary>
        private void ClickDimensioning(object sender, InteractionEventArgs e)
        {
            if (!CheckPreRequirenments())
                return;
            if (!CheckStatus())
                return;

            if (this.Document != null && this.Document.SelectedTreeItem is FeatureClass)
            {
                // GetHandler receives the code from the menu click together with the selected
                // feature class and returns the matching Dimensioning object.
                Dimensioning dimension = Dimensioning.GetHandler(e.Data.ToString(), this.Document, this.Document.SelectedTreeItem as FeatureClass);
                dimension.PerformDimensioning();
            }
        }

        /// <summary>
        /// Same guards and selection rule as ClickDimensioning, but the resolved handler modifies
        /// existing dimensions instead of creating new ones.
        /// </summary>
        private void ModifyOrthogonalDimension(object sender, InteractionEventArgs e)
        {
            if (!CheckPreRequirenments())
                return;
            if (!CheckStatus())
                return;

            if (this.Document != null && this.Document.SelectedTreeItem is FeatureClass)
            {
                Dimensioning dimension = Dimensioning.GetHandler(e.Data.ToString(), this.Document, this.Document.SelectedTreeItem as FeatureClass);
                dimension.ModifyDimensioning();
            }
        }

        /// <summary>
        /// Fails in admin preview, with a message, and when the selected feature class is not
        /// editable. A selection that is not a FeatureClass passes here and is rejected silently
        /// later by the callers.
        /// </summary>
        private bool CheckPreRequirenments()
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
                return false;
            }

            FeatureClass fc = this.Document.SelectedTreeItem as FeatureClass;
            if (fc != null && !this.CheckFeatureClassEditable(fc))
                return false;

            return true;
        }

        /// <summary>
        /// A dimension feature class can be edited when the user may change its data and it is
        /// editable in the selected job; otherwise the reason is shown.
        /// </summary>
        private bool CheckFeatureClassEditable(FeatureClass fc)
        {
            // All four privileges (select, insert, update, delete) must be allowed. When any is
            // missing, the reason returned in message is shown as is.
            string message;
            if (!fc.IsDatabaseOperationAllowed(new Autodesk.Map.IM.Data.Provider.PrivilegeType[] {
                    Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert,
                    Autodesk.Map.IM.Data.Provider.PrivilegeType.Update, Autodesk.Map.IM.Data.Provider.PrivilegeType.Delete }, out message))
            {
                this.Application.MessageBox(message);
                return false;
            }
            // Even with full privileges, the class must be modifiable in the currently selected
            // job; otherwise a fixed resource message is shown.
            if (!fc.ModifiableInSelectedJob)
            {
                this.Application.MessageBox(Properties.Resources.FeatureClassNotEditableInJob);
                return false;
            }
            return true;
        }
        #endregion
    }
}
