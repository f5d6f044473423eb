using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// Field codes of one project keyed by their code text, loaded once in the constructor.
	/// </summary>
	public class SurveyProjectFieldCodes
	{
        /// <summary>
        /// Loads the fieldcodes of the specified project.
        /// </summary>
        /// <param name="connection"> The survey connection.</param>
        /// <param name="project"> The project which fieldcodes can be loaded.</param>
        public SurveyProjectFieldCodes(TBConnection connection, SurveyProject project)
		{
		    this.connection = connection;
            // Only null is rejected here; SurveyProjectFieldCode itself throws when the connection
            // is not open.
            if (this.connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (project == null)
            {
                throw new System.ArgumentNullException("project");
            }
            this.fidProject = project.FID;
            this.loadList(project);
        }


        private readonly TBConnection connection;
        private readonly long fidProject;
        private Dictionary<string, SurveyProjectFieldCode> innerDictionary;


        /// <summary>
        /// Gets an <see cref="SurveyProjectFieldCode"/> with the specified fieldcode.
        /// </summary>
        /// <param name="fieldCode"> The Fieldcode.</param>
        /// <returns> Returns the <see cref="Autodesk.Map.IM.Modules.Survey.API.BusinessLayer.SurveyProjectFieldCodes"/> object that contains the <paramref name="fieldCode"/> object.
        /// 	<p> If the <paramref name="fieldCode"/> object does not have been loaded, <c>null</c> will be returned. </p></returns>
        public SurveyProjectFieldCode this[string fieldCode]
        {
            get
            {
                SurveyProjectFieldCode result;
                // Returns null for a code that is not loaded. A null key makes Dictionary throw.
                innerDictionary.TryGetValue(fieldCode, out result);
                return result;
            }
        }


        /// <summary>
        /// List of all fieldcodes that should perform a existing points search.
        /// </summary>
        public IList<string> FieldcodesForExistingPointSearch
        {
            // Each call builds a new list, so callers may modify the result freely.
            get
            {
                List<string> result = new List<string>();
                foreach (SurveyProjectFieldCode item in innerDictionary.Values)
                {
                    if (item.ExistingPointSearch)
                    {
                        result.Add(item.FieldCode);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Codes whose points are searched for identical points by point number during the
        /// fieldbook import.
        /// </summary>
        public IList<string> FieldcodesForIdenticalPointSearchWithIdentifier
        {
            get
            {
                List<string> result = new List<string>();
                foreach (SurveyProjectFieldCode item in innerDictionary.Values)
                {
                    if (item.IdenticalPointSearchIdentifier)
                    {
                        result.Add(item.FieldCode);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Codes whose points are searched for identical points by coordinates during the fieldbook
        /// import.
        /// </summary>
        public IList<string> FieldcodesForIdenticalPointSearchWithPosition
        {
            get
            {
                List<string> result = new List<string>();
                foreach (SurveyProjectFieldCode item in innerDictionary.Values)
                {
                    if (item.IdenticalPointSearchPosition)
                    {
                        result.Add(item.FieldCode);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Loads the fieldcodes of the specified project.
        /// </summary>
        /// <param name="project"> The project which field codes should be loaded.</param>
        private void loadList(SurveyProject project)
        {
            // Replaced before loading, so a failed load leaves an empty dictionary rather than a
            // partial one from before.
            this.innerDictionary = new Dictionary<string, SurveyProjectFieldCode>();
            try
            {
                DataLayer.SurveyFieldCodeList fieldCodeList = project.FieldCodeList;
                DataLayer.SurveyFieldCodes fieldCodes = fieldCodeList.SurveyFieldCodes;
                DataLayer.SurveyFieldCodeSettings fieldCodeSettings = new DataLayer.SurveyFieldCodeSettings(this.connection, project.FID);

                foreach (DataLayer.SurveyFieldCode fieldCode in fieldCodes)
                {
                    // May be null when the project has no setting for this field code; the wrapper
                    // accepts that.
                    DataLayer.SurveyFieldCodeSetting setting = fieldCodeSettings[fieldCode.FID];
                    SurveyProjectFieldCode newFormatUnit = new SurveyProjectFieldCode(this.connection, fieldCode, setting);
                    // When two field codes share the same text, the first one wins and later ones
                    // are skipped.
                    if (!this.innerDictionary.ContainsKey(newFormatUnit.FieldCode))
                    {
                        this.innerDictionary.Add(newFormatUnit.FieldCode, newFormatUnit);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Critical exceptions are rethrown unchanged; only non-critical ones are wrapped
                // as a load failure.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(ex, "SurveyProjectFieldCode");
            }
        }
    }
}
