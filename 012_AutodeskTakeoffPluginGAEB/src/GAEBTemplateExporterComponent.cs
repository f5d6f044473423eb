/*
 * Declares the GAEB template exporter. It supplies its display name, file extension and
 * description from resources and reports GAEB type "81"; everything else is inherited from
 * GAEBTemplateExporterBase.
 */
using System;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.GAEB.Properties;

namespace Autodesk.Takeoff.Plugin.GAEB
{
    /// <summary>
    /// 
    /// </summary>
    internal class GAEBTemplateExporterComponent : GAEBTemplateExporterBase
    {
        /// <summary>
        /// Returned unchanged by GAEBType; it is the same "81" that the importer's Validate
        /// requires in Award/DP.
        /// </summary>
        private String mGAEBType = "81";

        #region TakeoffExporterPluginBase Members

        /// <summary>
        /// 
        /// </summary>
        public override String Name
        {
            get { return Resources.STR_TEMPLATEEXPORTERNAME; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override String FileExtension
        {
            get { return Resources.STR_TEMPLATEEXPORTEREXTENSION; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override String FileDescription
        {
            get { return Resources.STR_TEMPLATEEXPORTERDESC; }
        }

        public override string GAEBType
        {
            get
            {
                return this.mGAEBType;
            }
        }
        #endregion
    }
}
