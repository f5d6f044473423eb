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
    }
}
