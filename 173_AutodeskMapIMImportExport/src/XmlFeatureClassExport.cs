using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport
{

    /// <summary>
    /// An export class exporting <see cref="Data.FeatureClass"/>, attribute and primary key values of rows. This all will be
    /// stored as <see cref="FeatureClassNode"/> instance.
    /// </summary>
    public class XmlFeatureClassExport : XmlAbstractTableExport<FeatureClassNode>
    {
        /// <summary>
        /// Kept for Export, which needs the class type and child feature classes; the base class
        /// only receives the name.
        /// </summary>
        private FeatureClass featureClass;

        /// <summary>
        /// Runs inside the base constructor call, so a null feature class raises
        /// ArgumentNullException before the base reads its Name.
        /// </summary>
        private static FeatureClass VerifyNotNull(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
            return featureClass;
        }

        /// <summary>
        /// Default constructor creating a new <see cref="XmlFeatureClassExport"/> instance for the specified <see cref="Data.FeatureClass"/>, exporting all contained rows. 
        /// </summary>
        /// <param name="tbConnection">The <see cref="Data.TBConnection"/> instance used to query addtional data.</param>
        /// <param name="featureClass">The <see cref="Data.FeatureClass"/> to export
        /// <see cref="FeatureClassNode"/> from.</param>
        public XmlFeatureClassExport(TBConnection tbConnection, FeatureClass featureClass):this(tbConnection, featureClass, null)
        {  
        }

        /// <summary>
        /// Default constructor creating a new <see cref="XmlFeatureClassExport"/> instance for the specified <see cref="Data.FeatureClass"/>, exporting the specified rows.
        /// </summary>
        /// <param name="tbConnection">The <see cref="Data.TBConnection"/> instance used to query addtional data.</param>
        /// <param name="featureClass">The <see cref="Data.FeatureClass"/> to export
        /// <see cref="FeatureClassNode"/> from.</param>
        /// <param name="fids">The FIDs of the <see cref="Data.Row"/> instances to be exported.</param>
        public XmlFeatureClassExport(TBConnection tbConnection, FeatureClass featureClass, IEnumerable<long> fids)
            : base(tbConnection, VerifyNotNull(featureClass).Name, fids)
        {
            this.featureClass = featureClass;
        }


        /// <summary>
        /// Gets the <see cref="Data.FeatureClass"/> instance passed to the constructor.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get
            {
                return featureClass;
            }
        }

        /// <inheritdoc />
        public override FeatureClassNode Export()
        {
            // Rows are read through the connection held by the base export, not through the
            // feature class.
            TBConnectionUtils tbConnectionUtils = new TBConnectionUtils(TBConnection);
            FeatureClassNode featureClassNode = null;
            if (featureClass.Type.Equals(Data.FeatureClassType.Relationship))
            {
                // Both branches currently pass the same arguments, so relationship classes and
                // other classes are loaded the same way.
                featureClassNode = tbConnectionUtils.LoadFeatureClass(featureClass, true, RowIDs, true,
                    true,featureClass.ChildFeatureClasses);
            }
            else
            {
                featureClassNode = tbConnectionUtils.LoadFeatureClass(featureClass, true, RowIDs, true, true,
                    featureClass.ChildFeatureClasses);
            }
            // The strip setting is copied onto the node so resources are removed when the node is
            // serialized, not when it is built.
            featureClassNode.StripResourcesOnSerialize = StripOnExport;
            return featureClassNode;
        }
    }
}
