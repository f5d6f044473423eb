/*
 * Holds the name and caption typed for a new topic and checks them against the validation rules
 * declared for Topic's Name and Caption, as linked by the attributes. Each setter stores its value
 * and then calls NotifyAndValidate with its own property name, which CreateTopicForm's bindings
 * and error provider depend on. The connection passed in is exposed through IExposeConnection.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Administrator
{
    class TopicValidator : ValidationBaseNotify, IExposeConnection
    {
        private string name;
        private string caption;

        private Connection connection;

        public TopicValidator(Connection connection)
        {
            this.connection = connection;
        }

        [UnderlyingLayerValidationRule(typeof(Topic), "Name")]
        public string NameProperty
        {
            get { return name; }
            set
            {
                name = value;
                // The string passed must match the property name exactly, since the form's
                // bindings look the property up by that name.
                NotifyAndValidate("NameProperty");
            }
        }

        [UnderlyingLayerValidationRule(typeof(Topic), "Caption")]
        public string CaptionProperty
        {
            get { return caption; }
            set
            {
                caption = value;
                NotifyAndValidate("CaptionProperty");
            }
        }

        #region IExposeConnection Members

        /// <value>
        /// Gets the connection given to this instance in the constructor.
        /// </value>
        public Connection Connection
        {
            get { return connection; }

        }
        
        #endregion
    }
}
