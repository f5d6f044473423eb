namespace OSGeo.MisaLor.Schema.FeatureSource {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("FeatureSource", Namespace="", IsNullable=false)]
    public class FeatureSourceType {
        
        private string providerField;
        
        private NameValuePairType[] parameterField;
        
        private SpatialContextType[] supplementalSpatialContextInfoField;
        
        private string configurationDocumentField;
        
        private string longTransactionField;
        
        private FeatureSourceTypeExtension[] extensionField;
        
        private ExtendedDataType extendedData1Field;
        
        private string versionField;
        
        public string Provider {
            get {
                return this.providerField;
            }
            set {
                this.providerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public NameValuePairType[] Parameter {
            get {
                return this.parameterField;
            }
            set {
                this.parameterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SupplementalSpatialContextInfo")]
        public SpatialContextType[] SupplementalSpatialContextInfo {
            get {
                return this.supplementalSpatialContextInfoField;
            }
            set {
                this.supplementalSpatialContextInfoField = value;
            }
        }
        
        public string ConfigurationDocument {
            get {
                return this.configurationDocumentField;
            }
            set {
                this.configurationDocumentField = value;
            }
        }
        
        public string LongTransaction {
            get {
                return this.longTransactionField;
            }
            set {
                this.longTransactionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Extension")]
        public FeatureSourceTypeExtension[] Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NameValuePairType {
        
        private string nameField;
        
        private string valueField;
        
        private ExtendedDataType extendedData1Field;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtendedDataType {
        
        private System.Xml.XmlElement[] anyField;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RelatePropertyType {
        
        private string featureClassPropertyField;
        
        private string attributeClassPropertyField;
        
        private ExtendedDataType extendedData1Field;
        
        public string FeatureClassProperty {
            get {
                return this.featureClassPropertyField;
            }
            set {
                this.featureClassPropertyField = value;
            }
        }
        
        public string AttributeClassProperty {
            get {
                return this.attributeClassPropertyField;
            }
            set {
                this.attributeClassPropertyField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttributeRelateType {
        
        private RelatePropertyType[] relatePropertyField;
        
        private string attributeClassField;
        
        private string resourceIdField;
        
        private string nameField;
        
        private string attributeNameDelimiterField;
        
        private RelateTypeEnum relateTypeField;
        
        private bool relateTypeFieldSpecified;
        
        private bool forceOneToOneField;
        
        private bool forceOneToOneFieldSpecified;
        
        private ExtendedDataType extendedData1Field;
        
        [System.Xml.Serialization.XmlElementAttribute("RelateProperty")]
        public RelatePropertyType[] RelateProperty {
            get {
                return this.relatePropertyField;
            }
            set {
                this.relatePropertyField = value;
            }
        }
        
        public string AttributeClass {
            get {
                return this.attributeClassField;
            }
            set {
                this.attributeClassField = value;
            }
        }
        
        public string ResourceId {
            get {
                return this.resourceIdField;
            }
            set {
                this.resourceIdField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string AttributeNameDelimiter {
            get {
                return this.attributeNameDelimiterField;
            }
            set {
                this.attributeNameDelimiterField = value;
            }
        }
        
        public RelateTypeEnum RelateType {
            get {
                return this.relateTypeField;
            }
            set {
                this.relateTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RelateTypeSpecified {
            get {
                return this.relateTypeFieldSpecified;
            }
            set {
                this.relateTypeFieldSpecified = value;
            }
        }
        
        public bool ForceOneToOne {
            get {
                return this.forceOneToOneField;
            }
            set {
                this.forceOneToOneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForceOneToOneSpecified {
            get {
                return this.forceOneToOneFieldSpecified;
            }
            set {
                this.forceOneToOneFieldSpecified = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CalculatedPropertyType {
        
        private string nameField;
        
        private string expressionField;
        
        private ExtendedDataType extendedData1Field;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Expression {
            get {
                return this.expressionField;
            }
            set {
                this.expressionField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SpatialContextType {
        
        private string nameField;
        
        private string coordinateSystemField;
        
        private ExtendedDataType extendedData1Field;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string CoordinateSystem {
            get {
                return this.coordinateSystemField;
            }
            set {
                this.coordinateSystemField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class FeatureSourceTypeExtension {
        
        private CalculatedPropertyType[] calculatedPropertyField;
        
        private AttributeRelateType[] attributeRelateField;
        
        private string nameField;
        
        private string featureClassField;
        
        private ExtendedDataType extendedData1Field;
        
        [System.Xml.Serialization.XmlElementAttribute("CalculatedProperty")]
        public CalculatedPropertyType[] CalculatedProperty {
            get {
                return this.calculatedPropertyField;
            }
            set {
                this.calculatedPropertyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AttributeRelate")]
        public AttributeRelateType[] AttributeRelate {
            get {
                return this.attributeRelateField;
            }
            set {
                this.attributeRelateField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string FeatureClass {
            get {
                return this.featureClassField;
            }
            set {
                this.featureClassField = value;
            }
        }
        
        public ExtendedDataType ExtendedData1 {
            get {
                return this.extendedData1Field;
            }
            set {
                this.extendedData1Field = value;
            }
        }
    }
}
