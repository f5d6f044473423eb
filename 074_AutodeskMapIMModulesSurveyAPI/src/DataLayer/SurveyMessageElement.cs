using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Util;


namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Data row wrapper for one element linked to a message: an ID of the referenced object, its
    /// kind and the owning message FID.
    /// </summary>
    public class SurveyMessageElement : LightDataRowWrapper<SurveyMessageElement.DataColumnDefinition>
    {

        #region Structs and definitions

        /// <summary>
        /// Stored as its integer position, so reordering or inserting members changes the meaning
        /// of rows already in TB_SUR_MESSAGE_ELEMENT.
        /// </summary>
        public enum SurveyMessageElementType
        {
           Project,
           Measure,
           Coordinate,
           Session,
           ReferenceFrame,
           Other,
           ControlDistanceMeasure
        }


        /// <summary>
        /// The datacolumns with information for content and application for MessageElement
        /// </summary>
        [DataTable( "TB_SUR_MESSAGE_ELEMENT", true )]
        public enum DataColumnDefinition
        {
            [DataColumn( "ID", typeof( LongSurveyDBConverter ) )]
            ID,
            [DataColumn( "TYPE", typeof( IntSurveyDBConverter ) )]
            Type,
            [DataColumn( "FID_MESSAGE", typeof( LongSurveyDBConverter ) )]
            FidMessage
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyMessageElement"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidMessageElement">The fid message element.</param>
        internal SurveyMessageElement( TBConnection connection, long fidMessageElement )
            : base( connection )
        {
            // get the data
            Feature feat = this.GetFeature( fidMessageElement );

            // create structure
            this.CreateStructure( feat, State.Persistent );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyMessageElement"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="feature">The feature.</param>
        internal SurveyMessageElement( TBConnection connection, Feature feature )
            : base( connection )
        {
            // check data and create structure
            this.CreateStructure( feature, State.Persistent );
        }
        #endregion

        #region Public properties
        /// <summary>
        /// ID of the referenced object; which table it points to depends on Type.
        /// </summary>
        public long ID
        {
            get
            {
                return ( long )GetValue( DataColumnDefinition.ID );
            }
            set
            {
                SetValue( DataColumnDefinition.ID, value );
                NotifyAndValidate( "ID" );
            }
        }

        public SurveyMessageElementType Type
        {
            get
            {
                // The stored integer is cast without a range check.
                return ( SurveyMessageElementType )GetValue( DataColumnDefinition.Type );
            }
            set
            {
                SetValue( DataColumnDefinition.Type, value );
                NotifyAndValidate( "Type" );
            }
        }


        /// <summary>
        /// FID of the owning message; long.MinValue means not yet assigned and is filled in by
        /// SurveyMessageElements on validation.
        /// </summary>
        public long MessageFID
        {
            get
            {
                return ( long )GetValue( DataColumnDefinition.FidMessage );
            }
            set
            {
                SetValue( DataColumnDefinition.FidMessage, value );
                NotifyAndValidate( "MessageFID" );
            }
        }

        /// <summary>
        /// Gets the FID of the message element
        /// </summary>
        /// <value>The FID.</value>
        public long FID
        {
            get
            {
                return FeatureFID;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a new instance on the database.
        /// </summary>
        /// <returns>The newly created SurveyMessageElement instance.</returns>
        public static SurveyMessageElement Create( TBConnection connection )
        {
            // The table for error messages
            Feature newFeat = SurveyMessageElement.CreateFeature( connection );
            SurveyMessageElement element = new SurveyMessageElement( connection, newFeat );
            // The constructor sets Persistent, so the state is switched to New to have the row
            // inserted on save.
            element.SetInitialState( State.New );
            return element;
        }
        #endregion
    }
}
