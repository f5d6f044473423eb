/*
 * A typed list of SurveyIdenticalPointPair objects that reports false for AllowEdit and
 * AllowRemove, so callers checking those flags treat pairs as fixed once added.
 */
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using SM = Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// /// Business layer object for SurveyIdenticalPointPairs.
    /// </summary>
    public class SurveyIdenticalPointPairs : TypedListListBase<SurveyIdenticalPointPair>
    {
        /// <summary>
        /// The list starts empty; nothing is loaded here, so callers must add the pairs themselves.
        /// </summary>
        public SurveyIdenticalPointPairs()
            : base()
        {

        }

        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removal is refused just as editing is, whatever the list holds.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }
    }


}
