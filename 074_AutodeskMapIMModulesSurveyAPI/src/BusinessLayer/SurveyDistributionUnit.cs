using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;


using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Represents a unit. A unit has a document and a feature class.
    /// </summary>
    /// <remarks>
    /// The unit has a document and a featureclass. For each featureclass is a
    /// Job existing and will be available in a list of Jobs.
    /// </remarks>
    public class SurveyDistributionUnit
    {
        /// <summary>
        /// Every constructor rejects a null or empty key, so it can be used for lookups without a
        /// null check.
        /// </summary>
        private readonly string key;

        /// <summary>
        /// Document that is used for this unit
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Feature class that is used for this unit
        /// </summary>
        private readonly FeatureClass featureClass;

        /// <summary>
        /// Utility feature class as for setting properties in lines, signs (vertical and horizontal), Utility points and Network points
        /// </summary>
        private readonly UtilityFeatureClass utilityFeatureClass;

        /// <summary>
        /// List of Jobs that are available. 
        /// This list is only filled when the feature has changed
        /// </summary>
        private readonly List<Job> jobs = new List<Job>();

        /// <summary>
        /// List of SurveyDistribution
        /// </summary>
        private readonly List<SurveyDistribution> surveyDistributions = new List<SurveyDistribution>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyDistributionUnit"/> class.
        /// </summary>
        /// <param name="key">Key (PointDistribution.Guid) that is associated with both the feature class and the document.</param>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="document">The document.</param>
        public SurveyDistributionUnit( string key, FeatureClass featureClass, Document document )
        {
            // The assignment happens inside the condition, so the field is set even when the check
            // throws.
            if( string.IsNullOrEmpty( this.key = key ) )
            {
                throw new ArgumentNullException( "key" );
            }

            if( ( this.featureClass = featureClass ) == null )
            {
                throw new ArgumentNullException( "featureClass" );
            }

            if( ( this.document = document ) == null )
            {
                throw new ArgumentNullException( "document" );
            }

            loadAvailableJobs();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyDistributionUnit"/> class, with one Utility Feature class and a document.
        /// </summary>
        /// <param name="key">Key (PointDistribution.Guid) that identifies the Utility feature class and the document.</param>
        /// <param name="utilityFeatureClass">The utility feature class.</param>
        /// <param name="document">The document.</param>
        public SurveyDistributionUnit(string key, UtilityFeatureClass utilityFeatureClass, Document document)
        {
            if (string.IsNullOrEmpty(this.key = key))
            {
                throw new ArgumentNullException("key");
            }

            if ((this.utilityFeatureClass = utilityFeatureClass) == null)
            {
                throw new ArgumentNullException("utilityFeatureClass");
            }

            if ((this.document = document) == null)
            {
                throw new ArgumentNullException("document");
            }

            // For a utility class the attribute feature class becomes featureClass. Name, job
            // enabling and job lookup all use it, while the geometry class is checked only during
            // job filtering.
            this.featureClass = utilityFeatureClass.AttrFeatureClass;

            // Jobs are loaded last because loading reads featureClass and utilityFeatureClass,
            // which must already be assigned.
            loadAvailableJobs();
        }

        /// <summary>
        /// Gets a value stored as a key with associated feature class unit and document
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>The document.</value>
        public Document Document
        {
            get
            {
                return document;
            }
        }

        /// <summary>
        /// Gets the feature class.
        /// </summary>
        /// <value>The feature class.</value>
        public FeatureClass FeatureClass
        {
            get
            {
                return featureClass;
            }
        }

        /// <summary>
        /// Gets the Utility Feature class in case of utility feature with one geometry and one attribute feature.
        /// </summary>
        /// <value>The utility feature class.</value>
        public UtilityFeatureClass UtilityFeatureClass
        {
            get
            {
                return utilityFeatureClass;
            }
        }

        /// <summary>
        /// Gets the name of the feature class.
        /// </summary>
        /// <value>The name of the feature class.</value>
        public string FeatureClassName
        {            
            get 
            { 
                return FeatureClass.Name; 
            }
        }

        /// <summary>
        /// Featureclass on job enabled?
        /// </summary>
        public bool FeatureClassIsJobEnabled
        {
            get
            {
                return FeatureClass.IsJobEnabled;
            }
        }

        /// <summary>
        /// Determines if it is a utility feature class?
        /// </summary>
        /// <value>
        /// True if it is a utility feature class, False otherwise.
        /// </value>
        public bool IsUtilityFeatureClass
        {
            get
            {
                // This is the only flag that tells the two constructors apart. featureClass is set
                // in both cases.
                return (utilityFeatureClass != null);
            }
        }

        /// <summary>
        /// Gets the name of the document.
        /// </summary>
        /// <value>The name of the document.</value>
        /// <remarks> 
        /// <para>
        /// Might return null if there is no document with the given key.
        /// </para>
        /// </remarks>
        public string DocumentName
        {
            get
            {
                // The constructors reject a null document, so this branch is reached only if that
                // guarantee is bypassed.
                if (document != null)
                {
                    return document.Name; 
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the list of Jobs.
        /// </summary>
        /// <value>The jobs.</value>
        public List<Job> Jobs
        {
            get
            {
                return jobs;
            }
        }

        /// <summary>
        /// Gets or sets the available Job.
        /// </summary>
        /// <value>The job.</value>
        /// <remarks> 
        /// <para>
        /// The Job has to be in the Jobs collection.
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Job is not in inner collection.
        /// </exception>
        public Job SelectedJob
        {
            get
            {
                return selectedJob;
            }

            set
            {
                // The job is accepted only when the class is job enabled and the job is in the
                // list filled at load time. Any other value throws, including null and any job on
                // a class that is not job enabled.
                if( FeatureClassIsJobEnabled && jobs.Contains( value ) )
                {
                    selectedJob = value;
                }
                else
                {
                    throw new ArgumentException("Job is not in inner collection.");
                }
            }
        }

        /// <summary>
        /// Represents currently selected job.
        /// </summary>
        private Job selectedJob;

        /// <summary>
        /// Gets the sur distributions.
        /// </summary>
        /// <value>The sur distributions.</value>
        public List<SurveyDistribution> CollSurveyDistributions
        {
            get
            {
                return surveyDistributions;
            }
        }

        /// <summary>
        /// Adds the sur distribution.
        /// </summary>
        /// <param name="distribution">The distribution.</param>
        public void AddSurveyDistribution(SurveyDistribution distribution)
        {
            if (distribution != null)
            {
                surveyDistributions.Add(distribution);
            }
        }

        /// <summary>
        /// Completes or incompletes the list.
        /// </summary>
        /// <returns>
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// <b>true</b> - when the list is completed.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <b>false</b> - when the Document has no name; FeatureClass has no name; or the SelectedJob is not selected but belongs to a job enabled featureclass.
        /// </description>
        /// </item>
        /// </list>
        /// </returns>
        public bool IsValid()
        {
            // An empty document name fails the check as well as a null one, unlike the feature
            // class name below, which only fails on null.
            if( String.IsNullOrEmpty( DocumentName ) )
            {
                return false;
            }

            if (FeatureClassName == null)
            {
                return false;
            }

            // A job is required only for job-enabled classes. Other classes are valid with no job
            // selected.
            if (FeatureClassIsJobEnabled && SelectedJob == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the available jobs.
        /// </summary>
        private void loadAvailableJobs()
        {
            try
            {
                if (FeatureClassIsJobEnabled)
                {
                    // This reads the connection's jobs, not a list kept by this unit, so the
                    // result reflects the job state at the time of construction.
                    foreach (Job job in featureClass.Connection.Jobs)
                    {
                        // A job is kept when it has a use state or is not in a final state. A
                        // finished job with no use state is skipped.
                        if (job.UseState != null || !job.IsInFinalState)
                        {
                            foreach (JobTopic jt in job.JobTopics)
                            {
                                // in case of utility feature, the Job state has to contain the 2 featureclasses (the requirements for SurveyCalPoint class)
                                // in case of other basic feature, Job topic has to contain the basic feature class  (just to create a fieldcodesetting, pointDistributionSetting or filters) 
                                if (jt.ContainsFeatureClass(featureClass) && jt.CurrentJobState.FeaturesEditable)
                                {
                                    if (utilityFeatureClass != null)
                                    {
                                        // A utility unit needs its geometry class in the same
                                        // topic as well, because both of its classes are edited
                                        // together.
                                        if (jt.ContainsFeatureClass(utilityFeatureClass.GeomFeatureClass))
                                        {
                                            // A job is added once per matching topic, so a job
                                            // with several matching topics can appear more than
                                            // once.
                                            jobs.Add(jt.Job);
                                        }
                                    }
                                    else
                                    {
                                        jobs.Add(jt.Job);
                                    }
                                }
                            }                            
                        }
                    }

                    // With a single candidate job it is chosen automatically. With several, the
                    // job selected on the connection is used, but only if it is a candidate.
                    // Otherwise nothing is selected and IsValid returns false until the user picks
                    // one.
                    if( jobs.Count == 1 )
                    {
                        SelectedJob = jobs[0];        
                    }         
                    else if( featureClass.Connection.Jobs.Selected != null && jobs.Contains( featureClass.Connection.Jobs.Selected ) )
                    {
                        SelectedJob = featureClass.Connection.Jobs.Selected;
                    }
                }
            }
            catch (System.Exception exception)
            {
                if( !SurveyExceptionUtil.IsNoCritical(exception) )
                {
                    throw;
                }
                // Non-critical failures are wrapped together with the feature class, so the
                // message can name the class whose jobs failed to load.
                throw new LoadJobsForFeatureClassException( exception, featureClass );            
            }
        }
    }
}
