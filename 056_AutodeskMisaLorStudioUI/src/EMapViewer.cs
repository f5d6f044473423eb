/*
 * Hosts an embedded map viewer inside a WinForms control, picking one of two viewer classes
 * registered in the system registry, or showing a localized install message when neither is
 * present. The inner viewer is created on the first Application.Idle after construction and joins
 * the control's children only when the control becomes visible. SetMap turns a site URL, map
 * resource id, center and scale into a map agent GETMAP request and hands it to the inner viewer
 * as its source; ClearMap resets it. Scale, center, extents and commands are forwarded to the
 * inner viewer, with defaults or no-ops while it is absent. Initialized is raised when setup
 * finishes on either path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.CoordinateSystems;


namespace Autodesk.MisaLor.Studio.UI
{
    [ ToolboxItem( false) ] 
    public class EMapViewer : System.Windows.Forms.UserControl, IViewer
    {
        /// <summary>
        /// Relative path of the map agent, appended after a slash to the site URL in
        /// GetMapRequestString.
        /// </summary>
        private const String MisaLorMapAgentLocation = "mapagent/mapagent.fcgi";

        /// <summary>
        /// Created on first idle only when a viewer is installed; it is null before that or when
        /// none is, which is why each member that forwards to it checks for null first.
        /// </summary>
        private EMapViewerInner eMapViewerInner1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private String mapResourceId;
        private String siteUrl;

        public event MapScaleChangedEventHandler MapScaleChanged;
        public event EventHandler Initialized;

        /// <summary>
        /// siteUrl and mapResourceId start as empty strings, so SiteUrl and MapResourceId return
        /// empty rather than null before SetMap.
        /// </summary>
        public EMapViewer()
        {
            InitializeComponent();
  
            this.siteUrl = "";
            this.mapResourceId = "";


            // See if the viewer control is installled - if not then we display a message about installing it
            // in a label control.
            if (IsInstalled)
            {
                // The Dwf Viewre functions better if it's initialized when it is parented to another winforms
                // control and the parent control has been sized.  We'll get an Idle message right after the
                // containing tab control has been fully instantiated.
                Application.Idle += new EventHandler(this.InitializeComponentOnIdle);
            }
            else
            {
                this.InitializeComponentIfNotInstalled();
            }
        }

        private bool doneInitialization = false;

        /// <summary>
        /// Unsubscribes before doing any work, and doneInitialization blocks a second run, so the
        /// inner viewer is created at most once.
        /// </summary>
        private void InitializeComponentOnIdle(object sender, EventArgs e)
        {
            Application.Idle -= new EventHandler(this.InitializeComponentOnIdle);
            if (!doneInitialization)
            {
                doneInitialization = true;
                this.InitializeComponentIfInstalled();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EMapViewer));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "EMapViewer";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        }
        #endregion
        /// <summary>
        /// The inner viewer is docked and wired for scale changes, but it is not added to Controls
        /// here; OnVisibleChanged adds it once this control is visible.
        /// </summary>
        private void InitializeComponentIfInstalled()
        {
            if ( IsADRInstalled )
            {
                this.eMapViewerInner1 = new EMapViewerInnerADR();
            }
            else
            {
                this.eMapViewerInner1 = new EMapViewerInnerADV();
            }

            this.SuspendLayout();

            // 
            // eMapViewerInner1
            // 
            eMapViewerInner1.Dock = DockStyle.Fill;
            eMapViewerInner1.Name = "eMapViewerInner1";
            eMapViewerInner1.TabIndex = 0;
            eMapViewerInner1.MapScaleChanged += new MapScaleChangedEventHandler(this.OnMapScaleChanged);
  
            this.ResumeLayout(false);

            // notify any subscribers that controls are initialized
            if( Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Fallback when no viewer is registered: a centered, docked label with a localized
        /// message. Initialized is raised here too, so setup completion is signalled on both paths.
        /// </summary>
        private void InitializeComponentIfNotInstalled()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Name = "label1";
            String text = LocalizedStrings.GetString("DwfViewer.NeedInstall");
            this.label1.Text = text;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Controls.Add(this.label1);
            this.ResumeLayout(false);

            // notify any subscribers that controls are initialized
            if( Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // for some reason when codeHtmlView that contains the control is detachedm
            // then the eMapViewerInner1 control is destroyed.  So we have to recreate the
            // control and put it back in the parent container

            if (this.Visible) 
            {
                // Before idle-time setup, or with no viewer installed, eMapViewerInner1 is null;
                // Contains(null) is false and ControlCollection.Add ignores null, so the call does
                // nothing.
                if(!this.Controls.Contains(eMapViewerInner1)) 
                {
                    this.Controls.Add(eMapViewerInner1); 
                }
            }

            base.OnVisibleChanged (e);
        }

        /// <summary>
        /// Relays the inner viewer's scale change to this control's MapScaleChanged subscribers, if
        /// any.
        /// </summary>
        private void OnMapScaleChanged(double scale)
        {
            if (this.MapScaleChanged != null)
            {
                this.MapScaleChanged(scale);
            }
        }

        internal static bool IsInstalled 
        {
            get 
            {
                return IsADVInstalled || IsADRInstalled;
            }
        }

        /// <summary>
        /// Reads the default value of the class's InprocServer32 key, the registered server file
        /// path, and reports installed only if that file exists. A missing key, a missing value or
        /// a path to a deleted file gives false; the key is closed only when it was opened.
        /// </summary>
        internal static bool IsADVInstalled 
        {
            get 
            {
                bool installed = false;
                String viewerKeyName = @"CLSID\{69BD6A6D-F788-4A34-BAE9-76AB5F69EF9D}\InprocServer32";
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(viewerKeyName);

                if (key != null) 
                {
                    String viewerDllPath = (String) key.GetValue("");
                    if (System.IO.File.Exists(viewerDllPath))
                    {
                        installed = true;
                    }
                    key.Close();
                }

                return installed;
            }
        }

        /// <summary>
        /// Same check against a different class key; InitializeComponentIfInstalled prefers this
        /// viewer when both checks pass.
        /// </summary>
        internal static bool IsADRInstalled 
        {
            get 
            {
                bool installed = false;
                String viewerKeyName = @"CLSID\{F30B44B4-3E4A-4EF2-B763-880FE746929F}\InprocServer32";
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(viewerKeyName);

                if (key != null) 
                {
                    String viewerDllPath = (String) key.GetValue("");
                    if (System.IO.File.Exists(viewerDllPath))
                    {
                        installed = true;
                    }
                    key.Close();
                }

                return installed;
            }
        }

        /// <summary>
        /// Does nothing without an inner viewer, leaving siteUrl and mapResourceId unchanged.
        /// SourcePath is cleared while hidden and set to the new request only after showing, so
        /// even the request already loaded is applied again. Showing also runs OnVisibleChanged,
        /// which re-adds the inner viewer if it is missing.
        /// </summary>
        public void SetMap( String siteUrl, String mapResourceId, Autodesk.Gis.CoordinateSystems.Point2D center, double scale, bool showLegend)
        {
            if (this.eMapViewerInner1 != null)
            {
                String mapRequest = GetMapRequestString(siteUrl, mapResourceId, center, scale);

                // Since we may set the same map (that was previously there before the clearMap)
                // We need to trick the analysis viewer control.
                this.Visible = false; 
                this.eMapViewerInner1.SourcePath = null;
                this.eMapViewerInner1.ShowLegend = showLegend;
                this.Visible = true;
                this.eMapViewerInner1.SourcePath = mapRequest;
                this.siteUrl = siteUrl;
                this.mapResourceId = mapResourceId;
            }
        }

        /// <summary>
        /// The stored URL and id are cleared even with no inner viewer. Hiding is skipped when no
        /// viewer is installed, so the install message label stays visible.
        /// </summary>
        public void ClearMap()
        {
            if (this.eMapViewerInner1 != null)
            {
                this.eMapViewerInner1.SourcePath = null; // needed for re-opening previously terminated map
            }
            this.siteUrl = "";
            this.mapResourceId = "";

            // don't try to call methods on something you know doesn't exist
            if (IsInstalled)
            {
                this.Visible = false; 
            }
        }

        [Browsable( false)]
        public String SiteUrl
        {
            get { return this.siteUrl; }
        }

        [Browsable( false)]
        public String MapResourceId
        {
            get { return this.mapResourceId; }
        }

        /// <summary>
        /// Gets the Extents of the map
        /// </summary>
        [Browsable( false)] 
        public MdfBox2D Extents
        {
            // Without an inner viewer, an all-zero box is returned.
            get
            {
                MdfBox2D ext = new MdfBox2D(0.0, 0.0, 0.0, 0.0);
                if(this.eMapViewerInner1 != null)
                {
                   ext = this.eMapViewerInner1.Extents;
                }
                return ext;
            }
        }

        [ Browsable( false),
          DefaultValue( -1.0)]
        public double MapScale
        {
            // Returns 0.0 without an inner viewer; the setter is then ignored.
            get
            {
                double scale = 0.0;
                if(this.eMapViewerInner1 != null)
                {
                    scale = this.eMapViewerInner1.MapScale;
                }
                return scale;
            }
            set
            {
                if(this.eMapViewerInner1 != null)
                {
                    this.eMapViewerInner1.MapScale = value;
                }
            }
        }

        [ Browsable( false)]
        public Point2D MapCenter
        {
            // Returns (0, 0) without an inner viewer; the setter is then ignored.
            get
            {
                Point2D center = new Point2D(0.0,0.0);
                if(this.eMapViewerInner1 != null)
                {
                    center = this.eMapViewerInner1.MapCenter;
                }
                return center;
            }
            set
            {
                if(this.eMapViewerInner1 != null)
                {
                    this.eMapViewerInner1.MapCenter = value;
                }
            }
        }

        /// <summary>
        /// Forwards the command to the inner viewer; ignored while none exists.
        /// </summary>
        public void ExecuteCommand( EMapViewerCommand command)
        {
            if (this.eMapViewerInner1 != null)
            {
                this.eMapViewerInner1.ExecuteCommand(command);
            }
        }

        /// <summary>
        /// Builds a GETMAP query for the map agent. A slash is added only if missing, so "site" and
        /// "site/" both give "site/mapagent/mapagent.fcgi". The map id is appended unchanged. A
        /// scale of zero or more adds the view center and scale as locale-independent strings,
        /// while a negative scale such as -1 omits all three. SESSION comes from the site
        /// connection, and LOCALE is the current culture's two-letter language code, for example
        /// "fr" for any French culture.
        /// </summary>
        private String GetMapRequestString(String siteUrl, String mapResourceId, Autodesk.Gis.CoordinateSystems.Point2D center, double scale)
        {
            StringBuilder sb = new StringBuilder();
            String mapAgentUrl = siteUrl.EndsWith("/") ? siteUrl : siteUrl + "/";
            mapAgentUrl += MisaLorMapAgentLocation;
            sb.Append(mapAgentUrl);
            sb.Append("?OPERATION=GETMAP");
            sb.Append("&VERSION=1.0.0");
            sb.Append("&DWFVERSION=6.01");
            sb.Append("&EMAPVERSION=1.0");
            sb.Append("&MAPDEFINITION=");
            sb.Append(mapResourceId);
            if (scale >= 0.0)
            {
                sb.Append("&SETVIEWCENTERX=");
                sb.Append(Conversion.DoubleToLocaleIndependentString(center.X));
                sb.Append("&SETVIEWCENTERY=");
                sb.Append(Conversion.DoubleToLocaleIndependentString(center.Y));
                sb.Append("&SETVIEWSCALE=");
                sb.Append(Conversion.DoubleToLocaleIndependentString(scale));
            }
            sb.Append("&SESSION=");
            sb.Append(MisaLorStudio.GetInstance().SiteConnection.SessionId);
            sb.Append("&LOCALE=");
            sb.Append(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

            return sb.ToString();
        }
}
}
