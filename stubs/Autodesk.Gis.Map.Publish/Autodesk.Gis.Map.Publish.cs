// Plain stand-in for the CAD host's map publishers (Autodesk.Gis.Map.MapPublish, the older one, and
// Autodesk.Gis.Publish, the newer one), which no registry serves. Only the members that
// 059_AutodeskMapIMMapGWSWebConfigurat calls: the events a listener subscribes to and the data they hand on.
// Nothing here publishes; the host raises these events while it publishes.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Gis.Map.MapPublish
{
    public class InitialViewData
    {
        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double CurrentScale { get; set; }
    }

    public delegate void BeforePublishEventHandler(string siteUrl, string username, string path);

    public delegate string LayerToBeAddedEventHandler(string layerUrl, string layerDefinitionXml);

    public delegate void MapToBeAddedEventHandler(string mapResourceId);

    public delegate Stream WebLayoutToBeAddedEventHandler(string siteUrl, string mapResourceId, Stream appDefinition);

    public delegate void PacketAppliedEventHandler(InitialViewData initialView);

    public delegate string UpdateTemplateUrlEventHandler();

    public class MapPublisher
    {
        private static readonly MapPublisher publisher = new MapPublisher();

        public static MapPublisher GetMapPublisher() => publisher;

        public event BeforePublishEventHandler OnBeforePublish;

        public event LayerToBeAddedEventHandler OnLayerToBeAdded;

        public event MapToBeAddedEventHandler OnMapToBeAdded;

        public event WebLayoutToBeAddedEventHandler OnWebLayoutToBeAdded;

        public event PacketAppliedEventHandler OnPacketApplied;

        public event UpdateTemplateUrlEventHandler OnUpdateTemplateURL;
    }
}

namespace Autodesk.Gis.Publish
{
    public class PublishConnection
    {
        public string SiteUrl { get; set; }

        public string UserName { get; set; }
    }

    public class PublishConfiguration
    {
        public PublishConnection Connection { get; set; } = new PublishConnection();

        public string DestinationFolder { get; set; }
    }

    public class ResourceAddingEventArgs : EventArgs
    {
        public string ResourceIdWithoutSuffix { get; set; }

        public string ResourceType { get; set; }

        public string Content { get; set; }

        public bool Handled { get; set; }
    }

    public class ApplicationDefinitionTemplateQueryingEventArgs : EventArgs
    {
        public string TemplateUrl { get; set; }

        public bool Handled { get; set; }
    }

    public class PublishLog
    {
        public IList<string> WebLayoutList { get; } = new List<string>();
    }

    public class PublishCompleteEventArgs : EventArgs
    {
        public PublishLog Log { get; set; } = new PublishLog();
    }

    public class MapPublisher
    {
        public static MapPublisher Instance { get; } = new MapPublisher();

        public PublishConfiguration Configuration { get; } = new PublishConfiguration();

        public event EventHandler PublishPrepared;

        public event EventHandler<ApplicationDefinitionTemplateQueryingEventArgs> ApplicationDefinitionTemplateQuerying;

        public event EventHandler<ResourceAddingEventArgs> ResourceAdding;

        public event EventHandler<PublishCompleteEventArgs> PublishComplete;
    }
}
