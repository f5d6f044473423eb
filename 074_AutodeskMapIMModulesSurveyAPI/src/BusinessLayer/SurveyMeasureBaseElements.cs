/*
 * Builds a read-only, sortable binding list of measurement element rows for a feature layer. One
 * constructor starts empty. The others fill the list either from a list of measures or from every
 * session of a calculation project, skipping inactive elements and resolving field points to main
 * points before creating each row. Editing and removing are refused. Sorting rewrites the inner
 * list in place with a comparer whose settings depend on the sorted column, then raises a Reset
 * notification.
 */
using System;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Grundvermessung
    /// 
    /// Liste von SurveyMeasureElementBaseElement, die in einem FeatureLayer dargstellt werden.
    /// </summary>
    public class SurveyMeasureBaseElements : TypedListListBase<SurveyMeasureBaseElement>
    {
        private TBConnection connection;
        /// <summary>
        /// These names are compared with PropertyDescriptor.Name in ApplySort, so they have to
        /// equal the row's property names for the special comparer settings to apply.
        /// </summary>
        private static readonly string NAMEZIPROPERTY = "ZI";
        private static readonly string NAMEWIPROPERTY = "WI";
        private static readonly string NAMEVIPROPERTY = "VI";
        private static readonly string NAMEGIPROPERTY = "GI";
        private static readonly string NAMENABLAPROPERTY = "Nabla";
        /// <summary>
        /// Sort state reported through IsSorted, SortDirection and SortProperty; ApplySort sets it
        /// and RemoveSort clears it.
        /// </summary>
        private bool isSorted;
        private ListSortDirection listSortDirection;
        private System.ComponentModel.PropertyDescriptor sortProperty;

        public SurveyMeasureBaseElements(TBConnection connection)
        {
            this.connection = connection;
            if (this.connection == null || this.connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
        }

        /// <summary>
        /// mit einer SurveyMeasures-Liste
        /// </summary>
        public SurveyMeasureBaseElements(TBConnection connection, SurveyMeasures surMeasures)
        {
            this.connection = connection;
            // Only null is checked here. A connection that isn't open is rejected later by each
            // row's constructor, inside the load's exception handling.
            if (this.connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            // A null or empty list leaves the collection empty without loading anything.
            if (surMeasures != null && surMeasures.Count > 0)
            {
                loadMeasuresList(surMeasures);
            }
        }

        /// <summary>
        /// mit einem Systemausgleichsobjekt
        /// </summary>
        public SurveyMeasureBaseElements(TBConnection connection, SurveyCalculationProject surCalcProject)
        {
            this.connection = connection;
            if (this.connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (surCalcProject != null)
            {
                loadCalcProjectList(surCalcProject);
            }
        }

        private void loadMeasuresList(SurveyMeasures surMeasures)
        {
            if (surMeasures == null || surMeasures.Count <= 0)
            {
                return;
            }
            try
            {
                // Session and stand point carry over between iterations, so consecutive measures
                // of one session reuse them and a measure from another session reloads both.
                // Example: measures of sessions 5, 5, 7, 5 load a session three times.
                SurveySession surSession = null;
                SurveyFieldPoint surStandFieldPoint = null;
                // alle Messungen (aus einer Session) 
                foreach (SurveyMeasure surMeasure in surMeasures)
                {
                    // wenn session sich nicht ändern, brauchen auch die FielPoints nicht neu zu laden
                    if (surSession == null || surSession.FID != surMeasure.SessionFID)
                    {
                        surSession = surMeasure.Session;
                        // MainPoint! 
                        surStandFieldPoint = surSession.FieldPoint;
                        // A session without a field point leaves the stand point null, which the
                        // row accepts.
                        if (surStandFieldPoint != null)
                        {
                            // Rows from both loaders refer to main points: a subordinate point is
                            // replaced by its MainPoint, here for the stand point and below for
                            // the target.
                            if (!surStandFieldPoint.IsMainPoint)
                            {
                                surStandFieldPoint = surStandFieldPoint.MainPoint;
                            }
                        }
                    }
                    // MainPoint! 
                    SurveyFieldPoint surTargetFieldPoint = surMeasure.FieldPoint;
                    if (!surTargetFieldPoint.IsMainPoint)
                    {
                        surTargetFieldPoint = surTargetFieldPoint.MainPoint;
                    }
                    // alle MeasureElements aus einer Messung
                    foreach (SurveyMeasureElement element in surMeasure.MeasureElements)
                    {
                        // nur aktive sollen angezeigt werden 
                        if (element.Active)
                        {
                            this.Add(new SurveyMeasureBaseElement(connection, surSession, surMeasure, element, surStandFieldPoint, surTargetFieldPoint));
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Exceptions that SurveyExceptionUtil.IsNoCritical rejects are rethrown unchanged;
                // those it accepts are wrapped in LoadLayerObjectsException naming the row type.
                if (!SurveyExceptionUtil.IsNoCritical(exc))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(exc, "SurveyMeasureBaseElement");
            }
        }

        private void loadCalcProjectList(SurveyCalculationProject surCalcProject)
        {
            if (surCalcProject == null)
            {
                return;
            }
            try
            {   
                // alle Session des Projektes
                foreach (SurveySession session in surCalcProject.Sessions)
                {
                    // MainPoint! (kann NULL sein)
                    SurveyFieldPoint sessionStandFieldPoint = session.FieldPoint;
                    // The session's point becomes the stand point for every row of that session
                    // and each measure's point becomes the target, as in loadMeasuresList, but
                    // without caching because sessions are iterated directly.
                    if (sessionStandFieldPoint != null && !sessionStandFieldPoint.IsMainPoint)
                    {
                        sessionStandFieldPoint = sessionStandFieldPoint.MainPoint;
                    }
                    // alle Messungen einer Session
                    foreach (SurveyMeasure surMeasure in session.Measures)
                    {
                        SurveyFieldPoint measureStandFieldPoint = surMeasure.FieldPoint;
                        // MainPoint! 
                        if (!measureStandFieldPoint.IsMainPoint)
                        {
                            measureStandFieldPoint = measureStandFieldPoint.MainPoint;
                        }
                        
                        // alle MeasureElements einer Messung
                        foreach (SurveyMeasureElement element in surMeasure.MeasureElements)
                        {
                            // nur aktive elemente sollen angezeigt werden 
                            if (element.Active)
                            {
                                this.Add(new SurveyMeasureBaseElement(connection, session, surMeasure, element, sessionStandFieldPoint, measureStandFieldPoint));
                            }
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                if (!SurveyExceptionUtil.IsNoCritical(exc))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(exc, "SurveyMeasureBaseElement");
            }
        }

        /// <summary>
        /// Bound controls may neither edit nor remove rows.
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        public override bool IsSorted
        {
            get { return isSorted; }
        }

        public override ListSortDirection SortDirection
        {
            get { return listSortDirection; }
        }

        public override PropertyDescriptor SortProperty
        {
            get { return sortProperty; }
        }

        /// <summary>
        /// Die Sortierung wird auf die aktuelle Liste angewendet. 
        /// </summary>
        public override void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // The previous sort property is captured before it is overwritten and is handed to the
            // comparer after the new property.
            PropertyDescriptor oldsortProperty = sortProperty;
            isSorted = true;
            this.sortProperty = property;
            // The direction isn't passed to any comparer; descending order comes from reversing
            // the sorted list afterwards.
            this.listSortDirection = direction;

            // wegen double -> bei 0-Werten steht interessanter weise auch ein "-" (min.Value) daher Zi expl. sortieren
            if (property != null && NAMEZIPROPERTY.Equals(property.Name))
            {
                // ZI explizit sortieren
                InnerList.Sort(new DataGridValueComparer<SurveyMeasureBaseElement>(new PropertyDescriptor[] { property, oldsortProperty }, true, false, false, false));
            }
            else if (property != null && (NAMEWIPROPERTY.Equals(property.Name) ||
                                        NAMEVIPROPERTY.Equals(property.Name) ||
                                        NAMEGIPROPERTY.Equals(property.Name) ||
                                        NAMENABLAPROPERTY.Equals(property.Name)))
            {
                // WI, VI, GI und Nabla Sortierung umdrehen, da .NET es immer anders mappt als gewünscht
                InnerList.Sort(new DataGridValueComparer<SurveyMeasureBaseElement>(new PropertyDescriptor[] { property, oldsortProperty }, true, false, true, true));
            }
            else
            {
                // alle anderen bekommen die normale sortierung
                InnerList.Sort(new DataGridValueComparer<SurveyMeasureBaseElement>(new PropertyDescriptor[] { property, oldsortProperty }, true, true, false));
            }

            // Example: an ascending result of 1, 2, 3 becomes 3, 2, 1.
            if (direction == ListSortDirection.Descending)
            {
                InnerList.Reverse();
            }

            // Reset with index -1 tells bound controls to re-read the whole list instead of single
            // items.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public override void RemoveSort()
        {
            // Only the sort state is cleared; the list keeps its current order and no change
            // notification is raised.
            isSorted = false;
            sortProperty = null;
        }
    } // class
}
