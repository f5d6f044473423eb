/*
 * A Windows Forms user control for editing three project time ratios (hours per day, days per week
 * and weeks per month), each in its own decimal text box. The public properties read and write the
 * boxes' text directly, converting through invariant-culture formatting so that text round-trips
 * the same on any regional settings. The designer setup gives each box a range and a default: 1 to
 * 24 with 8, 1 to 7 with 5, and 1 to 4 with 4.
 */
using System;
using System.Globalization;
namespace Autodesk.Takeoff.Core.ProjectSetup
{
	/// <summary>
    /// Provide a user control to edit time setting
	/// </summary>
    public class TimeSetting : System.Windows.Forms.UserControl
    {
        #region "Constructors"


        /// <summary>
        /// Create default instance of Project Time Setting User Control
        /// </summary>
        public TimeSetting()
            : base()
        {
            // This must run before any property is used, because every property dereferences the
            // text boxes created here.
            InitializeComponent();
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets/Sets the number of hours per day for the current project.
        /// </summary>
        public Double HoursPerDay
        {
            get
            {
                // The text is parsed anew on each read, so text that is not a number makes this
                // getter throw FormatException.
                return String2Double(mTextBoxDay.Text); 
            }
            set
            {
                // No range check is done here; for example, 7.5 is written as the text "7.5".
                mTextBoxDay.Text = Double2String(value);
            }
        }

        /// <summary>
        /// Gets/Sets the number of days per week for the current project.
        /// </summary>
        public Double DaysPerWeek
        {
            get
            {
                return String2Double(mTextBoxWeek.Text);
            }
            set
            {
                mTextBoxWeek.Text = Double2String(value);
            }
        }

        /// <summary>
        /// Gets/Sets the number of weeks per month for the current project.
        /// </summary>
        public Double WeeksPerMonth
        {
            get
            {
                return String2Double(mTextBoxMonth.Text);
            }
            set
            {
                mTextBoxMonth.Text = Double2String(value);
            }
        }
        #endregion
        #region "Private Methods"


        private string Double2String(double value)
        {
            // The invariant culture always uses a period as the decimal separator, so 7.5 gives
            // "7.5" even where local settings would write "7,5".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private Double String2Double(String text)
        {
            // Parsing uses the same culture as Double2String so that written values read back
            // unchanged.
            return Double.Parse(text, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose call, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSetting));
            this.mLabelWeeks = new System.Windows.Forms.Label();
            this.mLabelDays = new System.Windows.Forms.Label();
            this.mLabelHours = new System.Windows.Forms.Label();
            this.mTextBoxMonth = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mTextBoxWeek = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mTextBoxDay = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mLabelMonth = new System.Windows.Forms.Label();
            this.mLabelWeek = new System.Windows.Forms.Label();
            this.mLabelDay = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mLabelWeeks
            // 
            resources.ApplyResources(this.mLabelWeeks, "mLabelWeeks");
            this.mLabelWeeks.Name = "mLabelWeeks";
            // 
            // mLabelDays
            // 
            resources.ApplyResources(this.mLabelDays, "mLabelDays");
            this.mLabelDays.Name = "mLabelDays";
            // 
            // mLabelHours
            // 
            resources.ApplyResources(this.mLabelHours, "mLabelHours");
            this.mLabelHours.Name = "mLabelHours";
            // 
            // mTextBoxMonth
            // 
            this.mTextBoxMonth.CanInputDoc = true;
            this.mTextBoxMonth.CanShowEmpty = false;
            this.mTextBoxMonth.CanShowNegative = false;
            this.mTextBoxMonth.CurrentFormat = false;
            this.mTextBoxMonth.DecimalPartLength = ((byte)(2));
            this.mTextBoxMonth.DefaultValue = 4;
            this.mTextBoxMonth.ErrorMsg = "The value should between 1 and 4.";
            this.mTextBoxMonth.ExtraSymbol = global::Autodesk.Takeoff.Core.Properties.Resources.STR_ENTITYREMOVED;
            resources.ApplyResources(this.mTextBoxMonth, "mTextBoxMonth");
            this.mTextBoxMonth.MaxValue = 4;
            this.mTextBoxMonth.MinValue = 1;
            this.mTextBoxMonth.Name = "mTextBoxMonth";
            this.mTextBoxMonth.Value = 4;
            // 
            // mTextBoxWeek
            // 
            this.mTextBoxWeek.CanInputDoc = true;
            this.mTextBoxWeek.CanShowEmpty = false;
            this.mTextBoxWeek.CanShowNegative = false;
            this.mTextBoxWeek.CurrentFormat = false;
            this.mTextBoxWeek.DecimalPartLength = ((byte)(2));
            this.mTextBoxWeek.DefaultValue = 5;
            this.mTextBoxWeek.ErrorMsg = "The value should between 1 and 7.";
            this.mTextBoxWeek.ExtraSymbol = global::Autodesk.Takeoff.Core.Properties.Resources.STR_ENTITYREMOVED;
            resources.ApplyResources(this.mTextBoxWeek, "mTextBoxWeek");
            this.mTextBoxWeek.MaxValue = 7;
            this.mTextBoxWeek.MinValue = 1;
            this.mTextBoxWeek.Name = "mTextBoxWeek";
            this.mTextBoxWeek.Value = 5;
            // 
            // mTextBoxDay
            // 
            this.mTextBoxDay.CanInputDoc = true;
            this.mTextBoxDay.CanShowEmpty = false;
            this.mTextBoxDay.CanShowNegative = false;
            this.mTextBoxDay.CurrentFormat = false;
            this.mTextBoxDay.DecimalPartLength = ((byte)(2));
            this.mTextBoxDay.DefaultValue = 8;
            this.mTextBoxDay.ErrorMsg = "The value should between 1 and 24.";
            this.mTextBoxDay.ExtraSymbol = global::Autodesk.Takeoff.Core.Properties.Resources.STR_ENTITYREMOVED;
            resources.ApplyResources(this.mTextBoxDay, "mTextBoxDay");
            this.mTextBoxDay.MaxValue = 24;
            this.mTextBoxDay.MinValue = 1;
            this.mTextBoxDay.Name = "mTextBoxDay";
            this.mTextBoxDay.Value = 8;
            // 
            // mLabelMonth
            // 
            resources.ApplyResources(this.mLabelMonth, "mLabelMonth");
            this.mLabelMonth.Name = "mLabelMonth";
            // 
            // mLabelWeek
            // 
            resources.ApplyResources(this.mLabelWeek, "mLabelWeek");
            this.mLabelWeek.Name = "mLabelWeek";
            // 
            // mLabelDay
            // 
            resources.ApplyResources(this.mLabelDay, "mLabelDay");
            this.mLabelDay.Name = "mLabelDay";
            // 
            // TimeSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mLabelWeeks);
            this.Controls.Add(this.mLabelDays);
            this.Controls.Add(this.mLabelHours);
            this.Controls.Add(this.mTextBoxMonth);
            this.Controls.Add(this.mTextBoxWeek);
            this.Controls.Add(this.mTextBoxDay);
            this.Controls.Add(this.mLabelMonth);
            this.Controls.Add(this.mLabelWeek);
            this.Controls.Add(this.mLabelDay);
            this.MinimumSize = new System.Drawing.Size(291, 140);
            this.Name = "TimeSetting";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #region UI components
        private System.Windows.Forms.Label mLabelWeeks;
        private System.Windows.Forms.Label mLabelDays;
        private System.Windows.Forms.Label mLabelHours;
        private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mTextBoxMonth;
        private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mTextBoxWeek;
        private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mTextBoxDay;
        private System.Windows.Forms.Label mLabelMonth;
        private System.Windows.Forms.Label mLabelWeek;
        private System.Windows.Forms.Label mLabelDay;
        #endregion
        #endregion
    }
}
