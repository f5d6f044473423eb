using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Data row wrapper for one calculation message of a calculation project, with its level, text,
    /// step and linked elements.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{typeof(SurveyMessage).FullName}, FID: {FID}, Message: {Message}")]
    public class SurveyMessage : LightDataRowWrapper<SurveyMessage.DataColumnDefinition>
    {
        #region Structs and definitions

        /// <summary>
        /// The SurveyMessageLevel enum
        /// </summary>
        public enum SurveyMessageLevel
        {
            [LRKeyDescription( "MessageLevelWarning" )]
            Warning,
            [LRKeyDescription( "MessageLevelError" )]
            Error,
            [LRKeyDescription( "MessageLevelNotice" )]
            Notice,
            [LRKeyDescription( "MessageLevelStatistic" )]
            Statistic
        }


        /// <summary>
        /// The datacolumns with information for content and application for Message
        /// </summary>
        [DataTable( "TB_SUR_MESSAGE", true )]
        public enum DataColumnDefinition
        {
            [DataColumn( "LEVELMSG", typeof( IntSurveyDBConverter ) )]
            LevelMsg,
            [DataColumn( "MESSAGE", typeof( StringSurveyDBConverter ) )]
            Message,
            [DataColumn( "FID_PROJECT", typeof( LongSurveyDBConverter ) )]
            FidProject,
            [DataColumn( "CALC_STEP", typeof( IntSurveyDBConverter ) )]
            CalcStep
        }
        #endregion

        #region Private fields
        private SurveyMessageElements surMessageElements;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyMessage"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidMessage">The fid message.</param>
        public SurveyMessage( TBConnection connection, long fidMessage )
            : base( connection )
        {
            // get the data
            Feature feat = this.GetFeature( fidMessage );

            // create structure
            this.CreateStructure( feat, State.Persistent );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyMessage"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="feature">The feature.</param>
        public SurveyMessage( TBConnection connection, Feature feature )
            : base( connection )
        {
            // check data and create structure
            this.CreateStructure( feature, State.Persistent );
        }
        #endregion

        #region Public properties

        #region LevelMsg Property
        /// <summary>
        /// Gets/Sets LevelMsg. (required: yes)
        /// </summary>
        /// <value>The level MSG.</value>
        public SurveyMessageLevel LevelMsg
        {
            get
            {
                // The stored integer is cast to the enum without range checks, so an unknown
                // number in the column surfaces as an undefined level value.
                return ( SurveyMessageLevel )GetValue( DataColumnDefinition.LevelMsg );
            }
            set
            {
                SetValue( DataColumnDefinition.LevelMsg, value );
                NotifyAndValidate( "LevelMsg" );
            }
        }
        #endregion

        #region Message Property
        /// <summary>
        /// Gets/Sets the Message (required: yes)
        /// </summary>
        /// <value>The MSG.</value>
        [TableColumnValidationRuleAttribute( DataColumnDefinition.Message )]
        public string Message
        {
            get
            {
                return ( string )GetValue( DataColumnDefinition.Message );
            }
            set
            {
                // Comparison is against the untrimmed value, so setting " x " over "x" still
                // writes and raises a notification.
                if ( !String.Equals( value, this.Message ) )
                {
                    if ( value != null )
                    {
                        // Whitespace is trimmed before storage; null is stored as null.
                        value = value.Trim();
                    }

                    SetValue( DataColumnDefinition.Message, value );
                    NotifyAndValidate( "Message" );
                }
            }
        }
        #endregion

        #region CalculationStep-Property
        /// <summary>
        /// Step of calculation on which the message was created
        /// </summary>
        public CalculationSteps CalculationStep
        {
            get
            {
                // int.MinValue is the empty-column marker and reads as None.
                if ( ( int )GetValue( DataColumnDefinition.CalcStep ) == int.MinValue )
                {
                    return CalculationSteps.None;
                }
                else
                {
                    return ( CalculationSteps )GetValue( DataColumnDefinition.CalcStep );
                }
            }
            set
            {
                // Returns early on no change, so repeated assignment raises no notification.
                if ( value == this.CalculationStep )
                {
                    return;
                }
                //Check if given CalcStep is part of CalculationSteps enum
                if (!Enum.IsDefined( typeof(CalculationSteps), value))
                {
                    throw new Autodesk.Map.IM.Modules.Survey.API.Exceptions.UnexpectedException( 
                        String.Format( Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.ExceptionMsgValueIsNotDefinedInEnum, typeof( CalculationSteps ).ToString() ) );
                }
                CalculationSteps newValue;
                // Values are clamped after the defined-check: below 0 becomes None, above 7
                // becomes Distribute, so the stored step stays in 0..7.
                if ( 0 > (int)value ) 
                {
                    newValue = CalculationSteps.None;
                }
                //Last calculation step
                else if ( 7 < (int)value )
                {
                    newValue = CalculationSteps.Distribute;
                }
                else
                {
                    newValue = value;
                }
                SetValue( DataColumnDefinition.CalcStep, newValue );
                NotifyAndValidate( "CalculationStep" );
            }
        }
        #endregion


        #region FID_PROJECT

        /// <summary>
        /// Gets/Sets the FID of the calculation project
        /// </summary>
        /// <value>The FID_PROJECT.</value>
        public long CalcProjectFID
        {
            set
            {
                this.SetValue( DataColumnDefinition.FidProject, value );
                this.NotifyAndValidate( "CalcProjectFID" );
            }

            get
            {
               return ( long )GetValue( DataColumnDefinition.FidProject );
            }
        }
        #endregion

        #region MessageElements
        /// <summary>
        /// Gets the related message elements.
        /// </summary>
        /// <value>The message elements.</value>
        public SurveyMessageElements MessageElements
        {
            get
            {
                // Elements are loaded from the database on first access only; the cached list is
                // not refreshed afterwards.
                if ( this.surMessageElements == null )
                {
                    // A message not yet saved passes its current FID, which the element list uses
                    // both as filter and as parent for new elements.
                    this.surMessageElements = new SurveyMessageElements( this.Connection, this.FID );
                }
                return this.surMessageElements;
            }
        }
        #endregion


        #region FID
        /// <summary>
        /// Gets the FID of the message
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
        
        #endregion

        #region Save Methode
        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // The message row is saved first so it exists before its elements; elements of a
            // deleted message are not saved.
            base.Save();

            // Elements are saved only if they were ever loaded through MessageElements.
            if ( this.surMessageElements != null && !this.Deleted )
            {
                this.surMessageElements.Save();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a new SurveyMessage-Object and the underlying row.
        /// </summary>
        /// <returns>The newly created SurveyMessage instance.</returns>
        public static SurveyMessage Create( TBConnection connection )
        {
            // The table for error messages
            Feature newFeat = SurveyMessage.CreateFeature( connection );
            SurveyMessage message = new SurveyMessage( connection, newFeat );
            // Marks the wrapper as new after construction, because the constructor always sets
            // Persistent.
            message.SetInitialState( State.New );
            return message;
        }
        #endregion
    }


}
