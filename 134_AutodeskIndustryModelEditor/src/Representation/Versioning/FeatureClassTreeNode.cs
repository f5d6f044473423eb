/*
 * Presents a feature class from an update document as a tree node and keeps the node's text, icon
 * and children in step with property changes reported by the underlying item. The node text is the
 * name followed by the caption in parentheses. Each context-menu handler found through a
 * TreeNodeMenuItem attribute answers two kinds of call. With DeclareEnableStatus set it only
 * reports whether the item is enabled; otherwise it acts, and a Check method decides both answers.
 * Paste picks a typed overload by clipboard content, which clones the item, prepares it and adds
 * it to the matching collection. Setting ModelFeatureClass offers to copy attributes from the
 * feature class it names.
 */
namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.UserControls.Representation;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Tools.Extensions;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;

    using IndustryModelEditor.Properties;
    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Utils;

    /// <summary>
    /// Implements IPaste for feature classes, attributes, rows and indexes, with one public Paste
    /// overload for each, so the same insertion rules apply however a paste reaches this node.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("FC: {Item.Name}")]
    public class FeatureClassTreeNode : Representation.GenericTreeNode<FeatureClassNode>, IPaste<FeatureClassNode>, IPaste<TableAttributeNode>, IPaste<RowNode>, IPaste<IndexNode>
    {
        /// <summary>
        /// The icon is looked up by the name of the item's Type enum value, the same lookup
        /// OnPropertyChanged repeats when Type changes.
        /// </summary>
        public FeatureClassTreeNode([NotNull] FeatureClassNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetRepresentation)
        {
            this.ImageIndex = this.SelectedImageIndex = ImageListProvider.GetImageIndex(item.Type.ToString());
        }

        /// <summary>
        /// The label and view constructors only cast to FeatureClassNode and forward, so these
        /// subclasses get the same text, icon and behaviour as a plain feature class.
        /// </summary>
        public FeatureClassTreeNode([NotNull] LabelFeatureClassNode item, [NotNull] Func<object, bool> childrenFilter)
            : this((FeatureClassNode)item, childrenFilter)
        {
        }

        public FeatureClassTreeNode([NotNull] FeatureClassViewNode item, [NotNull] Func<object, bool> childrenFilter)
            : this((FeatureClassNode)item, childrenFilter)
        {
        }

        public override int HierarchicalSortOrder => 10000;

        /// <summary>
        /// ShortText is the bare name, without the caption that the full node text adds.
        /// </summary>
        [CanBeNull]
        public override string ShortText => this.Item.Name;

        /// <summary>
        /// Example: Name "PIPE" with caption "Pipe" gives "PIPE (Pipe)"; with an empty caption it
        /// falls back to the name and gives "PIPE (PIPE)".
        /// </summary>
        [NotNull]
        private static string GetRepresentation([NotNull] FeatureClassNode item, [NotNull] Func<object, bool> childrenFilter)
        {
            var caption = item.Caption.Text;

            if (string.IsNullOrEmpty(caption))
            {
                caption = item.Name;
            }

            return $"{item.Name} ({caption})";
        }

        protected override void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
        {
            // Once the tree view is disposed no UI update is attempted, and base handling is
            // skipped as well. A node with no TreeView yet, meaning null, still goes through all
            // the steps.
            if (this.TreeView != null &&
                this.TreeView.IsDisposed)
            {
                return;
            }

            // Name and Caption both feed the node text, so a change to either rebuilds it.
            if (e.PropertyName == nameof(this.Item.Name) ||
                e.PropertyName == nameof(this.Item.Caption))
            {
                this.Text = GetRepresentation(this.Item, this.ItemFilter);
            }

            if (e.PropertyName == nameof(this.Item.Type))
            {
                this.ImageIndex = this.SelectedImageIndex = ImageListProvider.GetImageIndex(this.Item.Type.ToString());
            }

            // DoRefreshChildren adds the label feature class as an extra child, so replacing it
            // needs a full child rebuild.
            if (e.PropertyName == nameof(this.Item.LabelFeatureClass))
            {
                this.RefreshChildren();
            }

            // Only a non-empty reference triggers the attribute offer; clearing ModelFeatureClass
            // does nothing here.
            if (e.PropertyName == nameof(this.Item.ModelFeatureClass) &&
                !string.IsNullOrEmpty(this.Item.ModelFeatureClass))
            {
                this.CreateModelAttributes();
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Looks for the feature class named by ModelFeatureClass anywhere under the topmost
        /// UpdateVersionNode. It collects that class's attributes that this item lacks, matching
        /// names exactly and case-sensitively, and handles MODEL_NAME apart, compared
        /// case-insensitively. It asks the user, and on Yes copies the attributes in. If there is
        /// no topmost version node or no class with that name, nothing happens and no message is
        /// shown.
        /// </summary>
        private void CreateModelAttributes()
        {
            var topmost = this.Item.GetTopMost<UpdateVersionNode>();

            if (topmost != null)
            {
                var modelFeatureClass = topmost.GetAllFeatureClassNodes().Find(node => string.Equals(node.Name, this.Item.ModelFeatureClass));

                if (modelFeatureClass != null)
                {
                    var missingAttributes = new System.Collections.Generic.List<TableAttributeNode>();
                    var modelAttributeFound = false;

                    // Example: the model class has ID, Model_Name and COLOR, and this item has ID.
                    // Then missing is [COLOR] and modelAttributeFound becomes true, because
                    // Model_Name matches MODEL_NAME regardless of case.
                    foreach (var attr in modelFeatureClass.Attributes)
                    {
                        if (!string.Equals(attr.Name, "MODEL_NAME", StringComparison.InvariantCultureIgnoreCase) &&
                            !this.Item.Attributes.Any(node => string.Equals(node.Name, attr.Name)))
                        {
                            missingAttributes.Add(attr);

                        }
                        else if (string.Equals(attr.Name, "MODEL_NAME", StringComparison.InvariantCultureIgnoreCase))
                        {
                            modelAttributeFound = true;
                        }
                    }

                    // The dialog is skipped only when nothing is missing and the model class
                    // already has MODEL_NAME.
                    if (missingAttributes.Count != 0 ||
                        !modelAttributeFound)
                    {
                        // Each missing attribute is listed by caption, or by name when the caption
                        // is empty.
                        var missingAttributesString = missingAttributes.JoinToString(", ", x => string.IsNullOrEmpty(x.Caption.Text) ? x.Name : x.Caption.Text);

                        // Example: missing "Color" and a model class "MODELS" without MODEL_NAME
                        // gives "Color, MODELS.MODEL_NAME". The separator is added only when the
                        // list is not empty.
                        if (!modelAttributeFound)
                        {
                            if (!string.IsNullOrEmpty(missingAttributesString))
                            {
                                missingAttributesString += ", ";
                            }

                            missingAttributesString += $"{modelFeatureClass.Name}.MODEL_NAME";
                        }

                        var result = TaskDialog.Show(Form.ActiveForm,
                                                     Resources.AddModelAttributes,
                                                     Resources.ApplicationTitleTopobaseStructureEditor,
                                                     null,
                                                     TaskDialogButtons.YesNo,
                                                     TaskDialogIcons.Information,
                                                     missingAttributesString);

                        if (result == TaskDialogResult.Yes)
                        {
                            foreach (var missingAttribute in missingAttributes)
                            {
                                // Each attribute is cloned, so this item gets its own node instead
                                // of sharing the one owned by the model class.
                                var newMissingAttribute = (TableAttributeNode)missingAttribute.Clone();
                                this.Item.Attributes.Add(newMissingAttribute);
                            }

                            if (!modelAttributeFound)
                            {
                                // The new MODEL_NAME goes into the model feature class, not into
                                // this item. It is a nullable string of length 255 with captions
                                // from resources.
                                var modelNameAttribute = new TableAttributeNode();
                                modelNameAttribute.Name = "MODEL_NAME";
                                modelNameAttribute.Type = DataType.String;
                                modelNameAttribute.Length = 255;
                                modelNameAttribute.Caption.Text = Resources.AttributeCaptionModelName;
                                modelNameAttribute.Description.Text = Resources.AttributeDescriptionModelName;
                                modelNameAttribute.Nullable = true;
                                modelFeatureClass.Attributes.Add(modelNameAttribute);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders nodes by name with an ordinal compare. With an empty name and a non-empty text,
        /// Compare(text, "") is positive, and negating it gives a negative result, so an empty name
        /// sorts first. Both empty gives 0.
        /// </summary>
        public override int CompareTo([CanBeNull] string text)
        {
            if (string.IsNullOrEmpty(this.Item.Name) &&
                !string.IsNullOrEmpty(text))
            {
                return string.Compare(text, this.Item.Name, StringComparison.Ordinal) * -1;
            }

            if (string.IsNullOrEmpty(this.Item.Name) &&
                string.IsNullOrEmpty(text))
            {
                return 0;
            }

            return string.Compare(this.Item.Name, text, StringComparison.Ordinal);
        }

        protected override void DoRefreshChildren()
        {
            // Base children are built first; the label feature class is then appended after them,
            // if it passes the filter.
            base.DoRefreshChildren();

            if (this.Item.LabelFeatureClass != null &&
                this.ItemFilter(this.Item.LabelFeatureClass))
            {
                var val = CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(this.Item.LabelFeatureClass, this.ItemFilter);

                if (val == null)
                {
                    return;
                }

                // The label node's own children are filled before it is attached, so it shows up
                // already populated.
                val.RefreshChildren();
                this.AddSubNode(val);
            }
        }

        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit, DisplayIndex = 160, ShortCutKeys = Keys.Delete)]
        [UsedImplicitly]
        private void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // On the enable query EnableMenuItem is left unchanged, so Delete keeps whatever
            // default the arguments carry.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            this.Item.Delete();
        }

        [TreeNodeMenuItem("CreateFeatureClass", "MenuItemCreateFeatureClass", MenuItemGroup.Create, DisplayIndex = 40, ShortCutKeys = Keys.Alt | Keys.F)]
        [UsedImplicitly]
        private void AddFeatureClass([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CheckAddFeatureClass();
                return;
            }

            // The check runs again on the action path, so nothing is added under a Document class
            // however the command arrives.
            if (!this.CheckAddFeatureClass())
            {
                return;
            }

            // InitWithValidatingValues runs before the node is added, so the collection never
            // holds an uninitialised feature class.
            var newItem = new FeatureClassNode();
            newItem.InitWithValidatingValues();
            this.Item.FeatureClasses.Add(newItem);
        }

        [UsedImplicitly]
        [TreeNodeMenuItem("CreateFeatureClassView", "MenuItemCreateFeatureClassView", MenuItemGroup.Create, DisplayIndex = 50, ShortCutKeys = Keys.Alt | Keys.V)]
        private void AddFeatureClassView([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CheckAddFeatureClass();
                return;
            }

            if (!this.CheckAddFeatureClass())
            {
                return;
            }

            var newItem = new FeatureClassViewNode();
            newItem.InitWithValidatingValues();
            this.Item.FeatureClasses.Add(newItem);
        }

        /// <summary>
        /// Only a Document-type class refuses child feature classes. Both add menu items and
        /// CanPaste, for non-label feature classes, share this rule.
        /// </summary>
        private bool CheckAddFeatureClass()
        {
            if (this.Item.Type == FeatureClassType.Document)
            {
                return false;
            }

            return true;
        }

        [TreeNodeMenuItem("CreateLabelFeatureClass", "MenuItemCreateLabelFeatureClass", MenuItemGroup.Create, DisplayIndex = 43, ShortCutKeys = Keys.Alt | Keys.L)]
        [UsedImplicitly]
        private void AddLabelFeatureClass([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CheckAddLabelFeatureClass();
                return;
            }

            if (!this.CheckAddLabelFeatureClass())
            {
                return;
            }

            var newItem = new LabelFeatureClassNode();
            // Example: a class "PIPE" gets a label class "PIPE_TBL". OnPropertyChanged refreshes
            // the children when this LabelFeatureClass change is reported.
            newItem.Name = this.Item.Name + "_TBL";
            this.Item.LabelFeatureClass = newItem;
        }

        /// <summary>
        /// Refuses when a label class already exists, when this node is itself a label class, or
        /// when its parent is a Document-type feature class. A parent that is not a feature class
        /// does not block it.
        /// </summary>
        private bool CheckAddLabelFeatureClass()
        {
            if (this.Item.LabelFeatureClass != null ||
                this.Item is LabelFeatureClassNode)
            {
                return false;
            }

            var parent = this.Item.Parent as FeatureClassNode;

            if (parent != null && parent.Type == FeatureClassType.Document)
            {
                return false;
            }

            return true;
        }

        [TreeNodeMenuItem("CreateAttribute", "MenuItemCreateAttribute", MenuItemGroup.Create, DisplayIndex = 45, ShortCutKeys = Keys.Alt | Keys.A)]
        [UsedImplicitly]
        private void AddAttribute([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CheckAddAttribute();
                return;
            }

            if (!this.CheckAddAttribute())
            {
                return;
            }

            var newItem = new TableAttributeNode();
            newItem.InitWithValidatingValues();
            this.Item.Attributes.Add(newItem);
        }

        /// <summary>
        /// Views take no attributes; CheckAddIndex applies the same rule to indexes.
        /// </summary>
        private bool CheckAddAttribute()
        {
            return !(this.Item is FeatureClassViewNode);
        }

        [TreeNodeMenuItem("CreateIndex", "MenuItemCreateIndex", MenuItemGroup.Create, DisplayIndex = 125, ShortCutKeys = Keys.Alt | Keys.I)]
        [UsedImplicitly]
        private void AddIndex([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CheckAddIndex();
                return;
            }

            if (!this.CheckAddIndex())
            {
                return;
            }

            var newItem = new IndexNode();
            newItem.InitWithValidatingValues();
            this.Item.Indexes.Add(newItem);
        }

        private bool CheckAddIndex()
        {
            return !(this.Item is FeatureClassViewNode);
        }

        /// <summary>
        /// A label class accepts only attributes and indexes, and a view accepts only feature
        /// classes. Any other class also takes rows, and takes a pasted label class only while its
        /// label slot is empty. Other feature classes are allowed unless this class is of Document
        /// type.
        /// </summary>
        public override bool CanPaste()
        {
            if (this.Item is LabelFeatureClassNode)
            {
                return ClipboardHelper.ClipboardContainsData<TableAttributeNode>() ||
                       ClipboardHelper.ClipboardContainsData<IndexNode>();
            }

            if (this.Item is FeatureClassViewNode)
            {
                return ClipboardHelper.ClipboardContainsData<FeatureClassNode>();
            }

            if (ClipboardHelper.ClipboardContainsData<TableAttributeNode>() ||
                ClipboardHelper.ClipboardContainsData<IndexNode>() ||
                ClipboardHelper.ClipboardContainsData<RowNode>())
            {
                return true;
            }

            if (ClipboardHelper.ClipboardContainsData<FeatureClassNode>())
            {
                var clipboard = ClipboardHelper.GetData<FeatureClassNode>();
                return clipboard is LabelFeatureClassNode ? this.Item.LabelFeatureClass == null : this.CheckAddFeatureClass();
            }

            return false;
        }

        [TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.InsertLinking, ShortCutKeys = Keys.Control | Keys.V)]
        [UsedImplicitly]
        public override void Paste([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                args.EnableMenuItem = this.CanPaste();
                return;
            }

            if (!this.CanPaste())
            {
                return;
            }

            // The types are tried in a fixed order: feature class, attribute, row, index. The
            // first non-null one is pasted and the rest are ignored.
            var featureClass = ClipboardHelper.GetData<FeatureClassNode>();

            if (featureClass != null)
            {
                this.Paste(featureClass);
                return;
            }

            var attribute = ClipboardHelper.GetData<TableAttributeNode>();

            if (attribute != null)
            {
                this.Paste(attribute);
                return;
            }

            var row = ClipboardHelper.GetData<RowNode>();

            if (row != null)
            {
                this.Paste(row);
                return;
            }

            var index = ClipboardHelper.GetData<IndexNode>();

            if (index != null)
            {
                this.Paste(index);
                return;
            }
        }

        /// <summary>
        /// Clipboard content is cloned so the same data can be pasted again without sharing nodes.
        /// FixOperationBeforePaste runs before InitWithValidatingValues. A pasted label class is
        /// dropped without notice when this class already has one.
        /// </summary>
        public void Paste([NotNull] FeatureClassNode newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(nameof(newItem));
            }

            newItem = (FeatureClassNode)newItem.Clone();
            this.FixOperationBeforePaste(newItem);
            newItem.InitWithValidatingValues();

            if (newItem is LabelFeatureClassNode)
            {
                if (this.Item.LabelFeatureClass == null)
                {
                    this.Item.LabelFeatureClass = (LabelFeatureClassNode)newItem;
                }
            }
            else
            {
                this.Item.FeatureClasses.Add(newItem);
            }
        }

        /// <summary>
        /// Same clone, prepare and initialise sequence as for feature classes, ending in the
        /// Attributes collection.
        /// </summary>
        public void Paste([NotNull] TableAttributeNode newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(nameof(newItem));
            }

            newItem = (TableAttributeNode)newItem.Clone();
            this.FixOperationBeforePaste(newItem);
            newItem.InitWithValidatingValues();
            this.Item.Attributes.Add(newItem);
        }

        /// <summary>
        /// Rows go into DataRows, after the same clone and preparation.
        /// </summary>
        public void Paste([NotNull] RowNode newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(nameof(newItem));
            }

            newItem = (RowNode)newItem.Clone();
            this.FixOperationBeforePaste(newItem);
            newItem.InitWithValidatingValues();
            this.Item.DataRows.Add(newItem);
        }

        /// <summary>
        /// Indexes go into Indexes, after the same clone and preparation.
        /// </summary>
        public void Paste([NotNull] IndexNode newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(nameof(newItem));
            }

            newItem = (IndexNode)newItem.Clone();
            this.FixOperationBeforePaste(newItem);
            newItem.InitWithValidatingValues();
            this.Item.Indexes.Add(newItem);
        }
    }
}
