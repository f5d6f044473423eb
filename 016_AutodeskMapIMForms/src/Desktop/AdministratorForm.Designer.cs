using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Desktop
{
	internal class AdministratorForm : Form, IInitialForm
	{
		public AdministratorForm()
		{
			HelpRequested += AdministratorForm_HelpRequested;
			Closing += AdministratorForm_Closing;
			Load += AdministratorForm_Load;
			mMenuFile = new ToolStripMenuItem();
			mMenuEnterprise = new ToolStripMenuItem();
			mMenuDocument = new ToolStripMenuItem();
			mMenuSetup = new ToolStripMenuItem();
			mMenuHelp = new ToolStripMenuItem();
			mMenuHelpHelp = new ToolStripMenuItem();
			mMainToolStrip = new ToolStrip();
			mMenuFileExit = new ToolStripMenuItem();
			ShowSplashScreen();

			InitializeComponent();
			Icon = Icons.GetWindowIcon(IconNames.ACMDesktop);

			Text = ProductInfo.CurrentProductName;

			Init();

			HideSplashScreen();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (formLocatorDisk != null)
				{
					formLocatorDisk.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private MenuStrip _mMainMenuControl;
		private System.Windows.Forms.Panel _PanelToolbarPlaceholder;
		private ToolStripButton _ToolStripButton1;
		private System.Windows.Forms.Panel _PanelCurrentApplicationPlaceholder;
		private ToolStripMenuItem _mMenuHelpHelp;
		private ToolStrip _mMainToolStrip;
		private ToolStripMenuItem _mMenuFileExit;

		internal virtual MenuStrip mMainMenuControl
		{
			get => _mMainMenuControl;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _mMainMenuControl = value;
		}

		internal virtual System.Windows.Forms.Panel PanelToolbarPlaceholder
		{
			get => _PanelToolbarPlaceholder;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _PanelToolbarPlaceholder = value;
		}

		internal virtual ToolStripButton ToolStripButton1
		{
			get => _ToolStripButton1;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _ToolStripButton1 = value;
		}

		internal virtual System.Windows.Forms.Panel PanelCurrentApplicationPlaceholder
		{
			get => _PanelCurrentApplicationPlaceholder;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _PanelCurrentApplicationPlaceholder = value;
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private ToolStripMenuItem mMenuFile;
		private ToolStripMenuItem mMenuEnterprise;
		private ToolStripMenuItem mMenuDocument;
		private ToolStripMenuItem mMenuSetup;
		private ToolStripMenuItem mMenuHelp;


		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			                                            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdministratorForm));
			                                            this.PanelCurrentApplicationPlaceholder = new System.Windows.Forms.Panel();
			                                            this.mMainMenuControl = new System.Windows.Forms.MenuStrip();
			                                            this.PanelToolbarPlaceholder = new System.Windows.Forms.Panel();
			                                            this.ToolStripButton1 = new System.Windows.Forms.ToolStripButton();
			                                            this.SuspendLayout();
			                                            // PanelCurrentApplicationPlaceholder
			                                            resources.ApplyResources(this.PanelCurrentApplicationPlaceholder, "PanelCurrentApplicationPlaceholder");
			                                            this.PanelCurrentApplicationPlaceholder.Name = "PanelCurrentApplicationPlaceholder";
			                                            // mMainMenuControl
			                                            resources.ApplyResources(this.mMainMenuControl, "mMainMenuControl");
			                                            this.mMainMenuControl.Name = "mMainMenuControl";
			                                            // PanelToolbarPlaceholder
			                                            this.PanelToolbarPlaceholder.BackColor = System.Drawing.SystemColors.Control;
			                                            resources.ApplyResources(this.PanelToolbarPlaceholder, "PanelToolbarPlaceholder");
			                                            this.PanelToolbarPlaceholder.Name = "PanelToolbarPlaceholder";
			                                            // ToolStripButton1
			                                            this.ToolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			                                            resources.ApplyResources(this.ToolStripButton1, "ToolStripButton1");
			                                            this.ToolStripButton1.Name = "ToolStripButton1";
			                                            // AdministratorForm
			                                            resources.ApplyResources(this, "$this");
			                                            this.Controls.Add(this.PanelCurrentApplicationPlaceholder);
			                                            this.Controls.Add(this.PanelToolbarPlaceholder);
			                                            this.Controls.Add(this.mMainMenuControl);
			                                            this.KeyPreview = true;
			                                            this.Name = "AdministratorForm";
			                                            this.ResumeLayout(false);
			                                            this.PerformLayout();

		}

		private ToolStripMenuItem mMenuHelpHelp
		{
			get => _mMenuHelpHelp;

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = mMenuHelpHelp_Click;
				ToolStripMenuItem toolStripMenuItem = _mMenuHelpHelp;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= eventHandler;
				}

				_mMenuHelpHelp = value;
				toolStripMenuItem = _mMenuHelpHelp;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += eventHandler;
				}
			}
		}
		private ApplicationAdministratorControl mActiveApplicationControl;
		private System.Windows.Forms.ToolStrip mMainToolStrip
		{
			get => _mMainToolStrip;

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				ToolStripItemClickedEventHandler itemClickedEventHandler = MainToolStrip_Click;
				ToolStrip mainToolStrip = _mMainToolStrip;
				if (mainToolStrip != null)
				{
					mainToolStrip.ItemClicked -= itemClickedEventHandler;
				}

				_mMainToolStrip = value;
				mainToolStrip = _mMainToolStrip;
				if (mainToolStrip != null)
				{
					mainToolStrip.ItemClicked += itemClickedEventHandler;
				}
			}
		}

		private ToolStripMenuItem mMenuFileExit
		{
			get => _mMenuFileExit;

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = MenuFileExit_Click;
				ToolStripMenuItem toolStripMenuItem = _mMenuFileExit;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= eventHandler;
				}

				_mMenuFileExit = value;
				toolStripMenuItem = _mMenuFileExit;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += eventHandler;
				}
			}
		}

		/// <summary>
		/// Logs into an application
		/// </summary>		
		public bool Login(Application application)
		{
			bool flag;
			ApplicationAdministratorControl applicationAdministratorControl = new ApplicationAdministratorControl(this, application);
			if (applicationAdministratorControl.Login())
			{
				ActiveApplicationControl = applicationAdministratorControl;
				flag = true;
				MenuSetup.Visible = true;
			}
			else
			{
				flag = false;
			}

			return flag;
		}

		public void LogOut()
		{
			ActiveApplicationControl.Logout();
			ActiveApplicationControl = null;
			PanelToolbarPlaceholder.Controls.Clear();
			PanelToolbarPlaceholder.Controls.Add(mMainToolStrip);
			MenuDocument.Visible = false;
			MenuSetup.Visible = false;
		}

		public ToolStripMenuItem MenuEnterprise
		{
			get => mMenuEnterprise;
		}

		public ToolStripMenuItem MenuFile
		{
			get => mMenuFile;
		}

		public ToolStrip MainToolStrip
		{
			get => mMainToolStrip;
		}

		public string Title
		{
			get => Text;
			set => Text = value;
		}

		public event IInitialForm.MainToolStripClickEventHandler MainToolStripClick;

		public event IInitialForm.LoadedEventHandler Loaded;


#region "IInvokable Support"

		bool IInitialForm.InvokeRequired
		{
			get => InvokeRequired;
		}

		IAsyncResult IInitialForm.BeginInvoke(Delegate method)
		{
			return BeginInvoke(method);
		}

		object IInitialForm.Invoke(Delegate method)
		{
			return Invoke(method);
		}

		object IInitialForm.Invoke(Delegate method, params object[] args)
		{
			return Invoke(method, args);
		}
#endregion

		public ToolStripMenuItem MenuHelp
		{
			get => mMenuHelp;
		}
		public ToolStripMenuItem MenuDocument
		{
			get => mMenuDocument;
		}

		public ToolStripMenuItem MenuSetup
		{
			get => mMenuSetup;
		}

		public ApplicationAdministratorControl ActiveApplicationControl
		{
			get => mActiveApplicationControl;
			set
			{
				mActiveApplicationControl = value;
				PanelCurrentApplicationPlaceholder.Controls.Clear();
				if (mActiveApplicationControl != null)
				{
					PanelCurrentApplicationPlaceholder.Controls.Add(mActiveApplicationControl);
					mActiveApplicationControl.Activate();
					mActiveApplicationControl.Dock = DockStyle.Fill;
				}
			}
		}

		private void Init()
		{
			formLocatorDisk = new FormLocatorDisk(this);

			mMainToolStrip.ImageList = ImageListProvider.Imagelist;
			mMainToolStrip.Dock = DockStyle.None;
			mMainToolStrip.Renderer = new AcMapToolStripBaseRenderer();
			PanelToolbarPlaceholder.Controls.Add(mMainToolStrip);

			InitMenuAndToolbar();
			initialFormPlugIns = AbstractInitialFormPlugIn.GetInitialPlugIns();
			if (initialFormPlugIns.Count > 0)
			{
				foreach (AbstractInitialFormPlugIn initialFormPlugIn in initialFormPlugIns)
					initialFormPlugIn.Initialize(this);
			}
		}

		private void InitMenuAndToolbar()
		{
			mMenuFile.Text = Resources.MenuItemFile;
			mMenuEnterprise.Text = Resources.MenuItemEnterprise;
			mMenuDocument.Text = Resources.MenuDocument;
			mMenuSetup.Text = Resources.MenuSetup;
			mMenuHelp.Text = Resources.MenuItemHelp;
			mMenuHelpHelp.Text = Resources.MenuHelpHelp;

			mMainMenuControl.Items.Clear();
			mMainMenuControl.Items.Add(mMenuFile);
			mMainMenuControl.Items.Add(mMenuEnterprise);
			mMainMenuControl.Items.Add(mMenuDocument);
			mMainMenuControl.Items.Add(mMenuSetup);
			mMainMenuControl.Items.Add(mMenuHelp);

			mMenuHelp.DropDownItems.Clear();
			mMenuHelp.DropDownItems.Add(mMenuHelpHelp);

			mMainToolStrip.Items.Clear();
			mMenuDocument.Visible = false;
			mMenuSetup.Visible = false;
		}

		private void AddExitMenu()
		{
			mMenuFile.DropDownItems.Add(new ToolStripSeparator());
			mMenuFileExit.Text = Resources.MenuFileExitAdmin;
			mMenuFile.DropDownItems.Add(mMenuFileExit);
		}



		public void ActivateAdminElement(string elementParent, string elementName)
		{
			if (ActiveApplicationControl != null)
			{
				ActiveApplicationControl.ActivateAdminElement(elementParent, elementName);
			}
		}

		public void ClosePlugIns()
		{
			if (ActiveApplicationControl != null)
			{
				ActiveApplicationControl.ClosePlugins();
			}
		}

		public void RefreshMenuAndToolbar()
		{
			AddExitMenu();
		}

		private void AdministratorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			hlpevent.Handled = true;
			HelpUtility.ShowDesktopHelp();
		}

		#region "Splash Screen"

		private const int SplashScreenMiliseconds = 1000;
		private SplashForm splashfrm;
		private Stopwatch sw;

		private void ShowSplashScreen()
		{
			if (Server.GetCommandLineOption("SplashScreen").Trim() != "Off")
			{
				splashfrm = new SplashForm(SplashForm.ProductId.Admin);
				sw = new Stopwatch();
				sw.Start();
				splashfrm.Show();
			}
		}

		private void HideSplashScreen()
		{
			if (splashfrm != null)
			{
				if (sw != null)
				{
					sw.Stop();
					long i = sw.ElapsedMilliseconds;
					if (i < SplashScreenMiliseconds)
						Thread.Sleep((int)(SplashScreenMiliseconds - i));
					sw = null;
				}
				
				splashfrm.Close();
				splashfrm.Dispose();
				splashfrm = null;
			}
		}

#endregion


		private IList<AbstractInitialFormPlugIn> initialFormPlugIns;
		private FormLocatorDisk formLocatorDisk;

		private void AdministratorForm_Closing(object sender, CancelEventArgs e)
		{
			if (initialFormPlugIns != null)
			{
				foreach (var initialFormPlugIn in initialFormPlugIns)
				{
					if (!initialFormPlugIn.Terminate())
					{
						e.Cancel = true;
						return;
					}
				}
			}

			if (ActiveApplicationControl != null)
			{
				if (ActiveApplicationControl.CanClosePlugins())
				{
					ActiveApplicationControl.UnloadPlugIns(true);
					ActiveApplicationControl.Application.Desktop.MainControl.CloseForm();
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		private void AdministratorForm_Load(object sender, EventArgs e)
		{
			Loaded?.Invoke(this, e);
		}

		private void MenuFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}


		private void mMenuHelpHelp_Click(object sender, EventArgs e)
		{
			int htmlHelpTopic = -1;
			Server.ShowHelp(ref htmlHelpTopic, "", "");
		}

		private void MainToolStrip_Click(object sender, ToolStripItemClickedEventArgs e)
		{
			MainToolStripClick?.Invoke(sender, e);
		}
	}
}
