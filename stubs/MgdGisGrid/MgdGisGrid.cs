// Stands in for the CAD host's managed grid (raster surface) API, namespace Autodesk.Gis: a grid
// and its bands, as the spatial studio's grid style editors look them up. A plain stand-in that
// holds the bands it is given; it reads no grid file.
using System;
using System.Collections.Generic;

namespace Autodesk.Gis
{
    public class MgdGisGrid
    {
        private readonly List<MgdGisBand> bands = new List<MgdGisBand>();

        public IList<MgdGisBand> Bands
        {
            get { return bands; }
        }

        public int BandCount
        {
            get { return bands.Count; }
        }

        /// <summary>The band at that position, or null past the last one.</summary>
        public MgdGisBand GetBand(int index)
        {
            return index >= 0 && index < bands.Count ? bands[index] : null;
        }

        public MgdGisBand GetBand(uint index)
        {
            return index < bands.Count ? bands[(int)index] : null;
        }

        /// <summary>The band of that name, or null when the grid has none.</summary>
        public MgdGisBand GetBand(string name)
        {
            foreach (MgdGisBand band in bands)
            {
                if (string.Equals(band.Name, name, StringComparison.OrdinalIgnoreCase))
                    return band;
            }
            return null;
        }
    }

    public class MgdGisBand
    {
        /// <summary>The kinds of cell value a band holds, under the names the grid editors use.</summary>
        public enum MdfBandDataType
        {
            Unknown, Bit1, Bit2, Bit4, UnsignedInt8, UnsignedInt16, UnsignedInt32, Float, Double,
            OneBit = Bit1, TwoBit = Bit2, FourBit = Bit4, Byte = UnsignedInt8, UInt16 = UnsignedInt16, UInt32 = UnsignedInt32,
            MetaBandDataTypeFloat = Float, MetaBandDataTypeDouble = Double
        }

        public string Name { get; set; }

        public MdfBandDataType DataType { get; set; }

        /// <summary>The lowest and highest value in the band.</summary>
        public double MinZ { get; set; }

        public double MaxZ { get; set; }

        /// <summary>The bands of aspect and slope derived from this (height) band, as the host computes them.</summary>
        public MgdGisBand AspectBand { get; set; }

        public MgdGisBand SlopeBand { get; set; }

        /// <summary>The band's cells by row and column; NaN marks a cell without a value.</summary>
        public double[,] Values { get; set; } = new double[0, 0];

        public uint XCount
        {
            get { return (uint)Values.GetLength(1); }
        }

        public uint YCount
        {
            get { return (uint)Values.GetLength(0); }
        }

        public double GetValueAsDouble(uint row, uint column)
        {
            return Values[row, column];
        }

        /// <summary>The cell values of the band, each once, in ascending order; cells without a value are left out.</summary>
        public List<double> GetDistinctValues()
        {
            SortedSet<double> values = new SortedSet<double>();
            foreach (double value in Values)
            {
                if (!double.IsNaN(value))
                    values.Add(value);
            }
            return new List<double>(values);
        }

        /// <summary>The mean of the cells that have a value (NaN when none has).</summary>
        public double GetMean()
        {
            double sum = 0;
            int count = 0;
            foreach (double value in Values)
            {
                if (!double.IsNaN(value))
                {
                    sum += value;
                    count++;
                }
            }
            return sum / count;
        }

        /// <summary>The (population) standard deviation of the cells that have a value.</summary>
        public double GetDeviation()
        {
            double mean = GetMean();
            double sum = 0;
            int count = 0;
            foreach (double value in Values)
            {
                if (!double.IsNaN(value))
                {
                    sum += (value - mean) * (value - mean);
                    count++;
                }
            }
            return Math.Sqrt(sum / count);
        }
    }
}
