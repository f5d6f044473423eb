using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Base of the provider editors that the feature source editor shows for a feature source. It
    /// hands them the feature source being edited, builds connection strings from its parameters
    /// and registers the editor's controls with the command handler once the editor has a parent.
    /// </summary>
    [ToolboxItem(false)]
    public class CustomEditorBase : System.Windows.Forms.UserControl
    {
        /// <summary>Connection values that the server replaces with the studio login's credentials.</summary>
        public const string LoginUSERNAME = "%MG_LOGIN_USERNAME%";
        public const string LoginPASSWORD = "%MG_LOGIN_PASSWORD%";
        /// <summary>Connection values that the server replaces with the credentials stored with the resource (MG_USER_CREDENTIALS).</summary>
        public const string UserUSERNAME = "%MG_USERNAME%";
        public const string UserPASSWORD = "%MG_PASSWORD%";
        /// <summary>Folder of the resource's own data files, as the feature source documents write it.</summary>
        public const string DATAFILEPATH = "%MG_DATA_FILE_PATH%";
        /// <summary>Names of the properties that the editors set through SetPropertyCommand.</summary>
        public const string USERNAME_DATA_PROPERTY = "Username";
        public const string PASSWORD_DATA_PROPERTY = "Password";
        public const string LONGTRANSACTION = "LongTransaction";

        private readonly FeatureSourceEditor featureSourceEditor;
        private bool registered;
        private bool ignoreModelEvents;

        /// <summary>
        /// For the designer only.
        /// </summary>
        public CustomEditorBase()
        {
            this.ParentChanged += new EventHandler(CustomEditorBase_ParentChanged);
        }

        public CustomEditorBase(FeatureSourceEditor featureSourceEditor)
            : this()
        {
            this.featureSourceEditor = featureSourceEditor;
        }

        public FeatureSourceEditor FeatureSourceEditor
        {
            get { return featureSourceEditor; }
        }

        public FeatureSource FeatureSource
        {
            get { return featureSourceEditor.FeatureSource; }
        }

        public FeatureSourceData FeatureSourceData
        {
            get { return featureSourceEditor.FeatureSourceData; }
        }

        /// <summary>
        /// Set while the editor itself writes to the feature source, so that its change handlers
        /// do not write the change back to the controls.
        /// </summary>
        public bool IgnoreModelEvents
        {
            get { return ignoreModelEvents; }
            set { ignoreModelEvents = value; }
        }

        /// <summary>
        /// Whether a copy of the feature source can be saved in the session to read its schema
        /// before the document is saved.
        /// </summary>
        public virtual bool CanCreateSessionCopy
        {
            get { return false; }
        }

        public virtual bool SupportsSpatialContextControl
        {
            get { return false; }
        }

        /// <summary>
        /// Name of the connection property that holds the data store, or null where the provider
        /// has none.
        /// </summary>
        public virtual string GetDataStorePropertyName()
        {
            return null;
        }

        public string GetDataStore()
        {
            string property = GetDataStorePropertyName();
            return property == null ? null : FeatureSource[property];
        }

        /// <summary>
        /// The feature source's connection parameters as "name=value;" pairs.
        /// </summary>
        public virtual string CreateConnectionString()
        {
            return CreateConnectionString(null);
        }

        /// <summary>
        /// The connection string without the data store, for listing the data stores.
        /// </summary>
        public virtual string CreateEnumerateDataStoresConnectionString()
        {
            return CreateConnectionString(GetDataStorePropertyName());
        }

        /// <summary>
        /// The connection string without the named property (for asking the server for that property's values).
        /// </summary>
        protected string CreateConnectionString(string leaveOut)
        {
            StringBuilder connection = new StringBuilder();
            foreach (NameValuePair parameter in FeatureSource.GetParameters())
            {
                if (leaveOut != null && parameter.Name == leaveOut)
                    continue;
                connection.Append(parameter.Name).Append('=').Append(parameter.Value).Append(';');
            }
            return connection.ToString();
        }

        /// <summary>
        /// Names of the long transactions of the feature source, read from its session copy.
        /// </summary>
        public string[] GetLongTransactionNames()
        {
            List<string> names = new List<string>();
            FeatureSourceInfo info = featureSourceEditor.GetSessionFeatureSourceInfo();
            if (info != null)
            {
                MemoryStream stream = new MemoryStream();
                info.GetLongTransactions(stream);
                if (stream.Length > 0)
                {
                    stream.Position = 0;
                    FdoLongTransactionList list = (FdoLongTransactionList)new XmlSerializer(typeof(FdoLongTransactionList)).Deserialize(stream);
                    if (list.LongTransaction != null)
                    {
                        foreach (FdoLongTransactionListLongTransaction transaction in list.LongTransaction)
                            names.Add(transaction.Name);
                    }
                }
                stream.Close();
            }
            return names.ToArray();
        }

        public string GetLongTransactionText(string longTransaction)
        {
            return longTransaction == null ? string.Empty : longTransaction;
        }

        /// <summary>
        /// Writes what the editor holds apart from the feature source document to the destination.
        /// </summary>
        public virtual void Save(ResourceInfo destination)
        {
        }

        public virtual void PostSave()
        {
        }

        protected virtual void RegisterControls()
        {
        }

        private void CustomEditorBase_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null && !registered && CommandHandler.FindCommandHandler(this) != null)
            {
                registered = true;
                RegisterControls();
            }
        }

        /// <summary>
        /// Sets one connection property of a feature source, undoably.
        /// </summary>
        public class ConnectionPropertyCommand : DataCommand
        {
            private readonly FeatureSource featureSource;
            private readonly string property;

            public ConnectionPropertyCommand(FeatureSource featureSource, string property, string newValue, string description)
                : base(newValue, featureSource[property], description)
            {
                this.featureSource = featureSource;
                this.property = property;
            }

            public override void Execute()
            {
                base.Execute();
                featureSource[property] = NewValue as string;
            }

            public override void Undo()
            {
                base.Undo();
                featureSource[property] = OldValue as string;
            }
        }
    }
}
