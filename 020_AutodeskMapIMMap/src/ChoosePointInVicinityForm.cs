/*
 * Modal dialog that lists candidate point features with distance, FID, feature class, Z and
 * quality and lets the user check one row. The constructor keeps the DistanceAndFeature array, and
 * on load FillList builds one row per entry with the feature in the row's Tag. The ItemCheck
 * handler unchecks every other row when one is checked, enables OK on a check and disables it on
 * an uncheck. The OK handler copies the checked row's feature to _chosenPoint. Reading ChosenPoint
 * shows the dialog and returns that feature, or null unless the dialog ends with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Util;
using Font = System.Drawing.Font;
using Point = Autodesk.Map.IM.Graphic.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Dialog for choosing a point in the vicinity
	/// </summary>
	internal class ChoosePointInVicinityForm : System.Windows.Forms.Form, IChoosePointInVicinityForm
	{
        #region Window Class Members

        /// <summary>
        /// Rows come from this array in order, but the list view sorts them ascending by their
        /// first-column text, the formatted distance.
        /// </summary>
        private DistanceAndFeature[] _distancesAndPoints;
        /// <summary>
        /// Stays null until the OK handler finds a checked row.
        /// </summary>
        private Feature _chosenPoint;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader chFeatureClass;
		private System.Windows.Forms.ColumnHeader chFID;
		private System.Windows.Forms.ColumnHeader chDistance;
		private System.Windows.Forms.ColumnHeader chZ;
		private System.Windows.Forms.ColumnHeader chQuality;
		private System.Windows.Forms.Button btnHelp;
		private Forms.Application application;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
        #endregion

        #region Constructor and Destructor
        internal ChoosePointInVicinityForm(DistanceAndFeature[] distancesAndPoints,Forms.Application application)
		{
			_distancesAndPoints = distancesAndPoints;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.Icon = Icons.GetWindowIcon("WindowPointInVicinity");
			this.application = application;
			application.LocateForm(this,true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoosePointInVicinityForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.listView = new System.Windows.Forms.ListView();
			this.chDistance = new System.Windows.Forms.ColumnHeader();
			this.chFID = new System.Windows.Forms.ColumnHeader();
			this.chFeatureClass = new System.Windows.Forms.ColumnHeader();
			this.chZ = new System.Windows.Forms.ColumnHeader();
			this.chQuality = new System.Windows.Forms.ColumnHeader();
			this.btnHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// listView
			// 
			resources.ApplyResources(this.listView, "listView");
			this.listView.CheckBoxes = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDistance,
            this.chFID,
            this.chFeatureClass,
            this.chZ,
            this.chQuality});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView.Name = "listView";
			this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			this.listView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
			// 
			// chDistance
			// 
			resources.ApplyResources(this.chDistance, "chDistance");
			// 
			// chFID
			// 
			resources.ApplyResources(this.chFID, "chFID");
			// 
			// chFeatureClass
			// 
			resources.ApplyResources(this.chFeatureClass, "chFeatureClass");
			// 
			// chZ
			// 
			resources.ApplyResources(this.chZ, "chZ");
			// 
			// chQuality
			// 
			resources.ApplyResources(this.chQuality, "chQuality");
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// ChoosePointInVicinityForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ChoosePointInVicinityForm";
			this.Load += new System.EventHandler(this.FormLoad);
			this.ResumeLayout(false);

		}
		#endregion

        #region Event Methods
        /// <summary>
        /// Form Load method
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void FormLoad(object sender, EventArgs e)
		{
			// The list is rebuilt and the choice cleared on each load, so showing the dialog again
			// starts with nothing chosen.
			FillList();
			_chosenPoint = null;
			// Setting TopMost on and then off brings the dialog to the front without keeping it
			// above other windows.
			this.TopMost = true;
			this.TopMost = false;
			this.Focus();
		}
        #endregion

		#region List Management
		/// <summary>
		/// The list gets filled according to the _distancesAndPoints array.
		/// </summary>
		private void FillList()
		{
			listView.SuspendLayout();
			listView.Items.Clear();
			for(int i = 0, count = _distancesAndPoints.Length; i < count; i++)
			{
				var chosenPoint =  _distancesAndPoints[i].GetFeature();
				var fc = chosenPoint.FeatureClass;
				var caption = fc.Caption;
				var fc_name = fc.Name;
				// Formats with four decimals; 1.5 becomes "1.5000".
				var distance = String.Format("{0:F4}",_distancesAndPoints[i].Distance);
				var fid = chosenPoint.FID.ToString();
				var name_value = String.Format("{0}({1})",caption,fc_name);
				// "(NULL)" stays in place when neither source provides a value; quality starts
				// with the same text.
				var z = "(NULL)";
				var quality = z;
				var attributes=chosenPoint.Attributes;

				// A non-null Z attribute takes precedence; the geometry's Z is used only for
				// feature classes with 3 dimensions.
				if (!attributes.IsDBNull("Z"))  // Z is explicitly mentioned as an attribute
				{
					var z_value = attributes["Z"].ValueDouble;
					z = String.Format("{0:F3}",z_value);
				}
				else if (fc.Dimensions==3) // Use the Z component of the geometry
				{
					var z_value = (chosenPoint.Geometry as Point).Z;
					z = String.Format("{0:F3}",z_value);
				}
				
                // Quality is shown as a whole number taken from the QUALITY attribute.
                if (!attributes.IsDBNull("QUALITY"))
				{
					quality = attributes["QUALITY"].ValueLong.ToString();
				}

				var item = new ListViewItem(new string[]{distance,fid,name_value,z,quality});
				// The feature travels in the row's Tag, so the OK handler can return it without a
				// lookup.
				item.Tag = chosenPoint;
				listView.Items.Add(item);
			}
			listView.ResumeLayout(true);
		}
        #endregion

        #region Control Specific Event Methods

		/// <summary>
		/// User can only select one entry (checkbox)
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">System.Windows.Forms.ItemCheckEventArgs</param>
		private void listView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Any change away from checked disables OK.
			if (e.NewValue != CheckState.Checked)
			{
				btnOK.Enabled = false;
				return;
			}
			// The handler is detached while the other rows are unchecked, so those changes do not
			// run it again; it is reattached afterwards.
			listView.ItemCheck -= listView_ItemCheck;
			for(int i = 0, count = listView.Items.Count; i < count; i++)
			{
				if(i != e.Index)
				{
					listView.Items[i].Checked = false;
				}
			}
			listView.ItemCheck += listView_ItemCheck;
			btnOK.Enabled = true;
		}

		/// <summary>
		/// ListView DoubleClick method
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">EventArgs e</param>
		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			// Because btnOK has DialogResult OK, this click also ends the dialog with OK.
			btnOK.PerformClick();
		}
        #endregion


		#region Button Methods
		/// <summary>
		/// OK button method
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">EventArgs e</param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Takes the first checked row; if none is checked the choice stays null, so
			// ChosenPoint returns null even though the result is OK.
			_chosenPoint = null;
			for(int i = 0, count = listView.Items.Count; i < count; i++)
			{
				if(listView.Items[i].Checked)
				{
					_chosenPoint = (Feature)listView.Items[i].Tag;
					return;
				}
			}
		}

		/// <summary>
		/// Help button method
		/// </summary>
		/// <param name="sender">object sender</param>
		/// <param name="e">EventArgs e</param>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			this.application.ShowHelp(Resources.Help_ChoosePointInVicinityForm);
		}

		/// <summary>
		/// Chosen point is returned
		/// </summary>
		public Feature ChosenPoint
		{
			get 
			{
				// Every read shows the dialog modally again, and a result other than OK yields
				// null.
				if(this.ShowDialog() != DialogResult.OK) return null;
				return _chosenPoint;
			}
		}
		#endregion

	}
}
