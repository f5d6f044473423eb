/*
 * Shows a preview of the geometries returned by one SQL query. On load it runs the query through a
 * RecordReader and takes the first column of type Geometry. It collects each non-null geometry,
 * builds one overall frame from their bounds, and fills the count and extent labels. Painting
 * scales that frame to fit the map panel with y pointing up and draws the frame in gray. Points
 * are drawn as markers, and line strings as red straight or arc segments with markers at their
 * vertices; other geometry kinds are not drawn.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SqlSheet.Properties;

#endregion

namespace Autodesk.Map.IM.SqlSheet
{
	/// <summary>
	/// Summary description for MapForm.
	/// </summary>
	internal class MapForm : System.Windows.Forms.Form
	{
		private Connection _Connection = null;
		private string _Sql = "";
		private Panel panelMap;
		private Panel panelButtons;
		private Label labelGeometries;
		private Label label1;
		private Button buttonClose;
		private Label label2;
		/// <summary>
		/// Stays null until a non-null geometry is read; painting is skipped while it is null.
		/// </summary>
		private Autodesk.Map.IM.Graphic.BoundingCube _Frame = null;
		private ArrayList _Geometries = new();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		public MapForm(Connection connection, string sql)
		{
			_Connection = connection;
			_Sql = sql;

			InitializeComponent();
			
			Icon = Icons.GetWindowIcon(IconNames.GeneralCommandDropDownIcon);
		}
		private void MapForm_Load(object sender, EventArgs e)
		{
			this.Text = "Map - " + _Sql;
			RecordReader reader = new RecordReader(_Connection);
			reader.Open(_Sql);
			int geometryFieldIndex = -1;
			// Only the first geometry column is used, even if the query returns several.
			for (int i = 0; i < reader.FieldCount; i++)
			{
				if (reader.DataType(i) == DataType.Geometry)
				{
					geometryFieldIndex = i;
					break;
				}
			}
			if (geometryFieldIndex != -1)
			{
				while (reader.Read())
				{
					Geometry geometry = reader.GeometryValue(geometryFieldIndex);
					if (geometry != null)
					{
						// The frame starts from the first geometry's bounds and then takes in each
						// geometry's bounds through UpdateBounds, the first one included.
						if (_Frame == null)
							_Frame = geometry.Bounds;
						_Frame.UpdateBounds(geometry.Bounds);
						_Geometries.Add(geometry);
					}
				}
			}
			else {
				MessageBox.Show(Resources.NoGeomColumnFound);
			}
			
			reader.Close();
			labelGeometries.Text = _Geometries.Count.ToString();
			if (_Frame != null)
				label2.Text = _Frame.MinX.ToString() + "/" + _Frame.MinY.ToString() + " - " + _Frame.MaxX.ToString() + "/" + _Frame.MaxY.ToString();
		}

		private void panelMap_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (_Frame == null)
				return;
			RectangleF dataBox = ConvertBoundingBox(_Frame);
			RectangleF controlDimensions = this.panelMap.ClientRectangle;
			float largestSide = Math.Max(dataBox.Width, dataBox.Height);
			float scaleWidth = controlDimensions.Width / dataBox.Width;
			float scaleHeight = controlDimensions.Height / dataBox.Height;
			// The smaller ratio keeps the aspect ratio and fits both sides; e.g. data 1000x500 in
			// a 400x400 panel gives 0.4 and 0.8, so 0.4 is used.
			float scale = Math.Min(scaleWidth, scaleHeight);
			GraphicsContainer state = e.Graphics.BeginContainer();
			e.Graphics.Clear(Color.White);
			try
			{
				// Together with the scale below, this maps (x, y) to ((x - X) * s, (Y + H - y) *
				// s), so the top of the data lands at panel y 0 and data y grows upward. With X=0,
				// Y=0, H=500 and s=0.4, point (100, 500) maps to (40, 0) and (100, 0) to (40,
				// 200).
				e.Graphics.TranslateTransform(-dataBox.X, -dataBox.Y - dataBox.Height, MatrixOrder.Prepend);
				e.Graphics.ScaleTransform(scale, -scale, MatrixOrder.Append);
				// Widths are in data units and get scaled with the drawing; for a 1000-unit side
				// the red pen is 4 units, 1.6 pixels at scale 0.4.
				Pen redPen = new Pen(new SolidBrush(Color.Red), largestSide / 250);
				Pen bluePen = new Pen(new SolidBrush(Color.Gray), largestSide / 1000);
				e.Graphics.DrawRectangle(bluePen, dataBox.X, dataBox.Y, dataBox.Width, dataBox.Height);
				foreach(Geometry geometry in _Geometries)
				{
					if (geometry is Autodesk.Map.IM.Graphic.Point)
					{
						Autodesk.Map.IM.Graphic.Point mPoint = (Autodesk.Map.IM.Graphic.Point)geometry;
						DrawPoint(mPoint.ToPoint2D(), e.Graphics, Brushes.DodgerBlue, largestSide);
					}
					else if (geometry is LineString)
					{
						LineString mLine = (LineString)geometry;
						Line2D line = mLine.ToLine2D();
						// The start vertex is marked once; each segment then marks its end, so
						// each vertex gets one marker.
						DrawPoint(line.Start, e.Graphics, Brushes.Blue, largestSide);
						foreach(LineSegment2D lineSegment in line)
						{
							DrawPoint(lineSegment.End, e.Graphics, Brushes.Blue, largestSide);
							
							ArcSegment2D arcSegment = lineSegment as ArcSegment2D;
							if (arcSegment == null)
							{
								e.Graphics.DrawLine(redPen, ConvertPoint(lineSegment.Start), ConvertPoint(lineSegment.End));
							}
							else
							{
								DrawPoint(arcSegment.ArcMid, e.Graphics, Brushes.DodgerBlue, largestSide);
								DrawArcSegment(arcSegment, e.Graphics, redPen);
							}
						}
					}
				}
			}
			finally
			{
				// Restores the graphics state in finally so the transform does not carry over,
				// even if drawing throws.
				e.Graphics.EndContainer(state);
			}
		}

		private void DrawPoint(Autodesk.Map.IM.PlaneGeometry.Point2D point, System.Drawing.Graphics g, Brush brush, float maxDimension)
		{
			// Marker size is a hundredth of the frame's larger side in data units, so markers stay
			// the same size relative to the frame; e.g. 10 units for a 1000-unit side.
			float markerSize = maxDimension/100;
			PointF point2D = ConvertPoint(point);
			RectangleF marker = new RectangleF(point2D.X - markerSize/2, point2D.Y - markerSize/2, markerSize, markerSize);
			g.FillRectangle(brush, marker);
		}
		private void DrawArcSegment(ArcSegment2D arcSegment, System.Drawing.Graphics g, Pen pen)
		{
			RectangleF circleBounds = ConvertBoundingBox(arcSegment.Circle.CalculateBoundingBox());
			// The start angle is the direction from the circle centre to the arc's start; the
			// sweep comes from CalculateAngle.
			double angleStart = new Autodesk.Map.IM.PlaneGeometry.Vector2D(arcSegment.Circle.Center,arcSegment.Start).Direction;
			double angle = arcSegment.CalculateAngle();
			// Converts radians to the degrees DrawArc takes; e.g. pi/2 gives 90.
			double angleInDegressStart = angleStart * 360 /(2*Math.PI);
			double angleInDegress = angle	 * 360/(2*Math.PI);
			g.DrawArc(pen, circleBounds, (float)angleInDegressStart,(float)angleInDegress);
		}
		private PointF ConvertPoint(Point2D point2d)
		{
			return new PointF((float)point2d.X, (float)point2d.Y);
		}
		private RectangleF ConvertBoundingBox(Autodesk.Map.IM.Graphic.BoundingCube boundingBox)
		{
			// Width and height are max minus min; e.g. MinX 10 and MaxX 30 give a width of 20.
			return new RectangleF((float)boundingBox.MinX, (float)boundingBox.MinY, (float)(boundingBox.MaxX - boundingBox.MinX), (float)(boundingBox.MaxY - boundingBox.MinY));
		}
		private RectangleF ConvertBoundingBox(IBoundingBox boundingBox)
		{
			return new RectangleF((float)boundingBox.MinX, (float)boundingBox.MinY, (float)boundingBox.Width, (float)boundingBox.Height);
		}

		private void panelMap_Resize(object sender, System.EventArgs e)
		{
			// Refresh repaints at once so the scale is recomputed for the new panel size.
			panelMap.Refresh();
		}
		#region Windows Form-Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapForm));
			this.panelMap = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelGeometries = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMap
			// 
			resources.ApplyResources(this.panelMap, "panelMap");
			this.panelMap.Name = "panelMap";
			this.panelMap.Resize += new System.EventHandler(this.panelMap_Resize);
			this.panelMap.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMap_Paint);
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.label2);
			this.panelButtons.Controls.Add(this.buttonClose);
			this.panelButtons.Controls.Add(this.labelGeometries);
			this.panelButtons.Controls.Add(this.label1);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// labelGeometries
			// 
			resources.ApplyResources(this.labelGeometries, "labelGeometries");
			this.labelGeometries.Name = "labelGeometries";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// MapForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.panelMap);
			this.Controls.Add(this.panelButtons);
			this.Name = "MapForm";
			this.Load += new System.EventHandler(this.MapForm_Load);
			this.panelButtons.ResumeLayout(false);
			this.panelButtons.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
