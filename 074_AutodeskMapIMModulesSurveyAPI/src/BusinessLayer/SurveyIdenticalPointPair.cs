using System;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data;
using SM = Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Business layer class for SurveyIndenticalPointPair
    /// </summary>
    public class SurveyIdenticalPointPair
    {
        #region private members

        //Neue HP
        private SurveyFieldPoint _fieldPointMain;

        //Neue NP
        private SurveyFieldPoint _fieldPointChild;

        //Existing Point
        private Feature _existingPoint;

        //Identifier of Main Fieldpoint
        private string _mainIdentifier;

        //E Coordinate of Main Fieldpoint
        private double _mainE;

        //N Coordinate of Main Fieldpoint
        private double _mainN;

        //H Coordinate of Main Fieldpoint
        private double _mainH;

        //Identifier of Child Fieldpoint
        private string _childIdentifier;

        //E Coordinate of Child Fieldpoint
        private double _childE;

        //N Coordinate of Child Fieldpoint
        private double _childN;

        //H Coordinate of Child Fieldpoint
        private double _childH;

        //if the point is a New Point or an existing Feature
        private bool _existing;

        #endregion

        /// <summary>
        /// Creates a new instance of the SurveyIdenticalPointPair class (using fieldPointMain and fieldPointChild)
        /// </summary>
        /// <param name="fieldPointMain">SurveyFieldPoint of the SurveyPoint object</param>
        /// <param name="fieldPointChild">SurveyFieldPoint of the parent object</param>
        public SurveyIdenticalPointPair(SurveyFieldPoint fieldPointMain, SurveyFieldPoint fieldPointChild)
        {
            if (fieldPointMain == null)
                throw new ArgumentNullException("fieldPointMain", "MainFieldPoint can't be null!");
            if (fieldPointChild == null)
                throw new ArgumentNullException("fieldPointChild", "ChildFieldPoint can't be null!");

            _fieldPointMain = fieldPointMain;
            if (fieldPointMain.Identifier != null)
                _mainIdentifier = new string(fieldPointMain.Identifier);
            _mainE = fieldPointMain.E;
            _mainN = fieldPointMain.N;
            _mainH = fieldPointMain.H;

            _fieldPointChild = fieldPointChild;
            if (fieldPointChild.Identifier != null)
                _childIdentifier = new string(fieldPointChild.Identifier);
            _childE = fieldPointChild.E;
            _childN = fieldPointChild.N;
            _childH = fieldPointChild.H;

            _existing = false;
        }

        /// <summary>
        /// Creates a new instance of the SurveyIdenticalPointPair class (using existingPoint and fieldPointChild)
        /// </summary>
        /// <param name="existingPoint">Feature object of the existing parent point</param>
        /// <param name="fieldPointChild">SurveyField of the child needing a new HP</param>
        /// <param name="existingPointIdentifier">Identifier of the existing point</param>
        public SurveyIdenticalPointPair(Feature existingPoint, SurveyFieldPoint fieldPointChild, string existingPointIdentifier)
        {
            if (existingPoint == null)
                throw new ArgumentNullException("existingPoint", "Existing point can't be null!");
            if (fieldPointChild == null)
                throw new ArgumentNullException("fieldPointChild", "ChildFieldPoint can't be null!");

            _existingPoint = existingPoint;
            if (existingPointIdentifier != null)
                _mainIdentifier = new string(existingPointIdentifier);
            // The cast throws if the geometry is not a Point; a null geometry leaves main E and N
            // at 0.
            Point p = (Point)existingPoint.Geometry;
            if (p != null)
            {
                _mainE = p.X;
                _mainN = p.Y; 
            }
            // A null Z value leaves MainH at 0, so a missing height is indistinguishable from a
            // height of zero.
            if (existingPoint.Attributes["Z"].Value != System.DBNull.Value)
            {
                _mainH = existingPoint.Attributes["Z"].ValueDouble;
            }

            _fieldPointChild = fieldPointChild;
            if (fieldPointChild.Identifier != null)
                _childIdentifier = new string(fieldPointChild.Identifier);
            _childE = fieldPointChild.E;
            _childN = fieldPointChild.N;
            _childH = fieldPointChild.H;

            _existing = true;
        }

        #region public members

        /// <summary>
        /// Gives back a dummy for the column extender
        /// </summary>
        public string SpaceColumn
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// gives back the SurveyFieldPoint of the SurveyPoint
        /// </summary>
        public SurveyFieldPoint OriFieldPointMain
        {
            get { return _fieldPointMain; }
        }

        /// <summary>
        /// Gives back the Idientifier of the fieldPointmain
        /// </summary>
        public string MainIdentifier
        {
            get { return _mainIdentifier; }
        }

        /// <summary>
        /// Gives back the E Coordinate of the fieldPointmain
        /// </summary>
        public double MainE
        {
            get { return _mainE; }
        }

        /// <summary>
        /// Gives back the N Coordinate of the fieldPointmain
        /// </summary>
        public double MainN
        {
            get { return _mainN; }
        }

        /// <summary>
        /// Gives back the H Coordinate of the fieldPointmain
        /// </summary>
        public double MainH
        {
            get { return _mainH; }
        }

        /// <summary>
        /// Gives back the SurveyFieldPoint of the Parent
        /// </summary>
        public SurveyFieldPoint FieldPointChild
        {
            get { return _fieldPointChild; }
        }

        /// <summary>
        /// Gives back the Idientifier of the fieldPointchild
        /// </summary>
        public string ChildIdentifier
        {
            get { return _childIdentifier; }
        }

        /// <summary>
        /// Gives back the E Coordinate of the fieldPointchild
        /// </summary>
        public double ChildE
        {
            get { return _childE; }
        }

        /// <summary>
        /// Gives back the N Coordinate of the fieldPointchild
        /// </summary>
        public double ChildN
        {
            get { return _childN; }
        }

        /// <summary>
        /// Gives back the H Coordinate of the fieldPointchild
        /// </summary>
        public double ChildH
        {
            get { return _childH; }
        }

        /// <summary>
        /// Gives back the distance of the main and child point
        /// </summary>
        public double DistancePoints
        {
            // Plan distance only, ignoring H. Example: main (100, 200) and child (103, 204) give
            // sqrt(9 + 16) = 5.
            get { return Math.Sqrt(Math.Pow(this.ChildE - this.MainE, 2) + Math.Pow(this.ChildN - this.MainN, 2)); }
        }

        /// <summary>
        /// Returns if the main point is a new point or an existing point
        /// </summary>
        public bool ExistingPoint
        {
            // True only for pairs built from an existing feature; in that case OriFieldPointMain
            // is null.
            get { return _existing; }
        }


        #endregion

        #region methods

        /// <summary>
        /// Creates a new SurveyIndenticalPointPair object
        /// </summary>
        public static SurveyIdenticalPointPair Create(SurveyFieldPoint fieldPointMain, SurveyFieldPoint fieldPointChild)
        {
            SurveyIdenticalPointPair identicalPointPair = new SurveyIdenticalPointPair(fieldPointMain, fieldPointChild);
            return identicalPointPair;
        }

        #endregion
    }

    /// <summary>
    /// Except if something went wrong creating the SurveyIdenticalPointPair.
    /// </summary>
    public class IdenticalPointPairException : SurveyException
    {
        /// <summary>
        /// The new instance of IdenticalPointPairException.
        /// </summary>
        public IdenticalPointPairException(SurveyFieldPoint fieldPointMain, SurveyFieldPoint fieldPointChild)
            : base(SM.Properties.Resources.ChildfieldpointIsNotChildOfMainfieldpoint, fieldPointMain.Identifier, fieldPointChild.Identifier)
        {
        }
    }
}
