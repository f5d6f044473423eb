/*
 * Shows a warning panel listing the open connections to the current database, and the panel is
 * visible only while that list is non-empty. A five-second timer and every assignment of
 * TBConnection both call ReadConnectedUsers. That method fetches the open connections and brings
 * the connectedUsers binding list in line, removing names no longer reported and adding new ones.
 * Each add or remove raises ListChanged, whose handler refills the list box from connectedUsers
 * and recomputes Visible. As a result, the list box and the panel's visibility follow that one
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Administrator.Properties;

namespace Autodesk.Map.IM.Administrator
{
    public class ConnectedUsersPanel : UserControl
    {
        /// <summary>
        /// Two instances are equal when all four strings are equal, and the hash XORs the same four
        /// strings, so equal instances hash alike.
        /// </summary>
        private class ConnectedUser
        {
            private string osName;
            private string machine;
            private string program;
            private string process;
            internal ConnectedUser(string osName,
                                      string machine,
                                      string program,
                                      string process)
            {
                this.osName = osName;
                this.machine = machine;
                this.program = program;
                this.process = process;
            }

            public string OsName
            {
                get
                {
                    return osName;
                }
            }

            public string MachineName
            {
                get
                {
                    return machine;
                }
            }

            public string Program
            {
                get
                {
                    return program;
                }
            }

            public string Process
            {
                get
                {
                    return process;
                }
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                ConnectedUser connectedUser = obj as ConnectedUser;
                if (connectedUser == null)
                {
                    return false;
                }

                return connectedUser.OsName.Equals(OsName) &&
                       connectedUser.MachineName.Equals(MachineName) &&
                       connectedUser.Program.Equals(Program) &&
                       connectedUser.Process.Equals(Process);
            }

            public override int GetHashCode()
            {
                return OsName.GetHashCode() ^ MachineName.GetHashCode() ^
                       Program.GetHashCode() ^ Process.GetHashCode();
            }

            /// <summary>
            /// The display text comes from the ConnectedUserName resource format, filled with the
            /// OS name and machine name only; program and process are left out.
            /// </summary>
            public override string ToString()
            {
                return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                     Resources.ConnectedUserName, OsName, MachineName);
            }
        }

        private TBConnection tbConnection;     
        private System.Windows.Forms.Timer timerReadUsers;
        /// <summary>
        /// The one list that the list box and the visibility are derived from. It holds plain
        /// strings, so Contains and Remove in ReadConnectedUsers compare by string equality.
        /// </summary>
        private BindingList<string> connectedUsers = new BindingList<string>();

        public ConnectedUsersPanel()
        {
            InitializeComponent();
            pictureBox.Image = IconAsImage.Warning;

            // The list shows connectedUsers through ListChanged rather than as its DataSource:
            // Mono's ListBox selects the bound list's current row, which a list with
            // SelectionMode.None refuses (ArgumentException), so the page could not be made.
            // Subscribed before the first SetVisibility, so every later add or remove updates
            // the list and Visible.
            connectedUsers.ListChanged += new ListChangedEventHandler(connectedUsers_ListChanged);
            this.BackColorChanged += new EventHandler(ConnectedUsersPanel_BackColorChanged);
            SetVisibility();
        }

        void ConnectedUsersPanel_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the label and the borderless list box the same color as the panel whenever its
            // background changes.
            lblInfo.BackColor = this.BackColor;
            listBoxUsers.BackColor = this.BackColor;
        }

        void connectedUsers_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Rebuilds the whole list box on every change instead of applying only the single
            // change, so the box always matches connectedUsers in both order and content.
            listBoxUsers.Items.Clear();
            foreach (string user in connectedUsers)
            {
                listBoxUsers.Items.Add(user);
            }
            SetVisibility();
        }

        private void SetVisibility()
        {
            // With no entries in connectedUsers, the whole panel hides itself.
            this.Visible = connectedUsers.Count > 0;
        }

        public TBConnection TBConnection
        {
            get
            {
                return tbConnection;
            }        
            set
            {
                tbConnection = value;
                // Reads immediately so that a new connection shows its users without waiting up to
                // five seconds for the next timer tick.
                ReadConnectedUsers();
            }
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                ReadConnectedUsers();
            }
            catch (System.Exception)
            {
                // Stopping the timer before rethrowing keeps a failing read from repeating its
                // error every five seconds; nothing here restarts the timer.
                timerReadUsers.Stop();                
                throw;
            }           
        }

        private void ReadConnectedUsers()
        {
            // Skips the read while a parent exists but cannot take focus, for example when it is
            // hidden or disabled. Without any parent, the read goes ahead.
            if (this.Parent != null && !this.Parent.CanFocus)
            {
                return;
            }
            try
            {
                this.SuspendLayout();

                if (tbConnection == null || !tbConnection.IsOpen)
                {
                    // A missing or closed connection empties the list, which hides the panel
                    // through ListChanged; ResumeLayout still runs in the finally block.
                    connectedUsers.Clear();
                    return;
                }
                IDatabaseInfo dbInfo = Factory.GetInstance(tbConnection).CreateDatabaseInfo(tbConnection.TBSysConnection);

                ICollection<String> users = dbInfo.ReadOpenConnections(tbConnection.Identifier);
                // Copies to an array first because removing items from connectedUsers while
                // enumerating it directly would make the enumerator throw.
                String[] activeUsers = new string[connectedUsers.Count];
                connectedUsers.CopyTo(activeUsers, 0);
                foreach (String item in activeUsers)
                {
                    if (!users.Contains(item))
                    {
                        connectedUsers.Remove(item);
                    }
                }

                // Example: if {a, b} is shown and {b, c} is reported, the first loop removes a and
                // this loop adds c, giving {b, c}. The Contains check also keeps a name that is
                // reported twice from being added twice.
                foreach (String item in users)
                {
                    if (!connectedUsers.Contains(item))
                    {
                        connectedUsers.Add(item);
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return and exceptions, so SuspendLayout
                // is always balanced.
                this.ResumeLayout();
            }
        }    

        #region Code generated by the GUI Designer.
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.Windows.Forms.ListBox listBoxUsers;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.GroupBox groupBox;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ConnectedUsersPanel ) );
          this.timerReadUsers = new System.Windows.Forms.Timer( this.components );
          this.listBoxUsers = new System.Windows.Forms.ListBox();
          this.pictureBox = new System.Windows.Forms.PictureBox();
          this.lblInfo = new System.Windows.Forms.Label();
          this.groupBox = new System.Windows.Forms.GroupBox();
          ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).BeginInit();
          this.groupBox.SuspendLayout();
          this.SuspendLayout();
          // 
          // timerReadUsers
          // 
          this.timerReadUsers.Enabled = true;
          this.timerReadUsers.Interval = 5000;
          this.timerReadUsers.Tick += new System.EventHandler( this.timer_Tick );
          // 
          // listBoxUsers
          // 
          resources.ApplyResources( this.listBoxUsers, "listBoxUsers" );
          this.listBoxUsers.BackColor = System.Drawing.SystemColors.Control;
          this.listBoxUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
          this.listBoxUsers.FormattingEnabled = true;
          this.listBoxUsers.Name = "listBoxUsers";
          this.listBoxUsers.SelectionMode = System.Windows.Forms.SelectionMode.None;
          // 
          // pictureBox
          // 
          this.pictureBox.InitialImage = null;
          resources.ApplyResources( this.pictureBox, "pictureBox" );
          this.pictureBox.Name = "pictureBox";
          this.pictureBox.TabStop = false;
          // 
          // lblInfo
          // 
          resources.ApplyResources( this.lblInfo, "lblInfo" );
          this.lblInfo.Name = "lblInfo";
          // 
          // groupBox
          // 
          resources.ApplyResources( this.groupBox, "groupBox" );
          this.groupBox.Controls.Add( this.pictureBox );
          this.groupBox.Controls.Add( this.listBoxUsers );
          this.groupBox.Controls.Add( this.lblInfo );
          this.groupBox.Name = "groupBox";
          this.groupBox.TabStop = false;
          // 
          // ConnectedUsersPanel
          // 
          this.Controls.Add( this.groupBox );
          this.Name = "ConnectedUsersPanel";
          resources.ApplyResources( this, "$this" );
          ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).EndInit();
          this.groupBox.ResumeLayout( false );
          this.ResumeLayout( false );
        }
        #endregion
        #endregion
    }
}
