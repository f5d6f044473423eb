/*
 * Adds a CatName string to CatInfo, whose CatId part is declared separately.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    public partial class CatInfo
    {
        public string CatName { get; set; }
    }
}
