/*
 * Manages the dialog's saved filters: lists them, removes one, and opens FilterModify forms to add
 * or change one. RefreshList rebuilds the list from Dialog.Definition.DialogFilters, keeping the
 * current user's filters and public ones, each keyed by its ID and tagged with the DialogFilter
 * object. Remove and Modify read that tag, and they act only for an admin or the filter's owner;
 * otherwise a message is shown. One add form and one modify form are kept in fields and reused
 * until disposed, and each receives this manager through Init.
 */
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Conversions = Microsoft.VisualBasic.CompilerServices.Conversions;
using Operators = Microsoft.VisualBasic.CompilerServices.Operators;

namespace Autodesk.Map.IM.Forms.Basis
{
    internal class FilterManager : DialogForm
    {
        [AccessedThroughProperty("ListFilter")]
        private ListBox _ListFilter;

        [AccessedThroughProperty("PanelButtons")]
        private Panel _PanelButtons;

        [AccessedThroughProperty("ButtonCancel")]
        private Button _ButtonCancel;

        [AccessedThroughProperty("ButtonRemove")]
        private Button _ButtonRemove;

        [AccessedThroughProperty("ButtonAdd")]
        private Button _ButtonAdd;

        [AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;

        [AccessedThroughProperty("ButtonModify")]
        private Button _ButtonModify;

        /// <summary>
        /// The add form is reused while it is alive; once it has been disposed, the next Add click
        /// creates a new one.
        /// </summary>
        private FilterModify mFilterAddDialog;

        /// <summary>
        /// Set back to null when the user may not modify the selected filter, so the next Modify
        /// click checks permission again.
        /// </summary>
        private FilterModify mFilterModifyDialog;

        /// <summary>
        /// Only builds the form. Init fills the list and shows it.
        /// </summary>
        public FilterManager(Dialog dialog) : base(dialog)
        {
            InitializeComponent();
            base.ReLayoutUnderHiPPI();
        }

        internal virtual ListBox ListFilter
        {
            get
            {
                return _ListFilter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListFilter = value;
            }
        }

        internal virtual Panel PanelButtons
        {
            get
            {
                return _PanelButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaches the handler from the old button before attaching it to the new one.
                // Equal delegates make the -= effective, so reassignment never doubles the click
                // handling.
                EventHandler handler = new EventHandler(ButtonCancel_Click);
                Button buttonCancel = this._ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click -= handler;
                }
                this._ButtonCancel = value;
                buttonCancel = this._ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click += handler;
                }
            }
        }

        internal virtual Button ButtonRemove
        {
            get
            {
                return _ButtonRemove;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonRemove_Click);
                Button buttonRemove = this._ButtonRemove;
                if (buttonRemove != null)
                {
                    buttonRemove.Click -= handler;
                }
                this._ButtonRemove = value;
                buttonRemove = this._ButtonRemove;
                if (buttonRemove != null)
                {
                    buttonRemove.Click += handler;
                }
            }
        }

        internal virtual Button ButtonAdd
        {
            get
            {
                return _ButtonAdd;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonAdd_Click);
                Button buttonAdd = this._ButtonAdd;
                if (buttonAdd != null)
                {
                    buttonAdd.Click -= handler;
                }
                this._ButtonAdd = value;
                buttonAdd = this._ButtonAdd;
                if (buttonAdd != null)
                {
                    buttonAdd.Click += handler;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonHelp_Click);
                Button buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click -= handler;
                }
                this._ButtonHelp = value;
                buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click += handler;
                }
            }
        }

        internal virtual Button ButtonModify
        {
            get
            {
                return _ButtonModify;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonModify_Click);
                Button buttonModify = this._ButtonModify;
                if (buttonModify != null)
                {
                    buttonModify.Click -= handler;
                }
                this._ButtonModify = value;
                buttonModify = this._ButtonModify;
                if (buttonModify != null)
                {
                    buttonModify.Click += handler;
                }
            }
        }

        /// <summary>
        /// The Fill-docked list is added to Controls before the Bottom-docked panel, so the panel
        /// takes the bottom edge and the list fills the rest. The five buttons sit inside the
        /// panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterManager));
            this.ListFilter = new ListBox();
            this.PanelButtons = new Panel();
            this.ButtonCancel = new Button();
            this.ButtonRemove = new Button();
            this.ButtonAdd = new Button();
            this.ButtonModify = new Button();
            this.ButtonHelp = new Button();
            this.ListFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.ListFilter, "ListFilter");
            this.PanelButtons.Controls.Add(this.ButtonCancel);
            this.PanelButtons.Controls.Add(this.ButtonRemove);
            this.PanelButtons.Controls.Add(this.ButtonAdd);
            this.PanelButtons.Controls.Add(this.ButtonModify);
            this.PanelButtons.Controls.Add(this.ButtonHelp);
            this.PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(this.PanelButtons, "PanelButtons");
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            resources.ApplyResources(this.ButtonRemove, "ButtonRemove");
            resources.ApplyResources(this.ButtonAdd, "ButtonAdd");
            resources.ApplyResources(this.ButtonModify, "ButtonModify");
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ClientSize = new System.Drawing.Size(344, 304);
            this.ContainerName = "ButtonHelp";
            this.Controls.Add(this.ListFilter);
            this.Controls.Add(this.PanelButtons);
            resources.ApplyResources(this, "$this");
        }

        public void Init()
        {
            this.RefreshList();
            Show();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void RefreshList()
        {
            // Clearing first lets RefreshList be called after every change without duplicating
            // entries.
            ListFilter.Items.Clear();
            foreach (Autodesk.Map.IM.Data.Doc.Forms.DialogFilter dialogFilter in Dialog.Definition.DialogFilters)
            {
                // This is an ordinal, case-sensitive match on user id. Other users' private
                // filters are never listed.
                if (Operators.CompareString(dialogFilter.UserId, Dialog.ApplicationObject.UserId, TextCompare: false) == 0 || dialogFilter.IsPublic)
                {
                    string name = dialogFilter.Name;
                    if (dialogFilter.IsPublic)
                    {
                        // Public filters get the PublicFilter resource text after a space. For
                        // example, a public "Roads" is shown as "Roads" + " " + that text.
                        name = name + " " + Resources.PublicFilter;
                    }
                    // The ID string is the key, the decorated name is shown, and the DialogFilter
                    // object is the tag that Remove and Modify cast back.
                    this.ListFilter.Items.Add(Conversions.ToString(dialogFilter.ID), name, dialogFilter);
                }
            }
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            // Nothing happens without items or without a selected tag, although the list is still
            // refreshed below.
            if (ListFilter.Items.Count > 0 && ListFilter.Items.SelectedTag != null)
            {
                Autodesk.Map.IM.Data.Doc.Forms.DialogFilter dialogFilter = (Autodesk.Map.IM.Data.Doc.Forms.DialogFilter)ListFilter.Items.SelectedTag;
                // Admins may remove any listed filter, and other users only their own. A public
                // filter owned by someone else is listed but cannot be removed by a non-admin.
                if (Dialog.ApplicationObject.User.IsAdmin || Operators.CompareString(dialogFilter.UserId, Dialog.ApplicationObject.UserId, TextCompare: false) == 0)
                {
                    Dialog.Definition.DialogFilters.Remove(dialogFilter);
                }
                else
                {
                    Application.MessageBox(Resources.msgYouCanNotDeleteFilter + Resources.msgOwnerOrAdminUser);
                }
            }
            // The list is refreshed after every click, so a removed filter disappears immediately
            // and a refused removal leaves the list as it was.
            RefreshList();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            if (mFilterAddDialog == null || mFilterAddDialog.IsDisposed)
            {
                mFilterAddDialog = new FilterModify(Dialog);
                // A new DialogFilter is created for Dialog.Definition and handed to the add form
                // together with this manager.
                mFilterAddDialog.Init(this, new Autodesk.Map.IM.Data.Doc.Forms.DialogFilter(Dialog.Definition));
            }
            else
            {
                // A live add form is only shown again; it keeps whatever it was editing before.
                mFilterAddDialog.Show();
            }
        }

        private void ButtonModify_Click(object sender, EventArgs e)
        {
            if (ListFilter.Items.Count > 0 && ListFilter.Items.SelectedTag != null)
            {
                // Permission is checked only when a new modify form is created. A live form is
                // shown again with the filter it was opened for, whatever is selected now.
                if (mFilterModifyDialog == null || mFilterModifyDialog.IsDisposed)
                {
                    mFilterModifyDialog = new FilterModify(Dialog);

                    Autodesk.Map.IM.Data.Doc.Forms.DialogFilter dialogFilter = (Autodesk.Map.IM.Data.Doc.Forms.DialogFilter)ListFilter.Items.SelectedTag;
                    if (Dialog.ApplicationObject.User.IsAdmin || Operators.CompareString(dialogFilter.UserId, Dialog.ApplicationObject.UserId, TextCompare: false) == 0)
                    {
                        mFilterModifyDialog.Init(this, dialogFilter);
                    }
                    else
                    {
                        // The form created above is dropped without Init, and the field is cleared
                        // so the next click starts over.
                        mFilterModifyDialog = null;
                        Application.MessageBox(Resources.msgYouCanNotModifyFilter + Resources.msgOwnerOrAdminUser);
                    }
                }
                else
                {
                    mFilterModifyDialog.Show();
                }
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.help_FilterManager);
        }
    }
}
