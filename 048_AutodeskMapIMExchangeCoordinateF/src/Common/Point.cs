using System;
using Autodesk.Map.IM.Graphic;
using System.Globalization;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common
{
    /// <summary>
    /// class that represents a coordinate point
    /// </summary>
    public class Point: ICloneable
    {
        public enum DistributionCheck
        {
            Valid,
            FieldCodeNotAvailable,
            DocumentNotFound,
            FeatureClassNotFound,
            FeatureClassReadOnly,
            FeatureClassNotModifiableInSelectedJob,
            FeatureClassHasNoInsertPrivilege,
            MaintenanceJobSelected,
            TransformationFailed
        }

        #region private members
        DistributionCheck preDistributionStatus;
        #endregion

        #region Public Properties
        /// <summary>
        /// easting
        /// </summary>
        public double Easting
        {
            get;
            set;
        }
        /// <summary>
        /// northing
        /// </summary>
        public double Northing
        {
            get;
            set;
        }
        /// <summary>
        /// height
        /// </summary>
        public System.Nullable<double> Height
        {
            get;
            set;
        }
        /// <summary>
        /// field code
        /// </summary>
        public string FieldCode
        {
            get;
            set;
        }
        /// <summary>
        /// identifier or point number
        /// </summary>
        public string Identifier
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the value of position reliability
        /// </summary>
        public System.Nullable<double> PositionReliability
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the value of position accuracy
        /// </summary>
        public System.Nullable<double> PositionAccuracy
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether the position is reliable
        /// </summary>
        public System.Nullable<bool> PositionIsReliable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether the height is reliable
        /// </summary>
        public System.Nullable<bool> HeightIsReliable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the value of height reliability
        /// </summary>
        public System.Nullable<double> HeightReliability 
        {
            get; 
            set;
        }
        /// <summary>
        /// Gets or sets the value of height accuracy
        /// </summary>
        public System.Nullable<double> HeightAccuracy 
        {
            get; 
            set;
        }
        /// <summary>
        /// indicates if the point was distributed successfully to a database
        /// </summary>
        public bool Distributed 
        {
            get;
            set;
        }
        /// <summary>
        /// error message that explains a not successful distribution
        /// </summary>
        public string DistributionErrorMessage 
        {
            get;
            set;
        }
        /// <summary>
        /// line of the point in the file (can be 1 per file)
        /// </summary>
        public string Line 
        {
            get;
            set;
        }
        /// <summary>
        /// indicates if the point/instance can be distributed by fieldcode and attributes check
        /// </summary>
        public bool CanBeDistributed
        {
            get
            {
                // Only the Valid status allows distribution. Every other check result blocks it.
                return this.PreDistributionStatus == DistributionCheck.Valid;
            }
        }
        /// <summary>
        /// gets or sets the target of the distribution
        /// </summary>
        public object Target
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the result of the check of field code, document and featureclass access rights
        /// </summary>
        public DistributionCheck PreDistributionStatus
        {
            get
            {
                return this.preDistributionStatus;
            }
            set
            {
                this.preDistributionStatus = value;
            }
        }
        /// <summary>
        /// gets the message accoding to the enum value of PreDistributionStatus
        /// </summary>
        public string PreDistributionMessage
        {
            get
            {
                switch(this.PreDistributionStatus)
                {
                    case DistributionCheck.Valid:
                        // Target is passed in unformatted, so its ToString supplies the text.
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextDistributedTo, this.Target);
                    case DistributionCheck.FieldCodeNotAvailable:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextFieldCodeNotAvailableInCurrentFieldCodeList, this.FieldCode);
                    case DistributionCheck.DocumentNotFound:
                        // These two messages take no arguments, so Format only applies the current
                        // culture to the resource text.
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextTargetDocumentNotFoundInCurrentWorkspace);
                    case DistributionCheck.FeatureClassNotFound:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextFeatureClassNotFoundInTargetDocument);
                    case DistributionCheck.FeatureClassReadOnly:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextFeatureClassIsReadOnly, this.Target);
                    case DistributionCheck.FeatureClassNotModifiableInSelectedJob:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextFeatureClassIsNotModifiableInSelectedJob, this.Target);
                    case DistributionCheck.FeatureClassHasNoInsertPrivilege:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextFeatureClassHasNoInsertPrivilege, this.Target);
                    case DistributionCheck.MaintenanceJobSelected:
                        return string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextMaintenanceJobSelected, this.Target);
                    case DistributionCheck.TransformationFailed:
                        return Autodesk.Map.IM.Exchange.CoordinateFiles.Properties.Resources.DistributionTextCoordinateSystemTransformationFailed;
                    // This can only be reached if a value is added to the enum without a matching
                    // case. Callers then get null and not a message.
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Flag to check whether point is transformed
        /// </summary>
        internal bool IsCoordinateTransformed { get; set; }
        #endregion

        #region public methods
        internal Autodesk.Map.IM.Graphic.Point GetGeometry()
        {
            // A new point is built on each call, so setting Z does not change any earlier result.
            Autodesk.Map.IM.Graphic.Point x = GetGeometry2D();
            // A missing height gives a point without Z. It is never filled in with zero.
            if (this.Height.HasValue)
            {
                x.Z = this.Height.Value;
            }
            return x;
        }
        internal Autodesk.Map.IM.Graphic.Point GetGeometry2D()
        {
            return new Autodesk.Map.IM.Graphic.Point(this.Easting, this.Northing);
        }
        #endregion

        /// <summary>
        /// This is a shallow copy. Target is shared with the clone, and IsCoordinateTransformed is
        /// not copied, so the clone starts as false.
        /// </summary>
        public object Clone()
        {
            Point result = new Point()
            {
                Distributed = this.Distributed,
                DistributionErrorMessage = this.DistributionErrorMessage,
                Easting = this.Easting,
                FieldCode = this.FieldCode,
                Height = this.Height,
                HeightAccuracy = this.HeightAccuracy,
                HeightIsReliable = this.HeightIsReliable,
                HeightReliability = this.HeightReliability,
                Identifier = this.Identifier,
                Line = this.Line,
                Northing = this.Northing,
                PositionAccuracy = this.PositionAccuracy,
                PositionIsReliable = this.PositionIsReliable,
                PositionReliability = this.PositionReliability,
                PreDistributionStatus = this.PreDistributionStatus,
                Target = this.Target
            };

            return result;
        }
    }
}
