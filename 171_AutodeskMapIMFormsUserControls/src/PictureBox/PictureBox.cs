using System;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Ui.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.UserControls.PictureBox
{
    /// <summary>
    /// This class represents a clickable Picturebox control.
    /// The main touch of this control, it is possible to set an other picture when the button is selected
    /// </summary>
    internal class PictureBox : Control
    {
        public event System.EventHandler Click;
        private bool enabled = true;

        private PictureBoxWeb iPicBox;

        public PictureBox()
        {
            // The web control is created with this as owner, so it can read Enabled and Visible
            // and raise Click.
            iPicBox = new PictureBoxWeb(this);
            this.Gui = iPicBox;
        }

        /// <summary>
        /// Get or set the Picturestatus 
        /// if you have a picture on the off and on position, you can switch betwenn these usings with StatusOn true and fals
        /// </summary>
        public bool StatusOn
        {
            get
            {
                return iPicBox.StatusOn;
            }
            set
            {
                iPicBox.StatusOn = value;
            }
        }

        /// <summary>
        /// Gets or sets the picture of the image which should be shown
        /// </summary>
        public string PictureOn
        {
            get
            {
                return iPicBox.PictureOn;
            }
            set
            {
                iPicBox.PictureOn = value;
            }
        }

        /// <summary>
        /// Gets or sets the picture of the image which should be shown.
        /// You only have to use this when StatusOn is set to false
        /// </summary>
        public string PictureOff
        {
            get
            {
                return iPicBox.PictureOff;
            }
            set
            {
                iPicBox.PictureOff = value;
            }
        }

        /// <summary>
        /// return or set if the picture are stretchable. ( the default are true)
        /// </summary>
        public bool Stretch
        {
            get
            {
                return iPicBox.Stretch;
            }
            set
            {
                iPicBox.Stretch = value;
            }
        }

        public override Autodesk.Map.IM.Forms.Ui.Web.Control Web { get { return base.Web; } }

        /// <summary>
        /// Enable or disable the Picture in Desktop and Web mode
        /// </summary>
        public override bool Enabled
        {
            // Enabled is true only when the base control is enabled and this flag is set; the
            // setter never touches the base, so base.Enabled can still force it false.
            get { return base.Enabled && enabled; }
            set { enabled = value; }
        }

        internal void FireClickEvent(PictureBoxWeb sender)
        {
            // The sender is the web control, not the PictureBox, and the EventArgs are null;
            // handlers must not read them.
            if (this.Click != null)
                this.Click(sender, null);
        }

    }


    /// <summary>
    /// this class is the web class for a PictureBox
    /// the interface IPicturebox defines the Methods and variables which the webfactory need
    /// </summary>
    internal class PictureBoxWeb : Autodesk.Map.IM.Forms.Ui.Web.Control
    {

        /// <summary>
        /// Owner supplies Enabled, Visible and the Click event during rendering.
        /// </summary>
        PictureBox owner;

        string pictureOnEnable;

        string pictureOnDisable;

        string pictureOffEnable;

        string pictureOffDisable;

        Autodesk.Map.IM.Forms.Events.WebEvent webClick;
        private bool statusOn = true;

        /// <summary>
        /// gets or sets the picture if the picture is at on status
        /// </summary>
        public string PictureOn
        {
            get 
            {
                return pictureOnEnable;
            }
            set
            {
                // Without a dot the value is a bare name and ".gif" is appended: "lamp" gives
                // "lamp.gif" and "lamp_d.gif". Both enabled and disabled names are always reset
                // together.
                if (!value.Contains(".")) // not an name or partial name
                {
                    pictureOnEnable = value + ".gif";
                    pictureOnDisable = value + "_d.gif";
                }
                else
                {
                    pictureOnEnable = value;
                    // With a dot the value is kept as given, but the disabled name drops any
                    // directory and extension: "img/lamp.png" gives "lamp_d.gif". A null value
                    // throws here before any field changes.
                    string myValue = System.IO.Path.GetFileNameWithoutExtension(pictureOnEnable);
                    pictureOnDisable = myValue + "_d.gif";
                }
            }
        }

        /// <summary>
        /// Gets or sets the picture. 
        /// You only have to use this when
        /// <see cref="PictureBox.StatusOn"/>
        /// is set to false
        /// </summary>
        public string PictureOff
        {
            get
            {
                return pictureOffEnable;
            }
            set 
            {
                if (!value.Contains(".")) // not an name or partial name
                {
                    pictureOffEnable = value + ".gif";
                    pictureOffDisable = value + "_d.gif";
                }
                else
                {
                    pictureOffEnable = value;
                    // Same rule as PictureOn: the disabled variant is always a .gif named after
                    // the file name without path or extension.
                    string myValue = System.IO.Path.GetFileNameWithoutExtension(pictureOffEnable);
                    pictureOffDisable = myValue + "_d.gif";
                }
            }
        }

        /// <summary>
        /// Get or set the Picturestatus 
        /// if you have a picture on the off and on position, you can switch betwenn these usings with StatusOn true and fals
        /// </summary>
        public bool StatusOn
        {
            get
            {
                return statusOn;
            }
            set
            {
                statusOn = value;
            }
        }

        bool strench = true;

        /// <summary>
        /// return or set if the picture are stretchable. ( the default are true)
        /// </summary>
        public bool Stretch
        {
            get
            {
                return strench;
            }
            set
            {
                strench = value;
            }
        }

        public PictureBoxWeb(PictureBox owner)
            : base(owner)
        {
            this.owner = owner;
            // The WebEvent supplies the Guid written into onclick; its Execute is routed back to
            // the owner's Click.
            webClick = new WebEvent();
            webClick.Execute += webClick_Execute;
        }

        void webClick_Execute(object sender, WebEventArgs e)
        {
            owner.FireClickEvent(this);
        }

        public override void Render(Web.Page page)
        {
            //Wenn pictureON an ist
            if (statusOn)
            {
                // The on/off status picks the pair and Enabled picks the variant, so four images
                // can be rendered; a name never assigned renders as an empty path.
                if (owner.Enabled)
                    page.Write("\n<img src='Pics/" + pictureOnEnable + "'");
                else
                    page.Write("\n<img src='Pics/" + pictureOnDisable + "'");
            }
            else
            {
                if (owner.Enabled)
                    page.Write("\n<img src='Pics/" + pictureOffEnable + "'");
                else
                    page.Write("\n<img src='Pics/" + pictureOffDisable + "'");
            }
            // Position is relative to the page offset, so the same control renders correctly
            // inside offset containers.
            int x = owner.Left + page.OffsetX;
            int y = owner.Top + page.OffsetY;

            page.Write(" style= 'cursor:hand; position:absolute; border:thin; Left:" + x.ToString()
                + "px; Top:" + y.ToString() + "px;");
            // Without stretching no size is written and the browser uses the image's own
            // dimensions.
            if (strench)
            {
                page.Write(" Width:" + owner.Width.ToString() + "px; height:" + owner.Height.ToString() + "px;");
            }

            // Hidden controls are still written to the page so the layout and event Guid stay in
            // place.
            if (!owner.Visible)
                page.Write("visibility:hidden;");
            page.Write("'");

            // The click handler is only emitted when enabled, so a disabled picture cannot raise
            // Click from the web page.
            if (owner.Enabled)
            {
                page.Write(" onclick=\"javascript:Fire('" + webClick.Guid + "');\"");
            }
            page.Write("/>\n");

        }
        
    }



}
