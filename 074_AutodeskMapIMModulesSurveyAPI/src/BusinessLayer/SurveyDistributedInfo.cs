/*
 * Wraps one stored distribution record together with the calculation point it belongs to and that
 * point's main field point, and exposes them as one read-only object. The constructor stores the
 * connection, calculation point and distribution record, then resolves the field point through the
 * calculation point's MainPoint. The object refuses to exist without that field point. Identifier
 * and FieldCode read from the field point, distribution details from the record, and coordinates
 * and error figures from the calculation point.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    public class SurveyDistributedInfo
    {
        #region Attributes
        TBConnection connection;
        /// <summary>
        /// Supplies coordinates, accuracy and reliability figures, and both FIDs.
        /// </summary>
        SurveyCalculationPoint surCalculationPoint;
        /// <summary>
        /// Resolved in LoadElements from the calculation point rather than passed in. It backs
        /// Identifier and FieldCode.
        /// </summary>
        SurveyFieldPoint surFieldPoint;
        /// <summary>
        /// Backs every distribution property from TopobaseUser through PointNumber. It is stored
        /// exactly as the caller passed it.
        /// </summary>
        SurveyDistributed surDistributed;
        #endregion Attributes

        #region Constructors
        internal SurveyDistributedInfo(TBConnection connection, SurveyCalculationPoint calculationPoint, SurveyDistributed distributed)
        {
            // A null connection and a connection that is not open both raise ArgumentNullException
            // with the same resource message.
            if (connection == null || connection.State != ConnectionState.Open) throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            if (calculationPoint == null) throw new ArgumentNullException("calculationPoint");

            this.connection = connection;
            this.surCalculationPoint = calculationPoint;
            this.surDistributed = distributed;

            // This must run after surCalculationPoint is assigned, because it reads MainPoint from
            // it.
            LoadElements();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Identifier and FieldCode read from the field point that LoadElements found, not from the
        /// calculation point.
        /// </summary>
        public string Identifier
        {
            get 
            {
                return surFieldPoint.Identifier;
            }
        }
        
        public string FieldCode
        {
            get 
            {
                return surFieldPoint.FieldCode;
            }
        }

        /// <summary>
        /// The properties from here to PointNumber return what the distribution record stored for
        /// this point: target user, document, feature class, time, outcome and which parts were
        /// distributed.
        /// </summary>
        public string TopobaseUser
        {
            get
            {
                return surDistributed.TopobaseUser;
            }
        }

        public string DocumentName
        {
            get
            {
                return surDistributed.DocumentName;
            }
        }

        public string FeatureClassName
        {
            get
            {
                return surDistributed.FeatureClassName;
            }
        }

        public DateTime DistDateTime
        {
            get
            {
                return surDistributed.DistDateTime;
            }
        }

        public bool NewPoint
        {
            get
            {
                return surDistributed.NewPoint;
            }
        }

        public bool InsertSuccessful
        {
            get
            {
                return surDistributed.InsertSuccessful;
            }
        }

        public string FailedMessage
        {
            get
            {
                return surDistributed.FailedMessage;
            }
        }

        public bool DistributedPlanimetry
        {
            get
            {
                return surDistributed.DistributedPlanimetry;
            }
        }

        public bool DistributedHeight
        {
            get
            {
                return surDistributed.DistributedHeight;
            }
        }

        public string PointNumber
        {
            get
            {
                return surDistributed.PointNumber;
            }
        }

        /// <summary>
        /// E, N and H are the calculated coordinates of this point, not the field measurement.
        /// </summary>
        public double E
        {
            get 
            {
                return surCalculationPoint.E;
            }
        }
        
        public double N
        {
            get 
            {
                return surCalculationPoint.N;
            }
        }
        
        public double H
        {
            get 
            {
                return surCalculationPoint.H;
            }
        }

        /// <summary>
        /// EMA, EMB and EMH are the calculation point's accuracy figures, and NA, NB and NH its
        /// reliability figures. They are passed through unchanged.
        /// </summary>
        public double EMA
        {
            get
            {
                return surCalculationPoint.EMA;
            }
        }

        public double EMB
        {
            get
            {
                return surCalculationPoint.EMB;
            }
        }

        public double EMH
        {
            get
            {
                return surCalculationPoint.EMH;
            }
        }

        public double NA
        {
            get
            {
                return surCalculationPoint.NA;
            }
        }

        public double NB
        {
            get
            {
                return surCalculationPoint.NB;
            }
        }

        public double NH
        {
            get
            {
                return surCalculationPoint.NH;
            }
        }

        /// <summary>
        /// MainPointFID identifies the field point, while CalculationPointFID is the calculation
        /// point's own FID. Both come from the calculation point.
        /// </summary>
        public long MainPointFID
        {
            get
            {
                return surCalculationPoint.MainPointFID;
            }
        }

        public long CalculationPointFID
        {
            get
            {
                return surCalculationPoint.FID;
            }
        }
        #endregion Properties

        #region Methods
        private void LoadElements()
        {
            surFieldPoint = surCalculationPoint.MainPoint;
            // Failing here means an instance never has a null surFieldPoint, so Identifier and
            // FieldCode can dereference it directly.
            if (surFieldPoint == null) throw new UnexpectedException(Resources.NullParentSurveyFieldPointForCalculationPoint);
        }
        #endregion Methods

    }
}
