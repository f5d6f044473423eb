/*
 * Wraps one row of TB_SUR_NETPLAN_LINE_L: a line segment with a LineString geometry, a required
 * segment type and the FID of the netplan line it belongs to. SurveyNetplanLineLs builds these
 * wrappers from the rows whose FID_PARENT matches a line. ParentLine turns the stored FID back
 * into a SurveyNetplanLine. A value of long.MinValue in FID_PARENT means no parent.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using System;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// SDO Wrapper from the netplanLineL
    /// </summary>
    public class SurveyNetplanLineL : LightDataRowWrapper<SurveyNetplanLineL.DataColumnDefinition>
    {
        #region Constructors

        /// <summary>
        /// Wraps an existing segment row, found by its FID, and marks it Persistent.
        /// </summary>
        internal SurveyNetplanLineL(TBConnection connection, long fidNetPlanLineL)
            : base(connection)
        {
            Feature feature = GetFeature(fidNetPlanLineL);
            CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Creates an instance of the given Feature
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="feature"></param>
        internal SurveyNetplanLineL(TBConnection connection, Feature feature)
            : base(connection)
        {
            CreateStructure(feature, State.Persistent);
        }


        #endregion Constructors

       
        #region Public Properties

        /// <summary>
        /// Gets or sets the SurveyNetplanLineL as <see cref="LineString"/>.
        /// </summary>
        public LineString Geometry
        {
            // The cast expects the feature geometry to be a LineString. The setter only raises a
            // change notification and does not call NotifyAndValidate.
            get { return (LineString)FeatureGeometry; }
            internal set
            {
                FeatureGeometry = value;
                NotifyPropertyChanged("Geometry");
            }
        }

        /// <summary>
        /// 	Type of line
        /// </summary>
        public SurveyNetplanLineSegmentType TypeLine
        {
            get 
            {
                // TYPE_LINE has no default. An unset value (int.MinValue) raises
                // UnexpectedFeatureAttributeNullException naming the FID, the feature class and
                // the column, instead of returning an enum.
                if ((int)this.GetValue(DataColumnDefinition.TypeLine) == int.MinValue)
                    throw new UnexpectedFeatureAttributeNullException(FID, this.FeatureClass.Name, this.AttributeDBName(DataColumnDefinition.TypeLine));
                return (SurveyNetplanLineSegmentType)this.GetValue(DataColumnDefinition.TypeLine); 
            }
            internal set
            {
                this.SetValue(DataColumnDefinition.TypeLine, value);
                NotifyAndValidate("TypeLine");
            }
        }

        /// <summary>
        /// 	FID of parent line
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.FidParent)]
        public long ParentFID
        {
            get { return (long)this.GetValue(DataColumnDefinition.FidParent); }
            internal set
            {
                this.SetValue(DataColumnDefinition.FidParent, value);
                NotifyAndValidate("ParentFID");
            }
        }

        /// <summary>
        /// 	Gets or sets the Line Parent
        /// </summary>
        public SurveyNetplanLine ParentLine
        {
            get
            {
                // Each read builds a new SurveyNetplanLine wrapper from the database. Two reads
                // therefore give separate objects, and edits made on one are not seen by the
                // other.
                if (ParentFID != long.MinValue)
                    return new SurveyNetplanLine(Connection, ParentFID);
                else
                    return null;
            }
            set
            {
                // Setting null stores long.MinValue, the same marker the getter treats as no
                // parent. A non-null line contributes only its FID.
                if (value != null)
                    ParentFID = value.FID;
                else
                    ParentFID = long.MinValue;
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
        /// Exposes the base feature within the assembly so that SurveyNetplanLineLs.Features can
        /// collect the raw features.
        /// </summary>
        internal new Feature Feature 
        {
            get { return base.Feature; }
        }
        #endregion //PUBLIC PROPERTIES

        #region Constructing methods

        /// <summary>
        /// Creates a new netplan line segment
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static SurveyNetplanLineL Create(TBConnection connection)
        {
            // Follows the same steps as the line's Create: a new feature, a wrapper, then the
            // state set to New.
            Feature f = CreateFeature(connection);
            SurveyNetplanLineL line = new SurveyNetplanLineL(connection, f);
            line.SetInitialState(State.New);
            return line;
        }
        #endregion Constructing methods

        #region DataColumnDefinition

        /// <summary>
        /// Columns of TB_SUR_NETPLAN_LINE_L with their converters. They are read back as int and
        /// long respectively.
        /// </summary>
        [DataTable("TB_SUR_NETPLAN_LINE_L", true, true)]
        public enum DataColumnDefinition
        {
            [DataColumn("TYPE_LINE", typeof(IntSurveyDBConverter))]
            TypeLine,
            [DataColumn("FID_PARENT", typeof(LongSurveyDBConverter))]
            FidParent
        }
        #endregion

    }
}
