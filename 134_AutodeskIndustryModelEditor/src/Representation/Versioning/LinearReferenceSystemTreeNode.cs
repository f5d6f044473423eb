/*
 * Shows a linear reference system in the tree as "Name (Caption)" and keeps the schema objects
 * tied to it in step when the system is edited. It listens to PropertyChanging and PropertyChanged
 * on the system and on its caption object. The changing handler records the current value and the
 * incoming value for each property name. The changed handler takes that pair out and uses it in
 * one of three ways: it renames feature classes, relations and indexes after a prefix change,
 * rewrites the caption inside resource texts, or adds and removes FID relations on the axis
 * feature class. Most look-ups walk up to the update version, into the topic owned by "LRS", and
 * to the feature class whose owner is "LRS:" plus the prefix. Menu handlers delete the system
 * together with that feature class, and paste cloned asset or segment feature classes from the
 * clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    /// <summary>
    /// The debugger shows the prefix of the wrapped item. Paste is implemented for both asset and
    /// segment feature class nodes, which go into different collections of the wrapped system.
    /// </summary>
    [Serializable]
    [DebuggerDisplay( "FC: {Item.Prefix}" )]
    public class LinearReferenceSystemTreeNode : GenericTreeNode< LinearReferenceSystemNode >, IPaste< LrsAssetFeatureClassNode >, IPaste, IPaste< LrsSegmentFeatureClassNode >
    {
        #region Member Variables
        /// <summary>
        /// Pending changes keyed by property name: Item1 holds the value read just before the
        /// change, Item2 the incoming value. An entry is written in onPropertyChanging and removed
        /// in onPropertyChanged, so it only lives between the two events of one change. A second
        /// changing event for the same name arriving first overwrites it.
        /// </summary>
        private Dictionary< string, Tuple< object, object > > newOldValue = new Dictionary< string, Tuple< object, object > >();
        #endregion


        #region Constructors
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="item">object is null!</param>
        /// <param name="childrenFilter">childrenFilter is null!</param>
        public LinearReferenceSystemTreeNode( [ JetBrains.Annotations.NotNull ] LinearReferenceSystemNode item,
                                              [ JetBrains.Annotations.NotNull ] Func< object, bool > childrenFilter )
            : base( item, childrenFilter, getRepresentation )
        {
            int index;
            // Both image indexes get the same icon, so the node looks the same whether selected or
            // not.
            this.SelectedImageIndex = ( index = ImageListProvider.GetImageIndex( IconNames.LRS.ToString() ) );
            this.ImageIndex = index;
            // The caption object is subscribed as well, so its own Text changes reach the same
            // handlers. The handlers tell the senders apart only by property name, and the
            // subscription is moved when the caption object is replaced.
            attachEventHandler( item );
            attachEventHandler( item.Caption );
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// HierarchicalSortOrder
        /// </summary>
        public override int HierarchicalSortOrder { get { return 10000; } }


        /// <summary>
        /// ShortText
        /// </summary>
        [ CanBeNull ]
        public override string ShortText { get { return Item.Name; } }
        #endregion


        #region Private Methods
        /// <summary>
        /// Attaches the PropertyChanging and PropertyChanged event to the specified object
        /// </summary>
        /// <param name="xmlUpdateNode">object can be null.</param>
        private void attachEventHandler( [ CanBeNull ] XmlUpdateNode xmlUpdateNode )
        {
            // Null is ignored, so a missing caption object, or a caption replaced by null, needs
            // no special case in the callers.
            if ( xmlUpdateNode == null )
            {
                return;
            }

            xmlUpdateNode.PropertyChanging += onPropertyChanging;
            xmlUpdateNode.PropertyChanged += onPropertyChanged;
        }


        /// <summary>
        /// Detaches the PropertyChanging and PropertyChanged event from the specified object
        /// </summary>
        /// <param name="xmlUpdateNode">object can be null.</param>
        private void detachEventHandler( [ CanBeNull ] XmlUpdateNode xmlUpdateNode )
        {
            // Must receive the same object that was attached earlier, otherwise the old caption
            // keeps raising events into this node.
            if ( xmlUpdateNode == null )
            {
                return;
            }

            xmlUpdateNode.PropertyChanging -= onPropertyChanging;
            xmlUpdateNode.PropertyChanged -= onPropertyChanged;
        }


        /// <summary>
        /// Handles the PropertyChanging event of the subscribed object.
        /// </summary>
        /// <param name="sender">object is null!</param>
        /// <param name="e">e is null!</param>
        private void onPropertyChanging( object sender, PropertyChangingExtendedEventArgs e )
        {
            // Only these six properties are tracked, with names compared ignoring case. Because
            // the check is by name alone, a Text change raised by the caption object is tracked as
            // well.
            if ( !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Prefix ), StringComparison.OrdinalIgnoreCase ) &&
                 !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Name ), StringComparison.OrdinalIgnoreCase ) &&
                 !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Caption ), StringComparison.OrdinalIgnoreCase ) &&
                 !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Text ), StringComparison.OrdinalIgnoreCase ) &&
                 !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.SegmentFeatureClasses ), StringComparison.OrdinalIgnoreCase ) &&
                 !String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.AssetFeatureClasses ), StringComparison.OrdinalIgnoreCase ) )
            {
                return;
            }

            // The property is looked up on the actual sender, so for a caption Text change this
            // reads the caption's Text, not a property of the system.
            PropertyInfo propertyInfo = sender.GetType().GetProperty( e.PropertyName );
            // With no public property of that name on the sender, nothing is recorded, and the
            // later changed event returns at once.
            if ( propertyInfo == null )
            {
                return;
            }

            // Read while the change is still pending, so this is the value before the change.
            object oldValue = propertyInfo.GetValue( sender, null );
            this.newOldValue[ e.PropertyName ] = Tuple.Create( oldValue, e.NewValue );
        }


        /// <summary>
        /// Handles the PropertyChanged event of the subscribed object.
        /// </summary>
        /// <param name="sender">object is null!</param>
        /// <param name="e">e is null!</param>
        private void onPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            try
            {
                Tuple< object, object > values;
                // A changed event without a recorded changing event, for example for an untracked
                // property, does nothing; the finally block still runs.
                if ( !this.newOldValue.TryGetValue( e.PropertyName, out values ) )
                {
                    return;
                }

                if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Prefix ), StringComparison.OrdinalIgnoreCase ) )
                {
                    updateFeatureClassNames( ( string ) values.Item1, ( string ) values.Item2 );
                }
                else if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Caption ), StringComparison.OrdinalIgnoreCase ) )
                {
                    // The old displayed caption falls back to the system name when the old caption
                    // object is missing or its text is empty, matching what getRepresentation
                    // shows.
                    string oldCaption = ( values.Item1 == null || String.IsNullOrEmpty( ( ( ResourceElement ) values.Item1 ).Text ) ) ? Item.Name : ( ( ResourceElement ) values.Item1 ).Text;
                    // Moving the subscription to the new caption object keeps later Text edits of
                    // that caption tracked.
                    this.detachEventHandler( ( XmlUpdateNode ) values.Item1 );
                    this.attachEventHandler( ( XmlUpdateNode ) values.Item2 );
                    // If the new caption object is missing, the name is shown, so the name is the
                    // new text; the finally block still removes the pending entry.
                    updateCaption( oldCaption, values.Item2 == null ? Item.Name : ( ( ResourceElement ) values.Item2 ).Text );
                }
                else if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Name ), StringComparison.OrdinalIgnoreCase ) && String.IsNullOrEmpty( Item.Caption.Text ) )
                {
                    // A name change only alters the displayed caption when the caption text is
                    // empty, because then the name stands in for it.
                    updateCaption( ( string ) values.Item1, ( string ) values.Item2 );
                }
                else if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.Text ), StringComparison.OrdinalIgnoreCase ) )
                {
                    // Text changes come from the caption object; its old and new texts are
                    // replaced in the LRS resource texts.
                    updateCaption( ( string ) values.Item1, ( string ) values.Item2 );
                }
                else if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.SegmentFeatureClasses ), StringComparison.OrdinalIgnoreCase ) )
                {
                    // The old and new collections are compared by feature class name to decide
                    // which FID relations to drop and which to add.
                    updateSegmentsRelations( ( ObservableCollection<LrsSegmentFeatureClassNode> ) values.Item1, ( ObservableCollection<LrsSegmentFeatureClassNode> ) values.Item2 );
                }
                else if ( String.Equals( e.PropertyName, nameof( LinearReferenceSystemNode.AssetFeatureClasses ), StringComparison.OrdinalIgnoreCase ) )
                {
                    updateAssetsRelations( ( ObservableCollection<LrsAssetFeatureClassNode> ) values.Item1, ( ObservableCollection<LrsAssetFeatureClassNode> ) values.Item2 );
                }
            }
            finally
            {
                // Removing here also runs when an update helper throws, so a stale pair is never
                // picked up by a later changed event.
                this.newOldValue.Remove( e.PropertyName );
            }
        }


        /// <summary>
        /// Keeps the FID_ASSET attributes of the axis feature class in step with the asset feature
        /// classes. Relations to tables that left the list are deleted, and relations to newly
        /// listed tables are added. Does nothing if the axis feature class cannot be found.
        /// </summary>
        private void updateAssetsRelations( IEnumerable<LrsAssetFeatureClassNode> oldAssets, IEnumerable<LrsAssetFeatureClassNode> newAssets )
        {
            FeatureClassNode axisFC;
            if ( !getAxisFC( out axisFC ) )
            {
                return;
            }

            string lrsWithPrefix = "LRS:" + Item.Prefix;

            // The two sets end up as the differences of the lists by feature class name, ignoring
            // case. Example: old {A, B} and new {b, C} give removed {A} and added {C}.
            HashSet< string > itemsRemoved = new HashSet< string >( oldAssets.Select( a => a.FeatureClassName ), StringComparer.OrdinalIgnoreCase );
            HashSet< string > itemsAdded = new HashSet< string >( newAssets.Select( a => a.FeatureClassName ), StringComparer.OrdinalIgnoreCase );

            foreach ( string fcName in newAssets.Select( a => a.FeatureClassName ) )
            {
                itemsRemoved.Remove( fcName );
            }
            foreach ( string fcName in oldAssets.Select( a => a.FeatureClassName ) )
            {
                itemsAdded.Remove( fcName );
            }

            // Every attribute named FID_ASSET on the axis feature class, compared ignoring case.
            // If there are none, nothing changes.
            List< TableAttributeNode > fidAssetAttributes = axisFC.EnumeratePropertiesOfType< TableAttributeNode >().Where( a => String.Equals( a.Name, "FID_ASSET", StringComparison.OrdinalIgnoreCase ) ).ToList();

            // Only relations whose parent column is exactly FID, compared case-sensitively, are
            // touched. The list is materialised before deleting, and each relation loses its owner
            // before Delete, the same clear-then-change order this class uses on every owned node.
            fidAssetAttributes.SelectMany( a => a.Relations )
                              .Where( r => itemsRemoved.Contains( r.ParentTable ) && String.Equals( r.ParentColumn, "FID" ) )
                              .ToList()
                              .ForEachChained( r => r.Owner = null ).ForEach( r => r.Delete() );
            // An attribute that already links to any added table is skipped as a whole. Every
            // other attribute gets one OneToMany relation to FID per added table, owned by "LRS:"
            // plus the prefix. With nothing added, nothing is created.
            fidAssetAttributes.Where( a => !a.Relations.Any( r => itemsAdded.Contains( r.ParentTable ) && String.Equals( r.ParentColumn, "FID" ) ) )
                              .ForEach( a =>
                                        {
                                            itemsAdded.ForEach( s =>
                                                                a.Relations.Add( new RelationNode
                                                                                 {
                                                                                     ParentTable = s,
                                                                                     ParentColumn = "FID",
                                                                                     RelationType = RelationTypeEnum.OneToMany,
                                                                                     Owner = lrsWithPrefix
                                                                                 } ) );
                                        } );
        }


        /// <summary>
        /// Same steps as updateAssetsRelations, applied to segment feature classes and the
        /// FID_SEGMENT attributes of the axis feature class.
        /// </summary>
        private void updateSegmentsRelations( IEnumerable< LrsSegmentFeatureClassNode > oldSegments, IEnumerable< LrsSegmentFeatureClassNode > newSegments )
        {
            FeatureClassNode axisFC;
            if ( !getAxisFC( out axisFC ) )
            {
                return;
            }

            string lrsWithPrefix = "LRS:" + Item.Prefix;

            HashSet< string > itemsRemoved = new HashSet< string >( oldSegments.Select( s => s.FeatureClassName ), StringComparer.OrdinalIgnoreCase );
            HashSet< string > itemsAdded = new HashSet< string >( newSegments.Select( s => s.FeatureClassName ), StringComparer.OrdinalIgnoreCase );

            foreach ( string fcName in newSegments.Select( a => a.FeatureClassName ) )
            {
                itemsRemoved.Remove( fcName );
            }
            foreach ( string fcName in oldSegments.Select( a => a.FeatureClassName ) )
            {
                itemsAdded.Remove( fcName );
            }

            List< TableAttributeNode > fidSegmentAttributes = axisFC.EnumeratePropertiesOfType< TableAttributeNode >().Where( a => String.Equals( a.Name, "FID_SEGMENT", StringComparison.OrdinalIgnoreCase ) ).ToList();
            fidSegmentAttributes.SelectMany( a => a.Relations )
                                .Where( r => itemsRemoved.Contains( r.ParentTable ) && String.Equals( r.ParentColumn, "FID" ) )
                                .ToList()
                                .ForEachChained( r => r.Owner = null )
                                .ForEach( r => r.Delete() );
            fidSegmentAttributes.Where( a => !a.Relations.Any( r => itemsAdded.Contains( r.ParentTable ) && String.Equals( r.ParentColumn, "FID" ) ) )
                                .ForEach( a =>
                                          {
                                              itemsAdded.ForEach( s =>
                                                                  a.Relations.Add( new RelationNode
                                                                                   {
                                                                                       ParentTable = s,
                                                                                       ParentColumn = "FID",
                                                                                       RelationType = RelationTypeEnum.OneToMany,
                                                                                       Owner = lrsWithPrefix
                                                                                   } ) );
                                          } );
        }


        /// <summary>
        /// Finds the axis feature class of this system in three steps. It walks up to the update
        /// version root, takes the first topic whose owner is exactly LRS, and in it the first
        /// feature class whose owner is "LRS:" plus the current prefix, e.g. "LRS:RD". Returns
        /// false when any step finds nothing.
        /// </summary>
        private bool getAxisFC( out FeatureClassNode axisFC )
        {
            UpdateVersionNode updateVersion = Item.GetTopMost< UpdateVersionNode >();
            if ( updateVersion == null )
            {
                axisFC = null;
                return false;
            }

            if ( !updateVersion.Topics.TryGetFirst( out TopicNode lrs, t => String.Equals( t.Owner, "LRS" ) ) )
            {
                axisFC = null;
                return false;
            }

            string lrsWithPrefix = "LRS:" + Item.Prefix;
            // Compared with ==, so case matters here, unlike the ignore-case owner look-ups in
            // updateFeatureClassNames and DeleteLrsDataTable.
            return lrs.EnumeratePropertiesOfType< FeatureClassNode >().TryGetFirst( out axisFC, fc => fc.Owner == lrsWithPrefix );
        }


        /// <summary>
        /// Renames the structure of the axis feature class after a prefix change. Runs from the
        /// changed event, after the system already holds the new prefix, so the axis feature class
        /// is found by "LRS:" plus oldPrefix, ignoring case.
        /// </summary>
        private void updateFeatureClassNames( string oldPrefix, string newPrefix )
        {
            UpdateVersionNode updateVersion = Item.GetTopMost< UpdateVersionNode >();
            if ( updateVersion == null )
            {
                return;
            }

            if ( !updateVersion.Topics.TryGetFirst( out TopicNode lrs, t => String.Equals( t.Owner, "LRS" ) ) )
            {
                return;
            }

            IEnumerable< FeatureClassNode > featureClasses = lrs.EnumeratePropertiesOfType< FeatureClassNode >();
            string owner = "LRS:" + oldPrefix;

            if ( featureClasses.TryGetFirst( out FeatureClassNode lrsAxisFC, s => String.Equals( s.Owner, owner, StringComparison.OrdinalIgnoreCase ) ) )
            {
                // Matches LRS_ plus the old prefix anywhere in a name, ignoring case, and Replace
                // swaps every occurrence. Example: old RD and new rw turn LRS_RD_AXIS into
                // LRS_RW_AXIS, since the new prefix is upper-cased before the first replacement.
                Regex regex = new Regex( string.Format( "LRS_{0}", oldPrefix ), RegexOptions.IgnoreCase );
				lrsAxisFC.EnumeratePropertiesOfType< StructureNode >()
                         .ForEach( node =>
                                   {
                                       string newOwner = "LRS:" + newPrefix;
                                       newPrefix = newPrefix.ToUpperInvariant();

                                       // Feature classes are matched on Name, relations on
                                       // ParentTable and indexes on Name; other structure nodes
                                       // are left unchanged. Each match clears the owner, renames,
                                       // then sets the owner built from the new prefix.
                                       if ( node is FeatureClassNode fc )
                                       {
                                           if ( regex.IsMatch( fc.Name ) )
                                           {
                                               fc.Owner = null;
                                               fc.Name = regex.Replace( fc.Name, string.Format( "LRS_{0}", newPrefix ) );
                                               fc.Owner = newOwner;
                                           }
                                       }
                                       else if ( node is RelationNode r )
                                       {
                                           if ( regex.IsMatch( r.ParentTable ) )
                                           {
                                               r.Owner = null;
                                               r.ParentTable = regex.Replace( r.ParentTable, string.Format( "LRS_{0}", newPrefix ) );
                                               r.Owner = newOwner;
                                           }
                                       }
                                       else if ( node is IndexNode index )
                                       {
                                           if ( regex.IsMatch( index.Name ) )
                                           {
                                               index.Owner = null;
                                               index.Name = regex.Replace( index.Name, string.Format( "LRS_{0}", newPrefix ) );
                                               index.Owner = newOwner;
                                           }
                                       }
                                   } );
            }
        }


        /// <summary>
        /// Replaces the old caption with the new one in each non-empty resource text of the LRS
        /// feature class where the old caption stands as a separate word group.
        /// </summary>
        private void updateCaption( string oldCaption, string newCaption )
        {
            // The old caption must stand at the start, after a space, or after a period with an
            // optional space. It must be followed by a period, a space or the end. Example: old
            // Road matches in "Road network" and "Main. Road" but not in "Roads".
            Regex regex = new Regex( $"(^|^.* |[.] ?){Regex.Escape( oldCaption )}([.]| .*$|$)" );
            // Expected length change per replacement. With old Road and new Street it is 2, and a
            // pass that changes the length by any other amount ends the loop.
            int diff = newCaption.Length - oldCaption.Length;
            UpdateVersionNode updateVersion = Item.GetTopMost< UpdateVersionNode >();
            if ( updateVersion == null )
            {
                return;
            }

            string owner = "LRS:" + Item.Prefix;

            // Unlike getAxisFC, this searches feature classes across the topics of the update
            // version, not only the LRS topic, and compares the owner ignoring case.
            if ( updateVersion.Topics.EnumeratePropertiesOfType< FeatureClassNode >().TryGetFirst( out FeatureClassNode lrsFC, t => String.Equals( t.Owner, owner, StringComparison.OrdinalIgnoreCase ) ) )
            {
                lrsFC.EnumeratePropertiesOfType< ResourceElement >()
                     .Where( rn => !String.IsNullOrEmpty( rn.Text ) )
                     .Where( rn => regex.IsMatch( rn.Text ) )
                     .ForEach( rn =>
                               {
                                   string oldText = rn.Text;
                                   string newText = rn.Text;

                                   // Each pass replaces the first match with group 1, the new
                                   // caption and group 2, keeping the text around the match. Text between a
                                   // greedy ".* " group and the match is kept inside the group, so
                                   // one pass can still leave other occurrences behind. The loop
                                   // ends when nothing changes (compared ignoring case), when the
                                   // length change differs from the expected amount, or when the
                                   // pattern no longer matches. Without these checks, a new
                                   // caption that still contains the old one would loop forever.
                                   while ( regex.IsMatch( newText ) )
                                   {
                                       // Matches on oldText, which holds the result of the
                                       // previous pass, while the loop condition tests newText;
                                       // the two are the same string after every pass that does
                                       // not break.
                                       Match match = regex.Match( oldText );
                                       newText = oldText.Substring( 0, match.Index ) + match.Groups[ 1 ].Value + newCaption + match.Groups[ 2 ].Value + oldText.Substring( match.Index + match.Length );
                                       if ( String.Equals( oldText, newText, StringComparison.InvariantCultureIgnoreCase ) ||
                                            diff != newText.Length - oldText.Length )
                                       {
                                           break;
                                       }
                                       oldText = newText;
                                   }
                                   // The last computed text is written back, including the one
                                   // from a pass that ended the loop.
                                   rn.Text = newText;
                               } );
            }
        }


        /// <summary>
        /// gets the representation of the item
        /// </summary>
        /// <param name="item">object is null!</param>
        /// <param name="childrenFilter">childrenFilter is null!</param>
        [ NotNull ]
        private static string getRepresentation( [ NotNull ] LinearReferenceSystemNode item, [ NotNull ] Func< object, bool > childrenFilter )
        {
            // Example: Name LRS1 with caption Road gives "LRS1 (Road)"; with an empty caption it
            // gives "LRS1 (LRS1)".
            string caption = item.Caption.Text;
            if ( String.IsNullOrEmpty( caption ) )
            {
                caption = item.Name;
            }

            return String.Format( "{0} ({1})", item.Name, caption );
        }


        /// <summary>
        /// Override this to react to property changes which affect the text.
        /// </summary>
        /// <param name="e">object is null!</param>
        protected override void OnPropertyChanged( [ NotNull ] PropertyChangedEventArgs e )
        {
            // Events that arrive after the tree view is disposed are dropped, including the base
            // handling.
            if ( TreeView != null && TreeView.IsDisposed )
            {
                return;
            }

            // Compared case-sensitively, unlike the tracking handlers. A change of the name or of
            // the caption object rebuilds the node text.
            if ( e.PropertyName == nameof( LinearReferenceSystemNode.Name ) || e.PropertyName == nameof( LinearReferenceSystemNode.Caption ) )
            {
                this.Text = getRepresentation( Item, this.ItemFilter );
            }

            base.OnPropertyChanged( e );
        }


        #region Overrides of TreeNodeBase
        /// <summary>
        /// Performs the comparison between this instance and a specified
        /// <see cref="System.String"/> object.
        /// </summary>
        /// <param name="text">The <see cref="System.String"/> to compare.</param>
        /// <returns>.</returns>
        public override int CompareTo( [ CanBeNull ] string text )
        {
            // An empty name against a non-empty text compares the arguments in swapped order and
            // negates the result, so the empty name sorts first. Example: name null and text "A"
            // give -1.
            if ( String.IsNullOrEmpty( Item.Name ) && !String.IsNullOrEmpty( text ) )
            {
                return String.Compare( text, Item.Name, StringComparison.Ordinal ) * -1;
            }
            // Null and empty count as equal here, which an ordinal compare alone would not give.
            if ( String.IsNullOrEmpty( Item.Name ) && String.IsNullOrEmpty( text ) )
            {
                return 0;
            }

            return String.Compare( Item.Name, text, StringComparison.Ordinal );
        }


        /// <summary>
        /// Delete item
        /// </summary>
        /// <param name="sender">object is null!</param>
        /// <param name="args">args is null!</param>
        [ TreeNodeMenuItem( "DeleteNode", "MenuItemDelete", MenuItemGroup.Delete, DisplayIndex = 160, ShortCutKeys = Keys.Delete ) ]
        [ UsedImplicitly ]
        private void Delete( [ NotNull ] object sender, [ NotNull ] MenuItemEventArgs args )
        {
            // While the menu asks for its enabled state, the handler returns without setting
            // EnableMenuItem or deleting anything.
            if ( args.DeclareEnableStatus )
            {
                return;
            }

            // Looked up before Item.Delete and passed on, so the cleanup does not walk up from the
            // deleted item. Without a root, nothing is deleted.
            UpdateVersionNode updateVersion = Item.GetTopMost< UpdateVersionNode >();
            if ( updateVersion == null )
            {
                return;
            }

            Item.Delete();
            // Item.Prefix is read after the delete; the cleanup removes the axis feature class
            // owned by that prefix.
            this.DeleteLrsDataTable( Item.Prefix, updateVersion );
        }


        /// <summary>
        /// Removes the axis feature class owned by "LRS:" plus prefix. If the LRS topic is then
        /// empty, it also removes the topic and the domain tables owned by LRS.
        /// </summary>
        private void DeleteLrsDataTable( string prefix, UpdateVersionNode updateVersion )
        {
            // A lazy sequence over the topics, only enumerated once the LRS topic has been found.
            IEnumerable< FeatureClassNode > featureClasses = updateVersion.Topics.EnumerateItemsOfType< FeatureClassNode >();

            if ( !updateVersion.Topics.EnumeratePropertiesOfType< TopicNode >().TryGetFirst( out TopicNode lrs, t => String.Equals( t.Owner, "LRS", StringComparison.OrdinalIgnoreCase ) ) )
            {
                return;
            }

            string owner = "LRS:" + prefix;

            if ( featureClasses.TryGetFirst( out FeatureClassNode lrsAxisFC, t => String.Equals( t.Owner, owner, StringComparison.OrdinalIgnoreCase ) ) )
            {
                // Structure nodes owned by this system lose their owner first, and the topic owner
                // is cleared while the delete runs.
                lrsAxisFC.EnumeratePropertiesOfType< StructureNode >()
                         .Where( sn => String.Equals( sn.Owner, owner, StringComparison.OrdinalIgnoreCase ) )
                         .ForEach( sn => sn.Owner = null );

                lrs.Owner = null;
                // The disposable sets the topic owner back to LRS when the block ends, even if
                // Delete throws, so the topic is still found by the owner look-ups in this class.
                using ( new CustomDisposable< TopicNode >( lrs, t => t.Owner = "LRS" ) )
                {
                    lrsAxisFC.Delete();
                }

            }
            else
            {
                return;
            }

            // The topic is removed only when it has no feature classes and no sub-topics left.
            if ( lrs != null && lrs.FeatureClasses.Count == 0 && lrs.Topics.Count == 0 )
            {
                lrs.Owner = null;
                lrs.Delete();

                owner = "LRS";
                // Materialised with ToList before deleting, and each domain table's owner is
                // cleared before its Delete.
                updateVersion.DomainTables.EnumeratePropertiesOfType< DomainTableNode >()
                             .Where( d => String.Equals( d.Owner, owner, StringComparison.OrdinalIgnoreCase ) )
                             .ForEachChained( d => d.Owner = null ).ToList().ForEach( d => d.Delete() );
            }
        }


        /// <summary>
        /// Allows a segment feature class only while none is assigned. The tool tip names the one
        /// already defined, or describes the action.
        /// </summary>
        private bool CheckAddSegmentFeatureClass( out string toolTip )
        {
            if ( this.Item.SegmentFeatureClasses.TryGetFirst( out LrsFeatureClassNode lrsFC ) )
            {
                toolTip = $"{lrsFC.FeatureClassName} is already defined as segment feature class";
                return false;
            }

            toolTip = "Assign a segment feature class";
            return true;
        }


        /// <summary>
        /// Asset feature classes can always be pasted; segment feature classes only while
        /// CheckAddSegmentFeatureClass allows it. Anything else on the clipboard disables paste.
        /// </summary>
        public override bool CanPaste()
        {
            if ( ClipboardHelper.ClipboardContainsData< LrsAssetFeatureClassNode >() )
            {
                return true;
            }

            if ( !ClipboardHelper.ClipboardContainsData< LrsSegmentFeatureClassNode >() )
            {
                return false;
            }


            if ( !this.CheckAddSegmentFeatureClass( out string _ ) )
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// From Interface IPaste<T>
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="args">MenuItemEventArgs</param>
        [ UsedImplicitly ]
        [ TreeNodeMenuItem( "Paste", "MenuItemPaste", MenuItemGroup.Edit, ShortCutKeys = Keys.V | Keys.Control ) ]
        public override void Paste( [ NotNull ] object sender, [ NotNull ] MenuItemEventArgs args )
        {
            if ( args.DeclareEnableStatus )
            {
                // While the menu asks for its state, only the enabled flag is set, taken from
                // CanPaste.
                args.EnableMenuItem = this.CanPaste();
            }
            else
            {
                // An asset on the clipboard is pasted first and ends the handler, so a segment is
                // only looked for when no asset was returned.
                LrsAssetFeatureClassNode asset = ClipboardHelper.GetData< LrsAssetFeatureClassNode >();
                if ( asset != null )
                {
                    this.Paste( asset );
                    return;
                }

                LrsSegmentFeatureClassNode segment = ClipboardHelper.GetData< LrsSegmentFeatureClassNode >();

                if ( segment != null )
                {
                    this.Paste( segment );
                    return;
                }
            }
        }
        #endregion


        /// <summary>
        /// Adds a copy of the node, so the clipboard object itself is never inserted. This overload
        /// does not check for an existing segment feature class; the menu item's enabled flag comes
        /// from CanPaste.
        /// </summary>
        public void Paste( [ NotNull ] LrsSegmentFeatureClassNode newItem )
        {
            if ( newItem == null )
            {
                throw new ArgumentNullException( "newItem" );
            }

            newItem = ( LrsSegmentFeatureClassNode ) newItem.Clone();
            this.FixOperationBeforePaste( newItem );
            newItem.InitWithValidatingValues();
            Item.SegmentFeatureClasses.Add( newItem );
        }


        /// <summary>
        /// Same steps for an asset feature class, which goes into AssetFeatureClasses; no count
        /// check is applied here.
        /// </summary>
        public void Paste( [ NotNull ] LrsAssetFeatureClassNode newItem )
        {
            if ( newItem == null )
            {
                throw new ArgumentNullException( "newItem" );
            }

            newItem = ( LrsAssetFeatureClassNode ) newItem.Clone();
            this.FixOperationBeforePaste( newItem );
            newItem.InitWithValidatingValues();
            Item.AssetFeatureClasses.Add( newItem );
        }
        #endregion
    }
}
