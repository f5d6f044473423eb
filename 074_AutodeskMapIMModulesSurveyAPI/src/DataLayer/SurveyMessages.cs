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
    /// Collection for reading or creation of surveymessages.
    /// </summary>
    public class SurveyMessages : RowWrapperListBase<SurveyMessage, SurveyMessage.DataColumnDefinition>
    {
        /// <summary>
        /// The TBConnection for the data base of the surveymessages.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// The fid of the parent calculation project.
        /// </summary>
        private long fidParent;

        /// <summary>
        /// Inits the surveymessage list of a calculation project.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="fidParent">The parent fid of messages.</param>
        public SurveyMessages( TBConnection connection, long fidParent )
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
        /// Help method for loading messages into object.
        /// </summary>
        private void loadList()
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses["TB_SUR_MESSAGE"];
                // Loads only messages whose FID_PROJECT equals the parent project FID.
                FeatureList fl = fc.GetFeatures( String.Format( "FID_PROJECT = {0}", this.fidParent ) );

                foreach ( Feature f in fl )
                {
                    SurveyMessage sm = new SurveyMessage( connection, f );
                    this.Add( sm );
                }
            }
            catch ( Exception ex )
            {
                // Critical errors pass through unchanged; others are wrapped into a load exception
                // naming SurveyMessage.
                if ( !SurveyExceptionUtil.IsNoCritical( ex ) )
                {
                    throw;
                }

                throw new LoadLayerObjectsException( ex, "SurveyMessage" );
            }
        }

        /// <summary>
        /// Overrides the validate method from base class to set the parent calculation project fid.
        /// </summary>
        /// <param name="value">The surveymessage.</param>
        protected override void OnValidate( SurveyMessage value )
        {
            base.OnValidate( value );
            // A message without project FID is adopted by this list's project; one linked to
            // another project is rejected with ArgumentException.
            if ( value.CalcProjectFID == long.MinValue )
            {
                value.CalcProjectFID = this.fidParent;
            }
            else if ( value.CalcProjectFID != this.fidParent )
            {
                throw new System.ArgumentException( "Message does not belong to this calculationproject message collection." );
            }
        }
    }
}
