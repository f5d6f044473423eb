/*
 * Models a point's movable-fixpoint measurement. It consists of a temporary field point linked to
 * a main point, one MoveablePoint measure in the project's movable points session, and three
 * elements for easting, northing and height above sea. The internal constructor wraps an existing
 * measure and finds its point and elements, while Create builds all of them new with the elements
 * inactive. While an element is inactive, its coordinate reads through to the main point; setting
 * a value activates it, and double.MinValue deactivates it again. Changed and Save cover the main
 * point as well, but SetDeleted does not mark it.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using System;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Entspricht ähnlich wie SurveyGeneralPointMerkmal den SurveyFieldmanagementMerkmal (hier nur ohne FieldCode und FieldNumber). 
    /// SurveyGeneralPointMerkmal wird jedoch für die Berechnung benötigt
    /// 
    /// Liste von SurveyMoveableFixpointMeasure (analog SurveyGeneralPointMerkmal) für ein FeatureLayerClass
    /// </summary>
    public class SurveyMoveableFixpointMeasure : ExposeConnectionBase
    {
        // gehört zum Punkt
        private SurveyMeasure surMeasure = null;
        // TemporärerPunkt
        private SurveyFieldPoint surFieldPoint = null;
        // Hauptpunkt
        private SurveyFieldPoint surMainFieldPoint = null;

        /// <summary>
        /// Assigned by element type in LoadElements or created by the private constructor; if a
        /// measure lacks one of these types, the matching field stays null.
        /// </summary>
        private SurveyMeasureElement surEastMeasureElement = null;
        private SurveyMeasureElement surNorthMeasureElement = null;
        private SurveyMeasureElement surHeightMeasureElement = null;

        #region Constructors
        /// <summary>
        /// SurveyMoveableFixpointMeasure - wird benötigt, wenn ein bisher neu zu erstellendes Merkmal bearbeitet werden soll, das schon vorhanden ist (z.B. wenn eine Neuberechnung erfolgt)
        /// </summary>
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyMoveableFixpointMeasure(TBConnection connection, SurveyMeasure measure)
            : base(connection)
        {
            // A connection that exists but is not open is rejected too, reported as an
            // ArgumentNullException.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            surMeasure = measure;
            if (surMeasure == null)
            {
                throw new ArgumentNullException("measure", Resources.NullSurveyMeasure);
            }

            // Elemente zuordnen
            LoadElements();
        }

        /// <summary>
        /// SurveyMoveableFixpointMeasure - wird für NEUE Merkmale benötigt, die bereits vorh. FeldPoint und dessen MainPoint (die mit der session im Punkthandling angelegt wurden) zugeordnet bekommt
        /// </summary>
        private SurveyMoveableFixpointMeasure(TBConnection connection, SurveyCalculationProject surCalcProject, SurveyFieldPoint surMainFieldPoint)
            : base(connection)
        {
            // When the project has no movable points session, this throws
            // MoveablePointsSessionNullException before anything is created.
            SurveySession surGeneralSession = surCalcProject.MoveablePointsSession;
            if (surGeneralSession == null)
            {
                throw new MoveablePointsSessionNullException(surCalcProject);
            }
            // The new temporary point is linked to the main point by FID and registered in the
            // project's field points.
            surFieldPoint = SurveyFieldPoint.Create(connection);
            surFieldPoint.MainPointFID = surMainFieldPoint.FID;
            surCalcProject.FieldPoints.Add(surFieldPoint);
            // Must be set before UpdateAttributesFieldPoint runs, because its guard returns early
            // when the main point is null or its FID differs from MainPointFID. With both set,
            // Identifier, FieldCode, types and source attributes are copied.
            this.surMainFieldPoint = surMainFieldPoint;
            // setzt FieldCode, Identifier und Number
            UpdateAttributesFieldPoint();

            // neue Messung 
            SurveyMeasure _surMeasure = SurveyMeasure.Create(connection, false);
            // setzt Parent; erst danach kann der Typ gesetzt werden, da sonst beim Typ "Status" noch auf allen BP Änderungsflag gesetzt wird
            surGeneralSession.Measures.Add(_surMeasure);
            _surMeasure.TypeID = (long)SurveyMeasureType.MoveablePoint;
            // The measure refers to the temporary point, not the main point, so LoadElements can
            // later reach the main point through it.
            _surMeasure.FieldPoint = surFieldPoint;
            surMeasure = _surMeasure;

            // zugehörige Messelemente erstellen
            SurveyMeasureElement _surEastMeasureElement = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.EastingCoordinate);
            // All three elements start inactive, so E, N and H report the main point's coordinates
            // until a value is set.
            _surEastMeasureElement.Active = false;
            _surMeasure.MeasureElements.Add(_surEastMeasureElement);
            surEastMeasureElement = _surEastMeasureElement; ;

            SurveyMeasureElement _surNorthMeasureElement = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.NorthingCoordinate);
            _surNorthMeasureElement.Active = false;
            _surMeasure.MeasureElements.Add(_surNorthMeasureElement);
            surNorthMeasureElement = _surNorthMeasureElement;

            SurveyMeasureElement _surHeightMeasureElement = SurveyMeasureElement.Create(connection, SurveyMeasureElementType.HeightAboveSea);
            _surHeightMeasureElement.Active = false;
            _surMeasure.MeasureElements.Add(_surHeightMeasureElement);
            surHeightMeasureElement = _surHeightMeasureElement;
        }

        public SurveyFieldPoint MainPoint
        {
            get { return surMainFieldPoint; }
        }

        /// <summary>
        /// Gibt den Identifier des zugehörigen FieldPointsstatischen Punkt zurück 
        /// </summary>
        public string Identifier
        {
            // Identifier, DocumentName, FeatureClassName and SourceFID are read from the main
            // point, not from the temporary point that holds copies of them.
            get { return surMainFieldPoint.Identifier; }
        }

        /// <summary>
        /// Example: with the east element inactive and MainPoint.E at 1000.0, E returns 1000.0;
        /// after E = 1002.5 it returns 1002.5 from the element.
        /// </summary>
        public double E
        {
            get
            {
                if (surEastMeasureElement.Active)
                {
                    return surEastMeasureElement.ObservationMeas;
                }
                return surMainFieldPoint.E;
            }
            set
            {
                // Both the measured and the calculated observation are written, even when the
                // value is double.MinValue, before the active flag is decided.
                surEastMeasureElement.ObservationMeas = value;
                surEastMeasureElement.ObservationCalc = value;
                // double.MinValue removes the override: the element turns inactive, and the getter
                // falls back to the main point.
                if (value == double.MinValue)
                {
                    surEastMeasureElement.Active = false;
                    return;
                }
                surEastMeasureElement.Active = true;
            }
        }

        /// <summary>
        /// The standard deviation is stored whether or not the element is active.
        /// </summary>
        public double StdE
        {
            get { return surEastMeasureElement.StdObservation; }
            set
            {
                surEastMeasureElement.StdObservation = value;
            }
        }

        /// <summary>
        /// Same read-through and activation rules as E, applied to the northing element.
        /// </summary>
        public double N
        {
            get
            {
                if (surNorthMeasureElement.Active)
                {
                    return surNorthMeasureElement.ObservationMeas;
                }
                return surMainFieldPoint.N;
            }
            set
            {
                surNorthMeasureElement.ObservationMeas = value;
                surNorthMeasureElement.ObservationCalc = value;
                if (value == double.MinValue)
                {
                    surNorthMeasureElement.Active = false;
                    return;
                }
                surNorthMeasureElement.Active = true;
            }
        }

        public double StdN
        {
            get { return surNorthMeasureElement.StdObservation; }
            set
            {
                surNorthMeasureElement.StdObservation = value;
            }
        }

        /// <summary>
        /// Same read-through and activation rules as E, applied to the height-above-sea element.
        /// </summary>
        public double H
        {
            get
            {
                if (surHeightMeasureElement.Active)
                {
                    return surHeightMeasureElement.ObservationMeas;
                }
                return surMainFieldPoint.H;
            }
            set
            {
                surHeightMeasureElement.ObservationMeas = value;
                surHeightMeasureElement.ObservationCalc = value;
                if (value == double.MinValue)
                {
                    surHeightMeasureElement.Active = false;
                    return;
                }
                surHeightMeasureElement.Active = true;
            }
        }

        public double StdH
        {
            get { return surHeightMeasureElement.StdObservation; }
            set
            {
                surHeightMeasureElement.StdObservation = value;
            }
        }

        public string DocumentName
        {
            get { return surMainFieldPoint.DocumentName; }
        }

        public string FeatureClassName
        {
            get { return surMainFieldPoint.FeatureClassName; }
        }

        public long SourceFID
        {
            get { return surMainFieldPoint.SourceFID; }
        }

        #endregion

        #region Work with Data
        public override bool Changed
        {
            get
            {
                // True when any of the six objects has unsaved changes, including the main point.
                if (surMeasure.Changed || 
                    surFieldPoint.Changed || 
                    surEastMeasureElement.Changed || 
                    surNorthMeasureElement.Changed || 
                    surHeightMeasureElement.Changed || 
                    surMainFieldPoint.Changed)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Getter
        public double EZi
        {
            get { return surEastMeasureElement.ZI; }
        }

        public double EVi
        {
            get { return surEastMeasureElement.VI; }
        }

        public double EWi
        {
            get { return surEastMeasureElement.WI; }
        }

        public double ENabla
        {
            get { return surEastMeasureElement.Nabla; }
        }

        public double EGi
        {
            get { return surEastMeasureElement.GI; }
        }

        public double NZi
        {
            get { return surNorthMeasureElement.ZI; }
        }

        public double NVi
        {
            get { return surNorthMeasureElement.VI; }
        }

        public double NWi
        {
            get { return surNorthMeasureElement.WI; }
        }

        public double NNabla
        {
            get { return surNorthMeasureElement.Nabla; }
        }

        public double NGi
        {
            get { return surNorthMeasureElement.GI; }
        }

        public double HZi
        {
            get { return surHeightMeasureElement.ZI; }
        }

        public double HVi
        {
            get { return surHeightMeasureElement.VI; }
        }

        public double HWi
        {
            get { return surHeightMeasureElement.WI; }
        }

        public double HNabla
        {
            get { return surHeightMeasureElement.Nabla; }
        }

        public double HGi
        {
            get { return surHeightMeasureElement.GI; }
        }
        #endregion

        #region Changes Data
        public override void Save()
        {
            // FieldPoint-Objekte speichern
            surFieldPoint.Save();
            // Both field points are saved before the measure and its elements, and the base save
            // runs last.
            surMainFieldPoint.Save();

            surMeasure.Save();
            surEastMeasureElement.Save();
            surNorthMeasureElement.Save();
            surHeightMeasureElement.Save();

            base.Save();
        }

        public override void SetDeleted()
        {
            /*
             * Es soll nur die Zuassung gelöscht werden, der eigentliche Punkt soll 
             * NIRGENDS gelöscht werden
             */

            // korrigiert, die jeweiligen Objekte müssen von der jeweiligen Stelle gelöscht werden
            // sollen jedoch beim Löschen berücksichtigt werden 
            // (Session hat seinen eigenen Punkt, im SusCalcProject gibts Punkte und MainPoints, 
            // der NULL-Punkt ist in Messungen und RBVErweiterung)

            // item ist ein Punkt eines Sonstigen-Punktes, auf dem aber zug. Messungen existieren 
            if (this.surFieldPoint.ParentCalcProject != null && this.surFieldPoint.ParentCalcProject.IsFieldPointsLoaded)
            {
                // The point is removed from the project's list only if that list is already
                // loaded; otherwise it is only marked deleted.
                this.surFieldPoint.ParentCalcProject.FieldPoints.Remove(this.surFieldPoint);
            }
            this.surFieldPoint.SetDeleted();
            if (this.surFieldPoint.ParentCalcProject != null && this.surFieldPoint.ParentCalcProject.IsMoveableSessionLoad)
            {
                // Likewise, the measure leaves the movable points session only when that session
                // is loaded.
                this.surFieldPoint.ParentCalcProject.MoveablePointsSession.Measures.Remove(this.surMeasure);
            }
            // The measure and all three elements are marked deleted; surMainFieldPoint is left
            // untouched.
            this.surMeasure.SetDeleted();
            this.surEastMeasureElement.SetDeleted();
            this.surNorthMeasureElement.SetDeleted();
            this.surHeightMeasureElement.SetDeleted();
            base.SetDeleted();
        }
        #endregion

        /// <summary>
        /// Attribute von überg. FieldPoint (MainPoint) holen
        /// </summary>
        public void UpdateAttributesFieldPoint()
        {
            // Uses the stored main point, so nothing is copied while surMainFieldPoint is null.
            UpdateAttributesFieldPoint(surMainFieldPoint);
        }

        /// <summary>
        /// Attribute von überg. FieldPoint (MainPoint) holen
        /// </summary>
        public void UpdateAttributesFieldPoint(SurveyFieldPoint mainPoint)
        {
            // Copies only from a different object whose FID equals the temporary point's
            // MainPointFID. Example: a temporary point with MainPointFID 42 and a passed point
            // with FID 17 leaves everything unchanged.
            if (mainPoint == null || surFieldPoint == null || mainPoint == surFieldPoint || mainPoint.FID != surFieldPoint.MainPointFID)
            {
                return;
            }
            // Coordinates aren't copied; E, N and H come from the elements or the main point
            // instead.
            this.surFieldPoint.Identifier = mainPoint.Identifier;
            this.surFieldPoint.FieldCode = mainPoint.FieldCode;
            this.surFieldPoint.TypeID = mainPoint.TypeID;
            this.surFieldPoint.PlaniType = mainPoint.PlaniType;
            this.surFieldPoint.AltiType = mainPoint.AltiType;
            this.surFieldPoint.DocumentName = mainPoint.DocumentName;
            this.surFieldPoint.FeatureClassName = mainPoint.FeatureClassName;
            this.surFieldPoint.SourceFID = mainPoint.SourceFID;
        }

        /// <summary>
        /// Elemente der Messung zuweisen
        /// </summary>
        private void LoadElements()
        {
            // Temp-Punkt
            this.surFieldPoint = surMeasure.FieldPoint;
            // A measure that refers directly to a main point uses that point as both the temporary
            // point and the main point.
            if (this.surFieldPoint.IsMainPoint)
            {
                this.surMainFieldPoint = this.surFieldPoint;
            }
            else
            {
                this.surMainFieldPoint = this.surFieldPoint.MainPoint;
            }
            // und die Elemente
            foreach (SurveyMeasureElement element in surMeasure.MeasureElements)
            {
                // Element types other than the three coordinate types are ignored, and a later
                // element of the same type replaces an earlier one.
                switch (element.Type)
                {
                    case SurveyMeasureElementType.EastingCoordinate:
                        surEastMeasureElement = element;                        
                        break;
                    case SurveyMeasureElementType.NorthingCoordinate:
                        surNorthMeasureElement = element;
                        break;
                    case SurveyMeasureElementType.HeightAboveSea:
                        surHeightMeasureElement = element;
                        break;

                }
            }
        }

        #region static Methods Create
        /// <summary>
        /// Builds a new temporary point, a MoveablePoint measure and three inactive elements
        /// through the private constructor; nothing is saved until Save is called.
        /// </summary>
        public static SurveyMoveableFixpointMeasure Create(TBConnection connection, SurveyCalculationProject surCalcProject, SurveyFieldPoint surMainFieldPoint)
        {
            return new SurveyMoveableFixpointMeasure(connection, surCalcProject, surMainFieldPoint);
        }
        #endregion
    }
}
