/*
 * Wraps one measurement element together with its session, measure and stand and target field
 * points, so a feature layer can show each element as a flat row. The constructor rejects a
 * connection that is missing or not open, and a null session, measure, element or target point. It
 * then checks that the measure belongs to the session and the element to the measure. The
 * read-only properties forward to these objects, and a few derive values from them: the session
 * name with a fallback, whether both points are base points, and, from the element type, whether
 * the element counts as planimetry or altimetry and which unit applies.
 */
using System;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Grunvermesserung
    /// 
    /// Dient für das FeatureLayer SurveyMeasureBaseElementFeature.
    /// Die SurveyMeasureElement werden für das FeatureLayer SurveyMeasureBaseElement "aufgelöst"
    /// </summary>
    public class SurveyMeasureBaseElement
    {
        private TBConnection connection;
        private SurveySession _surSession;
        private SurveyMeasure _surMeasure;
        private SurveyMeasureElement _surMeasureElement;
        /// <summary>
        /// May be null, for example when the session has no field point; the constructor checks
        /// every other reference for null.
        /// </summary>
        private SurveyFieldPoint _surFromFieldPoint;
        private SurveyFieldPoint _surToFieldPoint;

        internal SurveyMeasureBaseElement(TBConnection connection, SurveySession surSession, SurveyMeasure surMeasure, SurveyMeasureElement surMeasureElement, SurveyFieldPoint surStandFieldPoint, SurveyFieldPoint surTargetFieldPoint)
        {
            this.connection = connection;

            // A connection that exists but is not open is also rejected, reported as an
            // ArgumentNullException.
            if (this.connection == null || this.connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            _surSession = surSession;
            if (_surSession == null)
            {
                throw new System.ArgumentNullException("surSession", Resources.NullSurveySession);
            }
            _surMeasure = surMeasure;
            if (_surMeasure == null)
            {
                throw new System.ArgumentNullException("surMeasure", Resources.NullSurveyMeasure);
            }
            _surMeasureElement = surMeasureElement;
            if (_surMeasureElement == null)
            {
                throw new System.ArgumentNullException("surMeasureElement", Resources.NullSurveyMeasureElement);
            }
            // The stand point is stored without a null check; the getters below handle its
            // absence.
            _surFromFieldPoint = surStandFieldPoint;
            _surToFieldPoint = surTargetFieldPoint;
            if (_surToFieldPoint == null)
            {
                throw new System.ArgumentNullException("surTargetFieldPoint", Resources.NullTargetSurveyFieldPoint);
            }
            // Runs only after all fields are set because it compares FIDs across session, measure
            // and element; a mismatch throws and no instance is produced.
            validate();
        }

        public SurveySession Session
        {
            get { return _surSession; }
        }

        public SurveyMeasure Measure
        {
            get { return _surMeasure; }
        }

        public SurveyMeasureElement MeasureElement
        {
            get { return _surMeasureElement; }
        }

        /// <summary>
        /// FID des MeasureElements
        /// </summary>
        public long FidMeasureElement
        {
            get { return _surMeasureElement.FID; }
        }

        public SurveyFieldPoint StandFieldPoint
        {
            get { return _surFromFieldPoint; }
        }

        public SurveyFieldPoint TargetFieldPoint
        {
            get { return _surToFieldPoint; }
        }

        /// <summary>
        /// Identifier des NULL-Punktes
        /// </summary>
        public string IdentifierStandPoint
        {
            get
            {
                // Returns null instead of throwing when the row has no stand point.
                if (StandFieldPoint != null)
                {
                    return StandFieldPoint.Identifier;
                }
                return null;
            }
        }

        /// <summary>
        /// Identifier des Zielpunktes
        /// </summary>
        public string IdentifierTargetPoint
        {
            get { return TargetFieldPoint.Identifier; }
        }


        public string SessionName
        {
            get
            {
                // A null or empty session name falls back to IntelsenseName, so a session stored
                // without a name still yields a label.
                if ((Session.Name == null) || (Session.Name == string.Empty))
                {
                    return Session.IntelsenseName;
                }

                return Session.Name;
            }
        }

        /// <summary>
        /// Typ der Session
        /// </summary>
        public SurveySessionType SessionType
        {
            get { return Session.Type; }
        }

        public SurveyMeasureType MeasureType
        {
            get { return Measure.Type; }
        }

        public SurveyMeasureElementType MeasureElementType
        {
            get { return MeasureElement.Type; }
        }

        public double StdObservation
        {
            get { return MeasureElement.StdObservation; }
        }

        public double ZI
        {
            get { return MeasureElement.ZI; }
        }

        public double VI
        {
            get { return MeasureElement.VI; }
        }

        public double WI
        {
            get { return MeasureElement.WI; }
        }

        public double Nabla
        {
            get { return MeasureElement.Nabla; }
        }

        public double GI
        {
            get { return MeasureElement.GI; }
        }

        public SurveyControlDistanceResultType ControlDistanceResultType
        {
            get { return MeasureElement.ControlDistanceResultType; }
        }

        /// <summary>
        /// Kontrol, ob Punkt Roll- oder Endpunkt ist. 
        /// </summary>
        public bool IsBasePoint
        {
            get
            {
                // With a stand point present, both ends must be base points; without one, only the
                // target decides. Example: a BasePoint target with a stand point of another type
                // gives false, while the same target with no stand point gives true.
                if (_surToFieldPoint != null)
                {
                    if (_surFromFieldPoint != null)
                    {
                        return (_surToFieldPoint.Type == SurveyPointType.BasePoint) && (_surFromFieldPoint.Type == SurveyPointType.BasePoint);
                    }
                    return (_surToFieldPoint.Type == SurveyPointType.BasePoint);
                }
                return false;
            }
        }

        /// <summary>
        /// Public pass-through to the internal planimetry test.
        /// </summary>
        public bool IsPlanimetry
        {
            get { return IsPlanimetryObservation; }
        }

        /// <summary>
        /// Messung ist Planimetrische Messung
        /// </summary>
        internal bool IsPlanimetryObservation
        {
            get
            {
                // Direction, polar, GPS, two-level, distance and easting/northing coordinate
                // elements count as planimetry; any other type gives false, including all height
                // types.
                switch (MeasureElementType)
                {
                    case SurveyMeasureElementType.DirectionBackSideTachymetry:
                    case SurveyMeasureElementType.DirectionObservation:
                    case SurveyMeasureElementType.DirectionForeSight:
                    case SurveyMeasureElementType.PolarPointTachometry:
                    case SurveyMeasureElementType.GPSObservation:
                    case SurveyMeasureElementType.TwoLevelObservationTachometry:
                    case SurveyMeasureElementType.Distance:
                    case SurveyMeasureElementType.EastingCoordinate:
                    case SurveyMeasureElementType.NorthingCoordinate:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Messung ist Höhenmessung.
        /// Höhenmessung und FieldPoints, die in die Messung einbezogen werden, müssen NICHT
        /// unbedingt ein gesetztes H haben. Dieser Wert wird im Zuge der Berechnung ermittelt
        /// </summary>
        internal bool IsAltimetryObservation
        {
            get
            {
                // Level and sea-height elements count as altimetry whatever heights the points
                // carry.
                switch (MeasureElementType)
                {
                    case SurveyMeasureElementType.WaterPassLevelObservation:
                    case SurveyMeasureElementType.HeightAboveSea:
                        return true;

                    // These four types count only when both points exist and each has an H other
                    // than double.MinValue, which the code treats as unset. Example: a Tacheometry
                    // element whose stand point H is double.MinValue gives false.
                    case SurveyMeasureElementType.HeightDifferenceTachometry:
                    case SurveyMeasureElementType.Tacheometry:
                    case SurveyMeasureElementType.DirectionObservationGeodimeter:
                    case SurveyMeasureElementType.DirectionBackSight:
                        //H-Differenz muss nicht vorhanden sein, wird später ausgerechnet
                        //Pürfung nur, ob HOLK gesetzt ist, da evtl. Höhe ARP bzw. AP vorhanden sein muss 
                        if (StandFieldPoint != null && StandFieldPoint.H != double.MinValue && TargetFieldPoint != null && TargetFieldPoint.H != double.MinValue)
                        {
                            return true;
                        }
                        return false;
                }
                return false;

            }
        }

        /// <summary>
        /// Maßeinheit der Messung
        /// </summary>
        public MeasuringUnitType MeasuringUnitType
        {
            get
            {
                // Direction types and Tacheometry map to Angle; distance, polar, height
                // difference, level, GPS, two-level, coordinate and sea-height types map to
                // Length. Any type not listed yields Unknown.
                switch (MeasureElementType)
                {
                    case SurveyMeasureElementType.DirectionBackSideTachymetry:
                    case SurveyMeasureElementType.DirectionObservation:
                    case SurveyMeasureElementType.DirectionObservationGeodimeter:
                    case SurveyMeasureElementType.Tacheometry:
                    case SurveyMeasureElementType.DirectionBackSight:
                    case SurveyMeasureElementType.DirectionForeSight:
                        return MeasuringUnitType.Angle;

                    case SurveyMeasureElementType.Distance:
                    case SurveyMeasureElementType.PolarPointTachometry:
                    case SurveyMeasureElementType.HeightDifferenceTachometry:
                    case SurveyMeasureElementType.WaterPassLevelObservation:
                    case SurveyMeasureElementType.GPSObservation:
                    case SurveyMeasureElementType.TwoLevelObservationTachometry:
                    case SurveyMeasureElementType.EastingCoordinate:
                    case SurveyMeasureElementType.NorthingCoordinate:
                    case SurveyMeasureElementType.HeightAboveSea:
                        return MeasuringUnitType.Length;
                }
                return MeasuringUnitType.Unknown;
            }
        }

        /// <summary>
        /// Checks the session-to-measure link before the measure-to-element link and throws
        /// DataObjectNoValidException on the first mismatch; when it returns, the result is true,
        /// and the constructor ignores it.
        /// </summary>
        private bool validate()
        {
            if (_surSession.FID != _surMeasure.SessionFID)
            {
                throw new DataObjectNoValidException("Measure dosn't relate to session.");
            }
            if (_surMeasureElement.MeasureFID != _surMeasure.FID)
            {
                throw new DataObjectNoValidException("Measureelement dosn't relate to measure.");
            }
            return true;
        }
    }
}
