using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using System.Globalization;
using WeightDlg = Autodesk.Gis.UI.StyleEditor.WeightDlg;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs {
	/// <summary>
	/// This class is an advanced ComboBox that simplifies line weight
	/// input.  The class makes sure that good line weights can be entered
	/// based on the current unit and dpi setting.  It also allows the user
	/// to enter custom line widths.
	/// </summary>
	[ToolboxItem(true)]
	public class LineWeightComboBox : System.Windows.Forms.UserControl {
		private System.Windows.Forms.ComboBox comboBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Raised for user picks and after the custom dialog closes with OK. Never raised when
		/// LineWeight is set from code.
		/// </summary>
		public event System.EventHandler SelectedIndexChanged;
				
		//the current line weight in terms of the current unit
		private double currentWeight = 1.0;

		//the index of the item which should put up the user-input dialog
		//this allows the user to enter custom weights
		private int indexForCustom = 0;

		//the index of the previously selected index
		//used in case the user cancels before entering anything into the custom
		//dialog
		private int previousIndex = -1;

		//ensures the selected index changed event isn't thrown inside the
		//linewidth property
		private bool ignoreSelect = false;

		//the resolution in dots per inch of the monitor in use
		private int dpi = 0;

		//the smallest allowed height of an item in the control
		private int minHeight = 0;

		//the current length unit
		private Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;

		//array of acceptable points to choose from defaults
		private int[] points = {0,1,2,3,4,6,8,10,12,14};

		//the tooltip shown for the combobox
		private ToolTip toolTip = new ToolTip();

		
		/// <summary>
		/// Creates a LineWeightCombobox
		/// </summary>
		public LineWeightComboBox() {
			// dpi is read once here. Preset bars are drawn to scale at this resolution for the
			// control's lifetime.
			InitializeComponent();

			//initialize dpi
			dpi = (int)(this.CreateGraphics().DpiX);

			//create a minHeight which is the minimum height of one pixel plus the border
			minHeight = comboBox.Font.Height + 2;

			//populate combo box
			PopulateCombobox();
		}

		/// <summary>
		/// Defines the Unit to use in this combobox.
		/// </summary>
		[Browsable(false)]
		public Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit Unit {
			// Repopulating clears the list and its selection, so callers set LineWeight after
			// Unit.
			set {
				unit = value;
				PopulateCombobox();
			}
			get {
				return unit;
			}
		}

		/// <summary>
		/// Defines the currently selected line weight for use
		/// and setting.
		/// </summary>
		[Browsable(false)]
		public double LineWeight {
			get {
				return currentWeight;
			}
			// ignoreSelect keeps the handler from reacting while SelectedIndex is set here, so
			// setting this property never opens the custom dialog. A value with no matching preset
			// selects the last item, whose closed-box text shows currentWeight.
			set {
				
				//only look at 8 digits
				double temp = Math.Round(value,8);
				//get the index of the desired item
				int index = comboBox.Items.IndexOf(temp);
				
				//we don't want this case handled yet
				ignoreSelect = true;

				//see if the retrieved index is valid
				if(index > -1) {					
					//valid, then we just set it
					comboBox.SelectedIndex = index;				
				} else {
					//not valid, so just select the "user input" item
					comboBox.SelectedIndex = indexForCustom;
				}

				//set the current weight before we allow the itemSelected event to be handled
				//so that the event calculations take this value into account
				currentWeight = temp;

				//redraw the combobox
				comboBox.Refresh();
				//let the selected index changed event get handled
				ignoreSelect = false;
				
				//the previous index should be updated
				previousIndex = comboBox.SelectedIndex;
			}
		}

		/// <summary>
		/// Specifies the Tooltip to show with this control
		/// </summary>
		[Description( "Specifies the tooltip that is displayed for this control" )]
		public string Tooltip 
		{
			get {
				return toolTip.GetToolTip( comboBox );
			}
			set {
				toolTip.SetToolTip( this.comboBox, value );
			}
		}

		///<summary>
		///Fills the internal combobox with items for use
		///</summary>
		private void PopulateCombobox() {
			//clear whatever possibly exists in the combobox
			comboBox.Items.Clear();
			// Stays -1 until the list is rebuilt below.
			indexForCustom = -1;

			//check which unit is in use
			if(unit == Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points) {
				//add the default points to be enter points
				for(int i = 0; i < points.Length; i++) {
					// Stored as double because LineWeight looks items up with a double and the
					// handlers unbox items as double. An int item would never match and would fail
					// to unbox.
					comboBox.Items.Add((double)(points[i]));
				}

			} else if(unit == Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Inches) {
				//add 0 to .2 inches in steps of .02
				for(double i = 0.0; i <= 0.2; i += 0.02) {
					// The step is added repeatedly in binary floating point, so items can differ
					// in the last digits from exact multiples of 0.02. Lookups compare against
					// these accumulated values.
					comboBox.Items.Add(i);
				}
			} else if(unit == Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Millimeters) {
				//add 0 to 5 millimeters in steps of .5
				for(double i = 0.0; i <= 5.0; i += 0.5) {
					// 0.5 is exact in binary, so this gives exactly the 11 values 0, 0.5, up to 5.
					comboBox.Items.Add(i);
				}
			} else if(unit == Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Centimeters) {
				//add 0 to .5 centimeters in steps of .05
				for(double i = 0.0; i <= 0.5; i += 0.05) {
					comboBox.Items.Add(i);
				}
			}

			//add the last item to the list box
			indexForCustom = comboBox.Items.Count;
			// The custom item is always last, for example index 10 after the 10 point presets. Any
			// other unit gets only this item. Its drawn text reads currentWeight, not the value
			// stored here.
			comboBox.Items.Add(currentWeight);
		}

		///<summary>
		///Handles the event when the user selects an item to change the selection value
		///and does operations on the events that were set
		///</summary>
		private void OnSelectedIndexChanged(object sender, System.EventArgs e) {
			//check if the ignoreSelect boolean is true is so we do
			//not handle the event
			if(ignoreSelect == true) {
				// Set only while the LineWeight setter changes the selection.
				return;
			}

			//checks which index value was selected
			if(comboBox.SelectedIndex == indexForCustom) {
				//create a WeightsDialog
				WeightDlg LWD = new WeightDlg(LocalizedStrings.GetString("LineWeightComboBox.LineThicknessText"), currentWeight);

				//lock the dialog to this instance and wait for the result the user input 
				if(LWD.ShowDialog() == DialogResult.OK) {
					//the user pressed "ok" so we use the retrieved value
					LineWeight = LWD.Weight;
					
					//call the selectedIndex changed function
					if(SelectedIndexChanged != null) {
						// The LineWeight setter has already chosen the matching item and updated
						// previousIndex. Its own change was suppressed, so listeners are notified
						// once, here.
						SelectedIndexChanged(this,e);
					}
				} else {
					//the user cancelled, reset the selected index to what 
					//it previously was
					comboBox.SelectedIndex = previousIndex;
				}
			} else {
				//update the previousIndex
				previousIndex = comboBox.SelectedIndex;
				// Items are boxed doubles, and unboxing needs that exact type.
				currentWeight = (double)comboBox.SelectedItem;
				//call the selectedIndex changed function
				if(SelectedIndexChanged != null) {
					SelectedIndexChanged(this,e);
				}
			}
		}

		///<summary>
		///This handles the event when the measure for each item in the combobox 
		///is retrieved. We use this to calculate the height of each item correctly
		///</summary>
		private void comboBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e) {
			//the custom item gets the minimum height
			if(e.Index == indexForCustom) {
				e.ItemHeight = minHeight;
			} else {
				//retrieve the value to evaluate
				double value = (double)comboBox.Items[e.Index];
				//convert it to meters
				double inMeters = LengthConversion.UnitToMeters(unit,value);
				//convert it to inches
				double inInches = LengthConversion.MetersToUnit(Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Inches,inMeters);
				//multiply the value by the dpi for the final pixel height sought
				double res = inInches * dpi;
				//Don't want it to partially equal any pixels
				e.ItemHeight = (int)res + 2;

				//one pixel still has height of 1 pixel 
				if(e.ItemHeight < minHeight) {
					e.ItemHeight = minHeight;
				}
			}
		}

		///<summary>
		///This method draws each item in question. The draw item is called when
		///the item is partially or completely in view.
		///</summary>
		private void OnDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			//don't draw if we're in designer mode
			if(!this.DesignMode) {
				
				//brush to fill the interior of the controls
				SolidBrush fillBrush;

				//check disabled	
				if((e.State & DrawItemState.Disabled) != 0) {
					fillBrush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
				} else {
					fillBrush = new SolidBrush(Color.White);    
				}

				//clear the background first with either white or the disabled color
				e.Graphics.FillRectangle(fillBrush, e.Bounds);
				fillBrush.Dispose();

				//check selected
				if((e.State & DrawItemState.Selected) != 0) {
					//create a black rectangle around the item
					Rectangle r = new Rectangle(e.Bounds.Left+1, e.Bounds.Top+1, e.Bounds.Width-2, e.Bounds.Height-2);
					// Selection is shown as a 1-pixel black outline inset by one pixel, not as a
					// highlight fill.
					Pen selectedPen = new Pen(Color.Black, 1);
					e.Graphics.DrawRectangle(selectedPen, r);
					selectedPen.Dispose();
				}

				//make sure index selected is valid
				if(e.Index > -1) {
					
					//either black or gray
					SolidBrush brush;				

					// Preset bars are drawn to scale: the value is converted to inches and
					// multiplied by dpi, then truncated. For example, 2 points is 2/72 inch, which
					// at 96 dpi is 2.67 pixels and is drawn 2 pixels thick. A zero weight is still
					// drawn 1 pixel thick.
					if((e.State & DrawItemState.Disabled) != 0) {
						brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
					} else {
						brush = new SolidBrush(Color.Black);
					}

					//check custom item
					if(e.Index == indexForCustom) {
						//item is the custom item
						string text;

						//check in combobox
						if((e.State & DrawItemState.ComboBoxEdit) == 0) {
							// ComboBoxEdit is set only when painting the closed box. In the open
							// list the custom item reads as the "more" entry, and in the closed
							// box it shows the current weight and unit.
							text = LocalizedStrings.GetString("LineWeightComboBox.MoreText");
						} else {
							if(currentWeight == 0.0) {
								text = "0 " + LocalizedStrings.GetString("UnitComboBox." + unit.ToString());
							} else {
								// The number format comes from a resource string and is applied
								// under the current culture.
								text = LineWeight.ToString(LocalizedStrings.GetString("LineWeightComboBox.LineWeightFormat"), NumberFormatInfo.CurrentInfo) + " " + unit.ToString();
							}
						}

						//measure/draw the text anyway
						SizeF textStringSize = e.Graphics.MeasureString(text, comboBox.Font);
						// Centred with integer division: x = left + (width − textWidth − 1) / 2.
						e.Graphics.DrawString(text, comboBox.Font, brush,
							e.Bounds.Left + (e.Bounds.Width - (int)textStringSize.Width - 1)/2,
							e.Bounds.Top + (e.Bounds.Height - (int)textStringSize.Height)/2);

					} else {
						//the item is an actual item in the combobox

						//retrieve the current item value from the combobox
						double boxValue = (double)comboBox.Items[e.Index];
						
						//create the text value for display
						string intValue = boxValue.ToString(NumberFormatInfo.CurrentInfo);

						//convert the value to meters
						double inMeters = LengthConversion.UnitToMeters(unit, boxValue);
						//convert to inches
						double inInches = LengthConversion.MetersToUnit(Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Inches, inMeters);
						//handles the dpi for display so that each line width shows and is measured correctly
						//with respect to e.Graphics
						double pixelHeight = inInches * dpi;
						//used for display, get rid of any partial pixels
						int intHeight = (int)pixelHeight;
						
						//if the pixelHeight is less than the 1 then we increment the 
						//pixel height 
						if(intHeight == 0) intHeight = 1;
						
						//create the rectangle
						//leave room on the right for the text
						Rectangle rectangle = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - intHeight)/2, e.Bounds.Width - 30, intHeight);
						
						//fill the rect with the current brush in question
						e.Graphics.FillRectangle(brush, rectangle);
						//draw the text after the rect
						e.Graphics.DrawString(intValue, comboBox.Font, brush, e.Bounds.Width-24, e.Bounds.Top + 1);
					}
					
					//give back the brush
					brush.Dispose();
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineWeightComboBox));
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox
			// 
			resources.ApplyResources(this.comboBox, "comboBox");
			this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox.Name = "comboBox";
			this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
			this.comboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.comboBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox_MeasureItem);
			// 
			// LineWeightComboBox
			// 
			this.Controls.Add(this.comboBox);
			this.Name = "LineWeightComboBox";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
