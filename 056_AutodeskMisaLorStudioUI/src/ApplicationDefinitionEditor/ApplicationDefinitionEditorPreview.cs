/*
 * Previews an application definition by saving it into a temporary session resource and loading
 * that resource through its template page in an embedded WebBrowser. The control listens for
 * changes to the editor's definition and for session changes, but only marks itself modified and
 * tints the refresh button; the page reloads only when the button is clicked. The control is
 * exposed to page script, so injected scripts can report numbers back through
 * SetScriptReturnDouble. MapScale and MapCenter use this by resetting the shared
 * scriptReturnDouble field, running a script and then reading the field. The process-wide
 * unhandled exception filter is read in the constructor and put back after each navigation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using System.ComponentModel.Design;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.Gis;
using Autodesk.Gis.CoordinateSystems;
using System.Runtime.InteropServices;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// A Windows Forms user control that provides a preview for Application Definitions.
    /// </summary>
    [ToolboxItem(true)]
    public partial class ApplicationDefinitionEditorPreview : UserControl
    {
        /// <summary>
        /// The filter is handled as a pointer-sized value. The call returns the filter that was
        /// installed before it.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr SetUnhandledExceptionFilter(IntPtr lpTopLevelExceptionFilter);

        /// <summary>
        /// Session resource that the current definition is saved into for previewing. It is cleared
        /// on session change so that RefreshBrowser creates a new one in the new session.
        /// </summary>
        private ApplicationDefinitionInfo temporaryApplicationDefinitionResource;

        /// <summary>
        /// The current URL in the webbrowser
        /// </summary>
        private string previewURL;

        /// <summary>
        /// This boolean records whether the preview needs to be updated or not
        /// </summary>
        private bool applicationDefinitionModified;

        /// <summary>
        /// The -1.0 default is what the page reports when it runs the script but has no 'Map'
        /// widget. MapScale returns 0.0 only when the script cannot run at all.
        /// </summary>
        private static string SCRIPT_GET_SCALE = CreateScript("getScale()", "-1.0");

        private static string SCRIPT_CENTERX = CreateScript("getCurrentCenter().x", "0.0");
        private static string SCRIPT_CENTERY = CreateScript("getCurrentCenter().y", "0.0");

        /// <summary>
        /// Shared between ScriptReturnDouble and SetScriptReturnDouble. Each reader resets it to
        /// 0.0 before running a script and reads it right after ExecScript returns, so the page's
        /// callback must have run by then.
        /// </summary>
        private double scriptReturnDouble = 0.0;

        /// <summary>
        /// Filter that was installed when the control was built; webBrowser1_Navigated restores it.
        /// </summary>
        private IntPtr originalFilter = IntPtr.Zero;

        /// <summary>
        /// Builds a script that starts with defaultValue, replaces it with mapWidget.method when
        /// the Fusion 'Map' widget exists, and passes the result to window.external. For example,
        /// ("getScale()", "-1.0") yields "var value = -1.0;... value = mapWidget.getScale();...".
        /// method is spliced in raw, so it must be a valid expression after "mapWidget.".
        /// </summary>
        private static string CreateScript(string method, string defaultValue)
        {
            return "var value = " + defaultValue + ";" +
                    "var mapWidget = Fusion.getWidgetById('Map');" +
                    "if(mapWidget){"+
                    "    value = mapWidget."+method+";"+
                    "}"+
                    "window.external.SetScriptReturnDouble(value);";
        }
        /// <summary>
        /// Gets or sets the ApplicationDefinitionEditor associated with this preview.
        /// </summary>
        public ApplicationDefinitionEditor ApplicationDefinitionEditor
        {
            get
            {
                return applicationDefinitionEditor;
            }
            set
            {
                // Acts only on a real change: unhooks the old definition's events, hooks the new
                // one's and marks the preview stale. The editor's ApplicationDefinition is
                // dereferenced directly, so it must already be set when an editor is assigned.
                if (applicationDefinitionEditor != value)
                {

                    applicationDefinitionModified = true;

                    if (applicationDefinitionEditor != null)
                    {
                        applicationDefinitionEditor.ApplicationDefinition.PropertyChanged -= applicationDefinition_PropertyChanged;
                        applicationDefinitionEditor.ApplicationDefinition.ChildCollectionChanged -= applicationDefinition_CollectionChanged;
                    }

                    applicationDefinitionEditor = value;

                    if (applicationDefinitionEditor != null)
                    {
                        applicationDefinitionEditor.ApplicationDefinition.PropertyChanged += applicationDefinition_PropertyChanged;
                        applicationDefinitionEditor.ApplicationDefinition.ChildCollectionChanged += applicationDefinition_CollectionChanged;
                    }

                    this.UpdateUI();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationDefinitionEditorPreview"/> class.
        /// </summary>
        public ApplicationDefinitionEditorPreview()
        {
            InitializeComponent();

            // Setting the filter returns the one it replaced. Reinstalling that filter on the next
            // line leaves the process unchanged while recording the current filter.
            originalFilter = SetUnhandledExceptionFilter(IntPtr.Zero);
            SetUnhandledExceptionFilter(originalFilter);
            // Lets page script reach this control's public members through window.external, which
            // is how SetScriptReturnDouble is called.
            webBrowser.ObjectForScripting = this;

            if (MisaLorStudio.GetInstance() != null)
            {
                MisaLorStudio.GetInstance().SiteConnection.SessionChanged += new EventHandler(SiteConnection_SessionChanged);
            }
        }

        /// <summary>
        /// The temporary resource belongs to the old session, so it is dropped and the preview is
        /// marked stale.
        /// </summary>
        private void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            temporaryApplicationDefinitionResource = null;

            applicationDefinitionModified = true;
            UpdateUI();
        }

        /// <summary>
        /// Gets the current map scale.
        /// </summary>
        public double MapScale
        {
            get
            {
                double mapScale = 0.0;

                // A null previewURL means nothing has been navigated yet, so no script is run.
                if (previewURL == null)
                {
                    return mapScale;
                }

                string sScale = SCRIPT_GET_SCALE;
                ScriptReturnDouble = 0.0;
                // success only means the script ran without an exception. A page without a Map
                // widget still succeeds and yields -1.0.
                bool success = ExecScript(sScale);
                if (success)
                {
                    mapScale = ScriptReturnDouble;
                }

                return mapScale;
            }
        }

        /// <summary>
        /// Gets the current map center.
        /// </summary>
        public Point2D MapCenter
        {
            get
            {
                Point2D mapCenter = new Point2D(0.0, 0.0);

                if (previewURL == null)
                {
                    return mapCenter;
                }

                double x = 0.0;
                double y = 0.0;

                string sCenterX = SCRIPT_CENTERX;
                ScriptReturnDouble = 0.0;
                // Each coordinate needs its own script run with the shared field reset first. The
                // point is returned only when both runs succeed; otherwise the result is (0, 0).
                bool successX = ExecScript(sCenterX);
                x = ScriptReturnDouble;

                string sCenterY = SCRIPT_CENTERY;
                ScriptReturnDouble = 0.0;
                bool successY = ExecScript(sCenterY);
                y = ScriptReturnDouble;

                if (successX && successY)
                {
                    mapCenter = new Point2D(x, y);
                }

                return mapCenter;
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid; it is the holder that scripts write into.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0.0)]
        public double ScriptReturnDouble
        {
            get
            {
                return this.scriptReturnDouble;
            }
            set
            {
                this.scriptReturnDouble = value;
            }
        }

        /// <summary>
        /// Called from page script as window.external.SetScriptReturnDouble(value). R8 marshals the
        /// script number as an 8-byte double.
        /// </summary>
        public void SetScriptReturnDouble([MarshalAs(UnmanagedType.R8)]double d)
        {
            this.scriptReturnDouble = d;
        }

        /// <summary>
        /// Returns false when no document is loaded or when the cast to IHTMLWindow2 or execScript
        /// throws. The script runs as JavaScript in the page's window.
        /// </summary>
        private bool ExecScript(string script)
        {
            HtmlDocument doc = this.webBrowser.Document;
            if (doc == null)
            {
                return false;
            }

            bool success = true;
            try
            {
                mshtml.IHTMLWindow2 w = (mshtml.IHTMLWindow2)webBrowser.Document.Window.DomWindow;
                w.execScript(script, "JavaScript");
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Refreshes the web browser control.
        /// </summary>
        private void RefreshBrowser()
        {
            if (temporaryApplicationDefinitionResource != null)
            {
                try
                {
                    // Opening the resource into a throwaway stream checks that it is still
                    // readable. Any exception discards it so that a new one is created below.
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    temporaryApplicationDefinitionResource.Open(stream);
                }
                catch (Exception)
                {
                    // if something is wrong with the resource, create a new one
                    temporaryApplicationDefinitionResource = null;
                }
            }

            if (temporaryApplicationDefinitionResource == null)
            {
                SiteConnection connection = MisaLorStudio.GetInstance().SiteConnection;
                temporaryApplicationDefinitionResource = connection.NewSessionResourceInfo(ResourceType.ApplicationDefinition) as ApplicationDefinitionInfo;
                // A new resource holds nothing yet, so the definition must be saved into it even
                // if no edit was made.
                applicationDefinitionModified = true;
            }

            if (applicationDefinitionModified)
            {
                try
                {
                    // On failure the message is shown and the method returns before navigating.
                    // applicationDefinitionModified stays true, so the button remains tinted.
                    applicationDefinitionEditor.SaveApplicationDefinition(temporaryApplicationDefinitionResource);
                    applicationDefinitionModified = false;
                }
                catch (Exception ex)
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, ex.Message);
                    return;
                }
            }

            string templateUrl = applicationDefinitionEditor.ApplicationDefinition.TemplateUrl;
            // With an empty template URL nothing is loaded, but the button tint is still
            // refreshed.
            if (templateUrl != null && templateUrl.Length > 0)
            {
                templateUrl = ApplicationDefinitionEditor.GetAbsoluteUrl(MisaLorStudio.GetInstance().SiteConnection.SiteUrl + "/", templateUrl);

                // Query carries the URL-encoded resource string, the session ID and the two-letter
                // UI language (for example "en"). When the resource and session are unchanged, the
                // URL is the same and Refresh reloads the page so the newly saved content appears.
                string newPreviewURL = templateUrl + "?ApplicationDefinition=" + System.Web.HttpUtility.UrlEncode(temporaryApplicationDefinitionResource.ToString()) + "&SESSION=" + MisaLorStudio.GetInstance().SiteConnection.SessionId + "&LOCALE=" + System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                if (this.previewURL != newPreviewURL)
                {
                    this.previewURL = newPreviewURL;
                    webBrowser.Navigate(previewURL);
                }
                else
                {
                    webBrowser.Refresh();
                }
            }
            UpdateUI();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the applicationDefinition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ApplicationDefinitionObjectPropertyChangeEventArgs"/> instance containing the event data.</param>
        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // just assume that something has been modified

            applicationDefinitionModified = true;

            UpdateUI();
        }

        private void applicationDefinition_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            // just assume that something has been modified
            
            applicationDefinitionModified = true;

            UpdateUI();
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        private void UpdateUI()
        {
            // The orange tint (255, 195, 95) signals that edits exist which the preview does not
            // show yet; white means it is current or there is nothing to preview.
            if (applicationDefinitionEditor != null &&
                applicationDefinitionEditor.ApplicationDefinition != null &&
                applicationDefinitionModified)
            {
                refreshButton.BackColor = Color.FromArgb(255, 195, 95);
            }
            else
            {
                refreshButton.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Called by the parent application definition editor when a new application definition is opened.
        /// </summary>
        internal void OnOpenApplicationDefinition()
        {
            UpdateUI();
        }

        /// <summary>
        /// Called by the parent property editor when an application definition is saved.
        /// </summary>
        /// <param name="resourceInfo">The new resource info of the newly saved application definition.</param>
        internal void OnSaveApplicationDefinition(ResourceInfo resourceInfo)
        {
            if (resourceInfo == null)
            {
                ApplicationDefinitionEditor editor = ResourceControl.FindResourceControl(this) as ApplicationDefinitionEditor;
                if (editor != null)
                {
                    resourceInfo = editor.ResourceInfo;
                }
            }
            // Recomputes the refresh button's tint after a save.
            UpdateUI();
        }

        /// <summary>
        /// Handles the Click event of the refreshButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            this.RefreshBrowser();
        }

        /// <summary>
        /// Handles the Paint event of the refreshButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void refreshButton_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel solid border in the AppWorkspace colour, then paints each corner
            // pixel white so the corners blend into the control's white background.
            ControlPaint.DrawBorder(e.Graphics, refreshButton.ClientRectangle, Color.FromKnownColor(KnownColor.AppWorkspace), ButtonBorderStyle.Solid);

            Brush brush = new SolidBrush(Color.White);
            Point topLeft = new Point(refreshButton.ClientRectangle.Left, refreshButton.ClientRectangle.Top);
            Point topRight = new Point(refreshButton.ClientRectangle.Right - 1, refreshButton.ClientRectangle.Top);
            Point bottomLeft = new Point(refreshButton.ClientRectangle.Left, refreshButton.ClientRectangle.Bottom - 1);
            Point bottomRight = new Point(refreshButton.ClientRectangle.Right - 1, refreshButton.ClientRectangle.Bottom - 1);
            e.Graphics.FillRectangle(brush, topLeft.X, topLeft.Y, 1, 1);
            e.Graphics.FillRectangle(brush, topRight.X, topRight.Y, 1, 1);
            e.Graphics.FillRectangle(brush, bottomLeft.X, bottomLeft.Y, 1, 1);
            e.Graphics.FillRectangle(brush, bottomRight.X, bottomRight.Y, 1, 1);
            brush.Dispose();
        }

        /// <summary>
        /// Puts back the process-wide filter recorded in the constructor after every navigation,
        /// replacing any filter installed while the page loaded.
        /// </summary>
        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            SetUnhandledExceptionFilter(originalFilter);
        }

        /// <summary>
        /// Wired to the refresh button's KeyDown. Ctrl+Shift+L opens the same URL as the preview
        /// through LaunchUrl, but only after a temporary resource exists. It does not save pending
        /// edits, so the launched page shows the last refreshed state.
        /// </summary>
        private void ApplicationDefinitionEditorPreview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control && e.Shift && e.KeyCode == System.Windows.Forms.Keys.L)
            {
                if (temporaryApplicationDefinitionResource != null)
                {
                    string templateUrl = applicationDefinitionEditor.ApplicationDefinition.TemplateUrl;
                    if (templateUrl != null && templateUrl.Length > 0)
                    {
                        templateUrl = ApplicationDefinitionEditor.GetAbsoluteUrl(MisaLorStudio.GetInstance().SiteConnection.SiteUrl + "/", templateUrl);

                        string newPreviewURL = templateUrl + "?ApplicationDefinition=" + System.Web.HttpUtility.UrlEncode(temporaryApplicationDefinitionResource.ToString()) + "&SESSION=" + MisaLorStudio.GetInstance().SiteConnection.SessionId + "&LOCALE=" + System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                        MisaLorStudio.GetInstance().LaunchUrl(newPreviewURL);
                    }
                }
            }
        }
    }
}
