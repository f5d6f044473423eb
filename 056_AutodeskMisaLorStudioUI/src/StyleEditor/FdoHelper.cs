#region clear misalor defines
#undef sun
#undef FLOAT
#undef NO
#undef SIZEOF
#undef X_OK
#undef R_OK
#undef W_OK
#undef F_OK
#undef far
#if WIN32
#undef FALSE
#undef TRUE
#undef WIN32
#if _WIN64
#undef _WIN64
#endif
#undef NONAMELESSUNION
#endif
#endregion

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.Feature;
using OSGeo.FDO.Common;
using Exception = System.Exception;
using System.Xml;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class FdoHelper
    {
        private VectorLayerDefinition layer;

        public FdoHelper(VectorLayerDefinition layer)
        {
            this.layer = layer;
        }

        public void ReadSchema(ArrayList featureClasses)
        {
            FeatureSourceHelper fsh = new FeatureSourceHelper(layer.ResourceId, layer.FeatureName);
            foreach (FeatureClass fc in fsh.FeatureClasses)
                featureClasses.Add(fc);
        }

        public void SelectAll(string propertyList, ArrayList values)
        {
            try
            {
                FeatureSourceHelper fsh = new FeatureSourceHelper(layer.ResourceId, layer.FeatureName);
                Stream stream = fsh.SelectAll(layer.FeatureName, new string[] { propertyList });
                ParseFeatureSet(stream, values, new string[] { propertyList });
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void SelectDistinct(string propertyName, List<string> values)
        {
            try
            {
                FeatureSourceHelper fsh = new FeatureSourceHelper(layer.ResourceId, layer.FeatureName);
                Stream stream = fsh.SelectAll(layer.FeatureName, new string[] { propertyName });
                ParseFeatureSet(stream, values, new string[] { propertyName });
                List<string> distinctValues = values.Distinct().ToList();
                values.Clear();
                values.AddRange(distinctValues);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public double[] SelectAggregate(string expression, string expression2)
        {
            try
            {
                FeatureSourceHelper fsh = new FeatureSourceHelper(layer.ResourceId, layer.FeatureName);
                List<double> results = fsh.SelectAggregates(layer.FeatureName, new string[] { "val1", "val2" }, new string[] { expression, expression2 });
                return results.ToArray();
            }
            catch (Exception)
            {
                return new double[2];
            }
        }

        private void ParseFeatureSet(Stream stream, IList values, string[] properties)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(stream);
                foreach (XmlNode node in xmlDoc.ChildNodes)
                {
                    if (node.Name == "FeatureSet")
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child.Name == "Features")
                            {
                                ParseFeatures(child, values, properties);
                                return;
                            }
                        }
                    }
                }
            }
            finally
            {
                stream.Close();
            }
        }

        private void ParseFeatures(XmlNode node, IList values, string[] properties)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Feature")
                {
                    ParseFeature(child, values, properties);
                }
            }
        }

        private void ParseFeature(XmlNode node, IList values, string[] properties)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Property")
                {
                    ParseFeatureProperty(child, values, properties);
                }
            }
        }

        private void ParseFeatureProperty(XmlNode node, IList values, string[] properties)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Name" && (properties != null && !Array.Exists(properties, element => element == child.InnerText)))
                    return;

                if (child.Name == "Value")
                {
                    values.Add(child.InnerText);
                }
            }
        }
    }
}
