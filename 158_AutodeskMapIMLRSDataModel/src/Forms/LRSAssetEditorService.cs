/*
 * Lets a property grid edit the asset feature classes of a linear reference system node through a
 * modal ManageAssetsWindow. EditValue finds the enclosing UpdateVersionNode and builds a filtered
 * topic tree of point and polygon feature classes. It looks up captions and geometry types for the
 * node's current assets and segments, then shows the window. After the dialog closes, the window's
 * selected assets become a new collection of LrsAssetFeatureClassNode, which is returned as the
 * property value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    public class LRSAssetEditorService : UITypeEditor, IEditorService
    {
        #region Overrides of UITypeEditor

        public int Priority
        {
            get { return 1000; }
        }

        /// <summary>
        /// Returns the incoming value untouched when the edited object is not a
        /// LinearReferenceSystemNode or has no UpdateVersionNode above it. Otherwise it blocks on
        /// the modal window and returns a newly built collection rather than the object passed in.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            LinearReferenceSystemNode lrs = context.Instance as LinearReferenceSystemNode;

            if (lrs == null)
                return value;

            // The version node supplies both the topic tree and the full list of feature class
            // nodes used below.
            UpdateVersionNode version = lrs.GetTopMost<UpdateVersionNode>();

            if (version == null)
                return value;

            ManageAssetsWindow window = new ManageAssetsWindow(lrs.Name);
            // StructureNode items whose Owner starts with "LRS" are hidden; the test is ordinal,
            // so it is case-sensitive. Any other StructureNode falls through to the later checks.
            // A feature class passes only if it is not a view and is a point or polygon class. A
            // topic passes only if it holds feature classes or subtopics, and anything else
            // passes.
            Func<object, bool> filter = o =>
                                            {
                                                if (o is StructureNode)
                                                {
                                                    StructureNode column = (StructureNode)o;
                                                    if (!string.IsNullOrEmpty(column.Owner)
                                                        && column.Owner.StartsWith("LRS",
                                                                                   StringComparison.Ordinal))
                                                        return false;
                                                }

                                                if (o is FeatureClass)
                                                {
                                                    FeatureClass fc = (FeatureClass)o;
                                                    return !fc.IsView 
                                                        && (fc.Type == FeatureClassType.Polygon || fc.Type == FeatureClassType.Point);
                                                }

                                                if (o is Topic)
                                                {
                                                    Topic topic = (Topic)o;
                                                    return topic.FeatureClasses.Count > 0 || topic.Topics.Count > 0;
                                                }

                                                return true;
                                            };

            // Top-level topics get a null parent. A topic left with neither feature classes nor
            // subtopics is dropped, so empty branches never reach the window.
            var topics = (from t in version.Topics select new Topic(null, t, filter)).Where(t => t.FeatureClasses.Count > 0 || t.Topics.Count > 0).ToList();

            // Names are matched ignoring case. ToDictionary throws ArgumentException if two
            // feature classes share a name in this sense.
            var nameFCDict = version.GetAllFeatureClassNodes().ToDictionary(fc => fc.Name, StringComparer.OrdinalIgnoreCase);

            // An asset whose name is not in the lookup keeps its name as caption and Point as
            // type. Otherwise it takes the node's caption text and real type; for example, an
            // asset named "hydrant" matches a node named "HYDRANT".
            var assets = lrs.AssetFeatureClasses.Select(a =>
                                                            {
                                                                var type = FeatureClassType.Point;
                                                                var caption = a.FeatureClassName;
                                                                FeatureClassNode feature;
                                                                if (nameFCDict.TryGetValue(a.FeatureClassName, out feature))
                                                                {
                                                                    caption = feature.Caption.Text;
                                                                    type = feature.Type;
                                                                }
                                                                return new Asset(a, caption, type);
                                                            }).ToList();
            // Segments are resolved in the same way but wrapped as Segment.
            var segments = lrs.SegmentFeatureClasses.Select(s =>
                                                                {
                                                                    var type = FeatureClassType.Point;
                                                                    var caption = s.FeatureClassName;
                                                                    FeatureClassNode feature;
                                                                    if (nameFCDict.TryGetValue(s.FeatureClassName, out feature))
                                                                    {
                                                                        caption = feature.Caption.Text;
                                                                        type = feature.Type;
                                                                    }
                                                                    return new Segment(s, caption, type);
                                                                }).ToList();

            // Init runs before ShowDialog so the window opens with the tree and both current lists
            // filled.
            window.ManageAssetsControl.Init(topics, assets, segments);
            window.ShowDialog();

            // Each new node gets only FeatureClassName, Behavior, OrientationBehavior and
            // LockGeometry from the selection.
            var result = new ObservableCollection<LrsAssetFeatureClassNode>();
            window.ManageAssetsControl.SelectedAssets.Select(a =>
                                                                 {
                                                                     var node = new LrsAssetFeatureClassNode();
                                                                     node.FeatureClassName = a.FeatureClassName;
                                                                     node.Behavior = a.Behavior;
                                                                     node.OrientationBehavior = a.OrientationBehavior;
                                                                     node.LockGeometry = a.LockGeometry;
                                                                     return node;
                                                                 }).ForEach(result.Add);

            return result;
        }

        /// <summary>
        /// Modal style makes the property grid offer an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        #endregion

        #region Implementation of IService

        public void Dispose()
        {
        }

        public void RegisterRequiredServices()
        {
        }

        /// <summary>
        /// Compatible only with services that implement ISqlEditorService.
        /// </summary>
        public bool IsCompatible(Services.IService service)
        {
            return service is ISqlEditorService;
        }

        #endregion

        #region Implementation of IEditorService

        public UITypeEditor Editor
        {
            get { return this; }
        }

        public bool CanEdit(ITypeDescriptorContext context)
        {
            // The edited object must be an LRS node, and the property type must be
            // ObservableCollection<LrsAssetFeatureClassNode> or derive from it. This matches the
            // type EditValue returns.
            return context.Instance is LinearReferenceSystemNode && typeof (ObservableCollection<LrsAssetFeatureClassNode>).IsAssignableFrom(context.PropertyDescriptor.PropertyType);
        }

        #endregion
    }
}
