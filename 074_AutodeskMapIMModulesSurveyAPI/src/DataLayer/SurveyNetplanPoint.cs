/*
 * Wraps one row of TB_SUR_NETPLAN_POINT: a point geometry, a required point type, an orientation
 * and the FID of the netplan line it belongs to. Its property setters are public, whereas the line
 * wrapper's setters are internal. SurveyNetplanPoints loads these wrappers by FID_LINE. LineParent
 * resolves that FID back into a SurveyNetplanLine, with long.MinValue meaning no line.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using System;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// SDO Wrapper from the netplanpoint
    /// </summary>
    public class SurveyNetplanPoint : LightDataRowWrapper<SurveyNetplanPoint.DataColumnDefinition>
    {
        #region Constructors

        /// <summary>
        /// Construct of Survey Netplan Point with FID 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="fidNetPlanPoint"></param>
        internal SurveyNetplanPoint(TBConnection connection,long fidNetPlanPoint)
            : base(connection)
        {
            // Looks up the row by FID through the base class's GetFeature and wraps it as
            // Persistent.
            Feature feature  = GetFeature(fidNetPlanPoint);
            CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Creates an instance of the given Feature
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="feature"></param>
        internal SurveyNetplanPoint(TBConnection connection, Feature feature)
            : base(connection)
        {
            CreateStructure(feature, State.Persistent);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the SurveyNetplanPoint as <see cref="Point"/>.
        /// </summary>
        public Point Geometry
        {
            // The cast expects a Point geometry. The setter only raises a change notification,
            // without validation.
            get { return (Point)FeatureGeometry; }
            set
            {
                FeatureGeometry = value;
                NotifyPropertyChanged("Geometry");
            }
        }
        /// <summary>
        /// 	Type of Netplan Point
        /// </summary>
        public SurveyNetplanPointType TypePoint
        {
            get
            {
                // An unset TYPE_POINT (int.MinValue) raises
                // UnexpectedFeatureAttributeNullException with the FID, class name and column name
                // instead of returning a default.
                if ((int)this.GetValue(DataColumnDefinition.TypePoint) == int.MinValue)
                    throw new UnexpectedFeatureAttributeNullException(FID, this.FeatureClass.Name, this.AttributeDBName(DataColumnDefinition.TypePoint));
                return (SurveyNetplanPointType)this.GetValue(DataColumnDefinition.TypePoint);
            }
            set
            {
                this.SetValue(DataColumnDefinition.TypePoint, value);
                NotifyAndValidate("TypePoint");
            }
        }

        /// <summary>
        /// Orientation
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.Orientation)]
        public double Orientation
        {
            // Returned as stored, with no check for an unset value.
            get { return (double)this.GetValue(DataColumnDefinition.Orientation); }
            set
            {
                this.SetValue(DataColumnDefinition.Orientation, value);
                NotifyAndValidate("Orientation");
            }
        }

        /// <summary>
        /// 	FID of parent line
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FidLine)]
        public long LineFID
        {
            get { return (long)this.GetValue(DataColumnDefinition.FidLine); }
            set
            {
                this.SetValue(DataColumnDefinition.FidLine, value);
                NotifyAndValidate("LineFID");
            }
        }

        /// <summary>
        /// 	Gets/Sets the Line Parent 
        /// </summary>
        public SurveyNetplanLine LineParent
        {
            get
            {
                // Every read creates a fresh SurveyNetplanLine from the database, so callers that
                // need one shared instance should keep the result.
                if (LineFID != long.MinValue)
                    return new SurveyNetplanLine(Connection, LineFID);
                else
                    return null;
            }
            set
            {
                // A null line stores long.MinValue, which the getter then reports as null.
                // Otherwise only the line's FID is kept.
                if (value != null)
                    LineFID = value.FID;
                else
                    LineFID = long.MinValue;
            }
        }

        /// <summary>
        /// Returns the FeatureFID
        /// </summary>
        public long FID
        {
            get { return FeatureFID; }
        }

        /// <summary>
        /// Exposes the base feature within the assembly for SurveyNetplanPoints.Features.
        /// </summary>
        internal new Feature Feature
        {
            get { return base.Feature; }
        }

        #endregion //PUBLIC PROPERTIES

        #region Constructing methods

        /// <summary>
        /// Creates a new netplan point
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static SurveyNetplanPoint Create(TBConnection connection)
        {
            // Same steps as the other Create methods: a new feature, a Persistent wrapper, then
            // the state switched to New.
            Feature f = CreateFeature(connection);
            SurveyNetplanPoint point = new SurveyNetplanPoint(connection, f);
            point.SetInitialState(State.New);
            return point;
        }
        #endregion Constructing methods

        #region DataColumnDefinition

        /// <summary>
        /// Columns of TB_SUR_NETPLAN_POINT. The getters cast their values to double, int and long
        /// to match these converters.
        /// </summary>
        [DataTable("TB_SUR_NETPLAN_POINT", true, true)]
        public enum DataColumnDefinition
        {
            [DataColumn("ORIENTATION", typeof(DoubleIncInfSurveyDBConverter))]
            Orientation,
            [DataColumn("TYPE_POINT", typeof(IntSurveyDBConverter))]
            TypePoint,
            [DataColumn("FID_LINE", typeof(LongSurveyDBConverter))]
            FidLine
        }
        #endregion
    }
}
