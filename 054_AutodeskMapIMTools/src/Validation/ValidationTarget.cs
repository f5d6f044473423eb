using System;

namespace Autodesk.Map.IM.Tools.Validation
{
    /// <summary>
    /// Flags used to determine the object(s) that should be validated.
    /// </summary>
    [Flags]
    public enum ValidationTarget
        {
        /// <summary>
        /// Target could not be determined.  This cannot be used during validation, but can be returned to indicate that the target cannot be determined.
        /// </summary>
        Undefined = 0, 

        /// <summary>
        /// Target is an Attribute. The attribute case is preserved, [however, not all attribute systems are case sensitive].
        /// </summary>
        Attribute = (1 << 0), 

        /// <summary>
        /// Target is a Table Name. This usually indicates the base table name with no path.
        /// </summary>
        TableName = (1 << 1), 

        /// <summary>
        /// Target is a Feature Class. FeatureClass names are left untouched, [but, not all systems are case sensitive].
        /// </summary>
        FeatureClass = (1 << 2), 

        /// <summary>
        /// Target is a Domain. Domains are left as-is without case normalization, [but, not all systems are case sensitive].
        /// </summary>
        Domain = (1 << 3), 

        /// <summary>
        /// Target is a Topology.
        /// </summary>
        Topology = (1 << 4), 

        /// <summary>
        /// Target is a Document Name.
        /// </summary>
        DocumentName = (1 << 5), 

        /// <summary>
        /// Target is an Intersection
        /// </summary>
        Intersection = (1 << 6), 

        /// <summary>
        /// Target is a Table
        /// </summary>
        Table = TableName | FeatureClass | Domain | Topology | Intersection, 

        /// <summary>
        /// Target includes all <see cref="Table">Table</see> and <see cref="DB">DB</see> targets, notably excluding IO, which must be explicitly specified.
        /// </summary>
        DBName = (1 << 7),

        DB = Table | Attribute | DocumentName | (1 << 7), 

        /// <summary>
        /// Target is a folder name
        /// </summary>
        FolderName = (1 << 8), 

        /// <summary>
        /// Target is a file name
        /// </summary>
        FileName = (1 << 9), 
        
        /// <summary>
        /// Target is a full path, i.e. not just a filename or folder name
        /// </summary>
        FullPath = FolderName | FileName, 

        /// <summary>
        /// target includes all <see cref="FullPath">FullPath</see> combinations
        /// </summary>
        IO = 0xFF00,

        /// <summary>
        /// Target includes all records targetable by validation.  This is the same as All flags combined.
        /// </summary>
        All = DB | IO
    }
}
