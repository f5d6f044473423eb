using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;

using ZedGraph;

using Autodesk.Map.IM.Chart.Exception;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Chart
{
    /// <summary>
    /// An object of chart derviced from ZedGraph's control that supports extended properties of template save.
    /// </summary>
    public class Chart : ZedGraph.ZedGraphControl
    {
        private ChartSettings _ChartSettings = new ChartSettings();
        private int _ColorIndex = -1;

        /// <summary>
        /// Gets an object with extended chart settings
        /// </summary>
        public ChartSettings ExtendedChartSettings
        {
            get
            {
                return _ChartSettings;
            }
        }

        /// <summary>
        /// Loads a template of chart from specific xml data
        /// </summary>
        /// <param name="xmlData"></param>
        public void LoadTemplateXML(string xmlData)
        {
            if (xmlData.Length > 0)
            {
                SoapFormatter bf = new SoapFormatter();               
                bf.Binder = new TemplateBinder();
                MemoryStream ms = new MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xmlData));
                try
                {                    
                    _ChartSettings = (ChartSettings)bf.Deserialize(ms);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(e.Message);
                }
                ms.Close();
                this.Refresh();
                this.MasterPane = ExtendedChartSettings.MasterPane;
                this.Size = this.Size;
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets xml data if current chart
        /// </summary>
        /// <returns></returns>
        public string GetTemplateXML()
        {
            this.GraphPane.CurveList.Clear();
            ExtendedChartSettings.MasterPane = MasterPane;
            Stream s = new MemoryStream();
            SoapFormatter bf = new SoapFormatter();
            bf.Serialize(s, ExtendedChartSettings);
            s.Seek(0, SeekOrigin.Begin);
            using (TextReader tr = new StreamReader(s, System.Text.UTF8Encoding.UTF8))
            {
                return tr.ReadToEnd();
            }
        }

        
        /// <summary>
        /// Saves current chart to a picture file
        /// </summary>
        /// <param name="filename"></param>
        public void SaveAsImage(string filename, System.Drawing.Rectangle rect)
        {
            Bitmap bm = this.GraphPane.GetImage(rect.Width, rect.Height, 96);
            bm.Save(filename, System.Drawing.Imaging.ImageFormat.Gif);
        }

        public void PrintPaint(System.Drawing.Graphics graphics,  System.Drawing.Rectangle rect)
        {
            this.MasterPane.ReSize(graphics, rect);
            this.MasterPane.Draw(graphics);
        }

        /// <summary>
        /// Saves a file of chart template to a specific path.
        /// </summary>
        /// <param name="filename"></param>
        public void SaveTemplateFile(string filename)
        {
            StreamWriter sw = new StreamWriter(filename);
            sw.Write(GetTemplateXML());
            sw.Close();
        }

        /// <summary>
        /// Loads a template of chart from specific file path
        /// </summary>
        /// <param name="filename"></param>
        public void LoadTemplateFile(string filename)
        {
            StreamReader sr = new StreamReader(filename, System.Text.UTF8Encoding.UTF8);
            LoadTemplateXML(sr.ReadToEnd());
            sr.Close();
        }

        /// <summary>
        /// Launches chart wizzard
        /// </summary>
        /// <returns></returns>
        public DialogResult ShowWizzard()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ChartWizzardForm frmWiz = new ChartWizzardForm();
                frmWiz.Template = GetTemplateXML();
                frmWiz.Width += 1;
                DialogResult res = frmWiz.ShowDialog();
                if (res == DialogResult.OK)
                {
                    LoadTemplateXML(frmWiz.Template);
                }
                Cursor.Current = Cursors.Default;
                return res;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public void InitializeWithDefaultSettings()
        {
        }
   

        /// <summary>
        /// Loads data of a sql query and draw chart.
        /// </summary>
        /// <param name="connection">An opened database connection with query permission</param>
        /// <param name="sql">A valid SQL query statement</param>
        public void LoadData(Connection connection, String sql)
        {
            if (string.IsNullOrEmpty(sql))
                return;

            _ColorIndex = -1;

            PointPairList allPoints = new PointPairList();
            try
            {
                // Open the query's command with current connection
                using (Command cmd = new Command(sql, connection))
                {
                    // Execute the query and get the result data
                    using (DataReader dr = cmd.ExecuteReader())
                    {
                        // Check the validation of the number of columns
                        // according to our specification for differnet types of chart.
                        switch (ExtendedChartSettings.ChartType)
                        {
                            case ChartType.Line:
                            case ChartType.Point:
                                if (dr.FieldCount != 3)
                                    throw new InvalidSqlException(Properties.Resources.PointChartNeedsThreeColumns);
                                break;
                            case ChartType.Bar:
                            case ChartType.Pie:
                                if (dr.FieldCount != 2)
                                    throw new InvalidSqlException(Properties.Resources.BarChartNeedsTwoColumns);
                                break;
                            default:
                                break;
                        }

                        // The record counter
                        int iCnt = 0;

                        // To store the last value in the first column
                        // Because the first column will become labels of the chart for line and point graph,
                        // we should save the last to tell if there is another group of points we should add to the graph
                        // instead of extension of exited points.
                        string sLastLabel = "";

                        GraphPane pane = GraphPane;
                        pane.CurveList.Clear();
                        while (dr.Read())
                        {
                            ++iCnt;

                            switch (ExtendedChartSettings.ChartType)
                            {
                                // When it's a line chart or point chart,
                                // the first column names the group, the second is the X value
                                // and the third is the Y value.
                                // Each new value in the first column starts a new curve in a different color,
                                // and the points read so far are added to the chart by AddData.
                                case ChartType.Line:
                                case ChartType.Point:
                                    {
                                        // Compare the first column with the last
                                        if (sLastLabel != dr.GetString(0))
                                        {
                                            // This is a new one, which means it's a new gourp, or a line, in different color.
                                            // We need to update the lastlabel first becuase this is now the last one.
                                            sLastLabel = dr.GetString(0);

                                            // We need to add the loaded data to chart.
                                            // And create a new list for new data.
                                            AddData(allPoints);
                                            allPoints = new PointPairList();
                                        }
                                           
                                        // Add data(the second column is for X and last for value) from db to point list.
                                        allPoints.Add(dr.GetDouble(1), dr.GetDouble(2), dr.GetString(0));
                                        break;
                                    }
                                case ChartType.Bar:
                                    {
                                        // The bar chart only accept two columns.
                                        // Its sequence is used as the X.
                                        allPoints.Add(iCnt, dr.GetDouble(1), dr.GetString(0));
                                        break;
                                    }
                                case ChartType.Pie:
                                    {
                                        // The pie chart only accept two columns.
                                        // But we will use its sequence as the X, remember this is a Y order axies graph.
                                        // We don't check the last value of this order axies graph.
                                        // Just add all the data to it.
                                        allPoints.Add(iCnt, dr.GetDouble(1), dr.GetString(0));
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.InvalidSqlStatementException ex)
            {
                throw new InvalidSqlException(ex.Message);
            }
            catch (System.Exception e)
            {
                throw new InvalidChartDataException(e.Message );
            }

            // Add the remainder last record to the chart.
            AddData(allPoints);
            AxisChange();
            this.Refresh();
        }

        private Color GetNextColor()
        {
            _ColorIndex++;
            if (_ColorIndex > 99)
            {
                _ColorIndex = 0;
            }
            return this.ExtendedChartSettings.ItemColor[_ColorIndex];
        }

        private void AddData(PointPairList pointList)
        {
            GraphPane pane = this.GraphPane;
            if (pointList.Count > 0)
            {
                switch (ExtendedChartSettings.ChartType)
                {
                    case ChartType.Bar:
                        {
                            foreach (PointPair p in pointList)
                            {
                                PointPairList list = new PointPairList();
                                list.Add(p);
                                BarItem bar = pane.AddBar(p.Tag.ToString(), list, GetNextColor());
                                bar.Bar.Fill.Type = ExtendedChartSettings.ItemFillType;
                            }
                            break;
                        }
                    case ChartType.Pie:
                        {
                            foreach (PointPair p in pointList)
                            {
                                PieItem pi = pane.AddPieSlice(p.Y, Color.White, GetNextColor(), 45, 0, p.Tag.ToString());
                                pi.LabelType = ExtendedChartSettings.PieLabelType;
                                pi.Fill.Type = ExtendedChartSettings.ItemFillType;
                            }
                            break;
                        }
                    case ChartType.Line:
                        {
                            LineItem li = pane.AddCurve(pointList[0].Tag.ToString(), pointList, GetNextColor(), SymbolType.None);
                            break;
                        }
                    case ChartType.Point:
                        {
                            LineItem li = pane.AddCurve(pointList[0].Tag.ToString(), pointList, GetNextColor(), ExtendedChartSettings.ItemSymbol);
                            li.Line.IsVisible = false;
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Chart));
            this.SuspendLayout();
            // 
            // Chart
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Chart";
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Class used to serialized settings of chart
    /// </summary>
    [Serializable]
    public class ChartSettings
    {
        private MasterPane _MasterPane;
        private ChartType _ChartType = ChartType.Bar;
        private Color[] _ItemColor = new Color[100];
        private FillType _ItemFillType = FillType.Brush;
        private SymbolType _ItemSymbol = SymbolType.Diamond;
        private PieLabelType _pieLabelType = PieLabelType.Name;

        /// <summary>
        /// Default consturctor
        /// </summary>
        public ChartSettings()
        {
            for (int i = 0; i < 100; i += 10)
            {
                _ItemColor[i] = Color.Green;
                _ItemColor[i + 1] = Color.Red;
                _ItemColor[i + 2] = Color.Blue;
                _ItemColor[i + 3] = Color.Brown;
                _ItemColor[i + 4] = Color.Orange;
                _ItemColor[i + 5] = Color.Pink;
                _ItemColor[i + 6] = Color.Violet;
                _ItemColor[i + 7] = Color.Yellow;
                _ItemColor[i + 8] = Color.Tomato;
                _ItemColor[i + 9] = Color.Aqua;
            }

        }

        /// <summary>
        /// Gets or sets the type of chart
        /// </summary>
        public ChartType ChartType { get { return _ChartType; } set { _ChartType = value; } }

        /// <summary>
        /// The field of the pie chart label is displayed.
        /// </summary>
        public PieLabelType PieLabelType { get { return _pieLabelType; } set { _pieLabelType = value; } }

        /// <summary>
        /// The data will be displayed in the chart(including setting of gradient color, data fill effect and zoom).
        /// </summary>
        public MasterPane MasterPane { get { return _MasterPane; } set { _MasterPane = value; } }

        
        /// <summary>
        /// A series of color used to display data.
        /// </summary>
        public Color[] ItemColor { get { return _ItemColor; } set { _ItemColor = value; } }
        
        /// <summary>
        /// How the data will be filled.
        /// </summary>
        public FillType ItemFillType { get { return _ItemFillType; } set { _ItemFillType = value; } }


        /// <summary>
        /// The style of symbol which used to represent data in a point graph.
        /// </summary>
        public SymbolType ItemSymbol{ get { return _ItemSymbol; } set { _ItemSymbol = value; } }
    }

    /// <summary>
    /// Lets a template hold only the types a chart writes into it: its own, ZedGraph's and System.Drawing's.
    /// </summary>
    internal class TemplateBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            string name = new System.Reflection.AssemblyName(assemblyName).Name;
            if (name == typeof(ChartSettings).Assembly.GetName().Name || name == "ZedGraph" || name == "System.Drawing")
            {
                return null;
            }
            throw new SerializationException(string.Format("A chart template may not hold the type {0}.", typeName));
        }
    }
}
