/*
 * Static helpers for the profile administrator that work against a TBConnection. They stretch a
 * DataGridView's columns to fill the grid, build name-sorted lists of feature classes for the
 * detail, sub-detail and main-class choices, test where clauses and select statements by running
 * them, and move profile definitions between the UI context data and stored templates through
 * DefinitionDao. The list builders filter with IsProfileFeature and IsTBSystemFeature, which test
 * the name suffix and prefix constants. LoadTemplateToUiContextData uses IsDecorationDetail to
 * route each detail. No state is kept between calls; each method works only on what it is handed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Profile.API;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// Holds no instance state; every member is static and takes its connection, grid or definition
    /// objects as arguments.
    /// </summary>
    class AdminUtility
    {
        /// <summary>
        /// Name suffix that IsProfileFeature tests for; the test is ordinal, so case must match
        /// exactly.
        /// </summary>
        private const String SUF_PRO = "_PRO";
        private const String SUB_TBL = "_TBL";
        /// <summary>
        /// Name prefix that IsTBSystemFeature tests for; the test is ordinal and case-sensitive.
        /// </summary>
        private const String PRE_TB = "TB_";

        /// <summary>
        /// Widens the grid's columns so that together they fill the room left after row headers and
        /// any vertical scroll bar, when they are narrower than that room.
        /// </summary>
        public static void SetColumnWidthDataGrid(DataGridView dataGridView)
        {
            // Get the width of all visible columns.
            int intColumnWidth = dataGridView.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);

            // Calculate the available width for columns
            int intAvailableWidth = dataGridView.Width - 2;

            // Row headers take horizontal room from the columns only when they are shown.
            if (dataGridView.RowHeadersVisible)
            {
                intAvailableWidth -= dataGridView.RowHeadersWidth;
            }

            // Height left for rows after 2 pixels and the column header row, if shown; it is used
            // only to decide whether a vertical scroll bar will take width.
            int availableHeight = dataGridView.Height - 2 - (dataGridView.ColumnHeadersVisible ? dataGridView.ColumnHeadersHeight : 0);

            // Subtract vertical scroll bar width if there isn't enough space for the table contents and a scroll bar needs to be displayed, which occupies some areas in the dataGridView.
            if (dataGridView.Rows.GetRowsHeight(DataGridViewElementStates.Visible) > availableHeight)
            {
                intAvailableWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            // Columns are only stretched, never shrunk: a total already at or above the available
            // width is left alone. The > 0 test keeps the ratio from dividing by zero when no
            // visible column has width. Example: a grid 502 wide with 40-pixel row headers and no
            // scroll bar has 460 available; visible columns of 100 and 130 give a ratio of 2.0, so
            // they become 200 and 260.
            if (intColumnWidth < intAvailableWidth && intColumnWidth > 0)
            {
                float ratio = (float)intAvailableWidth / (float)intColumnWidth;
                for (int i = 0; i < dataGridView.Columns.Count; i++)
                {
                    // The loop scales every column in the collection, hidden ones included, and
                    // the int cast truncates, so the stretched total can fall a few pixels short
                    // of the target.
                    dataGridView.Columns[i].Width = (int)(dataGridView.Columns[i].Width * ratio);
                }
            }
            // AutoResizeColumns with no argument sizes each column to fit all of its cells, header
            // included, and it runs after the scaling above.
            dataGridView.AutoResizeColumns();
        }

        /// <summary>
        /// True when the class name ends with _PRO; GetMainFCList uses this to leave profile
        /// classes out.
        /// </summary>
        public static Boolean IsProfileFeature(FeatureClass featureClass)
        {
            return featureClass.Name.EndsWith(SUF_PRO, StringComparison.Ordinal);
        }

        /// <summary>
        /// True when the class name starts with TB_, which the list builders use to drop system
        /// tables.
        /// </summary>
        public static Boolean IsTBSystemFeature(FeatureClass featureClass)
        {
            return featureClass.Name.StartsWith(PRE_TB, StringComparison.Ordinal);
        }

        /// <summary>
        /// Retrieves a List of FeatureClasses that will be used for the detail definitions.
        /// If a featureclass contains the attribute FID_PROFILE and the FeatureClassType is either POINT or LINE, then the fc will be added.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<FeatureClass> GetProfileFCListForDetail(TBConnection connection)
        {
            // A null Profile topic is rejected with ArgumentOutOfRangeException naming the
            // connection parameter.
            Topic topic = connection.Topics["Profile"];
            if (null == topic)
                throw new ArgumentOutOfRangeException("connection", "Input TBConnection doesn't contain Profile Topic data");

            // Keyed by class name and ordered by the current culture, so the result comes back
            // sorted by name. SortedList.Add throws ArgumentException if the same key is added
            // twice.
            SortedList<String, FeatureClass> list = new SortedList<String, FeatureClass>(StringComparer.CurrentCulture);

            foreach (FeatureClass featureClass in topic.FeatureClasses)
            {
                // First source: active, non-TB_ classes in the Profile topic that carry
                // FID_PROFILE, narrowed below to point and line geometry.
                if (featureClass.Active && !IsTBSystemFeature(featureClass) && featureClass.Attributes.Contains("FID_PROFILE"))
                {
                    if (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.LineString)
                    {
                        list.Add(featureClass.Name, featureClass);
                    }
                }
            }
            // Add related featureclass with FID_PROFILE attribute
            List<Relation> relations = connection.Relations["TB_PROFILE"];
            // Second source: child tables of TB_PROFILE relations joined on FID_PROFILE, so linked
            // classes outside the topic are offered too. TB_PROFILE_AXIS is excluded by name, and
            // child table names already used as keys are skipped. This loop does not apply the TB_
            // prefix filter.
            foreach (Relation relation in relations)
            {
                if (relation.ChildColumnName.Equals("FID_PROFILE") && !relation.ChildTableName.Equals("TB_PROFILE_AXIS") && !list.ContainsKey(relation.ChildTableName))
                {
                    // The class is looked up by the relation's child table name; a null result or
                    // an inactive class is skipped.
                    FeatureClass featureClass = connection.FeatureClasses[relation.ChildTableName];
                    if (null != featureClass && featureClass.Active)
                    {
                        if (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.LineString)
                        {
                            list.Add(featureClass.Name, featureClass);
                        }
                    }
                }
            }

            // list.Values is in sorted key order; wrapping it gives callers a read-only view.
            return new ReadOnlyCollection<FeatureClass>(list.Values);
        }

        /// <summary>
        /// Retrieves a List of FeatureClasses that will be used for the subDetail definitions.
        /// If a featureclass contains the attribute FID_PROFILE and the FeatureClassType is POINT or LINE, or the FeatureClassType is TABLE, then the fc will be added.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<FeatureClass> GetProfileFCListForSubDetail(TBConnection connection)
        {
            // Same Profile-topic guard as GetProfileFCListForDetail.
            Topic topic = connection.Topics["Profile"];
            if (null == topic)
                throw new ArgumentOutOfRangeException("connection", "Input TBConnection doesn't contain Profile Topic data");

            SortedList<String, FeatureClass> list = new SortedList<String, FeatureClass>(StringComparer.CurrentCulture);

            foreach (FeatureClass featureClass in topic.FeatureClasses)
            {
                if (featureClass.Active && !IsTBSystemFeature(featureClass))
                {
                    // Differs from the detail list here: attribute-only classes
                    // (FeatureClassType.Attribute) are accepted without FID_PROFILE, while point
                    // and line classes still need it. Example: an active non-TB_ table with no
                    // FID_PROFILE is listed here but not in the detail list.
                    if ((featureClass.Attributes.Contains("FID_PROFILE")
                        && (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.LineString)) || featureClass.Type == FeatureClassType.Attribute)
                    {
                        list.Add(featureClass.Name, featureClass);
                    }
                }
            }

            // Add related featureclass with FID_PROFILE attribute
            List<Relation> relations = connection.Relations["TB_PROFILE"];
            foreach (Relation relation in relations)
            {
                if (relation.ChildColumnName.Equals("FID_PROFILE") && !relation.ChildTableName.Equals("TB_PROFILE_AXIS") && !list.ContainsKey(relation.ChildTableName))
                {
                    FeatureClass featureClass = connection.FeatureClasses[relation.ChildTableName];
                    // Unlike the detail list, related classes are added whatever their geometry
                    // type, as long as the lookup finds them and they are active.
                    if (null != featureClass && featureClass.Active)
                    {
                        list.Add(featureClass.Name, featureClass);
                    }
                }
            }

            return new ReadOnlyCollection<FeatureClass>(list.Values);
        }

        /// <summary>
        /// Retrieves a List of active FeatureClasses with POINT, LINE Types, excluding the profile and system FeatureClasses.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<FeatureClass> GetMainFCList(TBConnection connection)
        {
            // Scans every class on the connection rather than only the Profile topic. It keeps
            // active point and line classes that are neither _PRO nor TB_ classes.
            SortedList<String, FeatureClass> list = new SortedList<String, FeatureClass>(StringComparer.CurrentCulture);
            foreach (FeatureClass featureClass in connection.FeatureClasses)
            {
                if (featureClass.Active)
                {
                    if (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.LineString)
                    {
                        if (!IsProfileFeature(featureClass) && !IsTBSystemFeature(featureClass))
                        {
                            list.Add(featureClass.Name, featureClass);
                        }
                    }
                }
            }
            return new ReadOnlyCollection<FeatureClass>(list.Values);
        }

        /// <summary>
        /// Retrieves the names of FeatureClasses with LINE Type, excluding the system classes.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass name List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<String> GetLineFCList(TBConnection connection)
        {
            List<String> list = new List<String>();
            foreach (FeatureClass featureClass in connection.FeatureClasses)
            {
                // There is no Active check, so inactive line classes are listed too. Only names
                // are collected, and they are sorted afterwards by the current culture.
                if (featureClass.Type == FeatureClassType.LineString && !IsTBSystemFeature(featureClass))
                {
                    list.Add(featureClass.Name);
                }
            }
            list.Sort(StringComparer.CurrentCulture);
            return list.AsReadOnly();
        }

        /// <summary>
        /// Retrieves the names of FeatureClasses with LINE Type that contain the attribute FID_PROFILE, excluding the system classes.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass name List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<String> GetProfileLineFCList(TBConnection connection)
        {
            List<String> list = new List<String>();
            foreach (FeatureClass featureClass in connection.FeatureClasses)
            {
                // Like GetLineFCList but also requires the FID_PROFILE attribute; inactive classes
                // are included.
                if (featureClass.Type == FeatureClassType.LineString && featureClass.Attributes.Contains("FID_PROFILE") && !IsTBSystemFeature(featureClass))
                {
                    list.Add(featureClass.Name);
                }
            }
            list.Sort(StringComparer.CurrentCulture);
            return list.AsReadOnly();
        }

        /// <summary>
        /// Retrieves the names of FeatureClasses with POLYGON Type, excluding the system classes.
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>FeatureClass name List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<String> GetPolygonFCList(TBConnection connection)
        {
            List<String> list = new List<String>();
            foreach (FeatureClass featureClass in connection.FeatureClasses)
            {
                // Polygon classes, active or not, minus those with the TB_ prefix.
                if (featureClass.Type == FeatureClassType.Polygon && !IsTBSystemFeature(featureClass))
                {
                    list.Add(featureClass.Name);
                }
            }
            list.Sort(StringComparer.CurrentCulture);
            return list.AsReadOnly();
        }

        /// <summary>
        /// Retrieves a List of Attribute Names from the input FetureClass
        /// </summary>
        /// <param name="connection">the current connection</param>
        /// <returns>Attribute Name List</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<String> GetFeatureClassAttributes(TBConnection connection, String featureClassName)
        {
            // The class is looked up by name with Get. The returned names are sorted by the
            // current culture rather than kept in attribute order.
            FeatureClass featureClass = connection.FeatureClasses.Get(featureClassName);
            List<String> names = new List<String>(featureClass.Attributes.Count);
            foreach (Autodesk.Map.IM.Data.Attribute attri in featureClass.Attributes)
            {
                names.Add(attri.Name);
            }
            names.Sort(StringComparer.CurrentCulture);
            return names.AsReadOnly();
        }

        public static bool ValidateWhereMainClause(String where, FeatureClass main)
        {
            // A null class throws ArgumentNullException before any query runs.
            if (null == main)
                throw new ArgumentNullException("main");
            Boolean isValid = true;

            // The where clause is checked by actually querying the class with it. Only an
            // IndustryModelException marks it invalid; any other exception reaches the caller.
            try
            {
                main.GetFeatures(false, where);
            }
            catch (IndustryModelException)
            {
                isValid = false;
            }
            return isValid;
        }

        public static bool ValidateSelect(String select, FeatureClass main)
        {
            if (null == main)
                throw new ArgumentNullException("main");
            // A null or empty select throws ArgumentOutOfRangeException instead of returning
            // false.
            if (String.IsNullOrEmpty(select))
                throw new ArgumentOutOfRangeException("select");
            Boolean isValid = true;

            long fid = main.GetNextFID();
            // Every $FID (case-sensitive) is replaced by the class's next FID so the statement can
            // run. Example: "... WHERE FID = $FID" with next FID 1500 becomes "... WHERE FID =
            // 1500".
            string finalSelect = select.Replace("$FID", fid.ToString());
            Command cmd = new Command(finalSelect, main.Connection);
            try
            {
                // Runs as a scalar command on the class's connection. The returned value is
                // ignored; only an IndustryModelException decides the result.
                cmd.ExecuteScalar();
            }
            catch (IndustryModelException)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// A detail counts as decoration when it has no main feature class name, or when any of the
        /// four local easting/northing values, the repeated distance or the repeated elevation is
        /// set. LoadTemplateToUiContextData sends decoration details to a separate collection based
        /// on this result.
        /// </summary>
        public static Boolean IsDecorationDetail(DefinitionDetail detail)
        {
            Boolean isDec = false;
            if (String.IsNullOrEmpty(detail.MainFeatureClassName) ||
                detail.FirstLocalSetting.Easting.HasValue ||
                detail.FirstLocalSetting.Northing.HasValue ||
                detail.SecondLocalSetting.Easting.HasValue ||
                detail.SecondLocalSetting.Northing.HasValue ||
                detail.RepeatedDistance.HasValue ||
                detail.RepeatedElevation.HasValue)
            {
                isDec = true;
            }
            return isDec;
        }

        /// <summary>
        /// Removes a template's stored sub-detail and detail rows through DeleteByParentID.
        /// </summary>
        public static void DeleteTemplateDefinitionRelatedFeatures(DefinitionTemplate template)
        {
            DefinitionDao<DefinitionTemplate> definitionDao = new DefinitionDao<DefinitionTemplate>(template.Connection);

            // With no details nothing is deleted, sub-details included, because sub-details are
            // reached only through their details.
            if (template.Details.Count > 0)
            {
                // delete all subdatails related to the definition template
                foreach (DefinitionDetailTemplate detail in template.Details)
                {
                    if (detail.SubDetails.Count > 0)
                    {
                        // The first sub-detail only serves as the object to call DeleteByParentID
                        // on, which targets rows whose PROFILE_DETAIL_ID equals this detail's ID.
                        // The Count guard keeps [0] from indexing an empty list.
                        detail.SubDetails[0].DeleteByParentID(detail.ID, "PROFILE_DETAIL_ID");
                    }
                }

                // delete all the details related to the definition template
                template.Details[0].DeleteByParentID(template.ID, "PROFILE_DEFINITION_ID");
            }
        }

        /// <summary>
        /// Writes the current UI definition into a template. Definition values are copied and the
        /// template is updated, then each UI detail is saved as a new template detail, and each
        /// sub-detail pointing at that UI detail is saved under it. It always returns true;
        /// failures surface only as exceptions.
        /// </summary>
        public static Boolean CreateTemplateDefinitionWithUiContextData(DefinitionTemplate template, UiContextData contextData)
        {
            DefinitionDao<DefinitionTemplate> definitionDao = new DefinitionDao<DefinitionTemplate>(contextData.Document.Connection);
            DefinitionDao<DefinitionDetailTemplate> detailDao = new DefinitionDao<DefinitionDetailTemplate>(contextData.Document.Connection);
            DefinitionDao<DefinitionSubDetailTemplate> subDetailDao = new DefinitionDao<DefinitionSubDetailTemplate>(contextData.Document.Connection);

            // create a copy of the profileSubDetails list
            List<DefinitionSubDetail> subDetails = new List<DefinitionSubDetail>(contextData.ProfileSubDetails);

            // keep track of related subdetails to details 
            Autodesk.Map.IM.Collections.Generic.HashSet<String> relatedSubIds = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();

            // Only the active flag, scale factors, origin and user ID are copied to the template;
            // the title is not.
            template.Active = contextData.ProfileDefintion.Active;
            template.HeightScaleFactor = contextData.ProfileDefintion.HeightScaleFactor;
            template.WidthScaleFactor = contextData.ProfileDefintion.WidthScaleFactor;
            template.OriginDistance = contextData.ProfileDefintion.OriginDistance;
            template.OriginHeight = contextData.ProfileDefintion.OriginHeight;
            template.UserID = contextData.ProfileDefintion.UserID;
            // The template row is updated before any detail rows are written.
            definitionDao.Update(template);

            foreach (DefinitionDetail detail in contextData.ProfileDetails)
            {
                DefinitionDetailTemplate detailTemplate = detailDao.CreateOne();
                // Each template detail gets a fresh ID from NextID rather than the UI detail's ID,
                // so sub-detail links are rebuilt below.
                detailTemplate.ID = detailDao.NextID().ToString();
                detailTemplate.DefinitionID = template.ID;
                detailTemplate.Title = detail.Title;

                detailTemplate.MainFeatureClassName = detail.MainFeatureClassName;
                detailTemplate.ProfileFeatureClassName = detail.ProfileFeatureClassName;
                detailTemplate.WhereClause = detail.WhereClause;
                detailTemplate.SelectStatementGeomMain = detail.SelectStatementGeomMain;

                detailTemplate.ConnectionLineFeatureClassName = detail.ConnectionLineFeatureClassName;
                detailTemplate.ConnectionLineAttributeName = detail.ConnectionLineAttributeName;
                detailTemplate.ConnectionLineAttributeValue = detail.ConnectionLineAttributeValue;

                detailTemplate.VerticalLineFeatureClassName = detail.VerticalLineFeatureClassName;
                detailTemplate.VerticalLineAttributeName = detail.VerticalLineAttributeName;
                detailTemplate.VerticalLineAttributeValue = detail.VerticalLineAttributeValue;
                detailTemplate.VerticalLineOriginOffset = detail.VerticalLineOriginOffset;

                detailTemplate.PolygonFeatureClassName = detail.PolygonFeatureClassName;
                detailTemplate.PolygonWhereClause = detail.PolygonWhereClause;
                detailTemplate.PolygonHeight = detail.PolygonHeight;

                detailTemplate.DistanceAttribute = detail.DistanceAttribute;
                detailTemplate.RepeatedDistance = detail.RepeatedDistance;
                detailTemplate.RepeatedElevation = detail.RepeatedElevation;

                detailTemplate.FirstLocalSetting = detail.FirstLocalSetting;
                detailTemplate.SecondLocalSetting = detail.SecondLocalSetting;
                detailTemplate.Attributes = detail.Attributes;

                // The detail is saved before its sub-details, which carry detailTemplate.ID as
                // their parent.
                detailDao.Save(detailTemplate);

                // The whole sub-detail copy is scanned for each detail, so the work grows with
                // details times sub-details.
                foreach (DefinitionSubDetail subDetail in subDetails)
                {
                    // Matching uses the UI detail's own ID, but the saved row points at the new
                    // template ID. Example: UI detail "7" saved as template detail "42" means a
                    // sub-detail with DefinitionDetailID "7" is saved with "42". Sub-details with
                    // an empty detail ID never match and are not saved.
                    if (!String.IsNullOrEmpty(subDetail.DefinitionDetailID) && subDetail.DefinitionDetailID.Equals(detail.ID))
                    {
                        DefinitionSubDetailTemplate subDetailTemplate = subDetailDao.CreateOne();
                        subDetailTemplate.ID = subDetailDao.NextID().ToString();
                        subDetailTemplate.DefinitionDetailID = detailTemplate.ID;
                        subDetailTemplate.Title = subDetail.Title;
                        subDetailTemplate.UserID = subDetail.UserID;

                        subDetailTemplate.ProfileFeatureClassName = subDetail.ProfileFeatureClassName;
                        subDetailTemplate.LableDefinitionID = subDetail.LableDefinitionID;

                        subDetailTemplate.FirstLocalSetting = subDetail.FirstLocalSetting;
                        subDetailTemplate.SecondLocalSetting = subDetail.SecondLocalSetting;
                        subDetailTemplate.Attribute = subDetail.Attribute;

                        subDetailDao.Save(subDetailTemplate);

                        relatedSubIds.Add(subDetail.ID);
                    }
                }
            }

            // clear subDetails list
            subDetails.Clear();

            return true;
        }

        /// <summary>
        /// Fills the UI context from a template. Details and sub-details get fresh IDs and are only
        /// added to the context; no Save call is made here. It always returns true.
        /// </summary>
        public static Boolean LoadTemplateToUiContextData(DefinitionTemplate template, UiContextData contextData)
        {
            // The template title is used only when the context has none, so an existing title is
            // kept.
            if (String.IsNullOrEmpty(contextData.ProfileDefintion.Title))
                contextData.ProfileDefintion.Title = template.Title;
            // Only scale factors and origin are taken from the template; Active and UserID are
            // left as they are.
            contextData.ProfileDefintion.HeightScaleFactor = template.HeightScaleFactor;
            contextData.ProfileDefintion.WidthScaleFactor = template.WidthScaleFactor;
            contextData.ProfileDefintion.OriginDistance = template.OriginDistance;
            contextData.ProfileDefintion.OriginHeight = template.OriginHeight;

            // The context's profile details are cleared before any template detail is added.
            contextData.ClearProfileDetails();

            DefinitionDao<DefinitionDetail> detailDao = new DefinitionDao<DefinitionDetail>(contextData.Document.Connection);
            DefinitionDao<DefinitionSubDetail> subDetailDao = new DefinitionDao<DefinitionSubDetail>(contextData.Document.Connection);

            // add all the details to the context data
            if (template.Details.Count > 0)
            {
                foreach (DefinitionDetailTemplate detail in template.Details)
                {
                    DefinitionDetail profileDetail = detailDao.CreateOne();
                    profileDetail.ID = detailDao.NextID().ToString();
                    // The parent is the context definition's ID rather than the template's, so
                    // loaded details belong to the definition being edited.
                    profileDetail.DefinitionID = contextData.ProfileDefintion.ID;
                    profileDetail.Title = detail.Title;

                    profileDetail.MainFeatureClassName = detail.MainFeatureClassName;
                    profileDetail.ProfileFeatureClassName = detail.ProfileFeatureClassName;
                    profileDetail.WhereClause = detail.WhereClause;
                    profileDetail.SelectStatementGeomMain = detail.SelectStatementGeomMain;

                    profileDetail.ConnectionLineFeatureClassName = detail.ConnectionLineFeatureClassName;
                    profileDetail.ConnectionLineAttributeName = detail.ConnectionLineAttributeName;
                    profileDetail.ConnectionLineAttributeValue = detail.ConnectionLineAttributeValue;

                    profileDetail.VerticalLineFeatureClassName = detail.VerticalLineFeatureClassName;
                    profileDetail.VerticalLineAttributeName = detail.VerticalLineAttributeName;
                    profileDetail.VerticalLineAttributeValue = detail.VerticalLineAttributeValue;
                    profileDetail.VerticalLineOriginOffset = detail.VerticalLineOriginOffset;

                    profileDetail.PolygonFeatureClassName = detail.PolygonFeatureClassName;
                    profileDetail.PolygonWhereClause = detail.PolygonWhereClause;
                    profileDetail.PolygonHeight = detail.PolygonHeight;

                    profileDetail.DistanceAttribute = detail.DistanceAttribute;
                    profileDetail.RepeatedDistance = detail.RepeatedDistance;
                    profileDetail.RepeatedElevation = detail.RepeatedElevation;

                    profileDetail.FirstLocalSetting = detail.FirstLocalSetting;
                    profileDetail.SecondLocalSetting = detail.SecondLocalSetting;
                    profileDetail.Attributes = detail.Attributes;

                    // IsDecorationDetail decides whether the new detail is added as a decoration
                    // detail or as an ordinary profile detail.
                    if (IsDecorationDetail(detail))
                     {
                         contextData.AddDecorationDetail(profileDetail);
                     }
                     else
                     {
                         contextData.AddProfileDetail(profileDetail);
                     }

                    // add all the subdetails related to the detail
                    if (detail.SubDetails.Count > 0)
                    {
                        foreach (DefinitionSubDetailTemplate subDetail in detail.SubDetails)
                        {
                            DefinitionSubDetail profileSubDetail = subDetailDao.CreateOne();
                            profileSubDetail.ID = subDetailDao.NextID().ToString();

                            // Each sub-detail is linked to the newly assigned profile detail ID,
                            // which keeps the template's detail and sub-detail grouping.
                            profileSubDetail.DefinitionDetailID = profileDetail.ID;
                            profileSubDetail.Title = subDetail.Title;
                            profileSubDetail.UserID = subDetail.UserID;

                            profileSubDetail.ProfileFeatureClassName = subDetail.ProfileFeatureClassName;
                            profileSubDetail.LableDefinitionID = subDetail.LableDefinitionID;

                            profileSubDetail.FirstLocalSetting = subDetail.FirstLocalSetting;
                            profileSubDetail.SecondLocalSetting = subDetail.SecondLocalSetting;
                            profileSubDetail.Attribute = subDetail.Attribute;

                            contextData.AddProfileSubDetail(profileSubDetail);
                        }
                    }

                }
            }
            return true;
        }

        public static List<DefinitionTemplate> GetDefinitionTemplates(TBConnection connection)
        {
            DefinitionDao<DefinitionTemplate> definitionDao = new DefinitionDao<DefinitionTemplate>(connection);
            // Loads every stored definition template, passing DEFINITION_TITLE to LoadAll.
            return definitionDao.LoadAll("DEFINITION_TITLE");
        }
    }
}
