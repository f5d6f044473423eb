/*
 * Does the per-application work behind publishing. It checks credentials against the application's
 * Web settings, asks which viewer should become the workspace's main web layout, adds property
 * mappings to layer definitions, rewrites application definitions, and uploads a basic web layout
 * over HTTP. Init must be called first: it clears the recorded map definition and sets siteUrl,
 * the credentials and IsAuthorized, which the other public methods check. CheckMainWebLayout
 * stores the dialog choice in viewerChosen for SetMainWebLayout. MapDefinition and InitialView are
 * filled during publishing and read by PublishBasicWebLayout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Autodesk.Gis.Map.MapPublish;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Map.GWS.WebConfiguration.Properties;
using Autodesk.Windows;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration.WebConfigEngine
{
    internal class CommonWebConfigEngine : IWebConfigEngine
    {
        private readonly Application application;

        /// <summary>
        /// Keys under the Web settings section that hold the stored credentials, with constant
        /// fallbacks when a key is not set.
        /// </summary>
        private const string SETTING_THEMA = "Web";
        private const string MG_USERNAME = "MGUsername";
        private const string MG_PASSWORD = "MGPassword";
        private const string DEFAULT_ADMIN = "Administrator";
        private const string DEFAULT_ADMIN_PWD = "admin";

        /// <summary>
        /// Set only by an Init that succeeds; left empty after an Init that is declined.
        /// </summary>
        private string siteUrl;
        private string username;
        private string password;

        /// <summary>
        /// If the user has selected the AJAX viewer
        /// </summary>
        private const int BUTTON_ID_BASIC_WEBLAYOUT = 1001;
        /// <summary>
        /// If the user has chosen the Fusion viewer
        /// </summary>
        private const int BUTTON_ID_FUSION_WEBLAYOUT = 1002;
        /// <summary>
        /// If the user has selected neither viewer
        /// </summary>
        private const int BUTTON_ID_NO_THANKS = 1003;
        /// <summary>
        /// Values written to the workspace's WebViewerMode by SetMainWebLayout.
        /// </summary>
        private const int AJAX_VIEWER_MODE = 0;
        private const int FUSION_VIEWER_MODE = 2;

        /// <summary>
        /// Holds a button ID from CheckMainWebLayout. It is reset to the no-thanks ID at the start
        /// of each check, so any early return there makes SetMainWebLayout do nothing.
        /// </summary>
        private int viewerChosen;

        public CommonWebConfigEngine(Application application)
        {
            if(application == null)
            {
                throw new ArgumentNullException("application");
            }

            this.application = application;
        }

        public virtual void Init(string siteUrl, string username)
        {
            if(string.IsNullOrEmpty(siteUrl))
            {
                throw new ArgumentNullException("siteUrl");
            }

            if(string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username");
            }

            // Trailing slashes are removed so that appending "/mapagent/mapagent.fcgi" does not
            // produce a double slash.
            siteUrl = siteUrl.TrimEnd('/');

            // Clear all the old version
            MapDefinition = string.Empty;

            // Old values are cleared before the prompt, so a declined confirmation leaves no
            // credentials from an earlier publish.
            this.siteUrl = string.Empty;
            this.username = string.Empty;
            password = string.Empty;

            // Get current username and password from .ini (the machine-wide setting: 015's Dependency has no InstallDependent)
            var themeUsername = application.Settings.ReadString(SETTING_THEMA, MG_USERNAME, Dependency.CurrentMachine, DEFAULT_ADMIN);
            var themePassword = application.Settings.ReadString(SETTING_THEMA, MG_PASSWORD, Dependency.CurrentMachine, DEFAULT_ADMIN_PWD);
            // The publisher's user is compared with the stored one, and a mismatch needs
            // confirmation. On Yes, the stored settings' username and password are used, not the
            // publisher's; any other answer leaves the engine unauthorised.
            if(username != themeUsername)
            {
                var result = Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Resources.TaskDialogTitle_ConfirmUser,
                    Resources.TaskDialogMainInstruction_ConfirmUser,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.Yes | Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.No,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Warning,
                    Resources.TaskDialogDetail_ConfirmUser,
                    false);
                if(result != Autodesk.Map.IM.Forms.Desktop.TaskDialogResult.Yes)
                {
                    IsAuthorized = false;
                    return;
                }
            }

            this.siteUrl = siteUrl;
            this.username = themeUsername;
            password = themePassword;

            IsAuthorized = true;
        }

        /// <summary>
        /// Builds and uploads a .WebLayout next to the map definition. For example,
        /// "Lib/Maps/City.MapDefinition" splits at the last '/' into "Lib/Maps" and
        /// "City.MapDefinition". The extension is then replaced to give "City.WebLayout", which is
        /// uploaded as "Lib/Maps/City.WebLayout". MapDefinition must contain a '/' and a '.' in its
        /// file part, or Substring throws.
        /// </summary>
        public virtual bool PublishBasicWebLayout()
        {
            if(!IsAuthorized)
            {
                return false;
            }

            var index = MapDefinition.LastIndexOf('/');
            var parent = MapDefinition.Substring(0, index);
            var filename = MapDefinition.Substring(index + 1);

            index = filename.LastIndexOf('.');
            filename = filename.Substring(0, index) + ".WebLayout";

            // The template file in the application's bin folder is used as a format string, with
            // the map definition ID as argument 0 and the InitialView block as argument 1.
            var editableWebLayoutFullPath = Path.Combine(application.BinDirectory, "BaseWebLayoutTemplate.weblayout");

            var initialViewConfig = string.Empty;
            // Without a captured InitialView the block is an empty string.
            if(InitialView != null)
            {
                initialViewConfig = string.Format(@"
    <InitialView>
      <CenterX>{0}</CenterX> 
      <CenterY>{1}</CenterY> 
      <Scale>{2}</Scale> 
    </InitialView>", InitialView.CenterX, InitialView.CenterY, InitialView.CurrentScale);
            }

            // Returns SendFile's result, which is true only when the server answers with an empty
            // body.
            return SendFile(WebLayoutGenerator.GenerateBasicWebLayout(editableWebLayoutFullPath, MapDefinition, initialViewConfig),
                string.Format("{0}/{1}", parent, filename),
                filename);
        }

        /// <summary>
        /// Nothing is asked when the engine is not authorised, when there is no workspace, or when
        /// the workspace's web layout already exists on the server; non-admins get a warning
        /// instead of the question.
        /// </summary>
        public virtual void CheckMainWebLayout()
        {
            viewerChosen = BUTTON_ID_NO_THANKS;

            if(!IsAuthorized)
            {
                return;
            }

            if(application.Workspace == null)
            {
                return;
            }

            var webLayoutResouceID = application.Workspace.WebLayout;

            // If alreay exist the .WebLayout, then no more needs to be done
            if(ExistsFile(webLayoutResouceID))
            {
                return;
            }

            // Ignore the ApplicationDefinition question if the current user don't always have the right 
            // to set the weblayout, like guest
            if(application.User == null || !application.User.IsAdmin)
            {
                // Non-admins only see a notice and viewerChosen stays at no-thanks, which matches
                // the admin check in SetMainWebLayout.
                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Resources.TaskDialogMainInstruction_NotAdmin,
                    Resources.TaskDialogTitle_NotAdmin,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.OK,
                    Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Warning,
                    Resources.TaskDialogMainDetail_NotAdmin,
                    false);
                return;
            }

            // Note: This must use TaskDialog from Autodesk.Windows - Forms.Desktop.TaskDialog has a bug that means the buttons don't location correctly when in UseCommandLinks mode
            var taskDialog = new Autodesk.Windows.TaskDialog
            {
                AllowDialogCancellation = true,
                WindowTitle = Resources.TaskDialogTitle_SetWebLayout,
                MainInstruction = Resources.TaskDialogMainInstruction_SetWebLayout,
                CommonButtons = Autodesk.Windows.TaskDialogCommonButtons.Cancel,
                MainIcon = Autodesk.Windows.TaskDialogIcon.Warning,
                UseCommandLinks = true
            };
            taskDialog.Buttons.Add(new Autodesk.Windows.TaskDialogButton(BUTTON_ID_BASIC_WEBLAYOUT, Resources.TaskDialogButtonText_BasicWebLayout));
            taskDialog.Buttons.Add(new Autodesk.Windows.TaskDialogButton(BUTTON_ID_FUSION_WEBLAYOUT, Resources.TaskDialogButtonText_FlexibleWebLayout));
            taskDialog.Buttons.Add(new Autodesk.Windows.TaskDialogButton(BUTTON_ID_NO_THANKS, Resources.TaskDialogButtonText_Neither));

            // Stores the ID returned by the dialog for SetMainWebLayout.
            viewerChosen = taskDialog.Show();
        }

        /// <summary>
        /// Returns the input unchanged unless the layer names a document and feature pair and at
        /// least one new property mapping was inserted; only then is the edited XML returned.
        /// </summary>
        public virtual string ChangeLayerDefinition(string layerDefinitonXml)
        {
             if(string.IsNullOrEmpty(layerDefinitonXml))
            {
                throw new ArgumentNullException("layerDefinitonXml");
            }

            if(!IsAuthorized)
            {
                return layerDefinitonXml;
            }

            var layerDefinition = new LayerDefinition(layerDefinitonXml);
            if(string.IsNullOrEmpty(layerDefinition.DocumentName) || string.IsNullOrEmpty(layerDefinition.FeatureName))
            {
                return layerDefinitonXml;
            }

            var properties = GetPropertiesToBeAdded(layerDefinition.DocumentName, layerDefinition.FeatureName);
            if(!layerDefinition.AddPropertyMapping(properties))
            {
                return layerDefinitonXml;
            }

            return layerDefinition.GetDefinition();
        }

        /// <summary>
        /// Captures InitialView from the incoming definition, for PublishBasicWebLayout to use
        /// later, before returning the fixed definition.
        /// </summary>
        public virtual string ChangeFusionWebLayout(string appDefXml)
        {
            if(!IsAuthorized)
            {
                return appDefXml;
            }

            var appDefinition = new ApplicationDefinition(appDefXml);
            InitialView = appDefinition.InitialView;
            appDefinition.Fix();
            return appDefinition.GetDefinition();
        }

        /// <summary>
        /// Points the workspace at the layout type the user picked and saves it with Update; any
        /// other viewerChosen value, including the no-thanks default, changes nothing. The resource
        /// ID is derived from MapDefinition, so that must still hold the published map.
        /// </summary>
        public virtual void SetMainWebLayout()
        {
            if(application.User == null || !application.User.IsAdmin)
            {
                return;
            }

            switch(viewerChosen)
            {
                case BUTTON_ID_BASIC_WEBLAYOUT:
                    application.Workspace.WebLayout = GetWebLayoutResourceId(false);
                    application.Workspace.WebViewerMode = AJAX_VIEWER_MODE;
                    application.Workspace.Update();
                    break;
                case BUTTON_ID_FUSION_WEBLAYOUT:
                    application.Workspace.WebLayout = GetWebLayoutResourceId(true);
                    application.Workspace.WebViewerMode = FUSION_VIEWER_MODE;
                    application.Workspace.Update();
                    break;
            }
        }

        #region Accessories

        /// <summary>
        /// The private setter means only Init changes it.
        /// </summary>
        public virtual bool IsAuthorized { get; private set; }

        public virtual string MapDefinition { get; set; }

        public InitialViewData InitialView { get; set; }

        /// <summary>
        /// Finds the feature class behind a layer. If the name is not found directly, the text from
        /// the last "_CALCPROP" onward is cut and the lookup is tried again, so "PARCEL_CALCPROP"
        /// becomes "PARCEL". A missing workspace, document, connection or class gives an empty
        /// dictionary, and AddPropertyMapping then reports no change.
        /// </summary>
        private Dictionary<string, string> GetPropertiesToBeAdded(string documentName, string featureName)
        {
            // Get current workspace
            if(application.Workspace == null || !application.Workspace.Documents.Contains(documentName))
            {
                return new Dictionary<string, string>();
            }

            // Get current document
            var document = application.Workspace.Documents[documentName];
            if(document.TBConnection == null)
            {
                return new Dictionary<string, string>();
            }

            // Get current featureclass
            var featureClass = document.TBConnection.FeatureClasses[featureName];
            if(featureClass == null)
            {
                var calcpropIndex = featureName.LastIndexOf("_CALCPROP", StringComparison.Ordinal);
                // The index must be greater than zero, so a name that starts with the suffix is
                // not reduced to an empty string.
                if(calcpropIndex > 0)
                {
                    featureName = featureName.Substring(0, calcpropIndex);
                }
                featureClass = document.TBConnection.FeatureClasses[featureName];
                if(featureClass == null)
                {
                    return new Dictionary<string, string>();
                }
            }

            // Generate properties
            return GetPropertiesToBeAdded(featureClass);
        }

        /// <summary>
        /// Scans the representation for {name} placeholders and maps each simple attribute name to
        /// its caption. For example, "{ID} - {Owner.Name}" yields ID only, because names containing
        /// '.', '[', ']' or ':' are skipped; names the class lacks are skipped too. A backslash
        /// escapes the next character: outside braces it is dropped, inside braces it is kept as
        /// text.
        /// </summary>
        private Dictionary<string, string> GetPropertiesToBeAdded(FeatureClass featureClass)
        {
            var result = new Dictionary<string, string>();
            var representation = featureClass.Representation;
            if(string.IsNullOrEmpty(representation))
            {
                representation = FeatureClass.DefaultRepresentation;
            }

            if(string.IsNullOrEmpty(representation))
            {
                return result;
            }

            var escaped = false;
            StringBuilder buffer = null;
            foreach(var c in representation)
            {
                if(escaped)
                {
                    if(buffer != null)
                    {
                        buffer.Append(c);
                    }
                    escaped = false;
                    continue;
                }

                switch(c)
                {
                    case '\\':
                        escaped = true;
                        break;
                    // A '{' inside an open placeholder, or a '}' with no open placeholder, stops
                    // parsing and returns what was found so far.
                    case '{':
                        if(buffer != null)
                        {
                            return result;
                        }
                        buffer = new StringBuilder();
                        break;
                    case '}':
                        if(buffer == null)
                        {
                            return result;
                        }
                        var attrName = buffer.ToString();
                        if(-1 == attrName.IndexOf('.')
                            && -1 == attrName.IndexOf('[')
                            && -1 == attrName.IndexOf(']')
                            && -1 == attrName.IndexOf(':'))
                        {
                            var attr = featureClass.Attributes[attrName];
                            if(attr != null)
                            {
                                // Keyed by attribute name, so a repeated placeholder gives one
                                // entry.
                                result[attr.Name] = attr.Caption;
                            }
                        }
                        buffer = null;
                        break;
                    default:
                        if(buffer != null)
                        {
                            buffer.Append(c);
                        }
                        break;
                }
            }
            // An unclosed placeholder at the end of the string is ignored.
            return result;
        }

        /// <summary>
        /// Uploads content with a SETRESOURCE multipart POST, authenticated with the stored
        /// credentials; the boundary is built from the current tick count in hex. Returns false
        /// when there is no response stream or the response has any body, and true for an empty
        /// body. HTTP and network errors are thrown to the caller.
        /// </summary>
        private bool SendFile(string content, string filepathOnServer, string filenameOnLocal)
        {
            var boundary = "----------" + DateTime.Now.Ticks.ToString("x");

            // The endpoint is built from siteUrl, which is set only by an Init that succeeds.
            var httpReq = (HttpWebRequest)WebRequest.Create(siteUrl + "/mapagent/mapagent.fcgi");
            httpReq.Credentials = new NetworkCredential(username, password);
            httpReq.Method = "POST";
            httpReq.ContentType = "multipart/form-data; boundary=" + boundary;

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.Append("Content-Disposition: form-data; name=\"OPERATION\"\r\n\r\nSETRESOURCE\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.Append("Content-Disposition: form-data; name=\"VERSION\"\r\n\r\n1.0.0\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.Append("Content-Disposition: form-data; name=\"LOCALE\"\r\n\r\nen\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.Append("Content-Disposition: form-data; name=\"CLIENTAGENT\"\r\n\r\nMisaLor Developer\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.Append("Content-Disposition: form-data; name=\"RESOURCEID\"\r\n\r\n").Append(filepathOnServer).Append("\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");
            stringBuilder.AppendFormat("Content-Disposition: form-data; name=\"CONTENT\"; filename=\"{0}\"\r\nContent-Type: application/octet-stream\r\n\r\n", filenameOnLocal).Append(content).Append("\r\n");
            stringBuilder.Append("--").Append(boundary).Append("\r\n");

            var total = Encoding.UTF8.GetBytes(stringBuilder.ToString());
            // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII content
            // is sized to match the bytes written.
            httpReq.ContentLength = total.Length;

            using(var stream = httpReq.GetRequestStream())
            {
                stream.Write(total, 0, total.Length);
            }

            using(var httpResp = (HttpWebResponse)httpReq.GetResponse())
            {
                using(var stream = httpResp.GetResponseStream())
                {
                    if(stream == null)
                    {
                        return false;
                    }
                    using(var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        var responseXml = reader.ReadToEnd();
                        if(!string.IsNullOrEmpty(responseXml))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Asks the server with a RESOURCEEXISTS request whether a resource is present. Only a
        /// response that parses as false returns false. "True", any non-boolean text, a missing
        /// stream and any exception all count as existing. An empty ID returns false without
        /// sending a request.
        /// </summary>
        private bool ExistsFile(string filename)
        {
            if(string.IsNullOrEmpty(filename))
            {
                return false;
            }

            try
            {
                var boundary = "----------" + DateTime.Now.Ticks.ToString("x");

                var httpReq = (HttpWebRequest)WebRequest.Create(siteUrl + "/mapagent/mapagent.fcgi");
                httpReq.Credentials = new NetworkCredential(username, password);
                httpReq.Method = "POST";
                httpReq.ContentType = "multipart/form-data; boundary=" + boundary;

                var stringBuilder = new StringBuilder();
                stringBuilder.Append("--").Append(boundary).Append("\r\n");
                stringBuilder.Append("Content-Disposition: form-data; name=\"OPERATION\"\r\n\r\nRESOURCEEXISTS\r\n");
                stringBuilder.Append("--").Append(boundary).Append("\r\n");
                stringBuilder.Append("Content-Disposition: form-data; name=\"VERSION\"\r\n\r\n1.0.0\r\n");
                stringBuilder.Append("--").Append(boundary).Append("\r\n");
                stringBuilder.Append("Content-Disposition: form-data; name=\"LOCALE\"\r\n\r\nen\r\n");
                stringBuilder.Append("--").Append(boundary).Append("\r\n");
                stringBuilder.Append("Content-Disposition: form-data; name=\"CLIENTAGENT\"\r\n\r\nMisaLor Developer\r\n");
                stringBuilder.Append("--").Append(boundary).Append("\r\n");
                stringBuilder.Append("Content-Disposition: form-data; name=\"RESOURCEID\"\r\n\r\n").Append(filename).Append("\r\n");
                stringBuilder.Append("--").Append(boundary).Append("\r\n");

                var total = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                httpReq.ContentLength = total.Length;

                var requestStream = httpReq.GetRequestStream();
                requestStream.Write(total, 0, total.Length);
                requestStream.Close();

                using(var httpResp = (HttpWebResponse)httpReq.GetResponse())
                {
                    using(var stream = httpResp.GetResponseStream())
                    {
                        if(stream != null)
                        {
                            using(var reader = new StreamReader(stream, Encoding.UTF8))
                            {
                                var responseXml = reader.ReadToEnd();
                                bool result;
                                var isBoolean = bool.TryParse(responseXml, out result);
                                // TryParse leaves result false when it fails, so !isBoolean is
                                // what makes unparseable answers count as existing.
                                return result || !isBoolean;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any error counts as existing, which makes CheckMainWebLayout skip the viewer
                // prompt.
                return true;
            }

            return true;
        }

        /// <summary>
        /// Swaps the map definition's extension, so "Lib/City.MapDefinition" becomes
        /// "Lib/City.ApplicationDefinition" or "Lib/City.WebLayout". An empty MapDefinition gives
        /// an empty ID; one without a '.' makes Substring throw.
        /// </summary>
        private string GetWebLayoutResourceId(bool isFlexible)
        {
            if(string.IsNullOrEmpty(MapDefinition))
            {
                return string.Empty;
            }

            var index = MapDefinition.LastIndexOf('.');
            var result = MapDefinition.Substring(0, index) + (isFlexible ? ".ApplicationDefinition" : ".WebLayout");
            return result;
        }

        #endregion _Accessories
    }
}
