/*
 * Shows a modal dialog that asks for a new position finder's name and search type. Calling
 * ShowDialog on this class fills the type list with three entries, selects the first one and
 * disables OK. Each edit of the name box then trims and upper-cases the text and checks it against
 * ForbiddenNames. It shows an error icon when the name is empty or already listed, and enables OK
 * only when the name passes. Changing the selection sets PositionFinderGUIType to the selected
 * index plus one. Callers fill ForbiddenNames before showing the dialog and read the type
 * afterwards. Help goes through Application, if one is set.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.GroupAdmin
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class CreatePositionFinderDialog : Form
	{
		
		//Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// Components are released only when disposing is true; base.Dispose then tears down
			// the form itself.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Wird vom Windows Form-Designer benötigt.
		private System.ComponentModel.IContainer components;
		private Button _ButtonOK;
		
		/// <summary>
		/// The setter moves the Button_Click handler from the old button to the new one, so
		/// replacing the control never leaves the handler on a discarded button or attaches it
		/// twice.
		/// </summary>
		internal virtual Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = Button_Click;
				Button tempButtonOK = _ButtonOK;
				if (tempButtonOK != null)
				{
					tempButtonOK.Click -= eventHandler;
				}

				_ButtonOK = value;
				tempButtonOK = _ButtonOK;
				if (tempButtonOK != null)
				{
					tempButtonOK.Click += eventHandler;
				}
			}
		}
		
		private Label _Label1;
		
		internal virtual Label Label1
		{
			get
			{
				return _Label1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_Label1 = value;
			}
		}
		
		private TextBox _TextBoxName;
		
		/// <summary>
		/// The TextChanged validation handler follows whichever TextBox is assigned here, so
		/// validation runs for the box actually on the form.
		/// </summary>
		internal virtual TextBox TextBoxName
		{
			get
			{
				return _TextBoxName;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = TextBoxContent_TextChanged;
				TextBox tempTextBoxName = _TextBoxName;
				if (tempTextBoxName != null)
				{
					tempTextBoxName.TextChanged -= eventHandler;
				}

				_TextBoxName = value;
				tempTextBoxName = _TextBoxName;
				if (tempTextBoxName != null)
				{
					tempTextBoxName.TextChanged += eventHandler;
				}
			}
		}
		
		private Label _Label2;
		
		internal virtual Label Label2
		{
			get
			{
				return _Label2;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_Label2 = value;
			}
		}
		
		private ComboBox _ComboBoxType;
		
		/// <summary>
		/// SelectedIndexChanged is wired here; it fires when ShowDialog selects index 0, and that
		/// sets mGuiType.
		/// </summary>
		internal virtual ComboBox ComboBoxType
		{
			get
			{
				return _ComboBoxType;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ComboBoxPositionType_Change;
				ComboBox tempComboBoxType = _ComboBoxType;
				if (tempComboBoxType != null)
				{
					tempComboBoxType.SelectedIndexChanged -= eventHandler;
				}

				_ComboBoxType = value;
				tempComboBoxType = _ComboBoxType;
				if (tempComboBoxType != null)
				{
					tempComboBoxType.SelectedIndexChanged += eventHandler;
				}
			}
		}
		
		private Button _ButtonCancel;
		
		/// <summary>
		/// Besides the Click handler wired here, InitializeComponent gives this button
		/// DialogResult.Cancel and makes it the form's CancelButton, so Escape also cancels.
		/// </summary>
		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = Button2_Click;
				Button tempButtonCancel = _ButtonCancel;
				if (tempButtonCancel != null)
				{
					tempButtonCancel.Click -= eventHandler;
				}

				_ButtonCancel = value;
				tempButtonCancel = _ButtonCancel;
				if (tempButtonCancel != null)
				{
					tempButtonCancel.Click += eventHandler;
				}
			}
		}
		
		private Button _ButtonHelp;
		
		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ButtonHelp_Click;
				Button tempButtonHelp = _ButtonHelp;
				if (tempButtonHelp != null)
				{
					tempButtonHelp.Click -= eventHandler;
				}

				_ButtonHelp = value;
				tempButtonHelp = _ButtonHelp;
				if (tempButtonHelp != null)
				{
					tempButtonHelp.Click += eventHandler;
				}
			}
		}
		
		/// <summary>
		/// The provider shows the validation messages next to TextBoxName; the Load handler passes
		/// it through the DPI helper.
		/// </summary>
		private System.Windows.Forms.ErrorProvider _ErrorProvider;
		
		internal virtual System.Windows.Forms.ErrorProvider ErrorProvider
		{
			get
			{
				return _ErrorProvider;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_ErrorProvider = value;
			}
		}
		//HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
		//Sie kann mit dem Windows Form-Designer modifiziert werden.  
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreatePositionFinderDialog));
            ButtonOK = new System.Windows.Forms.Button();
            Label1 = new System.Windows.Forms.Label();
            TextBoxName = new System.Windows.Forms.TextBox();
            Label2 = new System.Windows.Forms.Label();
            ComboBoxType = new System.Windows.Forms.ComboBox();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonHelp = new System.Windows.Forms.Button();
            ErrorProvider = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)ErrorProvider).BeginInit();
            SuspendLayout();
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // TextBoxName
            // 
            resources.ApplyResources(TextBoxName, "TextBoxName");
            TextBoxName.Name = "TextBoxName";
            // 
            // Label2
            // 
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            // 
            // ComboBoxType
            // 
            ComboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxType.FormattingEnabled = true;
            resources.ApplyResources(ComboBoxType, "ComboBoxType");
            ComboBoxType.Name = "ComboBoxType";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ErrorProvider
            // 
            ErrorProvider.ContainerControl = this;
            // 
            // CreatePositionFinderDialog
            // 
            AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = ButtonCancel;
            Controls.Add(ButtonHelp);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(ComboBoxType);
            Controls.Add(Label2);
            Controls.Add(TextBoxName);
            Controls.Add(Label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreatePositionFinderDialog";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)ErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// mGuiType starts at 1, the value that index 0 plus one gives, so the type already matches
        /// the first list entry before any selection event fires.
        /// </summary>
        public CreatePositionFinderDialog()
		{
            Load += CreatePositionFinderDialog_Load;
            HelpRequested += CreatePositionFinderDialog_HelpRequested;
			mForbiddenNames = new System.Collections.ArrayList();
            mHelpFilename = "AdministratorGuide.chm";
            mHelpContext = "";
            mGuiType = (Data.PositionFinderEntry.GUITypeEnum)1;
			//Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}
		
		/// <summary>
		/// Compared by exact match against trimmed, upper-cased text, so a name only blocks input
		/// when it is stored in that form, e.g. "ROADS" rather than "Roads".
		/// </summary>
		private System.Collections.ArrayList mForbiddenNames;
		private string mHelpFilename;
		private string mHelpContext;
        private Data.PositionFinderEntry.GUITypeEnum mGuiType;

        private void CreatePositionFinderDialog_Load(object sender, EventArgs e)
        {
            TextBoxName.Focus();

            var tempDim = ErrorProvider;
            // The helper takes the provider by ref, so a local copy is passed and then written
            // back through the property.
            Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref tempDim);
            ErrorProvider = tempDim;
        }

        /// <summary>
        /// Declared with new, so this setup runs only when the call goes through a
        /// CreatePositionFinderDialog reference, not through a Form reference. OK stays disabled
        /// until a valid name is typed.
        /// </summary>
        public new DialogResult ShowDialog()
		{
            ButtonOK.Enabled = false;
		    ComboBoxType.Items.Add(My.Resources.Resources.SequentialSearch);
		    ComboBoxType.Items.Add(My.Resources.Resources.FlatSearch);
		    ComboBoxType.Items.Add(My.Resources.Resources.PlugInSearch);
		    // Selecting index 0 raises SelectedIndexChanged, which sets mGuiType to 0 + 1 = 1
		    // before the dialog opens.
		    ComboBoxType.SelectedIndex = 0;
            return base.ShowDialog();
		}
		
		public System.Collections.ArrayList ForbiddenNames
		{
			get
			{
				return mForbiddenNames;
			}
		}
		
		public Data.PositionFinderEntry.GUITypeEnum PositionFinderGUIType
		{
			get
			{
				return mGuiType;
			}
		}
		
		public string HelpFilename
		{
			get
			{
				return mHelpFilename;
			}
			set
			{
				mHelpFilename = value;
			}
		}
		
		public string HelpContext
		{
			get
			{
				return mHelpContext;
			}
			set
			{
				mHelpContext = value;
			}
		}
		
		private Autodesk.Map.IM.Forms.Application mApplication;
		
		public Autodesk.Map.IM.Forms.Application Application
		{
			get
			{
				Autodesk.Map.IM.Forms.Application result = mApplication;
				return result;
			}
			set
			{
				mApplication = value;
			}
		}

        /// <summary>
        /// Does nothing when no Application has been assigned, so the help button and F1 are silent
        /// in that case.
        /// </summary>
        private void ShowHelp()
        {
            if (mApplication != null)
            {
                mApplication.ShowHelp(My.Resources.Resources.help_CreatePositionFinderDialog);
            }
        }

        private void Button_Click(Object eventSender, EventArgs eventArgs)
        {
            // Setting DialogResult before Close makes the caller's ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Button2_Click(Object eventSender, EventArgs eventArgs)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ButtonHelp_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            ShowHelp();
        }

        private void ComboBoxPositionType_Change(Object eventSender, EventArgs eventArgs)
        {
            // Indexes 0, 1 and 2 map to enum values 1, 2 and 3; checked makes the addition throw
            // on overflow instead of wrapping.
            mGuiType = (Data.PositionFinderEntry.GUITypeEnum)checked(ComboBoxType.SelectedIndex + 1);
        }
        
        private void CreatePositionFinderDialog_HelpRequested(System.Object eventSender, System.Windows.Forms.HelpEventArgs eventArgs)
        {
            ShowHelp();
        }

        private void TextBoxContent_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Normalising before the checks means " roads " becomes "ROADS" and matches a
            // forbidden entry "ROADS".
            String s = TextBoxName.Text.Trim().ToUpper();

            if ((s == ""))
            {
                ErrorProvider.SetError(TextBoxName, My.Resources.Resources.NameCanNotBeEmpty);
            }
            else if (mForbiddenNames.Contains(s))
            {
                // Clearing s makes the length test below disable OK for a duplicate name as well
                // as for an empty one.
                s = "";
                ErrorProvider.SetError(TextBoxName, My.Resources.Resources.NameAllreadyExists);
            }
            else
            {
                // Passing null removes any icon left by an earlier invalid entry.
                ErrorProvider.SetError(TextBoxName, null);
            }

            // OK is enabled only when the normalised name is neither empty nor in mForbiddenNames.
            ButtonOK.Enabled = s.Length > 0;
        }
    }
}
