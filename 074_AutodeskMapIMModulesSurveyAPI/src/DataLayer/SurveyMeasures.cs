using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Provider;

using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Collection for reading or creation of surveymeasures.
    /// </summary>
    public class SurveyMeasures : RowWrapperListBase<SurveyMeasure, SurveyMeasure.DataColumnDefinition>
    {
        /// <summary>
        /// The TBConnection for the data base of the measures.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// The type that defines which measures are loaded.
        /// </summary>
        private SurveyMeasuresTypeList _type;

        /// <summary>
        /// Optional session that is set as parent session of the measures added to the list.
        /// </summary>
        private SurveySession surSession;

        /// <summary>
        /// Inits the measure list without a session fid.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        public SurveyMeasures( TBConnection connection )
            : this( connection, long.MinValue )
        { }

        /// <summary>
        /// Inits the measure list with the measures of a session.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="fidSession">The fid of the session.</param>
        public SurveyMeasures( TBConnection connection, long fidSession )
            : this( connection, SurveyMeasuresTypeList.Session, fidSession )
        { }


        /// <summary>
        /// Owner FID used in the load filter; long.MinValue means no owner was given, and the list
        /// then falls back to loading all measures unless the type is None.
        /// </summary>
        long _fid = long.MinValue;

        /// <summary>
        /// Inits the measure list with the measures of the given session.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="surSession">The surveysession object</param>
        public SurveyMeasures( TBConnection connection, SurveySession surSession )
        {
            this.connection = connection;

            // The connection is stored before the check, and a closed but non-null connection is
            // reported as ArgumentNullException as well.
            if ( connection == null || connection.State != System.Data.ConnectionState.Open )
            {
                throw new ArgumentNullException( "connection", Resources.NullTBSurveyUserForConnecting );
            }

            this.surSession = surSession;

            if ( this.surSession == null )
            {
                throw new ArgumentNullException( "surSession", Resources.NullSurveySession );
            }

            // Only this constructor sets surSession, so only lists built from a session object
            // push ParentSession onto the measures added to them.
            _fid = surSession.FID;

            this._type = SurveyMeasuresTypeList.Session;

            // Loading after surSession is set means every loaded measure receives this session as
            // parent through OnInsertComplete.
            loadList();
        }

        /// <summary>
        /// Inits the measure list with the <see cref="SurveyMeasuresTypeList"/> that defines how measures are loaded.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="type">The <see cref="SurveyMeasuresTypeList"/></param>
        public SurveyMeasures( TBConnection connection, SurveyMeasuresTypeList type )
            : this( connection, type, long.MinValue )
        {
            // This check runs after the chained constructor, so for All the measures are already
            // loaded before a wrong type is rejected.
            switch ( type )
            {
                case SurveyMeasuresTypeList.All:
                case SurveyMeasuresTypeList.None:
                    break;
                default:
                    throw new ArgumentException( "This SurveyMeasuresTypeList dosn't fit into this constructor!", "type" );
            }
        }

        /// <summary>
        /// Inits the measure list with the fid and the <see cref="SurveyMeasuresTypeList"/>.
        /// </summary>
        /// <param name="connection">The TBConnection.</param>
        /// <param name="fidType">The fid of the object the measures belong to.</param>
        /// <param name="type">The <see cref="SurveyMeasuresTypeList"/></param>
        public SurveyMeasures( TBConnection connection, SurveyMeasuresTypeList type, long fidType )
        {
            this.connection = connection;

            if ( connection == null || connection.State != System.Data.ConnectionState.Open )
            {
                throw new ArgumentNullException( "connection", Resources.NullTBSurveyUserForConnecting );
            }

            _fid = fidType;
            this._type = type;

            // A typed list without an owner FID has nothing to filter on, so it is widened to All
            // instead of building a filter with long.MinValue.
            if ( _fid == long.MinValue && this._type != SurveyMeasuresTypeList.All && this._type != SurveyMeasuresTypeList.None )
            {
                this._type = SurveyMeasuresTypeList.All;
            }

            // None yields an empty list that is never loaded from the database, for callers that
            // only add new measures.
            if ( this._type != SurveyMeasuresTypeList.None )
            {
                loadList();
            }
        }

        /// <summary>
        /// Gets/Sets Active for all items
        /// </summary>
        public bool Active
        {
            get
            {
                // True as soon as one measure is active; an empty list reads as false even after
                // Active was set to true.
                foreach ( SurveyMeasure s in this )
                {
                    if ( s.Active )
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                foreach ( SurveyMeasure s in this )
                {
                    s.Active = value;
                }
            }
        }

        /// <summary>
        /// Raises ItemChanged for the measure's position; a measure not in the list gives index -1.
        /// </summary>
        public void MeasureChanged( SurveyMeasure measure )
        {
            int index = List.IndexOf( measure );
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, index ) );
        }

        /// <summary>
        /// Help method for loading measures into object.
        /// </summary>
        private void loadList()
        {
            try
            {
                FeatureClass fc = this.connection.FeatureClasses["TB_SUR_MEASURE"];
                FeatureList fl;
                if ( this._type == SurveyMeasuresTypeList.CalcProject )
                {
                    // Selects measures of every session whose project is the given FID; the FID is
                    // written into the filter text as a number.
                    fl = fc.GetFeatures( false, String.Format( "FID_Session IN (SELECT FID FROM TB_SUR_SESSION WHERE FID_PROJECT={0})", this._fid ), "FID" );
                }
                else if ( this._type == SurveyMeasuresTypeList.CalcProjectOnlyDetailPoints )
                {
                    throw new NotSupportedException( "Load only detail points is not implemented!" );
                }
                else if ( this._type == SurveyMeasuresTypeList.Session )
                {
                    fl = fc.GetFeatures( false, String.Format( "FID_Session={0}", this._fid ), "FID" );
                }
                else
                {
                    // All and None both end here with an empty filter, which loads every row of
                    // TB_SUR_MESSAGE_ELEMENT's sibling table TB_SUR_MEASURE.
                    fl = fc.GetFeatures( false, String.Empty, "FID" );
                }

                foreach ( Feature f in fl )
                {
                    SurveyMeasure sm = new SurveyMeasure( connection, f );
                    Add( sm );
                }
            }
            catch ( Exception ex )
            {
                // Critical errors are rethrown unchanged; the rest are wrapped so callers see one
                // load exception type naming the wrapped class.
                if ( !SurveyExceptionUtil.IsNoCritical( ex ) )
                {
                    throw;
                }

                throw new LoadLayerObjectsException( ex, "SurveyMeasure" );
            }
        }

        #region Prop-Indexer

        #region public SurveyMeasure this[int index]
        /// <summary>
        /// Get or set the SurveyMesure by index.
        /// </summary>
        /// <param name="index">The index.</param>
        public SurveyMeasure this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value;
            }
        }
        #endregion

        #region public SurveyMeasure this[long fid]
        /// <summary>
        /// Get or set the SurveyMesure by key.
        /// </summary>
        /// <param name="fid">The Id (FID)</param>
        /// <returns>the surveyMessure or null</returns>
        public SurveyMeasure this[long fid]
        {
            get
            {
                // Linear search by FID; with duplicate FIDs the first match wins, and a missing
                // FID returns null.
                for ( int i = 0; i < Count; i++ )
                {
                    SurveyMeasure t = this[i];
                    if ( t.FID == fid )
                    {
                        return t;
                    }
                }

                return null;
            }
            set
            {
                // Setting an FID that is not in the list does nothing; no item is added.
                for ( int i = 0; i < Count; i++ )
                {
                    SurveyMeasure t = this[i];
                    if ( t.FID == fid )
                    {
                        this.List[i] = value;
                        break;
                    }
                }
            }
        }
        #endregion

        #endregion

        #region OnInsertComplete
        /// <summary>
        /// Override the  method form base class to set ParentSession
        /// </summary>
        /// <param name="index">The index of newMessure insertion.</param>
        /// <param name="value">The surveyMessure field.</param>
        protected override void OnInsertComplete( int index, SurveyMeasure value )
        {
            if ( this.surSession != null )
            {
                value.ParentSession = surSession;
            }
            base.OnInsertComplete( index, value );
        }
        #endregion

        #region OnSetComplete
        /// <summary>
        /// Override the  method form base class to set ParentSession
        /// </summary>
        /// <param name="index">The index of newMessure insertion.</param>
        /// <param name="oldValue">The surveyMessure field.</param>
        /// <param name="newValue">The surveyMessure field.</param>
        protected override void OnSetComplete( int index, SurveyMeasure oldValue, SurveyMeasure newValue )
        {
            if ( this.surSession != null )
            {
                newValue.ParentSession = surSession;
            }
            base.OnSetComplete( index, oldValue, newValue );
        }
        #endregion

        #region OnRemoveComplete
        /// <summary>
        /// Override the OnRemoveComplete method from base class to remove the field point of the removed measure out of the field points of the calculation project.
        /// </summary>
        /// <param name="index">The index of removed item from the collection.</param>
        /// <param name="value">The removed surveyMessure.</param>
        protected override void OnRemoveComplete( int index, SurveyMeasure value )
        {
            // The field point is removed from the project only when it is set, the project is
            // reachable and its field points are already loaded, so removal never forces a load.
            if ( ( value.FieldPointFID != long.MinValue ) && (value.ParentSession != null) && (value.ParentSession.ParentCalcProject != null)
                && ( value.ParentSession.ParentCalcProject.IsFieldPointsLoaded ) && ( value.ParentSession.ParentCalcProject.FieldPoints.Contains( value.FieldPointFID ) ) )
            {
                value.ParentSession.ParentCalcProject.FieldPoints.Remove( value.FieldPoint );
            }
            base.OnRemoveComplete( index, value );
        }
        #endregion

    }
}
