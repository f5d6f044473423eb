using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Point = Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Point;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import
{
    /// <summary>
    /// The DBWriter is an abstract object for writing the coordinate file points to the database.
    /// It has two derived implementations to write to survey or utility tables.
    /// </summary>
    public abstract class DBWriter
    {
        protected Application application;

        /// <summary>
        /// The list is kept by reference, not copied. The Importer passes its own point list, so
        /// the Distributed flags and other status set here are visible to it.
        /// </summary>
        protected DBWriter(Application application, List<Point> points)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }

            this.application = application;
            Points = points;
        }

        /// <summary>
        /// List of points loaded from coordinate files which should be distributed.
        /// </summary>
        public List<Point> Points { get; set; }

        #region Log

        /// <summary>
        /// This event is called when message should be logged.
        /// </summary>
        public event Importer.MessageEventHandler Log;

        /// <summary>
        /// Logs a message into the log.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="type">The message type.</param>
        protected void logMessage(string message, LogMessageType type)
        {
            // log messages only if someone is listening
            if (Log == null)
            {
                return;
            }
            Log(message, type);
        }
        #endregion

        /// <summary>
        /// Writes the points within List{Point} to the the database if they have survey category.
        /// </summary>
        /// <param name="display">A status display for showing the percentage of
        /// points which have been writtent to the database.</param>
        /// <returns>How many points were distributed successfully.</returns>
        public abstract int WriteToDB(IStatusDisplay display);

        /// <summary>
        /// Checks whether the points within List{Point} can be written to the database.
        /// </summary>
        /// <param name="display">A status display object.</param>
        public abstract void CheckDistribution(IStatusDisplay display);

        /// <summary>
        /// Creates a survey point from a point which was parsed from the file
        /// and adds it to the database.
        /// </summary>
        /// <param name="fClass">The survey feature class in which the point
        /// should be distributed.</param>
        /// <param name="point">The point features which will be written to the feature class.</param>
        /// <param name="pointDist">Used to write attribute values (if available)</param>
        /// <returns>The inserted survey point object.</returns>
        protected static UtilityFeature CreateFeature(UtilityFeatureClass fClass,
                                                      Point point,
                                                      SurveyPointDistribution pointDist)
        {
            if (fClass == null)
            {
                throw new ArgumentNullException(nameof(fClass));
            }
            // Both halves of a utility feature receive the full attribute set. Unknown attribute
            // names are skipped, so each half takes only the fields it actually has.
            var feature = fClass.Create();
            setAttributes(feature.GeomFeature, point, pointDist);
            setAttributes(feature.AttrFeature, point, pointDist);
            return feature;
        }

        /// <summary>
        /// Creates a survey point from a point which was parsed from the file
        /// and adds it to the database.
        /// </summary>
        /// <param name="fClass">The survey feature class in which the point
        /// should be distributed.</param>
        /// <param name="point">The point features which will be written to the feature class.</param>
        /// <param name="pointDist">Used to write attribute values (if available)</param>
        /// <returns>The inserted survey point object.</returns>
        protected static Feature CreateFeature(FeatureClass fClass,
                                               Point point,
                                               SurveyPointDistribution pointDist)
        {
            if (fClass == null)
            {
                throw new ArgumentNullException(nameof(fClass));
            }
            var feature = fClass.CreateFeature();
            setAttributes(feature, point, pointDist);
            return feature;
        }

        /// <summary>
        /// Checks if the current job is a maintenance job by checking the jobs
        /// extended field IS_MAINTENANCE.
        /// </summary>
        /// <param name="connection">The connection to the database to check
        /// the maintenance of the current job.</param>
        /// <returns>Returns true if the job is a maintenance job, else false.</returns>
        protected bool CheckMaintenanceJob(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            
            var selJob = connection.Jobs.Selected;
            try
            {
                // If reading the flag throws ArgumentOutOfRangeException, the job is treated as
                // not a maintenance job.
                return selJob.GetExtendedValue<bool>("IS_MAINTENANCE");
            }
            catch (ArgumentOutOfRangeException)
            {                
                // Not the best solution, but handling this here is more convenient than
                // in the calling method.
            }
            return false;
        }
        
        #region private Methods

        /// <summary>
        /// Fills the geometry, the point number, the reliability and accuracy fields, and up to ten
        /// extra attributes. Any attribute the feature class lacks is skipped, so this one method
        /// serves every target class.
        /// </summary>
        private static void setAttributes(Feature feature, Point point, SurveyPointDistribution pointDist)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }
            // A 2D class gets a 2D geometry, and the height, if there is one, goes into a separate
            // Z attribute. Other classes take the full geometry.
            if (feature.FeatureClass.Dimensions == 2)
            {
                setAttribute(feature, point.GetGeometry2D());

                if (point.Height != null)
                {
                    setAttribute(feature, "Z", point.Height.Value);
                }
            }
            else
            {
                setAttribute(feature, point.GetGeometry());
            }

            // Without a distribution rule the identifier is always written; with a rule, only when
            // the rule asks for it.
            if (pointDist == null || pointDist.UseIdentifier)
            {
                setAttribute(feature, "TB_POINTNUMBER", point.Identifier);
            }

            setAttribute(feature, "TB_POSITION_RELIABLE", point.PositionIsReliable);
            setAttribute(feature, "TB_RELIABILITY_POSITION", point.PositionReliability);
            setAttribute(feature, "TB_ACCURACY_POSITION", point.PositionAccuracy);

            setAttribute(feature, "TB_HEIGHT_RELIABLE", point.HeightIsReliable);
            setAttribute(feature, "TB_RELIABILITY_HEIGHT", point.HeightReliability);
            setAttribute(feature, "TB_ACCURACY_HEIGHT", point.HeightAccuracy);

            // The ten name/value pairs come only from a distribution rule. Pairs with an empty
            // name are skipped by setAttribute.
            if (pointDist == null) return;

            setAttribute(feature, pointDist.AttributeName1, pointDist.AttributeValue1);
            setAttribute(feature, pointDist.AttributeName2, pointDist.AttributeValue2);
            setAttribute(feature, pointDist.AttributeName3, pointDist.AttributeValue3);
            setAttribute(feature, pointDist.AttributeName4, pointDist.AttributeValue4);
            setAttribute(feature, pointDist.AttributeName5, pointDist.AttributeValue5);
            setAttribute(feature, pointDist.AttributeName6, pointDist.AttributeValue6);
            setAttribute(feature, pointDist.AttributeName7, pointDist.AttributeValue7);
            setAttribute(feature, pointDist.AttributeName8, pointDist.AttributeValue8);
            setAttribute(feature, pointDist.AttributeName9, pointDist.AttributeValue9);
            setAttribute(feature, pointDist.AttributeName10, pointDist.AttributeValue10);
            
        }

        /// <summary>
        /// An empty name, or an attribute the feature does not have, is ignored without error.
        /// Callers can therefore pass optional configured names without checking them.
        /// </summary>
        private static void setAttribute<T>(Feature feature, string name, T value)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // treat missing attributes as not existing and ignore them.
            if (feature.Attributes.Contains(name))
            {
                feature.Attributes[name].Value = value;
            }
        }

        /// <summary>
        /// Writes the geometry only when the feature has a GEOM attribute; otherwise the feature
        /// gets no geometry from here.
        /// </summary>
        private static void setAttribute(Feature feature, Graphic.Point geometry)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            if (string.IsNullOrEmpty("GEOM"))
            {
                return;
            }

            if (feature.Attributes.Contains("GEOM"))
            {
                feature.Attributes["GEOM"].Value = geometry;
            }
        }

        #endregion
    }
}
