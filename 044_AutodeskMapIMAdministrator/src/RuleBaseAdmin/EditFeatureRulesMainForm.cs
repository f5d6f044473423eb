/*
 * Edits which rule definitions apply to one feature class, with server-side and client-side rules
 * on separate tabs. Each tab has a panel of rule bases already assigned and a panel of definitions
 * or groups still available. Load fills the four panels from the feature class and the
 * connection's rule collections, and offers to clean up duplicate rule bases and empty groups
 * along the way. Buttons or drag and drop swap a definition item for a rule base item or back, and
 * the ControlAdded and ControlRemoved handlers record each change in mRuleBasesState. Save writes
 * that record and then rebuilds the feature class triggers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using System.Collections;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    /// <summary>
    /// This form allows the editing of the rules of a feature class.
    /// </summary>
    internal class EditFeatureRulesMainForm : Form
    {
        /// <summary>
        /// Connection whose RuleBases, RuleDefs and RuleGroups collections every handler reads and
        /// changes; Save on success and FormClosed on any other close reset all three.
        /// </summary>
        private TBConnection mTBConnection;
        /// <summary>
        /// Feature class whose rule bases are edited; new rule bases are bound to it, and
        /// Applies(mFeatureClass) decides which definitions are offered.
        /// </summary>
        private FeatureClass mFeatureClass;
        /// <summary>
        /// Set by Save when building triggers fails and cleared when it succeeds; btnCancel_Click
        /// reads it to warn before the user leaves with invalid triggers.
        /// </summary>
        private string mInvalidTriggerMessage = null;

        /// <summary>
        /// Message and title texts for the delete dialogs, read from resources once in the
        /// constructor; strTitleDeleteRuleDef also serves as the title when a group is deleted.
        /// </summary>
        private readonly string strNotDeletable;
        private readonly string strTitleNotDeletable;
        private readonly string strDeleteRuleDef;
        private readonly string strTitleDeleteRuleDef;

        /// <summary>
        /// Logger for this form's type; Load uses it to record how data errors were handled, and
        /// btnCancel_Click uses it when the user leaves with invalid triggers.
        /// </summary>
        private readonly log4net.ILog mLogger;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnEditRuleBase;
        private System.Windows.Forms.Button btnOrderUp;
        private System.Windows.Forms.Button btnOrderDown;
        private System.Windows.Forms.Button btnAddRuleBase;
        private System.Windows.Forms.Button btnRemoveRuleBase;
        private System.Windows.Forms.Label lblFeatureClassTitle;
        private System.Windows.Forms.TextBox tbFeatureClass;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.Label lblRuleBases;
        private System.Windows.Forms.Label lblRuleBaseDefs;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpServerSide;
        private System.Windows.Forms.TabPage tpClientSide;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnEditRuleBaseClient;
        private System.Windows.Forms.Button btnAddRuleBaseClient;
        private System.Windows.Forms.Button btnRemoveRuleBaseClient;
        private System.Windows.Forms.Label lblPriorityClient;
        private System.Windows.Forms.Button btnOrderUpClient;
        private System.Windows.Forms.Button btnOrderDownClient;
        private System.Windows.Forms.Button btnEditRuleDefClient;
        private System.Windows.Forms.Button btnNewRuleDefClient;
        private System.Windows.Forms.Button btnDeleteRuleDefClient;
        private System.Windows.Forms.Button btnEditRuleDef;
        private System.Windows.Forms.Button btnNewRuleDef;
        private System.Windows.Forms.Button btnDeleteRuleDef;
        private System.Windows.Forms.Button btnNewGroupServer;
        private System.Windows.Forms.Button btnNewGroupClient;
        private System.ComponentModel.Container components;
        /// <summary>
        /// The four drop targets. The rule bases panels hold RuleBaseControl items assigned to the
        /// feature class, and the definitions panels hold RuleDefinitionControl or
        /// RuleDefinitionGroupControl items not yet assigned. Each pair sits on its own tab.
        /// </summary>
        private RuleBasePanel pnlRuleBasesServer;
        private RuleBasePanel pnlRuleDefsServer;
        private RuleBasePanel pnlRuleDefsClient;
        private RuleBasePanel pnlRuleBasesClient;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Orders RuleBase keys by RuleDefId alone, so mRuleBasesState treats two rule bases that
        /// share a definition as the same key.
        /// </summary>
        private class RuleBaseComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                long a = ((RuleBase)x).RuleDefId;
                long b = ((RuleBase)y).RuleDefId;


                // Example: RuleDefIds 12 and 7 give a positive result, so the rule base for 7
                // sorts first; equal ids give 0, which SortedList treats as the same key.
                return a.CompareTo(b);

            }

            #endregion
        }

        /// <summary>
        /// True until Load has filled the panels. While it is set, ControlAdded records rule bases
        /// as UnChanged instead of Added, and FormClosed skips resetting the collections.
        /// </summary>
        private bool mInitialisation = true;

        /// <summary>
        /// Pending action for a rule base since the last Save: UnChanged needs nothing, Added maps
        /// to RuleBases.Add, Modified to Update and Removed to Remove.
        /// </summary>
        private enum RuleBaseState
        {
            UnChanged,
            Added,
            Removed,
            Modified
        }

        /// <summary>
        /// Change record keyed by RuleBase, ordered and matched by RuleDefId; reading the indexer
        /// for a rule base not yet tracked returns null, which the handlers treat as unknown.
        /// </summary>
        private SortedList mRuleBasesState = new SortedList(new RuleBaseComparer());

        /// <summary>
        /// Create a form for editing the rules for a feature class.
        /// </summary>
        /// <param name="tbConnection">A connection to the topobase database.</param>
        /// <param name="featureClass">The feature class for which the rules should be displayed.</param>
        public EditFeatureRulesMainForm(
            TBConnection tbConnection,
            FeatureClass featureClass)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Sets images on button fields, so it must run after InitializeComponent has created
            // them.
            SetButtonsIcon();

            mLogger = log4net.LogManager.GetLogger(this.GetType());

            mTBConnection = tbConnection;
            mFeatureClass = featureClass;

            // Texts for DeleteRuleDef and DeleteRuleGroup; the confirmation text gets a line break
            // in its first placeholder.
            strNotDeletable = Properties.Resources.RuleNotDeletable;
            strTitleNotDeletable = Properties.Resources.SystemDefinition;
            strDeleteRuleDef = string.Format(Properties.Resources.DeleteTheSelectedRuleDefinition, Environment.NewLine);
            strTitleDeleteRuleDef = Properties.Resources.DeleteRuleDefinition;

            // Wired here, before Load runs, so every rule base control added while loading passes
            // through pnlRuleBases_ControlAdded and is recorded as UnChanged.
            pnlRuleBasesServer.ControlAdded += pnlRuleBases_ControlAdded;
            pnlRuleBasesServer.ControlRemoved += pnlRuleBases_ControlRemoved;
            pnlRuleBasesClient.ControlAdded += pnlRuleBases_ControlAdded;
            pnlRuleBasesClient.ControlRemoved += pnlRuleBases_ControlRemoved;
            // Enables the client Edit button only for group items. ClientSideSelectedPanelChanged,
            // added to the same event later in Load, runs after this handler and recomputes the
            // button with a selection check as well.
            pnlRuleDefsClient.SelectedPanelChanged += pnlRuleDefsClient_SelectedPanelChanged;

            // Makes each button taller when its localized text needs more lines than the minimum
            // height allows.
            SetButtonSizeDependingOnText(btnEditRuleBaseClient);
            SetButtonSizeDependingOnText(btnOrderUpClient);
            SetButtonSizeDependingOnText(btnOrderDownClient);
            SetButtonSizeDependingOnText(btnEditRuleDefClient);
            SetButtonSizeDependingOnText(btnNewRuleDefClient);
            SetButtonSizeDependingOnText(btnNewGroupClient);
            SetButtonSizeDependingOnText(btnDeleteRuleDefClient);
            SetButtonSizeDependingOnText(btnEditRuleBase);
            SetButtonSizeDependingOnText(btnOrderUp);
            SetButtonSizeDependingOnText(btnOrderDown);
            SetButtonSizeDependingOnText(btnEditRuleDef);
            SetButtonSizeDependingOnText(btnNewRuleDef);
            SetButtonSizeDependingOnText(btnNewGroupServer);
            SetButtonSizeDependingOnText(btnDeleteRuleDef);
        }

        /// <summary>
        /// Marked obsolete as an error, so compiled code cannot use this parameterless constructor
        /// and only the designer can; it leaves the connection and the feature class null.
        /// </summary>
        [Obsolete("Only for the designer", true)]
        public EditFeatureRulesMainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose, not on
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Drag and Drop Handlers

        /// <summary>
        /// Drop handler for the rule bases panels and for each RuleBaseControl. It turns a dropped
        /// definition, or every definition of a dropped group, into a new active rule base for
        /// mFeatureClass.
        /// </summary>
        private void pnlRuleBases_DragDrop(
            object sender, 
            DragEventArgs e)
        {
            // Accept the DRAG objects: a RuleDef or a RuleGroup
            if (!e.Data.GetDataPresent(typeof(RuleDef)) && !e.Data.GetDataPresent(typeof(RuleGroup)))
            {
                // Any other data is refused with no change to either panel.
                e.Effect = DragDropEffects.None;
                return;
            }

            // Acts only when the source allows exactly Move; a drag that also allows Copy or Link
            // leaves both panels untouched.
            if (e.AllowedEffect == DragDropEffects.Move)
            {
                if (e.Data.GetDataPresent(typeof(RuleDef)))
                {
                    RuleDef def = e.Data.GetData(typeof(RuleDef)) as RuleDef;

                    // Create the new rule
                    RuleBase rb = new RuleBase(mTBConnection);
                    // The rule base exists only in memory at this point; adding its control raises
                    // ControlAdded, which records it as Added so that Save writes it.
                    rb.Active = true;
                    rb.FeatureClass = mFeatureClass;
                    rb.RuleDef = def;

                    // Create corresponding control
                    RuleBaseControl rbCtrl = new RuleBaseControl();
                    rbCtrl.RuleBase = rb;

                    RegisterRuleBaseHandlers(rbCtrl);

                    // Add the control in RuleBases and do not forget to remove the control in the RuleDefs 
                    (sender as RuleBasePanel).Controls.Add(rbCtrl);

                    // Move DRAG object from Group zone to Base zone
                    e.Effect = DragDropEffects.Move;

                    // Selects the new item so the order and edit buttons act on it.
                    rbCtrl.Select();
                }
                else
                {
                    RuleGroup grp = e.Data.GetData(typeof(RuleGroup)) as RuleGroup;

                    RuleBaseControl rbCtrlFirst = null;

                    // Creates one rule base per definition of the group, without the Applies check
                    // that btnAddRuleBaseClicked makes.
                    foreach (RuleDef def in mTBConnection.RuleDefs[grp])
                    {
                        RuleBase rb = new RuleBase(mTBConnection);
                        rb.Active = true;
                        rb.FeatureClass = mFeatureClass;
                        rb.RuleDef = def;

                        // Create corresponding control
                        RuleBaseControl rbCtrl = new RuleBaseControl();
                        rbCtrl.RuleBase = rb;

                        RegisterRuleBaseHandlers(rbCtrl);

                        (sender as RuleBasePanel).Controls.Add(rbCtrl);
                        // Only the first created control is kept so it can be selected after the
                        // loop; an empty group leaves nothing selected.
                        if (rbCtrlFirst == null)
                        {
                            rbCtrlFirst = rbCtrl;
                        }
                    }

                    // Move DRAG object from Group zone to Base zone
                    e.Effect = DragDropEffects.Move;

                    if (rbCtrlFirst != null)
                    {
                        rbCtrlFirst.Select();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the Move cursor for definitions and groups; other data leave e.Effect unchanged.
        /// </summary>
        private void pnlRuleBases_DragOver(
            object sender, 
            DragEventArgs e)
        {
            // Accept the DRAG objects
            if (e.Data.GetDataPresent(typeof(RuleDef)) || e.Data.GetDataPresent(typeof(RuleGroup)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Drop handler for the definitions panels and their items. It returns a dragged rule base
        /// to the available list as a definition item, or as a group item if its definition belongs
        /// to a group.
        /// </summary>
        private void pnlRuleBaseDefs_DragDrop(
           object sender,
           DragEventArgs e)
        {
            // Accept the DRAG object
            if (!e.Data.GetDataPresent(typeof(RuleBase)))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (e.AllowedEffect == DragDropEffects.Move)
            {
                // Remove the DRAG control in RuleBases
                RuleBase rb = e.Data.GetData(typeof(RuleBase)) as RuleBase;

                RuleBasePanelItem ctrl;

                RuleDef def = rb.RuleDef;
                
                // Create corresponding control
                if (def.HasGroup)
                {
                    // Create corresponding group control
                    ctrl = new RuleDefinitionGroupControl();
                    (ctrl as RuleDefinitionGroupControl).Connection = mTBConnection;
                    (ctrl as RuleDefinitionGroupControl).RuleGroup = mTBConnection.RuleGroups[def.GroupID];

                    // The side comes from the definition, not from the panel that received the
                    // drop.
                    RuleBasePanel aPanel;

                    if (def.IsServerRuleDef)
                    {
                        aPanel = pnlRuleBasesServer;
                    }
                    else
                    {
                        aPanel = pnlRuleBasesClient;
                    }

                    // A group moves as a whole, so the other rule bases of the same group also
                    // leave the rule bases panel, each one raising ControlRemoved. The loop runs
                    // backward so that removing a control does not shift the indexes still to
                    // visit. The dragged rule base itself is skipped by its ID.
                    for (int i = aPanel.Controls.Count - 1; i >= 0; i--)
                    {
                        RuleBaseControl ctrlRB = aPanel.Controls[i] as RuleBaseControl;
                        if (ctrlRB != null && ctrlRB.RuleBase.RuleDef.GroupID == def.GroupID && ctrlRB.RuleBase.ID != rb.ID)
                        {
                            aPanel.Controls.Remove(ctrlRB);
                        }
                    }
                }
                else
                {
                    // Create corresponding definition control
                    ctrl = new RuleDefinitionControl();
                    (ctrl as RuleDefinitionControl).RuleDef = def;
                }

                // Wires drag, drop and double click so the new item behaves like the items built
                // in Load.
                RegisterRuleDefinitionHandlers(ctrl);

                // Add the control in RuleDefs and do not forget to remove the control in the RuleBases 
                (sender as RuleBasePanel).Controls.Add(ctrl);

                // Move DRAG object from Group zone to Base zone
                e.Effect = DragDropEffects.Move;

                ctrl.Select();
            }            
        }

        /// <summary>
        /// Shows the Move cursor only for dragged rule bases; other data leave e.Effect unchanged.
        /// </summary>
        private void pnlRuleBaseDefs_DragOver(
            object sender, 
            DragEventArgs e)
        {
            // Accept the DRAG objects
            if (e.Data.GetDataPresent(typeof(RuleBase)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        #endregion

        #region Loading and Closing Handlers
        /// <summary>
        /// Fills all four panels in three passes. First come the feature class's rule bases, which
        /// reserve their definition ids. Next come the groups, skipping any group already used by a
        /// rule base. Last come standalone definitions, but only those that apply and are still
        /// unreserved. If the user answers Cancel to a data error prompt, the form closes at once.
        /// </summary>
        private void EditFeatureRulesForm_Load(
            object sender,
            EventArgs e)
        {
            this.Icon =
                Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(
                    Properties.Resources.TopobaseAdminIconName);

            // Display the FC caption in a textbox
            tbFeatureClass.Text = mFeatureClass.Caption;

            // local variables to easily control what is inserted or not from server data
            // seems to be faster than calling Contains on the List object
            Hashtable htRuleBase = new Hashtable();
            // Used as sets: htRuleBase holds definition ids already shown on either side, and
            // htRuleGroup holds group ids already represented. Hashtable.Add throws
            // ArgumentException on a repeated key, which is how duplicates are found below.
            Hashtable htRuleGroup = new Hashtable();

            // Shared by every error in one loop: the prompt is shown once, and its first answer
            // applies to all later errors of that loop.
            bool displayMessageRuleBase = false;
            bool deleteRuleBase = false;

            // Build the list of RuleBases
            // Only the RuleBases of the Feature Class of this dialog are kept
            RuleBaseList rbToDelete = new RuleBaseList();

            // Each rule base becomes a control placed on the server or client side according to
            // its definition.
            foreach (RuleBase rb in mFeatureClass.RuleBases)
            {
                RuleBaseControl rbCtrl = new RuleBaseControl();
                rbCtrl.RuleBase = rb;

                try
                {                    
                    // Throws ArgumentException when a second rule base of this feature class uses
                    // the same definition, which jumps to the catch before the control is placed.
                    htRuleBase.Add(rb.RuleDefId, null);

                    RegisterRuleBaseHandlers(rbCtrl);

                    if (rb.RuleDef.IsServerRuleDef)
                    {
                        pnlRuleBasesServer.Controls.Add(rbCtrl);
                    }
                    else
                    {
                        pnlRuleBasesClient.Controls.Add(rbCtrl);
                    }

                    // Collect Group ID for groups with at least one definition for this FC
                    // => used in order to check if the Group names are unique
                    // (really checking if the Group ID is unique)
                    if (rb.RuleDef.HasGroup)
                    {
                        // Recording the group id keeps the group out of the definitions panel
                        // later, since part of it is already assigned.
                        long grpID = rb.RuleDef.GroupID;

                        if (!htRuleGroup.ContainsKey(grpID))
                        {
                            htRuleGroup.Add(grpID, null);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // Yes queues the duplicate for deletion and No keeps it. Cancel closes the
                    // form while mInitialisation is still true, so FormClosed only clears pending
                    // trigger updates.
                    if (!displayMessageRuleBase)
                    {
                        DialogResult answer = MessageBox.Show(
                            this,
                            Properties.Resources.IllegalRuleBasesFound,
                            Properties.Resources.DataErrorFound,
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);

                        displayMessageRuleBase = true;

                        if (answer == DialogResult.Cancel)
                        {
                            Close();
                            return;
                        }
                        else if (answer == DialogResult.Yes)
                        {
                            deleteRuleBase = true;
                        }
                    }

                    if (deleteRuleBase)
                    {
                        mLogger.InfoFormat(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "The rule bases contained errors which are were fixed automatically.\r\n" +
                            "- RuleDef Name: {0}\r\n" +
                            "- RuleBase ID: {1}\r\n" +
                            "- FeatureClass Name: {2}",
                            rb.RuleDef.Name,
                            rb.ID,
                            mFeatureClass.Name);
                        // Queued rather than removed now, and given no control; the removals run
                        // after the enumeration of mFeatureClass.RuleBases has ended.
                        rbToDelete.Add(rb);
                    }
                    else
                    {
                        mLogger.WarnFormat(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "The rule bases contained errors. The administrator didn't fix them automatically.\r\n" +
                            "- RuleDef Name: {0}\r\n" +
                            "- RuleBase ID: {1}\r\n" +
                            "- FeatureClass Name: {2}",
                            rb.RuleDef.Name,
                            rb.ID,
                            mFeatureClass.Name);

                        // A kept duplicate still gets a control. Because mRuleBasesState matches
                        // keys by RuleDefId, ControlAdded finds the entry of the first rule base
                        // with that definition and records nothing new.
                        RegisterRuleBaseHandlers(rbCtrl);

                        if (rb.RuleDef.IsServerRuleDef)
                        {
                            pnlRuleBasesServer.Controls.Add(rbCtrl);
                        }
                        else
                        {
                            pnlRuleBasesClient.Controls.Add(rbCtrl);
                        }
                    }
                }
            }

            foreach (RuleBase rb in rbToDelete)
            {
                // Deletes the queued duplicates through the connection once the loop is done.
                mTBConnection.RuleBases.Remove(rb, true);
            }

            // Reset so the group pass gets its own prompt and its own answer.
            displayMessageRuleBase = false;
            deleteRuleBase = false;

            // Build the list of RuleGroups
            // Only the RuleGroups existing in the Rule Bases (ie in the Rule Definitions)
            // of the Feature Class of this dialog are kept
            ArrayList rgToDelete = new ArrayList();

            // RuleGroups
            foreach (RuleGroup rg in mTBConnection.RuleGroups)
            {
                try
                {
                    // A group without definitions is a data error, and the same Yes, No, Cancel
                    // prompt decides what happens to it.
                    if (mTBConnection.RuleDefs[rg].Count == 0)
                    {
                        if (!displayMessageRuleBase)
                        {
                            DialogResult answer = MessageBox.Show(
                                this,
                                Properties.Resources.RuleGroupWithoutRuleDefinitionFound,
                                Properties.Resources.DataErrorFound,
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);

                            displayMessageRuleBase = true;

                            if (answer == DialogResult.Cancel)
                            {
                                Close();
                                return;
                            }
                            else if (answer == DialogResult.Yes)
                            {
                                deleteRuleBase = true;
                            }
                        }

                        if (deleteRuleBase)
                        {
                            mLogger.InfoFormat(
                                System.Globalization.CultureInfo.InvariantCulture,
                                "The rule groups contained errors which are were fixed automatically.\r\n" +
                                "- RuleGroup Name: {0}\r\n" +
                                "- RuleGroup ID: {1}\r\n" +
                                "- FeatureClass Name: {2}",
                                rg.Name,
                                rg.ID,
                                mFeatureClass.Name);

                            // Queued for deletion and skipped, so no control is shown for it.
                            rgToDelete.Add(rg);

                            continue;
                        }
                        else
                        {
                            mLogger.WarnFormat(
                                System.Globalization.CultureInfo.InvariantCulture,
                                "The rule groups contained errors. The administrator didn't fix them automatically.\r\n" +
                                "- RuleGroup Name: {0}\r\n" +
                                "- RuleGroup ID: {1}\r\n" +
                                "- FeatureClass Name: {2}",
                                rg.Name,
                                rg.ID,
                                mFeatureClass.Name);
                        }

                    }

                    // Groups already used by a rule base were recorded in the first pass and are
                    // not offered again.
                    if (!htRuleGroup.ContainsKey(rg.ID))
                    {
                        htRuleGroup.Add(rg.ID, null);

                        // For each definition of this group, complete the list of RuleDef
                        int nbRuleDefsApplied = 0;

                        // Reserves each applicable definition of the group so the last pass does
                        // not also show it as a standalone item. If a definition id is already
                        // reserved, Add throws, and the empty catch leaves this group without a
                        // control.
                        foreach (RuleDef def in mTBConnection.RuleDefs[rg])
                        {
                            if (def.Applies(mFeatureClass))
                            {
                                nbRuleDefsApplied++;
                                htRuleBase.Add(def.ID, null);
                            }
                        }

                        // Shows the group if at least one of its definitions applies, or if it is
                        // empty and the user chose to keep it.
                        if (nbRuleDefsApplied > 0 || mTBConnection.RuleDefs[rg].Count == 0)
                        {
                            RuleDefinitionGroupControl defCtrl = new RuleDefinitionGroupControl();
                            defCtrl.Connection = mTBConnection;
                            defCtrl.RuleGroup = rg;

                            RegisterRuleDefinitionHandlers(defCtrl);

                            // An empty group goes to the server panel; otherwise its side follows
                            // its first definition, found with LINQ First().
                            if (mTBConnection.RuleDefs[rg].Count == 0 || (mTBConnection.RuleDefs[rg].First().IsServerRuleDef))
                            {
                                pnlRuleDefsServer.Controls.Add(defCtrl);                                
                            }
                            else
                            {
                                pnlRuleDefsClient.Controls.Add(defCtrl);
                            }
                        }
                    }
                }
                catch(ArgumentException)
                {
                    
                }
            }

            // Deletes the groups queued by a Yes answer, after the enumeration of RuleGroups has
            // finished.
            foreach (RuleGroup rg in rgToDelete)
            {
                mTBConnection.RuleGroups.Remove(rg);
            }

            // RuleDefs implied with some potential to fix them!
            foreach (RuleDef def in mTBConnection.RuleDefs)
            {
                // Last pass: every definition that applies to the feature class and was not
                // reserved above becomes a standalone item on its side.
                if (def.Applies(mFeatureClass))
                {
                    try
                    {
                        if (!htRuleBase.ContainsKey(def.ID))
                        {
                            htRuleBase.Add(def.ID, null);

                            RuleDefinitionControl defCtrl = new RuleDefinitionControl();
                            defCtrl.RuleDef = def;

                            RegisterRuleDefinitionHandlers(defCtrl);

                            if (def.IsServerRuleDef)
                            {
                                pnlRuleDefsServer.Controls.Add(defCtrl);
                            }
                            else
                            {
                                pnlRuleDefsClient.Controls.Add(defCtrl);
                            }
                        }

                    }
                    catch (ArgumentException)
                    {
                        
                    }
                }
            }

            // From here on, a control added to a rule bases panel counts as a user change and is
            // recorded as Added or Modified.
            mInitialisation = false;

            // Selection handlers are attached only after loading; the two calls below then set the
            // initial button states.
            pnlRuleBasesServer.SelectedPanelChanged += ServerSideSelectedPanelChanged;
            pnlRuleDefsServer.SelectedPanelChanged += ServerSideSelectedPanelChanged;
            pnlRuleBasesClient.SelectedPanelChanged += ClientSideSelectedPanelChanged;
            pnlRuleDefsClient.SelectedPanelChanged += ClientSideSelectedPanelChanged;

            SetStateOfServerSideButtons();
            SetStateOfClientSideButtons();

            // Without server-side feature rule support, the server tab is removed entirely;
            // otherwise the client tab opens first when the server tab has nothing to show.
            if (!mTBConnection.ServerSideFeatureRulesSupported)
            {
                tabControl.Controls.Remove(tpServerSide);
            }
            else
            {
                // Select tpClientSide if there are no RuleDefs and RuleBases in tpServerSide
                if (pnlRuleDefsServer.Controls.Count == 0 && pnlRuleBasesServer.Controls.Count == 0)
                {
                    tabControl.SelectTab(tpClientSide);
                }
            }
        }

        /// <summary>
        /// Returns the rulebases that have to be added.
        /// </summary>
        private RuleBaseList AddedRuleBases
        {
            // Collects entries marked Added but leaves out any rule base the feature class already
            // lists, so Save does not add it twice; an ArgumentException skips only that one
            // entry.
            get
            {
                // Faster to list all the LayerGeoClass objects of this FC
                RuleBaseList rlbEditedFC = mFeatureClass.RuleBases;

                RuleBaseList addedRlbs = new RuleBaseList();

                foreach (DictionaryEntry de in mRuleBasesState)
                {
                    if ((RuleBaseState)de.Value == RuleBaseState.Added)
                    {
                        try
                        {
                            RuleBase rb = de.Key as RuleBase;

                            if (!rlbEditedFC.Contains(rb))
                            {
                                addedRlbs.Add(rb);
                            }
                            
                        }
                        catch (ArgumentException)
                        {
                            
                        }
                    }
                }

                return addedRlbs;
            }
        }

        /// <summary>
        /// Returns the rulebases that have to be modified.
        /// </summary>
        private RuleBaseList ModifiedRuleBases
        {
            // Entries marked Modified, which Save passes to RuleBases.Update.
            get
            {
                RuleBaseList modRlbs = new RuleBaseList();

                foreach (DictionaryEntry de in mRuleBasesState)
                {
                    if ((RuleBaseState)de.Value == RuleBaseState.Modified)
                    {
                        try
                        {
                            modRlbs.Add(de.Key as RuleBase);
                        }
                        catch (ArgumentException)
                        {
                            
                        }
                        
                    }
                }

                return modRlbs;
            }
        }

        /// <summary>
        /// Returns the rulebases that have to be removed.
        /// </summary>
        private RuleBaseList RemovedRuleBases
        {
            // Entries marked Removed, which Save passes to RuleBases.Remove; a rule base added and
            // removed between saves is missing here because ControlRemoved dropped it from the
            // record.
            get
            {
                RuleBaseList remRlbs = new RuleBaseList();

                foreach (DictionaryEntry de in mRuleBasesState)
                {
                    if ((RuleBaseState)de.Value == RuleBaseState.Removed)
                    {
                        try
                        {
                            remRlbs.Add(de.Key as RuleBase);
                        }
                        catch (ArgumentException)
                        {
                            
                        }
                        
                    }
                }

                return remRlbs;
            }
        }
        #endregion

        #region Rule Bases Handlers

        #region Edit

        private void btnEditRuleBase_Click(
            object sender,
            EventArgs e)
        {
            EditRuleBase(pnlRuleBasesServer);
        }

        private void btnEditRuleBaseClient_Click(
            object sender,
            EventArgs e)
        {
            EditRuleBase(pnlRuleBasesClient);
        }

        /// <summary>
        /// The side comes from the clicked item's definition, and EditRuleBase then works on that
        /// panel's selected control.
        /// </summary>
        private void ctrlEditRuleBase_DoubleClick(
            object sender,
            EventArgs e)
        {
            // Allowed an edition only if the item to modify is also selected
            RuleBaseControl ctrl = sender as RuleBaseControl;

            if (ctrl.RuleBase.RuleDef.IsServerRuleDef)
            {
                EditRuleBase(pnlRuleBasesServer);
            }
            else
            {
                EditRuleBase(pnlRuleBasesClient);
            }
        }

        /// <summary>
        /// Opens EditRuleBaseForm for the selected rule base and does nothing without a selection.
        /// On OK, the panel re-lays its items and ctrl_RuleBaseChanged marks the rule base Modified
        /// if it was UnChanged.
        /// </summary>
        private void EditRuleBase(RuleBasePanel aPanel)
        {
            Control ctrl = aPanel.SelectedControl;

            if (ctrl == null)
            {
                return;
            }

            RuleBaseControl rbCtrl = ctrl as RuleBaseControl;

            RuleBase rb = rbCtrl.RuleBase;

            EditRuleBaseForm form = new EditRuleBaseForm(rb, mTBConnection);

            if (DialogResult.OK == form.ShowDialog())
            {
                aPanel.PositionControls();

                ctrl_RuleBaseChanged(rb);
            }
        }
        #endregion

        #region Order
        private void btnOrderUp_Click(
            object sender,
            EventArgs e)
        {
            OrderUp(pnlRuleBasesServer);
        }

        private void btnOrderUpClient_Click(
            object sender,
            EventArgs e)
        {
            OrderUp(pnlRuleBasesClient);
        }

        /// <summary>
        /// Raises the selected rule base one place through the panel; with no selection, or a
        /// selection that is not a rule base, it does nothing.
        /// </summary>
        private void OrderUp(RuleBasePanel aPanel)
        {
            RuleBaseControl rbCtrl = aPanel.SelectedControl as RuleBaseControl;

            if (rbCtrl == null)
            {
                return;
            }
            aPanel.IncreasePriority(rbCtrl);
        }

        private void btnOrderDown_Click(
            object sender,
            EventArgs e)
        {
            OrderDown(pnlRuleBasesServer);
        }

        private void btnOrderDownClient_Click(
            object sender,
            EventArgs e)
        {
            OrderDown(pnlRuleBasesClient);
        }

        /// <summary>
        /// Lowers the selected rule base one place; it has the same no-selection guard as OrderUp.
        /// </summary>
        private void OrderDown(RuleBasePanel aPanel)
        {
            RuleBaseControl rbCtrl = aPanel.SelectedControl as RuleBaseControl;

            if (rbCtrl == null)
            {
                return;
            }

            aPanel.DecreasePriority(rbCtrl);
        }
        #endregion
        #endregion

        #region Rule Definitions Handlers

        #region Edit
        /// <summary>
        /// Server Edit button: a group opens the group editor, and a single definition opens the
        /// definition editor.
        /// </summary>
        private void btnEditRuleDefServer_Click(
            object sender,
            EventArgs e)
        {
            Control ctrl = pnlRuleDefsServer.SelectedControl;

            if (ctrl == null)
            {
                return;
            }

            if (ctrl is RuleDefinitionGroupControl)
            {
                EditRuleDefGroup(pnlRuleDefsServer, ctrl as RuleDefinitionGroupControl);
            }
            else
            {
                EditRuleDef(((ctrl as RuleDefinitionControl).RuleDef));
            }
        }

        /// <summary>
        /// On the client side only groups can be edited; a selected single definition, or no
        /// selection, does nothing.
        /// </summary>
        private void btnEditRuleDefClient_Click(
            object sender,
            EventArgs e)
        {
            Control ctrl = pnlRuleDefsClient.SelectedControl;

            if (!(ctrl is RuleDefinitionGroupControl))
            {
                return;
            }

            EditRuleDefGroup(pnlRuleDefsClient, ctrl as RuleDefinitionGroupControl);
        }

        /// <summary>
        /// Double-click handler for every definition item and group item; for a group, the side is
        /// taken from the panel the item sits in.
        /// </summary>
        private void btnEditRuleDef_DoubleClick(
            object sender,
            EventArgs e)
        {
            // Allowed an edition only if the item to modify is also selected
            if (sender is RuleDefinitionControl)
            {
                EditRuleDef((sender as RuleDefinitionControl).RuleDef);
            }
            else
            {
                // If the user clicks a side to the button => find back the side
                RuleDefinitionGroupControl aControl = (sender as RuleDefinitionGroupControl);

                EditRuleDefGroup(aControl.Parent as RuleBasePanel, aControl);
            }
        }

        /// <summary>
        /// Opens EditRuleDefForm on the definition; after OK, only the server definitions panel is
        /// re-laid out. An ArgumentException from the dialog is swallowed, and the panels stay as
        /// they were.
        /// </summary>
        private void EditRuleDef(RuleDef def)
        {
            EditRuleDefForm form = new EditRuleDefForm(def, mTBConnection);
			
            try
            {
                if (DialogResult.OK == form.ShowDialog())
                {
                    pnlRuleDefsServer.PositionControls();
                }
            }
            catch (ArgumentException)
            {
			}
        }

        /// <summary>
        /// Creates a group when aGrpCtrl is null and edits it otherwise. The dialog receives the
        /// rule bases currently in the matching rule bases panel. After OK, definitions moved into
        /// the group lose their standalone items, and definitions moved out get new standalone
        /// items.
        /// </summary>
        private void EditRuleDefGroup(RuleBasePanel aPanel, RuleDefinitionGroupControl aGrpCtrl)
        {
            bool serverSide = (aPanel == pnlRuleDefsServer);

            RuleBaseList rbs = new RuleBaseList();

            if (serverSide)
            {
                // Every child of the rule bases panels is expected to be a RuleBaseControl, since
                // the foreach cast throws for any other control.
                foreach (RuleBaseControl rbC in pnlRuleBasesServer.Controls)
                {
                    rbs.Add(rbC.RuleBase);
                }
            }
            else
            {
                foreach (RuleBaseControl rbC in pnlRuleBasesClient.Controls)
                {
                    rbs.Add(rbC.RuleBase);
                }
            }

            EditDefinitionGroupForm form = new EditDefinitionGroupForm(mTBConnection, rbs, serverSide);

            // Fill the form with the group if necessary (=null for the creation)
            if (aGrpCtrl != null)
            {
                form.RuleGroup = aGrpCtrl.RuleGroup;
            }

            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            RuleGroup rg = form.RuleGroup;

            // A new group gets its control only after the dialog returns OK, so a cancelled
            // creation leaves nothing in the panel.
            if (aGrpCtrl == null)
            {
                aGrpCtrl = new RuleDefinitionGroupControl();
                aGrpCtrl.Connection = mTBConnection;
                aGrpCtrl.RuleGroup = rg;

                RegisterRuleDefinitionHandlers(aGrpCtrl);

                aPanel.Controls.Add(aGrpCtrl);
            }

            // Items are gathered first and removed in a second loop, because removing from
            // aPanel.Controls while enumerating it would break the enumeration.
            ArrayList toRemove = new ArrayList();

            ArrayList toAdd = form.AddedRuleDefs;

            if (toAdd.Count > 0)
            {
                foreach (RuleBasePanelItem item in aPanel.Controls)
                {
                    if (item is RuleDefinitionControl)
                    {
                        RuleDefinitionControl rbC = item as RuleDefinitionControl;

                        if (toAdd.Contains(rbC.RuleDef))
                        {
                            toRemove.Add(item);
                        }
                    }
                }

                foreach (RuleBasePanelItem item in toRemove)
                {
                    aPanel.Controls.Remove(item);
                }
            }

            // Definitions taken out of the group reappear as standalone items with the usual
            // handlers.
            foreach (RuleDef def in form.RemovedRuleDefs)
            {
                RuleDefinitionControl defCtrl = new RuleDefinitionControl();
                defCtrl.RuleDef = def;

                RegisterRuleDefinitionHandlers(defCtrl);

                aPanel.Controls.Add(defCtrl);
            }

            aPanel.PositionControls();
        }
        #endregion

        #region New
        /// <summary>
        /// Server New button: builds a fresh RuleDef and, only if the editor returns OK, adds its
        /// item to the server definitions panel. The client New button is wired to
        /// btnNewGroupClient_Click instead.
        /// </summary>
        private void btnNewRuleBaseDef_Click(
            object sender,
            EventArgs e)
        {
            RuleDef def = new RuleDef(mTBConnection, true);
            // Fill the new rule
            EditRuleDefForm form = new EditRuleDefForm(def, mTBConnection);
            try
            { 
                DialogResult result = form.ShowDialog();

                if (result == DialogResult.OK)
                {
                    RuleDefinitionControl defCtrl = new RuleDefinitionControl();
                    defCtrl.RuleDef = def;

                    RegisterRuleDefinitionHandlers(defCtrl);

                    pnlRuleDefsServer.Controls.Add(defCtrl);
                }
            }
            catch (ArgumentException)
            {
			}
        }
        #endregion

        #region Delete
        private void btnDeleteRuleBaseDef_Click(
            object sender,
            EventArgs e)
        {
            DeleteRuleDefOrGroup(pnlRuleDefsServer);

        }

        private void btnDeleteRuleDefClient_Click(
            object sender,
            EventArgs e)
        {
            DeleteRuleDefOrGroup(pnlRuleDefsClient);
        }

        /// <summary>
        /// Dispatches on the type of the selected item; with no selection it does nothing.
        /// </summary>
        private void DeleteRuleDefOrGroup(
            RuleBasePanel aPanel)
        {
            Control ctrl = aPanel.SelectedControl;

            if (ctrl == null)
            {
                return;
            }

            if (ctrl is RuleDefinitionControl)
            {
                DeleteRuleDef(aPanel, ctrl as RuleDefinitionControl);
            }
            else if (ctrl is RuleDefinitionGroupControl)
            {
                DeleteRuleGroup(aPanel, ctrl as RuleDefinitionGroupControl);
            }
        }

        /// <summary>
        /// Deletes one definition after confirmation and refuses system rules. It works on the
        /// connection's collections directly, not through mRuleBasesState, so it does not wait for
        /// Save.
        /// </summary>
        private void DeleteRuleDef(RuleBasePanel aPanel, RuleDefinitionControl defCtrl)
        {
            RuleDef def = defCtrl.RuleDef;
            
            // Forbidden operation
            if (def.IsSystemRule)
            {
                MessageBox.Show(
                    this,
                    strNotDeletable,
                    strTitleNotDeletable,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            DialogResult answer =
                MessageBox.Show(
                    this,
                    strDeleteRuleDef,
                    strTitleDeleteRuleDef,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

            if (answer == DialogResult.Yes)
            {
                aPanel.Controls.Remove(defCtrl);

                // The rule bases are copied out first, because removing them from
                // mTBConnection.RuleBases while enumerating RuleBases[def] could change what is
                // being enumerated.
                ArrayList forDeletion = new ArrayList();

                // Remove all rulebases before removing the rule definition from the database
                foreach (RuleBase rb in mTBConnection.RuleBases[def])
                {
                    forDeletion.Add(rb);
                }

                foreach (RuleBase rb in forDeletion)
                {
                    mTBConnection.RuleBases.Remove(rb, false);
                }

                // Delete the definition itself
                mTBConnection.RuleDefs.Remove(def);
                // Triggers are updated once, after the definition and its rule bases are gone.
                mTBConnection.RuleBases.UpdateTriggers();
            }
        }

        /// <summary>
        /// Deletes a group after confirmation and refuses system groups. Yes deletes its
        /// definitions together with their rule bases, No keeps the definitions as standalone
        /// items, and Cancel does nothing.
        /// </summary>
        private void DeleteRuleGroup(RuleBasePanel aPanel, RuleDefinitionGroupControl grpCtrl)
        {
            RuleGroup grp = grpCtrl.RuleGroup;

            // Forbidden operation
            if (grp.IsSystemGroup)
            {
                MessageBox.Show(
                    this,
                    strNotDeletable,
                    strTitleNotDeletable,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            DialogResult answer =
                MessageBox.Show(
                    this,
                    String.Format(Properties.Resources.DeleteTheSelectedRuleGroup, Environment.NewLine),
                    strTitleDeleteRuleDef,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

            bool deleteRuleDefs = false;

            if (answer == DialogResult.Cancel)
            {
                return;
            }
            else if (answer == DialogResult.Yes)
            {
                deleteRuleDefs = true;
            }

            if (deleteRuleDefs)
            {
                // ToArray takes a snapshot, since removing definitions changes the set that
                // RuleDefs[grp] returns.
                foreach (RuleDef def in mTBConnection.RuleDefs[grp].ToArray())
                {
                    // Remove all rulebases before removing the rule definition from the database
                    ArrayList forDeletion = new ArrayList();

                    foreach (RuleBase rb in mTBConnection.RuleBases[def])
                    {
                        forDeletion.Add(rb);
                    }

                    foreach (RuleBase rb in forDeletion)
                    {
                        mTBConnection.RuleBases.Remove(rb, false);
                    }

                    // Delete the definition itself
                    mTBConnection.RuleDefs.Remove(def);
                }
            }
            else // the RulesDefs of the RuleGroup are not deleted
            {
                // A snapshot for the same reason: RemoveRuleDef shrinks the group while it is
                // walked.
                foreach (RuleDef def in mTBConnection.RuleDefs[grp].ToArray())
                {
                    // Remove the dependency to the group for each
                    // else => unable to delete the RuleGroup
                    grp.RemoveRuleDef(def);
                    mTBConnection.RuleDefs.Update(def);

                    // Create for each a control
                    RuleDefinitionControl defCtrl = new RuleDefinitionControl();
                    defCtrl.RuleDef = def;

                    aPanel.Controls.Add(defCtrl);
                }
            }

            aPanel.Controls.Remove(grpCtrl);
            // The group is removed only after every one of its definitions has left it or been
            // deleted.
            mTBConnection.RuleGroups.Remove(grp);
            mTBConnection.RuleBases.UpdateTriggers();
        }

        #endregion
        #endregion

        #region Remove / Add RuleBase Handlers

        private void btnAddRuleBase_Click(
            object sender,
            EventArgs e)
        {
            btnAddRuleBaseClicked(pnlRuleBasesServer, pnlRuleDefsServer);
        }

        private void btnAddRuleBaseClient_Click(
            object sender,
            EventArgs e)
        {
            btnAddRuleBaseClicked(pnlRuleBasesClient, pnlRuleDefsClient);
        }

        /// <summary>
        /// Moves the selected definition, or every applicable definition of the selected group,
        /// into the rule bases panel as new active rule bases. Each added control raises
        /// ControlAdded, which records it as Added and, when its priority is 100, places it after
        /// the previous last rule base.
        /// </summary>
        private void btnAddRuleBaseClicked(
            RuleBasePanel aRuleBasesPnl,
            RuleBasePanel aRuleDefsPnl)
        {
            if (aRuleDefsPnl.SelectedControl is RuleDefinitionControl)
            {
                // Only one def is affected
                RuleDefinitionControl defCtrl = aRuleDefsPnl.SelectedControl as RuleDefinitionControl;

                // Create a rulebase for the RuleDef of the control selected
                RuleBase rb = new RuleBase(mTBConnection);
                rb.Active = true;
                rb.FeatureClass = mFeatureClass;
                rb.RuleDef = defCtrl.RuleDef;

                rb.CheckRuleDefWithFC();

                // Create a rulebase control and add it to the rulebase panel
                RuleBaseControl rbCtrl = new RuleBaseControl();
                rbCtrl.RuleBase = rb;

                RegisterRuleBaseHandlers(rbCtrl);

                // The definition item is discarded here; if the rule base is later removed, a new
                // item is built for its definition.
                aRuleDefsPnl.Controls.Remove(defCtrl);
                aRuleBasesPnl.Controls.Add(rbCtrl);

                rbCtrl.Select();
            }
            else if (aRuleDefsPnl.SelectedControl is RuleDefinitionGroupControl)
            {
                RuleDefinitionGroupControl grpCtrl = aRuleDefsPnl.SelectedControl as RuleDefinitionGroupControl;

                RuleBaseControl rbCtrlFirst = null;

                // Apply some verification in the RuleBaseControl for defs of the group
                foreach (RuleDef def in mTBConnection.RuleDefs[grpCtrl.RuleGroup])
                {
                    if (def.Applies(mFeatureClass))
                    {
                        // Create a rulebase for the RuleDef of the control selected
                        RuleBase rb = new RuleBase(mTBConnection);
                        rb.Active = true;
                        rb.FeatureClass = mFeatureClass;
                        rb.RuleDef = def;

                        // Create a rulebase control and add it to the rulebase panel
                        RuleBaseControl rbCtrl = new RuleBaseControl();
                        rbCtrl.RuleBase = rb;

                        RegisterRuleBaseHandlers(rbCtrl);

                        // Runs for each applicable definition, but the group item is removed only
                        // once and later calls find it already gone. If no definition applies, the
                        // group item stays and nothing is selected.
                        aRuleDefsPnl.Controls.Remove(grpCtrl);
                        aRuleBasesPnl.Controls.Add(rbCtrl);

                        if (rbCtrlFirst == null)
                        {
                            rbCtrlFirst = rbCtrl;
                        }
                    }

                }


                if (rbCtrlFirst != null)
                {
                    rbCtrlFirst.Select();
                }
            }
        }

        private void btnRemoveRuleBase_Click(
            object sender,
            EventArgs e)
        {
            btnRemoveRuleBaseClicked(pnlRuleBasesServer, pnlRuleDefsServer);
        }

        private void btnRemoveRuleBaseClient_Click(
            object sender,
            EventArgs e)
        {
            btnRemoveRuleBaseClicked(pnlRuleBasesClient, pnlRuleDefsClient);
        }

        /// <summary>
        /// Reverse of btnAddRuleBaseClicked: the selected rule base leaves the rule bases panel and
        /// its definition returns to the definitions panel, as a group item when it has a group.
        /// Each removal raises ControlRemoved, which forgets unsaved Added rule bases and marks the
        /// others Removed.
        /// </summary>
        private void btnRemoveRuleBaseClicked(
            RuleBasePanel aRuleBasesPnl,
            RuleBasePanel aRuleDefsPnl)
        {
            RuleBaseControl rbCtrl = aRuleBasesPnl.SelectedControl as RuleBaseControl;

            if (rbCtrl == null)
            {
                return;
            }

            RuleBase rb = rbCtrl.RuleBase;

            // Create a definition control and add it to the rule definition panel
            RuleDef def = rb.RuleDef;

            RuleBasePanelItem ctrl;

            // Create corresponding control
            if (def.HasGroup)
            {
                // Create corresponding group control
                ctrl = new RuleDefinitionGroupControl();
                (ctrl as RuleDefinitionGroupControl).Connection = mTBConnection;
                (ctrl as RuleDefinitionGroupControl).RuleGroup = mTBConnection.RuleGroups[def.GroupID];

                // Delete all controls with the same Group ID
                // Problem with collection modification if Controls is used => use an index to go backward
                for (int i = aRuleBasesPnl.Controls.Count - 1; i >= 0; i--)
                {
                    RuleBaseControl ctrlRB = aRuleBasesPnl.Controls[i] as RuleBaseControl;
                    if (ctrlRB != null && ctrlRB.RuleBase.RuleDef.GroupID == def.GroupID && ctrlRB.RuleBase.ID != rb.ID)
                    {
                        aRuleBasesPnl.Controls.Remove(ctrlRB);
                    }
                }
            }
            else
            {
                // Create corresponding definition control
                ctrl = new RuleDefinitionControl();
                (ctrl as RuleDefinitionControl).RuleDef = def;
            }


            RegisterRuleDefinitionHandlers(ctrl);

            // Removed last, after its group mates, so no member of that group remains in the
            // panel.
            aRuleBasesPnl.Controls.Remove(rbCtrl);
            aRuleDefsPnl.Controls.Add(ctrl);

            ctrl.Select();
        }

        #endregion

        #region btn new group

        /// <summary>
        /// Both btnNewRuleDefClient and btnNewGroupClient are wired to this handler, so any new
        /// client-side entry is created through the group editor.
        /// </summary>
        private void btnNewGroupClient_Click(
            object sender,
            EventArgs e)
        {

            EditRuleDefGroup(pnlRuleDefsClient, null);
        }

        private void btnNewGroupServer_Click(object sender, EventArgs e)
        {
            EditRuleDefGroup(pnlRuleDefsServer, null);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic for this dialog.
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_EditFeatureRulesMainForm);
        }

        #endregion

        #region Save Handler

        /// <summary>
        /// Writes the recorded changes and then rebuilds the feature class triggers. The form is
        /// disabled during the work and re-enabled on each early return, so the user can correct
        /// the problem and save again.
        /// </summary>
        private void btnSave_Click(
            object sender,
            EventArgs e)
        {
            Enabled = false;

            RuleBases rbs = mTBConnection.RuleBases;

            try
            {
                // The record is applied in this order: additions, then updates, then removals,
                // each call passing false as the second argument.
                foreach (RuleBase rb in AddedRuleBases)
                {
                    rbs.Add(rb, false);
                }

                foreach (RuleBase rb in ModifiedRuleBases)
                {
                    rbs.Update(rb, false);
                }

                foreach (RuleBase rb in RemovedRuleBases)
                {
                    rbs.Remove(rb, false);
                }

                // Keys are copied first, because assigning through the SortedList indexer while
                // enumerating Keys would make the enumerator throw. Marking everything UnChanged
                // means a second Save after a trigger error does not write the same changes again.
                ArrayList keys = new ArrayList(mRuleBasesState.Keys);
                foreach (RuleBase rb in keys)
                {
                    mRuleBasesState[rb] = RuleBaseState.UnChanged;
                }
            }
            catch (Exception.DbException.DatabaseException de)
            {
                // A database error leaves the record untouched, so a later Save tries the same
                // changes again.
                MessageBox.Show(
                    this,
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.RuleBaseTriggerCompilationFailed, 
                    de.Message),
                    ProductInfo.CurrentProductName, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                Enabled = true;
                return;
            }

            // Trigger errors do not stop the dialog outright; their text is kept in
            // mInvalidTriggerMessage so Cancel can warn about it later.
            try
            {
                // Try to create the triggers for this FeatureClass, if there are invalid column names an exception
                // is thrown.
                mFeatureClass.CreateOrReplaceTriggers();
                mInvalidTriggerMessage = null;
            }
            catch (Exception.DbException.MissingOrInvalidColumnNameException ce)
            {
                mInvalidTriggerMessage = ce.Message;
                // When the exception names a column, a localized message naming that column
                // replaces the exception's own text.
                if (!string.IsNullOrEmpty(ce.ColumnName))
                {
                    mInvalidTriggerMessage = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        Properties.Resources.MissingOrInvalidColumnNameInRuleDefinition,
                        ce.ColumnName);
                }
            }
            catch (Exception.DbException.InvalidTriggerException ite)
            {
                mInvalidTriggerMessage = ite.Message;
            }
            catch (Exception.DbException.UncaughtJavaException uje)
            {
                mInvalidTriggerMessage = uje.Message;
            }

            if (!string.IsNullOrEmpty(mInvalidTriggerMessage))
            {
                MessageBox.Show(
                    this,
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.RuleBaseTriggerCompilationFailed, 
                    mInvalidTriggerMessage),
                    ProductInfo.CurrentProductName, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
                Enabled = true;
                return;
            }

            // Setting DialogResult to OK closes the modal dialog after this handler returns, and
            // FormClosed then skips its own reset because the three collections are reset here.
            DialogResult = DialogResult.OK;
            mTBConnection.RuleDefs.Reset();
            mTBConnection.RuleGroups.Reset();
            mTBConnection.RuleBases.Reset();
            return;
        }

        #endregion

        #region Cancel Handler

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so without a trigger error the
        /// dialog simply closes. With one, the user must confirm, and No sets DialogResult back to
        /// None to keep the form open.
        /// </summary>
        private void btnCancel_Click(
            object sender,
            EventArgs e)
        {
            // Handle error while saving feature rules
            if (!string.IsNullOrEmpty(mInvalidTriggerMessage))
            {
                DialogResult result = MessageBox.Show(
                    this,
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.RuleBaseTriggerCompilationNotOkWhenClosing, 
                    mInvalidTriggerMessage),
                    ProductInfo.CurrentProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);


                if (result == DialogResult.Yes)
                {
                    mLogger.ErrorFormat(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "User left the Feature Rule Editor with invalid trigger on feature class {0}. Trigger text: {1}",
                        mFeatureClass.Name,
                        mInvalidTriggerMessage);

                    // The user really wants to leave the dialog
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else
                {
                    // Keep the dialog open
                    DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Error, cancel => reset the Update in memory of the modifications
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditFeatureRulesMainForm_FormClosed(
            object sender, 
            FormClosedEventArgs e)
        {
            // If the user didn't chose Ok
            if (DialogResult != DialogResult.OK)
            {
                // Cancel all pending trigger updates
                mTBConnection.RuleBases.ClearPendingTriggerUpdates();

                // If not reset => new rule bases not removed
                // During initialisation => no need to reset
                if (!mInitialisation)
                {
                    // Reached only after Load has finished; these resets mirror the ones Save
                    // makes on success, so in-memory changes are dropped on Cancel or on a close
                    // by any other means.
                    mTBConnection.RuleDefs.Reset();
                    mTBConnection.RuleGroups.Reset();
                    mTBConnection.RuleBases.Reset();
                }
            }
        }
        #endregion

        #region Register Handlers
        /// <summary>
        /// Called from a rule base control's RuleBaseChanged event and from EditRuleBase. Only an
        /// UnChanged rule base moves to Modified; an Added one stays Added so Save inserts the
        /// edited version, and an untracked one is ignored.
        /// </summary>
        private void ctrl_RuleBaseChanged(RuleBase ruleBase)
        {
            try
            {
                object state = mRuleBasesState[ruleBase];
                if (null == state) return;

                switch ((RuleBaseState)state)
                {
                    case RuleBaseState.UnChanged:
                        mRuleBasesState[ruleBase] = RuleBaseState.Modified;
                        break;
                    case RuleBaseState.Added:
                        // do nothing, rule base added
                        break;
                    case RuleBaseState.Removed:
                        // do nothing, rule base removed
                        break;
                    case RuleBaseState.Modified:
                        // do nothing, rule base modified
                        break;
                }
            }
            catch (ArgumentException)
            {
                
            }
        }

        /// <summary>
        /// Records a rule base control entering a rule bases panel. Example: after loading, a new
        /// rule base with no entry becomes Added, while one removed earlier and put back (Removed)
        /// becomes Modified, so Save updates it instead of inserting it again.
        /// </summary>
        private void pnlRuleBases_ControlAdded(object sender, ControlEventArgs e)
        {
            // Assumes every control added to these panels is a RuleBaseControl.
            RuleBaseControl ctrl = e.Control as RuleBaseControl;
            RuleBase rb = ctrl.RuleBase;
            object state = mRuleBasesState[rb];

            if (state != null)
            {
                switch ((RuleBaseState)state)
                {
                    case RuleBaseState.UnChanged:
                    case RuleBaseState.Added:
                    case RuleBaseState.Modified:
                        // Already tracked: the control is only re-added, keep its state
                        return;
                }
            }

            // During Load every rule base already exists, so it is recorded as UnChanged.
            if (mInitialisation)
            {
                mRuleBasesState[rb] = RuleBaseState.UnChanged;
            }
            else
            {
                if (state == null)
                {
                    mRuleBasesState[rb] = RuleBaseState.Added;
                }
                else
                {
                    mRuleBasesState[rb] = RuleBaseState.Modified;
                }

                // Move the rule just immediately after the rule that was the last one      
                RuleBasePanel aPanel;

                if (rb.RuleDef.IsServerRuleDef)
                {
                    aPanel = pnlRuleBasesServer;
                }
                else
                {
                    aPanel = pnlRuleBasesClient;
                }

                // Example: with three items after the add, the new one is at index 2 and jumps
                // behind the item at index 1, the rule base that was last before it. Only a rule
                // base whose Priority is 100 is moved.
                int nbRuleBases = aPanel.Controls.Count;

                if (nbRuleBases > 1 && rb.Priority == 100)
                {
                    ctrl.JumpBehindItem(aPanel.Controls[nbRuleBases - 2] as RuleBaseControl);
                }
            }
        }

        private void pnlRuleBases_ControlRemoved(object sender, ControlEventArgs e)
        {
            RuleBaseControl ctrl = e.Control as RuleBaseControl;
            RuleBase rb = ctrl.RuleBase;

            try
            {
                object state = mRuleBasesState[rb];
                if (null == state) return;

                switch ((RuleBaseState)state)
                {
                    case RuleBaseState.Added:
                        // Forget the RuleBase because it has been added and removed before being saved to the Database
                        // if it wasn't forgotten it would be Added at the Save while the task is to remove it
                        mRuleBasesState.Remove(rb);
                        break;
                    default:
                        // UnChanged and Modified both become Removed, so Save deletes the stored
                        // rule base.
                        mRuleBasesState[rb] = RuleBaseState.Removed;
                        break;
                }
            }
            catch (ArgumentException)
            {
                
            }
            
        }

        /// <summary>
        /// Registered in the constructor; Load later adds ClientSideSelectedPanelChanged to the
        /// same event, and its stricter rule runs after this one and wins.
        /// </summary>
        private void pnlRuleDefsClient_SelectedPanelChanged(object sender, RuleBasePanel.SelectedPanelEventArgs e)
        {
            btnEditRuleDefClient.Enabled = (e.Panel is RuleDefinitionGroupControl);
        }

        private void ServerSideSelectedPanelChanged(object sender, RuleBasePanel.SelectedPanelEventArgs e)
        {
            SetStateOfServerSideButtons();
        }

        private void ClientSideSelectedPanelChanged(object sender, RuleBasePanel.SelectedPanelEventArgs e)
        {
            SetStateOfClientSideButtons();
        }

        #endregion

        #region Help methods
        /// <summary>
        /// Server and client buttons share the same bitmap; under high DPI, ControlHiPPIHelper
        /// scales the bitmaps first.
        /// </summary>
        private void SetButtonsIcon()
        {
            if (!Autodesk.Map.IM.Forms.ControlHiPPIHelper.IsHiPPI)
            {
                this.btnAddRuleBaseClient.Image = this.btnAddRuleBase.Image = Autodesk.Map.IM.ImageResources.Desktop.Icons.Up32.ToBitmap();
                this.btnRemoveRuleBaseClient.Image = this.btnRemoveRuleBase.Image = Autodesk.Map.IM.ImageResources.Desktop.Icons.Down32.ToBitmap();
                this.btnOrderDownClient.Image = this.btnOrderDown.Image = Autodesk.Map.IM.ImageResources.Desktop.Icons.Down16.ToBitmap();
                this.btnOrderUpClient.Image = this.btnOrderUp.Image = Autodesk.Map.IM.ImageResources.Desktop.Icons.Up16.ToBitmap();
            }
            else
            {
                this.btnAddRuleBase.Image = this.btnAddRuleBaseClient.Image = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReSizeImageUnderHiPPI(Autodesk.Map.IM.ImageResources.Desktop.Icons.Up32.ToBitmap());
                this.btnRemoveRuleBase.Image = this.btnRemoveRuleBaseClient.Image = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReSizeImageUnderHiPPI(Autodesk.Map.IM.ImageResources.Desktop.Icons.Down32.ToBitmap());
                this.btnOrderDown.Image = this.btnOrderDownClient.Image = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReSizeImageUnderHiPPI(Autodesk.Map.IM.ImageResources.Desktop.Icons.Down16.ToBitmap());
                this.btnOrderUp.Image = this.btnOrderUpClient.Image = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReSizeImageUnderHiPPI(Autodesk.Map.IM.ImageResources.Desktop.Icons.Up16.ToBitmap());
            }
        }

        /// <summary>
        /// Register the different handlers for actions on the rule definition
        /// </summary>
        /// <param name="ctrl"></param>
        private void RegisterRuleDefinitionHandlers(RuleBasePanelItem ctrl)
        {
            // Items get the same drag handlers as the definitions panels, so a drop onto an item
            // also reaches pnlRuleBaseDefs_DragDrop.
            ctrl.DragOver += pnlRuleBaseDefs_DragOver;
            ctrl.DragDrop += pnlRuleBaseDefs_DragDrop;
            ctrl.DoubleClick += btnEditRuleDef_DoubleClick;
        }

        /// <summary>
        /// Register the different handlers for actions on the rulebase
        /// </summary>
        /// <param name="ctrl"></param>
        private void RegisterRuleBaseHandlers(RuleBaseControl ctrl)
        {
            // RuleBaseChanged feeds ctrl_RuleBaseChanged, so edits made inside the control are
            // recorded for Save.
            ctrl.DragOver += pnlRuleBases_DragOver;
            ctrl.DragDrop += pnlRuleBases_DragDrop;
            ctrl.DoubleClick += ctrlEditRuleBase_DoubleClick;
            ctrl.RuleBaseChanged += ctrl_RuleBaseChanged;
        }

        private void SetStateOfServerSideButtons()
        {
            // The rule base buttons need a non-empty panel with a selection; the Add, Edit and
            // Delete definition buttons depend on the definitions panel in the same way.
            btnOrderUp.Enabled = btnOrderDown.Enabled = btnRemoveRuleBase.Enabled = btnEditRuleBase.Enabled = (pnlRuleBasesServer.Controls.Count > 0) && (pnlRuleBasesServer.SelectedControl != null);
            btnAddRuleBase.Enabled = btnEditRuleDef.Enabled = btnDeleteRuleDef.Enabled = (pnlRuleDefsServer.Controls.Count > 0) && (pnlRuleDefsServer.SelectedControl != null);
        }

        private void SetStateOfClientSideButtons()
        {
            // Unlike on the server side, the client Delete and New buttons are not changed here,
            // and the client Edit button also needs a group item to be selected.
            btnOrderUpClient.Enabled = btnOrderDownClient.Enabled = btnRemoveRuleBaseClient.Enabled = btnEditRuleBaseClient.Enabled = (pnlRuleBasesClient.Controls.Count > 0) && (pnlRuleBasesClient.SelectedControl != null);
            btnAddRuleBaseClient.Enabled = (pnlRuleDefsClient.Controls.Count > 0) && (pnlRuleDefsClient.SelectedControl != null);
            btnEditRuleDefClient.Enabled = btnAddRuleBaseClient.Enabled && (pnlRuleDefsClient.SelectedControl is RuleDefinitionGroupControl);
        }

        /// <summary>
        /// Makes a button taller when its text wraps. Example, assuming step comes out as 3: a 75
        /// px wide button without an image leaves 75 px for text, and if the wrapped text measures
        /// 30 px high, above a 23 px minimum, the height becomes 30 + 6 = 36.
        /// </summary>
        static private void SetButtonSizeDependingOnText(Button button)
        {
            int step = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
            // calc the size needed to display all the txt
            int width = button.Width - ((button.Image == null) ? 0 : button.Image.Width + 2 * step);

            // Measuring with a width limit lets MeasureString wrap the text and report the total
            // height of all its lines.
            System.Drawing.SizeF sizef = button.CreateGraphics().MeasureString(button.Text, button.Font, width);
            if (sizef.Height > button.MinimumSize.Height)
            {
                button.Height = sizef.ToSize().Height + 2 * step;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFeatureRulesMainForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnAddRuleBase = new System.Windows.Forms.Button();
            this.btnRemoveRuleBase = new System.Windows.Forms.Button();
            this.btnEditRuleDef = new System.Windows.Forms.Button();
            this.btnNewRuleDef = new System.Windows.Forms.Button();
            this.btnDeleteRuleDef = new System.Windows.Forms.Button();
            this.lblFeatureClassTitle = new System.Windows.Forms.Label();
            this.tbFeatureClass = new System.Windows.Forms.TextBox();
            this.btnEditRuleBase = new System.Windows.Forms.Button();
            this.btnOrderUp = new System.Windows.Forms.Button();
            this.btnOrderDown = new System.Windows.Forms.Button();
            this.lblPriority = new System.Windows.Forms.Label();
            this.lblRuleBases = new System.Windows.Forms.Label();
            this.lblRuleBaseDefs = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpServerSide = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnNewGroupServer = new System.Windows.Forms.Button();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlRuleDefsServer = new RuleBasePanel();
            this.pnlRuleBasesServer = new RuleBasePanel();
            this.tpClientSide = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemoveRuleBaseClient = new System.Windows.Forms.Button();
            this.btnAddRuleBaseClient = new System.Windows.Forms.Button();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnEditRuleDefClient = new System.Windows.Forms.Button();
            this.btnNewRuleDefClient = new System.Windows.Forms.Button();
            this.btnNewGroupClient = new System.Windows.Forms.Button();
            this.btnDeleteRuleDefClient = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnEditRuleBaseClient = new System.Windows.Forms.Button();
            this.lblPriorityClient = new System.Windows.Forms.Label();
            this.btnOrderUpClient = new System.Windows.Forms.Button();
            this.btnOrderDownClient = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlRuleDefsClient = new RuleBasePanel();
            this.pnlRuleBasesClient = new RuleBasePanel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tabControl.SuspendLayout();
            this.tpServerSide.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.tpClientSide.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.MaximumSize = new System.Drawing.Size(0, 23);
            this.btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.MaximumSize = new System.Drawing.Size(0, 23);
            this.btnSave.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnAddRuleBase
            // 
            resources.ApplyResources(this.btnAddRuleBase, "btnAddRuleBase");
            this.btnAddRuleBase.MinimumSize = new System.Drawing.Size(0, 40);
            this.btnAddRuleBase.Name = "btnAddRuleBase";
            this.btnAddRuleBase.Click += new System.EventHandler(this.btnAddRuleBase_Click);
            // 
            // btnRemoveRuleBase
            // 
            resources.ApplyResources(this.btnRemoveRuleBase, "btnRemoveRuleBase");
            this.btnRemoveRuleBase.MinimumSize = new System.Drawing.Size(0, 40);
            this.btnRemoveRuleBase.Name = "btnRemoveRuleBase";
            this.btnRemoveRuleBase.Click += new System.EventHandler(this.btnRemoveRuleBase_Click);
            // 
            // btnEditRuleDef
            // 
            resources.ApplyResources(this.btnEditRuleDef, "btnEditRuleDef");
            this.btnEditRuleDef.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnEditRuleDef.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnEditRuleDef.Name = "btnEditRuleDef";
            this.btnEditRuleDef.Click += new System.EventHandler(this.btnEditRuleDefServer_Click);
            // 
            // btnNewRuleDef
            // 
            resources.ApplyResources(this.btnNewRuleDef, "btnNewRuleDef");
            this.btnNewRuleDef.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnNewRuleDef.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnNewRuleDef.Name = "btnNewRuleDef";
            this.btnNewRuleDef.Click += new System.EventHandler(this.btnNewRuleBaseDef_Click);
            // 
            // btnDeleteRuleDef
            // 
            resources.ApplyResources(this.btnDeleteRuleDef, "btnDeleteRuleDef");
            this.btnDeleteRuleDef.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnDeleteRuleDef.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnDeleteRuleDef.Name = "btnDeleteRuleDef";
            this.btnDeleteRuleDef.Click += new System.EventHandler(this.btnDeleteRuleBaseDef_Click);
            // 
            // lblFeatureClassTitle
            // 
            resources.ApplyResources(this.lblFeatureClassTitle, "lblFeatureClassTitle");
            this.lblFeatureClassTitle.Name = "lblFeatureClassTitle";
            // 
            // tbFeatureClass
            // 
            resources.ApplyResources(this.tbFeatureClass, "tbFeatureClass");
            this.tbFeatureClass.Name = "tbFeatureClass";
            this.tbFeatureClass.ReadOnly = true;
            this.tbFeatureClass.TabStop = false;
            // 
            // btnEditRuleBase
            // 
            resources.ApplyResources(this.btnEditRuleBase, "btnEditRuleBase");
            this.btnEditRuleBase.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnEditRuleBase.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnEditRuleBase.Name = "btnEditRuleBase";
            this.btnEditRuleBase.Click += new System.EventHandler(this.btnEditRuleBase_Click);
            // 
            // btnOrderUp
            // 
            resources.ApplyResources(this.btnOrderUp, "btnOrderUp");
            this.btnOrderUp.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnOrderUp.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOrderUp.Name = "btnOrderUp";
            this.btnOrderUp.Click += new System.EventHandler(this.btnOrderUp_Click);
            // 
            // btnOrderDown
            // 
            resources.ApplyResources(this.btnOrderDown, "btnOrderDown");
            this.btnOrderDown.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnOrderDown.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOrderDown.Name = "btnOrderDown";
            this.btnOrderDown.Click += new System.EventHandler(this.btnOrderDown_Click);
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.MaximumSize = new System.Drawing.Size(75, 0);
            this.lblPriority.Name = "lblPriority";
            // 
            // lblRuleBases
            // 
            resources.ApplyResources(this.lblRuleBases, "lblRuleBases");
            this.lblRuleBases.Name = "lblRuleBases";
            // 
            // lblRuleBaseDefs
            // 
            resources.ApplyResources(this.lblRuleBaseDefs, "lblRuleBaseDefs");
            this.lblRuleBaseDefs.Name = "lblRuleBaseDefs";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpServerSide);
            this.tabControl.Controls.Add(this.tpClientSide);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpServerSide
            // 
            this.tpServerSide.Controls.Add(this.panel2);
            this.tpServerSide.Controls.Add(this.flowLayoutPanel5);
            this.tpServerSide.Controls.Add(this.flowLayoutPanel4);
            this.tpServerSide.Controls.Add(this.pnlRuleDefsServer);
            this.tpServerSide.Controls.Add(this.pnlRuleBasesServer);
            this.tpServerSide.Controls.Add(this.lblRuleBases);
            this.tpServerSide.Controls.Add(this.lblRuleBaseDefs);
            resources.ApplyResources(this.tpServerSide, "tpServerSide");
            this.tpServerSide.Name = "tpServerSide";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnAddRuleBase);
            this.panel2.Controls.Add(this.btnRemoveRuleBase);
            this.panel2.Name = "panel2";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.btnEditRuleDef);
            this.flowLayoutPanel5.Controls.Add(this.btnNewRuleDef);
            this.flowLayoutPanel5.Controls.Add(this.btnNewGroupServer);
            this.flowLayoutPanel5.Controls.Add(this.btnDeleteRuleDef);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // btnNewGroupServer
            // 
            resources.ApplyResources(this.btnNewGroupServer, "btnNewGroupServer");
            this.btnNewGroupServer.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnNewGroupServer.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnNewGroupServer.Name = "btnNewGroupServer";
            this.btnNewGroupServer.Click += new System.EventHandler(this.btnNewGroupServer_Click);
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.btnEditRuleBase);
            this.flowLayoutPanel4.Controls.Add(this.lblPriority);
            this.flowLayoutPanel4.Controls.Add(this.btnOrderUp);
            this.flowLayoutPanel4.Controls.Add(this.btnOrderDown);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // pnlRuleDefsServer
            // 
            this.pnlRuleDefsServer.AllowDrop = true;
            resources.ApplyResources(this.pnlRuleDefsServer, "pnlRuleDefsServer");
            this.pnlRuleDefsServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRuleDefsServer.Name = "pnlRuleDefsServer";
            this.pnlRuleDefsServer.TabStop = true;
            this.pnlRuleDefsServer.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlRuleBaseDefs_DragOver);
            this.pnlRuleDefsServer.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlRuleBaseDefs_DragDrop);
            // 
            // pnlRuleBasesServer
            // 
            this.pnlRuleBasesServer.AllowDrop = true;
            resources.ApplyResources(this.pnlRuleBasesServer, "pnlRuleBasesServer");
            this.pnlRuleBasesServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRuleBasesServer.Name = "pnlRuleBasesServer";
            this.pnlRuleBasesServer.TabStop = true;
            this.pnlRuleBasesServer.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlRuleBases_DragOver);
            this.pnlRuleBasesServer.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlRuleBases_DragDrop);
            // 
            // tpClientSide
            // 
            this.tpClientSide.Controls.Add(this.panel1);
            this.tpClientSide.Controls.Add(this.flowLayoutPanel3);
            this.tpClientSide.Controls.Add(this.flowLayoutPanel2);
            this.tpClientSide.Controls.Add(this.label1);
            this.tpClientSide.Controls.Add(this.label3);
            this.tpClientSide.Controls.Add(this.pnlRuleDefsClient);
            this.tpClientSide.Controls.Add(this.pnlRuleBasesClient);
            resources.ApplyResources(this.tpClientSide, "tpClientSide");
            this.tpClientSide.Name = "tpClientSide";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnRemoveRuleBaseClient);
            this.panel1.Controls.Add(this.btnAddRuleBaseClient);
            this.panel1.Name = "panel1";
            // 
            // btnRemoveRuleBaseClient
            // 
            resources.ApplyResources(this.btnRemoveRuleBaseClient, "btnRemoveRuleBaseClient");
            this.btnRemoveRuleBaseClient.MinimumSize = new System.Drawing.Size(0, 40);
            this.btnRemoveRuleBaseClient.Name = "btnRemoveRuleBaseClient";
            this.btnRemoveRuleBaseClient.Click += new System.EventHandler(this.btnRemoveRuleBaseClient_Click);
            // 
            // btnAddRuleBaseClient
            // 
            resources.ApplyResources(this.btnAddRuleBaseClient, "btnAddRuleBaseClient");
            this.btnAddRuleBaseClient.MinimumSize = new System.Drawing.Size(0, 40);
            this.btnAddRuleBaseClient.Name = "btnAddRuleBaseClient";
            this.btnAddRuleBaseClient.Click += new System.EventHandler(this.btnAddRuleBaseClient_Click);
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.btnEditRuleDefClient);
            this.flowLayoutPanel3.Controls.Add(this.btnNewRuleDefClient);
            this.flowLayoutPanel3.Controls.Add(this.btnNewGroupClient);
            this.flowLayoutPanel3.Controls.Add(this.btnDeleteRuleDefClient);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // btnEditRuleDefClient
            // 
            resources.ApplyResources(this.btnEditRuleDefClient, "btnEditRuleDefClient");
            this.btnEditRuleDefClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnEditRuleDefClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnEditRuleDefClient.Name = "btnEditRuleDefClient";
            this.btnEditRuleDefClient.Click += new System.EventHandler(this.btnEditRuleDefClient_Click);
            // 
            // btnNewRuleDefClient
            // 
            resources.ApplyResources(this.btnNewRuleDefClient, "btnNewRuleDefClient");
            this.btnNewRuleDefClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnNewRuleDefClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnNewRuleDefClient.Name = "btnNewRuleDefClient";
            this.btnNewRuleDefClient.Click += new System.EventHandler(this.btnNewGroupClient_Click);
            // 
            // btnNewGroupClient
            // 
            resources.ApplyResources(this.btnNewGroupClient, "btnNewGroupClient");
            this.btnNewGroupClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnNewGroupClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnNewGroupClient.Name = "btnNewGroupClient";
            this.btnNewGroupClient.Click += new System.EventHandler(this.btnNewGroupClient_Click);
            // 
            // btnDeleteRuleDefClient
            // 
            resources.ApplyResources(this.btnDeleteRuleDefClient, "btnDeleteRuleDefClient");
            this.btnDeleteRuleDefClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnDeleteRuleDefClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnDeleteRuleDefClient.Name = "btnDeleteRuleDefClient";
            this.btnDeleteRuleDefClient.Click += new System.EventHandler(this.btnDeleteRuleDefClient_Click);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btnEditRuleBaseClient);
            this.flowLayoutPanel2.Controls.Add(this.lblPriorityClient);
            this.flowLayoutPanel2.Controls.Add(this.btnOrderUpClient);
            this.flowLayoutPanel2.Controls.Add(this.btnOrderDownClient);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnEditRuleBaseClient
            // 
            resources.ApplyResources(this.btnEditRuleBaseClient, "btnEditRuleBaseClient");
            this.btnEditRuleBaseClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnEditRuleBaseClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnEditRuleBaseClient.Name = "btnEditRuleBaseClient";
            this.btnEditRuleBaseClient.Click += new System.EventHandler(this.btnEditRuleBaseClient_Click);
            // 
            // lblPriorityClient
            // 
            resources.ApplyResources(this.lblPriorityClient, "lblPriorityClient");
            this.lblPriorityClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.lblPriorityClient.Name = "lblPriorityClient";
            // 
            // btnOrderUpClient
            // 
            resources.ApplyResources(this.btnOrderUpClient, "btnOrderUpClient");
            this.btnOrderUpClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnOrderUpClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOrderUpClient.Name = "btnOrderUpClient";
            this.btnOrderUpClient.Click += new System.EventHandler(this.btnOrderUpClient_Click);
            // 
            // btnOrderDownClient
            // 
            resources.ApplyResources(this.btnOrderDownClient, "btnOrderDownClient");
            this.btnOrderDownClient.MaximumSize = new System.Drawing.Size(75, 0);
            this.btnOrderDownClient.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOrderDownClient.Name = "btnOrderDownClient";
            this.btnOrderDownClient.Click += new System.EventHandler(this.btnOrderDownClient_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pnlRuleDefsClient
            // 
            this.pnlRuleDefsClient.AllowDrop = true;
            resources.ApplyResources(this.pnlRuleDefsClient, "pnlRuleDefsClient");
            this.pnlRuleDefsClient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRuleDefsClient.Name = "pnlRuleDefsClient";
            this.pnlRuleDefsClient.TabStop = true;
            this.pnlRuleDefsClient.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlRuleBaseDefs_DragOver);
            this.pnlRuleDefsClient.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlRuleBaseDefs_DragDrop);
            // 
            // pnlRuleBasesClient
            // 
            this.pnlRuleBasesClient.AllowDrop = true;
            resources.ApplyResources(this.pnlRuleBasesClient, "pnlRuleBasesClient");
            this.pnlRuleBasesClient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRuleBasesClient.Name = "pnlRuleBasesClient";
            this.pnlRuleBasesClient.TabStop = true;
            this.pnlRuleBasesClient.DragOver += new System.Windows.Forms.DragEventHandler(this.pnlRuleBases_DragOver);
            this.pnlRuleBasesClient.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlRuleBases_DragDrop);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.MaximumSize = new System.Drawing.Size(0, 23);
            this.btnHelp.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnHelp);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // EditFeatureRulesMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.tbFeatureClass);
            this.Controls.Add(this.lblFeatureClassTitle);
            this.MinimizeBox = false;
            this.Name = "EditFeatureRulesMainForm";
            this.Load += new System.EventHandler(this.EditFeatureRulesForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditFeatureRulesMainForm_FormClosed);
            this.tabControl.ResumeLayout(false);
            this.tpServerSide.ResumeLayout(false);
            this.tpServerSide.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.tpClientSide.ResumeLayout(false);
            this.tpClientSide.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
