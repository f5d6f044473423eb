using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.FlyIns
{
    /// <summary>
    /// A fly-in of a document, on the desktop and in the web client (the explorers of the modules
    /// derive from it). PlugInInit hands it the document and decides, from TB_GN_FLYIN_FILTER,
    /// whether the user's groups may see it; only an available fly-in is tied to the document's
    /// events, which it raises again to its own handlers.
    /// </summary>
    [ToolboxItem(false)]
    public class DocumentFlyIn : Autodesk.Map.IM.Forms.Base.FlyInBase, IDocumentEvents, IPlugIn
    {
        private Document mDocument;
        private string mClassName;
        private PlugIn mPlugIn;
        private bool mIsAvailable = true;
        private bool mFill;

        public event EventHandler PreLoad;
        public event EventHandler Load;
        public event EventHandler Unload;
        public event MenusEventHandler InitMenus;
        public event ToolBarsEventHandler InitToolBars;
        public event EventHandler InitComplete;
        public event InfoEventHandler Info;
        public event EventHandler Activated;
        public event EventHandler DeActivated;
        public event EventHandler MetatableCleanUp;

        /// <summary>
        /// Null until PlugInInit.
        /// </summary>
        public Document Document
        {
            get { return mDocument; }
        }

        public override Application Application
        {
            get { return mDocument?.ApplicationObject; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        /// <summary>
        /// Whether the user's groups may see the fly-in, as PlugInInit found it.
        /// </summary>
        public virtual bool IsAvailable
        {
            get { return mIsAvailable; }
        }

        /// <summary>
        /// Whether the fly-in fills its host.
        /// </summary>
        public bool Fill
        {
            get { return Desktop != null ? Desktop.Fill : mFill; }
            set
            {
                mFill = value;
                if (Desktop != null)
                {
                    Desktop.Fill = value;
                }
            }
        }

        public virtual DocumentFlyInCategory Category()
        {
            return DocumentFlyInCategory.AddOn;
        }

        /// <summary>
        /// The picture of the fly-in's button; none here.
        /// </summary>
        public virtual string PictureFile()
        {
            return "";
        }

        /// <summary>
        /// Shows the fly-in's data again; nothing to do here.
        /// </summary>
        public virtual void Refresh()
        {
        }

        public virtual bool LicenseAvailable()
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// The host must be a Document, or the cast throws. "UnKnown" (a panel the program makes
        /// itself) skips the filter; otherwise one TB_GN_FLYIN_FILTER row for one of the user's
        /// groups, named after the plug-in's namespace and class, hides the fly-in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            mDocument = (Document)host;
            mClassName = className;
            mPlugIn = plugIn;
            Tools.SetPublicNames(this, mDocument.ApplicationObject);
            if (!string.Equals(className, "UnKnown", StringComparison.Ordinal))
            {
                mIsAvailable = IsAvailableFor(mDocument, plugIn);
            }
        }

        /// <summary>
        /// False when a TB_GN_FLYIN_FILTER row, named after the plug-in's namespace and class,
        /// hides the fly-in from one of the user's groups.
        /// </summary>
        internal static bool IsAvailableFor(Document document, PlugIn plugIn)
        {
            return document.ConnectionTools.LngValue("select count(*) from TB_GN_FLYIN_FILTER where name='" + (plugIn.ClassNamespace.ToUpper() + "." + plugIn.ClassName.ToUpper()).Replace("'", "''") + "' and USERGROUP_ID in (" + document.ApplicationObject.User.UserGroups.GetIds() + ")") == 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            if (!mIsAvailable)
            {
                return;
            }
            mDocument.PreLoad += OnPreLoad;
            mDocument.Load += OnLoad;
            mDocument.Unload += OnUnload;
            mDocument.InitMenus += OnInitMenus;
            mDocument.InitToolBars += OnInitToolBars;
            mDocument.InitComplete += OnInitComplete;
            mDocument.Info += OnInfo;
            mDocument.Activated += OnActivated;
            mDocument.DeActivated += OnDeActivated;
            mDocument.MetatableCleanUp += OnMetatableCleanUp;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            if (mDocument == null)
            {
                return;
            }
            mDocument.PreLoad -= OnPreLoad;
            mDocument.Load -= OnLoad;
            mDocument.Unload -= OnUnload;
            mDocument.InitMenus -= OnInitMenus;
            mDocument.InitToolBars -= OnInitToolBars;
            mDocument.InitComplete -= OnInitComplete;
            mDocument.Info -= OnInfo;
            mDocument.Activated -= OnActivated;
            mDocument.DeActivated -= OnDeActivated;
            mDocument.MetatableCleanUp -= OnMetatableCleanUp;
        }

        public virtual void OnPreLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(PreLoad, sender, e);
        }

        public virtual void OnLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(Load, this, e);
        }

        public virtual void OnUnload(object sender, EventArgs e)
        {
            Server.RaiseEv(Unload, sender, e);
        }

        public virtual void OnInitMenus(object sender, MenusEventArgs e)
        {
            Server.RaiseEv(InitMenus, sender, e);
        }

        public virtual void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            Server.RaiseEv(InitToolBars, sender, e);
        }

        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            Server.RaiseEv(InitComplete, sender, e);
        }

        public virtual void OnInfo(object sender, InfoEventArgs e)
        {
            Server.RaiseEv(Info, sender, e);
        }

        public virtual void OnActivated(object sender, EventArgs e)
        {
            Server.RaiseEv(Activated, sender, e);
        }

        public virtual void OnDeActivated(object sender, EventArgs e)
        {
            Server.RaiseEv(DeActivated, sender, e);
        }

        public virtual void OnMetatableCleanUp(object sender, EventArgs e)
        {
            Server.RaiseEv(MetatableCleanUp, sender, e);
        }
    }
}
