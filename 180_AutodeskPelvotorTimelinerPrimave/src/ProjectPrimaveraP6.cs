using Autodesk.Pelvotor.Timeliner.Api;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// This section contains a sample plugin for TVtL that allows
/// activity information to be imported from Primavera P6.
/// The plugin connects to the Primavera web services in order to get information
/// on the project.  It connects using a username/password combination.
/// With this information, it first gets a list of all available projects, from
/// which the user selects one.  The plugin then queries the projects Work Break
/// Structure (WBS) to build a tree structure for the project.  Beneath the
/// WBS nodes are Activities, which are retrieved subsequently.
namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{ 
    /// <summary>
    /// A concrete class for access to data via the Primavera P6 web services
    /// </summary>
    public class ProjectPrimaveraP6 : BaseProject
    {
        #region Prefixes for process identifier in resource file

        private const string PleaseWait_LoggingIn_ID = "tlplug_PrimaveraWS_PleaseWait_LoggingIn";
        private const string PleaseWait_ReadingProjects_ID = "tlplug_PrimaveraWS_PleaseWait_ReadingProjects";
        private const string PleaseWait_RetrievingProjects_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingProjects";
        private const string PleaseWait_RetrievingHierarchy_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingHierarchy";
        private const string PleaseWait_RetrievingActivities_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingActivities";
        private const string PleaseWait_RetrievingUDFTypes_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingUDFTypes";
        private const string PleaseWait_RetrievingUDFValues_ID = "tlplug_PrimaveraWS_PleaseWait_RetrievingUDFValues";

        private const string SelectProject_FailedTitle_ID = "tlplug_PrimaveraWS_SelectProject_FailedTitle";
        private const string SelectProject_FailedText_ID = "tlplug_PrimaveraWS_SelectProject_FailedText";
        
        private const string ReadingActivities_FailedTitle_ID = "tlplug_PrimaveraWS_ReadingActivities_FailedTitle";
        private const string ReadingActivities_FailedText_ID = "tlplug_PrimaveraWS_ReadingActivities_FailedText";

        #endregion

        #region Private Members

        // The web service connection to Primavera
        private P6Connection m_connection;

        // List of project fields
        private List<BaseProjectField> m_fieldList;

        // The GUID of the project being imported
        private string m_projectGUID = string.Empty;

        // The ID of the project being imported
        private int m_projectID = -1;

        // List of activities read in from the project
        private List<BaseProjectActivity> m_activities = new List<BaseProjectActivity>();

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">The provider that has created this project</param>
        public ProjectPrimaveraP6(BaseProjectProvider provider)
        : base(provider)
        {
            // Take a copy of the master list of fields
            m_fieldList = new List<BaseProjectField>(provider.DefaultFields);
        }

        /// <summary>
        /// Provides a command for the project to start the process of selecting
        /// and identifying itself
        /// </summary>
        /// <param name="identificationString">The identification string of the project which the user is expecting to see,
        /// or the empty string if the user is expecting a new project.</param>
        /// <returns>True of a valid project has been selected, false otherwise</returns>
        public override bool SelectProject(string identificationString)
        {
            // Find ourselves the main window from TVtL so we have a parent to own all our dialogs
            IWin32Window insightWindow = Provider.ParentWindow;

            // One wait dialog is reused for every asynchronous step; each step swaps its label,
            // completion callback and cancel target before showing it again.
            PleaseWaitDlg pleaseWaitDlg = new PleaseWaitDlg();

            bool bResult = false;

            DialogResult result = DialogResult.Abort;

            // Cleared up front so a failure left over from an earlier attempt is not reported
            // again after this run.
            Provider.LastException = null;

            // See if we already have a Primavera connection which we can recycle
            P6Connection previousConnection = ProjectProviderPrimaveraP6.PreviousConnection;

            // Only SOAP, reflection-invocation and URI errors are caught here; any other exception
            // type propagates to the caller without the error message or connection cleanup below.
            try
            {
                // First, see if we can recycle a previous connection - this saves going through the login procedure again
                if (previousConnection == null)
                {          
                    // The login dialog is shown only when no connection is kept from a previous
                    // selection; a cancelled login leaves the result as Cancel and skips every
                    // later step.
                    LoginDialog dlgLogin = new LoginDialog(identificationString);
                    result = dlgLogin.ShowDialog(insightWindow);
                    if (result == DialogResult.OK)
                    {
                        m_connection = new P6Connection(dlgLogin.ServerAddress, dlgLogin.ServerPort,
                            dlgLogin.UseSLL, dlgLogin.Username, dlgLogin.Password);
                        // Cancel must be wired before the login request starts so the user can
                        // stop it while the wait dialog is showing.
                        pleaseWaitDlg.CancelMethod = m_connection.CancelAsynchronousRequest;

                        m_connection.BeginLogin();
                        pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_LoggingIn_ID);
                        pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasLoginCompletedMethod);
                        result = pleaseWaitDlg.ShowDialog(insightWindow);
                    }
                }
                else
                {
                    // Reusing the stored connection skips the login step entirely, so the flow
                    // continues as if the login had just succeeded.
                    m_connection = ProjectProviderPrimaveraP6.PreviousConnection;
                    result = DialogResult.OK;
                }

                // User wants to carry on
                if (result == DialogResult.OK)
                {
                    pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingProjects_ID);
                    pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasRetrievingProjectsCompleted);
                    m_connection.BeginEnumerateProjects();
                    result = pleaseWaitDlg.ShowDialog(insightWindow);
                    if (result == DialogResult.OK)
                    {                        
                        // Put up a project selection dialog next
                        ProjectListDlg dlgProject = new ProjectListDlg(m_connection.ProjectList, identificationString);
                        result = dlgProject.ShowDialog(insightWindow);
                        if (result == DialogResult.OK)
                        {
                            // Take a copy of the GUID and ID for the selected project
                            Primavera.Ws.P6.Project.Project project = dlgProject.SelectedProject;
                            // Both the GUID and the object ID are kept: the ID drives the later
                            // server queries and both go into the identification string.
                            m_projectGUID = project.GUID;
                            m_projectID = project.ObjectId;

                            pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingUDFTypes_ID);
                            pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasRetrievingUDFTypesCompleted);
                            // Field types are read at selection time so that the field list
                            // offered to the user already includes the project's user defined
                            // fields.
                            m_connection.BeginEnumerateUDFTypes();
                            result = pleaseWaitDlg.ShowDialog(insightWindow);
                            if (result == DialogResult.OK)
                            {
                                // Set up the UDF fields                               
                                AddUDFFields(m_connection.UDFFields);

                                // Remember the connection for later iterations
                                ProjectProviderPrimaveraP6.PreviousConnection = m_connection;
                                // The connection is only kept for reuse after every step has
                                // succeeded; any earlier exit falls through to the cleanup below.
                                bResult = true;
                            }
                        }
                    }
                }

            } // Catch any exceptions to avoid killing everything - we'll handle this on a higher level
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                Provider.LastException = ex;
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Provider.LastException = ex;
            }
            catch (UriFormatException ex)
            {
                Provider.LastException = ex;
            }

            // If there was an error, display it.  Don't display messages for login which the user
            // has requested to cancel
            if (!pleaseWaitDlg.CancelClicked && Provider.LastException != null)
            {
                string title = Provider.LocaliseString(SelectProject_FailedTitle_ID);
                string message = Provider.LastException.GetBaseException().Message;
                // Long server messages are cut to 500 characters in total: 497 characters plus
                // three dots, e.g. a 900-character fault becomes 500 characters.
                if (message.Length > 500)
                {
                    message = message.Substring(0, 497) + "...";
                }

                string failureText = Provider.LocaliseString(SelectProject_FailedText_ID) + "'" + message + "'";

                MessageBox.Show(insightWindow, failureText, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // If we did not establish a good connection, kill the connection and restart things next time
            if (!bResult)
            {
                // Any failure, including a cancel, discards both this connection and the stored
                // one, so the next attempt starts again at the login dialog.
                if (null != m_connection)
                {
                    m_connection.Cleanup();
                    m_connection = null;
                }
                ProjectProviderPrimaveraP6.PreviousConnection = null;
            }
            return bResult;
        }

        /// <summary>
        /// Provides a command for the project to read all activity data for the current project
        /// </summary>
        /// <param name="fields">List of TVtL project fields required, including headings and values</param>
        /// <returns>True if the data has been imported, false otherwise</returns>
        public override bool RetrieveActivities(List<BaseProjectField> fields)
        {
            IWin32Window insightWindow = Provider.ParentWindow;
            PleaseWaitDlg pleaseWaitDlg = new PleaseWaitDlg();
            // Assumes SelectProject succeeded earlier; if it failed the connection is null and
            // this line throws outside the try block.
            pleaseWaitDlg.CancelMethod = m_connection.CancelAsynchronousRequest;

            DialogResult result = DialogResult.Abort;
            bool bResult = false;

            try
            {
                Provider.LastException = null;

                pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasRetrievingWBSCompleted);
                
                // Build WBS tree
                pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingHierarchy_ID);
                
                // Specify which fields we want, default values to include the WBS ID, the Name, and the Status
                Primavera.Ws.P6.Project.WBSFieldType[] WBSFields = new Primavera.Ws.P6.Project.WBSFieldType[] { Primavera.Ws.P6.Project.WBSFieldType.Code,
                                                                                                                Primavera.Ws.P6.Project.WBSFieldType.Name,
                                                                                                                Primavera.Ws.P6.Project.WBSFieldType.Status};
                // The WBS is read before activities because activities are attached beneath WBS
                // nodes when the hierarchy is built.
                m_connection.BeginReadingProjectWBS(m_projectID, WBSFields);
                result = pleaseWaitDlg.ShowDialog(insightWindow);
                if (result == DialogResult.OK)
                {
                    // Add required fields for ID of hierarchy.
                    ProjectProviderPrimaveraP6.AddRequiredFields(fields);

                    // Activities listing
                    List<Primavera.Ws.P6.Activity.ActivityFieldType> typeList = new List<Primavera.Ws.P6.Activity.ActivityFieldType>();
                    foreach (BaseProjectField field in fields)
                    {
                        ProjectFieldPrimaveraP6 fieldP6 = field as ProjectFieldPrimaveraP6;
                        // Only built-in activity fields become request columns; user defined
                        // fields are not activity field types and are read separately as UDF
                        // values.
                        if (fieldP6 != null)
                        {
                            typeList.Add(fieldP6.FieldTypeP6);
                        }
                    }

                    m_connection.BeginReadingProjectActivities(m_projectID, typeList.ToArray());

                    pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingActivities_ID);
                    pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasReadProjectActivitiesCompleted);

                    result = pleaseWaitDlg.ShowDialog(insightWindow);
                    if (result == DialogResult.OK)
                    {
                        // UDF values are read last; they are matched to activities by object ID
                        // after the activity nodes exist.
                        m_connection.BeginReadUDFValues(m_projectID);
                        pleaseWaitDlg.m_lblInfo.Text = Provider.LocaliseString(PleaseWait_RetrievingUDFValues_ID);
                        pleaseWaitDlg.CompletedMethod = new PleaseWaitDlg.WaitOperationCompletedDelegate(this.HasRetrievingUDFValuesCompleted);
                        result = pleaseWaitDlg.ShowDialog(insightWindow);
                        if (result == DialogResult.OK)
                        {
                            // Runs only when all three reads completed without cancel or error, so
                            // the retrieved WBS, activity and UDF lists are all present.
                            PopulateProjectActivities(fields);
                            bResult = true;
                        }
                    }
                }
            } // Catch any exceptions to avoid killing everything - we'll handle this on a higher level.  Pass the exeception message back up so the
            // user experiences friendlier UI.
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                Provider.LastException = ex;       
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Provider.LastException = ex;
            }
            catch (UriFormatException ex)            
            {
                Provider.LastException = ex;
            }

            if (!pleaseWaitDlg.CancelClicked && Provider.LastException != null)
            {
                string title = Provider.LocaliseString(ReadingActivities_FailedTitle_ID);
                string message = Provider.LastException.GetBaseException().Message;
                if (message.Length > 500)
                {
                    message = message.Substring(0, 497) + "...";
                }
                string failureText = Provider.LocaliseString(ReadingActivities_FailedText_ID) + "'" + message + "'";

                MessageBox.Show(insightWindow, failureText, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Unlike success, a failed read drops the connection, so a later retry requires a
            // fresh login.
            if (!bResult)
            {
                if (null != m_connection)
                {
                    m_connection.Cleanup();
                    m_connection = null;
                }

                ProjectProviderPrimaveraP6.PreviousConnection = null;
            }
            return bResult;
        }

        #region Private Methods

        /// <summary>
        /// Adds project fields corresponding to those provided by UDF (User Defined Field) settings
        /// in the Primavera database
        /// </summary>
        /// <param name="udfFields">A list of UDFType objects retrieved from the Primavera database</param>
        private void AddUDFFields(List<Primavera.Ws.P6.Code.UDFType> udfFields)
        {
            // Remove exsiting UDFFields first as these must have been recreated by force refresh
            for (int index = 0; index < m_fieldList.Count; )
            {
                // The index only advances when nothing was removed, so consecutive UDF fields are
                // not skipped.
                if (m_fieldList[index] is ProjectUDFFieldPrimaveraP6)
                {
                    m_fieldList.RemoveAt(index);
                    continue;
                }
                index++;                
            }

            // Add project fields
            foreach (Primavera.Ws.P6.Code.UDFType udfField in udfFields)
            {
                Type type;
                FieldUse fieldUse;
                Legacy_nwETLFieldFlags legacyFlags;

                ParseUDFObject(udfField, out type, out fieldUse, out legacyFlags);
                // The UDF object ID is stored with the field so values returned later can be
                // matched back to it.
                m_fieldList.Add(new ProjectUDFFieldPrimaveraP6(type, fieldUse, udfField.Title, legacyFlags, udfField.ObjectId));
            }
        }

        /// <summary>
        /// Returns the type and field usage for the provided UDF field type
        /// </summary>
        /// <param name="udf">UDF to retrieve information for</param>
        /// <param name="type">The type in .Net representing the values stored against the UDF</param>
        /// <param name="field_use">Whether the UDF value field represents a date, a number, etc</param>
        /// <param name="legacy_flags">For legacy use when displaying parameters in TVtL</param>
        private static void ParseUDFObject(Primavera.Ws.P6.Code.UDFType udf, out Type type,
            out FieldUse field_use, out Legacy_nwETLFieldFlags legacy_flags)
        {
            // Any data type other than Date or Number, including text and codes, falls back to a
            // text field.
            switch (udf.DataType)
            {
                case Primavera.Ws.P6.Code.UDFTypeDataType.Date:
                    type = typeof(System.DateTime);
                    field_use = FieldUse.DateTime;
                    legacy_flags = Legacy_nwETLFieldFlags.eETLDateTimeField;
                    break;
                case Primavera.Ws.P6.Code.UDFTypeDataType.Number:
                    // Number fields are declared with a floating point type, matching their use and
                    // legacy flag.
                    type = typeof(System.Double);
                    field_use = FieldUse.Number;
                    legacy_flags = Legacy_nwETLFieldFlags.eETLNumberField;
                    break;
                default:
                    type = typeof(string);
                    field_use = FieldUse.Text;
                    legacy_flags = Legacy_nwETLFieldFlags.eETLTextField;
                    break;
            }
        }

        /// <summary>
        /// Populate a list of activities for the active project by linking the retrieved WBS
        /// hierarchy and Activity list
        /// </summary>
        /// <param name="fields">The project fields to read for each activity</param>
        private void PopulateProjectActivities(List<BaseProjectField> fields)
        {
            // Create all of the WBS items, keyed on their object ID
            SortedDictionary<int, ActivityPrimaveraP6> hierarchy = new SortedDictionary<int, ActivityPrimaveraP6>();
            // Activities are keyed by object ID so UDF values, which carry the activity ID as
            // their foreign object ID, can be attached afterwards.
            Dictionary<int, ActivityPrimaveraP6> activityLookup = new Dictionary<int, ActivityPrimaveraP6>();
            foreach (Primavera.Ws.P6.Project.WBS xmlWBS in m_connection.RetrievedWBS)
            {
                ActivityPrimaveraP6 wbs = new ActivityPrimaveraP6(xmlWBS);
                // Add throws on a duplicate object ID, so the server must return each WBS node
                // once.
                hierarchy.Add(xmlWBS.ObjectId, wbs);
            }

            // Link up all WBS nodes into a hierarchy
            List<ActivityPrimaveraP6> rootItems = new List<ActivityPrimaveraP6>(); ;
            {
                // The sorted dictionary makes roots and children come out in ascending object-ID
                // order, so the output order is stable between imports.
                foreach (KeyValuePair<int, ActivityPrimaveraP6> pair in hierarchy)
                {
                    ActivityPrimaveraP6 activity = pair.Value;
                    // A node whose parent is not among the retrieved WBS nodes becomes a root, so
                    // an incomplete or top-level WBS still appears.
                    if (!activity.AttachToParent(hierarchy))
                    {
                        // We failed to connect it up to the hierarchy, so it must be a root item
                        rootItems.Add(activity);
                    }
                }
            }

            // Next create Nodes for the activities and link them to the WBS tree hierarchy
            foreach (Primavera.Ws.P6.Activity.Activity activity in m_connection.RetrievedActivities)
            {
                ActivityPrimaveraP6 activityNode = new ActivityPrimaveraP6(activity, fields);
                // Add throws if the same activity ID is returned twice.
                activityLookup.Add(activity.ObjectId, activityNode);
                if (!activityNode.AttachToParent(hierarchy))
                {
                    // We failed to connect it up to the hierarchy, so it must be a root item
                    rootItems.Add(activityNode);
                }
            }

            // Update the outline levels beneath each root item
            foreach (ActivityPrimaveraP6 node in rootItems)
            {
                // Outline levels are set only after every WBS node and activity is attached, so
                // depths reflect the complete tree.
                node.UpdateOutlineLevels();
            }

            // Root items without children should be just added
            foreach (ActivityPrimaveraP6 node in rootItems)
            {
                // Childless roots are listed ahead of any root that has children, so loose
                // activities appear first in the flat list.
                if (node.Children.Count == 0)
                {
                    m_activities.Add(node);
                }
            }

            // Add any child items to the activity list
            foreach (ActivityPrimaveraP6 node in rootItems)
            {
                if (node.Children.Count > 0)
                {
                    m_activities.Add(node);
                    AddChildren(node);
                }
            }

            // Now retrieve activity values
            {
                Dictionary<int, Primavera.Ws.P6.Code.UDFType> fieldTypes = new Dictionary<int, Primavera.Ws.P6.Code.UDFType>();
                foreach (Primavera.Ws.P6.Code.UDFType udf in m_connection.UDFFields)
                {
                    // Add throws if two UDF types share an object ID.
                    fieldTypes.Add(udf.ObjectId, udf);
                }

                foreach (Primavera.Ws.P6.Code.UDFValue udfValue in m_connection.UDFValues)
                {
                    ActivityPrimaveraP6 activity = null;
                    // Values for objects that are not retrieved activities, such as WBS-level
                    // values, are silently ignored.
                    if (activityLookup.TryGetValue(udfValue.ForeignObjectId, out activity))
                    {
                        activity.SetUDFValue(udfValue, fieldTypes);
                    }
                }
            }
        }
        /// <summary>
        /// Adds all children from a hierarchy resulting from node parentage
        /// </summary>
        /// <param name="parent">The parent containing the children to add</param>
        private void AddChildren(ActivityPrimaveraP6 parent)
        {
            // Add all the childless leaf items first
            foreach (KeyValuePair<int, ActivityPrimaveraP6> pair in parent.Children)
            {
                // Within each parent, leaf items are listed before subtrees, matching the order
                // used for the root items.
                ActivityPrimaveraP6 child = pair.Value;
                if (child.Children.Count == 0)
                {
                    m_activities.Add(child);
                }
            }

            // Now descend into the hierarchy
            foreach (KeyValuePair<int, ActivityPrimaveraP6> pair in parent.Children)
            {
                ActivityPrimaveraP6 child = pair.Value;
                if (child.Children.Count > 0)
                {
                    m_activities.Add(child);
                    // Recursion depth equals the hierarchy depth, so a very deep WBS uses a
                    // matching amount of stack.
                    AddChildren(child);
                }
            }
        }

        #endregion

        #region Asynchronous Completed Methods

        /// <summary>
        /// Determines if reading and processing project activity information has completed from primavera
        /// </summary>
        /// <param name="result">Result, if the operation has completed</param>
        /// <returns>True if the result has completed, false otherwise</returns>
        private bool HasReadProjectActivitiesCompleted(ref DialogResult result)
        {
            // Any pending exception turns the result into Abort even while the request is still
            // running; the dialog only acts on the result once this returns true.
            bool bComplete = m_connection.HasActivityRetrievalCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;

            return bComplete;
        }

        /// <summary>
        /// Determines if launching of the asynchronous login to Primavera has completed and generates
        /// an appropriate dialog result if it has
        /// </summary>
        /// <param name="result">The result generated, if the login has completed</param>
        /// <returns>True if the operation has completed, false if the asynchronous operation is still running</returns>
        private bool HasLoginCompletedMethod(ref DialogResult result)
        {
            bool bComplete = m_connection.HasLoginCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;
            return bComplete;
        }

        /// <summary>
        /// Determines if Primavera has provided a list of projects and generates
        /// an appropriate dialog result if it has
        /// </summary>
        /// <param name="result">The result generated, if the operation has completed</param>
        /// <returns>True if the operation has completed, flase if it is still running</returns>
        private bool HasRetrievingProjectsCompleted(ref DialogResult result)
        {
            bool bComplete = m_connection.HasProjectRetrievalCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;

            return bComplete;
        }

        /// <summary>
        /// Determines if Primavera has provided a list of user defined field types and generates
        /// an appropriate dialog result if it has
        /// </summary>
        /// <param name="result">The result generated, if the operation has completed</param>
        /// <returns>True if the operation has completed, flase if it is still running</returns>
        private bool HasRetrievingUDFTypesCompleted(ref DialogResult result)
        {
            bool bComplete = m_connection.HasUDFTypesRetrievalCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;

            return bComplete;
        }

        /// <summary>
        /// Determines if Primavera has provided a list of user defined field values and generates
        /// an appropriate dialog result if it has
        /// </summary>
        /// <param name="result">The result generated, if the operation has completed</param>
        /// <returns>True if the operation has completed, flase if it is still running</returns>
        private bool HasRetrievingUDFValuesCompleted(ref DialogResult result)
        {
            bool bComplete = m_connection.HasUDFValuesRetrievalCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;

            return bComplete;
        }

        /// <summary>
        /// Determines if Primavera has provided WBS information and generates
        /// an appropriate dialog result if it has
        /// </summary>
        /// <param name="result">The result generated, if the operation wbs completed</param>
        /// <returns>True if the operation has completed, flase if it is still running</returns>
        private bool HasRetrievingWBSCompleted(ref DialogResult result)
        {
            bool bComplete = m_connection.HasWBSRetrievalCompleted;

            // If there's an exeception, set the dialog result to abort
            result = m_connection.CompletionException == null ? DialogResult.OK : DialogResult.Abort;

            return bComplete;
        }

        #endregion
       
        /// <summary>
        /// The list of project fields, which describe which values are associated with each activity
        /// and this project
        /// </summary>
        public override List<BaseProjectField> ProjectFields
        {
            get { return m_fieldList; }
        }

        /// <summary>
        /// The full identification string used for persistence of this project
        /// </summary>
        public override string IndentificationString
        {
            get
            {
                string indentifierString;
                if (m_connection != null)
                {
                    // The six parts are colon-separated: prefix, server, port, SSL flag, project
                    // GUID and project ID; a colon inside any part would make the string ambiguous
                    // to split.
                    indentifierString = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", IdentificationStart,
                        m_connection.Server, m_connection.Port, m_connection.UseSSL, m_projectGUID, m_projectID);
                }
                else
                {
                    // Empty after a failed selection or read, because the connection is discarded
                    // on every failure.
                    indentifierString = string.Empty;
                }
                return indentifierString;
            }
        }

        /// <summary>
        /// Number of activitie in this project
        /// </summary>
        public override int ActivityCount
        {
            get
            {
                if (null == m_activities)
                {
                    return 0;
                }

                return m_activities.Count;
            }
        }

        /// <summary>
        /// List of activities in this project
        /// </summary>
        public override List<BaseProjectActivity> Activities
        {
            get { return m_activities; }
        }

        /// <summary>
        /// Defines the identification string prefix that links projects and providers
        /// </summary>
        public static string IdentificationStart = "PrimaveraP6WS";        
    }
}
