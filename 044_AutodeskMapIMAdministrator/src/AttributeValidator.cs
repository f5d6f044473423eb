/*
 * Binding model for an attribute's name, caption and description, holding the connection and
 * feature class that the validation rules read. Each setter stores the value and calls
 * NotifyAndValidate with the property's own name, so bound views refresh and the property's rules
 * run again. NameProperty also carries the existence rule, which reads FeatureClass and EditMode
 * from this object.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Administrator
{
    [Obfuscation(Exclude = true)]
    internal class AttributeValidator : ValidationBaseNotify, IExposeConnection
    {
        public AttributeValidator([NotNull] Connection connection, FeatureClass featureClass)
        {
            // Only the connection is checked for null. EditMode starts false, so the
            // duplicate-name check stays active until a caller sets it.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            this.featureClass = featureClass;
            EditMode = false;
        }
        
        
        [UnderlyingLayerValidationRule(typeof (Autodesk.Map.IM.Data.Attribute), "Name")]
        [AttributeExistenceValidation]
        public string NameProperty { get { return name; } set { name = value; NotifyAndValidate("NameProperty"); } }

        [UnderlyingLayerValidationRule(typeof (Autodesk.Map.IM.Data.Attribute), "Caption")]
        public string CaptionProperty { get { return caption; } set { caption = value; NotifyAndValidate("CaptionProperty"); } }

        [UnderlyingLayerValidationRule(typeof (Autodesk.Map.IM.Data.Attribute), "Description")]
        public string DescriptionProperty { get { return description; } set { description = value; NotifyAndValidate("DescriptionProperty"); } }

        internal FeatureClass FeatureClass { get { return featureClass; } }
        internal bool EditMode { get; set; }

    	private string name;
        private string caption;
        private string description;

        private readonly Connection connection;
        private readonly FeatureClass featureClass;

        public Connection Connection { get { return connection; } }
    }
}
