/*
 * Per-item state record: nesting level, child count, collapsed and checked flags, a key index and
 * a parent index.
 */
using System.Windows.Forms;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;
using System.Web;

using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.Fdo;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    internal struct Item_Info
    {
        public int Level;
        public int ChildrenCount;
        public bool IsCollpased;
        public int IndexKey;
        public int ParentIndex;
        public bool Checked;
    }
}
