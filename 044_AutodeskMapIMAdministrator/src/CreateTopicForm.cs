/*
 * Collects the name, caption and optional parent for a new topic, and adds that topic to the
 * connection's topic list. The constructor fills the parent combo with a "no parent" text entry
 * followed by every topic of the connection. On Load a TopicValidator is created and bound to both
 * text boxes and to the error provider, and from then on it is the only store of the entered name
 * and caption. The OK button keeps the dialog open while the validator reports errors. CreateTopic
 * reads the validator, fills in a missing caption, rejects duplicates and adds the topic, so it
 * must run after Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Administrator.Properties;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Administrator
{
    public partial class CreateTopicForm : Form
    {
        private TBConnection _tbConnection;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTopicForm"/> class.
        /// </summary>
        /// <param name="tbConnection">The connection.</param>
        public CreateTopicForm(TBConnection tbConnection) : this(tbConnection, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTopicForm"/> class.
        /// </summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="parentTopic">The parent topic.</param>
        public CreateTopicForm(TBConnection tbConnection, Topic parentTopic) : this(tbConnection, parentTopic, true)
        {
        }

        /// <summary>
        /// When topicReadOnly is true the parent combo is disabled, so a parent passed by the
        /// caller cannot be changed.
        /// </summary>
        private CreateTopicForm(TBConnection tbConnection, Topic parentTopic, bool topicReadOnly)
        {
            InitializeComponent();
            Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            _tbConnection = tbConnection;
            // Index 0 is a plain resource string rather than a Topic, which is how ParentTopic
            // tells "no parent" apart from a real topic.
            cbxTopics.Items.Add( Resources.NoParentTopic );
            foreach (Topic topic in _tbConnection.Topics)
            {
                cbxTopics.Items.Add(topic);
            }
            if (parentTopic == null)
            {
                cbxTopics.SelectedIndex = 0;
            }
            else
            {
                cbxTopics.SelectedItem = parentTopic;
            }

            cbxTopics.Enabled = !topicReadOnly;

            Icon = ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
        }

        /// <summary>
        /// Gets the name of the topic.
        /// </summary>
        /// <value>The name of the topic.</value>
        public string TopicName
        {
            get
            {
                // The validator is created in the Load handler and is null before it, so reading
                // this property earlier throws.
                return topicValidator.NameProperty;
            }
        }

        /// <summary>
        /// Gets the caption of the topic.
        /// </summary>
        /// <value>The caption of the topic.</value>
        public string TopicCaption
        {
            get
            {
                return topicValidator.CaptionProperty;
            }
        }

        /// <summary>
        /// The parent of the newly created topic. <code>null</code> for a top level topic.
        /// </summary>
        public Topic ParentTopic
        {
            get
            {
                // The "no parent" entry added first in the constructor is the only string item in
                // the list, so it maps to null.
                if (cbxTopics.SelectedItem is string)
                {
                    return null;
                }
                return cbxTopics.SelectedItem as Topic;
            }
        }

        private TopicValidator topicValidator;
        /// <summary>
        /// Creates the topic.
        /// </summary>
        /// <returns></returns>
        public Topic CreateTopic()
        {
            Topic result = null;
            // A blank caption is replaced by the name through the validator's setter, which also
            // triggers its notification and validation. For example, name "Water" with caption ""
            // becomes caption "Water".
            if (string.IsNullOrEmpty(TopicCaption))
            {
                topicValidator.CaptionProperty = TopicName;
            }
            if (_tbConnection.Topics.Contains(TopicName))
            {
                MessageBox.Show(Resources.TopicAlreadyExists, ProductInfo.CurrentProductName);
                return null;
            }

            // Captions are also compared against every existing topic, using exact, case-sensitive
            // string equality. A clash shows the same "already exists" message and creates
            // nothing.
            foreach (Topic topicName in _tbConnection.Topics)
            {
                if (topicName.Caption == TopicCaption)
                {
                    MessageBox.Show(Resources.TopicAlreadyExists, ProductInfo.CurrentProductName);
                    return null;
                }
            }
            if (ParentTopic != null)
            {
                result = _tbConnection.Topics.Add(TopicName, TopicCaption, ParentTopic.ID);
            }
            else
            {
                result = _tbConnection.Topics.Add(TopicName, TopicCaption);
            }
            // The topic list is reset only when Add returned a topic.
            if (result != null)
            {
                _tbConnection.Topics.Reset();
            }
            return result;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Util.Help.HelpUtility.ShowDesktopHelp(this, Resources.help_CreateTopicForm);
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // butOk has DialogResult.OK set in the designer, so clicking it would close the form.
            // Setting DialogResult to None cancels that close while the errors stay shown.
            if (!topicValidator.IsValid)
            {
                topicValidator.NotifyInvalidProperties();
                DialogResult = DialogResult.None;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void CreateTopicForm_Load(object sender, EventArgs e)
        {
            // The limit comes from the attribute metadata of Topic.Name. GetValueOrDefault gives 0
            // when no maximum is known, and the TextBox treats 0 as no practical limit.
            tbxTopicName.MaxLength = AttributeCache
                .GetAttribute(_tbConnection, typeof(Topic), ReflectionUtilities.GetPropertyName<Topic, string>(topic => topic.Name))
                .GetMaxLength()
                .GetValueOrDefault();

            tbxCaption.MaxLength = AttributeCache
                .GetAttribute(_tbConnection, typeof(Topic), ReflectionUtilities.GetPropertyName<Topic, string>(topic => topic.Caption))
                .GetMaxLength()
                .GetValueOrDefault();

            topicValidator = new TopicValidator(_tbConnection);

            // The name binding updates on every keystroke (OnPropertyChanged), so the validator
            // and the error icon follow the typing. The caption binding keeps the default mode and
            // updates only when the caption box is validated.
            tbxTopicName.DataBindings.Add("Text", topicValidator, ReflectionUtilities.GetPropertyName<TopicValidator, string>(validator => validator.NameProperty), false, DataSourceUpdateMode.OnPropertyChanged);
            tbxCaption.DataBindings.Add("Text", topicValidator, ReflectionUtilities.GetPropertyName<TopicValidator, string>(validator => validator.CaptionProperty));
            errorProvider1.DataSource = topicValidator;

            // Clearing the bindings while the form closes stops any further transfer of values
            // between the controls and the validator.
            Closing += new System.ComponentModel.CancelEventHandler(CreateTopicForm_Closing);
        }

        private void CreateTopicForm_Closing(object sender, CancelEventArgs e)
        {
            tbxTopicName.DataBindings.Clear();
            tbxCaption.DataBindings.Clear();
        }

        private void tbxTopicName_Leave(object sender, EventArgs e)
        {
            if (topicValidator == null || topicValidator.NameProperty == null)
                return;
            string propertyName = ReflectionUtilities.GetPropertyName<TopicValidator, string>(val => val.NameProperty);
            // The caption is filled in only when the name is non-empty, the validator reports no
            // error for NameProperty, and the caption is still empty. ToTitleCase turns "water
            // pipes" into "Water Pipes" but leaves an all-capital word such as "WATER" unchanged.
            if (!string.IsNullOrEmpty(topicValidator.NameProperty) && string.IsNullOrEmpty(topicValidator[propertyName]) && string.IsNullOrEmpty(topicValidator.CaptionProperty))
            {
                topicValidator.CaptionProperty = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(topicValidator.NameProperty);
            }
        }
    }
}
