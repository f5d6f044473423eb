/*
 * GeoReference holds a raster placement (origin X and Y, X and Y scale, rotation) and converts it
 * to and from one text of five space-separated numbers in invariant culture. The constructors
 * start from zero origin and rotation with unit scale, or take all five values directly. The
 * GeoRefString getter formats each field through doubleToString, and its setter splits the text
 * and parses each piece through stringToDouble. Dispose only calls the empty releaseResources and
 * suppresses finalization.
 */
using System;
using System.Xml.Xsl;
using System.Globalization;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// GeoReference class that is capable of serializing/deserializing georef strings
    /// </summary>
    public class GeoReference : System.IDisposable
    {
        private double x;
        private double y;
        private double rotation;
        private double xScale;
        private double yScale;

        public GeoReference(string geoRefString) 
        {
            this.x = 0.0;
            this.y = 0.0;
            this.rotation = 0.0;
            this.xScale = 1.0;
            this.yScale = 1.0;

            // The defaults are assigned first, so a string that does not split into five pieces
            // leaves the identity values of zero origin and rotation with unit scale.
            this.GeoRefString = geoRefString;
        }

        public GeoReference() 
        {
            this.x = 0.0;
            this.y = 0.0;
            this.rotation = 0.0;
            this.xScale = 1.0;
            this.yScale = 1.0;
        }

        public GeoReference(double x, double y, double xScale, double yScale, double rotation) 
        {
            this.x = x;
            this.y = y;
            this.rotation = rotation;
            this.xScale = xScale;
            this.yScale = yScale;
        }
        
        #region IDisposable methods
        private void releaseResources() {
        }

        protected virtual new void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.releaseResources();
            }
        }

        public new void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        public double X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        public double Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        public double ScaleX
        {
            get
            {
                return this.xScale;
            }
            set
            {
                this.xScale = value;
            }
        }

        public double ScaleY
        {
            get
            {
                return this.yScale;
            }
            set
            {
                this.yScale = value;
            }
        }

        public double Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                this.rotation = value;
            }
        }

        public string GeoRefString
        {
            get
            {
                string[] fields = new string[5];

                fields[0] = this.doubleToString(this.x);
                fields[1] = this.doubleToString(this.y);
                fields[2] = this.doubleToString(this.xScale);
                fields[3] = this.doubleToString(this.yScale);
                fields[4] = this.doubleToString(this.rotation);

                // The field order is x, y, xScale, yScale, rotation, and the setter reads the same
                // order. For example, x=10.5, y=-3, both scales 1 and rotation 0 give "10.5 -3 1 1
                // 0".
                string geoRefString = string.Format("{0} {1} {2} {3} {4}", fields);
                GC.KeepAlive(this);
                return geoRefString;
            }
            set
            {
                string[] data;
                string separator = " ";

                // With a count of 5, the last piece keeps any remaining text, so "1 2 3 4 5 6"
                // puts "5 6" in data[4], which then parses to 0. Fewer than five pieces changes no
                // field, and two adjacent spaces produce an empty piece.
                data = value.Split(separator.ToCharArray(), 5);
                if (5 == data.Length)
                {
                    this.x = this.stringToDouble(data[0]);
                    this.y = this.stringToDouble(data[1]);
                    this.xScale = this.stringToDouble(data[2]);
                    this.yScale = this.stringToDouble(data[3]);
                    this.rotation = this.stringToDouble(data[4]);
                }
            }
        }

        private string doubleToString(double value)
        {
            // The invariant format always writes "." as the decimal separator, whatever the
            // current culture, so stringToDouble can read the text back.
            string text = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            GC.KeepAlive(this);
            return text;
        }

        private double stringToDouble(string value)
        {
            double result;

            try
            {
                // Any exception, such as from an empty or non-numeric piece, yields 0.0. That
                // means a bad scale field silently becomes zero instead of failing the whole
                // string.
                result = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            catch (Exception)
            {
                result = 0.0;
            }
            return result;
        }
    }
}
