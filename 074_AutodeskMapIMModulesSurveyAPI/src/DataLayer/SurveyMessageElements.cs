using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Provider;

using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Collection for reading or creation of surveymessageelements.
    /// </summary>
    public class SurveyMessageElements : RowWrapperListBase<SurveyMessageElement, SurveyMessageElement.DataColumnDefinition>
    {
        /// <summary>
        /// The TBConnection for the data base of the surveymessageelements.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// The fid of the parent message.
        /// </summary>
        private long fidParent;

        /// <summary>
        /// Inits the surveymessageelement list of a message.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="fidParent">The parent fid of the message elements.</param>
        public SurveyMessageElements( TBConnection connection, long fidParent )
        {
            this.connection = connection;

            // Arg-Tests
            if ( connection == null || connection.State != System.Data.ConnectionState.Open )
            {
                throw new ArgumentNullException( "connection", Properties.Resources.NullTBSurveyUserForConnecting );
            }

            // SET fields
            this.fidParent = fidParent;

            // load the list
            this.loadList();
        }

        /// <summary>
        /// Help method for loading message elements into object.
        /// </summary>
        private void loadList()
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses["TB_SUR_MESSAGE_ELEMENT"];
                // Loads only elements whose FID_MESSAGE equals the parent; the FID is formatted
                // into the filter as a number.
                FeatureList fl = fc.GetFeatures( String.Format( "FID_MESSAGE = {0}", this.fidParent ) );

                foreach ( Feature f in fl )
                {
                    SurveyMessageElement sm = new SurveyMessageElement( connection, f );
                    this.Add( sm );
                }
            }
            catch ( Exception ex )
            {
                // Critical errors pass through unchanged; others are wrapped into a load exception
                // naming SurveyMessageElement.
                if ( !SurveyExceptionUtil.IsNoCritical( ex ) )
                {
                    throw;
                }

                throw new LoadLayerObjectsException( ex, "SurveyMessageElement" );
            }
        }

        /// <summary>
        /// Overrides the validate method from base class to set the parent message fid.
        /// </summary>
        /// <param name="value">The surveymessageelement.</param>
        protected override void OnValidate( SurveyMessageElement value )
        {
            base.OnValidate( value );
            // An element without a message FID is adopted by this list's parent; one pointing to
            // another message is rejected.
            if ( value.MessageFID == long.MinValue )
            {
                value.MessageFID = this.fidParent;
            }
            else if ( value.MessageFID != this.fidParent )
            {
                throw new System.ArgumentException( "Messageelement does not belong to this message messageelement collection." );
            }
        }
    }
}
