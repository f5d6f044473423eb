/*
 * Declares what a web configuration engine offers: an authorization flag, the map definition and
 * initial view, layout publishing and checks, and rewriting of layer and Fusion layout XML.
 */
using Autodesk.Gis.Map.MapPublish;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration;

internal interface IWebConfigEngine
{
    bool IsAuthorized { get; }

    string MapDefinition { get; set; }

    InitialViewData InitialView { get; set; }

    void Init(string siteUrl, string username);

    bool PublishBasicWebLayout();

    void CheckMainWebLayout();

    void SetMainWebLayout();

    string ChangeLayerDefinition(string layerDefinitonXml);

    string ChangeFusionWebLayout(string appDefXml);
}
