/*
 * Represents a row linking a tree statement, by STMT_ID, to a node type, by TYPE_NAME; the type
 * name index is non-unique, so one name can be linked to several statements, and it uses
 * InvariantCultureUppercaseNormalizer. Statement and NodeType are looked up through the explorer
 * on each access, and Reset reloads the entry through its owning TreeStmtTypes.
 */
using System;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data.Explorer
{
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("STMT_ID", typeof(long))]
    [Field("TYPE_NAME", typeof(string), HasIndex = true, IndexIsUnique = false, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    public class TreeStmtType : MetaDataEntry
    {
        private readonly TreeExplorer _explorer;

        internal const string ATTR_ID = "ID";
        internal const string ATTR_STMT_ID = "STMT_ID";
        internal const string ATTR_TYPE_NAME = "TYPE_NAME";


        /// <summary>
        /// Used by the TreeStmtTypes entry factory; a null explorer is rejected because Statement
        /// and NodeType dereference it.
        /// </summary>
        internal TreeStmtType([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new ArgumentNullException(nameof(explorer));
            }
            _explorer = explorer;
        }

        /// <summary>
        /// Chains to the checking constructor, so a null explorer throws before any column is set;
        /// the second _explorer assignment stores the same value.
        /// </summary>
        public TreeStmtType(TreeExplorer explorer, long statementID, string typeName)
            : this(explorer)
        {
            _explorer = explorer;
            StatementID = statementID;
            TypeName = typeName;
        }

        #region Attributes

        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }


        [AttributeValidationRule(TreeStmtTypes.TABLE_NAME, ATTR_STMT_ID)]
        public long StatementID
        {
            get { return GetValueType(ATTR_STMT_ID, -1L); }
            set { this[ATTR_STMT_ID] = value; }
        }


        [AttributeValidationRule(TreeStmtTypes.TABLE_NAME, ATTR_TYPE_NAME)]
        public string TypeName
        {
            get { return GetObject<string>(ATTR_TYPE_NAME); }
            set { this[ATTR_TYPE_NAME] = value; }
        }

        #endregion


        public TreeStatement Statement
        {
            get { return _explorer.Statements[StatementID]; }
        }


        public TreeNodeType NodeType
        {
            // Looked up by TypeName in the explorer's NodeTypes on each access.
            get { return _explorer.NodeTypes[TypeName]; }
        }


        public void Reset()
        {
            // Only an entry owned by a TreeStmtTypes is reloaded; otherwise nothing happens.
            TreeStmtTypes treeStmtTypes = Collection as TreeStmtTypes;
            if (treeStmtTypes != null)
            {
                treeStmtTypes.ReloadValues(this);
            }
        }
    }
}
