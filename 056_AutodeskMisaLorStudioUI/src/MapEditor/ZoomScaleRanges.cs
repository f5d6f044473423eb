/*
 * Lists the scale ranges of the object in Source as rows of a tree. The user can zoom by clicking
 * a row, pressing Enter on a row, or typing a scale. Setting Source rebuilds the rows. Each row's
 * Tag holds its ScaleRange, which SetNodeStyles and ZoomToSelectedRange read back. Rows whose
 * range contains the current scale use the tree's plain font, and all other rows are underlined.
 * ZoomTo is the only place that raises ZoomToScale. The MapScale setter only refreshes the text
 * box and row styles.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.LayerEditor;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
	/// <summary>
	/// Summary description for ZoomScaleRanges.
	/// </summary>
	[ToolboxItem(false)]
	public class ZoomScaleRanges : UserControl
	{

		/// <summary>
		/// A MaxScale at or above this counts as unbounded, so ZoomToSelectedRange does not zoom to
		/// that range's MeanScale.
		/// </summary>
		private const double INFINITY = 1E+12;							

		#region Events

		/// <summary>
		/// Backing delegate for ZoomToScale, so that ZoomTo can invoke it; it is null while there
		/// are no subscribers.
		/// </summary>
		private ZoomToScaleEventHandler zoomToScaleHandler;


		/// <summary>
		/// Occurs when the map scale is changed by the user (from zooming or entering a new map scale)
		/// </summary>
		public event ZoomToScaleEventHandler ZoomToScale
		{
			add
			{
				zoomToScaleHandler += value;
			}

			remove
			{
				zoomToScaleHandler -= value;
			}
		}
		#endregion

		#region UI Controls
		private System.Windows.Forms.Label zoomTitleLabel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TreeView zoomRangeTree;
		private System.Windows.Forms.Button setScaleButton;
		private System.Windows.Forms.TextBox scaleTextBox;
		private System.Windows.Forms.Label scaleLabel;
		private System.Windows.Forms.Label zoomScaleLabel;
		private System.Windows.Forms.GroupBox groupBox2;
		#endregion

		private System.ComponentModel.Container components = null;

		private object source;
		/// <summary>
		/// Current map scale. A negative value means no scale and shows as an empty text box.
		/// </summary>
		private double scale;

		public ZoomScaleRanges()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public object Source
		{
			get { return this.source; }
			set
			{
				// This is a reference comparison, so assigning the same object again does not
				// rebuild the rows; after editing that object, call UpdateScaleRanges instead.
				if (this.source != value)
				{
					this.source = value;
					this.UpdateScaleRanges();
				}
			}
		}

		public double MapScale
		{
			get { return this.scale;  }
			set
			{
				// Unlike ZoomTo, this setter does not raise ZoomToScale.
				if (this.scale != value)
				{
					this.scale = value;
					this.OnMapScaleChanged();
				}
			}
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomScaleRanges));
			this.zoomTitleLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.zoomRangeTree = new System.Windows.Forms.TreeView();
			this.setScaleButton = new System.Windows.Forms.Button();
			this.scaleTextBox = new System.Windows.Forms.TextBox();
			this.scaleLabel = new System.Windows.Forms.Label();
			this.zoomScaleLabel = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// zoomTitleLabel
			// 
			resources.ApplyResources(this.zoomTitleLabel, "zoomTitleLabel");
			this.zoomTitleLabel.Name = "zoomTitleLabel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// zoomRangeTree
			// 
			resources.ApplyResources(this.zoomRangeTree, "zoomRangeTree");
			this.zoomRangeTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.zoomRangeTree.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.zoomRangeTree.FullRowSelect = true;
			this.zoomRangeTree.ItemHeight = 16;
			this.zoomRangeTree.Name = "zoomRangeTree";
			this.zoomRangeTree.ShowLines = false;
			this.zoomRangeTree.ShowPlusMinus = false;
			this.zoomRangeTree.ShowRootLines = false;
			this.zoomRangeTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.zoomRangeTree_MouseMove);
			this.zoomRangeTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.zoomRangeTree_KeyDown);
			this.zoomRangeTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomRangeTree_MouseDown);
			this.zoomRangeTree.Click += new System.EventHandler(this.zoomRangeTree_Click);
			// 
			// setScaleButton
			// 
			resources.ApplyResources(this.setScaleButton, "setScaleButton");
			this.setScaleButton.Name = "setScaleButton";
			this.setScaleButton.Click += new System.EventHandler(this.setScaleButton_Click);
			// 
			// scaleTextBox
			// 
			resources.ApplyResources(this.scaleTextBox, "scaleTextBox");
			this.scaleTextBox.Name = "scaleTextBox";
			this.scaleTextBox.TextChanged += new System.EventHandler(this.scaleTextBox_TextChanged);
			this.scaleTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.scaleTextBox_KeyDown);
			// 
			// scaleLabel
			// 
			resources.ApplyResources(this.scaleLabel, "scaleLabel");
			this.scaleLabel.Name = "scaleLabel";
			// 
			// zoomScaleLabel
			// 
			resources.ApplyResources(this.zoomScaleLabel, "zoomScaleLabel");
			this.zoomScaleLabel.Name = "zoomScaleLabel";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// ZoomScaleRanges
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.zoomScaleLabel);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.scaleLabel);
			this.Controls.Add(this.scaleTextBox);
			this.Controls.Add(this.setScaleButton);
			this.Controls.Add(this.zoomTitleLabel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.zoomRangeTree);
			this.Name = "ZoomScaleRanges";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public void UpdateScaleRanges()
		{
			if (!this.IsDisposed)
			{
				// Rows follow the collection order: a map's layers first, then its base map layers
				// group by group.
				zoomRangeTree.Nodes.Clear();
				foreach (ScaleRange sr in this.GetScaleRanges())
				{
					System.Windows.Forms.TreeNode node = new TreeNode(sr.ToString());
					node.Tag = sr;
					this.zoomRangeTree.Nodes.Add(node);
				}
				this.SetNodeStyles();
				this.UpdateControlAvailability();
			}
		}

		private ArrayList GetScaleRanges()
		{
			ArrayList scaleRanges = new ArrayList();

			if (this.Source != null)
			{
				// Passing false keeps repeated ranges within a single layer. Map layers go through
				// the LayerInfo overload, which passes true, so a range already added by a peer
				// layer is skipped. That check depends on how ScaleRange defines equality.
				if (this.Source is LayerDefinition)
				{
					// if the Source is a Layer, then only collect scale-ranges for that
					// layer because we want to know its scale-ranges in relation to peer
					// layers
					this.GetScaleRanges(this.Source as LayerDefinition, scaleRanges, false);
				}
				else if (this.Source is MdfMapDefinition)
				{
					MdfMapDefinition mapDef = this.Source as MdfMapDefinition;

					// not only the Maps scale-ranges but collect scale-ranges for 
					// all layers in the map...
					foreach (MdfMapLayer layer in mapDef.Layers)
					{
						LayerInfo layerInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layer.LayerResourceID) as LayerInfo;
						this.GetScaleRanges(layerInfo, scaleRanges);
					}
					foreach (MdfBaseMapLayerGroup group in mapDef.BaseMapLayerGroups)
					{
						foreach (MdfBaseMapLayer layer in group.BaseMapLayers)
						{
							LayerInfo layerInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layer.LayerResourceID) as LayerInfo ;
							this.GetScaleRanges(layerInfo, scaleRanges);
						}
					}
				}
				else if (this.Source is ProxyWatermarkDefinition)
				{
					// If we are dealing with the watermark editor, we need to give it a ScaleRange
					ScaleRange sr = new ScaleRange(1, 1000);
					scaleRanges.Add(sr);
				}
			}
			return scaleRanges;
		}

		private void GetScaleRanges(LayerInfo layerInfo, ArrayList scaleRanges)
		{
			// A layer resource that does not exist adds no rows.
			if (layerInfo.Exists)
			{
				LayerDefinition layerDef = LayerEditor.LayerEditor.GetLayerFromResource(layerInfo);
				if (layerDef != null)
				{
					this.GetScaleRanges(layerDef, scaleRanges, true);
				}
			}
		}


		private void GetScaleRanges(LayerDefinition layer, ArrayList scaleRanges, bool unique)
		{
			if (layer.BaseLayerDefinition is VectorLayerDefinition)
			{
				VectorLayerDefinition vLayer = layer.BaseLayerDefinition as VectorLayerDefinition;
				// A vector layer with no resource id adds no rows; grid and drawing layers have no
				// such check.
				if (vLayer.ResourceId != null && vLayer.ResourceId.Length > 0)
				{
					foreach (VectorScaleRange vsr in vLayer.VectorScaleRanges)
					{
						ScaleRange sr = new ScaleRange(vsr.MinScale, vsr.MaxScale);
						// if this layer is part of a Map, then we don't want to add a scale-range
						// that a peer layer has already added
						if (unique == false || !scaleRanges.Contains(sr))
						{
							scaleRanges.Add(sr);
						}
					}
				}
			}
			else if (layer.BaseLayerDefinition is GridLayerDefinition)
			{
				GridLayerDefinition gLayer = layer.BaseLayerDefinition as GridLayerDefinition;
				foreach (GridScaleRange gsr in gLayer.GridScaleRanges)
				{
					ScaleRange sr = new ScaleRange(gsr.MinScale, gsr.MaxScale);
					if (unique == false || !scaleRanges.Contains(sr))
					{
						scaleRanges.Add(sr);
					}
				}
			}
			else if (layer.BaseLayerDefinition is DrawingLayerDefinition)
			{
				DrawingLayerDefinition drLayer = layer.BaseLayerDefinition as DrawingLayerDefinition;
				// A drawing layer has a single range taken from its own MinScale and MaxScale.
				ScaleRange sr = new ScaleRange(drLayer.MinScale, drLayer.MaxScale);
				if (unique == false || !scaleRanges.Contains(sr))
				{
					scaleRanges.Add(sr);
				}
			}
		}

		private void ZoomTo(double scale)
		{
			// Sets the field rather than MapScale, so the text box and styles are refreshed once,
			// after the handlers run.
			this.scale = scale;
			if (this.zoomToScaleHandler != null)
			{
				zoomToScaleHandler(scale);
			}
			this.OnMapScaleChanged();
		}

		private void OnMapScaleChanged()
		{
			// An empty text fails to parse in scaleTextBox_TextChanged, which disables the set
			// button.
			this.scaleTextBox.Text = (this.scale < 0) ? "" : this.scale.ToString();
			this.SetNodeStyles();
		}

		private void SetNodeStyles()
		{
			foreach(TreeNode node in this.zoomRangeTree.Nodes)
			{
				ScaleRange sr = node.Tag as ScaleRange;
				if (sr != null && sr.Contains(this.scale))
				{
					node.NodeFont = this.zoomRangeTree.Font;
				}
				else
				{
					// A new underlined Font is created for every row outside the range, on every
					// call.
					node.NodeFont = new Font(this.zoomRangeTree.Font, FontStyle.Underline);
				}
			}
		}

		private void setScaleButton_Click(object sender, System.EventArgs e)
		{
			this.SetScale();
		}

		private void scaleTextBox_TextChanged(object sender, System.EventArgs e)
		{
			double scale;

			// NumberStyles.Float accepts a sign, a decimal point and an exponent but no thousands
			// separators, so "25,000" fails in cultures where the comma groups digits.
			bool goodScale = Double.TryParse(this.scaleTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out scale);
			this.setScaleButton.Enabled = goodScale;
		}

		private void SetScale()
		{
			double scale;

			if (Double.TryParse(this.scaleTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out scale))
			{
				// The MapScale setter refreshes the display only if the value changed; ZoomTo then
				// raises ZoomToScale even when it did not.
				this.MapScale = scale;
				ZoomTo(scale);
			}
		}

		private void scaleTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a plain Enter triggers this; with Shift, Ctrl or Alt held the key is ignored.
			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Return)
				{
					this.SetScale();
				}
			}
		}

		private void zoomRangeTree_Click(object sender, System.EventArgs e)
		{
			ZoomToSelectedRange();
		}

		private void ZoomToSelectedRange()
		{
			if (this.zoomRangeTree.SelectedNode != null)
			{
				ScaleRange sr = this.zoomRangeTree.SelectedNode.Tag as ScaleRange;
				if (sr != null)
				{
					// A bounded row zooms to its MeanScale. An unbounded row with other rows
					// present zooms past the largest finite maximum. An unbounded row that stands
					// alone gives -1, which clears the text box.
					if (sr.MaxScale < INFINITY)
					{
						ZoomTo(sr.MeanScale);
					}
					else if (this.zoomRangeTree.Nodes.Count > 1)
					{
						ZoomTo(this.findHighestNonInfinityScale(sr.MinScale));
					}
					else
					{
						ZoomTo(-1);
					}
				}
			}
		}

		//Pick the highest finite max scale (or the lower bound if that is greater) and increment it by 10%
		//If there is no finite max scale, return -1
		private double findHighestNonInfinityScale(double lowerBound)
		{
			ScaleRange temp;
			// Example: finite maxima 5000 and 2000 with lowerBound 3000 give 5000 * 1.1 = 5500;
			// with lowerBound 8000 the result is 8800. If no row has a finite maximum above zero,
			// max stays 0 and -1 is returned.
			double max = 0;
			foreach (TreeNode node in this.zoomRangeTree.Nodes)
			{
				temp = node.Tag as ScaleRange;
				// Every row added by UpdateScaleRanges carries a ScaleRange tag, so temp is
				// expected to be non-null here.
				if (temp.MaxScale > max && temp.MaxScale < INFINITY)
				{
					max = temp.MaxScale;
				}
			}
			if (max == 0)
			{
				max = -1;
			}
			else if (max < lowerBound)
			{
				max = lowerBound * 1.1;
			}
			else
			{
				max *= 1.1;
			}
			return max;
		}


		private void zoomRangeTree_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode node = this.zoomRangeTree.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				this.zoomRangeTree.Cursor = Cursors.Hand;
			}
			else
			{
				this.zoomRangeTree.Cursor = Cursors.Default;
			}
		}

		private void zoomRangeTree_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Return)
				{
					this.ZoomToSelectedRange();
				}
			}
		}

		private void zoomRangeTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// MouseDown fires before Click, so the row under the pointer is already selected when
			// zoomRangeTree_Click runs. Clicking empty space clears the selection, so that click
			// does not zoom.
			TreeNode node = this.zoomRangeTree.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				this.zoomRangeTree.SelectedNode = node;
			}
			else
			{
				this.zoomRangeTree.SelectedNode = null;
			}
		}

		private void UpdateControlAvailability()
		{
			bool enable = false;

			if (this.source != null)
			{
				if (this.source is MdfMapDefinition)
				{
					MdfMapDefinition mapDef = this.source as MdfMapDefinition;
					if (mapDef.Layers.Count > 0)
					{
						// If the extents are set for this map and the extents is not zero
						if ((mapDef.Extents.MinX != mapDef.Extents.MaxX) || 
							(mapDef.Extents.MinY != mapDef.Extents.MaxY))
						{
							enable = true;
						}
					}
				}
				else if (this.source is LayerDefinition)
				{
					LayerDefinition layerDef = this.source as LayerDefinition;
					// A layer source needs a non-empty resource id on its base definition;
					// otherwise the whole control is disabled.
					if (layerDef.BaseLayerDefinition.ResourceId != null && layerDef.BaseLayerDefinition.ResourceId.Length > 0)
					{
						enable = true;
					}
				}
				else if (this.source is ProxyWatermarkDefinition)
				{
					enable = true;
				}
			}
			this.Enabled = enable;
		}
	}
}
