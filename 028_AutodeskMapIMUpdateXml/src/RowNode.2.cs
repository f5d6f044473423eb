/*
 * Represents a row of cells, each an attribute name with a value, held by a table or feature class
 * node. It can compute and apply differences between two rows, and it reads and writes the row as
 * XML. Diff and MergeWith both match cells by attribute name, ignoring case, through a map built
 * from the other row. Diff returns a new row, or null when nothing differs, while MergeWith folds
 * the other row's cells and its Delete operation into this row. Row identity in CompareTo, Equals,
 * GetHashCode and DiffMergeEqualityComparer rests on the primary key cell when the parent declares
 * one, and otherwise on the other cells. The XML code keeps unrecognised attributes and elements
 * so WriteXml can emit them again, and it writes geometry values in a hand-made Cell/Geometry
 * layout whose serializers are looked up by element name and cached in a static dictionary shared
 * by all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Update.Xml.Utils;
using Autodesk.Map.IM.Update.Xml.Utils.Enums;
using log4net;
using JetBrains.Annotations;
namespace Autodesk.Map.IM.Update.Xml {
   /// <summary> 
   /// Class for a Row node.
   /// </summary>
   [DebuggerDisplay("Row: Cell count = {Cells.Count,nq}; Op={Operation,nq}; 1st Cell: {Cells[0].AttributeName,nq} = {Cells[0].Value}")]
   [Serializable]
   public partial class RowNode : StructureNode, IWithParent, IWithChildren, IXmlSerializable, IDiff, IMerge, IOperation {
      #region Constructors
      /// <summary> 
      /// Default constructor.
      /// </summary>
      public RowNode() {
         // The row passes itself when it creates its initial, empty cell collection;
         // ReadCellsElement later replaces this collection through the Cells setter.
         Cells = new ObservableCollection<CellNode>(this);
      }

      /// <inheritdoc />
      protected RowNode([NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      }
      #endregion
      #region Methods

      #region Diff/Merge
      /// <inheritdoc />
      [CanBeNull]
      [DelegationMethod]
      public override StructureNode Diff(StructureNode other) {
         // Type gate for the base-class entry point: a null or non-row node throws before the
         // typed overload runs, so a wrong type never yields a null diff.
         if (other == null) {
            throw new ArgumentNullException("other");
         }
         RowNode otherRow = other as RowNode;
         if (otherRow == null) {
            throw new ArgumentException("Diff works only with another RowNode instance.", "other");
         }
         return Diff(otherRow);
      }

      /// <summary> 
      /// Returns a node containing the operations that need to be performed in order 
      /// for the original node to be updated to the value of the current in this diff method call.
      /// <para>
      /// If there is no difference between <paramref name="other"/> and <c>this</c> node <c>null</c>
      /// is returned. If there is a difference a new node is created containing the
      /// changes.
      /// Note that an update always needs to contain all values since an update of a single value is
      /// a combination of a <see cref="StructureOperation.Delete"/> operation 
      /// and a <see cref="StructureOperation.Add"/> operation.
      /// One needs to call <see cref="DeltaUpdate{T}.ToTrimmedUpdate"/> to turn the update
      /// into a delta update containing only the changes.
      /// </para>
      /// </summary>
      /// <param name="other">the other node.</param>
      /// <returns>
      /// The diff of this node and <paramref name="other"/> as defined above.
      /// </returns>
      /// <seealso cref="DeltaUpdate{T}.ToTrimmedUpdate"/>
      [CanBeNull]
      public RowNode Diff([NotNull] RowNode other) {
         if (other == null) {
            throw new ArgumentNullException("other");
         }

         // Indexes the other row's cells by attribute name, ignoring case; when a name is already
         // present, Put returns false and the duplicate is logged as an error.
         HashMap<string, CellNode> otherMap = new HashMap<string, CellNode>(other.Cells.Count, StringComparer.OrdinalIgnoreCase);
         foreach (CellNode cell in other.Cells) {
            if (!otherMap.Put(cell.AttributeName, cell)) {
               logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);
            }
         }
         CellNode currentCell;
         bool hasChange = false;
         List<CellNode> result = new List<CellNode>(Cells.Count);
         foreach (CellNode thisCell in Cells) {
            object currentValue = null;
            // GetAndRemove takes matched cells out of otherMap, so after the loop the map holds
            // only cells that exist in the other row alone; the checks below treat a null
            // currentCell as no match.
            if (otherMap.GetAndRemove(thisCell.AttributeName, out currentCell)) {
               currentValue = currentCell.Value;
            }
            // A cell missing from the other row is compared against null, so it counts as a change
            // unless its own value is null. Example: this {A=1, B=2}, other {A=1}: B compares 2
            // with null and sets hasChange.
            if (!ObjectComparer.Instance.Equals(thisCell.Value, currentValue)) {
               hasChange = true;
            }
            // Matching values can still differ in GlobalizedValue, and that difference also marks
            // the row as changed.
            if (currentCell != null && thisCell.GlobalizedValue != currentCell.GlobalizedValue) {
               hasChange = true;
            }
            // A matched cell is added with the other row's value, so the diff carries the new
            // value of every shared attribute, whether it changed or not.
            if (currentCell != null) {
               result.Add((CellNode)CloneValue(currentCell));
            } else {
               // Need to wipe values in order to not duplicate information. If the value needs to go in the new
               // version then it will show up later.
               CellNode copy = (CellNode)CloneValue(thisCell);
               copy.Value = null;
               result.Add(copy);
            }
         }

         // handle when everything is "the same".
         StructureOperation oper = StructureOperation.Update;
         // No cell differed and the other row added no cells, so the rows are equal and null is
         // returned. The exception is a switch to Delete in the other row, which still needs a
         // diff carrying that operation.
         if (!hasChange && otherMap.Count == 0) {
            // row is equal to this, no diff to send, unless operation has changed
            // to 'Delete'. Then we need to send this operation.
            if (Operation != other.Operation && other.Operation == StructureOperation.Delete) {
               oper = StructureOperation.Delete;
            } else {
               return null;
            }
         }

         // The new row comes from CreateNewDiffInstance, and cells found only in the other row are
         // appended after this row's cells. Example: this {A=1, B=2}, other {A=1, B=3, C=4} gives
         // cells A=1, B=3, C=4 with operation Update.
         RowNode resultNode = (RowNode)CreateNewDiffInstance();
         foreach (CellNode cn in result) {
            resultNode.Cells.Add(cn);
         }
         foreach (CellNode cn in otherMap.Values) {
            resultNode.Cells.Add((CellNode)CloneValue(cn));
         }
         resultNode.Operation = oper;
         return resultNode;
      }
      /// <inheritdoc />
      [DelegationMethod]
      public override bool MergeWith(StructureNode other) {
         // Same type gate as Diff: a null or non-row node throws before the typed MergeWith runs.
         if (other == null) {
            throw new ArgumentNullException("other");
         }
         RowNode otherRow = other as RowNode;
         if (otherRow == null) {
            throw new ArgumentException("Diff works only with another RowNode instance.", "other");
         }
         return MergeWith(otherRow);
      }
      /// <inheritdoc cref="MergeWith(Autodesk.Map.IM.Update.Xml.StructureNode)" />
      public bool MergeWith(RowNode other) {
         if (other == null) {
            throw new ArgumentNullException("other");
         }

         // Unlike Diff, merging changes this row in place. The other row's cells are indexed by
         // name, ignoring case, and duplicates are logged.
         HashMap<string, CellNode> otherMap = new HashMap<string, CellNode>(other.Cells.Count, StringComparer.OrdinalIgnoreCase);
         foreach (CellNode cell in other.Cells) {
            if (!otherMap.Put(cell.AttributeName, cell)) {
               logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);
            }
         }
         CellNode currentCell;
         CellNode clonedItem;
         bool hasChange = false;
         foreach (CellNode thisCell in Cells) {
            if (otherMap.GetAndRemove(thisCell.AttributeName, out currentCell)) {
               // Cells with the same name are merged cell by cell, and each reported change is
               // kept with |=, so a later unchanged cell cannot clear an earlier change.
               hasChange |= thisCell.MergeWith((StructureNode)currentCell);
            }
         }

         // Whatever is left in otherMap exists only in the other row; each such cell is cloned
         // into this row, and that always counts as a change.
         foreach (CellNode currentCell2 in otherMap.Values) {
            hasChange = true;
            clonedItem = (CellNode)CloneValue(currentCell2);
            Cells.Add(clonedItem);
         }

         // An untouched row (operation None) that received changes is promoted to Update; a row
         // with any other operation keeps it.
         if (hasChange && Operation == StructureOperation.None) {
            Operation = StructureOperation.Update;
         }

         // A Delete in the other row replaces a different operation here and is reported as a
         // change even when no cell differed.
         if (Operation != other.Operation && other.Operation == StructureOperation.Delete) {
            this.Operation = StructureOperation.Delete;
            hasChange = true;
         }

         return hasChange;
      }

      /// <summary>
      /// Comparer for equality (when all items are also equal) used when using <see cref="RowNode"/>s
      /// in a diff and merge context.
      /// In this context it is assumed that dictionaries and other collections are filtered out
      /// and only the primary key if present, is used
      /// in the comparison.
      /// </summary>
      /// <seealso cref="RowNode.Diff"/>
      public partial class DiffMergeEqualityComparer : IEqualityComparer {
         /// <summary>
         /// The constructor is private, so the comparer can only be reached through Instance.
         /// </summary>
         private DiffMergeEqualityComparer() {
         }

         /// <summary>
         /// The singleton instance.
         /// </summary>
         [NotNull]
         public static DiffMergeEqualityComparer Instance {
            get {
               // The instance is created on the first read of this property, and the same one is
               // returned afterwards.
               if (singletonInstance == null) {
                  singletonInstance = new DiffMergeEqualityComparer();
               }
               return singletonInstance;
            }
         }
         /// <inheritdoc cref="IEqualityComparer{TValue}.Equals(TValue,TValue)"/>
         public bool Equals([CanBeNull] RowNode x, [CanBeNull] RowNode y) {
            // The same reference, including two nulls, is equal; a single null is not.
            if (ReferenceEquals(x, y)) {
               return true;
            }
            if (x == null || y == null) {
               return false;
            }

            // 1) Compare PK only.
            // 2) Compare all attributes.

            // If primary key exists use it, otherwise use 2).
            string primaryKeyName = null;
            // The primary key name comes from x's parent, falling back to y's, so a row without a
            // parent can still be compared by key against one that has a parent.
            TableAttributeNode pkTableAttr = x.GetPrimaryKeyAttributeNode();
            if (pkTableAttr == null) {
               pkTableAttr = y.GetPrimaryKeyAttributeNode();
            }
            if (pkTableAttr != null) {
               primaryKeyName = pkTableAttr.Name;
            }

            #region Map y cell nodes
            // y's cells indexed by name, ignoring case; the map's Count is the number of distinct
            // names in y and feeds the size check below.
            HashMap<string, CellNode> mapCellsY = new HashMap<string, CellNode>(StringComparer.OrdinalIgnoreCase);
            foreach (CellNode cell in y.Cells) {
               if (!mapCellsY.Put(cell.AttributeName, cell)) {
                  logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);
               }
            }
            #endregion

            bool equalityResult = true;
            bool structureMismatch = false;
            CellNode otherCell;
            foreach (CellNode cellX in x.Cells) {
               // A cell of x with a null name or no counterpart in y marks a structural mismatch,
               // but the scan goes on because a primary key cell later in x still decides the
               // result.
               if (cellX.AttributeName == null || !mapCellsY.TryGetValue(cellX.AttributeName, out otherCell)) {
                  structureMismatch = true;
                  continue;
               }
               // When both rows hold the primary key cell, its value alone decides, and the result
               // is returned at once; earlier mismatches and non-key differences are ignored.
               // Example: with key ID, x {Name=a, ID=5} and y {Name=b, ID=5} are equal.
               if (string.Equals(primaryKeyName, cellX.AttributeName, StringComparison.OrdinalIgnoreCase)) {
                  return ObjectComparer.Instance.Equals(cellX.Value, otherCell.Value);
               }
               // Without a key match, every shared cell must compare equal through ObjectComparer.
               equalityResult &= ObjectComparer.Instance.Equals(cellX.Value, otherCell.Value);
            }
            if (structureMismatch) {
               // a Cell in 'x' was not found in 'y'.
               return false;
            }

            // All of x's cells matched, but y may still have names that x lacks, and a count
            // difference catches that. Example: x {A=1} and y {A=1, B=2} are not equal.
            if (x.Cells.Count != mapCellsY.Count) {
               return false;
            }
            return equalityResult;
         }

         /// <inheritdoc cref="IEqualityComparer{TObj}.GetHashCode"/>
         public int GetHashCode([CanBeNull] RowNode rowNode) {
            if (rowNode == null) {
               return 0;
            }
            // If primary key exists use it, otherwise use 2).
            string primaryKeyName = null;
            // Only this row's own parent supplies the key name here, so a row without a parent
            // hashes over all of its cells.
            TableAttributeNode pkTableAttr = rowNode.GetPrimaryKeyAttributeNode();
            if (pkTableAttr != null) {
               primaryKeyName = pkTableAttr.Name;
            }

            int hashOthersXored = 0;
            // The key cell's own hash is returned as soon as the loop reaches it, discarding what
            // was XORed before. Without a key, all cell hashes are XORed, which makes the result
            // independent of cell order.
            foreach (CellNode cell in rowNode.Cells) {
               if (string.Equals(primaryKeyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase)) {
                  return cell.GetHashCode();
               }
               hashOthersXored ^= cell.GetHashCode();
            }
            return hashOthersXored;
         }
         /// <inheritdoc cref="IEqualityComparer.Equals(object,object)"/>
         bool IEqualityComparer.Equals([CanBeNull] object xObj, [CanBeNull] object yObj) {
            // Non-generic entry point: nulls are handled as in the typed method, but any non-null
            // argument that is not a RowNode throws ArgumentException instead of comparing
            // unequal.
            if (ReferenceEquals(xObj, yObj)) {
               return true;
            }
            if (xObj == null || yObj == null) {
               return false;
            }
            RowNode rowX = xObj as RowNode;
            RowNode rowY = yObj as RowNode;
            if (rowX == null) {
               throw new ArgumentException("Only RowNode instances are comparable", "xObj");
            }
            if (rowY == null) {
               throw new ArgumentException("Only RowNode instances are comparable", "yObj");
            }
            return Equals(rowX, rowY);
         }
         /// <inheritdoc cref="IEqualityComparer.GetHashCode(object)"/>
         int IEqualityComparer.GetHashCode([CanBeNull] object obj) {
            // null hashes to 0, and any other non-row object throws.
            if (obj == null) {
               return 0;
            }
            if (obj is RowNode) {
               return GetHashCode((RowNode)obj);
            }
            throw new ArgumentException("Only RowNode instance are accepted", "obj");
         }
      }
      #endregion

      #region Cells
      /// <summary> 
      /// Gets or sets the x:AttributeDataList element.
      /// </summary>
      /// <value>
      /// The cells collection.
      /// </value>
      [NotNull]
      public ObservableCollection<CellNode> Cells {
         get {
            return this.cells;
         }
         [DelegationMethod]
         set {
            // ReplaceCollection receives the field by ref, a handler that raises
            // CellsCollectionChanged with the collection's event arguments, and the cells element
            // name.
            this.ReplaceCollection(ref this.cells, value,
               (sender, args) => OnCellsCollectionChanged(args), this.cellsElementName);
         }
      }

      /// <summary>
      /// Occurs when the <see cref="Cells"/> collection has been changed.
      /// </summary>
      public event NotifyCollectionChangedEventHandler CellsCollectionChanged;

      /// <summary>
      /// Raises CellsCollectionChanged with this row as sender; if no handler is attached, nothing
      /// happens.
      /// </summary>
      private void OnCellsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e) {
         CellsCollectionChanged?.Invoke(this, e);
      }
      #endregion

      /// <summary>
      /// Returns the primary key attribute node for the attribute in this Row node. If not found,
      /// <c>null</c> is returned.
      /// </summary>
      [CanBeNull]
      public TableAttributeNode GetPrimaryKeyAttributeNode() {
         // A row without a parent has no table attributes and so no primary key. Otherwise the
         // first TableAttributeNode flagged IsPrimaryKey in the parent is returned, or null when
         // none is flagged.
         if (Parent == null) {
            return null;
         }
         return Parent.GetCollectionFromType(typeof(TableAttributeNode)).Cast<TableAttributeNode>().FirstOrDefault(tan => tan.IsPrimaryKey);
      }

      /// <inheritdoc />
      public override bool Delete() {
         // Removal is delegated to the parent, and a row without a parent returns false.
         if (Parent == null) {
            return false;
         }
         return Parent.DeleteChild(this);
      }

      /// <inheritdoc />
      public override int CompareTo(StructureNode other) {
         // Anything that is not a RowNode, null included, sorts as -1.
         RowNode otherRow = other as RowNode;
         if (otherRow == null) {
            return -1;
         }
         return CompareTo(otherRow);
      }
      /// <inheritdoc />
      public override int GetHashCode() {
         // Uses the same hashing as DiffMergeEqualityComparer.GetHashCode: the key cell's hash
         // when this row's parent names a key, otherwise the XOR of all cell hashes.
         TableAttributeNode pkTableAttr = GetPrimaryKeyAttributeNode();
         string primaryKeyName = null;
         if (pkTableAttr != null) {
            primaryKeyName = pkTableAttr.Name;
         }
         int hashOthersXored = 0;
         foreach (CellNode cell in Cells) {
            if (string.Equals(primaryKeyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase)) {
               return cell.GetHashCode();
            }
            hashOthersXored ^= cell.GetHashCode();
         }
         return hashOthersXored;
      }
      /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>>
      public bool Equals([CanBeNull] RowNode other) {
         // Equality is defined through CompareTo, so its key-first rules apply here too, and null
         // is never equal.
         return CompareTo(other) == 0;
      }
      /// <inheritdoc cref="System.IComparable{T}.CompareTo(T)"/>>
      public int CompareTo([CanBeNull] RowNode other) {
         if (other == null) {
            return -1;
         }

         // 1) Compare PK only.
         // 2) Compare all non-null values.
         //  a) Compare values that has same name in both rows
         //  b) Compare values that exist in 'this' but not in 'other'.
         //  c) Compare values that exist in 'other' but not in 'this'.

         // If primary key exists use it, otherwise use 2).
         HashMap<string, CellNode> otherCellMap = new HashMap<string, CellNode>(StringComparer.OrdinalIgnoreCase);
         // Indexes the other row's cells by name, ignoring case. As in the comparer, the key name
         // comes from this row's parent and falls back to the other row's parent.
         foreach (CellNode cell in other.Cells) {
            if (!otherCellMap.Put(cell.AttributeName, cell)) {
               logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", cell.AttributeName);
            }
         }
         string primaryKeyName = null;
         TableAttributeNode pkTableAttr = GetPrimaryKeyAttributeNode();
         if (pkTableAttr == null) {
            pkTableAttr = other.GetPrimaryKeyAttributeNode();
         }
         if (pkTableAttr != null) {
            primaryKeyName = pkTableAttr.Name;
         }

         int compareResult = 0;
         CellNode otherCell;
         int result;
         {
            bool structureMismatch = false;
            foreach (CellNode cell in this.Cells) {
               // Cells are visited in this row's order. The key cell decides as soon as its values
               // differ, while the first non-key difference is only remembered in compareResult.
               bool isPK = string.Equals(primaryKeyName, cell.AttributeName, StringComparison.OrdinalIgnoreCase);
               if (cell.AttributeName == null || !otherCellMap.TryGetValue(cell.AttributeName, out otherCell)) {
                  // A key cell with a value that the other row lacks makes this row sort after it
                  // (1). A missing non-key cell, or a key cell whose value is null, only flags a
                  // mismatch.
                  if (isPK && cell.Value != null) {
                     return 1;
                  }
                  structureMismatch = true;
                  continue; // see explanation after for-loop.
               }
               if (isPK) {
                  // Equal key values do not end the comparison, so rows with the same key are
                  // still ordered by their other cells. Example: this {ID=1, A=2}, other {ID=1,
                  // A=3} returns the comparison of 2 and 3.
                  result = ObjectComparer.Instance.Compare(cell.Value, otherCell.Value);
                  if (result != 0) {
                     return result;
                  }
                  continue;
               }
               // Only the first non-key difference counts; later cells cannot overwrite it.
               if (compareResult == 0) {
                  compareResult = ObjectComparer.Instance.Compare(cell.Value, otherCell.Value);
               }
            }
            // A value difference takes precedence over a structural mismatch, so the mismatch is
            // reported only when every shared non-key cell compared equal.
            if (compareResult != 0) {
               return compareResult;
            }

            if (structureMismatch) {
               // (:= written above) continue in the for-loop does not provide
               // the desired feature 'only take the first difference'.
               // Since so, return 1 ('this' != 'other') immediately.
               return 1;
            }
         }


         // All of this row's cells matched, so a different count means the other row has extra
         // names, which gives -1. Example: this {A=1}, other {A=1, B=2} returns -1, while the
         // swapped call returns 1 from the mismatch branch.
         if (this.Cells.Count != otherCellMap.Count) {
            return -1;
         }
         return 0;
      }
      #endregion

      #region Hierarchy
      /// <inheritdoc />
      [CanBeNull]
      [Browsable(false)]
      [XmlIgnore]
      public IWithChildren Parent {
         get { return this.parent; }
         // Setting goes through ReplaceParent, which receives the field by ref and the property
         // name.
         set { this.ReplaceParent(ref this.parent, value, "Parent"); }
      }
      FeatureClassNode IWithParent<FeatureClassNode>.Parent {
         // Typed views of the same parent: a parent of the other type reads as null, and setting
         // either view assigns Parent.
         get { return Parent as FeatureClassNode; }
         set { Parent = value; }
      }
      TableNode IWithParent<TableNode>.Parent {
         get { return Parent as TableNode; }
         set { Parent = value; }
      }

      /// <inheritdoc cref="IWithChildren.Contains" />
      public bool Contains([NotNull] IWithParent item) {
         // Only cells can be children of a row, so any other item is reported as not contained
         // rather than rejected.
         if (item == null) {
            throw new ArgumentNullException("item");
         }
         return item is CellNode && Contains((CellNode)item);
      }
      /// <inheritdoc />
      [NotNull]
      public ICollection GetCollectionFromType([NotNull] Type itemType) {
         if (itemType == null) {
            throw new ArgumentNullException("itemType");
         }
         // CellNode or any subtype maps to Cells; every other type gets a new empty array rather
         // than null.
         if (typeof(CellNode).IsAssignableFrom(itemType)) {
            return Cells;
         }
         return new IWithParent[0];
      }
      /// <inheritdoc />
      public bool DeleteChild([NotNull] IWithParent item) {
         if (item == null) {
            throw new ArgumentNullException("item");
         }
         // Non-cell items throw NotSupportedException, whereas Contains returns false for them.
         if (item is CellNode) {
            return DeleteChild((CellNode)item);
         }
         throw new NotSupportedException();
      }

      /// <inheritdoc cref="Contains(Autodesk.Map.IM.Update.Xml.IWithParent)" />
      public bool Contains([NotNull] CellNode item) {
         if (item == null) {
            throw new ArgumentNullException("item");
         }
         return Cells.Contains(item);
      }
      /// <inheritdoc cref="DeleteChild(Autodesk.Map.IM.Update.Xml.IWithParent)" />
      public bool DeleteChild([NotNull] CellNode item) {
         if (item == null) {
            throw new ArgumentNullException("item");
         }
         return Cells.Remove(item);
      }
      #endregion

      #region Serialization
      /// <summary>
      /// IXmlSerializable requires GetSchema, and returning null is the usual answer for a type
      /// that writes its own XML.
      /// </summary>
      [CanBeNull]
      XmlSchema IXmlSerializable.GetSchema() {
         return null;
      }

      /// <summary>
      /// Writes into the row element the caller has already opened. The attributes come first,
      /// because XmlWriter cannot add attributes once child content has started. Next comes one
      /// wrapper element named by cellsElementName that holds all cells, and last the row's unknown
      /// elements, mirroring what ReadXml collects.
      /// </summary>
      void IXmlSerializable.WriteXml([NotNull] XmlWriter writer) {
         writer.WriteAttributeString("Operation", Operation.ToString());
         WriteUnknownAttributes(writer, UnknownAttributes);

         writer.WriteStartElement(this.cellsElementName);
         WriteUnknownAttributes(writer, this.unknownCellsAttributes);

         foreach (CellNode node in Cells) {
            // A CellNode serializer with an empty default namespace is created for every cell, but
            // only non-geometry cells use it.
            XmlSerializer cellNodeSerializer = new XmlSerializer(typeof(CellNode), string.Empty);
            // Geometry values are written by hand as a Cell element with IsGeometry set, whose
            // Geometry child wraps the value. ReadCellsElement uses that flag to choose
            // ReadCellWithGeometryElement.
            if (node.Value is Geometry) {
               // Geometry need special serialization.
               writer.WriteStartElement("Cell");
               writer.WriteAttributeString("AttributeName", node.AttributeName);
               writer.WriteAttributeString("IsGeometry", XmlConvert.ToString(true));
               WriteUnknownAttributes(writer, node.UnknownAttributes);

               writer.WriteStartElement("Geometry");
               WriteUnknownAttributes(writer, node.UnknownGeometryAttributes);
               // The serializer is built for the value's runtime type with an empty default
               // namespace, so a derived geometry class is written with its own members.
               XmlSerializer geomSerial = new XmlSerializer(node.Value.GetType(), string.Empty);
               geomSerial.Serialize(writer, node.Value);
               WriteUnknownElements(writer, node.UnknownGeometryElements);
               writer.WriteEndElement();
               // Order inside Cell: the unknown attributes, then the Geometry element with its own
               // unknown attributes and elements, then the cell's unknown elements.
               WriteUnknownElements(writer, node.UnknownElements);
               writer.WriteEndElement();
            } else {
               cellNodeSerializer.Serialize(writer, node);
            }
         }

         // The cells wrapper's unknown elements follow the cells before the wrapper is closed, and
         // the row's own unknown elements come after it.
         WriteUnknownElements(writer, this.unknownCellsElements);
         writer.WriteEndElement(); // <{0}>
         WriteUnknownElements(writer, UnknownElements);
      }

      /// <summary>
      /// Reads the row element's attributes first, then its children, and leaves the reader after
      /// the row's end tag. One XmlDocument, created only when something unknown appears, owns
      /// every attribute and element kept for round-tripping.
      /// </summary>
      void IXmlSerializable.ReadXml([NotNull] XmlReader reader) {
         XmlDocument xmlDocument = null;

         reader.MoveToElement();
         if (reader.MoveToFirstAttribute()) {
            do {
               string name = reader.LocalName;
               switch (name) {
                  case "Operation":
                     string value = reader.Value;
                     try {
                        if (!string.IsNullOrEmpty(value)) {
                           // The operation name is parsed ignoring case, and an empty value leaves
                           // Operation unchanged.
                           Operation = (StructureOperation)Enum.Parse(typeof(StructureOperation), value, true);
                        }
                     } catch (ArgumentNullException) {
                        throw;
                     } catch (ArgumentException ex) {
                        logger.Value.Warn(string.Format("Invalid value '{0}' for attribute '{1}' when reading XML.", value, "Operation"), ex);
                        // ignore leave with null
                     }
                     break;
                  default:
                     if (xmlDocument == null) {
                        xmlDocument = new XmlDocument();
                     }
                     if (this.UnknownAttributes == null) {
                        this.UnknownAttributes = new List<XmlAttribute>();
                     }
                     // Any other attribute is kept as an XmlAttribute in UnknownAttributes so
                     // WriteXml can emit it again.
                     XmlAttribute xmlAttribute = (XmlAttribute)xmlDocument.ReadNode(reader);
                     this.UnknownAttributes.Add(xmlAttribute);
                     break;
               }
            } while (reader.MoveToNextAttribute());
         }
         // Moves back from the attributes to the element, because IsEmptyElement and
         // ReadStartElement need the reader on the element itself.
         reader.MoveToElement();
         // A self-closing row has no cells element: Skip moves past it, and Cells keeps its
         // current content.
         if (reader.IsEmptyElement) {
            reader.Skip();
            return;
         }
         bool hasCellsAlreadyBeenRead = false;
         reader.ReadStartElement();
         reader.MoveToContent();
         // Children are read until the row's end tag or the end of input; MoveToContent skips
         // whitespace, comments and processing instructions between them.
         while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
            if (reader.NodeType == XmlNodeType.Element) {
               if (reader.LocalName == this.cellsElementName) {
                  // A row may hold only one cells element. A second one throws, because
                  // ReadCellsElement replaces Cells and would otherwise drop the cells read first.
                  if (hasCellsAlreadyBeenRead) {
                     throw CreateXmlException("More than one <{0}> element found in one <{1}> element.", this.cellsElementName, dataRowElementName);
                  }
                  ReadCellsElement(reader);
                  hasCellsAlreadyBeenRead = true;
               } else {
                  if (xmlDocument == null) {
                     xmlDocument = new XmlDocument();
                  }
                  if (this.UnknownElements == null) {
                     this.UnknownElements = new List<XmlElement>();
                  }
                  // Any other child element is kept whole in UnknownElements.
                  XmlElement xmlElement = (XmlElement)xmlDocument.ReadNode(reader);
                  this.UnknownElements.Add(xmlElement);
               }
            } else {
               // Text and other non-element content is handed to LogUnexpectedNode.
               LogUnexpectedNode(reader, true);
            }
            reader.MoveToContent();
         }
         // Consumes the row's end tag so the caller's reader continues with the next sibling.
         reader.ReadEndElement();
      }
      /// <summary>
      /// Collects every attribute of the current element into attributeList, creating the document
      /// and the list only when at least one attribute exists. The ref parameters let the caller's
      /// fields receive these new objects, and the reader always ends back on the element.
      /// </summary>
      private static void ReadUnknownAttributes([NotNull] XmlReader reader,
         [CanBeNull] ref XmlDocument xmlDocument, [CanBeNull] ref List<XmlAttribute> attributeList) {
         if (reader.MoveToFirstAttribute()) {
            if (xmlDocument == null) {
               xmlDocument = new XmlDocument();
            }
            if (attributeList == null) {
               attributeList = new List<XmlAttribute>();
            }
            do {
               attributeList.Add((XmlAttribute)xmlDocument.ReadNode(reader));
            } while (reader.MoveToNextAttribute());
         }
         reader.MoveToElement();
      }

      /// <summary>
      /// Appends the current element to elementList as an XmlElement, creating the list and the
      /// document on first use; XmlDocument.ReadNode consumes the element with its whole subtree.
      /// </summary>
      private static void ReadUnknownElement(XmlReader reader, ref XmlDocument xmlDocument, ref List<XmlElement> elementList) {
         if (elementList == null) {
            elementList = new List<XmlElement>();
         }
         if (xmlDocument == null) {
            xmlDocument = new XmlDocument();
         }
         elementList.Add((XmlElement)xmlDocument.ReadNode(reader));
      }

      /// <summary>
      /// Reads the cells wrapper element: all of its attributes count as unknown, each Cell child
      /// becomes a CellNode, and other children go to unknownCellsElements. The cells are gathered
      /// in a separate collection and installed through the Cells setter only after the end tag has
      /// been read, so an exception midway leaves Cells as it was.
      /// </summary>
      [NotNull]
      private void ReadCellsElement([NotNull] XmlReader reader) {
         XmlDocument xmlDocument = null;
         ReadUnknownAttributes(reader, ref xmlDocument, ref this.unknownCellsAttributes);

         // An empty wrapper returns without touching Cells.
         if (reader.IsEmptyElement) {
            reader.Skip();
            return;
         }
         XmlSerializer cellNodeSerializer = new XmlSerializer(typeof(CellNode), string.Empty);
         ObservableCollection<CellNode> readCells = new ObservableCollection<CellNode>();
         reader.ReadStartElement(cellsElementName);
         reader.MoveToContent();
         while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
            if (reader.NodeType == XmlNodeType.Element) {
               if (reader.LocalName == "Cell") {
                  string isGeometry = reader.GetAttribute("IsGeometry");
                  // IsGeometry is optional. When present it goes through XmlConvert.ToBoolean,
                  // which accepts true, false, 1 and 0 and throws FormatException on anything
                  // else.
                  bool isGeom = !string.IsNullOrEmpty(isGeometry) && XmlConvert.ToBoolean(isGeometry);
                  if (!isGeom) {
                     // Plain cells use the standard serializer, which also consumes the Cell
                     // element.
                     CellNode cell = (CellNode)cellNodeSerializer.Deserialize(reader);
                     readCells.Add(cell);
                  } else {
                     readCells.Add(ReadCellWithGeometryElement(reader));
                  }
               } else {
                  ReadUnknownElement(reader, ref xmlDocument, ref this.unknownCellsElements);
               }
            } else {
               LogUnexpectedNode(reader, true);
            }
            reader.MoveToContent();
         }
         reader.ReadEndElement();
         this.Cells = readCells;
      }
      /// <summary>
      /// Builds a CellNode from a Cell written with IsGeometry. AttributeName comes from its
      /// attribute, Operation and IsGeometry are dropped, and every other attribute goes to
      /// UnknownAttributes. A self-closing Cell yields a cell with no Value.
      /// </summary>
      [NotNull]
      private static CellNode ReadCellWithGeometryElement([NotNull] XmlReader reader) {
         CellNode result = new CellNode {
            AttributeName = reader.GetAttribute("AttributeName")
         };

         XmlDocument xmlDocument = null;
         if (reader.MoveToFirstAttribute()) {
            do {
               string name = reader.LocalName;
               if (name != "Operation" && name != "AttributeName" && name != "IsGeometry") {
                  if (xmlDocument == null) {
                     xmlDocument = new XmlDocument();
                  }
                  if (result.UnknownAttributes == null) {
                     result.UnknownAttributes = new List<XmlAttribute>();
                  }
                  result.UnknownAttributes.Add((XmlAttribute)xmlDocument.ReadNode(reader));
               }
            } while (reader.MoveToNextAttribute());
         }
         reader.MoveToElement();
         if (reader.IsEmptyElement) {
            reader.Skip();
            return result;
         }
         reader.ReadStartElement("Cell");
         reader.MoveToContent();

         bool geomSet = false;
         while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
            if (reader.NodeType == XmlNodeType.Element) {
               if (reader.LocalName == "Geometry") {
                  // Only one Geometry child is allowed, and its content becomes the cell's Value.
                  if (geomSet) {
                     throw CreateXmlException("More than one <{0}> element found in one <{1}> element.", "Geometry", "Cell");
                  }
                  result.Value = ReadGeometryElement(reader, result);
                  geomSet = true;
               } else {
                  // The list is created here rather than in ReadUnknownElement because a property
                  // cannot be passed by ref; the local copy points to the same list, so the
                  // elements added through it end up in the cell.
                  if (result.UnknownElements == null) {
                     result.UnknownElements = new List<XmlElement>();
                  }
                  List<XmlElement> elementList = result.UnknownElements;
                  ReadUnknownElement(reader, ref xmlDocument, ref elementList);
               }
            } else {
               LogUnexpectedNode(reader, true);
            }
            reader.MoveToContent();
         }
         reader.ReadEndElement();
         return result;
      }

      /// <summary>
      /// Reads a Geometry element into a Geometry value and stores its unknown attributes and
      /// unrecognised child elements on cellNode. The attribute list goes through a local because
      /// properties cannot be passed by ref, and a list created by ReadUnknownAttributes is written
      /// back only when the cell had none. Returns null when the element is empty or has no child
      /// that resolves to a geometry type.
      /// </summary>
      [CanBeNull]
      private static Geometry ReadGeometryElement([NotNull] XmlReader reader, [NotNull] CellNode cellNode) {
         XmlDocument xmlDocument = null;
         List<XmlAttribute> xmlAttributeList = cellNode.UnknownGeometryAttributes;
         ReadUnknownAttributes(reader, ref xmlDocument, ref xmlAttributeList);
         if (cellNode.UnknownGeometryAttributes == null && xmlAttributeList != null) {
            cellNode.UnknownGeometryAttributes = xmlAttributeList;
         }
         Geometry result = null;
         if (reader.IsEmptyElement) {
            reader.Skip();
            return result;
         }
         reader.ReadStartElement("Geometry");
         reader.MoveToContent();
         while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None) {
            if (reader.NodeType == XmlNodeType.Element) {
               // Each child element's local name selects a serializer. Names that do not resolve
               // to a geometry type are kept as unknown elements, and a second resolvable child
               // throws.
               XmlSerializer ser = GetGeomSerializer(reader);
               if (ser == null) {
                  if (cellNode.UnknownGeometryElements == null) {
                     cellNode.UnknownGeometryElements = new List<XmlElement>();
                  }
                  List<XmlElement> elementList = cellNode.UnknownGeometryElements;
                  ReadUnknownElement(reader, ref xmlDocument, ref elementList);
               } else {
                  if (result != null) {
                     throw CreateXmlException("More than one geometry found in one <{0}> element.", "Geometry");
                  }
                  result = (Geometry)ser.Deserialize(reader);
               }
            } else {
               LogUnexpectedNode(reader, true);
            }
            reader.MoveToContent();
         }
         reader.ReadEndElement();
         return result;
      }

      [CanBeNull]
      private static XmlSerializer GetGeomSerializer([NotNull] XmlReader reader) {
         if (reader.NodeType != XmlNodeType.Element) {
            throw new InvalidOperationException("Unable to get a geometry serializer for a non-element node.");
         }

         // The serializer cache is static and guarded by a lock, and it is keyed by element local name.
         // Names that cannot be resolved are cached as null, so they are looked up only once.
         if (geometryTypeCache == null) {
            // Type lookups use the assembly and namespace of Geometry, and geometryTypeCache keeps
            // that type reference after the first call.
            geometryTypeCache = typeof(Geometry);
         }

         string name = reader.LocalName;
         XmlSerializer geomSerializer;
         // The lock covers only dictionary access and serializer creation happens outside it, so
         // two threads asking for a new name may both build one, and the later write is kept.
         lock (geomTypeToSerializer) {
            if (geomTypeToSerializer.TryGetValue(name, out geomSerializer)) {
               return geomSerializer;
            }
         }

         try {
            // The type name is the Geometry namespace plus the element name; an element named Xyz,
            // for example, resolves to Xyz in that namespace. Assembly.GetType returns null for an
            // unknown name, and that null is cached.
            Type geomType = geometryTypeCache.Assembly.GetType(
                  string.Format(CultureInfo.InvariantCulture, "{0}.{1}", geometryTypeCache.Namespace, name));

            if (geomType == null) {
               lock (geomTypeToSerializer) {
                  geomTypeToSerializer[name] = null;
               }
               return null;
            }
            // A type that exists but does not derive from Geometry is rejected rather than cached.
            if (!geometryTypeCache.IsAssignableFrom(geomType)) {
               throw CreateXmlException("Invalid geometry type: '{0}'", name);
            }
            geomSerializer = new XmlSerializer(geomType, string.Empty);
            lock (geomTypeToSerializer) {
               geomTypeToSerializer[name] = geomSerializer;
            }
            return geomSerializer;
         } catch (ArgumentNullException) {
            throw;
         } catch (System.Exception ex) {
            if (ex is ArgumentException || ex is BadImageFormatException || ex is FileLoadException || ex is FileNotFoundException) {
               throw CreateXmlException(ex, "Invalid geometry node type.");
            }
            throw;
         }
      }

      /// <summary>
      /// The logger is created on first use and shared by all rows.
      /// </summary>
      private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
      /// <summary>
      /// Serializer cache shared by all rows and threads, and also used as its own lock; keys
      /// compare ordinally, so element names are case-sensitive.
      /// </summary>
      private static readonly Dictionary<string, XmlSerializer> geomTypeToSerializer = new Dictionary<string, XmlSerializer>(StringComparer.Ordinal);
      #endregion
   }
}
