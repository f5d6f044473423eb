using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// SurveyDistributionUnits in dialog Distribute Survey Calculation Points
    /// </summary>
    public class SurveyDistributionUnits : TypedListListBase<SurveyDistributionUnit>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyDistributionUnits"/> class.
        /// </summary>
        public SurveyDistributionUnits()
        {
        }

        /// <summary>
        /// Is all Jobs selected (in case of job enabled featureclasses
        /// </summary>
        /// <returns>True if all complete, otherwise false.</returns>
        public bool IsValid()
        {
            // Stops at the first invalid unit. An empty list counts as valid.
            foreach( SurveyDistributionUnit unit in this )
            {
                if( !unit.IsValid() )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has have featureclasses with jobs.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has have featureclasses with jobs; otherwise, <c>false</c>.
        /// </value>
        public bool IsFeatureClassesWithJobs
        {
            get
            {
                // True as soon as any unit is job enabled. An empty list returns false.
                foreach( SurveyDistributionUnit unit in this )
                {
                    if( unit.FeatureClassIsJobEnabled )
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Finds a SurveyDistributionUnit with specified key.
        /// </summary>
        /// <value>
        /// SurveyDistributionUnit or null if no object is found.
        /// </value>
        public SurveyDistributionUnit this[string key]
        {
            get
            {
                // This is a linear, case-sensitive search that returns the first match, so with
                // duplicate keys later units cannot be found. A null key returns null, because
                // Equals(null) is false and unit keys are never null.
                foreach (SurveyDistributionUnit unit in this)
                {
                    if (unit.Key.Equals(key))
                    {
                        return unit;
                    }
                }
                return null;
            }
        }


        #region UI Specific Overrides

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports insert.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This list never supports insert.
        /// </para>
        /// </remarks>
        public override bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports remove.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This list never supports removing elements.
        /// </para>
        /// </remarks>
        public override bool AllowRemove
        {
            get { return false; }
        }
        #endregion
    }
}
