using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using System.ComponentModel;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>
    /// Use this DocumentPlugIn to remap the Autodesk.Map.IM.Plot.Data DataModel to your own custom version. 
    /// With this plugin you can for example change FeatureClass names, remove fields or add fields to attach custom attribute data.
    /// </summary>
    /// <status>Revised</status>
    /// <threadsafety static="true" instance="false"/>
    [Browsable(false)]
    public class PlotDocumentPlugIn : DocumentPlugIn 
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <status>Revised</status>
        public PlotDocumentPlugIn()
        {
            // Only event wiring happens here. Document is read inside the handlers.
            base.Load += new EventHandler(PlotDocumentPlugInLoad);
            base.Unload += new EventHandler(PlotDocumentPlugInUnload);
        }

        /// <summary>
        /// Load the mapping for the DataModel
        /// </summary>
        /// <param name="sender">object that triggered the event</param>
        /// <param name="e">EventArgs</param>
        /// <status>Revised</status>
        private void PlotDocumentPlugInLoad(object sender, EventArgs e)
        {
            // The model mapping is set up before the connection events are hooked.
            PlotPlugInsHelper.Setup(Document.Connection);

            Document.Connection.ExtractBackwardAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        /// <summary>
        /// Unload the mapping for the DataModel
        /// </summary>
        /// <param name="sender">object that triggered the event</param>
        /// <param name="e">EventArgs</param>
        /// <status>Revised</status>
        private void PlotDocumentPlugInUnload(object sender, EventArgs e)
        {
            PlotPlugInsHelper.Release(Document.Connection);

            // Removing a freshly created delegate still works, because delegate equality compares
            // the target and the method.
            Document.Connection.ExtractBackwardAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);
        }

        /// <summary>
        /// EventHandler for Extract Backward
        /// </summary>
        /// <param name="sender">object that triggered the event</param>
        /// <param name="e">EventArgs</param>
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {

        }

        /// <summary>
        /// EventHandler for Cloning
        /// </summary>
        /// <param name="sender">object that triggered the event</param>
        /// <param name="e">EventArgs</param>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // This handler can only deny. It never sets Allowed to true, and a request that is
            // already denied is left as it is.
            if (!e.Allowed)
                return;

            List<Topic> topics = new List<Topic>();
            List<string> topicGuids = new List<string>();
            // The listed topic and its direct child topics are collected. A topic missing from the
            // connection is skipped.
            topicGuids.Add("679B157D-5D95-429D-A286-F64A486111AD");

            foreach (string topicGuid in topicGuids) {
                Topic topic = Document.Connection.Topics[topicGuid];
                if (topic != null) {
                    topics.Add(topic);
                    topics.AddRange( topic.ChildTopics);
                }
            }
            
            foreach(Topic topic in topics)
            {
                // Any feature class whose parent topic is one of the collected topics may not be
                // cloned.
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Is PlugIn available
        /// </summary>
        /// <status>Implemented</status>
        /// <returns>True, PlugIn is available. False otherwise.</returns>
        public override bool IsPlugInAvailable {
            get {
                // The cast throws InvalidCastException if the document connection is not the
                // provider Connection type.
                return ((Autodesk.Map.IM.Data.Provider.Connection)Document.Connection).EnterpriseMode;
            }
        }
    }

}
