/*
 * Connects the events of two map publishers to a per-application web configuration engine.
 * RegistEvent subscribes to both the older MapPublish publisher and the newer Publish publisher,
 * and the newer publisher's events are forwarded to the same handlers. The Application setter must
 * run first: it picks or creates the engine for that application and stores it in configEngine,
 * which every handler reads. A publish runs through Init and the viewer choice, then the rewriting
 * of layer and application definitions, then the upload of the basic web layout and the update of
 * the workspace's main layout. Failures are logged as fatal and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.Gis.Map.MapPublish;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Map.GWS.WebConfiguration.Properties;
using Autodesk.Map.IM.Map.GWS.WebConfiguration.WebConfigEngine;
using Autodesk.Windows;
using Autodesk.Map.IM.Settings;
using Autodesk.Gis.Publish;


namespace Autodesk.Map.IM.Map.GWS.WebConfiguration
{
    public sealed class PublishToMisaLorListener
    {
        #region Singleton

        /// <summary>
        /// Created lazily on the first read of Instance and kept for the life of the process.
        /// </summary>
        private static PublishToMisaLorListener instance;

        public static PublishToMisaLorListener Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new PublishToMisaLorListener();
                }
                return instance;
            }
        }

        #endregion

        private readonly static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(PublishToMisaLorListener));

        /// <summary>
        /// One engine per application, so setting the Application property again reuses the cached
        /// engine; an entry is removed when its application unloads.
        /// </summary>
        private readonly HashMap<Application, IWebConfigEngine> registeredApplications = new HashMap<Application, IWebConfigEngine>();
        private WebConfigEngineFactory webConfigEngineFactory;
        private IWebConfigEngine configEngine;
        public delegate void BeforePublishHandler(string path);
        public delegate void PublishedHandler(string mapResourceId);
        /// <summary>
        /// BeforePublish receives the destination folder without trailing slashes; Published
        /// receives the recorded map definition ID.
        /// </summary>
        public event BeforePublishHandler BeforePublish;
        public event PublishedHandler Published;
        /// <summary>
        /// Returned by both template-query handlers, so both publishers get this same application
        /// definition template.
        /// </summary>
        private const string TEMPLATE_URL = "fusion/templates/misalor/TB_slate/index.html";

        private PublishToMisaLorListener()
        {
        }

        public Application Application
        {
            set
            {
                // On a cache hit the out argument makes the stored engine current, so the method
                // returns early. On a miss the out argument sets configEngine to null until the
                // new engine is assigned.
                if(registeredApplications.TryGetValue(value, out configEngine))
                {
                    return;
                }

                if(webConfigEngineFactory == null)
                {
                    webConfigEngineFactory = new WebConfigEngineFactory();
                }

                configEngine = webConfigEngineFactory.CreateWebConfigEngine(value);
                registeredApplications.Put(value, configEngine);
                // Subscribed only when the engine is first created, so the handler is attached
                // once per application.
                value.Unload += Application_Unload;
            }
        }

        private void FireBeforePublish(string path)
        {
            if(BeforePublish != null)
            {
                BeforePublish(path);
            }
        }

        private void FirePublished(string mapDefResourceId)
        {
            if(Published != null)
            {
                Published(mapDefResourceId);
            }
        }

        public void RegistEvent()
        {
            // Handlers for the older publisher take direct arguments. The newer publisher's
            // handlers below unpack their event args and forward them to the same methods.
            // UnRegistEvent detaches exactly this set.
            var advancedPublisher = Autodesk.Gis.Map.MapPublish.MapPublisher.GetMapPublisher();
            advancedPublisher.OnBeforePublish += Publisher_BeforePublish;
            advancedPublisher.OnLayerToBeAdded += Publisher_OnLayerToBeAdded;
            advancedPublisher.OnMapToBeAdded += Publisher_OnMapToBeAdded;
            advancedPublisher.OnWebLayoutToBeAdded += Publisher_OnWebLayoutToBeAdded;
            advancedPublisher.OnPacketApplied += Publisher_OnPacketApplied;
            advancedPublisher.OnUpdateTemplateURL += Publisher_OnUpdateTemplateURL;

            var newPublisher = Autodesk.Gis.Publish.MapPublisher.Instance;
            newPublisher.PublishPrepared += NewPublisher_PublishPrepared;
            newPublisher.ApplicationDefinitionTemplateQuerying += newPublisher_ApplicationDefinitionTemplateQuerying;
            newPublisher.ResourceAdding += newPublisher_ResourceAdding;
            newPublisher.PublishComplete += newPublisher_PublishComplete;
        }

        public void UnRegistEvent()
        {
            var advancedPublisher = Autodesk.Gis.Map.MapPublish.MapPublisher.GetMapPublisher();
            advancedPublisher.OnBeforePublish -= Publisher_BeforePublish;
            advancedPublisher.OnLayerToBeAdded -= Publisher_OnLayerToBeAdded;
            advancedPublisher.OnMapToBeAdded -= Publisher_OnMapToBeAdded;
            advancedPublisher.OnWebLayoutToBeAdded -= Publisher_OnWebLayoutToBeAdded;
            advancedPublisher.OnPacketApplied -= Publisher_OnPacketApplied;
            advancedPublisher.OnUpdateTemplateURL -= Publisher_OnUpdateTemplateURL;


            var newPublisher = Autodesk.Gis.Publish.MapPublisher.Instance;
            newPublisher.PublishPrepared -= NewPublisher_PublishPrepared;
            newPublisher.ApplicationDefinitionTemplateQuerying -= newPublisher_ApplicationDefinitionTemplateQuerying;
            newPublisher.ResourceAdding -= newPublisher_ResourceAdding;
            newPublisher.PublishComplete -= newPublisher_PublishComplete;
        }

        /// <summary>
        /// Maps the newer publisher's prepare event onto the shared before-publish step, taking the
        /// site URL, user and destination folder from its configuration.
        /// </summary>
        private void NewPublisher_PublishPrepared(object sender, EventArgs e)
        {
            var publisher = (Autodesk.Gis.Publish.MapPublisher)sender;
            var connection = publisher.Configuration.Connection;
            Publisher_BeforePublish(connection.SiteUrl, connection.UserName, publisher.Configuration.DestinationFolder);
        }

        /// <summary>
        /// Must run before any resource is added: Init sets the credentials and IsAuthorized, and
        /// CheckMainWebLayout records the viewer choice that SetMainWebLayout applies after
        /// publishing.
        /// </summary>
        private void Publisher_BeforePublish(string siteURL, string username, string path)
        {
            if(configEngine == null)
            {
                return;
            }

            try
            {
                configEngine.Init(siteURL, username);
                // Check if the fusion viewer is already chosen
                configEngine.CheckMainWebLayout();

                // Trailing slashes are removed, so "Folder/" reaches subscribers as "Folder".
                FireBeforePublish(path.TrimEnd('/'));
            }
            catch(System.Exception ex)
            {
                // Logged and then rethrown, so the failure still propagates to the publisher.
                logger.Fatal(Resources.Exception_InitError, ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the resource ID as name plus type suffix; for example "Lib/Roads" with type
        /// "LayerDefinition" gives "Lib/Roads.LayerDefinition". Layer content is always marked
        /// handled, even when it comes back unchanged. Map definitions only record the ID and leave
        /// the content and Handled untouched.
        /// </summary>
        void newPublisher_ResourceAdding(object sender, ResourceAddingEventArgs e)
        {
            var resourceId = string.Format("{0}.{1}", e.ResourceIdWithoutSuffix, e.ResourceType);
            if(string.Equals(e.ResourceType, "LayerDefinition", StringComparison.Ordinal))
            {
                e.Content = Publisher_OnLayerToBeAdded(resourceId, e.Content);
                e.Handled = true;
            }
            else if(string.Equals(e.ResourceType, "MapDefinition", StringComparison.Ordinal))
            {
                Publisher_OnMapToBeAdded(resourceId);
            }
            else if(string.Equals(e.ResourceType, "ApplicationDefinition", StringComparison.Ordinal) &&
                    configEngine != null && configEngine.IsAuthorized)
            {
                e.Content = configEngine.ChangeFusionWebLayout(e.Content);
                e.Handled = true;
            }
        }

        private string Publisher_OnLayerToBeAdded(string layerUrl, string layerDefinitionXml)
        {
            try
            {
                // With no engine, or an engine that is not authorised, the XML passes through
                // unchanged.
                return configEngine != null && configEngine.IsAuthorized ? configEngine.ChangeLayerDefinition(layerDefinitionXml) : layerDefinitionXml;
            }
            catch(System.Exception ex)
            {
                logger.Fatal(Resources.Exception_LayerPublishError, ex);
                throw;
            }
        }

        private void Publisher_OnMapToBeAdded(string mapResourceId)
        {
            try
            {
                if(configEngine != null && configEngine.IsAuthorized)
                {
                    // Stored for PublishBasicWebLayout and SetMainWebLayout, which derive web
                    // layout IDs from it; if several maps are added, the last one wins.
                    configEngine.MapDefinition = mapResourceId;
                }
            }
            catch(System.Exception ex)
            {
                logger.Fatal(Resources.Exception_LayoutPublishError, ex);
                throw;
            }
        }

        /// <summary>
        /// Path for the older publisher: the incoming stream is read as UTF-8 and closed here, and
        /// a new stream carrying the rewritten XML is returned in its place.
        /// </summary>
        private Stream Publisher_OnWebLayoutToBeAdded(string siteUrl, string mapResourceId, Stream appDefinition)
        {
            if(configEngine == null || !configEngine.IsAuthorized)
            {
                return appDefinition;
            }

            try
            {
                var reader = new StreamReader(appDefinition, Encoding.UTF8);
                var appDefXml = reader.ReadToEnd();
                appDefinition.Close();

                appDefXml = configEngine.ChangeFusionWebLayout(appDefXml);

                var result = new MemoryStream();
                var data = Encoding.UTF8.GetBytes(appDefXml);
                result.Write(data, 0, data.Length);
                result.Flush();
                // Rewound so the caller reads the new stream from the start.
                result.Position = 0;

                return result;
            }
            catch(System.Exception ex)
            {
                logger.Fatal(Resources.Exception_LayoutPublishError, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the post-publish step only when the publish log lists at least one web layout. It
        /// passes the engine's own InitialView, captured earlier by ChangeFusionWebLayout, so the
        /// assignment inside Publisher_OnPacketApplied keeps that value.
        /// </summary>
        void newPublisher_PublishComplete(object sender, PublishCompleteEventArgs e)
        {
            if(configEngine == null || !configEngine.IsAuthorized)
            {
                return;
            }

            var log = e.Log;
            var webLayoutList = new List<string>(log.WebLayoutList);

            if(webLayoutList.Count != 0)
            {
                Publisher_OnPacketApplied(configEngine.InitialView);
            }
        }

        /// <summary>
        /// Runs in two stages with separate log messages. The first stage uploads the basic web
        /// layout; the second sets the workspace's main layout and raises Published. Both stages
        /// rethrow, so a failure in the first stage skips the second.
        /// </summary>
        private void Publisher_OnPacketApplied(InitialViewData initialView)
        {
            if(configEngine == null || !configEngine.IsAuthorized)
            {
                return;
            }

            try
            {
                configEngine.InitialView = initialView;
                configEngine.PublishBasicWebLayout();
            }
            catch(System.Exception ex)
            {
                logger.Fatal(Resources.Exception_LayoutPublishError, ex);
                throw;
            }

            try
            {
                configEngine.SetMainWebLayout();
                FirePublished(configEngine.MapDefinition);
            }
            catch(System.Exception ex)
            {
                logger.Fatal(Resources.Exception_PostPublishError, ex);
                throw;
            }
        }

        /// <summary>
        /// Drops the cached engine for the application that is unloading.
        /// </summary>
        private void Application_Unload(object sender, EventArgs e)
        {
            var application = sender as Application;

            // Avoid unnecessary getting the reference of the property
            if(application == null)
            {
                return;
            }

            if(registeredApplications == null)
            {
                return;
            }

            if(!registeredApplications.ContainsKey(application))
            {
                return;
            }                        

            registeredApplications.Remove(application);
        }

        /// <summary>
        /// Supplies TEMPLATE_URL and marks the query handled.
        /// </summary>
        void newPublisher_ApplicationDefinitionTemplateQuerying(object sender, 
            ApplicationDefinitionTemplateQueryingEventArgs e)
        {
            e.TemplateUrl = TEMPLATE_URL;
            e.Handled = true;
        }

        string Publisher_OnUpdateTemplateURL()
        {
            return TEMPLATE_URL;
        }
    }
}
