/*
 * A DevExpress tree list for preferences in which each node shows a visible/hidden image in the
 * indicator column. Each node's state lives in a NodeExtraProperties object held in node.Tag,
 * which the indicator draw handler creates on first paint. The click handler and the search
 * methods read it afterwards, so a node has no state until it has been drawn. A left click inside
 * the image flips the node, pushes the value to its descendants and recomputes its ancestors.
 * Checked reports the state of a node found by its display text.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Autodesk.Takeoff.Core.Framework.UI
{
	public class PreferencesTreeList : TreeList
	{
		/// <summary>
		/// CheckBoxRectangle is recomputed on every indicator paint and serves as the click target.
		/// Show starts false, so new nodes are drawn hidden.
		/// </summary>
		public class NodeExtraProperties
		{
			private Rectangle mCheckBoxRectangle;
			private bool mShow;

			public Rectangle CheckBoxRectangle
			{
				get { return mCheckBoxRectangle; }
				set { mCheckBoxRectangle = value; }
			}

			public bool Show
			{
				get { return mShow; }
				set { mShow = value; }
			}
		}

		private IContainer components;
		private Image mImgeShow = Autodesk.Takeoff.Core.Properties.Resources.IMG_TLP_VISIBLE;
		private Image mImgeUnShow = Autodesk.Takeoff.Core.Properties.Resources.IMG_TLP_UNCHECKED;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( (components != null) )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public PreferencesTreeList()
		{
			InitializeComponent();
			this.TreeLineStyle = LineStyle.None;
			this.SetProperties();

			this.CustomDrawNodeButton += new DevExpress.XtraTreeList.CustomDrawNodeButtonEventHandler(PreferencesTreeList_CustomDrawNodeButton);
			this.CustomDrawNodeIndicator += new DevExpress.XtraTreeList.CustomDrawNodeIndicatorEventHandler(PreferencesTreeList_CustomDrawNodeIndicator);
			this.MouseClick += new MouseEventHandler(PreferencesTreeList_MouseClick);

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics g = e.Graphics;


			// On any OS version with a minor number of 1 or more, the first grid line moves down
			// one pixel. With ColumnPanelRowHeight 20, Top 0 and RowHeight 20, lines are drawn at
			// y = 22, 42, 62 and so on until Bottom.
			int osMinorVersion = System.Environment.OSVersion.Version.Minor;
			int rowTop = this.ColumnPanelRowHeight;
			if ((osMinorVersion >= 1))
			{
				rowTop = this.ColumnPanelRowHeight + 1;
			}

			for (int y = this.ClientRectangle.Top + rowTop + 1; y < this.Bottom; y += this.RowHeight)
			{
				g.DrawLine(new Pen(Color.FromArgb(192, 192, 192)), new Point(this.Left - 20, y), new Point(this.Right, y));
			}
		}

		void PreferencesTreeList_MouseClick(object sender, MouseEventArgs e)
		{
			Point p = e.Location;
			TreeListHitInfo hitInfo = this.CalcHitInfo(p);

			if (hitInfo == null || hitInfo.Node == null)
			{
				return;
			}

			DevExpress.XtraTreeList.Nodes.TreeListNode node = hitInfo.Node;

			if (node == null)
			{
				return;
			}

			NodeExtraProperties properties = hitInfo.Node.Tag as NodeExtraProperties;

			if (properties == null)
			{
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (properties.CheckBoxRectangle.Contains(e.Location))
				{
					Graphics g = this.CreateGraphics();

					// The new image is painted straight away. The following Refresh repaints every
					// node, including the descendants and ancestors changed here.
					if (properties.Show)
					{
						g.DrawImage(this.mImgeUnShow, properties.CheckBoxRectangle);
						properties.Show = false;
						this.CheckChildNodes(node, false);
						this.CheckParentNodes(node, false);
					}
					else
					{
						g.DrawImage(this.mImgeShow, properties.CheckBoxRectangle);
						properties.Show = true;
						this.CheckChildNodes(node, true);
						this.CheckParentNodes(node, true);
					}
					g.Dispose();

					this.Refresh();
				}
			}
		}

		void PreferencesTreeList_CustomDrawNodeButton(object sender, DevExpress.XtraTreeList.CustomDrawNodeButtonEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Expanded nodes get a downward triangle and collapsed nodes a right-pointing one,
			// both within a 9-pixel square at the button's corner. Setting Handled stops the
			// default button from drawing.
			if (e.Expanded)
			{
				Point[] points = new Point[3] { 
												new Point(e.Bounds.X + 1, e.Bounds.Y + 1),
												new Point(e.Bounds.X + 9, e.Bounds.Y + 1),
												new Point(e.Bounds.X + 5, e.Bounds.Y + 9),
											  };
				g.FillPolygon(Brushes.Black, points);
			}
			else
			{

				Point[] points = new Point[3] { 
												new Point(e.Bounds.X + 1, e.Bounds.Y + 1),
												new Point(e.Bounds.X + 1, e.Bounds.Y + 9),
												new Point(e.Bounds.X + 9, e.Bounds.Y + 5),
											  };
				g.FillPolygon(Brushes.Black, points);

			}

			e.Handled = true;


		}

		private void PreferencesTreeList_CustomDrawNodeIndicator(object sender, DevExpress.XtraTreeList.CustomDrawNodeIndicatorEventArgs e)
		{
			if (e.Node == null)
			{
				return;
			}

			Graphics g = e.Graphics;
			g.FillRectangle(new System.Drawing.SolidBrush(Color.White), e.Bounds);

			NodeExtraProperties properties = e.Node.Tag as NodeExtraProperties;
			if (properties == null)
			{
				properties = new NodeExtraProperties();
			}
			// The rectangle follows the current bounds on each paint: bounds of 20 by 20 at (0,
			// 40) give (1, 42) with size 16 by 14. Assigning Tag below keeps a newly created
			// object.
			properties.CheckBoxRectangle = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 6);

			if (properties.Show)
			{
				g.DrawImage(this.mImgeShow, properties.CheckBoxRectangle);
			}
			else
			{
				g.DrawImage(this.mImgeUnShow, properties.CheckBoxRectangle);
			}

			e.Node.Tag = properties;
			e.Handled = true;

		}

		private void SetProperties()
		{
			// RowHeight also sets the spacing of the grid lines drawn in OnPaint. ShowIndicator
			// must stay on because the show/hide image is drawn in the indicator column.
			this.RowHeight = 20;

			this.OptionsBehavior.AllowExpandOnDblClick = false;
			this.OptionsBehavior.Editable = false;
			this.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.OptionsSelection.MultiSelect = false;

			this.OptionsView.AutoWidth = false;
			this.OptionsView.ShowButtons = true;
			this.OptionsView.ShowIndicator = true;
			this.OptionsView.ShowColumns = false;
			this.OptionsView.ShowHorzLines = false;
			this.OptionsView.ShowVertLines = false;

		}

		private void CheckChildNodes(TreeListNode parent, bool isShow)
		{
			// Every descendant takes the same value, depth-first. The first child with no
			// NodeExtraProperties ends the loop, leaving its later siblings unchanged.
			foreach (TreeListNode node in parent.Nodes)
			{
				PreferencesTreeList.NodeExtraProperties nodeProperties = node.Tag as PreferencesTreeList.NodeExtraProperties;
				if (nodeProperties == null)
				{
					return;
				}
				nodeProperties.Show = isShow;
				this.CheckChildNodes(node, isShow);
			}
		}

		private void CheckParentNodes(TreeListNode child, bool isShow)
		{
			TreeListNode parent = child.ParentNode;
			if (parent != null)
			{
				PreferencesTreeList.NodeExtraProperties nodeProperties = parent.Tag as PreferencesTreeList.NodeExtraProperties;
				if (nodeProperties == null)
				{
					return;
				}
				// Hiding a node hides every ancestor up to the root. Showing one marks an ancestor
				// shown only when AllChildNodesChecked finds its whole subtree shown. The walk
				// stops at the first ancestor without NodeExtraProperties.
				if (isShow)
				{
					nodeProperties.Show = this.AllChildNodesChecked(parent);
				}
				else
				{
					nodeProperties.Show = isShow;
				}

				this.CheckParentNodes(parent, isShow);
			}
		}

		private bool AllChildNodesChecked(TreeListNode parent)
		{
			// Nodes without NodeExtraProperties are skipped, so a node with no children, or only
			// such children, counts as all checked.
			bool all = true;

			foreach (TreeListNode node in parent.Nodes)
			{
				NodeExtraProperties nodeProperties = node.Tag as NodeExtraProperties;
				if (nodeProperties != null)
				{
					if (nodeProperties.Show == false)
					{
						all = false;
						break;
					}
					all = this.AllChildNodesChecked(node);
					if (all == false)
					{
						break;
					}
				}
			}

			return all;
		}

		/// <summary>
		/// 最長文字列を求める
		/// </summary>
		/// <param name="strList">List Of Key:文字列、value:レベル</param>
		public int FindMaxStringLength(IList<KeyValuePair<string, int>> strList)
		{
			int basecx = 250;

			if (strList.Count == 0)
			{
				return basecx;
			}

			Graphics g = this.CreateGraphics();
			Font font = this.Font;

			basecx = 0;
			foreach (KeyValuePair<string, int> kvp in strList)
			{
				SizeF stringSize = g.MeasureString(kvp.Key, font);
				// Width is the text width truncated to an int, plus indentation for the level,
				// plus 5 pixels. Text 100.7 wide at level 2 with TreeLevelWidth 18 gives 100 + 36
				// + 5 = 141. An empty list returns the 250 default instead.
				int length = (int)stringSize.Width + (kvp.Value * this.TreeLevelWidth) + 5;
				basecx = length > basecx ? length : basecx;
			}


			g.Dispose();

			return basecx;
		}

		public bool Checked(string name, out bool isCheck)
		{
			// Returns whether a node with matching first-column text was found. It sets isCheck to
			// that node's Show, or to false when no node is found.
			return this.InternalCheck(name, this.Nodes, out isCheck);
		}

		private bool InternalCheck(string name, TreeListNodes parent, out bool isCheck)
		{
			bool containsKey = false;
			isCheck = false;

			// Each root node is handed to the node overload, which compares only the root's
			// children and deeper nodes, so root text itself is not matched.
			foreach (TreeListNode node in parent)
			{
				if (this.InternalCheck(name, node, out isCheck))
				{
					containsKey = true;
					break;
				}
			}

			return containsKey;
		}

		private bool InternalCheck(string name, TreeListNode parent, out bool isCheck)
		{
			bool containsKey = false;
			isCheck = false;

			foreach (TreeListNode node in parent.Nodes)
			{
				if (node.GetDisplayText(0) == name)
				{
					NodeExtraProperties nodeProperties = node.Tag as NodeExtraProperties;
					if (nodeProperties == null)
					{
						// A matching node without NodeExtraProperties is passed over, and its own
						// children are not searched.
						continue;
					}
					containsKey = true;
					isCheck = nodeProperties.Show;
					break;
				}
				else
				{
					if (this.InternalCheck(name, node, out isCheck))
					{
						containsKey = true;
						break;
					}
				}
			}

			return containsKey;
		}
	}
}
