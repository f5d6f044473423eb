using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationDefinitionWidgetInfoType
    {

        private string typeField;

        private string localizedTypeField;

        private string descriptionField;

        private string locationField;

        private string labelField;

        private string tooltipField;

        private string statusTextField;

        private string imageUrlField;

        private string imageClassField;

        private bool standardUiField;

        private bool standardUiFieldSpecified;

        private string[] containableByField;

        private ApplicationDefinitionWidgetParameterType[] parameterField;

        /// <remarks/>
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public string LocalizedType
        {
            get
            {
                return this.localizedTypeField;
            }
            set
            {
                this.localizedTypeField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string Location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
            }
        }

        /// <remarks/>
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
            }
        }

        /// <remarks/>
        public string Tooltip
        {
            get
            {
                return this.tooltipField;
            }
            set
            {
                this.tooltipField = value;
            }
        }

        /// <remarks/>
        public string StatusText
        {
            get
            {
                return this.statusTextField;
            }
            set
            {
                this.statusTextField = value;
            }
        }

        /// <remarks/>
        public string ImageUrl
        {
            get
            {
                return this.imageUrlField;
            }
            set
            {
                this.imageUrlField = value;
            }
        }

        /// <remarks/>
        public string ImageClass
        {
            get
            {
                return this.imageClassField;
            }
            set
            {
                this.imageClassField = value;
            }
        }

        /// <remarks/>
        public bool StandardUi
        {
            get
            {
                return this.standardUiField;
            }
            set
            {
                this.standardUiField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardUiSpecified
        {
            get
            {
                return this.standardUiFieldSpecified;
            }
            set
            {
                this.standardUiFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ContainableBy")]
        public string[] ContainableBy
        {
            get
            {
                return this.containableByField;
            }
            set
            {
                this.containableByField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public ApplicationDefinitionWidgetParameterType[] Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationDefinitionWidgetParameterType
    {

        private string nameField;

        private string descriptionField;

        private string typeField;

        private string labelField;

        private string minField;

        private string maxField;

        private AllowedValueType[] allowedValueField;

        private string defaultValueField;

        private bool isMandatoryField;

        private bool isMandatoryFieldSpecified;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
            }
        }

        /// <remarks/>
        public string Min
        {
            get
            {
                return this.minField;
            }
            set
            {
                this.minField = value;
            }
        }

        /// <remarks/>
        public string Max
        {
            get
            {
                return this.maxField;
            }
            set
            {
                this.maxField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AllowedValue")]
        public AllowedValueType[] AllowedValue
        {
            get
            {
                return this.allowedValueField;
            }
            set
            {
                this.allowedValueField = value;
            }
        }

        /// <remarks/>
        public string DefaultValue
        {
            get
            {
                return this.defaultValueField;
            }
            set
            {
                this.defaultValueField = value;
            }
        }

        /// <remarks/>
        public bool IsMandatory
        {
            get
            {
                return this.isMandatoryField;
            }
            set
            {
                this.isMandatoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsMandatorySpecified
        {
            get
            {
                return this.isMandatoryFieldSpecified;
            }
            set
            {
                this.isMandatoryFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AllowedValueType
    {

        private string nameField;

        private string labelField;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationDefinitionPanelType
    {

        private string nameField;

        private string labelField;

        private string descriptionField;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationDefinitionTemplateInfoType
    {

        private string nameField;

        private string locationUrlField;

        private string descriptionField;

        private string previewImageUrlField;

        private ApplicationDefinitionPanelType[] panelField;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string LocationUrl
        {
            get
            {
                return this.locationUrlField;
            }
            set
            {
                this.locationUrlField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string PreviewImageUrl
        {
            get
            {
                return this.previewImageUrlField;
            }
            set
            {
                this.previewImageUrlField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Panel")]
        public ApplicationDefinitionPanelType[] Panel
        {
            get
            {
                return this.panelField;
            }
            set
            {
                this.panelField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationDefinitionContainerInfoType
    {

        private string typeField;

        private string localizedTypeField;

        private string descriptionField;

        private string previewImageUrlField;

        /// <remarks/>
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public string LocalizedType
        {
            get
            {
                return this.localizedTypeField;
            }
            set
            {
                this.localizedTypeField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string PreviewImageUrl
        {
            get
            {
                return this.previewImageUrlField;
            }
            set
            {
                this.previewImageUrlField = value;
            }
        }
    }
}
