/*
 * Implements the CoGo options page. On Load, SetValuesOfControls reads the all-users settings into
 * the text boxes, radio buttons and check box, and writes defaults back for some missing keys. On
 * an Unload that is not cancelled, SaveSettings parses the controls and writes them back.
 * TryDouble and TryInt32 convert text, using NaN or int.MinValue plus a flag to report failure.
 * SetWarning and ValidateAttributeName flag the point insertion precision and reliability fields
 * when no attribute-type table in the active document's connection has an attribute with that
 * name.
 */
#region Using

using System;
using System.Globalization;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

using Desktop = Autodesk.Map.IM.Forms.Ui.Desktop;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;
using Label = Autodesk.Map.IM.Forms.Label;

#endregion 

#pragma warning disable 1591

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// Lives inside the application options dialog as an ApplicationOptionPage. Its Load and Unload
	/// events, wired in InitializeComponent, drive all reading and writing of settings.
	/// </summary>
	public class CoGoOptionsForm : ApplicationOptionPage
	{
		/// <summary>
		/// Owns both error providers, so disposing it in Dispose also disposes them.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Each warned field has its own provider, because SetWarning calls Clear, which removes
		/// every error of that provider. A shared provider would let a valid field erase another
		/// field's icon.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProviderPrecision;
		private System.Windows.Forms.ErrorProvider errorProviderReliability;
		private Label labelIsNotReliable;
		private Label labelIsReliable;
		private Label labelPointPrecision;
		private Label labelPrecision;
		private Label labelReliability;
		private Label labelSplitTolerance;
		private TextBox textBoxIsNotReliable;
		private TextBox textBoxIsReliable;
		private TextBox textBoxPointPrecision;
		private TextBox textBoxPrecision;
		private TextBox textBoxReliability;
		private TextBox textBoxSplitTolerance;
		private RadioButton radioButtonBaseLineMode;
		private RadioButton radioButtonPointMode;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private CheckBox checkBoxSplit;
		private GroupBox groupBoxPrecision;
		private GroupBox groupBoxSplitTolerance;
		/// <summary>
		/// Holds the two radio buttons. Base line mode is stored as 1 and point mode as 0 under
		/// RightAngleCourse.
		/// </summary>
		private GroupBox Right_angle_course;
		private GroupBox groupBoxPointInsertion;
		private GroupBox groupBoxMain;

		public CoGoOptionsForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Possible to return NaN if value cannot be converted. Net.
		/// </summary>
		private double TryDouble( TextBox textField, Control labelControl, bool emptyTextAsNaN, bool handleError )
		{
			// The text is trimmed and parsed with the current culture; for example, in a
			// comma-decimal culture, "0,5" gives 0.5. Callers must test the result with
			// double.IsNaN, because NaN never compares equal to itself.
			string value = textField.Text.Trim();
			
			// With emptyTextAsNaN set, blank text fails silently and shows no message box.
			if ( emptyTextAsNaN && value.Length == 0 )
			{
				return double.NaN;
			}
			
			if ( double.TryParse( value, out double result ) )
			{
				return result;
			}
			
			if ( handleError )
			{
				// The message names the field by its label text, or by the text box Name when no
				// label is passed.
				string error = string.Format( Resources.fieldValueNotAValidNumber, labelControl is null ? textField.Name : labelControl.Text );
				Application.MessageBox( error );
			}
			
			return double.NaN;
		}

		/// <summary>
		/// Possible to return <see cref="int.MinValue"/> if value cannot be converted or is empty. Net.
		/// </summary>
		private int TryInt32( TextBox textField, Control labelControl, bool emptyTextAsInvalid, bool handleError, out bool isValid )
		{
			string value = textField.Text.Trim();
			
			// The flag is inverted compared with TryDouble. When emptyTextAsInvalid is false,
			// blank text counts as valid and returns int.MinValue. When it is true, blank text
			// fails TryParse and isValid becomes false.
			if ( !emptyTextAsInvalid && value.Length == 0 )
			{
				isValid = true;
				return int.MinValue;
			}
			
			isValid = int.TryParse( value, out int result );
			
			if ( isValid )
			{
				return result;
			}
			
			if ( handleError )
			{
				string error = string.Format( Resources.fieldValueNotAValidNumber, labelControl is null ? textField.Name : labelControl.Text );
				Application.MessageBox( error );
			}
			
			// The valid text "-2147483648" also returns int.MinValue, so callers must decide by
			// isValid and not by the return value.
			return int.MinValue;
		}

		/// <summary>
		/// Saves the settings for the CoGo option page. Net.
		/// </summary>
		public void SaveSettings()
		{
			Database settings = Application.Settings;
			double doubleValue;
			// Precision is written only after a successful parse. Blank or bad text keeps the
			// stored value, and bad text also shows a message.
			if ( !double.IsNaN( doubleValue = TryDouble( textBoxPrecision, labelPrecision, true, true ) ) )
			{
				settings.Write( "CoGoOptions", "Precision",
								Dependency.AllUsers, doubleValue );
			}
			// Stored as the strings "1" or "0", which SetValuesOfControls parses back with the
			// invariant culture.
			if ( radioButtonBaseLineMode.Checked )
			{
				settings.Write( "CoGoOptions", "RightAngleCourse",
							   Dependency.AllUsers, 1.ToString() );
			}
			else
			{
				settings.Write( "CoGoOptions", "RightAngleCourse",
								Dependency.AllUsers, 0.ToString() );
			}

			double value;
			if ( !double.IsNaN( value = TryDouble( textBoxSplitTolerance, labelSplitTolerance, true, true ) ) )
			{
				// The key contains spaces and must match the one read in SetValuesOfControls
				// exactly.
				settings.Write( "CoGoOptions", "Split tolerance",
								Dependency.AllUsers, value );
			}

			if ( checkBoxSplit.Checked )
			{
				// The reader checks for the exact string "True", so these literals must stay in
				// this casing.
				settings.Write( "CoGoOptions", "Split after inserting point",
								Dependency.AllUsers, "True" );
			}
			else
			{
				settings.Write( "CoGoOptions", "Split after inserting point",
								Dependency.AllUsers, "False" );
			}

			// Both attribute names are saved verbatim, without validation, even when empty.
			settings.Write( "CoGoPointInsertionSettings", "Point insertion precision",
						   Dependency.AllUsers, textBoxPointPrecision.Text );

			settings.Write( "CoGoPointInsertionSettings", "Point insertion reliability",
						   Dependency.AllUsers, textBoxReliability.Text );

			bool integerValuesOk;
			// Per-field messages are off here; the single message at the end covers both fields.
			// Blank text is invalid because emptyTextAsInvalid is true, and each value must be 0
			// or 1. For example, reliable "1" and not reliable "2" writes neither key and shows
			// the message.
			int isReliableValue = TryInt32( textBoxIsReliable, labelIsReliable, true, false, out integerValuesOk );
			int isnotReliableValue = 0;
			if ( integerValuesOk )
			{
				if ( isReliableValue != 0 && isReliableValue != 1 )
				{
					integerValuesOk = false;
				}
				else
				{
					// Not-reliable is parsed only when reliable passed, so the two keys are
					// written together or not at all.
					isnotReliableValue = TryInt32( textBoxIsNotReliable, labelIsNotReliable, true, false, out integerValuesOk );
					if ( integerValuesOk && isnotReliableValue != 0 && isnotReliableValue != 1 )
					{
						integerValuesOk = false;
					}
				}
			}
			if ( integerValuesOk )
			{
				settings.Write( "CoGoPointInsertionSettings", "Point insertion not reliable",
						   Dependency.AllUsers, isnotReliableValue.ToString( NumberFormatInfo.InvariantInfo ) );

				settings.Write( "CoGoPointInsertionSettings", "Point insertion reliable",
					   Dependency.AllUsers, isReliableValue.ToString( NumberFormatInfo.InvariantInfo ) );
			}
			else
			{
				Application.MessageBox( Resources.BadValueReliableIsNotreliable );
			}
		}


		/// <summary>
		/// Sets the values of the controls.
		/// </summary>
		private void SetValuesOfControls()
		{
			// Runs from the Load handler, so the controls are refilled from settings each time the
			// options dialog loads the page. Unsaved edits are replaced by the stored values then.
			ReLayoutUnderHiPPI();

			// Set the option page text
			//
			Text = Resources.CoGos;
			// The group box caption mirrors the page text.
			groupBoxMain.Text = Text;

			//Set help url.
			//
			base.HelpContext = Resources.help_CoGoOptionsForm;
			HelpUrl = Resources.help_CoGoOptionsForm;

			// Set value of controls from settings.
			//
			textBoxPrecision.Text = string.Empty;
			SettingsBase appSettings = Application.Settings;

			// The defaults 0.001 and 0.01 apply when a key is missing. ToString uses the current
			// culture, which matches TryDouble's current-culture parse on save.
			double precision = appSettings.ReadDouble( "CoGoOptions", "Precision",
													   Dependency.AllUsers, 0.001 );
			textBoxPrecision.Text = precision.ToString();

			double splitTolerance = appSettings.ReadDouble( "CoGoOptions", "Split tolerance",
														   Dependency.AllUsers, 0.01 );
			textBoxSplitTolerance.Text = splitTolerance.ToString();

			string startOption = appSettings.ReadString( "CoGoOptions", "RightAngleCourse", Dependency.AllUsers );
			int startOptionValue = 0;
			if ( startOption != null )
			{
				// A parse failure leaves startOptionValue at 0, so only a stored value of exactly
				// 1 selects base line mode.
				int.TryParse( startOption, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out startOptionValue );
			}
			if ( startOptionValue == 1 )
			{
				radioButtonBaseLineMode.Checked = true;
				radioButtonPointMode.Checked = false;
			}
			else
			{
				radioButtonBaseLineMode.Checked = false;
				radioButtonPointMode.Checked = true;
			}

			string tempStrValue = appSettings.ReadString( "CoGoOptions", "Split after inserting point", Dependency.AllUsers );
			// A missing or empty value is written back as "False". Any text other than the exact
			// "True", including "true", unchecks the box.
			if ( tempStrValue != null && tempStrValue != "" )
			{
				if ( tempStrValue == "True" )
				{
					checkBoxSplit.Checked = true;
				}
				else
				{
					checkBoxSplit.Checked = false;
				}
			}
			else
			{
				appSettings.Write( "CoGoOptions", "Split after inserting point", Dependency.AllUsers, "False" );
				checkBoxSplit.Checked = false;
			}

			string pointInsertionPrecision = appSettings.ReadString( "CoGoPointInsertionSettings", "Point insertion precision", Dependency.AllUsers );
			// An empty stored value leaves the box's existing text in place and skips the
			// attribute check.
			if ( !string.IsNullOrEmpty( pointInsertionPrecision ) )
			{
				textBoxPointPrecision.Text = pointInsertionPrecision;
				SetWarning( textBoxPointPrecision, errorProviderPrecision );
			}

			string pointInsertionReliability = appSettings.ReadString( "CoGoPointInsertionSettings", "Point insertion reliability", Dependency.AllUsers );
			if ( !string.IsNullOrEmpty( pointInsertionReliability ) )
			{
				textBoxReliability.Text = pointInsertionReliability;
				SetWarning( textBoxReliability, errorProviderReliability );
			}

			string pointInsertionIsReliableValue = appSettings.ReadString( "CoGoPointInsertionSettings", "Point insertion reliable", Dependency.AllUsers );
			if ( !string.IsNullOrEmpty( pointInsertionIsReliableValue ) )
			{
				textBoxIsReliable.Text = pointInsertionIsReliableValue;
			}
			else
			{
				// Writing the defaults 1 and 0 back gives SaveSettings' 0-or-1 check valid values
				// to find on the next save.
				appSettings.Write( "CoGoPointInsertionSettings", "Point insertion reliable", Dependency.AllUsers, 1.ToString() );
				textBoxIsReliable.Text = 1.ToString();
			}

			string pointInsertionIsnotReliableValue = appSettings.ReadString( "CoGoPointInsertionSettings", "Point insertion not reliable", Dependency.AllUsers );
			if ( !string.IsNullOrEmpty( pointInsertionIsnotReliableValue ) )
			{
				textBoxIsNotReliable.Text = pointInsertionIsnotReliableValue;
			}
			else
			{
				appSettings.Write( "CoGoPointInsertionSettings", "Point insertion not reliable", Dependency.AllUsers, 0.ToString() );
				textBoxIsNotReliable.Text = 0.ToString();
			}
		}

		/// <summary>
		/// Saves the settings when the page is unloaded and not cancelled.
		/// </summary>
		private void CoGoOptionsForm_Unload( object sender, CancelEventArgs e )
		{
			// A cancelled unload discards edits without saving.
			if ( !e.Cancel )
			{
				SaveSettings();
			}
		}

		#region Construct Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager( typeof( CoGoOptionsForm ) );
			this.groupBoxPrecision = new GroupBox();
			this.textBoxPrecision = new TextBox();
			this.labelPrecision = new Label();
			this.groupBoxSplitTolerance = new GroupBox();
			this.checkBoxSplit = new CheckBox();
			this.textBoxSplitTolerance = new TextBox();
			this.labelSplitTolerance = new Label();
			this.Right_angle_course = new GroupBox();
			this.radioButtonBaseLineMode = new RadioButton();
			this.radioButtonPointMode = new RadioButton();
			this.labelPointPrecision = new Label();
			this.labelReliability = new Label();
			this.textBoxIsNotReliable = new TextBox();
			this.textBoxIsReliable = new TextBox();
			this.labelIsNotReliable = new Label();
			this.labelIsReliable = new Label();
			this.textBoxPointPrecision = new TextBox();
			this.textBoxReliability = new TextBox();
			this.groupBoxPointInsertion = new GroupBox();
			this.groupBoxMain = new GroupBox();
			this.errorProviderPrecision = new System.Windows.Forms.ErrorProvider( this.components );
			this.errorProviderReliability = new System.Windows.Forms.ErrorProvider( this.components );
			((System.ComponentModel.ISupportInitialize)(this.errorProviderPrecision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderReliability)).BeginInit();
			// 
			// groupBoxPrecision
			// 
			this.groupBoxPrecision.Controls.Add( this.textBoxPrecision );
			this.groupBoxPrecision.Controls.Add( this.labelPrecision );
			resources.ApplyResources( this.groupBoxPrecision, "groupBoxPrecision" );
			this.groupBoxPrecision.TabIndex = 4;
			// 
			// textBoxPrecision
			// 
			resources.ApplyResources( this.textBoxPrecision, "textBoxPrecision" );
			this.textBoxPrecision.TabIndex = 5;
			// 
			// labelPrecision
			// 
			resources.ApplyResources( this.labelPrecision, "labelPrecision" );
			// 
			// groupBoxSplitTolerance
			// 
			this.groupBoxSplitTolerance.Controls.Add( this.checkBoxSplit );
			this.groupBoxSplitTolerance.Controls.Add( this.textBoxSplitTolerance );
			this.groupBoxSplitTolerance.Controls.Add( this.labelSplitTolerance );
			resources.ApplyResources( this.groupBoxSplitTolerance, "groupBoxSplitTolerance" );
			this.groupBoxSplitTolerance.TabIndex = 6;
			// 
			// checkBoxSplit
			// 
			resources.ApplyResources( this.checkBoxSplit, "checkBoxSplit" );
			this.checkBoxSplit.TabIndex = 8;
			// 
			// textBoxSplitTolerance
			// 
			resources.ApplyResources( this.textBoxSplitTolerance, "textBoxSplitTolerance" );
			this.textBoxSplitTolerance.TabIndex = 7;
			// 
			// labelSplitTolerance
			// 
			resources.ApplyResources( this.labelSplitTolerance, "labelSplitTolerance" );
			// 
			// Right_angle_course
			// 
			this.Right_angle_course.Controls.Add( this.radioButtonBaseLineMode );
			this.Right_angle_course.Controls.Add( this.radioButtonPointMode );
			resources.ApplyResources( this.Right_angle_course, "Right_angle_course" );
			this.Right_angle_course.TabIndex = 1;
			// 
			// radioButtonBaseLineMode
			// 
			resources.ApplyResources( this.radioButtonBaseLineMode, "radioButtonBaseLineMode" );
			this.radioButtonBaseLineMode.TabIndex = 3;
			// 
			// radioButtonPointMode
			// 
			resources.ApplyResources( this.radioButtonPointMode, "radioButtonPointMode" );
			this.radioButtonPointMode.TabIndex = 2;
			// 
			// labelPointPrecision
			// 
			resources.ApplyResources( this.labelPointPrecision, "labelPointPrecision" );
			// 
			// labelReliability
			// 
			resources.ApplyResources( this.labelReliability, "labelReliability" );
			// 
			// textBoxIsNotReliable
			// 
			resources.ApplyResources( this.textBoxIsNotReliable, "textBoxIsNotReliable" );
			this.textBoxIsNotReliable.TabIndex = 14;
			// 
			// textBoxIsReliable
			// 
			resources.ApplyResources( this.textBoxIsReliable, "textBoxIsReliable" );
			this.textBoxIsReliable.TabIndex = 13;
			// 
			// labelIsNotReliable
			// 
			resources.ApplyResources( this.labelIsNotReliable, "labelIsNotReliable" );
			this.labelIsNotReliable.TabIndex = 1;
			// 
			// labelIsReliable
			// 
			resources.ApplyResources( this.labelIsReliable, "labelIsReliable" );
			// 
			// textBoxPointPrecision
			// 
			resources.ApplyResources( this.textBoxPointPrecision, "textBoxPointPrecision" );
			this.textBoxPointPrecision.TabIndex = 10;
			// 
			// textBoxReliability
			// 
			resources.ApplyResources( this.textBoxReliability, "textBoxReliability" );
			this.textBoxReliability.TabIndex = 11;
			// 
			// groupBoxPointInsertion
			// 
			this.groupBoxPointInsertion.Controls.Add( this.labelPointPrecision );
			this.groupBoxPointInsertion.Controls.Add( this.labelReliability );
			this.groupBoxPointInsertion.Controls.Add( this.textBoxPointPrecision );
			this.groupBoxPointInsertion.Controls.Add( this.textBoxReliability );
			this.groupBoxPointInsertion.Controls.Add( this.textBoxIsNotReliable );
			this.groupBoxPointInsertion.Controls.Add( this.labelIsNotReliable );
			this.groupBoxPointInsertion.Controls.Add( this.textBoxIsReliable );
			this.groupBoxPointInsertion.Controls.Add( this.labelIsReliable );
			resources.ApplyResources( this.groupBoxPointInsertion, "groupBoxPointInsertion" );
			this.groupBoxPointInsertion.TabIndex = 9;
			// 
			// groupBoxMain
			// 
			this.groupBoxMain.Controls.Add( this.groupBoxPointInsertion );
			this.groupBoxMain.Controls.Add( this.groupBoxSplitTolerance );
			this.groupBoxMain.Controls.Add( this.groupBoxPrecision );
			this.groupBoxMain.Controls.Add( this.Right_angle_course );
			this.groupBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources( this.groupBoxMain, "groupBoxMain" );
			ContainerName = "groupBoxMain";
			this.Controls.Add( this.groupBoxMain );
			// 
			// CoGoOptionsForm
			// 
			resources.ApplyResources( this, "$this" );
			this.Load += new EventHandler( this.CoGoOptionsForm_Layout );
			this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler( this.CoGoOptionsForm_Unload );
			((System.ComponentModel.ISupportInitialize)(this.errorProviderPrecision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderReliability)).EndInit();

		}
		/// <summary>
		/// Called when [layout].
		/// </summary>
		private void CoGoOptionsForm_Layout( object sender, EventArgs e )
		{
			// Bound to the Load event in InitializeComponent, so settings are reloaded every time
			// the page loads.
			SetValuesOfControls();
		}

		#endregion
		
		#region Functions

		/// <summary>
		/// Called when control goes out of focus.
		/// </summary>
		private void PrecisionDesktop_LostFocus( object sender, EventArgs e )
		{
			if ( sender is Desktop.TextBox desktop )
			{
				// The sender is the desktop-side box. Its Owner is cast back to the wrapper
				// TextBox that SetWarning expects; the cast throws if Owner is another type.
				var textbox = (TextBox)desktop.Owner;
				SetWarning( textbox, errorProviderPrecision );
			}
		}

		/// <summary>
		/// Called when control goes out of focus.
		/// </summary>
		private void ReliabilityDesktop_LostFocus( object sender, EventArgs e )
		{
			if ( sender is Desktop.TextBox desktop )
			{
				var textbox = (TextBox)desktop.Owner;
				SetWarning( textbox, errorProviderReliability );
			}
		}

		/// <summary>
		/// Sets the warning icon on the control. Net.
		/// </summary>
		/// <param name="errorProvider">
		///		errorProviderPrecision when the control has minimum precisions field with warning feature.
		///		errorProviderReliability when the control has relaiability field with warning feature.
		/// </param>
		private void SetWarning( TextBox control, System.Windows.Forms.ErrorProvider errorProvider )
		{
			//We need to check if CoGo field exists on all the levels.

			if ( control != null && !string.IsNullOrEmpty( control.Text ) )
			{
				// On desktop, an invalid name shows an icon on the underlying control.Desktop, and
				// a valid one clears the provider. On web, the text colour turns red when invalid
				// and black when valid.
				bool isValid = ValidateAttributeName( control.Text );
				if ( !isValid && ProductInfo.CurrentlyRunning != Product.Web )
				{
					errorProvider.SetError( control.Desktop, Resources.ErrorAttributeNotExisting );    //In Desktop show error icon.
				}
				else if ( isValid && ProductInfo.CurrentlyRunning != Product.Web )
				{
					errorProvider.Clear();
				}
				else if ( ProductInfo.CurrentlyRunning == Product.Web )
				{

					control.ForeColor = isValid ? System.Drawing.Color.Black : System.Drawing.Color.Red; //In Web change the text colour
				}
			}
		}

		/// <summary>
		/// Validate fields to populate the textbox.
		/// </summary>
		private bool ValidateAttributeName( string attributeName )
		{
			bool isValid = false;
			// With no open documents the name counts as invalid, so the field is flagged.
			if ( Application.Documents.Count > 0 )
			{
				foreach ( IM.Data.FeatureClass featureClass in Application.Documents.Active.Connection.FeatureClasses)
				{
					// Only attribute-type feature classes that are tables are searched. The name
					// is upper-cased before lookup, and the loop stops at the first match.
					if ( featureClass.Type.Equals( FeatureClassType.Attribute ) && featureClass.IsTable && featureClass.Attributes.Contains( attributeName.ToUpper() ) )
					{
						isValid = true;
						break;
					}
				}
			}
			return isValid;
		}

		#endregion 
	}
}

#pragma warning restore 1591
