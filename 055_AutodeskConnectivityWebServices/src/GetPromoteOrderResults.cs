namespace Autodesk.Connectivity.WebServices {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class GetPromoteOrderResults {
        
        private long[] primaryArrayField;
        
        private long[] nonPrimaryArrayField;
        
        [System.Xml.Serialization.XmlElementAttribute("PrimaryArray", Order=0)]
        public long[] PrimaryArray {
            get {
                return this.primaryArrayField;
            }
            set {
                this.primaryArrayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NonPrimaryArray", Order=1)]
        public long[] NonPrimaryArray {
            get {
                return this.nonPrimaryArrayField;
            }
            set {
                this.nonPrimaryArrayField = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public GetPromoteOrderResults() {
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class ItemAssocParam {
        
        private System.Nullable<long> idField;
        
        private System.Nullable<long> cldItemIDField;
        
        private System.Nullable<double> quantField;
        
        private System.Nullable<bool> isStaticField;
        
        private System.Nullable<bool> isIncludedField;
        
        private System.Nullable<int> bOMOrderField;
        
        private string positionNumField;
        
        private System.Nullable<int> instCountField;
        
        private System.Nullable<double> unitSizeField;
        
        private System.Nullable<long> unitIDField;
        
        private BOMEditAction editActField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<long> Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<long> CldItemID {
            get {
                return this.cldItemIDField;
            }
            set {
                this.cldItemIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<double> Quant {
            get {
                return this.quantField;
            }
            set {
                this.quantField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<bool> IsStatic {
            get {
                return this.isStaticField;
            }
            set {
                this.isStaticField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<bool> IsIncluded {
            get {
                return this.isIncludedField;
            }
            set {
                this.isIncludedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<int> BOMOrder {
            get {
                return this.bOMOrderField;
            }
            set {
                this.bOMOrderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string PositionNum {
            get {
                return this.positionNumField;
            }
            set {
                this.positionNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public System.Nullable<int> InstCount {
            get {
                return this.instCountField;
            }
            set {
                this.instCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<double> UnitSize {
            get {
                return this.unitSizeField;
            }
            set {
                this.unitSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<long> UnitID {
            get {
                return this.unitIDField;
            }
            set {
                this.unitIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BOMEditAction EditAct {
            get {
                return this.editActField;
            }
            set {
                this.editActField = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public ItemAssocParam() {
        }
        
        public bool ShouldSerializeId() {
            return Id.HasValue;
        }
        
        public bool ShouldSerializeCldItemID() {
            return CldItemID.HasValue;
        }
        
        public bool ShouldSerializeQuant() {
            return Quant.HasValue;
        }
        
        public bool ShouldSerializeIsStatic() {
            return IsStatic.HasValue;
        }
        
        public bool ShouldSerializeIsIncluded() {
            return IsIncluded.HasValue;
        }
        
        public bool ShouldSerializeBOMOrder() {
            return BOMOrder.HasValue;
        }
        
        public bool ShouldSerializeInstCount() {
            return InstCount.HasValue;
        }
        
        public bool ShouldSerializeUnitSize() {
            return UnitSize.HasValue;
        }
        
        public bool ShouldSerializeUnitID() {
            return UnitID.HasValue;
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class ItemAssocProp {
        
        private object valField;
        
        private long assocIdField;
        
        private long propDefIdField;
        
        private DataType valTypField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public object Val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AssocId {
            get {
                return this.assocIdField;
            }
            set {
                this.assocIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PropDefId {
            get {
                return this.propDefIdField;
            }
            set {
                this.propDefIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DataType ValTyp {
            get {
                return this.valTypField;
            }
            set {
                this.valTypField = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public ItemAssocProp() {
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class ItemAssocPropArray {
        
        private ItemAssocProp[] itemsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public ItemAssocProp[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public ItemAssocPropArray() {
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class ItemBOMAndDiff {
        
        private ItemBOM itemBOMField;
        
        private ItemBOMCompareDiff[] diffArrayField;
        
        private BOMCompareOccDiff[] bOMOccDiffArrayField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ItemBOM ItemBOM {
            get {
                return this.itemBOMField;
            }
            set {
                this.itemBOMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DiffArray", Order=1)]
        public ItemBOMCompareDiff[] DiffArray {
            get {
                return this.diffArrayField;
            }
            set {
                this.diffArrayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BOMOccDiffArray", Order=2)]
        public BOMCompareOccDiff[] BOMOccDiffArray {
            get {
                return this.bOMOccDiffArrayField;
            }
            set {
                this.bOMOccDiffArrayField = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public ItemBOMAndDiff() {
        }
    }
}
