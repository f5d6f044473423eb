using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;

namespace Autodesk.Map.IM.Modules.Survey.Client
{
    /// <summary>
    /// The survey client's choice of a project group and one of its projects, read from the survey
    /// tables of a connection (the export's field-code panel lists them). No part holds the survey
    /// client; this is written from that panel's calls.
    /// </summary>
    public class SurveyProjectSelection
    {
        private readonly TBConnection connection;
        private SurveyProjectGroup surveyProjectGroup;

        public SurveyProjectSelection(TBConnection connection)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            SurveyProjectGroups = new SurveyProjectGroups(connection);
        }

        /// <summary>All project groups of the survey data model.</summary>
        public SurveyProjectGroups SurveyProjectGroups { get; }

        /// <summary>The chosen group; setting it loads that group's projects.</summary>
        public SurveyProjectGroup SurveyProjectGroup
        {
            get => surveyProjectGroup;
            set
            {
                surveyProjectGroup = value;
                SurveyProjects = value == null ? null : new SurveyProjects(connection, value.FID);
            }
        }

        /// <summary>The projects of the chosen group, or null while no group is chosen.</summary>
        public SurveyProjects SurveyProjects { get; private set; }
    }
}
