/*
 * Defines an IndustryModelException whose message is formatted from a document structure update
 * plug-in's DataModelCode and which keeps that plug-in for callers.
 */
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using System;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    class PluginAlreadyLoadedException : IndustryModelException
    {
        /// <summary>
        /// A null plugIn throws NullReferenceException, because DataModelCode is read before the
        /// base constructor runs.
        /// </summary>
        public PluginAlreadyLoadedException(DocumentStructureUpdatePlugIn plugIn)
            : base(String.Format(Properties.Resources.PluginAlreadyLoadedException_PluginAlreadyLoadedException_Message, plugIn.DataModelCode))
        {
            PlugIn = plugIn;
        }

        /// <summary>
        /// Fixed for every instance, whatever the plug-in.
        /// </summary>
        protected override Response? FixedResponse
        {
            get { return Response.ShowMessageBox; }
        }


        public Autodesk.Map.IM.Update.DocumentStructureUpdatePlugIn PlugIn { get; private set; }
    }
}
