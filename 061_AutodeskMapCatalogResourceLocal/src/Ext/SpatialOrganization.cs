namespace Autodesk.Map.Metadata.Ext
{
    /// <summary>
    /// Spatial data organization of a data set (FGDC spdoinfo): the direct spatial reference
    /// method and, in Item, the raster or vector details.
    /// </summary>
    public class spdoinfoType
    {
        public string direct;
        public object Item;
    }

    /// <summary>
    /// Raster object information (FGDC rastinfo): the cell type and the row, column and vertical
    /// counts.
    /// </summary>
    public class rastinfoType
    {
        public string rasttype;
        public string rowcount;
        public string colcount;
        public string vrtcount;
    }

    /// <summary>
    /// Point and vector object information (FGDC ptvctinf): one term per feature class.
    /// </summary>
    public class ptvctinfType
    {
        public sdtstermType[] sdtsterm;
    }

    /// <summary>
    /// The kind of vector objects of one feature class and how many there are.
    /// </summary>
    public class sdtstermType
    {
        public string sdtstype;
        public string ptvctcnt;
    }

    /// <summary>
    /// Entity and attribute information (FGDC eainfo): one detailed description per feature
    /// class.
    /// </summary>
    public class eainfoType
    {
        public detailedType[] detailed;
    }

    public class detailedType
    {
        public enttypType enttyp;
        public attrType[] attr;
    }

    public class enttypType
    {
        public string enttypl;
        public string enttypd;
        public string enttypds;
    }

    public class attrType
    {
        public string attrlabl;
        public string attrdef;
        public string attrdefs;
    }
}
