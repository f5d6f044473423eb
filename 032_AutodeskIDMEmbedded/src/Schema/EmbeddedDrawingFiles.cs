using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections;
using System.Xml.Serialization;
using System.Diagnostics;

namespace Autodesk.IDM.Embedded.Schema
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class EmbeddedDrawingFiles
    {
        private object[] itemsField;

        private decimal versionField;

        private string commentField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Database", typeof(EmbeddedDrawingFilesDatabase))]
        [System.Xml.Serialization.XmlElementAttribute("File", typeof(EmbeddedDrawingFilesFile))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        public ICollection<EmbeddedDrawingFilesDatabase> Databases
        {
            get
            {
                ICollection<EmbeddedDrawingFilesDatabase> databases = new List<EmbeddedDrawingFilesDatabase>();

                if (this.Items != null)
                    foreach (object item in this.Items)
                        if (item is EmbeddedDrawingFilesDatabase)
                            databases.Add(item as EmbeddedDrawingFilesDatabase);

                return databases;
            }
        }

        public void AddDatabase(EmbeddedDrawingFilesDatabase database)
        {
            ArrayList items = this.Items == null ? new ArrayList(1) : new ArrayList(this.Items);
            items.Add(database);
            this.Items = items.ToArray();
        }

        public void RemoveDatabase(EmbeddedDrawingFilesDatabase database)
        {
            if (this.Items == null)
                return;

            ArrayList items = new ArrayList();
            foreach (object item in this.Items)
            {
                EmbeddedDrawingFilesDatabase dbItem = item as EmbeddedDrawingFilesDatabase;
                if (dbItem == null)
                    items.Add(item);
                else if (!String.Equals(dbItem.Id, database.Id, StringComparison.OrdinalIgnoreCase))
                    items.Add(item);
            }
            this.Items = items.ToArray();
        }

        public ICollection<EmbeddedDrawingFilesFile> Files
        {
            get
            {
                ICollection<EmbeddedDrawingFilesFile> files = new List<EmbeddedDrawingFilesFile>();

                if (this.Items != null)
                    foreach (object item in this.Items)
                        if (item is EmbeddedDrawingFilesFile)
                            files.Add(item as EmbeddedDrawingFilesFile);

                return files;
            }
        }

        public void AddFile(EmbeddedDrawingFilesFile file)
        {
            ArrayList items = this.Items == null ? new ArrayList(1) : new ArrayList(this.Items);
            items.Add(file);
            this.Items = items.ToArray();
        }

        public void RemoveFile(EmbeddedDrawingFilesFile file)
        {
            if (this.Items == null)
                return;

            ArrayList items = new ArrayList();
            foreach (object item in this.Items)
            {
                EmbeddedDrawingFilesFile dbItem = item as EmbeddedDrawingFilesFile;
                if (dbItem == null)
                    items.Add(item);
                else if (!String.Equals(file.Id, dbItem.Id, StringComparison.OrdinalIgnoreCase))
                    items.Add(item);
            }
            this.Items = items.ToArray();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EmbeddedDrawingFilesDatabase
    {

        private string typeField;

        private string mimeTypeField;

        private string descriptionField;

        private string[] featureSourceIdField;

        private string idField;

        private string uriField;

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
        public string MimeType
        {
            get
            {
                return this.mimeTypeField;
            }
            set
            {
                this.mimeTypeField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("GwsFeatureSourceName")]
        public string[] FeatureSourceId
        {
            get
            {
                return this.featureSourceIdField;
            }
            set
            {
                this.featureSourceIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri
        {
            get
            {
                return this.uriField;
            }
            set
            {
                this.uriField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class EmbeddedDrawingFilesFile
    {

        private string parentField;

        private string mimeTypeField;

        private string idField;

        private string uriField;

        /// <remarks/>
        public string Parent
        {
            get
            {
                return this.parentField;
            }
            set
            {
                this.parentField = value;
            }
        }

        /// <remarks/>
        public string MimeType
        {
            get
            {
                return this.mimeTypeField;
            }
            set
            {
                this.mimeTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Uri
        {
            get
            {
                return this.uriField;
            }
            set
            {
                this.uriField = value;
            }
        }
    }
}
